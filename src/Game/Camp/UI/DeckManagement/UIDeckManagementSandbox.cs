/*
 * Test scene entry point for the deck management screen. The coroutine reads and applies settings,
 * then waits for all config data to load. It builds a hand-written game state of owned cards and a
 * unit deck, registers the camp logic, and shows the screen found under this object.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Terminus.Game.SaveLoad;
using Terminus.Game.Unity;
using Terminus.Game.Camp;

namespace Terminus.Game.Camp.UI.DeckManagement
{
	public sealed class UiDeckManagementSandbox : MonoBehaviour
	{
		private IEnumerator Start()
		{
			SettingsManager.Read();
			SettingsManager.Apply(true);
			// The yield holds everything below until config loading finishes, so no state is built
			// or shown before it.
			yield return ConfigDataProvider.LoadAllConfigDataCoroutine(needCachePatch: true);
			// UnitsDeck lists card Ids from Cards, and CardsDeck starts empty.
			var gameState = new GameState()
			{
				Cards = new List<CardState>()
				{
					new CardState()
					{
						Id = "thorn_1",
						TechnicalName = "thorn",
						Level = 3,
					},
					new CardState()
					{
						Id = "thorn_2",
						TechnicalName = "thorn",
						Level = 1,
						Experience = 2
					},
					new CardState()
					{
						Id = "thorn_3",
						TechnicalName = "thorn",
						Level = 1,
					},
					new CardState()
					{
						Id = "gleda_1",
						TechnicalName = "gleda",
						Level = 2,
					},
					new CardState()
					{
						Id = "gleda_2",
						TechnicalName = "gleda",
						Level = 1,
					},
					new CardState()
					{
						Id = "gleda_3",
						TechnicalName = "gleda",
						Level = 1,
					},
					new CardState()
					{
						Id = "bret_1",
						TechnicalName = "bret",
						Level = 2,
					},
					new CardState()
					{
						Id = "bret_2",
						TechnicalName = "bret",
						Level = 1,
					},
					new CardState()
					{
						Id = "bret_3",
						TechnicalName = "bret",
						Level = 1,
					},
					new CardState()
					{
						Id = "flit_1",
						TechnicalName = "flit",
						Level = 12,
					},
					new CardState()
					{
						Id = "flit_1",
						TechnicalName = "flit",
						Level = 1,
					},
					new CardState()
					{
						Id = "flit_1",
						TechnicalName = "flit",
						Level = 1,
					},
					new CardState()
					{
						Id = "blance_1",
						TechnicalName = "blance",
						Level = 12,
					},
					new CardState()
					{
						Id = "rit_1",
						TechnicalName = "rit",
						Level = 3
					},
					new CardState()
					{
						Id = "rit_1",
						TechnicalName = "rit",
						Level = 1,
					},
					new CardState()
					{
						Id = "rit_1",
						TechnicalName = "rit",
						Level = 1,
					},
				},
				UnitsDeck = new List<string>()
				{
					"thorn_1",
					"gleda_1",
					"gleda_2",
					"gleda_3",
					"bret_1",
					"bret_2",
					"bret_3",
					"blance_1"
				},
				CardsDeck = new List<string>()
				{
				},
			};

			// Message handlers and the state manager are set up before Show, so the screen's logic
			// exists when it opens.
			var gameStateManager = new GameStateManager();
			CampGameLogic.InitMessageHandlers();
			CampGameLogic.Set(gameStateManager);
			// The screen must be a child of this object; otherwise this is null and Show throws.
			var uiDeckManagementSceenBehaviour = GetComponentInChildren<UiDeckManagementSceenBehaviour>();
			uiDeckManagementSceenBehaviour.Show(gameState, needOpen: false);
		}
	}
}
