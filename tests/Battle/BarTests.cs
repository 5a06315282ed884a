/*
 * Checks two UI bars that map a value within a range to a 0 to 1 position, one as a radial fill
 * with a rotating thumb and one as an animator's normalized time, including values set while the
 * bar is inactive.
 */
using Terminus.Core.Helper;
using Terminus.Game.Unity;
using Terminus.Tests.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Terminus.Tests.Battle.Scene;

namespace Terminus.Tests.Battle
{
	public class BarTests
	{
		[Fact]
		public void RadialBarMapsValueThroughItsRangeIntoFillAndThumbAngle()
		{
			EngineHost.Reset();
			var go = Go("radial", null, false);
			var fill = Add<Image>("fill", go.transform);
			var thumb = Add<Image>("thumb", go.transform);
			var bar = go.AddComponent<UIRadialBarWithThumbRotationBehaviour>().Set("_filledImage", fill).Set("_thumbImage", thumb);
			go.SetActive(true);
			Assert.Equal(Image.Type.Filled, fill.type);

			// 12.5 in 10 to 20 gives (12.5 - 10) / 10 = 0.25, a quarter fill and 0.25 * 360 = 90
			// degrees of thumb; 30 lies past the range and clamps to a full fill.
			bar.Range = new Range<float>(10, 20);
			bar.Value = 12.5f;
			Assert.Equal(0.25f, fill.fillAmount, 4);
			Assert.Equal(90f, thumb.transform.rotation.eulerAngles.z, 2);
			bar.Value = 30f;
			Assert.Equal(1f, fill.fillAmount);

			// An inactive bar keeps the value but doesn't draw it.
			go.SetActive(false);
			bar.Value = 15f;
			Assert.Equal((15f, 1f), (bar.Value, fill.fillAmount));
		}

		[Fact]
		public void AnimatorBarFreezesItsStateAndDrivesItsTimeFromTheNormalizedValue()
		{
			EngineHost.Reset();
			var go = Go("bar", null, false);
			var animator = go.AddComponent<Animator>();
			animator.Play("fill", 0, 0f);
			var bar = go.AddComponent<UIAnimatorBarBehaviour>();
			bar.Range = new Range<float>(0, 200);
			bar.Value = 50f;
			go.SetActive(true);
			var state = animator.GetCurrentAnimatorStateInfo(0);
			// The animator is frozen with speed 0 and held in the fill state, its time set to 50 /
			// 200 = 0.25.
			Assert.Equal((0f, true, 0.25f), (animator.speed, state.IsName("fill"), state.normalizedTime));

			bar.Value = 150f;
			Assert.Equal(0.75f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 4);
			go.SetActive(false);
			// Set while inactive, 100 / 200 = 0.5 is applied when the object is active again.
			bar.Value = 100f;
			go.SetActive(true);
			Assert.Equal(0.5f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 4);
		}
	}
}
