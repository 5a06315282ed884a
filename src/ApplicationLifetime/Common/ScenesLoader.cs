using System.Collections;
using UnityEngine.SceneManagement;

namespace Terminus.ApplicationLifetime.Common
{
	/// <summary>
	/// Loads and unloads scenes.
	/// </summary>
	public class ScenesLoader
	{
		public IEnumerator LoadSceneCoroutine(string sceneName, LoadSceneMode mode)
		{
			yield return SceneManager.LoadSceneAsync(sceneName, mode);
		}

		public IEnumerator UnloadSceneCoroutine(string sceneName)
		{
			yield return SceneManager.UnloadSceneAsync(sceneName);
		}

		/// <summary>
		/// Hides the loading screen.
		/// </summary>
		public void Hide()
		{
		}
	}
}
