using UnityEngine;

public class BasePlayerController : MotionController
{
    // how far from a bone's line the body reaches
    const float BoneRadius = 0.12f;

    [HideInInspector]
    public Animator mAnimator;

    // bones of the model
    [HideInInspector]
    public Transform head, lhand, rhand, lfoot, rfoot;

    [HideInInspector]
    public Team team;
    [HideInInspector]
    public Player player;

    [HideInInspector]
    public int saved, goal, shot;

    // the player's own directions on the ground
    [HideInInspector]
    public Vector2 forward, back, left, right;

    // zero: no target
    protected Vector3 _lookTarget;

    // where a hand holds the ball, in the hand's space
    protected Vector3 _handHoldPoint;

    public bool isGkPlayer
    {
        get { return this is GkController; }
    }

    public BallController ball
    {
        get { return GameController.current.ball; }
    }

    public CameraController cam
    {
        get { return CameraController.current; }
    }

    /// <summary>
    /// the model needs bones with exactly these names
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        mAnimator = GetComponent<Animator>();
        head = Trans.GetChild(this, "Bip01 Head");
        lhand = Trans.GetChild(this, "Bip01 L Hand");
        rhand = Trans.GetChild(this, "Bip01 R Hand");
        lfoot = Trans.GetChild(this, "Bip01 L Foot");
        rfoot = Trans.GetChild(this, "Bip01 R Foot");
    }

    // the animator, the team's active shirt and the player's colours on the model's materials
    public void Setup(Team team, Player player, RuntimeAnimatorController controller)
    {
        this.team = team;
        this.player = player;
        mAnimator.runtimeAnimatorController = controller;

        // shirt 1 has its own texture; any other value loads the second shirt of the team's colour
        // from resources
        Texture uniform = team.data.activeUniform == 1 ? team.data.uniform1Texture : DataFile.LoadResTexture("uniforms/" + team.data.forma1_renk + "_2");

        // Renderer.materials gives this renderer its own copies, so other players using the same
        // materials are unchanged
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
            foreach (Material m in r.materials)
            {
                // the first matching prefix wins; materials with other names keep their look
                if (m.name.StartsWith("uniform"))
                    m.mainTexture = uniform;
                else if (m.name.StartsWith("skin"))
                    m.color = player.GetSkinColor();
                else if (m.name.StartsWith("head"))
                    m.color = player.GetHeadColor();
                else if (m.name.StartsWith("hair"))
                    m.color = player.GetHairColor();
            }
    }

    /// <summary>
    /// layer -1 plays the first state with this name in any layer
    /// </summary>
    public void PlayAnim(string anim, int layer = -1)
    {
        mAnimator.Play(anim, layer);
    }

    public bool IsCurrentAnim(params string[] anims)
    {
        // only the base layer is checked
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);

        foreach (string anim in anims)
            if (info.IsName(anim))
                return true;

        return false;
    }

    public void SetLookTarget(Vector3 target)
    {
        _lookTarget = target;
    }

    // the head turns towards the look target when it is in front, else back to the body's way
    public void HeadLookLoop()
    {
        Vector3 dir = _lookTarget - head.position;
        Quaternion rot = transform.rotation;

        // under 90 degrees the target lies in the body's front half; behind it the head turns back
        // to the body
        if (_lookTarget != Vector3.zero && Vector3.Angle(transform.forward, dir) < 90)
            rot = Quaternion.LookRotation(dir);

        // eases a share of the gap each frame: at 60 fps about 8 percent
        head.rotation = Quaternion.Lerp(head.rotation, rot, Time.deltaTime * 5);
    }

    // the bone whose line from the hips the ball touches within half a frame of now, or null
    //  (each place on the ball's path meets the body as it stands at the nearest frame; the goal zone is checked
    //  in Update, before this, so a ball that will be over the line next frame is met now)
    public Transform GetTouchedBone(Transform obj)
    {
        // half a frame's travel each way: at 20 m/s and 0.02 s per frame, 0.2 m before and 0.2 m
        // after
        Vector3 move = ball.direction * ball.speed * Time.deltaTime / 2;
        Vector3 start = obj.position - move, end = obj.position + move;
        // halfway between the feet's midpoint and the head
        Vector3 hip = ((lfoot.position + rfoot.position) / 2 + head.position) / 2;
        // about one sample per ball radius: a 0.4 m span with radius 0.11 gives 4 steps, 5 samples
        int steps = 1 + (int)(Vector3.Distance(start, end) / ball.radius);
        // starts at the touching distance (0.11 + 0.12 = 0.23 with the defaults); the closest bone
        // under it wins
        float min = ball.radius + BoneRadius;
        Transform touched = null;

        foreach (Transform bone in new Transform[] { head, lhand, rhand, lfoot, rfoot })
            for (int i = 0; i <= steps; i++)
            {
                float dist = DistanceToSegment(Vector3.Lerp(start, end, (float)i / steps), hip, bone.position);

                if (dist < min)
                {
                    min = dist;
                    touched = bone;
                }
            }

        return touched;
    }

    static float DistanceToSegment(Vector3 point, Vector3 a, Vector3 b)
    {
        Vector3 ab = b - a;
        // the floor on the length keeps a hip and bone at the same place from dividing by zero; t
        // is held to the segment's ends
        float t = Mathf.Clamp01(Vector3.Dot(point - a, ab) / Mathf.Max(ab.sqrMagnitude, 0.0001f));
        return Vector3.Distance(point, a + ab * t);
    }
}
