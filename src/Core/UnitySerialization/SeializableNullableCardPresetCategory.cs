/*
 * Wraps an optional CardPresetCategory in a serializable class and converts it implicitly to and
 * from the plain and nullable enum. Read as a plain category, a null proxy or one without a value
 * becomes gray; read as nullable, both become null.
 */
namespace Terminus.Core.UnitySerialization
{
    using System;

    [Serializable]
    public class SeializableNullableCardPresetCategory : Terminus.UnitySerialization.SeializableNullable<CardPresetCategory>
    {
        public SeializableNullableCardPresetCategory() : base() { }
        public SeializableNullableCardPresetCategory(CardPresetCategory? value) : base(value) { }
        /// <summary>
        /// Sets HasValue and Value again after the base constructor, so the wrapped value is
        /// present whatever the base does with it.
        /// </summary>
        public SeializableNullableCardPresetCategory(CardPresetCategory value) : base(value) { HasValue = true; Value = value; }

        public static implicit operator CardPresetCategory (SeializableNullableCardPresetCategory proxy)
        {
            if (proxy == null || !proxy.HasValue)
            {
                return CardPresetCategory.gray;
            }

            return proxy.Value;
        }

        public static implicit operator CardPresetCategory? (SeializableNullableCardPresetCategory proxy)
        {
            if (proxy == null || !proxy.HasValue)
            {
                return null;
            }

            return proxy.Value;
        }

        public static implicit operator SeializableNullableCardPresetCategory (CardPresetCategory value)
        {
            return new SeializableNullableCardPresetCategory(value);
        }

        public static implicit operator SeializableNullableCardPresetCategory (CardPresetCategory? value)
        {
            return new SeializableNullableCardPresetCategory(value);
        }
    }
}
