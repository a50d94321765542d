// Stand-in for the Unity engine (UnityEngine.SceneManagement.Scene): plain, written for this game's scripts.
namespace UnityEngine.SceneManagement
{
	/// <summary>A scene, known by its name.</summary>
	public struct Scene
	{
		public string name { get; }

		internal Scene(string name)
		{
			this.name = name;
		}
	}
}
