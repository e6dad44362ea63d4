// The menu and game scenes, built in code with blank placeholder art (a sprite is a size, a clip is silent samples).
using System;
using System.Linq;
using FlatKit;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Builds the menu and game scenes in code and registers their builders with the engine, so loading
/// index 0 gives the menu and index 1 the game. Objects are made through stacked helpers: Make
/// creates and places an object, Add puts the requested component first, Show adds a sized sprite,
/// Box sizes a collider and Button dresses a sprite as a button. The game builder then fills the
/// controllers' public fields, so names, tags and component orders here must stay in step with what
/// the controllers and the tests look up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer for the parts' art; the pickup mask is built from it as 1 &lt;&lt; 8 = 256, so only
    /// this layer is hit.
    /// </summary>
    public const int PartsLayer = 8;

    public static void Register()
    {
        // These indices are the ones SceneManager.LoadScene and Play.Load pass.
        Engine.Scenes[0] = Menu;
        Engine.Scenes[1] = Game;
    }

    static void Menu()
    {
        Add<Camera>("Main Camera", 0, 0, null).gameObject.tag = "MainCamera";
        SpriteButton play = Button("Play", 0, 1, null);
        play.OnClicked.AddListener(() => play.SwitchScene(1));
        SpriteButton quit = Button("Quit", 0, -1, null);
        quit.OnClicked.AddListener(quit.ExitGame);
    }

    static void Game()
    {
        Transform rig = Make("CameraRig", -10, 0, null).transform;
        Camera cam = Add<Camera>("Main Camera", 0, 0, rig);
        cam.gameObject.tag = "MainCamera";
        // The camera sits 10 units behind the rig, so moving the rig pans the view; the rig starts
        // at x -10, left of the first statue at x 0.
        cam.transform.localPosition = new Vector3(0, 0, -10);
        // Spawners are children of the rig, so they travel with the camera; their 2 by 1 trigger
        // boxes are the areas where the tests expect spawned parts to appear.
        foreach (float x in new[] { -5, 5 })
            Box(Add<BoxCollider2D>("Spawner", x, 3.5f, rig), 2, 1, true).gameObject.tag = "Spawner";
        for (int i = 0; i < 3; i++)
        {
            // Statues stand 16 units apart at x 0, 16 and 32; the two BoxCollider2D types add two
            // colliders, read back below in the order they were added.
            Statue statue = Show("Statue" + (i + 1), i * 16, -1, null, 2, 1, typeof(Statue), typeof(BoxCollider2D), typeof(BoxCollider2D)).GetComponent<Statue>();
            BoxCollider2D[] boxes = statue.GetComponents<BoxCollider2D>();
            // The first is a 3 by 4 trigger; for the statue at (0, -1) it spans x -1.5 to 1.5 and
            // y -3 to 1, which takes in the point (0, 0) where the drop test releases a part.
            Box(boxes[0], 3, 4, true);
            // The second is a solid 2 by 1 base, kept as the statue's Pedistal.
            statue.Pedistal = Box(boxes[1], 2, 1, false);
            // The light starts off; the tests expect it on once its statue becomes the current
            // one.
            Add<Light>("Light", 0, 2, statue.transform).enabled = false;
        }
        GameObject prefabs = Make("Prefabs", 0, 0, null);
        // The container is inactive, so the part roots made under it stay out of play and serve
        // only as templates to copy.
        prefabs.SetActive(false);
        // Each tuple holds a part name, width and height.
        GameObject[] parts = new[] { ("Head", 1, 1), ("Arm", 0.5f, 1.5f), ("Torso", 1.2f, 1.6f) }.Select(p =>
        {
            GameObject root = Make(p.Item1, 0, 0, prefabs.transform, typeof(Rigidbody2D));
            // The art child carries two colliders of the art's size: a solid polygon and a trigger
            // box.
            SpriteRenderer art = Show(p.Item1 + "Art", 0, 0, root.transform, p.Item2, p.Item3, typeof(PolygonCollider2D), typeof(BoxCollider2D));
            art.gameObject.layer = PartsLayer;
            Box(art.GetComponent<PolygonCollider2D>(), p.Item2, p.Item3, false);
            Box(art.GetComponent<BoxCollider2D>(), p.Item2, p.Item3, true);
            return root;
        }).ToArray();
        Add<Pickup>("Pickup", 0, 0, null).Mask = new LayerMask { value = 1 << PartsLayer };

        SFXPlayer sfx = Add<SFXPlayer>("SFXPlayer", 0, 0, null);
        // Silence makes clips of 1000 samples a second, so Hmm1 at 0.6 s holds 600 samples.
        sfx.Hmms = new[] { Silence("Hmm1", 0.6f), Silence("Hmm2", 0.5f), Silence("Hmm3", 0.7f) };
        sfx.Clicks = new[] { Silence("Click", 0.1f) };
        sfx.Thuds = new[] { Silence("Thud", 0.3f) };
        sfx.Clap = Silence("Clap", 0.5f);
        MusicController music = Add<MusicController>("MusicController", 0, 0, null);
        music.IntroMusic = Add<AudioSource>("IntroMusic", 0, 0, music.transform);
        music.IntroMusic.clip = Silence("Intro", 8);
        music.IntroMusic.loop = true;
        // Three AudioSources take the loop, transition and main parts cut from SourceClip.
        music.Transition = Add<SoundTransition>("BuildingMusic", 0, 0, music.transform, typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
        music.Transition.SourceClip = Silence("Building", 16);
        // Each Vector2 is a start and end in seconds within the 16 s source clip; the audio test
        // reads back 4000, 2000 and 10000 samples for the three parts.
        music.Transition.LoopPart = new Vector2(0, 4);
        music.Transition.TransitionPart = new Vector2(4, 6);
        music.Transition.MainPart = new Vector2(6, 16);
        music.Transition.gameObject.SetActive(false);
        music.Beatmatched = Add<BeatmatchedSFX>("CritiqueMusic", 0, 0, music.transform, typeof(AudioSource), typeof(AudioSource));
        music.Beatmatched.Music = Silence("Critique", 8);
        // Times in seconds into the 8 s critique clip at which a hmm is due.
        music.Beatmatched.SFXTimestamps = new[] { 1.0, 3.0, 5.0, 7.0 };
        music.Beatmatched.gameObject.SetActive(false);

        GameController game = Add<GameController>("GameController", 0, 0, null, typeof(Animator), typeof(AnimationScript));
        game.Animator = game.GetComponent<Animator>();
        // Each entry pairs a time in seconds with an event name; the start test expects the intro
        // gone between 2.9 and 3.1 s.
        game.Animator.Clips["PlayIntro"] = new[] { (3f, "IntroDone") };
        game.Animator.Clips["PlayCritiqueSequence"] = new[] { (1f, "CritiqueStart") };
        game.TimePerStatue = 15;
        game.CameraRig = rig.gameObject;
        game.PartPrefabs = parts;
        game.Intro = Show("Intro", 0, 0, rig, 8, 3).gameObject;
        game.LeftLeg = Show("LeftLeg", 0, 0.5f, null, 0.5f, 1.5f).gameObject;
        game.LeftLeg.SetActive(false);
        SpriteRenderer fade = Show("BlackFade", 0, 0, rig, 14, 10);
        fade.gameObject.tag = "BlackFade";
        fade.color = new Color(0, 0, 0);
        game.Critique = Show("Critique", 0, -4, rig, 6, 1).gameObject;
        ReviewDoer paper = Show("ReviewPaper", 0, 0, rig, 8, 6, typeof(ReviewDoer)).GetComponent<ReviewDoer>();
        paper.Texts = new[] { "Bold.", "Seen better.", "A triumph." };
        Add<TextMeshProUGUI>("ReviewText", 0, 0, paper.transform);
        paper.gameObject.SetActive(false);
        // The Review button is a child of Critique, so hiding the critique hides the button with
        // it.
        Button("Review", 5, 0, game.Critique.transform).OnClicked.AddListener(game.GetComponent<AnimationScript>().ReviewStart);
        game.Review = paper.gameObject;
        UvScroller water = Show("Water", 16, -4.5f, null, 60, 1, typeof(UvScroller)).GetComponent<UvScroller>();
        water.targetMaterial = new Material();
        water.speedX = 0.1f;
    }

    static GameObject Make(string name, float x, float y, Transform parent, params Type[] types)
    {
        // Components are created with the object, in the order given.
        GameObject go = new GameObject(name, types);
        // The position is set after parenting, so x and y are local to the parent; z is always 0.
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(string name, float x, float y, Transform parent, params Type[] more) where T : Component
    {
        // T is prepended, so GetComponent<T> returns this component even when more also lists T.
        return Make(name, x, y, parent, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
    }

    static SpriteRenderer Show(string name, float x, float y, Transform parent, float width, float height, params Type[] more)
    {
        SpriteRenderer renderer = Add<SpriteRenderer>(name, x, y, parent, more);
        renderer.sprite = Art(name, width, height);
        return renderer;
    }

    static T Box<T>(T box, float width, float height, bool trigger) where T : Collider2D
    {
        // The generic return keeps the concrete collider type for callers, as the Pedistal
        // assignment needs.
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The sprite has no texture, only bounds centred on the origin and width by height in size.
    /// </summary>
    static Sprite Art(string name, float width, float height) => new Sprite { name = name, bounds = new Bounds(new Vector3(), new Vector3(width, height, 0)) };

    /// <summary>
    /// Sample count is seconds times 1000, truncated: 0.1 s gives 100 samples, mono, not streamed.
    /// </summary>
    static AudioClip Silence(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    static SpriteButton Button(string name, float x, float y, Transform parent)
    {
        SpriteButton button = Show(name, x, y, parent, 3, 1, typeof(SpriteButton), typeof(BoxCollider2D)).GetComponent<SpriteButton>();
        button.OriginalSprite = button.GetComponent<SpriteRenderer>().sprite;
        // Hovered art is 3.2 by 1.1 and pressed art 2.8 by 0.9 around the 3 by 1 original; the
        // menu test expects the collider 3.2 wide while hovered.
        button.HoveredSprite = Art(name + "Hovered", 3.2f, 1.1f);
        button.PressedSprite = Art(name + "Pressed", 2.8f, 0.9f);
        button.HoveredColor = new Color(1, 1, 0.6f);
        button.PressedColor = new Color(0.7f, 0.7f, 0.7f);
        // The event is made here, before return, because callers add listeners straight onto it.
        button.OnClicked = new UnityEvent();
        return button;
    }
}
