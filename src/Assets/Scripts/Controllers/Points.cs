/*
 * Sets shared pitch coordinates in Awake. The goal line is at x 55, with posts 7.5 apart, and the
 * penalty point is 11 units in front.
 */
using UnityEngine;

public class Points : MonoBehaviour
{
    public static Vector2 goalCenter;
    public static Vector2 goalLeft;
    public static Vector2 goalRight;
    public static Vector2 goalDirection;
    public static Vector2 shotDirection;
    public static Vector2 penaltyPoint;

    void Awake()
    {
        goalCenter = new Vector2(55, 0);
        goalLeft = new Vector2(55, -3.75f);
        goalRight = new Vector2(55, 3.75f);
        goalDirection = new Vector2(-1, 0);
        shotDirection = new Vector2(1, 0);
        penaltyPoint = new Vector2(44, 0);
    }
}
