/*
 * Extensions for GameObjects and components: getting or adding components, parenting, destroying,
 * and showing or hiding through a CanvasGroup. Show and Hide fade that group's alpha over FadeTime
 * with DOTween, and the Immediate forms set it at once. Every show or hide first passes through
 * SetInteractable, which adds the group if it is missing, kills the fade still running on it and
 * sets whether it takes input. The Component overloads forward to their GameObject's.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Terminus.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Time of the fade that Show and Hide play on the object's CanvasGroup.
        /// </summary>
        public const float FadeTime = 0.25f;

        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            // The comparison uses Unity's null check, so a destroyed component also counts as
            // missing and a new one is added.
            return component != null ? component : gameObject.AddComponent<T>();
        }

        public static T GetOrAddComponent<T>(this Component component) where T : Component
        {
            return component.gameObject.GetOrAddComponent<T>();
        }

        public static T SetActive<T>(this T component, bool active = true) where T : Component
        {
            component.gameObject.SetActive(active);
            return component;
        }

        public static void SetParent(this Component component, Transform parent)
        {
            // False keeps the local position, rotation and scale, so the object takes the parent's
            // layout instead of holding its world place.
            component.transform.SetParent(parent, false);
        }

        public static void SetParent(this GameObject gameObject, Transform parent)
        {
            gameObject.transform.SetParent(parent, false);
        }

        public static GameObject GetParent(this Component component)
        {
            var parent = component.transform.parent;
            return parent != null ? parent.gameObject : null;
        }

        /// <summary>
        /// The parent of a T, for calls that name the type; calls without it get the parent GameObject.
        /// </summary>
        public static Transform GetParent<T>(this Component component) where T : Component
        {
            return component.transform.parent;
        }

        public static void Destroy(this GameObject gameObject, bool immediate = false)
        {
            if (immediate)
            {
                // Destroys at once; the other branch defers destruction to the end of the frame.
                Object.DestroyImmediate(gameObject);
            }
            else
            {
                Object.Destroy(gameObject);
            }
        }

        /// <summary>
        /// Activates the object and fades its CanvasGroup in.
        /// </summary>
        public static GameObject Show(this GameObject gameObject, Action onComplete = null)
        {
            gameObject.SetActive(true);
            // Killing the group's tween here means that a Hide still fading with deactivate will
            // not run its callback and turn the object off after this Show.
            var group = SetInteractable(gameObject, true);
            // The fade starts from the current alpha, so a Show after a half-done Hide rises from
            // there; onComplete runs only if this fade finishes.
            group.DOFade(1f, FadeTime).OnComplete(() => onComplete?.Invoke());
            return gameObject;
        }

        /// <summary>
        /// Fades the object's CanvasGroup out, then deactivates it if asked and calls onComplete.
        /// </summary>
        public static GameObject Hide(this GameObject gameObject, Action onComplete = null, bool deactivate = false)
        {
            var group = SetInteractable(gameObject, false);
            group.DOFade(0f, FadeTime).OnComplete(() =>
            {
                // Without deactivate the object stays active at alpha 0 and takes no input.
                if (deactivate)
                {
                    gameObject.SetActive(false);
                }
                onComplete?.Invoke();
            });
            return gameObject;
        }

        public static GameObject ShowImmediate(this GameObject gameObject)
        {
            gameObject.SetActive(true);
            // Alpha is set after the kill, so no running fade overwrites it afterwards.
            SetInteractable(gameObject, true).alpha = 1f;
            return gameObject;
        }

        /// <summary>
        /// Makes the object invisible at once; it stays active.
        /// </summary>
        public static GameObject HideImmediate(this GameObject gameObject)
        {
            SetInteractable(gameObject, false).alpha = 0f;
            return gameObject;
        }

        public static GameObject SetVisible(this GameObject gameObject, bool visible)
        {
            // Passes no callback, and the Hide branch leaves the object active.
            return visible ? gameObject.Show() : gameObject.Hide();
        }

        public static GameObject SetVisibleImmediate(this GameObject gameObject, bool visible = true)
        {
            return visible ? gameObject.ShowImmediate() : gameObject.HideImmediate();
        }

        public static GameObject Show(this Component component, Action onComplete = null)
        {
            return component.gameObject.Show(onComplete);
        }

        public static GameObject Hide(this Component component, Action onComplete = null, bool deactivate = false)
        {
            return component.gameObject.Hide(onComplete, deactivate);
        }

        public static GameObject ShowImmediate(this Component component)
        {
            return component.gameObject.ShowImmediate();
        }

        public static GameObject HideImmediate(this Component component)
        {
            return component.gameObject.HideImmediate();
        }

        public static GameObject SetVisibleImmediate(this Component component, bool visible = true)
        {
            return component.gameObject.SetVisibleImmediate(visible);
        }

        /// <summary>
        /// Stops a running fade and sets whether the object takes input.
        /// </summary>
        private static CanvasGroup SetInteractable(GameObject gameObject, bool interactable)
        {
            var group = gameObject.GetOrAddComponent<CanvasGroup>();
            group.DOKill();
            // Both flags follow visibility: a hidden group neither takes input nor catches
            // raycasts meant for what lies beneath it.
            group.interactable = interactable;
            group.blocksRaycasts = interactable;
            return group;
        }
    }
}
