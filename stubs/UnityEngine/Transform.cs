// Stand-in for the Unity engine (UnityEngine.Transform): plain, written for this game's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation and scale in a hierarchy: the world pose is the parent's composed with the local one.</summary>
	public class Transform : Component
	{
		internal Transform p;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;

		internal Transform()
		{
		}

		#region Pose

		public Vector3 localPosition
		{
			get => lp;
			set => lp = value;
		}

		public Quaternion localRotation
		{
			get => lr;
			set => lr = value;
		}

		public Vector3 localScale
		{
			get => ls;
			set => ls = value;
		}

		public Vector3 localEulerAngles
		{
			get => lr.eulerAngles;
			set => lr = Quaternion.Euler(value);
		}

		public Vector3 position
		{
			get => p is null ? lp : p.TransformPoint(lp);
			set => lp = p is null ? value : p.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => p is null ? lr : p.rotation * lr;
			set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		#endregion

		#region Hierarchy

		public Transform parent
		{
			get => p;
			set => SetParent(value);
		}

		public Transform root => p is null ? this : p.root;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform parent) => SetParent(parent, true);

		/// <summary>Moves under parent (null: the scene root), keeping the world pose when asked; activity changes send OnEnable/OnDisable.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			for (Transform t = parent; t is object; t = t.p)
				if (ReferenceEquals(t, this))
					return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			p?.children.Remove(this);
			p = parent;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				ls = p is null ? scale : Div(scale, p.lossyScale);
			}
			Host.Refresh(go);
		}

		#endregion

		#region Moves and conversions

		/// <summary>Turns by Euler angles in self space.</summary>
		public void Rotate(Vector3 eulers) => lr = Quaternion.Normalize(lr * Quaternion.Euler(eulers));

		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

		/// <summary>Turns about a self-space axis.</summary>
		public void Rotate(Vector3 axis, float angle) => lr = Quaternion.Normalize(lr * Quaternion.AngleAxis(angle, axis));

		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction != Vector3.zero)
				rotation = Quaternion.LookRotation(direction, worldUp);
		}

		/// <summary>Moves in self space (scale ignored).</summary>
		public void Translate(Vector3 translation) => position += TransformDirection(translation);

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

		/// <summary>
		/// Builds the point from lossyScale, then rotation, then position. Unity uses the full
		/// local-to-world matrix, so under a rotated parent with non-uniform scale, where that
		/// matrix shears, this stub gives other points.
		/// </summary>
		public Vector3 TransformPoint(Vector3 position) => this.position + rotation * Vector3.Scale(lossyScale, position);

		public Vector3 InverseTransformPoint(Vector3 position) => Div(Quaternion.Inverse(rotation) * (position - this.position), lossyScale);

		/// <summary>Divides by each component, 0 where the divisor is 0.</summary>
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

		#endregion
	}
}
