using System;

namespace Terminus.Core.UnitySerialization
{
	/// <summary>
	/// Element type of ListProxyOperationEffectProxy; nothing stores one yet.
	/// </summary>
	[Serializable]
	public sealed class OperationEffectProxy
	{
		public bool NotNull;
	}
}
