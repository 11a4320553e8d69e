/*
 * Static helpers for Unity objects. The position and Euler setters either replace one world-space
 * component or add to it. MakeColor builds Colors from clamped 0–255 integers. The GetChild
 * overloads find children by index or by name, Sort orders components by distance in place, and
 * two raycast wrappers report a hit point or Vector3.zero.
 */
using UnityEngine;
using System;

public static class Trans
{
	public static void setX(GameObject obj, float value, bool append = false)
	{
		// Transform.position returns a Vector3 copy, so the component is changed on a local and
		// written back.
		Vector3 pos = obj.transform.position;

		if(append)
			pos.x += value;
		else
			pos.x = value;

		obj.transform.position = pos;
	}

	public static void setX(Transform transform, float value, bool append = false)
	{
		Vector3 pos = transform.position;

		if(append)
			pos.x += value;
		else
			pos.x = value;
		
		transform.position = pos;
	}

	public static void setY(GameObject obj, float value, bool append = false)
	{
		Vector3 pos = obj.transform.position;
		
		if(append)
			pos.y += value;
		else
			pos.y = value;

		obj.transform.position = pos;
	}

	public static void setY(Transform transform, float value, bool append = false)
	{
		Vector3 pos = transform.position;
		
		if(append)
			pos.y += value;
		else
			pos.y = value;

		transform.position = pos;
	}

	public static void setZ(GameObject obj, float value, bool append = false)
	{
		Vector3 pos = obj.transform.position;
		
		if(append)
			pos.z += value;
		else
			pos.z = value;

		obj.transform.position = pos;
	}

	public static void setZ(Transform transform, float value, bool append = false)
	{
		Vector3 pos = transform.position;

		if(append)
			pos.z += value;
		else
			pos.z = value;
		
		transform.position = pos;
	}

	// Pitch : X
	public static void pitch(MonoBehaviour obj, float value, bool append = false)
	{
		// Euler angles read back in Unity's 0–360 form, so an appended value adds to that form;
		// for example, a stored -10 reads as 350.
		Vector3 v3 = obj.transform.eulerAngles;
		
		if(append)
			v3.x += value;
		else
			v3.x = value;

		obj.transform.eulerAngles = v3;
	}

	// Pitch : X
	public static void pitch(Transform transform, float value, bool append = false)
	{
		Vector3 v3 = transform.eulerAngles;
		
		if(append)
			v3.x += value;
		else
			v3.x = value;
		
		transform.eulerAngles = v3;
	}

	// Yaw : Y
	public static void yaw(MonoBehaviour obj, float value, bool append = false)
	{
		Vector3 v3 = obj.transform.eulerAngles;
		
		if(append)
			v3.y += value;
		else
			v3.y = value;
		
		obj.transform.eulerAngles = v3;
	}

	public static void yaw(Transform transform, float value, bool append = false)
	{
		Vector3 v3 = transform.eulerAngles;
		
		if(append)
			v3.y += value;
		else
			v3.y = value;
		
		transform.eulerAngles = v3;
	}

	// Roll : Z
	public static void roll(MonoBehaviour obj, float value, bool append = false)
	{
		Vector3 v3 = obj.transform.eulerAngles;
		
		if(append)
			v3.z += value;
		else
			v3.z = value;
		
		obj.transform.eulerAngles = v3;
	}

	// Roll : Z
	public static void roll(Transform transform, float value, bool append = false)
	{
		Vector3 v3 = transform.eulerAngles;
		
		if(append)
			v3.z += value;
		else
			v3.z = value;
		
		transform.eulerAngles = v3;
	}

	/// <summary>
	/// Each channel is clamped to 0..255 and then scaled; MakeColor(300, -5, 128) gives (1, 0,
	/// 0.502, 1).
	/// </summary>
	public static Color MakeColor(int r, int g, int b, int a = 255)
	{
		int max = 255;
		
		if(r > max) r = max; else if(r < 0) r = 0;
		if(g > max) g = max; else if(g < 0) g = 0;
		if(b > max) b = max; else if(b < 0) b = 0;
		if(a > max) a = max; else if(a < 0) a = 0;

		return new Color(r/255f, g/255f, b/255f, a/255f);
	}
	
