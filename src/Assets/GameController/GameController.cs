/*
 * Runs the game's phases: an intro animation, a build phase that visits each statue in turn, then
 * critique with free camera panning and a review screen. Start gathers spawners and statues, sorts
 * the statues left to right and triggers the intro. The phase callbacks, reached through
 * AnimationScript, set InBuildPhase and InCritiquePhase, and Update uses these flags to choose the
 * per-frame logic. During building, a timer gives each statue TimePerStatue seconds. DoMove pans
 * the camera rig to the next statue, opens it for building and spawns parts, and DoingMove pauses
 * the timer while the camera travels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    [ReadOnly]
    public bool InBuildPhase;

    [ReadOnly]
    public bool InCritiquePhase;

    public Vector3 CameraOffset;

    [ReadOnly]
    public List<Statue> StatueBases = new List<Statue>();

    [ReadOnly]
    public int CurrentStatue;
    public float TimePerStatue = 5.0f;
    public float PanTime = 0.5f;
    public float PanSpeed = 2.0f;

    [ReadOnly]
    public float CurrentTime;

    [ReadOnly]
    public bool AllStatuesDone;

    [ReadOnly]
    public bool DoingMove;

    private Pickup Pickup;

    public Animator Animator;
    private MusicController Music;

    public GameObject CameraRig;
    public BoxCollider2D[] Spawners;


    public GameObject Intro;
    public GameObject Critique;
    public GameObject Review;

    public GameObject LeftLeg;

    public Camera PhotoCamera;

    public GameObject[] PartPrefabs;

    [ReadOnly]
    public Texture2D NewsImage;

    void Start()
    {
        Pickup = FindObjectOfType<Pickup>();
        Pickup.enabled = false;

        Music = FindObjectOfType<MusicController>();

        CameraOffset = CameraRig.transform.position;
        // Keeps only the rig's y and z, so adding a statue's position later centres the rig
        // horizontally on that statue.
        CameraOffset.x *= .0f;

        // Spawners are found by tag. DoMove reads the first two entries, so at least two tagged
        // objects with a BoxCollider2D are expected.
        GameObject[] Spawn = GameObject.FindGameObjectsWithTag("Spawner");

        Spawners = new BoxCollider2D[Spawn.Length];
        for (int i = 0; i < Spawn.Length; i++)
        {
            Spawners[i] = Spawn[i].GetComponent<BoxCollider2D>();
        }


        StatueBases.Clear();

        Statue[] Statues = FindObjectsOfType<Statue>();

        foreach (Statue Base in Statues)
        {
            // Statues stay closed to parts until DoMove reaches them.
            Base.BuildingEnabled = false;
            StatueBases.Add(Base);
        }

        // Orders the statues by x so the build phase visits them left to right; CurrentStatue
        // indexes this list.
        StatueBases.Sort(delegate (Statue s1, Statue s2)
        {
            return (int)Mathf.Sign((s1.transform.position.x - s2.transform.position.x));
        });


        Animator.SetTrigger("PlayIntro");
    }


    public void OnIntroductionEnd()
    {
        Music.StopIntroMusic();

        Animator.enabled = false;

        Intro.SetActive(false);


        LeftLeg.SetActive(true);

        print("Intro animation done!!");

        // StartCoroutine runs DoIntro up to its first yield right away. DoingMove is therefore
        // already true when InBuildPhase turns on, and the statue timer stays frozen through the
        // fade.
        StartCoroutine(DoIntro());
        InBuildPhase = true;
    }

    public void OnCritiqueStart()
    {
        print("Critique!!");
        Music.StartCritiqueMusic();

        Animator.enabled = false;
        InCritiquePhase = true;
    }

    public void OnReviewStart()
    {
        Critique.SetActive(false);
        print("Review");
        Review.SetActive(true);
    }


    IEnumerator DoIntro()
    {
        Music.StartBuildingMusic();

        GameObject go = GameObject.FindWithTag("BlackFade");

        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();

        print("Start fade");

        DoingMove = true;
        float timer = 0.0f;
        // Fades the black overlay's alpha from 1 to 0 over two seconds; for example, alpha is 0.5
        // after one second.
        while(timer < 2.0f)
        {
            Color c = sprite.color;
            c.a = Mathf.Lerp(1.0f, 0.0f, timer / 2.0f);
            sprite.color = c;
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }


        print(go);
        sprite.enabled = false;
        go.SetActive(false);

        print("Doing move to: " + StatueBases[CurrentStatue] + ", transform: " + StatueBases[CurrentStatue].transform.position);
        // The first pan takes five seconds. Yielding the nested coroutine waits for all of DoMove,
        // including its part spawning, before switching to the main building music.
        yield return DoMove(CameraRig, StatueBases[CurrentStatue], 5.0f);
        Music.DropBuildingMusic();
    }

    void Update()
    {
        if(InBuildPhase)
        {
            UpdateBuildPhase();
        }
        else if(InCritiquePhase)
        {
            UpdateCritiquePhase();
        }
    }

    public void UpdateBuildPhase()
    {
        if (AllStatuesDone)
            return;

        // Time counts only while the camera is still, so each statue gets TimePerStatue seconds of
        // building after the camera arrives.
        if (!DoingMove)
        {
            CurrentTime += Time.deltaTime;
        }



        // With the default of 5 seconds, reaching the limit closes the current statue and moves on
        // to the next one. After the last statue, the critique animation is triggered instead.
        if (CurrentTime >= TimePerStatue)
        {
            StatueBases[CurrentStatue].BuildingEnabled = false;

            CurrentStatue += 1;
            CurrentTime = 0.0f;

            if(CurrentStatue >= StatueBases.Count)
            {
                AllStatuesDone = true;

                InBuildPhase = false;
                // Releases anything held, so no part stays attached to the cursor once building
                // ends.
                Pickup.DropCurrent();
                Pickup.enabled = false;

                Music.StopBuildingMusic();

                Animator.enabled = true;
                Animator.SetTrigger("PlayCritiqueSequence");

                print("Done with building!!");
            }
            else
            {
                StatueBases[CurrentStatue].GetComponentInChildren<Light>().enabled = false;
                StartCoroutine(DoMove(CameraRig, StatueBases[CurrentStatue], PanTime));
            }
        }
    }

    public void UpdateCritiquePhase()
    {
        if(Input.GetKey(KeyCode.A))
        {
            // A and D pan the rig horizontally at PanSpeed units per second, independent of frame
            // rate.
            CameraRig.transform.position += new Vector3(-PanSpeed, 0.0f, 0.0f) * Time.deltaTime;
        }
        if(Input.GetKey(KeyCode.D))
        {
            CameraRig.transform.position += new Vector3(PanSpeed, 0.0f, 0.0f) * Time.deltaTime;
        }

    }

    /// <summary>
    /// Pans the rig to the target over the given time with eased motion, with Pickup off and any
    /// held part dropped. It then opens the statue for building and drops six parts 0.4 seconds
    /// apart, each from one of two spawners chosen with even odds.
    /// </summary>
    IEnumerator DoMove(GameObject cameraRig, Statue target, float time)
    {
        Pickup.enabled = false;
        Pickup.DropCurrent();
        target.GetComponentInChildren<Light>().enabled = true;

        DoingMove = true;


        Vector3 OrigPos = cameraRig.transform.position;

        Vector3 NewPos = target.transform.position + CameraOffset;

        float timer = 0.0f;
        while(timer <= time)
        {
            // SmoothStep eases in and out: at a quarter of the time the rig has covered about 16%
            // of the way (0.15625), and at half the time exactly half.
            float t = Mathf.SmoothStep(0.0f, 1.0f, timer / time);

            cameraRig.transform.position = Vector3.Lerp(OrigPos, NewPos, t);

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        DoingMove = false;


        target.BuildingEnabled = true;
        Pickup.enabled = true;

        for (int i = 0; i < 6; i++)
        {
            if (Random.value < 0.5f)
            {
                Vector2 RPos = RandPos(Spawners[0]);

                Instantiate(PartPrefabs[Random.Range(0, PartPrefabs.Length)], RPos, Quaternion.identity);
                
            }
            else
            {
                Vector2 RPos = RandPos(Spawners[1]);

                Instantiate(PartPrefabs[Random.Range(0, PartPrefabs.Length)], RPos, Quaternion.identity);
            }

            yield return new WaitForSeconds(0.4f);
        }
    }

    private Vector2 RandPos(BoxCollider2D col)
    {
        Bounds b = col.bounds;
        // Picks a uniform point inside the collider's world-space bounds.
        Vector2 pos = new Vector2(Random.Range(b.min.x, b.max.x), Random.Range(b.min.y, b.max.y));
        return pos;
    }

}
