/*
 * Plays music and sound effects through two audio sources. The object's existing AudioSource
 * carries the background track, and a second source added in Awake plays one-shot effects, so
 * effects can overlap without replacing the music clip. The title and stage methods only assign a
 * clip, and Play must be called afterwards to start it. The fade coroutines change the music
 * volume once per frame.
 */
using UnityEngine;
using System.Collections;

public class CtrlSound : MonoBehaviour
{
    public AudioClip title;
    public AudioClip stage1;
    public AudioClip stage2;
    public AudioClip stage3;
    public AudioClip ending;
    public AudioClip systemtap;
    public AudioClip count;
    public AudioClip go;
    public AudioClip wave;
    public AudioClip item;
    public AudioClip crash;
    public AudioClip powerup;
    public AudioClip dummy;
    public AudioClip clear;
    public AudioClip record;

    private AudioSource bgm;
    private AudioSource source;

    private void Awake()
    {
        bgm = GetComponent<AudioSource>();
        source = gameObject.AddComponent<AudioSource>();
    }
 
    public void Title()
    {
        bgm.clip = title;
    }

    public void Stage1()
    {
        bgm.clip = stage1;
    }
    public void Stage2()
    {
        bgm.clip = stage2;
    }
    public void Stage3()
    {
        bgm.clip = stage3;
    }

    public void Play()
    {
        bgm.loop = true;
        bgm.Play();
    }

    public void Stop()
    {
        // Leaves loop on, so the next Play also loops.
        bgm.loop = true;
        bgm.Stop();
    }

    public void Tap()
    {
        source.PlayOneShot(systemtap);
    }
    public void Count()
    {
        source.PlayOneShot(count);
    }
    public void Go()
    {
        source.PlayOneShot(go);
    }
    public void Wave()
    {
        source.PlayOneShot(wave);
    }
    public void Item()
    {
        source.PlayOneShot(item);
    }
    public void Crash()
    {
        source.PlayOneShot(crash);
    }
    public void Power()
    {
        source.PlayOneShot(powerup);
    }
    public void Dummy()
    {
        source.PlayOneShot(dummy);
    }
    public void Clear()
    {
        source.PlayOneShot(clear);
    }
    public void Ending()
    {
        // The ending clip plays as a one-shot effect on the effects source, not as background
        // music.
        source.PlayOneShot(ending);
    }
    public void Record()
    {
        source.PlayOneShot(record);
    }

    /// <summary>
    /// Run as a coroutine; volume is the number of frames, not a level, so 60 steps through 60/60,
    /// 59/60 … 1/60 over 60 frames and then sets 0. With 0 or less, the loop is skipped and the
    /// volume drops to 0 at once.
    /// </summary>
    public IEnumerator BgmFadeOut(int volume)
    {
        for (var vol = volume; vol > 0; vol--)
        {
            bgm.volume =(float)vol / volume;
            yield return null;
        }
        bgm.volume = 0;
    }

    /// <summary>
    /// Counts from 0 up to volume−1, so the last loop frame sets (volume−1)/volume, and the final
    /// line then jumps to full volume 1.
    /// </summary>
    public IEnumerator BgmFadeIn(int volume)
    {
        for (var vol = 0; vol < volume; vol++)
        {
            bgm.volume = (float)vol / volume;
            yield return null;
        }
        bgm.volume = 1;
    }

}
