/*
 * Attribute carrying a readable name for classes, methods, properties or events. The parameterless
 * constructor passes string.Empty to the named one.
 */
using System;

namespace Terminus.Extensions
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
	public sealed class HumanNameAttribute : Attribute
	{
		public HumanNameAttribute() : this(string.Empty)
		{
		}

		public HumanNameAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
	}
}
