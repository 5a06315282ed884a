/*
 * Deserializes JSON text into T with one shared Newtonsoft serializer using default settings. Any
 * failure is logged to the Unity console and then rethrown with its original stack trace.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Terminus.Utility
{
    public static class JsonUtility
    {
        private static readonly JsonSerializer JSON = new JsonSerializer();

        public static T Parse<T>(string jsonText)
        {
            using (var reader = new StringReader(jsonText))
            using (var jsonTextReader = new JsonTextReader(reader))
                try
                {
                    return JSON.Deserialize<T>(jsonTextReader);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    throw;
                }
        }
    }
}
