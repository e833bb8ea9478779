// Replacement for KetosGames "Scene Transition" (Asset Store package, not in the tree): the game's modified SceneLoader.
using System;
using UnityEngine.SceneManagement;

namespace KetosGames.SceneTransition
{
	public static class SceneLoader
	{
		/// <summary>Raised once the scene asked for by LoadScene is loaded.</summary>
		public static event Action onFinishingLoading;

		public static void LoadScene(int buildIndex)
		{
			Action<Scene, LoadSceneMode> loaded = null;
			loaded = (scene, mode) =>
			{
				SceneManager.sceneLoaded -= loaded;
				if (onFinishingLoading != null)
					onFinishingLoading();
			};
			SceneManager.sceneLoaded += loaded;
			SceneManager.LoadScene(buildIndex);
		}
	}
}
