using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class GameController : MonoBehaviour
{
    public static GameController current;

    public AudioClip clipMain;
    public AudioClip clipEnd;
    public CameraController cam;
    public Renderer ballPointer;
    public Text fpsText;

    [HideInInspector]
    public BallController ball;
    [HideInInspector]
    public ShotState state;
    [HideInInspector]
    public Shooter shooter;
    [HideInInspector]
    public float shotTime;
    [HideInInspector]
    public AudioClip lastClip;
    [HideInInspector]
    public float maxShotSpeed = 25;

    // the swipe's points in the world, from the ball to where it aims
    [HideInInspector]
    public List<Vector3> touchPoints = new List<Vector3>();

    AudioSource _audio;
    bool _touching, _tutorialShown;
    float _touchTime;

    public void Initialize()
    {
        _audio = GetComponent<AudioSource>();

        if (_audio == null)
            _audio = gameObject.AddComponent<AudioSource>();
    }

    // a looping clip stays as the background; the others sound over it
    public void PlaySound(AudioClip clip, bool loop = false)
    {
        lastClip = clip;

        // a looping clip replaces the background; a one-shot plays over it without touching the
        // source's clip
        if (loop)
        {
            _audio.clip = clip;
            _audio.loop = true;
            _audio.Play();
        }
        else
            _audio.PlayOneShot(clip);
    }

    public void ShowFps()
    {
        // one frame's deltaTime: 0.016 s shows 62 FPS, so the number jumps from frame to frame
        fpsText.text = (int)(1 / Time.deltaTime) + " FPS";
    }

    public void ShowBallPointer(bool show, Vector2 position = default(Vector2))
    {
        ballPointer.enabled = show;

        if (show)
            ballPointer.transform.position = Geom.V3(position, ballPointer.transform.position.y);
    }

    // the shooter's swipe with the mouse
    public void LoopPcShot()
    {
        if (ShowTutorial())
            return;

        TouchLoop(Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0), Input.mousePosition);
    }

    // the shooter's swipe with a finger
    public void LoopMobileShot()
    {
        // only the first finger counts
        if (ShowTutorial() || Input.touchCount == 0)
            return;

        Touch touch = Input.GetTouch(0);
        TouchLoop(touch.phase == TouchPhase.Began, touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled, touch.position);
    }

    // the keeper's keys when the computer shoots, as the glove buttons
    public void LoopPcKeeper()
    {
        // the keys work only while the jump buttons are shown
        if (!Menu_Oyun.current.btn_jumpLeft.Visible)
            return;

        if (Input.GetKeyDown(KeyCode.LeftArrow))
            Menu_Oyun.current.JumpLeft_Click(this, Vector2.zero);
        else if (Input.GetKeyDown(KeyCode.RightArrow))
            Menu_Oyun.current.JumpRight_Click(this, Vector2.zero);
    }

    // the swipe hint before the player's first shot of a match, while no career match was played
    bool ShowTutorial()
    {
        if (Game.gameCount > 0 || _tutorialShown || Menu_Tutorial.current == null)
            return false;

        // once per controller; the pause is lifted when the tutorial closes, and this frame's
        // input is dropped
        _tutorialShown = true;
        Game.isPause = true;
        Menu_Tutorial.current.Show(() => Game.isPause = false);
        return true;
    }

    // a swipe starts at the ball; its points are collected until it ends
    void TouchLoop(bool down, bool up, Vector3 screenPoint)
    {
        Vector3 point = ScreenToWorld(screenPoint);

        if (down)
        {
            // a swipe counts only if it starts within 2 units of the ball on the ground; otherwise
            // its points are ignored until the next press
            _touching = ball.Distance(Geom.V2(point)) < 2;
            _touchTime = Time.time;
            touchPoints.Clear();
        }

        if (!_touching)
            return;

        // the release point is added too, before EndTouch
        touchPoints.Add(point);

        if (up)
        {
            _touching = false;
            EndTouch(Time.time - _touchTime);
        }
    }

    // the point under the screen point: on the ground, or on the goal's upright plane where the ray meets that first
    Vector3 ScreenToWorld(Vector3 screenPoint)
    {
        Ray ray = cam.mCamera.ScreenPointToRay(screenPoint);
        float ground, upright;
        bool onGround = new Plane(Vector3.up, Vector3.zero).Raycast(ray, out ground);
        // the upright plane passes through the goal centre, facing along the goal direction
        bool onUpright = new Plane(Geom.V3(Points.goalDirection), Geom.V3(Points.goalCenter)).Raycast(ray, out upright);

        return ray.GetPoint(onGround && (!onUpright || ground < upright) ? ground : upright);
    }

    // the ball's path from the ball to the last point: bent sideways through the swipe's widest point, lifted as gravity would at that speed
    public List<Vector3> CreateShotPoints(List<Vector3> points, float speed)
    {
        Vector3 start = ball.position;
        Vector3 end = points[points.Count - 1];
        Vector2 start2d = Geom.V2(start);
        Vector2 line = Geom.V2(end) - start2d;
        Vector2 side = Geom.RotateDirection(line.normalized, 90);
        float bend = 0, widest = 0;

        foreach (Vector3 p in points)
        {
            // t is the point's place along the line: 0 at the ball, 1 at the end; the floor avoids
            // dividing by zero on a very short swipe
            float t = Vector2.Dot(Geom.V2(p) - start2d, line) / Mathf.Max(line.sqrMagnitude, 0.01f);
            float d = Vector2.Dot(Geom.V2(p) - start2d, side);

            // only the middle 80 percent of the line is looked at; the swipe's start and end
            // wobble are ignored
            if (t > 0.1f && t < 0.9f && Mathf.Abs(d) > Mathf.Abs(widest))
            {
                widest = d;
                // scales so the curve passes through that point: at t 0.5 bend equals d; at t
                // 0.25, d 1.5 gives bend 2
                bend = d / (4 * t * (1 - t));
            }
        }

        bend = Geom.ApplyLimit(bend, -3, 3);
        // flight time at the straight-line distance and shot speed
        float time = Vector3.Distance(start, end) / speed;
        // one point per 2 m, from 8 to 16: a 20 m line gives 10 segments, 11 points
        int count = Mathf.Clamp((int)(line.magnitude / 2), 8, 16);
        List<Vector3> ret = new List<Vector3>();

        for (int i = 0; i <= count; i++)
        {
            float t = (float)i / count;
            Vector2 p = start2d + line * t + side * bend * 4 * t * (1 - t);
            // 4.9 is half of gravity: the arc peaks at time²·9.8/8 above the straight line, 1.225
            // m for a 1 s flight
            float y = Mathf.Lerp(start.y, end.y, t) + 4.9f * time * time * t * (1 - t);
            // never below the radius, so the path stays above the ground
            ret.Add(Geom.V3(p, Mathf.Max(y, ball.radius)));
        }

        return ret;
    }

    public virtual void EndTouch(float time)
    {
        // subclasses override this to shoot; the base only forgets the swipe
        touchPoints.Clear();
    }

    public virtual void StartShooting()
    {
    }

    public abstract void ResetStates();
}
