// Stand-in for the studio's shared package (GameCore.AdsManager): keeps the ads it is asked to show; shows none.
using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
	/// <summary>The ad wrapper of the scene.</summary>
	public class AdsManager : MonoBehaviour
	{
		public static AdsManager Instance { get; private set; }

		/// <summary>Every placement asked for, in order.</summary>
		public List<string> shown = new List<string>();

		void Awake()
		{
			Instance = this;
		}

		public void Show(string placement) => shown.Add(placement);
	}
}
