// Stand-in for the Unity engine (UnityEngine.Renderer, Material, Sprite, AnimationCurve): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>Draws its object; here it keeps a material and reports a box.</summary>
	public class Renderer : Component
	{
		public Material sharedMaterial;

		/// <summary>A unit cube scaled by the object's world scale, at its position.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	/// <summary>A material asset, a plain data holder.</summary>
	public class Material : Object
	{
	}

	/// <summary>A sprite asset, a plain data holder.</summary>
	public class Sprite : Object
	{
	}

	/// <summary>A curve asset, declared by the scripts and never evaluated.</summary>
	[System.Serializable]
	public class AnimationCurve
	{
	}
}
