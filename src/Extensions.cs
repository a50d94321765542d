using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers on lists, transforms, vectors and strings.
/// </summary>
public static class Extensions
{
	#region Lists

	/// <summary>
	/// A random element, or default when the list is empty.
	/// </summary>
	public static T RandomItem<T>(this IList<T> list)
	{
		return list.Count == 0 ? default(T) : list[Random.Range(0, list.Count)];
	}

	public static T LastItem<T>(this IList<T> list)
	{
		return list[list.Count - 1];
	}

	#endregion

	#region Transform

	/// <summary>
	/// Parents the transform to target with a zero local position and rotation.
	/// </summary>
	public static void Set(this Transform transform, Transform target)
	{
		transform.SetParent(target);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Parents the transform to target and moves it so that its child pivot sits on target.
	/// </summary>
	public static void Set(this Transform transform, Transform target, Transform pivot)
	{
		transform.Set(target);
		transform.position += target.position - pivot.position;
	}

	#endregion

	#region Vector3

	public static Vector3 Y(this Vector3 v)
	{
		return new Vector3(0f, v.y, 0f);
	}

	public static Vector3 XZ(this Vector3 v)
	{
		return new Vector3(v.x, 0f, v.z);
	}

	public static Vector3 YZ(this Vector3 v)
	{
		return new Vector3(0f, v.y, v.z);
	}

	public static Vector3 XY(this Vector3 v)
	{
		return new Vector3(v.x, v.y, 0f);
	}

	/// <summary>
	/// Moves the point in a random horizontal direction by up to radius.
	/// </summary>
	public static Vector3 RandomizeXZ(this Vector3 v, float radius)
	{
		return v.RandomizeXZ(0f, radius);
	}

	/// <summary>
	/// Moves the point in a random horizontal direction by a distance between min and max.
	/// </summary>
	public static Vector3 RandomizeXZ(this Vector3 v, float min, float max)
	{
		float angle = Random.Range(0f, 2f * Mathf.PI);
		float distance = Random.Range(min, max);
		return v + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * distance;
	}

	/// <summary>
	/// Reads what Vector3.ToString writes, e.g. "(1.50, 0.00, -2.25)".
	/// </summary>
	public static Vector3 Vector3FromString(this string s)
	{
		string[] parts = s.Trim('(', ')', ' ').Split(',');
		return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
	}

	#endregion
}
