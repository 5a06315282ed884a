using System;
using PlayFab.ClientModels;

namespace Terminus.Game.PlayFab
{
    /// <summary>
    /// One way of logging in to PlayFab.
    /// </summary>
    public interface IAuthPolicy
    {
        IObservable<LoginResult> Login();
    }
}
