/*
 * Turns callback-style PlayFab client calls into observables through one generic Call helper; each
 * public method only picks the SDK method and builds its request. Cloud-script calls add a second
 * step, CheckScriptError, because PlayFab reports a script failure inside a successful reply. That
 * step makes it an error, so subscribers see both kinds of failure through OnError. The typed
 * overload then casts the function result to T.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using UnityEngine;

namespace Terminus.Game.PlayFab
{
    /// <summary>
    /// The PlayFab client calls as observables over the SDK's logged-in session. Each call emits one value and
    /// completes; a PlayFab error or a cloud-script error arrives as LocalPlayFabException.
    /// </summary>
    public static class PlayFabRxAPI
    {
        /// <summary>
        /// Wraps an SDK method that takes a request, a success callback and an error callback into
        /// a cold observable. The SDK call runs on each subscription, not when Call is invoked, so
        /// an unsubscribed observable sends nothing and two subscriptions send two requests.
        /// </summary>
        private static IObservable<TResult> Call<TRequest, TResult>(
            Action<TRequest, Action<TResult>, Action<PlayFabError>> call, TRequest request)
        {
            return Observable.Create<TResult>(observer =>
            {
                call(request,
                     result =>
                     {
                         // One value and then completion, so SelectMany and Select downstream work
                         // on a single-element sequence.
                         observer.OnNext(result);
                         observer.OnCompleted();
                     },
                     error => observer.OnError(new LocalPlayFabException(error)));
                // Disposing the subscription does not cancel the request already handed to the
                // SDK.
                return Disposable.Empty;
            });
        }

        public static IObservable<LoginResult> LoginWithCustomID(LoginWithCustomIDRequest request)
        {
            return Call<LoginWithCustomIDRequest, LoginResult>((r, ok, fail) => PlayFabClientAPI.LoginWithCustomID(r, ok, fail), request);
        }

        public static IObservable<LoginResult> LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request)
        {
            return Call<LoginWithAndroidDeviceIDRequest, LoginResult>((r, ok, fail) => PlayFabClientAPI.LoginWithAndroidDeviceID(r, ok, fail), request);
        }

        public static IObservable<GetTitleDataResult> GetTitleData(GetTitleDataRequest request)
        {
            return Call<GetTitleDataRequest, GetTitleDataResult>((r, ok, fail) => PlayFabClientAPI.GetTitleData(r, ok, fail), request);
        }

        public static IObservable<GetCatalogItemsResult> GetCatalogItems(string catalogVersion)
        {
            return Call<GetCatalogItemsRequest, GetCatalogItemsResult>((r, ok, fail) => PlayFabClientAPI.GetCatalogItems(r, ok, fail),
                                                                       new GetCatalogItemsRequest {CatalogVersion = catalogVersion});
        }

        /// <summary>
        /// The whole player state in one call: every section of the combined info.
        /// </summary>
        public static IObservable<GetPlayerCombinedInfoResult> GetPlayerAllInfo(string playFabId)
        {
            var request = new GetPlayerCombinedInfoRequest
            {
                PlayFabId = playFabId,
                InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                {
                    GetTitleData = true,
                    GetUserInventory = true,
                    GetUserData = true,
                    GetPlayerProfile = true,
                    GetUserReadOnlyData = true,
                    GetUserVirtualCurrency = true,
                    GetUserAccountInfo = true,
                    GetPlayerStatistics = true,
                }
            };
            return Call<GetPlayerCombinedInfoRequest, GetPlayerCombinedInfoResult>((r, ok, fail) => PlayFabClientAPI.GetPlayerCombinedInfo(r, ok, fail), request);
        }

        public static IObservable<ExecuteCloudScriptResult> ExecuteCloudScript(string functionName, Dictionary<string, object> parameters = null)
        {
            return ExecuteCloudScript(new ExecuteCloudScriptRequest {FunctionName = functionName, FunctionParameter = parameters});
        }

        public static IObservable<ExecuteCloudScriptResult> ExecuteCloudScript(ExecuteCloudScriptRequest request)
        {
            // SelectMany with CheckScriptError either passes the reply through unchanged or
            // replaces the stream with an error.
            return Call<ExecuteCloudScriptRequest, ExecuteCloudScriptResult>((r, ok, fail) => PlayFabClientAPI.ExecuteCloudScript(r, ok, fail), request)
                .SelectMany(CheckScriptError);
        }

        public static IObservable<T> ExecuteCloudScript<T>(string functionName, Dictionary<string, object> parameters = null)
        {
            return ExecuteCloudScript<T>(new ExecuteCloudScriptRequest {FunctionName = functionName, FunctionParameter = parameters});
        }

        /// <summary>
        /// The function's result deserialized into T; no result gives default(T).
        /// </summary>
        public static IObservable<T> ExecuteCloudScript<T>(ExecuteCloudScriptRequest request)
        {
            // The cast below expects FunctionResult to already hold a T, as the generic SDK
            // overload provides. If it doesn't, the cast throws inside Select and the exception
            // reaches subscribers through OnError.
            return Call<ExecuteCloudScriptRequest, ExecuteCloudScriptResult>((r, ok, fail) => PlayFabClientAPI.ExecuteCloudScript<T>(r, ok, fail), request)
                .SelectMany(CheckScriptError)
                .Select(r => r.FunctionResult == null ? default : (T) r.FunctionResult);
        }

        /// <summary>
        /// A script error arrives inside a successful reply: its logs are echoed, then it fails the stream.
        /// </summary>
        private static IObservable<ExecuteCloudScriptResult> CheckScriptError(ExecuteCloudScriptResult result)
        {
            // Without an error the reply goes on as a one-element stream.
            if (result.Error == null)
            {
                return Observable.Return(result);
            }

            // Logs may be null, so they are guarded before being echoed.
            if (result.Logs != null)
            {
                foreach (var log in result.Logs)
                {
                    Debug.Log($"[{log.Level}] {log.Message}");
                }
            }

            // The wrapped result.Error becomes the OnError exception, and the reply itself is
            // never emitted.
            return Observable.Throw<ExecuteCloudScriptResult>(new LocalPlayFabException(result.Error));
        }
    }
}
