using System;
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

    public void Move(Vector2 direction, float distance)
    {
        start += direction * distance;
        stop += direction * distance;
    }

    public void Scale(float rate)
    {
        Vector2 center = this.center;
        float length = this.length * rate * 0.5f;
        start = Geom.MovePoint(center, start, length);
        stop = Geom.MovePoint(center, stop, length);
    }

    public void Rotate(float angle)
    {
        Vector2 center = this.center;
        Geom.RotatePoint(ref start, center, angle);
        Geom.RotatePoint(ref stop, center, angle);
    }
}
  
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

    public bool Contains(Vector2 point)
    {
        return Geom.PointInRegion(point, start, stop, width);
    }

    public Vector2 GetClosest(Vector2 point)
    {
        return Geom.PointSegmentClosest(point, start, stop);
    }
}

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
