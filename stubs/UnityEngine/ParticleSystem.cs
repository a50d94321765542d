// Stand-in for the Unity engine (UnityEngine.ParticleSystem): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A particle effect that only keeps whether it plays and how long it lasts.</summary>
	public class ParticleSystem : Component
	{
		/// <summary>The main settings, a view onto the system.</summary>
		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public float duration
			{
				get => system.m_Duration;
				set => system.m_Duration = value;
			}
		}

		[SerializeField]
		float m_Duration = 5;

		public bool isPlaying { get; private set; }

		public MainModule main => new MainModule(this);

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}
