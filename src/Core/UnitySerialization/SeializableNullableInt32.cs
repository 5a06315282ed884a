/*
 * Int32 with a HasValue flag, built on SeializableNullable and convertible implicitly to and from
 * int and int?. Reading it as int folds absence into 0, while reading it as int? keeps absence.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
/// <summary>
/// Серилизуемый Nullable Int32
/// </summary>
[Serializable]
public class SeializableNullableInt32 : SeializableNullable<Int32>
{
	public SeializableNullableInt32() : base()
	{
	}

	public SeializableNullableInt32(Nullable<Int32> value) : base(value)
	{
	}

	public SeializableNullableInt32(Int32 value) : base(value)
	{
		// These are set after the base constructor, so a proxy made from an int always has
		// HasValue true and Value equal to that int.
		HasValue = true;
		Value = value;
	}

	public static implicit operator Int32(SeializableNullableInt32 proxy)
	{
		if (proxy == null || !proxy.HasValue)
		{
			return 0;
		}

		return proxy.Value;
	}

	public static implicit operator Nullable<Int32>(SeializableNullableInt32 proxy)
	{
		if (proxy == null || !proxy.HasValue)
		{
			return new Nullable<Int32>();
		}

		return new Nullable<Int32>(proxy.Value);
	}

	public static implicit operator SeializableNullableInt32(Int32 value)
	{
		return new SeializableNullableInt32(value);
	}

	public static implicit operator SeializableNullableInt32(Nullable<Int32> value)
	{
		return new SeializableNullableInt32(value);
	}  
}
}
