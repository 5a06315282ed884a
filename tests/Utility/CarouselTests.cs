/*
 * Tests a ring-shaped card carousel. The first test fills an inactive root so the component has
 * its cards and blend settings before it enables, checks the layout around the focused card, then
 * glides to another index. The second test checks the static ring arithmetic on its own.
 */
using System.Linq;
using Terminus.Episodes.ComponentModel.Render;
using Terminus.Story;
using Terminus.Story.TeamCharacterProfile;
using UnityEngine;
using Xunit;

namespace Terminus.Tests.Utility
{
	public class CarouselTests
	{
		[Fact]
		public void LocateLaysOutTheCardsAroundTheFocusAndTargetIndexGlidesRoundTheRing()
		{
			EngineHost.Reset();
			var root = new GameObject("carousel");
			root.SetActive(false);
			var cards = Enumerable.Range(0, 6).Select(i => new GameObject("card" + i)).ToArray();
			var carousel = root.AddComponent<TeamCharacterProfilePalletteSceneBehaviour>();
			carousel.GameObjects = cards;
			carousel.ValueBlendSettings = new ClickZoneHub.BlendSettings {EaseType = Interpolate.EaseType.Linear, Time = 0.5f};
			root.SetActive(true);

			Assert.All(cards, c => Assert.Same(root.transform, c.transform.parent));
			// With focus on card 0, each step away moves a card 2 units along x and 1 back in z.
			// One step away scales to 0.8 and turns gray, two steps is fully transparent, and card
			// 3, three steps either way on a ring of six, is switched off.
			Assert.Equal(Vector3.zero, cards[0].transform.localPosition);
			Assert.Equal(Vector3.one, cards[0].transform.localScale);
			Assert.Equal(Color.white, cards[0].GetComponent<LayerColor>().Color);
			Assert.Equal(new Vector3(2, 0, 1), cards[1].transform.localPosition);
			Assert.Equal(0.8f, cards[1].transform.localScale.x, 4);
			Assert.Equal(Color.gray, cards[1].GetComponent<LayerColor>().Color);
			Assert.Equal(new Vector3(-2, 0, 1), cards[5].transform.localPosition);
			Assert.Equal(new Vector3(4, 0, 1), cards[2].transform.localPosition);
			Assert.Equal(0f, cards[2].GetComponent<LayerColor>().Alpha);
			Assert.False(cards[3].activeSelf);

			// Moving left from 0 to 4 passes through 5. That is why CurrentIndex sits between 4.5
			// and 5.5 mid-blend and card 3 has come back into range.
			carousel.IsRight = false;
			carousel.TargetIndex = 4;
			EngineHost.RunFrames(16);
			Assert.InRange(carousel.CurrentIndex, 4.5f, 5.5f);
			Assert.True(cards[3].activeSelf);
			EngineHost.RunFrames(20);
			Assert.Equal(4f, carousel.CurrentIndex);
			Assert.Equal(Vector3.zero, cards[4].transform.localPosition);
			Assert.Equal(new Vector3(-4, 0, 1), cards[2].transform.localPosition);
			// Once settled, card 1 is three steps from 4 either way, so it is hidden.
			Assert.False(cards[1].activeSelf);
		}

		[Fact]
		public void RingHelpersPickTheShortWayAndWrap()
		{
			Assert.Equal(1, TeamCharacterProfilePalletteSceneBehaviour.GetDirection(2, 1f));
			Assert.Equal(-1, TeamCharacterProfilePalletteSceneBehaviour.GetDirection(4, 0f));
			Assert.Equal(0, TeamCharacterProfilePalletteSceneBehaviour.GetDirection(3, 3f));
			// -1.5 lies one unit below the range -0.5 to 5.5, so adding the span of 6 wraps it to
			// 4.5.
			Assert.Equal(4.5f, TeamCharacterProfilePalletteSceneBehaviour.Repeat(-0.5f - 1f, -0.5f, 5.5f, 6));
			// The expected 2 and 3 match walking 4, 0, 1 forward and 4, 3, 2, 1 back on a ring of
			// five.
			Assert.Equal(2f, TeamCharacterProfilePalletteSceneBehaviour.GetDistance(4, 1, 1, 5));
			Assert.Equal(3f, TeamCharacterProfilePalletteSceneBehaviour.GetDistance(4, 1, -1, 5));
		}
	}
}
