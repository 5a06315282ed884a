/*
 * Unity property attribute carrying minimum and maximum step values. Without arguments, the steps
 * are 0.1 and 1.
 */
using UnityEngine;

namespace Terminus.Extensions
{
	public sealed class ShowAsNumericRangeAttribute : PropertyAttribute
	{
		public readonly float MinStep;
		public readonly float MaxStep;

		public ShowAsNumericRangeAttribute() : this(0.1f, 1)
		{
		}

		public ShowAsNumericRangeAttribute(float minStep, float maxStep)
		{
			MinStep = minStep;
			MaxStep = maxStep;
		}
	}
}
