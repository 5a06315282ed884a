using Terminus.Game.SaveLoad;

namespace Terminus.Game.Tutorial
{
    /// <summary>
    /// The tutorial's progress: GameState.Tutorial counts the tutorial stages of the missions sequence done.
    /// </summary>
    public static class TutorialUtils
    {
        private static int StagesCount => ConfigDataProvider.GetMissionsSequenceData()?.TutorialStages?.Count ?? 0;

        public static bool IsTutorialFinished(GameState game) => game.Tutorial >= StagesCount;

        /// <summary>
        /// Push notifications are asked for once the tutorial is over.
        /// </summary>
        public static bool IsReadyToInitializePushNotifications(GameState game) => IsTutorialFinished(game);

        /// <summary>
        /// A stage count beyond the sequence's tutorial stages is brought back to its last stage.
        /// </summary>
        public static void UpdateTutorial(GameState game)
        {
            if (game.Tutorial > StagesCount)
            {
                game.Tutorial = StagesCount;
            }
        }
    }
}
