/*
 * Gives scene objects shared access to their transform: full and ground-plane position, facing,
 * distances and turning toward a point; subclasses call Initialize to pick up their Animation.
 */
using UnityEngine;

public class BaseObject : MonoBehaviour
{
    [HideInInspector]
    public Animation mAnimation;

    public virtual void Initialize()
    {
        mAnimation = GetComponent<Animation>();
    }

    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    // the ground plane (x, z); the height stays
    public Vector2 position2d
    {
        get { return Geom.V2(transform.position); }
        set { transform.position = Geom.V3(value, transform.position.y); }
    }

    public Vector3 lookDirection
    {
        get { return transform.forward; }
    }

    public Vector2 lookDirection2d
    {
        // Normalized after the height is dropped, so a tilted facing still gives unit length.
        get { return Geom.V2(transform.forward).normalized; }
        set
        {
            // A zero direction is skipped, so looking at one's own spot leaves the rotation as it
            // was.
            if (value != Vector2.zero)
                transform.rotation = Quaternion.LookRotation(Geom.V3(value));
        }
    }

    public float Distance(Vector2 point)
    {
        return Vector2.Distance(position2d, point);
    }

    public float Distance(Vector3 point)
    {
        return Vector3.Distance(position, point);
    }

    public void LookAt(Vector2 point)
    {
        lookDirection2d = point - position2d;
    }
}
