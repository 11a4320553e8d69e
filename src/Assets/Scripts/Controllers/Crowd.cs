using UnityEngine;
using System.Collections.Generic;

public class Crowd : MonoBehaviour
{
    // the spectators to choose from, how many stand in the row and how far apart
    public GameObject[] objs;
    public CrowdDirection direction;
    public int count;
    public float space = 1;

    /// <summary>
    /// one list for all rows, so DestroyObjects removes every row's spectators
    /// </summary>
    static List<GameObject> _objects = new List<GameObject>();

    // a row from this object along its direction
    void Start()
    {
        // world axes: the object's own rotation does not turn the row
        Vector3 dir = direction == CrowdDirection.x ? Vector3.right : Vector3.forward;

        for (int i = 0; i < count; i++)
            _objects.Add(Instantiate(objs[Geom.Randomize(0, objs.Length)], transform.position + dir * space * i, transform.rotation) as GameObject);
    }

    public static void DestroyObjects()
    {
        foreach (GameObject obj in _objects)
            Destroy(obj);

        _objects.Clear();
    }
}
