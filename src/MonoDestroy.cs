/*
 * Destroys its GameObject time seconds after Start when isAuto is set. Destroy(time) resolves to
 * the float overload below.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mono 自销毁
/// </summary>
public class MonoDestroy : MonoBehaviour {
    public float time;
    public bool isAuto;

    void Start() {
        if (isAuto) {
            Destroy(time);
        }
    }
    /// <summary>销毁自己</summary>
    public void Destroy(float delay) {
        Destroy(gameObject, delay);
    }
}
