/*
 * Overrides the z position of the 3D sound that a sibling FMOD Studio emitter plays, setting it
 * from the Depth field instead of the transform. Each lifecycle, trigger and collision callback is
 * passed to HandleGameEvent, which acts only on the emitter's own play event. When that event is
 * 3D, HandleGameEvent turns the override on and runs Update at once. From then on, each frame
 * rewrites the instance's 3D attributes whenever Depth or the transform has changed.
 */
using FMOD.Studio;
using UnityEngine;

namespace Terminus.Utility
{
    /// <inheritdoc />
    /// <summary>
    /// Added to every sound you need a Z depth override
    /// If its global you don't need it
    /// </summary>
    [RequireComponent(typeof(FMODUnity.StudioEventEmitter))]
    public class StudioEventEmitterDepthOverride : MonoBehaviour
    {
        #region Editor Variables
        /// <summary>
        /// Replaces the transform's z in the instance's 3D attributes; a new value is applied on
        /// the next frame.
        /// </summary>
        public float Depth;
        #endregion

        #region Private Variables
        private EventDescription _eventDescription;
        private EventInstance _instance;
        /// <summary>
        /// Last Depth applied, compared in Update so unchanged frames are skipped.
        /// </summary>
        private float _oldDepth;
        /// <summary>
        /// Stays false until the play event fires for a 3D event; until then Update does nothing.
        /// </summary>
        private bool _overrideDepth;
        private FMODUnity.StudioEventEmitter _studioEventEmitter;
        #endregion

        #region Private Properties
        private string CollisionTag => _studioEventEmitter.CollisionTag;
        #endregion

        #region Accessors
        public FMODUnity.EmitterGameEvent PlayEvent => _studioEventEmitter.PlayEvent;
        #endregion

        private void Awake()
        {
            _studioEventEmitter = GetComponent<FMODUnity.StudioEventEmitter>();
        }

        // Start is called before the first frame update
        private void Start()
        {
            _oldDepth = Depth;
            HandleGameEvent(FMODUnity.EmitterGameEvent.ObjectStart);
        }

        private void OnEnable()
        {
            HandleGameEvent(FMODUnity.EmitterGameEvent.ObjectEnable);
        }

        private void OnDisable()
        {
            HandleGameEvent(FMODUnity.EmitterGameEvent.ObjectDisable);
        }

        private void OnTriggerEnter(Collider other)
        {
            // With no tag set, any collider passes the filter.
            if (!string.IsNullOrEmpty(CollisionTag))
            {
                if (!other.CompareTag(CollisionTag))
                {
                    return;
                }
            }

            HandleGameEvent(FMODUnity.EmitterGameEvent.TriggerEnter);
        }

        private void OnTriggerExit(Collider other)
        {
            if (!string.IsNullOrEmpty(CollisionTag))
            {
                if (!other.CompareTag(CollisionTag))
                {
                    return;
                }
            }

            HandleGameEvent(FMODUnity.EmitterGameEvent.TriggerExit);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!string.IsNullOrEmpty(CollisionTag))
            {
                if (!other.CompareTag(CollisionTag))
                {
                    return;
                }
            }

            HandleGameEvent(FMODUnity.EmitterGameEvent.TriggerEnter2D);
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (!string.IsNullOrEmpty(CollisionTag))
            {
                if (!other.CompareTag(CollisionTag))
                {
                    return;
                }
            }

            HandleGameEvent(FMODUnity.EmitterGameEvent.TriggerExit2D);
        }

        private void OnCollisionEnter()
        {
            HandleGameEvent(FMODUnity.EmitterGameEvent.CollisionEnter);
        }

        private void OnCollisionExit()
        {
            HandleGameEvent(FMODUnity.EmitterGameEvent.CollisionExit);
        }

        private void OnCollisionEnter2D()
        {
            HandleGameEvent(FMODUnity.EmitterGameEvent.CollisionEnter2D);
        }

        private void OnCollisionExit2D()
        {
            HandleGameEvent(FMODUnity.EmitterGameEvent.CollisionExit2D);
        }

        // Update is called once per frame
        private void Update()
        {
            if (!_studioEventEmitter.enabled)
            {
                return;
            }

            if (!_overrideDepth)
            {
                return;
            }

            if (_oldDepth.Equals(Depth) && !transform.hasChanged)
            {
                return;
            }

            _oldDepth = Depth;
            // An instance is cached only when the event has exactly one live instance, since with
            // none or several the one to move can't be told apart. _oldDepth is already updated,
            // so after a failed lookup the next try waits for a change to Depth or the transform.
            if (!_instance.isValid())
            {
                _eventDescription.getInstanceList(out var instances);
                if (instances == null)
                {
                    return;
                }

                if (instances.Length != 1)
                {
                    return;
                }

                _instance = instances[0];
            }

            // Detaching stops the runtime manager from moving the instance to follow this
            // GameObject, so the overridden z is kept.
            FMODUnity.RuntimeManager.DetachInstanceFromGameObject(_instance);
            global::FMOD.ATTRIBUTES_3D attributes = FMODUnity.RuntimeUtils.To3DAttributes(transform);
            // Only z is replaced. A transform at (3, 1, 0) with Depth 10 gives a position of (3,
            // 1, 10), and orientation comes from the transform.
            attributes.position.z = Depth;

            _instance.set3DAttributes(attributes);
        }

        #region Helper Functions
        private void HandleGameEvent(FMODUnity.EmitterGameEvent gameEvent)
        {
            // Reacts only to the event the emitter uses to start playback.
            if (PlayEvent != gameEvent)
            {
                return;
            }

            if (!_eventDescription.isValid())
            {
                Lookup();
            }

            // A 2D event has no position, so there is nothing to override.
            _eventDescription.is3D(out var is3D);

            if (!is3D)
            {
                return;
            }

            _overrideDepth = true;
            // NaN fails the Equals check against any real Depth, so the Update call below writes
            // the attributes.
            _oldDepth = float.NaN;
            Update();
        }

        private void Lookup()
        {
            _eventDescription = FMODUnity.RuntimeManager.GetEventDescription(_studioEventEmitter.Event);
        }
        #endregion
    }
}
