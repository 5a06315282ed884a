using System.Linq;
using Terminus.Core.Configs;
using Terminus.Game.Messages;
using Terminus.Game.SaveLoad;
using Terminus.UI.ModalWindows;

namespace Terminus.Game.Camp
{
	/// <summary>
	/// The camp's rules that its screens ask about.
	/// </summary>
	public static class CampGameLogic
	{
		private static GameStateManager _gameStateManager;
		private static bool _handlersInitialized;

		public static void Set(GameStateManager gameStateManager)
		{
			_gameStateManager = gameStateManager;
		}

		/// <summary>
		/// Wires the camp's handlers once: cards whose info has been shown are no longer new; the
		/// chests-full question is a yes/no box that calls back with the answer.
		/// </summary>
		public static void InitMessageHandlers()
		{
			if (_handlersInitialized)
			{
				return;
			}
			_handlersInitialized = true;
			MessageBus.CardsInfoShown.Receive += args =>
			{
				var game = _gameStateManager?.ActiveGame;
				game?.Cards.Where(c => args.Cards.Contains(c.TechnicalName)).ToList().ForEach(c => c.IsNew = false);
			};
			UiMessageBus.ChestsFullNotificationRequest.Receive += callback =>
				MessageBox.ShowCommon(Buttons.YesNo, callback).SetDescriptionTerm("Chests/ChestsFullNotification");
		}

		/// <summary>
		/// The experience the card needs for its next level, by its rarity and whether it is a
		/// unit; null at the highest level.
		/// </summary>
		public static int? GetExperienceToUpgrade(CardState card)
		{
			var general = ConfigDataProvider.General;
			var leveling = ConfigDataProvider.IsUnit(card.TechnicalName) ? general.LevelingCharacters : general.LevelingSupports;
			var rarity = ConfigDataProvider.GetRarity(card.TechnicalName);
			var levels = rarity == Rarity.Legendary ? leveling.Legendary : rarity == Rarity.Epic ? leveling.Epic : leveling.Common;
			return card.Level >= 1 && card.Level <= levels.Count ? levels[card.Level - 1] : (int?) null;
		}

		/// <summary>
		/// A card can be upgraded once it has the experience for its next level and the game the
		/// gold for that experience.
		/// </summary>
		public static bool CanUpgrade(CardState card, GameState game)
		{
			var experience = GetExperienceToUpgrade(card);
			return experience.HasValue && card.Experience >= experience.Value
				&& game.Gold >= experience.Value * ConfigDataProvider.General.GoldPerExpiriencePoint;
		}

		/// <summary>
		/// The gold-limit notice is due once today's collected gold reaches the daily limit, until it
		/// has been shown.
		/// </summary>
		public static bool ShouldShowGoldLimitExceeded(GameState game)
		{
			return !game.IsGoldLimitNotificationShown && game.GoldCollected >= ConfigDataProvider.General.MaxGoldPerDay;
		}

		/// <summary>
		/// The quests whose reward is ready to collect.
		/// </summary>
		public static int GetQuestsCount(GameState game)
		{
			return game.Quests?.Count(q => q.IsCompleted && !q.IsRewardCollected) ?? 0;
		}
	}
}
