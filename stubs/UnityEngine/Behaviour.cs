// Stand-in for the Unity engine (UnityEngine.Behaviour): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		bool on = true;

		/// <summary>Awake has run / OnEnable has run without a later OnDisable / Start has run.</summary>
		internal bool awoken, live, started;

		/// <summary>Changing it on an active object sends OnEnable or OnDisable.</summary>
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				if (Alive)
					Host.Sync(go);
			}
		}

		public bool isActiveAndEnabled => on && go.activeInHierarchy;

		/// <summary>Sets the flag alone (Instantiate copies it before the copy wakes).</summary>
		internal void SetOn(bool value) => on = value;
	}
}
