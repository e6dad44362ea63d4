/*
 * A statue base that collects parts. While BuildingEnabled is set, any other collider entering its
 * trigger is released from Pickup, loses its Rigidbody2D, is parented under the statue and added
 * to StatueParts. Collisions play a click or a thud through SFXPlayer, depending on impact speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Statue : MonoBehaviour
{
    public List<Transform> StatueParts = new List<Transform>();

    public bool BuildingEnabled;

    private Pickup Pickup;
    private SFXPlayer SFX;

    public BoxCollider2D Pedistal;

    // Start is called before the first frame update
    void Start()
    {
        Pickup = FindObjectOfType<Pickup>();

        SFX = FindObjectOfType<SFXPlayer>();
    }

    public void AddPart(GameObject go)
    {
        Pickup.DropGO(go);

        Transform Parent = go.transform.root;

        Destroy(Parent.GetComponent<Rigidbody2D>());

        Parent.SetParent(transform);

        StatueParts.Add(Parent.transform);
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A sqrMagnitude above 1 means a relative speed above 1 unit per second.
        if (collision.relativeVelocity.sqrMagnitude > 1.0f)
        {
            SFX.PlayThud();
            return;
        }

        SFX.PlayClick();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!BuildingEnabled)
        {
            return;
        }


        // Skips colliders already under this statue's root, such as parts attached earlier.
        if(other.transform.root == transform.root)
        {
            return;
        }

        if(other == Pedistal)
        {
            return;
        }

        Transform Parent = other.transform.root;

        print("New part: " + Parent);

        Pickup.DropGO(Parent.gameObject);

        // Without its Rigidbody2D, the part stops simulating on its own and moves with the statue.
        Rigidbody2D RB = Parent.GetComponent<Rigidbody2D>();

        if(RB)
        {
            Destroy(RB);
        }



        Parent.SetParent(transform);

        // Expects a PolygonCollider2D in the part; it is marked for use by a composite collider.
        Parent.GetComponentInChildren<PolygonCollider2D>().usedByComposite = true;

        // Trigger boxes are removed so the attached part no longer fires trigger events.
        foreach(BoxCollider2D BC in Parent.GetComponentsInChildren<BoxCollider2D>())
        {
            if(BC.isTrigger == true)
            {
                Destroy(BC);
            }
        }

        StatueParts.Add(Parent.transform);

        SFX.PlayThud();
    }
}
