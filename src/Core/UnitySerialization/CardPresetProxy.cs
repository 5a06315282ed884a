/*
 * Mirrors CardPreset as a flat Unity-serializable record and converts between the two through
 * implicit operators, so either type can be assigned to the other. The NotNull flag carries
 * nullness across serialization: the conversion from CardPreset sets it, and a proxy whose flag is
 * still the default false converts back to null. The four string lists are stored as
 * ListProxyString and go through SerializationUtility.ConvertArray with an identity element
 * mapping.
 */
using System;
using Terminus.Core;
using Terminus.Core.Configs;
using Terminus.Core.UnitySerialization;
using Terminus.UnitySerialization;
using UnityEngine;

namespace Terminus.Core.UnitySerialization
{
	[System.Serializable]
	public sealed class CardPresetProxy
	{
		/// <summary>
		/// Defaults to false, so a proxy the serializer built without data counts as null in
		/// IsNull.
		/// </summary>
		public bool NotNull;
		public CardPresetType Type;
		public bool IsHero;
		public bool IsInternal;
		public string TechName;
		public string Visual;
		public UpgradeProxy Upgrade;
		public AbilityProxy Ability_v;
		public AnimationCommandProxy Effect_v;
		public string Ability;
		public string AbilityHeal;
		public ListProxyString Awaken;
		public Terminus.Core.Configs.Rarity Rarity;
		public ListProxyString RequireUnitTag;
		public ListProxyString Tags;
		public ListProxyString AiTargetTags;
		public CardPresetCategory Category;
		public int Duration;
		
		/// <summary>
		/// Treats both a missing reference and a present proxy whose NotNull is false as null.
		/// </summary>
		public static bool IsNull(CardPresetProxy proxy)
		{
			if (proxy == null)
			{
				return true;
			}
			return !proxy.NotNull;
		}
		
		/// <summary>
		/// Builds a new CardPreset from the fields; the four tag lists pass through ConvertArray,
		/// and every other field is assigned as it stands.
		/// </summary>
		public static implicit operator CardPreset(CardPresetProxy proxy)
		{
			if (IsNull(proxy))
			{
				return null;
			}
			return new CardPreset
			{
				Type = proxy.Type,
				IsHero = proxy.IsHero,
				IsInternal = proxy.IsInternal,
				TechName = proxy.TechName,
				Visual = proxy.Visual,
				Upgrade = proxy.Upgrade,
				Ability_v = proxy.Ability_v,
				Effect_v = proxy.Effect_v,
				Ability = proxy.Ability,
				AbilityHeal = proxy.AbilityHeal,
				Awaken = SerializationUtility.ConvertArray(proxy.Awaken, a => a),
				Rarity = proxy.Rarity,
				RequireUnitTag = SerializationUtility.ConvertArray(proxy.RequireUnitTag, a => a),
				Tags = SerializationUtility.ConvertArray(proxy.Tags, a => a),
				AiTargetTags = SerializationUtility.ConvertArray(proxy.AiTargetTags, a => a),
				Category = proxy.Category,
				Duration = proxy.Duration
			};
		}

		public static implicit operator CardPresetProxy(CardPreset origin)
		{
			// Static object.Equals gives a null test that does not depend on any equality overload
			// CardPreset may define.
			if (Equals(origin, null))
			{
				return null;
			}
			return new CardPresetProxy
			{
				NotNull = true,
				Type = origin.Type,
				IsHero = origin.IsHero,
				IsInternal = origin.IsInternal,
				TechName = origin.TechName,
				Visual = origin.Visual,
				Upgrade = origin.Upgrade,
				Ability_v = origin.Ability_v,
				Effect_v = origin.Effect_v,
				Ability = origin.Ability,
				AbilityHeal = origin.AbilityHeal,
				Awaken = SerializationUtility.ConvertArray(origin.Awaken, a => a),
				Rarity = origin.Rarity,
				RequireUnitTag = SerializationUtility.ConvertArray(origin.RequireUnitTag, a => a),
				Tags = SerializationUtility.ConvertArray(origin.Tags, a => a),
				AiTargetTags = SerializationUtility.ConvertArray(origin.AiTargetTags, a => a),
				Category = origin.Category,
				Duration = origin.Duration
			};
		}
	}
}
