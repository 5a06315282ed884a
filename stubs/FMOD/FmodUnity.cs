// Stand-in for the FMOD Unity integration (namespace FMODUnity): RuntimeManager, RuntimeUtils and StudioEventEmitter over the stand-in sound engine.
using System.Collections.Generic;
using FMOD;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    public enum EmitterGameEvent
    {
        None,
        ObjectStart,
        ObjectDestroy,
        TriggerEnter,
        TriggerExit,
        TriggerEnter2D,
        TriggerExit2D,
        CollisionEnter,
        CollisionExit,
        CollisionEnter2D,
        CollisionExit2D,
        ObjectEnable,
        ObjectDisable,
    }

    public static class RuntimeManager
    {
        private static readonly Dictionary<EventInstance, Transform> Attached = new Dictionary<EventInstance, Transform>();

        public static EventInstance CreateInstance(string path) => SoundEngine.Create(path);

        public static EventDescription GetEventDescription(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                // FMOD's RuntimeManager throws EventNotFoundException for any path missing from
                // the loaded banks. This stub instead throws ArgumentException, and only for a
                // null or empty path.
                throw new System.ArgumentException("FMOD event not found: " + path);
            }
            return SoundEngine.Describe(path);
        }

        public static void PlayOneShot(string path, Vector3 position = default)
        {
            var instance = CreateInstance(path);
            instance.set3DAttributes(position.To3DAttributes());
            instance.start();
            instance.release();
        }

        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform)
        {
            Attached[instance] = transform;
            // The attributes are copied once, at attach time. FMOD's RuntimeManager keeps moving
            // an attached instance with its transform every frame.
            instance.set3DAttributes(RuntimeUtils.To3DAttributes(transform));
        }

        public static void DetachInstanceFromGameObject(EventInstance instance)
        {
            Attached.Remove(instance);
        }

        public static bool IsAttached(EventInstance instance) => Attached.ContainsKey(instance);
    }

    public static class RuntimeUtils
    {
        public static VECTOR ToFMODVector(this Vector3 vector) => new VECTOR {x = vector.x, y = vector.y, z = vector.z};

        public static ATTRIBUTES_3D To3DAttributes(this Vector3 position) => new ATTRIBUTES_3D {position = position.ToFMODVector()};

        public static ATTRIBUTES_3D To3DAttributes(Transform transform) => transform.position.To3DAttributes();
    }

    /// <summary>
    /// Plays Event when PlayEvent happens and stops it on StopEvent; parameters set before play are
    /// passed to the instance.
    /// </summary>
    public class StudioEventEmitter : MonoBehaviour
    {
        public string Event = "";
        public EmitterGameEvent PlayEvent = EmitterGameEvent.None;
        public EmitterGameEvent StopEvent = EmitterGameEvent.None;
        public string CollisionTag = "";

        public readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();
        public EventInstance EventInstance;

        public bool IsPlaying() => EventInstance.isValid() && EventInstance.Record.IsPlaying;

        public void Play()
        {
            if (string.IsNullOrEmpty(Event))
            {
                return;
            }
            if (!EventInstance.isValid())
            {
                EventInstance = RuntimeManager.CreateInstance(Event);
                RuntimeManager.AttachInstanceToGameObject(EventInstance, transform);
            }
            foreach (var parameter in Parameters)
            {
                EventInstance.setParameterValue(parameter.Key, parameter.Value);
            }
            EventInstance.start();
        }

        public void Stop()
        {
            EventInstance.stop(STOP_MODE.ALLOWFADEOUT);
            EventInstance.release();
        }

        public void SetParameter(string name, float value)
        {
            Parameters[name] = value;
            EventInstance.setParameterValue(name, value);
        }

        protected void HandleGameEvent(EmitterGameEvent gameEvent)
        {
            if (PlayEvent == gameEvent)
            {
                Play();
            }
            if (StopEvent == gameEvent)
            {
                Stop();
            }
        }

        /// <summary>
        /// Only these four object events reach HandleGameEvent. Unlike the FMOD emitter, trigger
        /// and collision events never fire in this stub, so CollisionTag has no effect.
        /// </summary>
        private void Start() => HandleGameEvent(EmitterGameEvent.ObjectStart);
        private void OnEnable() => HandleGameEvent(EmitterGameEvent.ObjectEnable);
        private void OnDisable() => HandleGameEvent(EmitterGameEvent.ObjectDisable);
        private void OnDestroy() => HandleGameEvent(EmitterGameEvent.ObjectDestroy);
    }
}
