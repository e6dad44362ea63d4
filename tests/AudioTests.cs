/*
 * Checks the game scene's music and one-shot sounds by advancing time with wait commands and
 * reading the AudioSources back. Clips run at 1000 samples a second, so a sample count reads as
 * milliseconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
    [Fact]
    public void IntroMusicPlaysFromTheStartAndFadesOut()
    {
        Play.Load(1);
        MusicController music = Play.Find<MusicController>();
        Play.Run("wait 1");
        // One second in, the intro should be near sample 1000.
        Assert.InRange(music.IntroMusic.timeSamples, 990, 1010);
        music.StopIntroMusic();
        Play.Run("wait 0.25");
        Assert.InRange(music.IntroMusic.volume, 0.4f, 0.6f);
        Play.Run("wait 0.3");
        Assert.False(music.IntroMusic.isPlaying || music.IntroMusic.gameObject.activeSelf);
        music.StartIntroMusic();
        Assert.True(music.IntroMusic.isPlaying);
    }

    [Fact]
    public void BuildingMusicLoopsThenTransitionsOnASixteenthIntoMain()
    {
        Play.Load(1);
        MusicController music = Play.Find<MusicController>();
        // Fill the source with a ramp, sample i holding i, so a part's first sample shows where it
        // was cut: 6000 for a main part starting at 6 s.
        music.Transition.SourceClip.SetData(Enumerable.Range(0, 16000).Select(i => (float)i).ToArray(), 0);
        music.StartBuildingMusic();
        Play.Run("wait 1.5");
        AudioSource[] s = music.Transition.GetComponents<AudioSource>();
        float[] first = new float[1];
        s[2].clip.GetData(first, 0);
        Assert.Equal((4000, 2000, 10000, 6000.0f), (s[0].clip.samples, s[1].clip.samples, s[2].clip.samples, first[0]));
        Assert.InRange(s[0].volume, 0.4f, 0.6f);
        Play.Run("wait 3");
        // By 4.5 s the 4 s loop part has wrapped back near its start.
        Assert.True(s[0].isPlaying && s[0].timeSamples < 500);
        music.DropBuildingMusic();
        Play.Run("wait 0");
        // The drop waits for the next 250-sample boundary, a quarter second; with timeSamples 730,
        // 250 - 730 % 250 = 20, so the switch lands 0.02 s ahead.
        double end = AudioSettings.dspTime + (250 - s[0].timeSamples % 250) / 1000.0;
        Play.Run("wait 0.3");
        Assert.False(s[0].isPlaying);
        // The transition part should have played, in samples, the time since that boundary, within
        // 2.
        Assert.InRange(s[1].timeSamples, (AudioSettings.dspTime - end) * 1000 - 2, (AudioSettings.dspTime - end) * 1000 + 2);
        Play.Run("wait 2");
        Assert.True(s[2].isPlaying && !s[1].isPlaying);
        music.StopBuildingMusic();
        Play.Run("wait 0.6");
        Assert.False(music.Transition.gameObject.activeSelf || s[2].isPlaying);
    }

    [Fact]
    public void CritiqueHmmsComeOnTheTimestampsRoundTheLoop()
    {
        Play.Load(1);
        MusicController music = Play.Find<MusicController>();
        Play.Run("wait 0");
        music.StartCritiqueMusic();
        AudioSource hmm = music.Beatmatched.GetComponents<AudioSource>()[1];
        Play.Run("wait 0");
        // Hmms are due at 1, 3, 5 and 7 s; checking 0.1 s either side five times wraps round to 1
        // s of the next loop.
        for (int i = 0; i < 5; i++)
        {
            Play.Run(i == 0 ? "wait 0.9" : "wait 1.8");
            Assert.False(hmm.isPlaying);
            Play.Run("wait 0.2");
            Assert.True(hmm.isPlaying);
        }
        music.StopCritiqueMusic();
        Play.Run("wait 2.1");
        Assert.False(music.Beatmatched.gameObject.activeSelf);
    }

    [Fact]
    public void OneShotsPlayOnAnObjectThatGoesWhenTheClipIsDone()
    {
        Play.Load(1);
        SFXPlayer sfx = Play.Find<SFXPlayer>();
        sfx.PlayClick();
        sfx.PlayThud();
        sfx.PlayClip(sfx.Clap);
        Assert.All(new[] { "Click_player", "Thud_player", "Clap_player" }.Select(Play.Named), o => Assert.True(o.transform.parent == sfx.transform && o.GetComponent<AudioSource>().isPlaying));
        Play.Run("wait 0.2");
        // The 0.1 s click is gone by 0.2 s while the 0.3 s thud remains; by 0.6 s the 0.5 s clap
        // has gone too.
        Assert.True(Play.Named("Thud_player") && !Engine.Objects.Any(o => o.name == "Click_player"));
        Play.Run("wait 0.4");
        Assert.DoesNotContain(Engine.Objects, o => o.name.EndsWith("_player"));
    }
}
