/*
 * Unity property attribute holding a scale factor, fixed at construction and exposed read-only
 * through Scale.
 */
using UnityEngine;

namespace Terminus.Extensions
{
	public sealed class ShowAsScaledValueAttribute : PropertyAttribute
	{
		private readonly double _scale;

		public ShowAsScaledValueAttribute(double scale)
		{
			_scale = scale;
		}
    
		public double Scale => _scale;
	}
}
