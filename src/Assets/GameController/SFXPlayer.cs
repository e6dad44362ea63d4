/*
 * Plays one-shot sounds, either random picks from the clip arrays or a given clip. Each plays on a
 * new child object whose DestroyOnFinished removes it once playback stops.
 */
using UnityEngine;

public class SFXPlayer : MonoBehaviour
{
    public AudioClip[] Hmms;
    public AudioClip[] Clicks;
    public AudioClip[] Thuds;

    public AudioClip Clap;

    public void PlayClick()
    {
        // The integer Random.Range excludes its upper bound, so any clip can be picked; the array
        // must be non-empty.
        int Index = Random.Range(0, Clicks.Length);
        CreateAudioSource(Clicks[Index]);
    }

    public void PlayThud()
    {
        int Index = Random.Range(0, Thuds.Length);
        CreateAudioSource(Thuds[Index]);
    }

    public void PlayClip(AudioClip clip)
    {
        CreateAudioSource(clip);
    }


    void CreateAudioSource(AudioClip clip)
    {
        var name = clip.name + "_player";

        var GO = new GameObject(name, typeof(AudioSource), typeof(DestroyOnFinished));
        GO.transform.SetParent(transform);

        AudioSource Source = GO.GetComponent<AudioSource>();
        Source.PlayOneShot(clip);
    }
}
