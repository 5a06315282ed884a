/*
 * Exception wrapping either a PlayFab API error or a cloud script execution error, exposing an
 * error text and a PlayFabErrorCode.
 */
using JetBrains.Annotations;
using PlayFab;
using PlayFab.ClientModels;
using System;

namespace Terminus.Game.PlayFab
{
    public class LocalPlayFabException : Exception
    {
        public string Error { get; }

        public PlayFabErrorCode ErrorCode { get; }

        /// <summary>
        /// The message reads [code] "text", and Error holds the enum name of the code.
        /// </summary>
        public LocalPlayFabException(PlayFabError error) : base($"[{error.Error}] \"{error.ErrorMessage}\"")
        {
            ErrorCode = error.Error;
            Error = error.Error.ToString();
        }

        /// <summary>
        /// Script errors carry no PlayFab code, so ErrorCode is Unknown and Error keeps the
        /// script's own error string.
        /// </summary>
        public LocalPlayFabException([NotNull] ScriptExecutionError error) : base($"[{error.Error}] \"{error.Message}\"\n\r {error.StackTrace}")
        {
            ErrorCode = PlayFabErrorCode.Unknown;
            Error = error.Error;
        }
    }
}
