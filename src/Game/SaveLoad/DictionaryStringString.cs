using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// A string map that JsonUtility reads and writes as its two lists: {"keys":[...],"values":[...]}.
	/// </summary>
	[Serializable]
	public sealed class DictionaryStringString : Dictionary<string, string>, ISerializationCallbackReceiver
	{
		[SerializeField]
		private List<string> keys = new List<string>();

		[SerializeField]
		private List<string> values = new List<string>();

		public void OnBeforeSerialize()
		{
			keys = Keys.ToList();
			values = Values.ToList();
		}

		public void OnAfterDeserialize()
		{
			Clear();
			for (var i = 0; i < Math.Min(keys.Count, values.Count); i++)
			{
				this[keys[i]] = values[i];
			}
		}
	}
}
