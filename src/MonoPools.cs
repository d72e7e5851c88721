/*
 * Keeps inactive GameObjects in lists keyed by name so they can be reused instead of created
 * again. Spawn hands out the first inactive object in the list for that name. If there is none, it
 * loads the prefab of that name from Resources, caches it and instantiates it. DeSpawn parks an
 * object under the pool, deactivates it and files it under its own name, which is how objects
 * placed in objList before play join the cache one frame after Start. Pool and its aliases reach
 * the pool through the static Ins, so they work only once this component's Awake has run.
 */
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
        // Parking is put off to the end of the first frame, so the objList objects stay active
        // through that frame.
        yield return new WaitForEndOfFrame();

        //回收创建好的对象
        for (int j = 0; j < objList.Count; j++)
        {
            // Each object is filed under its own name, so it is reused only if that name equals
            // the name later passed to Spawn.
            DeSpawn(objList[j]);
        }
        objList.Clear();
        // From here on the pre-made objects are reachable only through objCache.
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
        // Gets the list for this name, creating and storing an empty one on first use.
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
        // Any inactive object counts as free, including one a caller deactivated itself. For
        // example, in a list [active, inactive, inactive] the object at index 1 is returned.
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
            // The prefab is loaded from Resources once per name and kept for later instantiations.
            if (!originCache.ContainsKey(name))
            {
                originCache[name] = Resources.Load<GameObject>(name);
            }

            //实例化
            newObj = Instantiate(originCache[name]);
            // Instantiate names the copy with a "(Clone)" suffix, so it is renamed to keep
            // DeSpawn's lookup key equal to the Spawn key.
            newObj.name = name;
            objs.Add(newObj);
        }

        // A null parent puts the object at the scene root.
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
        if (delay > 0)
        {
            // A positive delay hands a callback to GameApp.Instance.PostDelayed that repeats this
            // call with no delay. A zero or negative delay parks the object at once.
            GameApp.Instance.PostDelayed(delay, () => DeSpawn(obj));
            return;
        }
        obj.transform.SetParent(transform);
        obj.SetActive(false);
        // Objects made elsewhere (objList) join the cache of their name, so Spawn reuses them.
        if (!objCache.TryGetValue(obj.name, out var objs))
        {
            objCache[obj.name] = objs = new List<GameObject>();
        }
        // The Contains check keeps an object that is despawned twice from appearing twice, at the
        // cost of a linear scan.
        if (!objs.Contains(obj))
        {
            objs.Add(obj);
        }
    }

    /// <summary>
    /// Returns Ins, which is null until the MonoPools Awake has run.
    /// </summary>
    public static MonoPools pools => Ins;

    // The game's pieces, one prefab each (by resource name); the numbered families share one.
    public readonly Pool spawnFood = new Pool("Food");
    public readonly Pool spawnBody = new Pool("Body");
    public readonly Pool spawnHead = new Pool("Head");
    public readonly Pool spawnShield = new Pool("Shield");
    public readonly Pool spawnDieBreath = new Pool("DieBreath");
    public readonly Pool spawnFlyScore = new Pool("FlyScore");
    public readonly Pool spawnFlySubScore = new Pool("FlySubScore");
    public readonly Pool spawnDieFlyScore = new Pool("DieFlyScore");
    public readonly Pool spawnBottle = new Pool("Bottle");
    public readonly Pool spawnFxCoin = new Pool("FxCoin");
    public readonly Pool spawnClout = new Pool("Clout");
    /// <summary>
    /// Every alias returns the same instance, so each family draws from one list.
    /// </summary>
    public Pool spawnFood1 => spawnFood;
    public Pool spawnFood2 => spawnFood;
    public Pool spawnFood3 => spawnFood;
    public Pool spawnFood4 => spawnFood;
    public Pool spawnFood5 => spawnFood;
    public Pool spawnFood6 => spawnFood;
    public Pool spawnFood7 => spawnFood;
    public Pool spawnFood8 => spawnFood;
    public Pool spawnBottle1 => spawnBottle;
    public Pool spawnBottle2 => spawnBottle;
    public Pool spawnBottle3 => spawnBottle;
    public Pool spawnBottle4 => spawnBottle;
    public Pool spawnBottle5 => spawnBottle;
    public Pool spawnBottle6 => spawnBottle;
    public Pool spawnBottle7 => spawnBottle;
    public Pool spawnBody0 => spawnBody;
    public Pool spawnBody1 => spawnBody;
    public Pool spawnBody2 => spawnBody;
    public Pool spawnBody3 => spawnBody;
    public Pool spawnBody4 => spawnBody;
    public Pool spawnBody5 => spawnBody;
    public Pool spawnBody6 => spawnBody;

    /// <summary>
    /// The objects of one prefab: SpawnX takes a parked one (or a new one), parents and activates it;
    /// Enqueue parks it under the pool.
    /// </summary>
    public class Pool
    {
        /// <summary>
        /// The Resources path, which is also the key into objCache.
        /// </summary>
        private readonly string res;

        public Pool(string res)
        {
            this.res = res;
        }

        public GameObject SpawnX(Transform parent)
        {
            // Goes through the static Ins, not the MonoPools that owns this field.
            return Ins.Spawn(res, parent);
        }

        public void Enqueue(GameObject go)
        {
            Ins.DeSpawn(go);
        }

        public void Enqueue(Component c)
        {
            // Parks the component's whole GameObject.
            Ins.DeSpawn(c.gameObject);
        }
    }
}
