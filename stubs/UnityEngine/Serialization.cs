// Stand-in for the Unity engine (part serialization): the engine's field rules, JsonUtility and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's serialization rules with reflection. SerializedFields picks the fields
	/// to handle and caches them per type. JsonUtility runs Json.NET with a resolver built on that
	/// field list, and Instantiate's Cloner uses the same list. The Cloner first builds the object
	/// tree with its components and then copies fields. References into the copied tree point to
	/// the copies.
	/// </summary>
	public interface ISerializationCallbackReceiver { void OnBeforeSerialize(); void OnAfterDeserialize(); }

	internal static class SerializedFields
	{
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly engine = typeof(Object).Assembly;

		// Unity serializes public or [SerializeField] instance fields that are not [NonSerialized], readonly or const,
		// of primitive, enum, string, engine structs, Object references, [Serializable] types, or arrays/lists of them.
		// The stand-in's own components keep their state in plain fields, which are all copied.
		internal static FieldInfo[] Of(Type type)
		{
			if (cache.TryGetValue(type, out var result)) return result;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly && f.DeclaringType.Assembly != engine) continue;
					if (f.DeclaringType.Assembly == engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
						list.Add(f);
				}
			return cache[type] = list.ToArray();
		}

		internal static bool IsSerializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
			return IsElement(t);
		}
		static bool IsElement(Type t) =>
			t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == engine && t.IsValueType
			|| t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t)
			   && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>)) && !typeof(IDictionary).IsAssignableFrom(t) && !t.IsAbstract;
	}

	public static class JsonUtility
	{
		sealed class Resolver : DefaultContractResolver
		{
			// Every serializable class is written field by field, whatever collection interface it has (as the engine does).
			protected override JsonContract CreateContract(Type objectType)
			{
				var contract = objectType.IsArray || objectType.IsPrimitive || objectType == typeof(string) || objectType.IsEnum
					|| objectType.IsGenericType && (objectType.GetGenericTypeDefinition() == typeof(List<>) || objectType.GetGenericTypeDefinition() == typeof(Nullable<>))
					? base.CreateContract(objectType) : CreateObjectContract(objectType);
				if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
				{
					contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
					contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
				}
				return contract;
			}

			/// <summary>
			/// Fields that hold engine objects are left out of the JSON, whereas Unity's
			/// JsonUtility writes them as instance ids.
			/// </summary>
			protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
				SerializedFields.Of(objectType).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				var f = (FieldInfo)member;
				p.ValueProvider = new DefaultFilling(f);
				return p;
			}
		}

		// Unity writes an empty string, an empty list or a default instance where a field holds null.
		sealed class DefaultFilling : IValueProvider
		{
			readonly FieldInfo field;
			public DefaultFilling(FieldInfo field) { this.field = field; }
			public void SetValue(object target, object value) => field.SetValue(target, value);
			public object GetValue(object target)
			{
				var v = field.GetValue(target);
				if (v != null) return v;
				var t = field.FieldType;
				if (t == typeof(string)) return "";
				if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
				return Activator.CreateInstance(t, true);
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new Resolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		};

		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint) =>
			obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			return JsonConvert.DeserializeObject(json, type, settings);
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
	}

	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = (original as GameObject) ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = original.CloneShallow();
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			var clone = CreateObjects(srcGo, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c) CopyFields(c, pair.Value, map);
			clone.name = srcGo.name + "(Clone)";
			if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
			if (clone.activeInHierarchy) Engine.HierarchyActivityChanged(clone, true);
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CreateObjects(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false);
			map[src] = go;
			foreach (var c in src.components)
			{
				if (c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			go.tag = src.tag;
			if (!src.activeSelf) go.SetActive(false);
			foreach (Transform child in src.transform)
			{
				var childGo = CreateObjects(child.gameObject, map);
				childGo.transform.SetParent(go.transform, false);
			}
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			(from as ISerializationCallbackReceiver)?.OnBeforeSerialize();
			foreach (var f in SerializedFields.Of(from.GetType()))
				f.SetValue(to, CloneValue(f.GetValue(from), f.FieldType, map));
			(to as ISerializationCallbackReceiver)?.OnAfterDeserialize();
		}

		static object CloneValue(object v, Type declared, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
			if (v is Array a)
			{
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CloneValue(a.GetValue(i), t.GetElementType(), map), i);
				return r;
			}
			if (v is IDictionary d && t.IsGenericType)
			{
				var r = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d) r[e.Key] = e.Value;
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) r.Add(CloneValue(e, t.GetGenericArguments()[0], map));
				return r;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly && t.IsValueType) return v;
			var copy = t.IsValueType ? System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(v) : Activator.CreateInstance(t, true);
			CopyFields(v, copy, map);
			return copy;
		}
	}
}
