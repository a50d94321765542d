// Stand-in for the Unity engine (UnityEngine.ScriptableObject): plain, written for this game's scripts.
using System;

namespace UnityEngine
{
	/// <summary>A data asset.</summary>
	public class ScriptableObject : Object
	{
		/// <summary>A new instance whose serialized fields are filled as the serializer would.</summary>
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Serializer.Init(Activator.CreateInstance(typeof(T), true));
	}
}
