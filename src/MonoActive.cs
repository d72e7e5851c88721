/*
 * Hides its GameObject after delay seconds, on each enable when deFromEnable is set. Invoke finds
 * DeActiveNow by its name string.
 */
using UnityEngine;
using UnityEngine.UI;


public class MonoActive : MonoBehaviour {
    public float delay;
    public bool deFromEnable;

    private void OnEnable() {
        if (deFromEnable) {
            DeActive(delay);
        }
    }
    public void DeActive(float delay = 0) {
        Invoke("DeActiveNow", delay);
    }
    // 立刻隐藏自己
    public void DeActiveNow() {
        gameObject.SetActive(false);
    }
}
