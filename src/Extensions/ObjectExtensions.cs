using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Terminus.Extensions
{
    public static class ObjectExtensions
    {
        #region Scenes

        /// <summary>
        ///     Don't destroy the game object when we load a new scene
        /// </summary>
        /// <param name="component"></param>
        public static void DontDestroyOnLoad(this Component component)
        {
            // Unity only keeps root GameObjects across loads, so the whole GameObject is passed,
            // not the component.
            component.gameObject.DontDestroyOnLoad();
        }

        /// <summary>
        ///     Don't destroy the game object when we load a new scene
        /// </summary>
        /// <param name="target"></param>
        public static void DontDestroyOnLoad(this UnityEngine.Object target)
        {
            UnityEngine.Object.DontDestroyOnLoad(target);
        }

        /// <summary>
        ///     Don't destroy the game object when we load a new scene and return it
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target"></param>
        /// <returns></returns>
        public static T DontDestroyOnLoad<T>(this T target) where T : UnityEngine.Object
        {
            UnityEngine.Object.DontDestroyOnLoad(target);
            return target;
        }

        #endregion

        #region GameObject

        /// <summary>
        ///     Simple check if object is considered 'dead'/'destroyed' by unity
        ///     <remarks> Comparison with null returns true if either Unity's destroyed object or empty reference </remarks>
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool IsDestroyed(this UnityEngine.Object obj)
        {
            // Unity's == reports destroyed objects as null, while ReferenceEquals sees the C#
            // reference itself; so this is true only for a destroyed object and false for a plain
            // null reference.
            return obj == null && !ReferenceEquals(obj, null);
        }

        /// <summary>
        ///     Get the first component of type T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="gameObject">Root GameObject</param>
        /// <param name="filter">Filter for when to return the component</param>
        /// <param name="recursive">If true, searches the hierarchy of all children as well</param>
        /// <returns>Valid component instance or null if not found</returns>
        public static T FindComponentInScene<T>(this GameObject gameObject, Predicate<T> filter = null, bool recursive = false) where T : Component
        {
            // Searches the scene this object belongs to, which need not be the active scene.
            return gameObject.scene.GetComponent<T>(filter, recursive);
        }

        /// <summary>
        ///     Get the first component of type T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="component">Component on the component to find to use as root gameobject</param>
        /// <param name="filter">Filter for when to return the component</param>
        /// <param name="recursive">If true, searches the hierarchy of all children as well</param>
        /// <returns>Valid component instance or null if not found</returns>
        public static T FindComponentInScene<T>(this Component component, Predicate<T> filter = null, bool recursive = false) where T : Component
        {
            return component.gameObject.FindComponentInScene(filter, recursive);
        }

        /// <summary>
        ///     Get the first component of type T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="scene">Current Scene</param>
        /// <param name="filter">Filter for when to return the component</param>
        /// <param name="recursive">If true, searches the hierarchy of all children as well</param>
        /// <returns>Valid component instance or null if not found</returns>
        public static T GetComponent<T>(this Scene scene, Predicate<T> filter = null, bool recursive = false) where T : Component
        {
            // Without a filter the first component found is accepted.
            if(filter == null)
            {
                filter = component => true;
            }

            // Roots are visited in GetRootGameObjects order and the first match wins.
            foreach(var rootObject in scene.GetRootGameObjects())
            {
                var component = rootObject.GetComponent<T>();
                if(CheckComponent(filter, component))
                {
                    return component;
                }

                if(recursive)
                {
                    // true includes inactive children. GetComponentsInChildren also checks the root
                    // itself; the first component in the hierarchy that passes the filter is taken.
                    var childComponent = rootObject.GetComponentsInChildren<T>(true).FirstOrDefault(c => CheckComponent(filter, c));
                    if(childComponent != null)
                    {
                        return childComponent;
                    }
                }
            }

            // Null when no root yields a matching component.
            return default;
        }

        private static bool CheckComponent<T>(Predicate<T> filter, T component) where T : Component
        {
            // Unity's != also rejects destroyed components before the filter sees them.
            return component != null && filter(component);
        }

        /// <summary>
        ///     Get all components of type T that are in the scene.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="scene">Current Scene</param>
        /// <param name="filter">Filter for when to return the component</param>
        /// <returns>List of all components in current scene</returns>
        public static List<T> FindComponentsInScene<T>(this Scene scene, Predicate<T> filter = null) where T : Component
        {
            var components = new List<T>();

            foreach(var rootObject in scene.GetRootGameObjects())
            {
                // Without an includeInactive argument only components on active objects are
                // collected, unlike the recursive single search above.
                components.AddRange(rootObject.GetComponentsInChildren<T>().Where(c => filter == null || filter(c)));
            }

            return components;
        }

        /// <summary>
        ///     Returns all objects in the collection of the given tag
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objects"></param>
        /// <param name="tag">Tag to check for</param>
        /// <returns>Objects that had given tag</returns>
        public static IEnumerable<T> WithTag<T>(this IEnumerable<T> objects, string tag) where T : Component
        {
            // Exact, case-sensitive string comparison; every element must be non-null.
            return objects.Where(o => o.tag.Equals(tag));
        }

        /// <summary>
        ///     Check if given GameObject is part of the scene that is currently selected as the active scene
        /// </summary>
        /// <param name="gameObject">GameObject to check the scene for</param>
        /// <returns>true if the GameObject's scene is the current active one, else false</returns>
        public static bool IsInActiveScene(this GameObject gameObject)
        {
            // Objects moved by DontDestroyOnLoad live in a separate scene, so they return false
            // here.
            return gameObject.scene == SceneManager.GetActiveScene();
        }

        /// <summary>
        ///     Check if given Component is part of the scene that is currently selected as the active scene
        /// </summary>
        /// <param name="component">Component to check the scene for</param>
        /// <returns>true if the Components scene is the current active one, else false</returns>
        public static bool IsInActiveScene(this Component component)
        {
            return IsInActiveScene(component.gameObject);
        }

        /// <summary>
        ///     Get the path in the current scene that leads to the component
        /// </summary>
        /// <param name="component">Component to get the path for</param>
        public static string GetPathInScene(this Component component)
        {
            return GetPathInScene(component.transform);
        }

        /// <summary>
        ///     Get the path in the current scene that leads to the game object
        /// </summary>
        /// <param name="gameObject">GameObject to get the path for</param>
        public static string GetPathInScene(this GameObject gameObject)
        {
            return GetPathInScene(gameObject.transform);
        }

        /// <summary>
        ///     Get the path in the current scene that leads to the transform
        /// </summary>
        /// <param name="transform">Transform to get the path for</param>
        public static string GetPathInScene(this Transform transform)
        {
            // Builds root first, e.g. Canvas, then Panel, then Button gives "Canvas/Panel/Button";
            // the scene name is not part of it.
            var path = new StringBuilder();

            while(transform != null)
            {
                path.Insert(0, transform.name);
                transform = transform.parent;

                // The separator is added only when a parent exists, so there is no leading slash;
                // a null transform yields an empty string.
                if(transform != null)
                {
                    path.Insert(0, "/");
                }
            }

            return path.ToString();
        }
        #endregion
    }
}
