// Stand-in for the Unity engine (UnityEngine.LayerMask, UnityEngine.QueryTriggerInteraction): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A bit mask of layers.</summary>
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		/// <summary>Unity's built-in layers; -1 for any other name.</summary>
		public static int NameToLayer(string layerName) => layerName switch
		{
			"Default" => 0,
			"TransparentFX" => 1,
			"Ignore Raycast" => 2,
			"Water" => 4,
			"UI" => 5,
			_ => -1
		};
	}

	/// <summary>Whether casts hit triggers (UseGlobal hits them).</summary>
	public enum QueryTriggerInteraction
	{
		UseGlobal = 0,
		Ignore = 1,
		Collide = 2
	}
}
