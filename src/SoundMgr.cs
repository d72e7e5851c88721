/*
 * Plays all game audio through static members. One looping music source is created in Awake, and a
 * list of sound sources grows on demand and reuses whichever source is idle. Each volume is the
 * global volume times the channel volume, times an optional multiplier, and a channel is muted
 * once its volume is 0.01 or less. Setting MusicVol or SoundVol updates the sources that are
 * playing and then invokes the matching callback. Awake must run before any static play call,
 * since it sets Instance and sMusic2D.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundMgr : MonoBehaviour
{
    /// <summary>
    /// 当前实例
    /// </summary>
    public static SoundMgr Instance { get; private set; }
    /// <summary>
    /// 数量
    /// </summary>
    public int count;
    //获取是否静音
    public static bool MuteSound => MusicVol <= 0.01f && SoundVol <= 0.01f;
    /// <summary>
    /// 背景音乐
    /// </summary>
    public static AudioSource sMusic2D;
    /// <summary>
    /// 音效播放器
    /// </summary>
    private static readonly List<AudioSource> sPlayer2D;
    /// <summary>
    /// 全局声音
    /// </summary>
    private static float _globalVol = 1;
    /// <summary>
    /// 背景音乐
    /// </summary>
    private static float _musicVol = 1;
    /// <summary>
    /// 音效
    /// </summary>
    private static float _soundVol = 1;

    /// <summary>
    /// 声音改变回调
    /// </summary>
    public static AudioCallBack OnMusicVolChangeCB;
    /// <summary>
    /// 声音改变回调
    /// </summary>
    public static AudioCallBack OnSoundVolChangeCB;

    /// <summary>
    /// 唤醒
    /// </summary>
    void Awake()
    {
        Instance = this;
        // The static list outlives any one SoundMgr, so sources left by an earlier instance are
        // dropped.
        sPlayer2D.Clear();
        var go = new GameObject("music");
        go.transform.SetParent(transform);
        sMusic2D = go.AddComponent<AudioSource>();
        sMusic2D.loop = true;
    }

    /// <summary>
    /// 正在播放背景音乐
    /// </summary>
    public static bool isMusicPlaying => sMusic2D.isPlaying;

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="isReset">是否从头播放</param>
    /// <param name="audio">音频名称</param>
    public static void MusicPlay(bool isReset, string audio)
    {
        MusicPlay(isReset, GetAudioClip(audio));
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="isReset">是否从头播放</param>
    /// <param name="audio">音频对象</param>
    public static void MusicPlay(bool isReset, AudioClip audio)
    {
        // Returns early only when the same clip is already playing and no reset is asked for. A
        // different clip, or isReset, restarts playback from the beginning.
        if (sMusic2D.isPlaying && !isReset && sMusic2D.clip == audio)
        {
            return;
        }
        sMusic2D.clip = audio;
        // For example, GlobalVol 0.8 and MusicVol 0.5 give a volume of 0.4.
        sMusic2D.volume = GlobalVol * MusicVol;
        sMusic2D.mute = MusicVol <= 0.01f;
        sMusic2D.Play();
    }

    /// <summary>
    /// 清空背景音乐
    /// </summary>
    public static void MusicClear()
    {
        sMusic2D.Stop();
        sMusic2D.clip = null;
    }


    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public static void MusicPlay2D(AudioClip audio, bool isLoop, float volMul = 1)
    {
        // The Music request returns sMusic2D with loop forced on, so the loop assignment below is
        // what decides looping, and this call replaces any music already playing.
        var source = GetAudioSource2D(SoundType.Music);
        source.volume = GlobalVol * MusicVol * volMul;
        source.loop = isLoop;
        source.pitch = 1;
        source.clip = audio;
        source.mute = MusicVol <= 0.01f;
        source.Play();
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="pitch"></param>
    public static void SoundPlay(AudioClip clip, float pitch = 1, float volMul = 1)
    {
        // A null clip plays nothing.
        if (clip != null)
        {
            var source = GetAudioSource2D(SoundType.Sound);
            source.clip = clip;
            source.pitch = pitch;
            source.volume = GlobalVol * SoundVol * volMul;
            source.mute = SoundVol <= 0.01f;
            source.Play();
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="pitch"></param>
    /// <param name="volMul"></param>
    public static void SoundPlay2D(AudioClip clip, float pitch = 1, float volMul = 1)
    {
        if (clip != null)
        {
            var source = GetAudioSource2D(SoundType.Sound);
            source.clip = clip;
            source.pitch = pitch;
            source.volume = GlobalVol * SoundVol * volMul;
            source.mute = SoundVol <= 0.01f;
            source.Play();
        }
    }

    public static void SoundPlayDelay(AudioClip clip, float delay)
    {
        // The coroutine runs on Instance, so a SoundMgr must exist.
        Instance.StartCoroutine(DelayPlay(clip, delay));
    }

    private static IEnumerator DelayPlay(AudioClip clip, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (clip != null)
        {
            var source = GetAudioSource2D(SoundType.Sound);
            source.clip = clip;
            source.pitch = 1;
            // Volumes are read when the delay ends, not when the sound was scheduled, and pitch is
            // reset to 1.
            source.volume = GlobalVol * SoundVol;
            source.mute = SoundVol <= 0.01f;
            source.Play();
        }
    }

    /// <summary>
    /// 全局音量
    /// </summary>
    public static float GlobalVol
    {
        get => _globalVol;
        set
        {
            _globalVol = value;
            // Every sound source, busy or idle, is set to _globalVol × SoundVol with no per-play
            // multiplier, and mute flags are left unchanged.
            sMusic2D.volume = _globalVol * MusicVol;

            for (var i = 0; i < sPlayer2D.Count; i++)
            {
                sPlayer2D[i].volume = _globalVol * SoundVol;
            }
        }
    }

    /// <summary>
    /// 背景音乐
    /// </summary>
    public static float MusicVol
    {
        get => _musicVol;
        set
        {
            _musicVol = value;
            // The value is stored first, because OnVolChange reads it back through the getter.
            OnMusicVolumeChange();
        }
    }
    /// <summary>
    /// 音效
    /// </summary>
    public static float SoundVol
    {
        get => _soundVol;
        set
        {
            _soundVol = value;
            OnSoundVolumeChange();
        }
    }

    /// <summary>
    /// 声音改变的时候
    /// </summary>
    private static void OnMusicVolumeChange()
    {
        OnVolChange(SoundType.Music);
    }

    /// <summary>
    /// 声音改变的时候
    /// </summary>
    private static void OnSoundVolumeChange()
    {
        OnVolChange(SoundType.Sound);
    }

    /// <summary>
    /// 获取音频
    /// </summary>
    /// <param name="sResName"></param>
    /// <returns></returns>
    public static AudioClip GetAudioClip(string sResName)
    {
        return Resources.Load<AudioClip>(sResName);
    }

    /// <summary>
    /// 得到音效音源
    /// </summary>
    /// <param name="l_SoundType"></param>
    /// <returns></returns>
    public static AudioSource GetAudioSource2D(SoundType l_SoundType)
    {
        var l_AudioSource = default(AudioSource);
        // Music always maps to the single sMusic2D, while Sound takes the first source that is not
        // playing.
        if (l_SoundType == SoundType.Music)
        {
            sMusic2D.loop = true;
            l_AudioSource = sMusic2D;
        }
        else
        {
            for (var i = 0; i < sPlayer2D.Count; ++i)
            {
                if (!sPlayer2D[i].isPlaying)
                {
                    l_AudioSource = sPlayer2D[i];
                    break;
                }
            }
        }

        // Reached when every sound source is busy, so a new one is made.
        if (l_AudioSource == null)
        {
            var go = new GameObject("sound");
            l_AudioSource = go.AddComponent<AudioSource>();
            l_AudioSource.rolloffMode = AudioRolloffMode.Linear;

            l_AudioSource.transform.SetParent(Instance.transform);
            // The list only grows, and only Awake's Clear empties it. For example, three
            // overlapping sounds leave three sources behind.
            sPlayer2D.Add(l_AudioSource);
        }

        return l_AudioSource;
    }

    /// <summary>
    /// 音量改变的时候
    /// </summary>
    /// <param name="soundType"></param>
    private static void OnVolChange(SoundType soundType)
    {
        if (soundType == SoundType.Music)
        {
            // Mute follows the new volume even when nothing plays, but volume is written only
            // while playing, since MusicPlay sets it again before Play.
            sMusic2D.mute = MusicVol <= 0.01f;
            if (sMusic2D.isPlaying)
                sMusic2D.volume = GlobalVol * MusicVol;
            OnMusicVolChangeCB?.Invoke(soundType);
        }
        else
        {
            // Only playing sources are updated, and idle ones get their volume and mute at their
            // next play.
            for (var i = 0; i < sPlayer2D.Count; ++i)
            {
                if (sPlayer2D[i].isPlaying)
                {
                    sPlayer2D[i].mute = SoundVol <= 0.01f;
                    sPlayer2D[i].volume = GlobalVol * SoundVol;
                }
            }
            OnSoundVolChangeCB?.Invoke(soundType);
        }
    }

    static SoundMgr()
    {
        // Creates the list before any Awake can call Clear on it.
        sPlayer2D = new List<AudioSource>();
    }
}
