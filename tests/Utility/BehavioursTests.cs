/*
 * Drives Unity behaviours frame by frame through EngineHost: a local spinner, a scrolling sprite
 * material, a local offset, a long-press trigger and a behaviour that follows the active scene.
 * Each test starts with EngineHost.Reset and builds its objects with Scene.Add. It then advances
 * time with RunFrame or RunFrames and checks transforms, material values, enabled flags or
 * callback counts.
 */
using System.Collections.Generic;
using Terminus.Extensions;
using Terminus.Story;
using Terminus.Story.Helpers;
using Terminus.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Scenes = UnityEngine.SceneManagement.SceneManager;

namespace Terminus.Tests.Utility
{
	public class BehavioursTests
	{
		[Fact]
		public void LocalRotationSpinsOnTheChosenAxes()
		{
			EngineHost.Reset();
			var spinner = Scene.Add<LocalRotationBehaviour>("gear");
			spinner.AnglesPerSecond = 60f;
			spinner.Scale = new Vector3(0, 0, 1);
			// The first frame runs before the baseline is read, so the 30 frames that follow are
			// the only ones measured.
			EngineHost.RunFrame();
			var before = spinner.transform.localRotation.eulerAngles;
			EngineHost.RunFrames(30);
			var after = spinner.transform.localRotation.eulerAngles;
			Assert.Equal(0f, after.x, 2);
			// 30 frames giving 30 degrees at 60 degrees a second puts each frame at 1/60 s; adding
			// 360 before the modulo handles a wrap past 0.
			Assert.Equal(30f, (after.z - before.z + 360f) % 360f, 1);

			// a spin on X passes 90 degrees
			spinner.AnglesPerSecond = 180f;
			spinner.Scale = new Vector3(1, 0, 0);
			var turned = spinner.transform.localRotation;
			EngineHost.RunFrames(60);
			// 60 frames at 180 degrees a second make a half turn on X, compared as quaternions
			// because euler angles past 90 come back in another form.
			Assert.True(spinner.transform.localRotation == turned * Quaternion.Euler(180f, 0, 0));
		}

		[Fact]
		public void SpriteOffsetScrollsAClonedMaterialAndLocalOffsetKeepsZ()
		{
			EngineHost.Reset();
			var renderer = Scene.Add<SpriteRenderer>("background");
			var shared = new Material(Shader.Find("Sprites/Scroll"));
			renderer.sharedMaterial = shared;
			var scroll = renderer.gameObject.AddComponent<SpriteOffsetBehaviour>();
			scroll.OffsetScale = new Vector2(2f, 1f);
			scroll.OffsetSpeed = 0.75f;
			EngineHost.RunFrames(120);
			// 120 frames at 1/60 s and speed 0.75 add up to 1.5.
			Assert.Equal(1.5f, scroll.OffsetAmount, 3);
			// The values are read from the renderer's own material, which is a different instance
			// from the shared one assigned above.
			Assert.NotSame(shared, renderer.material);
			Assert.Equal(-1f, renderer.material.GetFloat(SpriteOffsetBehaviour.PropertyNameX), 3);
			Assert.Equal(-0.5f, renderer.material.GetFloat(SpriteOffsetBehaviour.PropertyNameY), 3);
			scroll.OffsetSpeed = 0f;
			scroll.OffsetAmount = -2.7f;
			EngineHost.RunFrame();
			Assert.Equal(0.7f, renderer.material.GetFloat(SpriteOffsetBehaviour.PropertyNameY), 3);

			var offset = Scene.Add<LocalOffsetBehavior>("label");
			offset.transform.localPosition = new Vector3(9, 9, 5);
			offset.Offset = new Vector2(1, 2);
			EngineHost.RunFrame();
			// The offset replaces x and y only, keeping z at 5.
			Assert.Equal(new Vector3(1, 2, 5), offset.transform.localPosition);
		}

		[Fact]
		public void LongPressFiresOncePastTheTimeAndADragCancels()
		{
			EngineHost.Reset();
			var fired = 0;
			var trigger = Scene.Add<Transform>("card").OnLongPress(() => fired++, 0.5f);
			var data = new PointerEventData(null);

			((IPointerDownHandler) trigger).OnPointerDown(data);
			// 20 frames are a third of a second, short of 0.5, so nothing fires yet; the next 20
			// pass the limit.
			EngineHost.RunFrames(20);
			Assert.Equal(0, fired);
			EngineHost.RunFrames(20);
			((IPointerUpHandler) trigger).OnPointerUp(data);
			Assert.Equal(1, fired);

			((IPointerDownHandler) trigger).OnPointerDown(data);
			EngineHost.RunFrames(10);
			((IBeginDragHandler) trigger).OnBeginDrag(data);
			EngineHost.RunFrames(40);
			// A drag begun after 10 frames cancels the press, so 40 more frames add nothing.
			Assert.Equal(1, fired);

			trigger.gameObject.OnLongPress(() => fired += 10, 0f);
			((IPointerDownHandler) trigger).OnPointerDown(data);
			((IPointerUpHandler) trigger).OnPointerUp(data);
			// The events still go to trigger, and the count rises by exactly 10 with a zero time
			// and no frames in between.
			Assert.Equal(11, fired);
		}

		[Fact]
		public void RenderOnlyInActiveSceneTurnsRenderersOffInOtherScenes()
		{
			EngineHost.Reset();
			var first = Scenes.GetActiveScene();
			var renderer = Scene.Add<SpriteRenderer>("prop");
			renderer.gameObject.AddComponent<Animator>();
			var hidden = Scene.Add<SpriteRenderer>("shadow", renderer.transform);
			hidden.enabled = false;
			var behaviour = renderer.gameObject.AddComponent<RenderOnlyInActiveSceneBehaviour>();
			Scenes.LoadScene("second", UnityEngine.SceneManagement.LoadSceneMode.Additive);
			var second = Scenes.GetSceneByName("second");

			Scenes.SetActiveScene(second);
			// Making another scene active turns off both the renderer and its Animator.
			Assert.False(renderer.enabled);
			Assert.False(renderer.GetComponent<Animator>().enabled);

			Scenes.SetActiveScene(first);
			Assert.True(renderer.enabled);
			Assert.True(renderer.GetComponent<Animator>().enabled);
			// The child renderer that was already off before the switch stays off when the first
			// scene is active again.
			Assert.False(hidden.enabled);
		}
	}
}
