using UnityEngine;
using UnityEngine.SceneManagement;

namespace Terminus.ApplicationLifetime.Common
{
    /// <summary>
    /// Loads the game's scenes; a reboot starts the game again from its first scene.
    /// </summary>
    public sealed class ScenesLoader
    {
        public void Reboot()
        {
            Debug.Log("[ScenesLoader] reboot");
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
