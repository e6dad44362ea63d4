/*
 * Switches between the intro music, the build track in SoundTransition and the beat-matched
 * critique track in BeatmatchedSFX. Build and critique music start by activating their object and
 * ramping volume up through a setter callback. Stopping ramps volume to zero, and the completion
 * callback then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class MusicController : MonoBehaviour
{
    public AudioSource IntroMusic;
    public SoundTransition Transition;
    public BeatmatchedSFX Beatmatched;

    public SFXPlayer SFX;

    // Start is called before the first frame update
    void Start()
    {
        SFX = FindObjectOfType<SFXPlayer>();
    }

    public void StartIntroMusic()
    {
        IntroMusic.gameObject.SetActive(true);
    }

    public void StopIntroMusic()
    {
        StartCoroutine(FadeOutMusic((float v) => { IntroMusic.volume = v; }, 0.5f, () => { IntroMusic.gameObject.SetActive(false); }));
    }

    public void StartBuildingMusic()
    {
        Transition.gameObject.SetActive(true);

        Transition.SetVolume(.0f);
        StartCoroutine(FadeInMusic(Transition.SetVolume, 3.0f, () => { }));
    }

    public void DropBuildingMusic()
    {
        // SoundTransition polls this flag in its Update and schedules the move into the main
        // section.
        Transition.ShouldPlayTransition = true;
    }

    public void StopBuildingMusic()
    {
        StartCoroutine(FadeOutMusic(Transition.SetVolume, 0.5f, () => { Transition.gameObject.SetActive(false); }));
    }

    public void StartCritiqueMusic()
    {
        Beatmatched.gameObject.SetActive(true);

        StartCoroutine(FadeInMusic(Beatmatched.SetVolume, 2.0f, () => { }));

        SFX.PlayClip(SFX.Clap);
    }

    public void StopCritiqueMusic()
    {
        StartCoroutine(FadeOutMusic(Beatmatched.SetVolume, 2.0f, () => { Beatmatched.gameObject.SetActive(false); }));
    }

    /// <summary>
    /// Ramps linearly from 1 to 0 regardless of the current volume, then calls Done. With a time of
    /// 0.5 and frames of 0.125 s, the action receives 1, 0.75, 0.5 and 0.25 before Done runs.
    /// </summary>
    IEnumerator FadeOutMusic(System.Action<float> action, float time, System.Action Done)
    {
        float timer = 0.0f;
        while(timer < time)
        {
            action(Mathf.Lerp(1.0f, 0.0f, timer / time));
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        Done.Invoke();
    }

    /// <summary>
    /// Ramps the same way upward, from 0 toward 1, then calls Done.
    /// </summary>
    IEnumerator FadeInMusic(System.Action<float> action, float time, System.Action Done)
    {
        float timer = 0.0f;
        while (timer < time)
        {
            action(Mathf.Lerp(0.0f, 1.0f, timer / time));
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        Done.Invoke();
    }
}
