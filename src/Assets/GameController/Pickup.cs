/*
 * Drags physics objects with the mouse. A left click casts a 2D ray through the camera, and the
 * root of the hit object gets a TargetJoint2D anchored at the clicked point. Each frame the
 * joint's target follows the cursor projected to a fixed depth. Physics then pulls the object
 * along with spring-like lag set by TargetFrequency and TargetDampingRatio. Releasing the button,
 * or a DropCurrent or DropGO call from GameController or Statue, destroys the joint and clears the
 * held object.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    public Camera Camera;
    public Transform CurrentSprite;

    public TargetJoint2D Joint;

    public float PlaneDistance;
    public LayerMask Mask;

    public float TargetDampingRatio = 0.5f;
    public float TargetFrequency = 10.0f;

    // Start is called before the first frame update
    void Start()
    {
        Camera = Camera.main;
        // Depth from the camera to world z 0 when the camera sits at negative z facing +z; a
        // camera at z -10 gives 10.
        PlaneDistance = -Camera.transform.position.z;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            if(CurrentSprite == null)
            {
                Ray ray = Camera.ScreenPointToRay(Input.mousePosition);

                // Only colliders on layers included in Mask can be grabbed.
                RaycastHit2D hit = Physics2D.GetRayIntersection(ray, float.MaxValue, Mask.value);

                print(hit.collider);
                if (hit.collider != null)
                {
                    print(hit.collider.gameObject);
                    SpriteRenderer sprite;
                    // Expects the hit collider to have a parent. The held object is the root of
                    // the first SpriteRenderer under that parent, so grabbing any child collider
                    // moves the whole part.
                    if((sprite = hit.collider.transform.parent.GetComponentInChildren<SpriteRenderer>()) != null)
                    {
                        CurrentSprite = sprite.transform.root;

                        Joint = CurrentSprite.gameObject.AddComponent<TargetJoint2D>();
                        Joint.frequency = TargetFrequency;
                        Joint.dampingRatio = TargetDampingRatio;
                        Joint.breakForce = Mathf.Infinity;
                        // With automatic target configuration off, the target is set only by the
                        // code below in Update.
                        Joint.autoConfigureTarget = false;


                        Vector3 point = ray.GetPoint(hit.distance);

                        // The anchor is stored in the object's local space, so the grabbed point
                        // stays under the cursor even as the object rotates.
                        Joint.anchor = Joint.transform.InverseTransformPoint(point);
                    }
                }
            }
        }
        else if(Input.GetMouseButtonUp(0) && CurrentSprite != null)
        {
            DropGO(CurrentSprite.gameObject);
        }

        if(Joint != null)
        {
            // Adding PlaneDistance on z gives ScreenToWorldPoint the depth at which to place the
            // cursor point.
            Vector3 MouseToPlane = Camera.ScreenToWorldPoint(Input.mousePosition + (Vector3.forward * PlaneDistance));

            Joint.target = MouseToPlane;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (CurrentSprite != null)
        {
            Vector3 TransformedAnchor = Joint.transform.TransformPoint(Joint.anchor);
            TransformedAnchor.z = 0.0f;

            Gizmos.DrawLine(Joint.target, TransformedAnchor);

            Gizmos.color = Color.green;
            Gizmos.DrawCube(TransformedAnchor, new Vector3(0.1f, 0.1f, 0.1f));


            Gizmos.color = Color.blue;
            Gizmos.DrawCube(Joint.target, new Vector3(0.1f, 0.1f, 0.1f));
        }
    }


    public void DropCurrent()
    {
        if(CurrentSprite)
        {
            DropGO(CurrentSprite.gameObject);
        }
    }

    /// <summary>
    /// Releases only when go is the object currently held, so Statue can call this for any part
    /// without affecting a different held object.
    /// </summary>
    public void DropGO(GameObject go)
    {
        if(CurrentSprite != null)
        {
            if(CurrentSprite.gameObject == go)
            {
                print("Joint: " + Joint);
                Destroy(Joint);

                CurrentSprite = null;
            }
        }
    }
}
