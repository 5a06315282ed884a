using System.Collections;
using Terminus.ApplicationLifetime.Common;
using Terminus.Game.Camp;
using Terminus.Game.Messages;
using Terminus.Game.PlayFab;
using Terminus.Game.SaveLoad;
using Terminus.Utility;
using UnityEngine;

namespace Terminus.Game
{
    /// <summary>
    /// The first scene's start: logs in and loads the player's game from the server.
    /// </summary>
    public sealed class GameStart : MonoBehaviour
    {
        public GameStateManager GameStateManager { get; private set; }

        public PlayFabLogic PlayFabLogic { get; private set; }

        /// <summary>
        /// One logic for the process: a reboot loads this scene again, and its handlers on the static buses stay.
        /// </summary>
        private static PlayFabLogic _playFabLogic;

        /// <summary>
        /// True once the start has run to its end, whether the game loaded or not.
        /// </summary>
        public bool IsFinished { get; private set; }

        private void Start()
        {
            LocalizeUtility.InitializeI2();
            GameStateManager = new GameStateManager();
            if (_playFabLogic == null)
            {
                _playFabLogic = new PlayFabLogic(new ScenesLoader());
                _playFabLogic.InitMessageHandlers();
            }

            PlayFabLogic = _playFabLogic;
            CampGameLogic.InitMessageHandlers();
            CampGameLogic.Set(GameStateManager);
            StartCoroutine(Load());
        }

        private IEnumerator Load()
        {
            yield return PlayFabLogic.LoadGameStateManager(GameStateManager);

            var game = GameStateManager.ActiveGame;
            if (game != null && !game.IsMaintenance && !game.IsLowVersion)
            {
                Debug.Log($"Game loaded: {game.Player.Id}");
                MessageBus.GameLoaded.Send(new GameLoadedMessageArgs(game));
            }

            IsFinished = true;
        }
    }
}
