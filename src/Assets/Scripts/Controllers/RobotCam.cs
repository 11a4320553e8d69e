/*
 * Animates a camera rig whose eye follows the target only while it is inside Area.cam. The aim
 * height is clamped to 1–3, and the eye keeps the last valid point when the target leaves the
 * zone.
 */
using UnityEngine;

public class RobotCam : BaseObject
{
    public static RobotCam current;

    public Transform eye;
    public Transform eyeTarget;

    void Awake()
	{
        Initialize();
        current = this;
	}

    public void ResetState()
    {
        Play("start", 1);
        eye.LookAt(Geom.V3(Points.penaltyPoint));
    }

    Vector3 _lastBallPos;
	void Update()
    {
        if (eyeTarget != null && Area.cam.In(eyeTarget.position))
        {
            _lastBallPos = eyeTarget.position;
            Geom.ApplyLimit(ref _lastBallPos.y, 1f, 3f);
        }
        // Lerping with Time.deltaTime × 3 smooths the turn instead of snapping it.
        eye.rotation = Quaternion.Lerp(eye.rotation, Quaternion.LookRotation((_lastBallPos - eye.position).normalized), Time.deltaTime * 3);
    }

    /// <summary>
    /// The speed is set on the clip's state after Play starts, so the anim name has to exist in
    /// mAnimation.
    /// </summary>
    public void Play(string anim, float speed = 1)
    {
        mAnimation.Play(anim);
        mAnimation[anim].speed = speed;
    }

    public void PlayQueued(string anim, float speed = 1)
    {
        mAnimation.PlayQueued(anim);
        mAnimation[anim].speed = speed;
    }

    public bool IsPlaying()
    {
        return mAnimation.isPlaying;
    }

    public bool IsPlaying(string anim)
    {
        return mAnimation.IsPlaying(anim);
    }
}
