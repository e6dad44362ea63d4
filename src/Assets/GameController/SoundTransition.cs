/*
 * Splits one source clip into loop, transition and main sections given in seconds, each on its own
 * AudioSource routed to Group. The loop plays from Start. Once ShouldPlayTransition is set, the
 * next Update schedules three things: the loop stops at its next sixteenth-length boundary, the
 * transition starts at that moment, and the main section follows when the transition ends. All of
 * it runs on the DSP clock rather than frame timing.
 */
using UnityEngine;
using UnityEngine.Audio;

[RequireComponent(typeof(AudioSource))]
public class SoundTransition : MonoBehaviour
{
    private AudioSource LoopSource;
    private AudioSource TransitionSource;
    private AudioSource MainSource;

    public AudioClip SourceClip;
    public AudioMixerGroup Group;

    private AudioClip Loop;
    private AudioClip Transition;
    private AudioClip Main;

    public Vector2 LoopPart;
    public Vector2 TransitionPart;
    public Vector2 MainPart;

    public bool ShouldPlayTransition;

    /// <summary>
    /// Sources not yet assigned are skipped, so a call made before Start simply has no effect.
    /// </summary>
    public void SetVolume(float vol)
    {
        if(LoopSource)
            LoopSource.volume = vol;

        if (TransitionSource)
            TransitionSource.volume = vol;

        if (MainSource)
            MainSource.volume = vol;
    }

    void Start()
    {
        // Requires three AudioSources on the object, used in order as loop, transition and main.
        AudioSource[] Sources = GetComponents<AudioSource>();

        LoopSource = Sources[0];
        TransitionSource = Sources[1];
        MainSource = Sources[2];

        // Sample data must be loaded for GetData to read it; it is unloaded again once the section
        // clips are built.
        SourceClip.LoadAudioData();

        Loop = Subdivide("Loop", SourceClip, LoopPart);
        Transition = Subdivide("Transition", SourceClip, TransitionPart);
        Main = Subdivide("Main", SourceClip, MainPart);


        LoopSource.clip = Loop;
        LoopSource.loop = true;
        LoopSource.outputAudioMixerGroup = Group;

        LoopSource.Play();

        TransitionSource.clip = Transition;
        TransitionSource.loop = false;
        TransitionSource.outputAudioMixerGroup = Group;


        MainSource.clip = Main;
        MainSource.loop = true;
        MainSource.outputAudioMixerGroup = Group;

        SourceClip.UnloadAudioData();
    }

    /// <summary>
    /// Copies the seconds from part.x to part.y into a new clip. At 44100 Hz, part (2, 4) gives
    /// frames 88200 to 176400, and the buffer holds 88200 × channel count interleaved samples.
    /// </summary>
    private AudioClip Subdivide(string name, AudioClip clip, Vector2 part)
    {
        int From = (int)(part.x * clip.frequency);
        int To = (int)(part.y * clip.frequency);

        int Length = To - From;

        int ChannelCount = SourceClip.channels;

        float[] data = new float[Length * ChannelCount]; 
        clip.GetData(data, From); 

        AudioClip newClip = AudioClip.Create(name, data.Length / ChannelCount, ChannelCount, SourceClip.frequency, false); 
        newClip.SetData(data, 0); 

        return newClip;
    }

    public void TriggerTransition()
    {
        // Divides the loop into sixteen equal segments. With a 32 s loop each segment is 2 s, so
        // at a loop time of 5.5 s the position within the segment is 1.5 and the switch happens
        // 0.5 s later.
        double LoopLength = (double)Loop.samples / (double)Loop.frequency / 16.0;
        double CurrentLoopTime = (double)LoopSource.timeSamples / (double)Loop.frequency % LoopLength;
        double TimeUntilLoopEnd = LoopLength - CurrentLoopTime;
        double Loopend = AudioSettings.dspTime + TimeUntilLoopEnd;

        double TransitionLength = (double)Transition.samples / (double)Transition.frequency;
        double TransitionEnd = AudioSettings.dspTime + TimeUntilLoopEnd + TransitionLength;

        // Ending the loop and starting the transition at the same DSP time leaves no gap and no
        // overlap between them.
        LoopSource.SetScheduledEndTime(Loopend);

        TransitionSource.PlayScheduled(Loopend);

        MainSource.PlayScheduled(TransitionEnd);
    }

    /// <summary>
    /// The flag is cleared after the call, so each request schedules the transition once.
    /// </summary>
    private void Update()
    {
        if (ShouldPlayTransition)
        {
            TriggerTransition();
            ShouldPlayTransition = false;
        }
    }
}
