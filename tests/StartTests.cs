/*
 * Plays the menu and the game scene from the intro to the critique, checking states against the
 * game clock. Waits add up within a test, each continuing from where the last left off.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MenuButtonsShowTheirStateAndClickOnlyWhenReleasedOverThem()
    {
        Play.Load(0);
        SpriteButton quit = Play.Named("Quit").GetComponent<SpriteButton>();
        SpriteRenderer art = quit.GetComponent<SpriteRenderer>();
        // The test treats screen point (400, 240) as over Quit and (400, 360) as over Play.
        Play.Run("mouse 400 240");
        Assert.Equal((quit.HoveredSprite, quit.HoveredColor, 3.2f), (art.sprite, art.color, quit.GetComponent<BoxCollider2D>().size.x));
        Play.Run("down");
        Assert.Equal((quit.PressedSprite, quit.PressedColor), (art.sprite, art.color));
        // Releasing away from the button must not click it.
        Play.Run("mouse 100 100", "up");
        Assert.False(Engine.QuitRequested);
        Play.Run("mouse 400 240", "down", "up");
        Assert.True(Engine.QuitRequested);
        // Reloading clears QuitRequested before Play is tried.
        Play.Load(0);
        Play.Run("mouse 400 360", "down", "up");
        Assert.NotNull(Play.Find<GameController>());
    }

    [Fact]
    public void IntroFadesInAndPansToTheFirstStatue()
    {
        Play.Load(1);
        GameController game = Play.Find<GameController>();
        MusicController music = Play.Find<MusicController>();
        SpriteRenderer fade = Play.Named("BlackFade").GetComponent<SpriteRenderer>();
        Play.Run("wait 2.9");
        Assert.True(game.Intro.activeSelf);
        // At 3.1 s the intro has ended and the build phase has begun.
        Play.Run("wait 0.2");
        Assert.True(!game.Intro.activeSelf && game.LeftLeg.activeSelf && game.InBuildPhase && music.Transition.gameObject.activeSelf);
        Assert.InRange(fade.color.a, 0.9f, 1.0f);
        Play.Run("wait 1");
        Assert.False(music.IntroMusic.gameObject.activeSelf);
        // At 4.1 s the fade is about half gone.
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        Play.Run("wait 1.1");
        Assert.False(fade.gameObject.activeSelf);
        Play.Run("wait 5");
        // By 10.2 s the rig has reached (0, -1), the first statue's position.
        Assert.Equal(0.0f, game.CameraRig.transform.position.x, 2);
        Assert.Equal(-1.0f, game.CameraRig.transform.position.y, 2);
        Play.Run("wait 3");
        Assert.True(music.Transition.GetComponents<AudioSource>()[1].isPlaying);
    }

    [Fact]
    public void EachStatueGetsItsTimeThenTheRigPansToTheNextAndPartsFallIn()
    {
        Play.Load(1);
        GameController game = Play.Find<GameController>();
        Play.Run("wait 24.9");
        Assert.Equal(0, game.CurrentStatue);
        // The switch to the next statue falls between 24.9 and 25.2 s.
        Play.Run("wait 0.3");
        Statue next = game.StatueBases[1];
        Assert.True(game.CurrentStatue == 1 && !game.StatueBases[0].BuildingEnabled && next.GetComponentInChildren<Light>().enabled);
        Play.Run("wait 3");
        Assert.True(next.BuildingEnabled);
        // Clones right of x 8 are those spawned at the second statue, at x 16.
        GameObject[] parts = Engine.Objects.Where(o => o.name.EndsWith("(Clone)") && o.transform.position.x > 8).ToArray();
        Assert.Equal(6, parts.Length);
        Assert.All(parts, p => Assert.Contains(game.Spawners, s => Inside(s.bounds, p.transform.position)));
        Play.Run("wait 28");
        // At 56.2 s all statues are done but the critique has not yet begun; it has by 57.2 s.
        Assert.True(game.AllStatuesDone && !game.InBuildPhase && !Play.Find<Pickup>().enabled && !game.InCritiquePhase);
        Play.Run("wait 1");
        Assert.True(game.InCritiquePhase && !Play.Find<MusicController>().Transition.gameObject.activeSelf);
    }

    [Fact]
    public void CritiqueStartsTheMusicAndTheClapAndPansTheRigWithTheKeys()
    {
        GameController game = Play.ToCritique();
        BeatmatchedSFX critique = Play.Find<MusicController>().Beatmatched;
        Assert.True(critique.gameObject.activeSelf && Play.Named("Clap_player"));
        Assert.InRange(critique.GetComponent<AudioSource>().volume, 0.01f, 0.5f);
        float x = game.CameraRig.transform.position.x;
        Play.Run("key D 1");
        // D held for 1 s moves the rig 2 units, so panning runs 2 units a second; A for 0.5 s
        // brings it back 1.
        Assert.Equal(x + 2.0f, game.CameraRig.transform.position.x, 2);
        Play.Run("key A 0.5");
        Assert.Equal(x + 1.0f, game.CameraRig.transform.position.x, 2);
    }

    [Fact]
    public void ClickingReviewHidesTheCritiqueAndShowsAReview()
    {
        GameController game = Play.ToCritique();
        // Screen point (700, 60) is taken as over the Review button.
        Play.Run("mouse 700 60", "down", "up", "wait 0");
        GameObject paper = Play.Named("ReviewPaper");
        Assert.True(!game.Critique.activeSelf && !Play.Named("Review").activeInHierarchy && paper.activeSelf);
        Assert.Contains(paper.GetComponent<ReviewDoer>().Texts, t => t == paper.transform.GetComponentInChildren<TextMeshProUGUI>().text);
    }

    /// <summary>
    /// Compares x and y only; z is ignored.
    /// </summary>
    static bool Inside(Bounds b, Vector3 p) => p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
}
