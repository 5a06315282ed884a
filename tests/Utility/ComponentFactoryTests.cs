/*
 * Checks a component factory that clones an inactive template, keeps recycled clones for reuse and
 * destroys the ones beyond its limit.
 */
using System.Collections.Generic;
using Terminus.Utility;
using UnityEngine;
using Xunit;

namespace Terminus.Tests.Utility
{
	public class ComponentFactoryTests
	{
		[Fact]
		public void CreatesRecyclesReusesAndDestroysPastTheLimit()
		{
			EngineHost.Reset();
			var root = new GameObject("root").transform;
			var other = new GameObject("other").transform;
			var origin = Scene.Add<CanvasGroup>("template", root);
			origin.gameObject.SetActive(false);
			var factory = origin.CreateFactory(maxCount: 1);
			var recycled = new List<CanvasGroup>();
			factory.Recycled += c => recycled.Add(c);

			var a = factory.Create();
			var b = factory.Create();
			Assert.NotSame(origin, a);
			Assert.Same(root, a.transform.parent);
			Assert.True(a.gameObject.activeSelf);

			var views = new List<CanvasGroup> {a, b};
			// Recycling empties the passed list, but the clones are handled a frame later. With
			// maxCount 1, a is deactivated and kept while b is destroyed, which the engine's
			// overloaded == reports as null.
			factory.Recycle(views);
			EngineHost.RunFrame();
			Assert.Empty(views);
			Assert.Equal(new[] {a, b}, recycled);
			Assert.False(a.gameObject.activeSelf);
			Assert.True(factory.IsRecycled(a));
			Assert.True(b == null);

			var c = factory.Create(other);
			// The next Create hands back the parked clone, reparented and active again.
			Assert.Same(a, c);
			Assert.Same(other, c.transform.parent);
			Assert.True(c.gameObject.activeSelf);
			Assert.False(factory.IsRecycled(a));
		}
	}
}
