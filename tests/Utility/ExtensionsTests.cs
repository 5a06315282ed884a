/*
 * Tests the shared extension helpers: index and key lookups with fallbacks, looping steps through
 * lists and linked lists, engine object helpers that respect destroyed objects, scene-wide
 * searches, and CanvasGroup fades for show and hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Terminus.Extensions;
using UnityEngine;
using Xunit;

namespace Terminus.Tests.Utility
{
	public class ExtensionsTests
	{
		[Fact]
		public void CollectionHelpersLookUpStepAndRemove()
		{
			var list = new List<string> {"a", "b", "c"};
			// Out-of-range, null-index and null-list lookups all give the supplied default instead
			// of throwing.
			Assert.Equal(("c", "x", "x", "x"), (list.GetValueOrDefault(2), list.GetValueOrDefault(3, "x"), list.GetValueOrDefault((int?) null, "x"), ((List<string>) null).GetValueOrDefault(0, "x")));
			Assert.Equal(5, new Dictionary<string, int> {{"gold", 5}}.GetValueOrDefault("gold"));
			// Stepping past either end wraps around, and an item not in the list gives null.
			Assert.Equal(("a", "c", null), (list.GetNextLooped("c"), list.GetPrevLooped("a"), list.GetNextLooped("z")));

			var ring = new LinkedList<string>(list);
			// From c, two steps forward wraps to a then b. From a, two back goes c then b. Zero
			// steps stays put.
			Assert.Equal(("b", "b", "a"), (ring.Last.GetLooped(2).Value, ring.First.GetLooped(-2).Value, ring.First.GetLooped(0).Value));

			var twin = new string('a', 1);
			// twin equals "a" but is a separate instance. Only one "a" leaves the appended list,
			// so the equal twin stays at the end.
			Assert.Equal(new[] {"b", "c", twin}, list.Append(twin).Except(list[0]));
			Assert.Equal(9, ((Func<int>) null).Call(9));
		}

		[Fact]
		public void ObjectHelpersFollowTheEnginesLifetime()
		{
			EngineHost.Reset();
			var card = Scene.Add<CanvasGroup>("card");
			var parent = new GameObject("hand");
			card.SetParent(parent.transform);
			Assert.Same(parent, card.GetParent());
			Assert.Same(card, card.SetActive(false));
			Assert.False(card.gameObject.activeSelf);
			Assert.Same(card, card.GetOrAddComponent<CanvasGroup>());
			Assert.False(card.IsDestroyed());

			card.gameObject.Destroy();
			EngineHost.RunFrame();
			Assert.True(card.IsDestroyed());
			// A plain null reference is not reported as destroyed.
			Assert.False(((CanvasGroup) null).IsDestroyed());
		}

		[Fact]
		public void SceneSearchesApplyTheirFilterDeepInTheHierarchy()
		{
			EngineHost.Reset();
			var board = Scene.Add<Transform>("board");
			var deep = Scene.Add<Transform>("deep", Scene.Add<Transform>("row", board));
			Assert.Same(deep, board.gameObject.scene.GetComponent<Transform>(t => t.name == "deep", true));
			Assert.Equal(new[] {deep}, board.gameObject.scene.FindComponentsInScene<Transform>(t => t.name == "deep"));
		}

		[Fact]
		public void ShowAndHideFadeTheObjectAndHideImmediateLeavesItActive()
		{
			EngineHost.Reset();
			var panel = new GameObject("panel");
			// HideImmediate adds a CanvasGroup at alpha 0, not interactable, and leaves the object
			// active.
			Assert.Same(panel, panel.HideImmediate());
			Assert.True(panel.activeSelf);
			var group = panel.GetComponent<CanvasGroup>();
			Assert.Equal((0f, false), (group.alpha, group.interactable));

			var shown = false;
			panel.Show(() => shown = true);
			EngineHost.RunFrames(30);
			Assert.Equal((1f, true, true), (group.alpha, group.interactable, shown));

			var hidden = false;
			panel.Hide(() => hidden = true, true);
			EngineHost.RunFrames(5);
			// Showing during a hide fade cancels it: the hide callback never runs and the object
			// stays active. The later hide, left to finish, ends inactive.
			panel.Show();
			EngineHost.RunFrames(30);
			Assert.Equal((1f, true, false), (group.alpha, panel.activeSelf, hidden));

			panel.Hide(() => hidden = true, true);
			EngineHost.RunFrames(30);
			Assert.Equal((0f, false, true), (group.alpha, panel.activeSelf, hidden));
		}
	}
}
