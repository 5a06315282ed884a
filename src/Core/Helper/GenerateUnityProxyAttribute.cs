/*
 * Marker attribute with no members, allowed on classes and structs.
 */
using System;

namespace Terminus.Core.Helper
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class GenerateUnityProxyAttribute : Attribute
    {
    }
}