	public static Color MakeColorOne(int value, int a = 255)
	{
		return Trans.MakeColor(value, value, value, a);
	}
	
	public static Color MakeColor(int value)
	{
		// On a little-endian host the int reads as 0xAARRGGBB; for example, 0x80FF0000 gives red
		// with alpha 128/255.
		byte[] bytes = BitConverter.GetBytes(value);
		return Trans.MakeColor(bytes[2], bytes[1], bytes[0], bytes[3]);
	}

	public static Transform GetChild(Transform pranet, int index)
	{
		// An index at or past childCount returns null.
		if (index >= pranet.childCount) return null;
		return pranet.GetChild(index);
	}

	public static Transform GetChild(GameObject pranet, int index)
	{
		return GetChild(pranet.transform, index);
	}

	public static Transform GetChild(MonoBehaviour pranet, String childName)
	{
		return GetChild(pranet.transform, childName);
	}

	public static Transform GetChild(Transform pranet, String childName)
	{
		// GetComponentsInChildren also returns pranet itself and descendants at any depth; the
		// first name match in that order wins.
		Transform[] childs = pranet.GetComponentsInChildren<Transform>();
		foreach (Transform child in childs)
		{
			if (child.name == childName) return child;
		}
		return null;
	}

	public static Transform GetChild(GameObject pranet, String childName)
	{
		return GetChild(pranet.transform, childName);
	}

	/// <summary>
	/// Bubble sort in place by ascending distance to refCoord; the same array is returned. Swaps
	/// happen only on strictly smaller distances, so ties keep their order. An empty or one-item
	/// array is returned unchanged.
	/// </summary>
	public static MonoBehaviour[] Sort (MonoBehaviour[] objects, Vector3 refCoord)
	{
		for (int pass = 0; pass < objects.Length - 1; pass++)
		{
			for (int i = 1; i < objects.Length - pass; i++)
			{
				float distance1 = Vector3.Distance(objects[i].transform.position, refCoord);
				float distance2 = Vector3.Distance(objects[i-1].transform.position, refCoord);
				
				if(distance1 < distance2)
				{
					MonoBehaviour temp = objects[i-1];
					objects[i-1] = objects[i];
					objects[i] = temp;
				}
			}
		}
		
		return objects;
	}

	public static MonoBehaviour[] Sort (MonoBehaviour[] objects, Vector2 refCoord)
	{
		for (int pass = 0; pass < objects.Length - 1; pass++)
		{
			for (int i = 1; i < objects.Length - pass; i++)
			{
				// Distances are measured between the Geom.V2 projection of each position and
				// refCoord.
				float distance1 = Vector2.Distance(Geom.V2(objects[i].transform.position), refCoord);
				float distance2 = Vector2.Distance(Geom.V2(objects[i-1].transform.position), refCoord);
				
				if(distance1 < distance2)
				{
					MonoBehaviour temp = objects[i-1];
					objects[i-1] = objects[i];
					objects[i] = temp;
				}
			}
		}
		
		return objects;
	}

	public static bool RaycastCollider(Ray ray, Collider collider, float maxDistance, out Vector3 point)
	{
		RaycastHit hit;
		
		// Returns false with point set to Vector3.zero when the collider is not hit within
		// maxDistance.
		if(collider.Raycast(ray, out hit, maxDistance))
		{
			point = hit.point;
			return true;
		}
		
		point = Vector3.zero;
		return false;
	}
	
	public static bool RaycastPlane(Ray ray, Vector3 planePosition, Vector3 planeUp, float maxDistance, out Vector3 point)
	{
		float distanceToPlane = 0f;

		if(new Plane(planeUp, planePosition).Raycast(ray, out distanceToPlane))
		{
			point = ray.GetPoint(distanceToPlane);
			// maxDistance is measured from planePosition, not from the ray origin; a hit farther
			// out still sets point but returns false.
			return Vector3.Distance(planePosition, point) < maxDistance;
		}
		
		point = Vector3.zero;
		return false;
	}
}
