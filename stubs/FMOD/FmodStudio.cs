// Stand-in for the FMOD Studio 1.x C# wrapper (namespace FMOD.Studio): event descriptions and instances kept by a plain sound engine that records what is played and set.
using System.Collections.Generic;
using System.Linq;

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE,
    }

    /// <summary>
    /// What the stand-in knows of one event instance.
    /// </summary>
    public sealed class EventInstanceRecord
    {
        public string Path;
        public bool IsPlaying;
        public bool IsReleased;
        public int StartCount;
        public STOP_MODE? LastStopMode;
        public ATTRIBUTES_3D Attributes;
        public readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();
    }

    /// <summary>
    /// The stand-in's sound engine: every instance created, in order. Events3D names the events that
    /// the banks would mark as 3D.
    /// </summary>
    public static class SoundEngine
    {
        public static readonly List<EventInstanceRecord> Instances = new List<EventInstanceRecord>();
        public static readonly HashSet<string> Events3D = new HashSet<string>();

        public static IEnumerable<EventInstanceRecord> Playing(string path) =>
            Instances.Where(i => i.Path == path && i.IsPlaying);

        public static void Reset()
        {
            Instances.Clear();
            Events3D.Clear();
        }

        internal static EventInstanceRecord Get(int handle) =>
            handle > 0 && handle <= Instances.Count ? Instances[handle - 1] : null;

        internal static EventDescription Describe(string path) => new EventDescription(path);

        internal static EventInstance Create(string path)
        {
            Instances.Add(new EventInstanceRecord {Path = path});
            return new EventInstance(Instances.Count);
        }
    }

    public struct EventInstance
    {
        private readonly int _handle;

        internal EventInstance(int handle)
        {
            _handle = handle;
        }

        /// <summary>
        /// The record of this instance; null for an invalid handle.
        /// </summary>
        public EventInstanceRecord Record => isValid() ? SoundEngine.Get(_handle) : null;

        // A released instance is gone once it has stopped.
        public bool isValid()
        {
            var record = SoundEngine.Get(_handle);
            return record != null && !(record.IsReleased && !record.IsPlaying);
        }

        public RESULT start() => With(r =>
        {
            r.IsPlaying = true;
            r.StartCount++;
        });

        /// <summary>
        /// Both stop modes stop at once here, whereas FMOD lets ALLOWFADEOUT play its fade before
        /// the instance stops.
        /// </summary>
        public RESULT stop(STOP_MODE mode) => With(r =>
        {
            r.IsPlaying = false;
            r.LastStopMode = mode;
        });

        public RESULT release() => With(r => r.IsReleased = true);

        /// <summary>
        /// Any name is accepted and stored, while FMOD returns ERR_EVENT_NOTFOUND for a parameter
        /// the event does not have.
        /// </summary>
        public RESULT setParameterValue(string name, float value) => With(r => r.Parameters[name] = value);

        public RESULT set3DAttributes(ATTRIBUTES_3D attributes) => With(r => r.Attributes = attributes);

        public RESULT get3DAttributes(out ATTRIBUTES_3D attributes)
        {
            var record = Record;
            attributes = record?.Attributes ?? default;
            return record != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT getDescription(out EventDescription description)
        {
            var record = Record;
            description = new EventDescription(record?.Path);
            return record != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        private RESULT With(System.Action<EventInstanceRecord> action)
        {
            var record = Record;
            if (record == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            action(record);
            return RESULT.OK;
        }
    }

    public struct EventDescription
    {
        private readonly string _path;

        internal EventDescription(string path)
        {
            _path = path;
        }

        public bool isValid() => _path != null;

        public RESULT getPath(out string path)
        {
            path = _path;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT is3D(out bool is3D)
        {
            is3D = _path != null && SoundEngine.Events3D.Contains(_path);
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT getInstanceList(out EventInstance[] instances)
        {
            var path = _path;
            instances = isValid()
                ? Enumerable.Range(1, SoundEngine.Instances.Count).Select(h => new EventInstance(h))
                    .Where(i => i.isValid() && i.Record.Path == path).ToArray()
                : null;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
    }
}
