using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池
/// </summary>
public class MonoPools : MonoSingleton<MonoPools>
{
    /// <summary>
    /// 预先创建好的对象池
    /// </summary>
    [SerializeField] private List<GameObject> objList;
    /// <summary>
    /// 初始化数量
    /// </summary>
    [SerializeField] private int originCount;
    /// <summary>
    /// 对象缓存
    /// </summary>
    private readonly Dictionary<string, List<GameObject>> objCache = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// 模板缓存
    /// </summary>
    private readonly Dictionary<string, GameObject> originCache = new Dictionary<string, GameObject>();

    /// <summary>
    /// awake
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// start
    /// </summary>
    void Start()
    {
        StartCoroutine(InitPools());
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator InitPools()
    {
        yield return new WaitForEndOfFrame();

        //回收创建好的对象
        for (int j = 0; j < objList.Count; j++)
        {
            DeSpawn(objList[j]);
        }
        objList.Clear();
        objList = null;
    }

    /// <summary>
    /// 创建对象
    /// </summary>
    /// <param name="name"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public GameObject Spawn(string name, Transform parent = null)
    {
        List<GameObject> objs;
        if (objCache.ContainsKey(name))
        {
            objs = objCache[name];
        }
        else
        {
            objs = new List<GameObject>();
            objCache[name] = objs;
        }

        GameObject newObj = null;
        for (int i = 0; i < objs.Count; i++)
        {
            if (objs[i].activeSelf == false)
            {
                newObj = objs[i];
                break;
            }
        }

        if (newObj == null)
        {
            if (!originCache.ContainsKey(name))
            {
                originCache[name] = Resources.Load<GameObject>(name);
            }

            //实例化
            newObj = Instantiate(originCache[name]);
            newObj.name = name;
            objs.Add(newObj);
        }

        newObj.transform.SetParent(parent);
        newObj.SetActive(true);
        return newObj;
    }
    /// <summary>
    /// 回收对象
    /// </summary>
    /// <param name="obj"></param>
    public void DeSpawn(GameObject obj, float delay = 0.0f)
    {
        obj.transform.SetParent(transform);
        obj.SetActive(false);
    }
}
