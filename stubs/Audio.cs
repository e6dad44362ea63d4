// A plain stand-in for the Unity engine, not the engine: audio clips and the sources' clocks; nothing is heard.
using System;

namespace UnityEngine;

public static class AudioSettings
{
    /// <summary>
    /// A writable field here, advanced by each frame, unlike Unity, where dspTime is a read-only
    /// clock of the audio system.
    /// </summary>
    public static double dspTime;
}

public class AudioClip : Object
{
    float[] Data;
    public int channels, frequency;

    public int samples => Data.Length / channels;

    internal double Length => (double)samples / frequency;

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
        new AudioClip { name = name, Data = new float[lengthSamples * channels], channels = channels, frequency = frequency };

    public void GetData(float[] data, int offsetSamples) => Array.Copy(Data, offsetSamples * channels, data, 0, data.Length);

    public void SetData(float[] data, int offsetSamples) => Array.Copy(data, 0, Data, offsetSamples * channels, data.Length);

    public bool LoadAudioData() => true;

    public bool UnloadAudioData() => true;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    public float volume = 1.0f;
    public Audio.AudioMixerGroup outputAudioMixerGroup;
    bool Playing;
    double Start, End;
    AudioClip Shot;
    double ShotStart;

    static double Now => AudioSettings.dspTime;

    public void Play() => PlayScheduled(Now);

    public void PlayScheduled(double time)
    {
        Playing = true;
        Start = Math.Max(time, Now);
        End = double.PositiveInfinity;
    }

    public void SetScheduledEndTime(double time) => End = time;

    public void PlayOneShot(AudioClip oneShot)
    {
        // A new one-shot replaces one that is still sounding in this stub, whereas Unity mixes
        // overlapping one-shots.
        Shot = oneShot;
        ShotStart = Now;
    }

    internal void Stop()
    {
        Playing = false;
        Shot = null;
    }

    bool ClipPlays => Playing && clip != null && Now >= Start && Now < End && (loop || Now < Start + clip.Length);

    bool ShotPlays => Shot != null && Now < ShotStart + Shot.Length;

    public bool isPlaying => ClipPlays || ShotPlays;

    public int timeSamples
    {
        get
        {
            if (!Playing || clip == null || Now < Start)
                return 0;
            int position = (int)((Math.Min(Now, End) - Start) * clip.frequency);
            return loop ? position % clip.samples : Math.Min(position, clip.samples);
        }
    }

    internal AudioClip Heard => ClipPlays ? clip : ShotPlays ? Shot : null;

    internal double HeardTime => ClipPlays ? (double)timeSamples / clip.frequency : Now - ShotStart;
}
