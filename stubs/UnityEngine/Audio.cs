// Stand-in for the Unity engine (UnityEngine.AudioClip, AudioSource): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A sound asset; only its length matters here.</summary>
	public class AudioClip : Object
	{
		/// <summary>Length in seconds (settable in this stand-in).</summary>
		public float length;
	}

	/// <summary>A component that would play a clip; no sound is played.</summary>
	public class AudioSource : Behaviour
	{
	}
}
