/*
 * Moves the stage camera between numbered child points and keeps it aimed at a look target. Awake
 * makes the latest awakened instance current. SetPoint jumps and stops any glide, while
 * StartMoving and MoveNextPoint set a target that LateUpdate eases toward.
 */
using UnityEngine;

public class CameraController : BaseObject
{
    public static CameraController current;

    // the camera's places: children "point (1)", "point (2)" ...
    public Transform points;

    [HideInInspector]
    public Camera mCamera;

    int _point;
    bool _moving;
    float _speed;
    Vector3 _target;
    Vector3 _lookTarget;

    void Awake()
    {
        current = this;
        Initialize();
    }

    public override void Initialize()
    {
        base.Initialize();
        mCamera = GetComponent<Camera>();
    }

    public float height
    {
        get { return position.y; }
        set { position = new Vector3(position.x, value, position.z); }
    }

    public void SetFOV(float fov)
    {
        mCamera.fieldOfView = fov;
    }

    public void SetLookTarget(Vector3 target)
    {
        _lookTarget = target;
    }

    public void SetLookTarget(Vector2 target)
    {
        SetLookTarget(Geom.V3(target));
    }

    // the camera stands at the point
    public void SetPoint(int point)
    {
        _point = point;
        _moving = false;
        position = GetPoint(point);
    }

    public void MoveNextPoint()
    {
        _point++;
        StartMoving(GetPoint(_point), 2);
    }

    // from one point to another
    public void StartMoving(int point1, int point2, float speed)
    {
        // Jumps to the first point, then keeps the second as the index so a later MoveNextPoint
        // continues after it.
        SetPoint(point1);
        _point = point2;
        StartMoving(GetPoint(point2), speed);
    }

    public void StartMoving(Vector3 start, Vector3 target, float speed)
    {
        position = start;
        StartMoving(target, speed);
    }

    public void StartMoving(Vector3 target, float speed)
    {
        _target = target;
        _speed = speed;
        _moving = true;
    }

    Vector3 GetPoint(int point)
    {
        return points.FindChild("point (" + point + ")").position;
    }

    void LateUpdate()
    {
        if (_moving)
        {
            // Each frame covers deltaTime times speed of the remaining gap: at speed 2 and 1/30 s
            // that is about 6.7%, so the glide slows near the end and stops within 0.01.
            position = Vector3.Lerp(position, _target, Time.deltaTime * _speed);
            _moving = Vector3.Distance(position, _target) > 0.01f;
        }

        // Runs every frame, also when still; an unset look target is the world origin.
        transform.LookAt(_lookTarget);
    }
}
