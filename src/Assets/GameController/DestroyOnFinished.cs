using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class DestroyOnFinished : MonoBehaviour
{
    private AudioSource Source;

    // Start is called before the first frame update
    void Start()
    {
        Source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Removes the whole object once its AudioSource stops, including the one-shot sources
        // SFXPlayer creates.
        if(!Source.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
