/*
 * Drives a UICardClock built in code. The nested Clock fixture creates the cover animator,
 * resource-bar fill, hand glow, button and three lists of rune indicators, and wires them while
 * the object is inactive. It then activates the object and calls Init for the player's or the
 * opponent's side. The single test walks through rune activation, the counter fill, the cover and
 * arrow animations with their callbacks, the glow pulse, hover and click. It ends by checking that
 * an opponent clock reports no clicks and keeps its glow at 0.
 */
using System.Collections.Generic;
using System.Linq;
using Terminus.Game.Unity;
using Terminus.Tests.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Terminus.Tests.Battle.Scene;

namespace Terminus.Tests.Battle
{
	public class UICardClockTests
	{
		sealed class Clock
		{
			public UICardClock clock;
			public Animator cap;
			public UICardPanelResourceBar bar;
			public Image fill;
			public CanvasGroup glow;
			public Button button;
			/// <summary>
			/// There are three lists, rune, small and lock, each holding indicators for Rune.First
			/// and Rune.Second; Shown reads one rune's indicator from all three.
			/// </summary>
			public List<UICardRuneInfo>[] lists;

			public Clock(bool isPlayer)
			{
				var go = Go("clock", null, false);
				clock = go.AddComponent<UICardClock>();
				cap = Add<Animator>("cap", go.transform);
				fill = Add<Image>("fill", go.transform);
				bar = Add<UICardPanelResourceBar>("bar", go.transform, false).Set("_fill", fill);
				bar.gameObject.SetActive(true);
				lists = new[] { "rune", "small", "lock" }.Select(n => new[] { Rune.First, Rune.Second }
					.Select(r => Add<UICardRuneInfo>(n, go.transform).Set("_rune", r)).ToList()).ToArray();
				clock.Set("_capAnimator", cap).Set("_clockButton", button = Add<Button>("button", go.transform))
					.Set("_fadeTime", 0.2f).Set("_showHidePause", 0.5f)
					.Set("_handGlow", glow = Add<CanvasGroup>("glow", go.transform))
					.Set("_resourceBar", bar).Set("_runes", lists[0]).Set("_smallIndicators", lists[1]).Set("_smallIndicatorsLock", lists[2]);
				// The glow starts at 0, so the later waits for 1 and then 0 measure the clock's
				// own fades.
				glow.alpha = 0f;
				go.SetActive(true);
				clock.Init(isPlayer);
			}

			public bool[] Shown(int rune) => lists.Select(l => l[rune].gameObject.activeSelf).ToArray();
		}

		[Fact]
		public void RunesCounterCoverShiftsGlowAndClicksOnThePlayersSide()
		{
			EngineHost.Reset();
			var c = new Clock(true);
			// An inactive rune shows only its lock indicator. Activating Second turns on its rune
			// and small indicators and hides its lock, leaving First unchanged.
			Assert.Equal(new[] { false, false, true }, c.Shown(0));
			c.clock.ActivateRune(Rune.Second);
			Assert.Equal(new[] { true, true, false }, c.Shown(1));
			Assert.Equal(new[] { false, false, true }, c.Shown(0));
			c.clock.DeActivateRune(Rune.Second);
			Assert.Equal(new[] { false, false, true }, c.Shown(1));

			c.clock.SetupCounterText(3, 4);
			EngineHost.RunFrames(30);
			// A counter of 3 of 4 gives a fill of 3/4 = 0.75.
			Assert.Equal(0.75f, c.fill.fillAmount, 3);
			// Zero fills the bar up, then empties it.
			c.clock.SetupCounterText(0, 4);
			// RunUntil reports whether the condition held within the frame limit, so the fill has
			// to reach exactly 1 and later exactly 0.
			Assert.True(EngineHost.RunUntil(() => c.fill.fillAmount == 1f, 60));
			Assert.True(EngineHost.RunUntil(() => c.fill.fillAmount == 0f, 60));

			var done = new List<string>();
			c.clock.VisualizeOpenCover(() => done.Add("open"));
			EngineHost.RunFrames(2);
			Assert.True(c.cap.GetCurrentAnimatorStateInfo(0).IsName("Open"));
			// Opening a cover that is already open runs the callback at once, before any frame
			// runs.
			c.clock.VisualizeOpenCover(() => done.Add("open again"));
			Assert.Equal(new[] { "open", "open again" }, done);
			c.clock.VisualizeCloseCover(() => done.Add("close"));
			EngineHost.RunFrames(2);
			Assert.True(c.cap.GetCurrentAnimatorStateInfo(0).IsName("Close"));
			c.clock.ShowBackToFuture(() => done.Add("left"));
			EngineHost.RunFrames(2);
			Assert.True(c.clock.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("clock_left"));
			c.clock.ShowForwardToFuture(() => done.Add("right"));
			EngineHost.RunFrames(2);
			Assert.True(c.clock.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("clock_right"));
			Assert.Equal(new[] { "open", "open again", "close", "left", "right" }, done);

			c.clock.PlayShowHideGlow();
			Assert.True(EngineHost.RunUntil(() => c.glow.alpha == 1f, 30));
			Assert.True(EngineHost.RunUntil(() => c.glow.alpha == 0f, 60));

			var clicks = 0;
			c.clock.ClockButtonClick += () => clicks++;
			c.button.Click();
			c.clock.OnPointerEnter(Pointer);
			EngineHost.RunFrames(20);
			// On the player's side the click reached the handler once and hovering raised the glow
			// to 1.
			Assert.Equal((1, 1f), (clicks, c.glow.alpha));

			// The opponent's clock neither clicks nor glows.
			var op = new Clock(false);
			var opClicks = 0;
			op.clock.ClockButtonClick += () => opClicks++;
			op.button.Click();
			op.clock.OnPointerEnter(Pointer);
			EngineHost.RunFrames(20);
			Assert.Equal((0, 0f), (opClicks, op.glow.alpha));
		}
	}
}
