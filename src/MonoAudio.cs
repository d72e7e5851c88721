/*
 * Plays audioSrc after delay seconds, once at Awake when isAwake is set. Invoke finds PlayAudioNow
 * by name, so renaming it breaks playback.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonoAudio : MonoBehaviour {
    public AudioSource audioSrc;
    public AudioClip audioClip;
    public float delay;
    public bool isAwake;

    private void Awake() {
        if (isAwake) {
            PlayAudio(delay);
        }
    }
    /// <summary>延迟播放音效</summary>
    public void PlayAudio(float delay) {
        Invoke("PlayAudioNow", delay);
    }
    // 立刻播放
    private void PlayAudioNow() {
        audioSrc.Play();
    }
}
