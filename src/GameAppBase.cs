using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameAppBase : MonoBehaviour {
    /// <summary>
    /// 分辨率, 长是x, 短是y
    /// </summary>
    protected Vector2Int resolution;
    protected bool KeyHomeDown;
    private readonly object _lock = new object();
    private readonly List<Action> _run = new List<Action>(); //run集合
    private readonly List<Action> _executed = new List<Action>(); //已执行集合
    public void ExitGame() {
#if UNITY_EDITOR
        UnityEditor.EditorApplication.isPlaying = false;
#elif UNITY_STANDALONE
        Application.Quit();
#endif
    }
    public void PostDelayed(float delay, Action run) {
        StartCoroutine(InvokeDelay(delay, run));
    }

    private IEnumerator InvokeDelay(float delay, Action run) {
        yield return new WaitForSeconds(delay);
        run();
    }

    /// <summary>
    /// 获取分辨率
    /// </summary>
    public Vector2Int GetResolution() {
        return (new Vector2Int(Screen.currentResolution.width, Screen.currentResolution.height));
    }
    protected virtual void Start() {
// -- 设置屏幕允许不休眠 (安卓)
#if UNITY_ANDROID && !UNITY_EDITOR
        PluginACall.CallDisableSleep();
#endif
    }
    protected void Update() {
        if (Input.GetKeyDown(KeyCode.Home)) {
            KeyHomeDown = true;
        }
        // 屏幕转变
        if (resolution != GetResolution()) {
            resolution = GetResolution();
            StartCoroutine(OnOrientationChange());
        }
    }
    /// <summary>
    /// 处理屏幕切换
    /// </summary>
    protected virtual IEnumerator OnOrientationChange() {
        yield return new WaitForEndOfFrame();
    }
    
    public void Post(Action runnable) {
        //要执行的行为不得为空
        if (runnable == null) {
            return;
        }
        lock (_lock) {
            _run.Add(runnable);
        }
    }
    
    // 将执行逻辑放下在 LateUpdate
    private void LateUpdate() {
        //将已执行的行为清空
        _executed.Clear();

        lock (_lock) {
            if (_run.Count > 0) {
                _executed.AddRange(_run);
                _run.Clear();
            }

            //执行
            foreach (var action in _executed) {
                action();
            }
        }
    }
}
