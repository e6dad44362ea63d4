/*
 * Turns a sprite into a clickable button. Unity's OnMouse callbacks, which rely on the required
 * collider, track hovering. Update swaps the sprite and colour between the normal, hovered and
 * pressed looks. OnClicked fires on a mouse release while the cursor is over the button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
public class SpriteButton : MonoBehaviour
{
    private SpriteRenderer Sprite;
    private BoxCollider2D Collider;

    public Sprite OriginalSprite;
    public Sprite HoveredSprite;
    public Sprite PressedSprite;

    public Color OriginalColor = Color.white;
    public Color HoveredColor = Color.white;
    public Color PressedColor = Color.white;

    private bool Hovered;
    private bool Pressed;

    public bool AutoResize = true;

    public UnityEvent OnClicked;

    private void Start()
    {
        Sprite = GetComponent<SpriteRenderer>();

        Collider = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Pressed keeps the button in its active look if the cursor leaves while the button is
        // held, but a release outside the button does not fire OnClicked.
        if (Hovered || Pressed)
        {
            Sprite.sprite = HoveredSprite;
            Sprite.color = HoveredColor;

            // Only a press that begins while the cursor is over the button sets Pressed.
            if(Input.GetMouseButtonDown(0))
            {
                Pressed = true;
            }

            if(Input.GetMouseButton(0))
            {
                Sprite.sprite = PressedSprite;
                Sprite.color = PressedColor;
            }

            if(Input.GetMouseButtonUp(0))
            {
                if(Hovered)
                {
                    OnClicked.Invoke();
                }

                Pressed = false;
            }
        }
        else
        {
            Sprite.sprite = OriginalSprite;
            Sprite.color = OriginalColor;
        }


        // Keeps the collider matched to the current sprite's bounds, since the three sprites may
        // differ in size.
        if(AutoResize)
        {
            Collider.size = Sprite.bounds.size;
        }
    }

    private void OnMouseEnter()
    {
        print("Mouse enter");
        Hovered = true;
    }

    private void OnMouseOver()
    {
        Hovered = true;
    }

    private void OnMouseExit()
    {
        print("Mouse Exit!!");
        Hovered = false;
    }


    /// <summary>
    /// Public methods with one argument like this can be picked as OnClicked targets in the
    /// inspector.
    /// </summary>
    public void SwitchScene(int sceneID)
    {
        SceneManager.LoadScene(sceneID);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void PrintString(string s)
    {
        print(s);
    }
}
