/*
 * Exception whose message and Error property both hold the error string passed in.
 */
using System;

namespace Terminus.Game.PlayFab
{
    public class LocalFacebookException : Exception
    {
        public string Error { get; }

        public LocalFacebookException(string error) : base(error)
        {
            Error = error;
        }
    }
}
