/*
 * Hides this object while another scene is active. On each active-scene change it compares the new
 * scene with its own. When they differ, it stops the Animator, records the enabled renderers under
 * it and turns them off. When they match, it restarts the Animator and re-enables only the
 * recorded renderers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// ReSharper disable once CheckNamespace
namespace Terminus.Utility
{
    public sealed class RenderOnlyInActiveSceneBehaviour : MonoBehaviour
    {
        private Animator _animator;
        private List<Renderer> _renderers = new List<Renderer>();

        private void OnEnable()
        {
            SceneManager.activeSceneChanged += SceneManagerOnActiveSceneChanged;
            
            // The scene-change handler requires an Animator on the same object.
            _animator = this.GetComponent<Animator>();
        }

        private void OnDisable()
        {
            SceneManager.activeSceneChanged -= SceneManagerOnActiveSceneChanged;
        }

        private void SceneManagerOnActiveSceneChanged(Scene oldScene, Scene newScene)
        {
            var isActiveScene = newScene == this.gameObject.scene;
            _animator.enabled = isActiveScene;
            
            if (isActiveScene)
            {
                _renderers.ForEach(r => r.enabled = true);
                _renderers.Clear();
            }
            else
            {
                _renderers.AddRange(this.gameObject.GetComponentsInChildren<Renderer>().Where(r => r.enabled));
                _renderers.ForEach(r => r.enabled = false);
            }
        }

    }
}
