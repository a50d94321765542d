// Stand-in for the Unity engine (UnityEngine.SceneManagement.SceneManager): plain, written for this game's scripts.
namespace UnityEngine.SceneManagement
{
	/// <summary>Only the active scene, named by the host.</summary>
	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene(Host.SceneName);
	}
}
