// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent): plain, written for this game's scripts.
namespace UnityEngine.Events
{
	/// <summary>A listener of a UnityEvent with one argument.</summary>
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>An event with one argument whose listeners are added at run time.</summary>
	[System.Serializable]
	public class UnityEvent<T0>
	{
		UnityAction<T0> listeners;

		public void AddListener(UnityAction<T0> call) => listeners += call;
		public void RemoveListener(UnityAction<T0> call) => listeners -= call;
		public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
	}
}
