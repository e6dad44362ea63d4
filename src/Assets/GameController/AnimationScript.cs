/*
 * Forwards three public calls to the GameController found in Start: the end of the intro, the
 * start of critique and the start of review.
 */
using UnityEngine;

public class AnimationScript : MonoBehaviour
{
    private GameController Controller;

    void Start()
    {
        Controller = FindObjectOfType<GameController>(); 
    }

    public void IntroDone()
    {
        Controller.OnIntroductionEnd();
    }

    public void CritiqueStart()
    {
        Controller.OnCritiqueStart();
    }

    public void ReviewStart()
    {
        Controller.OnReviewStart();
    }
}
