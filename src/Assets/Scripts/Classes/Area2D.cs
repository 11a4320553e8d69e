/*
 * Holds a polygon zone as an array of 2D points, with an id, level and name. Containment tests go
 * through Geom.PointInPolygon, and Rotate turns the stored points in place.
 */
using UnityEngine;

public class Area2D
{
    public Vector2[] points;
    public int id;
    public int level;
    public string name;

    /// <summary>
    /// Koordinat listesine noktanın dahil olup olmadığına bakar.
    /// </summary>
    public bool In(Vector2 point)
    {
        return Geom.PointInPolygon(point, points);
    }

    public bool In(Vector3 point)
    {
        return In(Geom.V2(point));
    }

    /// <summary>
    /// Rewrites every entry of points, so each caller that shares this Area2D sees the rotated
    /// shape.
    /// </summary>
    public void Rotate(Vector2 axis, float angle)
    {
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Geom.RotatePoint(points[i], axis, angle);
        }
    }
}
