using System.Collections.Generic;
using System.Linq;
using Terminus.Core.Effects;

namespace Terminus.Core
{
	/// <summary>
	/// An ability as the config describes it (id, type, hp cost, effects with their params) and,
	/// once cloned for a unit, the level of the card it came from.
	/// </summary>
	public class Ability
	{
		public string Id;
		public string Type;
		public int Costhp;
		public List<AbilityEffect> Effects = new List<AbilityEffect>();

		public int CardLevel;
		public bool hiddenUnitInfo;
		public bool isAwaken;

		/// <summary>
		/// A deep copy: upgrading the clone's params leaves this one untouched.
		/// </summary>
		public Ability Clone()
		{
			var clone = (Ability)MemberwiseClone();
			clone.Effects = Effects.Select(e => e.Clone()).ToList();
			return clone;
		}
	}

	/// <summary>
	/// One effect of an ability: the OperationEffectFactory name, its log tag and params.
	/// </summary>
	public class AbilityEffect
	{
		public string Name;
		public string Tag;
		public Dictionary<string, string> Params = new Dictionary<string, string>();

		OperationEffectParams _param;

		public OperationEffectParams param => _param ?? (_param = new OperationEffectParams(Params ?? new Dictionary<string, string>()));

		public AbilityEffect Clone()
		{
			var clone = (AbilityEffect)MemberwiseClone();
			clone._param = _param?.Clone();
			return clone;
		}
	}
}
