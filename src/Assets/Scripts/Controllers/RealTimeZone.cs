/*
 * Draws a LineRenderer outline through the child transforms named pointName and exposes those
 * points as a flat area. It also runs in the editor. Awake gets or adds the LineRenderer and
 * creates the point buffer. Each Update first syncs renderer visibility when the visible field
 * changes. While updateLine and visible are both set, it then rebuilds the outline from the
 * children's world positions. GetPoints and GetArea read the same children separately and do not
 * depend on Update.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class RealTimeZone : MonoBehaviour
{
    private LineRenderer _lr;
    /// <summary>
    /// Starts true, matching visible's default, so renderers are only toggled once visible actually
    /// changes.
    /// </summary>
    private bool _visible = true;
    private List<Vector3> _points;
    private Vector3 _oldCenter;
    public bool updateLine = true;
    public bool visible = true;
    public int level = 0;
    public string pointName = "point";

    public virtual void Awake()
    {
        _lr = gameObject.GetComponent<LineRenderer>();
        if (_lr == null)
        {
            _lr = gameObject.AddComponent<LineRenderer>();
        }
        _points = new List<Vector3>();
    }

    public List<Vector2> GetPoints()
    {
        List<Vector2> ret = new List<Vector2>();
        // GetComponentsInChildren includes this object's own Transform, so the root counts as a
        // point if its name matches.
        Transform[] allTransforms = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in allTransforms)
        {
            if (t.name == pointName)
            {
                // Projects onto the XZ plane: world x becomes Vector2.x, world z becomes
                // Vector2.y, and height is dropped.
                ret.Add(new Vector2(t.position.x, t.position.z));
            }
        }
        return ret;
    }

    public Area2D GetArea()
    {    
        return new Area2D(){ points = GetPoints().ToArray(), id = 0, level = level, name = name };
    }

    //Update is called once per frame
    public virtual void Update()
    {
        if (visible != _visible)
        {
            _visible = visible;
            _lr.enabled = _visible;
            Transform[] allTransforms = gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform t in allTransforms)
            {
                if (t.name == pointName)
                {
                    t.GetComponent<Renderer>().enabled = _visible;
                }
            }
        }

        if (updateLine && visible)
        {
            _points.Clear();
            Vector3 center = Vector3.zero;
            Transform[] allTransforms = gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform t in allTransforms)
            {
                if (t.name == pointName)
                {
                    _points.Add(t.position);
                    center.x += t.position.x;
                    center.y += t.position.y;
                    center.z += t.position.z;
                }
            }
            // Averages the matched positions; for example, points at x 0, 2 and 4 give a center x
            // of 2.
            center.x = center.x / _points.Count;
            center.y = center.y / _points.Count;
            center.z = center.z / _points.Count;

            // The line is rewritten only when this average moves, so a change that keeps the
            // average leaves the drawn outline as it was.
            if (_oldCenter != center)
            {
                _oldCenter = center;
                _lr.numPositions = _points.Count;
                if (_points.Count > 0)
                {
                    for (int i = 0; i < _points.Count; i++)
                    {
                        _lr.SetPosition(i, _points[i]);
                    }
                }

                // With three or more points, the first point is appended again to close the loop;
                // three points become four positions.
                if (_points.Count > 2)
                {
                    _lr.numPositions = _points.Count + 1;
                    _lr.SetPosition(_points.Count, _points[0]);
                }
            }
        }
    }
}
