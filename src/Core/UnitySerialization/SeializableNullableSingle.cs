/*
 * Float with a HasValue flag, built on SeializableNullable, with implicit conversions to and from
 * float and float?. A null object, or one without a value, reads as 0 through the float operator
 * and as an empty float? through the other.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
/// <summary>
/// Серилизуемый Nullable Float
/// </summary>
[Serializable]
public class SeializableNullableSingle : SeializableNullable<Single>
{
	public SeializableNullableSingle() : base()
	{
	}

	public SeializableNullableSingle(Nullable<Single> value) : base(value)
	{
	}

	public SeializableNullableSingle(Single value) : base(value)
	{
		HasValue = true;
		Value = value;
	}

	public static implicit operator Single(SeializableNullableSingle proxy)
	{
		if (proxy == null || !proxy.HasValue)
		{
			// The int literal 0 widens to 0f, so an absent value and an explicit 0f look the same
			// here.
			return 0;
		}

		return proxy.Value;
	}

	public static implicit operator Nullable<Single>(SeializableNullableSingle proxy)
	{
		if (proxy == null || !proxy.HasValue)
		{
			return new Nullable<Single>();
		}

		return new Nullable<Single>(proxy.Value);
	}

	public static implicit operator SeializableNullableSingle(Single value)
	{
		return new SeializableNullableSingle(value);
	}

	public static implicit operator SeializableNullableSingle(Nullable<Single> value)
	{
		return new SeializableNullableSingle(value);
	}  
}
}
