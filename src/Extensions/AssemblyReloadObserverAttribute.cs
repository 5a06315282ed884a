/*
 * Attribute for classes or structs that carries a method name as a string.
 */
using System;

namespace Terminus.Extensions
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public sealed class AssemblyReloadObserverAttribute : Attribute
	{
		public string MethodName { get; set; }
	}
}
