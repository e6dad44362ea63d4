/*
 * Schedules random clips from the shared SFXPlayer's Hmms to start at listed song times in a
 * looping music track, timed on the audio DSP clock. Start assigns two AudioSources, the first for
 * music and the second for effects, and starts the music. Each Update compares how far playback
 * has moved past the end of the previous scheduled clip with the gap up to the end of the current
 * one. Once that gap is covered, it schedules the next timestamp. Positions wrap at the song
 * length, so the cycle repeats every loop.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BeatmatchedSFX : MonoBehaviour
{
    private SFXPlayer SFX;

    private AudioSource MusicSource;
    private AudioSource SFXSource;

    public AudioClip Music;
    public double[] SFXTimestamps;
    public double CurrentTimestamp;
    public double PrevTimestamp;
    public int CurrentTimestampIndex;

    public double Time;
    public double SFXTime;
    public double TimeUntil;

    public bool PastPoint;

    /// <summary>
    /// Sources that Start has not assigned yet are skipped, so a fade that begins before Start does
    /// not throw.
    /// </summary>
    public void SetVolume(float vol)
    {
        if (MusicSource)
        {
            MusicSource.volume = vol;
        }
        if (SFXSource)
        {
            SFXSource.volume = vol;
        }
    }

    private void Start()
    {
        SFX = FindObjectOfType<SFXPlayer>();

        AudioSource[] Sources = GetComponents<AudioSource>();

        // Needs at least two AudioSource components on the object; the first plays music and the
        // second plays effects.
        MusicSource = Sources[0];
        SFXSource = Sources[1];

        MusicSource.clip = Music;
        MusicSource.loop = true;

        SFXSource.clip = SFX.Hmms[0];
        SFXSource.volume = 1.0f;

        CurrentTimestampIndex = 0;
        CurrentTimestamp = 0.0f;
        PrevTimestamp = 0.0f;
        MusicSource.Play();
    }

    private void Update()
    {
        double MusicLength = (double)Music.samples / (double)Music.frequency;
        double MusicTime = (double)MusicSource.timeSamples / (double)Music.frequency;
        Time = MusicTime;

        double DistToPrev = DistanceFromPrev(MusicTime, PrevTimestamp, MusicLength);
        double DistToNext = DistanceToNext(PrevTimestamp, CurrentTimestamp, MusicLength);

        double RemainingDist = DistToNext - DistToPrev;
        TimeUntil = RemainingDist;

        // Example with song length 60, PrevTimestamp 58 and CurrentTimestamp 2: the gap is
        // 60-58+2=4. At playback time 1.5 the distance from prev is 3.5, so nothing is scheduled
        // until playback reaches 2.
        if (DistToPrev >= DistToNext)
        {
            double SongTimestamp = SFXTimestamps[CurrentTimestampIndex];

            // A timestamp that has already passed in this loop moves into the next one: with music
            // at 50, a timestamp of 10 and a length of 60, the delay is -40+60=20 seconds.
            double UntilScheduled = SongTimestamp - MusicTime;
            if (UntilScheduled < 0)
                UntilScheduled += MusicLength;
            double ScheduledStart = AudioSettings.dspTime + UntilScheduled;

            SFXSource.clip = SFX.Hmms[Random.Range(0, SFX.Hmms.Length)];

            SFXSource.PlayScheduled(ScheduledStart);

            double SFXDuration = (double)SFXSource.clip.samples / (double)SFXSource.clip.frequency;

            print("SFXTime: " + SongTimestamp + " Duration: " + SFXDuration);

            PrevTimestamp = CurrentTimestamp;
            // The next clip is scheduled only after playback passes the end of this one, so the
            // single SFX source is not rescheduled while this clip may still be playing.
            CurrentTimestamp = SongTimestamp + SFXDuration;
            CurrentTimestampIndex += 1;

            // Wraps the index so the timestamp list repeats with every music loop.
            if(CurrentTimestampIndex >= SFXTimestamps.Length)
            {
                CurrentTimestampIndex = 0;
            }


            print("Scheduled new!! " + UntilScheduled + " " + SFXSource.clip);
        }

        SFXTime = (double)SFXSource.timeSamples / (double)SFXSource.clip.frequency;

    }

    private double DistanceFromPrev(double elapsed, double prev, double length)
    {
        if(elapsed < prev)
        {
            return length - prev + elapsed;
        }
        return elapsed - prev;
    }

    private double DistanceToNext(double prev, double next, double length)
    {
        if (prev > next)
        {
            return length - prev + next;
        }
        return next - prev;
    }

}
