/*
 * Builds the battle HUD in code the way a scene load would. It creates a 6x3 match with both
 * heroes and a team-1 unit placed, points the static SceneManager at that match, then wires an
 * inactive hud root whose GameHud gets its roots, templates, buttons, tooltips and legend. Only
 * then is the root activated and Init called. The static helpers CardTemplate, Card and Child are
 * shared with other battle tests through a using static import. Construction first resets the
 * engine host, wipes the prefs file and marks config data dirty, so each Hud starts from empty
 * prefs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using I2.Loc;
using Terminus.Core;
using Terminus.Core.Configs;
using Terminus.Core.Helper;
using Terminus.Game;
using Terminus.Game.Battle.UI;
using Terminus.Game.Camp.UI;
using Terminus.Game.Unity;
using Terminus.Tests.Camp;
using Terminus.Tests.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Terminus.Tests.Battle.Scene;

namespace Terminus.Tests.Battle
{
	/// <summary>
	/// A battle HUD as its scene holds it (hand roots, hidden card templates, buttons, tooltips, legend), on a
	/// 6x3 match whose team 1 starts in column 0 and team 2 in column 5; each team has a hero and a unit view.
	/// </summary>
	internal sealed class Hud
	{
		public readonly GameHud hud;
		public readonly GameObject units, items, legend;
		public readonly Button done, settings, legendClose;
		public readonly UiBattleCardTooltipBehaviour top, bottom;
		public readonly Image red;
		public readonly Match match;
		public readonly Unit hero, enemyHero, unit;

		public Hud()
		{
			EngineHost.Reset();
			// Prefs go to a fixed temp file that is then wiped, and the config cache is marked
			// dirty, so state from an earlier test does not carry over.
			EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "terminus-battle-prefs.json");
			PlayerPrefs.DeleteAll();
			ConfigDataProvider.SetDataIsDirty();
			match = new Match(new Ground(6, 3),
				new Team(1, IntVector2.Right, Enumerable.Range(0, 3).Select(y => new IntVector2(0, y))),
				new Team(2, -IntVector2.Right, Enumerable.Range(0, 3).Select(y => new IntVector2(5, y))));
			var ground = Add<GroundView>("ground");
			// Both heroes stand in row 1 of their team's start column, taking the middle start
			// cell; the team-1 unit stands at (1,1), off the start column.
			hero = AddUnit(match.team1, ground, true, 0);
			enemyHero = AddUnit(match.team2, ground, true, 5);
			unit = AddUnit(match.team1, ground, false, 1);
			// The match, context and ground view are assigned before the HUD root is activated and
			// initialised.
			SceneManager.Match = match;
			SceneManager.Context = new MatchContext();
			SceneManager.GroundView = ground;

			// The root stays inactive while every field below is wired, and is switched on only
			// afterwards.
			var root = Go("hud", null, false);
			units = Go("units", root.transform);
			items = Go("items", root.transform);
			var templates = Go("templates", root.transform);
			var use = Add<UIUseCardBase>("use", templates.transform, false);
			use.Set("_card", CardView(use.transform));
			legend = Go("legend", root.transform);
			Go("panel", legend.transform);
			// The unit and item templates are two separate hidden cards. The Set chain also stores
			// the buttons, tooltips and red image in this Hud's fields so tests can drive them.
			hud = root.AddComponent<GameHud>()
				.Set("_unitsRoot", units).Set("_itemsRoot", items)
				.Set("_unitTemplate", CardTemplate(templates.transform).gameObject)
				.Set("_itemTemplate", CardTemplate(templates.transform).gameObject)
				.Set("_done", done = Add<Button>("done", root.transform))
				.Set("_settingsButton", settings = Add<Button>("settings", root.transform))
				.Set("_cardUseTemplate", use)
				.Set("_topTooltip", top = Tooltip(root.transform))
				.Set("_bottomTooltip", bottom = Tooltip(root.transform))
				.Set("_winButton", Add<Button>("win", root.transform))
				.Set("_redImage", red = Add<Image>("red", root.transform))
				.Set("_cellsLegendRoot", legend)
				.Set("_cellsLegendCloseButton", legendClose = Add<Button>("legendClose", root.transform));
			root.SetActive(true);
			hud.Init();
		}

		static UiBattleCardTooltipBehaviour Tooltip(Transform parent)
		{
			// The tooltip is created inactive so its close button and card info are in place
			// before it first runs; it is activated afterwards.
			var tooltip = Add<UiBattleCardTooltipBehaviour>("tooltip", parent, false);
			tooltip.Set("_closeButton", Add<Button>("close", tooltip.transform)).Set("_cardInfo", DeckManagementTests.Info(tooltip));
			tooltip.gameObject.SetActive(true);
			return tooltip;
		}

		static Unit AddUnit(Team team, GroundView ground, bool isHero, int x)
		{
			// Every unit goes in row 1. The cell's unit link is set as well as team membership, so
			// the ground sees the cell as occupied.
			var unit = new Unit { isHero = isHero, pos = new IntVector2(x, 1) };
			team.AddUnit(unit);
			team.match.ground.GetCell(unit.pos).unit = unit;
			var view = Add<UnitView>("unit", ground.transform);
			view.unit = unit;
			view.InfoIcon = Go("info", view.transform);
			view.uiUnitBar = Add<UIUnitBar>("bar", view.transform);
			view.uiUnitBar.PlayerHeroFxRoot = Go("fx", view.uiUnitBar.transform);
			return unit;
		}

		/// <summary>
		/// An inactive hand card: a card view, the back/face switch, the four overlays and the input trigger.
		/// </summary>
		public static GameHudUnitCard CardTemplate(Transform parent)
		{
			var go = Go("card", parent, false);
			var card = go.AddComponent<GameHudUnitCard>();
			var faces = Add<UiSwitchBehaviour>("faces", go.transform);
			// The switch items are listed back then face; the tests expect ShowCardFace(false) to
			// leave "back" active and a shown card to leave "face" active.
			faces.Set("_items", new[] { Go("back", faces.transform), Go("face", faces.transform) });
			return card.Set("_card", CardView(go.transform))
				.Set("_cardFaceSwitch", faces)
				.Set("_enableOnSelect", Go("select", go.transform))
				.Set("_enableOnFocus", Go("focus", go.transform))
				.Set("_disableOnFocus", Go("unfocused", go.transform))
				.Set("_enableOnHighlight", Go("highlight", go.transform))
				.Set("_trigger", go.AddComponent<InputTrigger>());
		}

		/// <summary>
		/// A card face: its image, title and level.
		/// </summary>
		static UICardView CardView(Transform parent)
		{
			var view = Add<UICardView>("view", parent);
			return view.Set("_image", Add<Image>("image", view.transform))
				.Set("_title", Add<TextMeshProUGUI>("title", view.transform).gameObject.AddComponent<Localize>())
				.Set("_level", Add<TextMeshProUGUI>("level", view.transform));
		}

		/// <summary>
		/// Every test card is level 2 and carries a preset with the same tech name and the given
		/// type, which CanUse and the views read.
		/// </summary>
		public static UnitCard Card(string techName, CardPresetType type) =>
			new UnitCard { techName = techName, level = 2, preset = new CardPreset { TechName = techName, Type = type } };

		/// <summary>
		/// Sorting by sibling index makes the list follow the hand's order under its root.
		/// </summary>
		public List<GameHudUnitCard> Hand(GameObject root) =>
			root.GetComponentsInChildren<GameHudUnitCard>().OrderBy(c => c.transform.GetSiblingIndex()).ToList();

		/// <summary>
		/// Inactive objects are searched too, and the first with exactly that name is returned;
		/// First throws when none matches.
		/// </summary>
		public static GameObject Child(Component c, string name) =>
			c.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
	}
}
