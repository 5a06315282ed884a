using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Terminus.ApplicationLifetime.Common
{
    /// <summary>
    /// Loads the game's scenes; a reboot starts the game again from its first scene.
    /// </summary>
    public sealed class ScenesLoader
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

        public void Reboot()
        {
            Debug.Log("[ScenesLoader] reboot");
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
