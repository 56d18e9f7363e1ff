/*
 * Keeps a scene-wide sound service. At Start it indexes the assigned effect clips by name, then
 * plays an effect by that name through one shared source. It also pauses or resumes the background
 * music without restarting it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioClip[] AudioEffects;

    public AudioSource EffectSource;
    public AudioSource BgmSource;

    public Dictionary<string, AudioClip> EffectDic = new Dictionary<string, AudioClip>();

    public bool EffectEnabled;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        EffectEnabled = true;
        foreach (AudioClip clip in AudioEffects)
        {
            // Dictionary.Add throws on a duplicate key, so every clip in AudioEffects needs a
            // unique name.
            EffectDic.Add(clip.name, clip);
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="effectName"></param>
    public void PlayAudioEffect(string effectName)
    {
        // An unknown name throws KeyNotFoundException. The clip is assigned even when effects are
        // disabled; it is just not played.
        EffectSource.clip = EffectDic[effectName];
        if (EffectEnabled)
        {
            EffectSource.Play();
        }
    }

    /// <summary>
    /// 切换背景音乐的开启
    /// </summary>
    /// <param name="bgmOn"></param>
    public void SwitchBgm(bool bgmOn)
    {
        if (bgmOn)
        {
            // UnPause resumes from where Pause stopped rather than from the start of the track.
            BgmSource.UnPause();
        }
        else
        {
            BgmSource.Pause();
        }
    }
}
