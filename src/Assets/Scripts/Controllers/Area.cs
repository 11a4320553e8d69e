using UnityEngine;

public class Area : MonoBehaviour
{
    // the zones: the RealTimeZone children of this object, each named after its field
    public static Area2D goal, game, cam, goalMiddle, goalLeft, goalRight;

    void Awake()
    {
        // each child's name must be one of the fields above; rename a field and its child must be
        // renamed too
        foreach (RealTimeZone zone in GetComponentsInChildren<RealTimeZone>())
            typeof(Area).GetField(zone.name).SetValue(null, zone.GetArea());
    }
}
