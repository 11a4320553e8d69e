/*
 * Does 2D geometry on the ground plane of a 3D scene: V2 and V3 map a Vector3's x and z to a
 * Vector2 and back, and the shapes here work on those 2D points. Segment, Region and Radar store
 * their end points and work out centre, direction and length again on each access. Their
 * transforms and corner lists call Geom's point helpers. Region and Radar corners come back as a
 * closed ring that PointInPolygon can test, while Region.Contains uses a projection test instead.
 * Geom also keeps one shared Random for picking integers, turn sides and list items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public struct Segment
{
    public Vector2 start, stop;

    public Segment(Vector2 Start, Vector2 Stop)
    {
        start = Start;
        stop = Stop;
    }

    public Vector2 center { get { return (start + stop) / 2; } }

    public Vector2 direction { get { return (stop - start).normalized; } }

    public float length { get { return Vector2.Distance(start, stop); } }

    /// <summary>
    /// direction is not normalized here, so both ends move by direction's length times distance
    /// </summary>
    public void Move(Vector2 direction, float distance)
    {
        start += direction * distance;
        stop += direction * distance;
    }

    /// <summary>
    /// each end is placed half the scaled length from the centre, so length 4 at rate 1.5 gives
    /// ends 3 from the centre and length 6; a zero-length segment stays collapsed at its centre
    /// because its normalized offset is zero
    /// </summary>
    public void Scale(float rate)
    {
        Vector2 center = this.center;
        float length = this.length * rate * 0.5f;
        start = Geom.MovePoint(center, start, length);
        stop = Geom.MovePoint(center, stop, length);
    }

    /// <summary>
    /// angle is in degrees about the centre, so the length and centre are kept
    /// </summary>
    public void Rotate(float angle)
    {
        Vector2 center = this.center;
        Geom.RotatePoint(ref start, center, angle);
        Geom.RotatePoint(ref stop, center, angle);
    }
}
  
/// <summary>
/// a rectangle of full width centred on the start-stop line, ending flush at both end points
/// </summary>
public struct Region
{
    public float width;
    public Vector2 start, stop;

    public Region(Vector2 Start, Vector2 Stop, float Width)
    {
        start = Start;
        stop = Stop;
        width = Width;
    }

    public Vector2 direction { get { return (stop - start).normalized; } }

    public float length { get { return Vector2.Distance(start, stop); } }

    public Vector2 center { get { return (start + stop) / 2; } }

    /// <summary>
    /// ring order is start-left, start-right, stop-right, stop-left, e.g. start (0,0), stop (4,0),
    /// width 2 gives (0,1), (0,-1), (4,-1), (4,1)
    /// </summary>
    public Vector2[] corners
    {
        get
        {
            Vector2[] item = new Vector2[4];
            Vector2 dir = direction;
            item[0] = start + dir * width * 0.5f;
            Geom.RotatePoint(ref item[0], start, 90);
            item[1] = start + dir * width * 0.5f;
            Geom.RotatePoint(ref item[1], start, -90);
            item[2] = stop + dir * width * 0.5f;
            Geom.RotatePoint(ref item[2], stop, -90);
            item[3] = stop + dir * width * 0.5f;
            Geom.RotatePoint(ref item[3], stop, 90);
            return item;
        }
    }

    /// <summary>
    /// the edges count as inside; a zero-length region holds nothing, since the projection becomes
    /// NaN and every comparison fails
    /// </summary>
    public bool Contains(Vector2 point)
    {
        return Geom.PointInRegion(point, start, stop, width);
    }

    /// <summary>
    /// clamped to the centre line between start and stop, ignoring width
    /// </summary>
    public Vector2 GetClosest(Vector2 point)
    {
        return Geom.PointSegmentClosest(point, start, stop);
    }
}

/// <summary>
/// a trapezoid from eyeWidth at the eye to targetWidth at the target
/// </summary>
public struct Radar
{
    public float eyeWidth, targetWidth;
    public Vector2 eyePoint, targetPoint;

    public Radar(Vector2 EyePoint, Vector2 TargetPoint, float EyeWidth, float TargetWidth)
    {
        eyePoint = EyePoint;
        targetPoint = TargetPoint;
        eyeWidth = EyeWidth;
        targetWidth = TargetWidth;
    }

    public Vector2 center { get { return (eyePoint + targetPoint) / 2; } }

    public Vector2 direction { get { return (targetPoint - eyePoint).normalized; } }

    public float length
    {
        get { return Vector2.Distance(eyePoint, targetPoint); }

        // keeps the eye and current heading and moves only the target; if both points coincide the
        // direction is zero and the target stays on the eye
        set { targetPoint = eyePoint + direction * value; }
    }

    public Vector2[] corners
    {
        get
        {
            Vector2[] item = new Vector2[4];
            Vector2 dir = direction;
            item[0] = eyePoint + dir * eyeWidth * 0.5f;
            Geom.RotatePoint(ref item[0], eyePoint, 90);
            item[1] = eyePoint + dir * eyeWidth * 0.5f;
            Geom.RotatePoint(ref item[1], eyePoint, -90);
            item[2] = targetPoint + dir * targetWidth * 0.5f;
            Geom.RotatePoint(ref item[2], targetPoint, -90);
            item[3] = targetPoint + dir * targetWidth * 0.5f;
            Geom.RotatePoint(ref item[3], targetPoint, 90);
            return item;
        }
    }

    public bool InArea(Vector2 point)
    {
        Vector2[] corners = this.corners;
        return Geom.PointInPolygon(point, corners);
    }
}

public static class Geom
{
    public const int left = -1;
    public const int right = 1;

    /// <summary>
    /// one instance shared by every random helper below
    /// </summary>
    private static Random _random = new Random();

    public static int Randomize(int min, int max)
    {
        // max is exclusive, so (0, 3) yields 0, 1 or 2
        return _random.Next(min, max);
    }

    public static int RandomDirection()
    {
        return _random.Next(0, 2) == 0 ? left : right;
    }

    public static T SelectRandomObject<T>(List<T> list)
    {
        // an empty list gives Next(0, 0) = 0 and list[0] then throws
        return list[_random.Next(0, list.Count)];
    }

    public static float ApplyLimit(float value, float min, float max)
    {
        // when min exceeds max, values below min return min and all others return max
        return value < min ? min : (value > max ? max : value);
    }

    public static void ApplyLimit(ref float value, float min, float max)
    {
        value = ApplyLimit(value, min, max);
    }

    public static Vector2 V2(Vector3 v)
    {
        // the Vector3's y is dropped and z becomes the 2D y
        return new Vector2(v.x, v.z);
    }

    public static Vector3 V3(Vector2 v, float y = 0f)
    {
        return new Vector3(v.x, y, v.y);
    }

    // the point at distance from start towards target (away from it when negative)
    public static Vector2 MovePoint(Vector2 start, Vector2 target, float distance)
    {
        return start + (target - start).normalized * distance;
    }

    public static Vector3 MovePoint(Vector3 start, Vector3 target, float distance)
    {
        return start + (target - start).normalized * distance;
    }

    // positive angles turn counter-clockwise in the (x, z) plane seen from above
    public static Vector2 RotateDirection(Vector2 direction, float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
        // standard rotation matrix, e.g. (1,0) at 90 gives about (0,1)
        return new Vector2(direction.x * cos - direction.y * sin, direction.x * sin + direction.y * cos);
    }

    public static Vector2 RotatePoint(Vector2 point, Vector2 center, float angle)
    {
        return center + RotateDirection(point - center, angle);
    }

    public static void RotatePoint(ref Vector2 point, Vector2 center, float angle)
    {
        point = RotatePoint(point, center, angle);
    }

    // left when the target direction lies counter-clockwise of the look direction
    public static int GetTurnDirection(Vector2 lookDirection, Vector2 targetDirection)
    {
        // sign of the 2D cross product; parallel or opposite directions give zero and so right
        return lookDirection.x * targetDirection.y - lookDirection.y * targetDirection.x > 0 ? left : right;
    }

    public static bool PointInPolygon(Vector2 point, Vector2[] polygon)
    {
        bool inside = false;
        // even-odd ray casting to the right of the point, where j trails i and starts at the last
        // vertex so the closing edge is checked; an empty polygon returns false
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            // only edges that straddle point.y pass, which also keeps the division below off a
            // zero denominator
            if ((polygon[i].y > point.y) != (polygon[j].y > point.y)
                && point.x < (polygon[j].x - polygon[i].x) * (point.y - polygon[i].y) / (polygon[j].y - polygon[i].y) + polygon[i].x)
                inside = !inside;
        }
        return inside;
    }

    public static Vector2 PointSegmentClosest(Vector2 point, Vector2 start, Vector2 stop)
    {
        Vector2 seg = stop - start;
        float len2 = seg.x * seg.x + seg.y * seg.y;
        // a degenerate segment has only one closest point
        if (len2 == 0)
            return start;
        // projection clamped to the segment, e.g. start (0,0), stop (4,0), point (6,3) gives 24/16
        // = 1.5, clamped to 1, so (4,0)
        float t = ApplyLimit(((point.x - start.x) * seg.x + (point.y - start.y) * seg.y) / len2, 0, 1);
        return start + seg * t;
    }

    public static bool PointInRegion(Vector2 point, Vector2 start, Vector2 stop, float width)
    {
        Vector2 seg = stop - start;
        float t = ((point.x - start.x) * seg.x + (point.y - start.y) * seg.y) / (seg.x * seg.x + seg.y * seg.y);
        return t >= 0 && t <= 1 && Vector2.Distance(point, start + seg * t) <= width * 0.5f;
    }
}
