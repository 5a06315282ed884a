/*
 * Exception whose message and Error property both hold the same error string passed in.
 */
using System;

namespace Terminus.Game.PlayFab
{
    public class LocalGooglePlayGamesException : Exception
    {
        public string Error { get; }

        public LocalGooglePlayGamesException(string error) : base(error)
        {
            Error = error;
        }
    }
}
