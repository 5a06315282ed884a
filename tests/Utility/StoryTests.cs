/*
 * Checks assorted story-screen behaviours. These are a sampler that turns Bézier curves into a
 * world-space curve measured by distance, fade effects on CanvasGroups, an arrow selector with
 * marker buttons, a tutorial choice inside a modal host, and a camera screenshot writer. Private
 * serialized fields are filled through Scene.Set, as a scene file would fill them.
 */
using System.Collections;
using System.IO;
using Terminus.Assets.Scripts.Extensions;
using Terminus.Story.BattleResults;
using Terminus.Story.TravelMap;
using Terminus.Story.Tutorials;
using Terminus.Story.UI;
using Terminus.UI.ModalWindows;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Terminus.Tests.Utility
{
	public class StoryTests
	{
		/// <summary>
		/// An empty behaviour whose only job is to host StartCoroutine for a coroutine the tested
		/// component exposes.
		/// </summary>
		private sealed class Runner : MonoBehaviour
		{
		}

		[Fact]
		public void SamplerTurnsItsCurvesIntoACurveMeasuredByDistance()
		{
			EngineHost.Reset();
			var sampler = Scene.Add<BezierCurvesSamplerBehaviour>("path");
			sampler.transform.position = new Vector3(10, 0, 0);
			sampler.SamplesPerCurve = 4;
			sampler.Curves = new[]
			{
				new CubicBezier {P1 = Vector3.zero, P2 = new Vector3(1, 0, 0), P3 = new Vector3(2, 0, 0), P4 = new Vector3(3, 0, 0)},
			};

			var curve = sampler.GetCurve();
			// The one curve's control points are spread evenly from 0 to 3, so its length is 3.
			// Results are in world space, offset by the object's x of 10; Evaluate takes a
			// distance, and distances past the end clamp to 13.
			Assert.Equal(3f, curve.Length, 4);
			Assert.Equal(10f, curve.Start.x, 4);
			Assert.Equal(11f, curve.Evaluate(1f).x, 4);
			Assert.Equal(13f, curve.Evaluate(99f).x, 4);
			Assert.Equal(new Vector3(11.5f, 0, 0), curve.EvaluateClosest(new Vector3(11.6f, 5, 0)));

			sampler.Flip = true;
			sampler.SampleCurves();
			// With Flip set and the curves sampled again, the curve starts at the far end, 13.
			Assert.Equal(13f, sampler.GetCurve().Start.x, 4);
		}

		[Fact]
		public void BattleResultsFadeTheirCanvasGroupIn()
		{
			EngineHost.Reset();
			var go = new GameObject("stars");
			go.SetActive(false);
			var group = go.AddComponent<CanvasGroup>();
			go.AddComponent<UIFadeOutOnEnableBehaviour>().AppearTime = 0.5f;
			go.SetActive(true);
			// Enabling sets alpha to 0 at once; it then rises over AppearTime to exactly 1.
			Assert.Equal(0f, group.alpha);
			EngineHost.RunFrames(15);
			Assert.InRange(group.alpha, 0.2f, 0.8f);
			EngineHost.RunFrames(20);
			Assert.Equal(1f, group.alpha);

			var shake = Scene.Add<UIShakeAndFadeOutBehaviour>("title").Set("_appearTime", 0.5f);
			var appear = shake.GetComponent<CanvasGroup>();
			// The shake behaviour brings its own CanvasGroup, already at alpha 0.
			Assert.Equal(0f, appear.alpha);
			var done = false;
			shake.gameObject.AddComponent<Runner>().StartCoroutine(Then(shake.AnimateAppear(), () => done = true));
			EngineHost.RunFrames(15);
			Assert.False(done);
			Assert.True(EngineHost.RunUntil(() => done, 30));
			Assert.Equal(1f, appear.alpha);
		}

		/// <summary>
		/// The engine runs a yielded IEnumerator to its end before resuming, so then fires only
		/// after the wrapped coroutine has finished.
		/// </summary>
		private static IEnumerator Then(IEnumerator first, System.Action then)
		{
			yield return first;
			then();
		}

		[Fact]
		public void ArrowsSelectorShowsMarkersDisablesArrowsAtTheBoundsAndReportsChanges()
		{
			EngineHost.Reset();
			var root = new GameObject("selector");
			root.SetActive(false);
			var markers = new GameObject("markers").transform;
			var marker = Scene.Add<Button>("marker", markers);
			marker.image = marker.gameObject.AddComponent<Image>();
			var filled = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
			marker.spriteState = new SpriteState {disabledSprite = filled};
			marker.gameObject.SetActive(false);
			var separator = Scene.Add<Transform>("separator", markers);
			separator.gameObject.SetActive(false);
			Scene.Add<Transform>("end", markers);
			var prev = Scene.Add<Button>("prev");
			var next = Scene.Add<Button>("next");
			// The marker and separator are inactive templates, and they reach the selector through
			// its private fields before it enables.
			var selector = root.AddComponent<UIArrowsSelectorBehaviour>()
				.Set("_markerButton", marker).Set("_markerSeparator", separator).Set("_prevButton", prev).Set("_nextButton", next);
			selector.Set("_fillMode", true);
			root.SetActive(true);
			var changes = 0;
			selector.ValueChanged += () => changes++;
			selector.MinValue = 1;
			selector.MaxValue = 3;

			selector.Value = 2;
			Assert.Equal(1, changes);
			Assert.Equal(3 + 3 + 3, markers.childCount);
			Assert.True(prev.interactable && next.interactable);

			next.onClick.Invoke();
			Assert.Equal((3, 2), (selector.Value, changes));
			Assert.False(next.interactable);
			// GetComponentsInChildren skips inactive objects by default, so the template is left
			// out and only the three live markers count.
			var buttons = markers.GetComponentsInChildren<Button>();
			Assert.Equal(3, buttons.Length);
			// At value 3 in fill mode, all three markers show the template's disabled sprite, and
			// the current one cannot be clicked.
			Assert.All(buttons, b => Assert.Same(filled, b.image.sprite));
			Assert.False(buttons[2].interactable);

			buttons[0].onClick.Invoke();
			selector.Value = 1;
			// Of the marker click and the assignment to 1, only one counts as a change. At the
			// minimum, prev is disabled and the second marker has no sprite.
			Assert.Equal((1, 3), (selector.Value, changes));
			Assert.False(prev.interactable);
			Assert.Null(buttons[1].image.sprite);
		}

		[Fact]
		public void ImportantChoiceAcceptsThroughItsHost()
		{
			EngineHost.Reset();
			var host = Scene.Add<ModalWindowHostBehaviour>("modal");
			var close = Scene.Add<Button>("close");
			var content = Scene.Add<ImportantChoiceTutorialContentBehaviour>("choice").Set("_closeButton", close);
			content.gameObject.SetActive(false);
			bool? accepted = null;
			host.Closed += a => accepted = a;

			host.Open(content);
			// Opening the same content twice is tolerated. The close button ends it as accepted
			// and deactivates both content and host.
			host.Open(content);
			Assert.True(content.gameObject.activeSelf);
			close.onClick.Invoke();
			Assert.True(accepted);
			Assert.False(content.gameObject.activeSelf);
			Assert.False(host.gameObject.activeSelf);
		}

		[Fact]
		public void CameraCaptureWritesAPng()
		{
			EngineHost.Reset();
			var path = Path.Combine(Path.GetTempPath(), "capture-" + System.Guid.NewGuid() + ".png");
			var capture = Scene.Add<Camera>("camera").gameObject.AddComponent<CameraCapture>();
			capture.FilePath = path;
			capture.ScreenSize = new Vector2(8.4f, 4.6f);
			try
			{
				capture.Call("CaptureScreenshot");
				var png = File.ReadAllBytes(path);
				// Only the first four bytes are compared, the start of the PNG file signature. The
				// file sits in the temp folder under a fresh name and is removed even when the
				// test fails.
				Assert.Equal(new byte[] {0x89, (byte) 'P', (byte) 'N', (byte) 'G'}, png[..4]);
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
