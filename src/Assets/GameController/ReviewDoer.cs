/*
 * At start, shows one random entry from Texts, which must be non-empty, in the child text.
 */
using TMPro;
using UnityEngine;

public class ReviewDoer : MonoBehaviour
{
    public TextMeshProUGUI Text;
    public string[] Texts;

    void Start()
    {
        Text = GetComponentInChildren<TextMeshProUGUI>();

        Text.text = Texts[Random.Range(0, Texts.Length)];
    }
}
