/*
 * Pools clones of one prototype component. Create hands out a queued instance or a new clone of
 * the origin, then reparents and activates it. Recycle deactivates an instance, raises Recycled
 * and queues it, or destroys it once the queue already holds maxCount items. The queue is the only
 * shared state, and instances handed out by Create are not tracked until they come back through
 * Recycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Terminus.Extensions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Terminus.Utility
{
    public sealed class ComponentFactory<T> where T : Component
    {
        private readonly bool _dontDestroyOnLoad;
        /// <summary>
        /// Zero or less means the queue is unbounded; with 2, an instance recycled while two are
        /// already queued is destroyed.
        /// </summary>
        private readonly int _maxCount;
        private readonly T _origin;
        private readonly Queue<T> _queue = new Queue<T>();
        public bool IsSettingActiveOnRecycle { get; set; } = true;

        public ComponentFactory(T origin, int maxCount = -1, bool dontDestroyOnLoad = false)
        {
            _origin = origin;
            _maxCount = maxCount;
            _dontDestroyOnLoad = dontDestroyOnLoad;
        }

        public T Create()
        {
            return Create(_origin.transform.parent);
        }

        public T Create(Transform parent)
        {
            T instance;

            if (_queue.Count == 0)
            {
                instance = Object.Instantiate(_origin);
                instance.SetParent(_origin.transform.parent);
                instance.transform.localScale = _origin.transform.localScale;

                if (_dontDestroyOnLoad)
                {
                    instance.gameObject.DontDestroyOnLoad();
                }
            }
            else
            {
                instance = _queue.Dequeue();
            }

            if (instance.transform.parent != parent)
            {
                instance.SetParent(parent);
            }

            if (!instance.gameObject.activeSelf)
            {
                instance.SetActive(true);
            }

            return instance;
        }

        public ComponentFactory<T> Recycle(T instance)
        {
            if (IsSettingActiveOnRecycle)
            {
                instance.SetActive(false);
            }

            // Handlers run before the instance is queued or destroyed, so they see it in both
            // cases.
            Recycled?.Call(instance);

            if (_maxCount > 0 && _queue.Count >= _maxCount)
            {
                instance.gameObject.Destroy();
            }
            else
            {
                _queue.Enqueue(instance);
            }

            return this;
        }

        public ComponentFactory<T> Recycle(ICollection<T> instances)
        {
            foreach (var i in instances)
            {
                Recycle(i);
            }

            // Clearing a writable collection afterwards leaves the caller holding no references to
            // pooled items.
            if (!instances.IsReadOnly)
            {
                instances.Clear();
            }

            return this;
        }

        public ComponentFactory<T> Recycle(IEnumerable<T> instances)
        {
            foreach (var i in instances)
            {
                Recycle(i);
            }

            return this;
        }

        public ComponentFactory<T> RecycleNeighbours(Transform root = null)
        {
            if (root == null)
            {
                root = _origin.transform.parent;
            }

            // Without includeInactive, GetComponentsInChildren skips inactive objects, so
            // instances already deactivated by Recycle are not queued twice. The origin is
            // excluded so it is never pooled.
            Recycle(root.GetComponentsInChildren<T>().Except(_origin));
            
            return this;
        }

        public bool IsRecycled(T instance)
        {
            return _queue.Contains(instance);
        }

        public ComponentFactory<T> Clear()
        {
            // Queued items that Unity has already destroyed compare equal to null and are skipped;
            // instances currently handed out are not touched.
            _queue.Where(i => i != null).ForEach(i => i.gameObject.Destroy());
            _queue.Clear();

            return this;
        }

        public event Action<T> Recycled;
    }
}
