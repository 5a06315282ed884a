using System;

namespace Terminus.UnitySerialization
{
	/// <summary>
	/// A nullable value the engine's serializer can store.
	/// </summary>
	[Serializable]
	public class SeializableNullable<T> where T : struct
	{
		public bool HasValue;
		public T Value;

		public SeializableNullable()
		{
		}

		public SeializableNullable(T? value)
		{
			HasValue = value.HasValue;
			Value = value.GetValueOrDefault();
		}
	}
}
