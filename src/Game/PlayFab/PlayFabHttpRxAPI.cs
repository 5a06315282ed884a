/*
 * Wraps PlayFab Client HTTP calls as UniRx observables. Every endpoint method builds a request and
 * passes it to DoPost, which serializes it to JSON, posts it with the session ticket as a header,
 * and unwraps the response envelope into the typed payload. ExecuteCloudScript adds a second stage
 * that echoes the script's logs and turns a script error into an observable error.
 * HttpExecuteCloudScriptResult is the payload type that stage reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using PlayFab;
using PlayFab.ClientModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UniRx;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Terminus.Game.PlayFab
{
    public static class PlayFabHttpRxAPI
    {

        /// <summary>
        /// Trailing slashes are trimmed from the environment URL before "/Client" is appended, so a
        /// base ending in "/" yields ".../Client" and not "...//Client".
        /// </summary>
        private static string Url => PlayFabSettings.ProductionEnvironmentUrl.TrimEnd('/') + "/Client";

        /// <summary>
        /// url is the endpoint name, appended after "/Client/". The request is serialized twice,
        /// once for the log line and once for the body, and the body bytes come from
        /// Encoding.Default.
        /// </summary>
        public static IObservable<T> DoPost<T>(string url, object request, string ticket)
        {
            var headers = new Dictionary<string, string>
                          {
                              {"Content-Type", "application/json"},
                              {"X-Authentication", ticket ?? string.Empty},
                          };

            UnityEngine.Debug.Log($"{Url}/{url}. \n\n{JsonConvert.SerializeObject(request)}");
            return ObservableWWW.Post(
                      $"{Url}/{url}",
                      Encoding.Default.GetBytes(JsonConvert.SerializeObject(request)),
                      headers)
                      .SelectMany(s =>
                           {
                               UnityEngine.Debug.Log(s);
                               // Every deserialization error is marked handled, so a member that
                               // fails to parse stays at its default and the call still emits.
                               // Only the envelope's data member reaches subscribers; code and
                               // status are dropped here.
                               return Observable.Return(JsonConvert.DeserializeObject<PlayFabResult<T>>(s, new JsonSerializerSettings
                                                                                                                   {
                                                                                                                       NullValueHandling = NullValueHandling.Ignore,
                                                                                                                       Error = (sender, args) => { args.ErrorContext.Handled = true; }
                                                                                                                   }).data);
                           }
                      );
        }

        /// <summary>
        /// Mirrors the outer JSON envelope; Newtonsoft matches these lowercase fields to the
        /// response keys by name.
        /// </summary>
        [System.Serializable]
        public class PlayFabResult<T>
        {
            public int code;
            public string status;
            public T data;
        }

        /// <summary>
        /// A null pars leaves FunctionParameter null, so the script receives no argument object.
        /// </summary>
        public static IObservable<HttpExecuteCloudScriptResult> ExecuteCloudScript(string scriptName,
                                                                                   Dictionary<string, object> pars = null,
                                                                                   string token = null)
        {
            return ExecuteCloudScript(
                       new ExecuteCloudScriptRequest
                       {
                           FunctionName = scriptName,
                           FunctionParameter = pars
                       },
                       token);
        }

        public static IObservable<HttpExecuteCloudScriptResult> ExecuteCloudScript(ExecuteCloudScriptRequest request,
                                                                                   string token)
        {
            // Each returned log statement is written as "[Level] Message" before the error check,
            // so logs show up even when the script failed.
            return DoPost<HttpExecuteCloudScriptResult>("ExecuteCloudScript", request, token)
                       .SelectMany(result =>
                                   {
                                       if (result.Logs != null)
                                       {
                                           foreach (var logStatement in result.Logs)
                                               Debug.Log("[" + logStatement.Level + "] " + logStatement.Message);
                                       }

                                       // A null Error object gives null through "?.", which counts
                                       // as empty, so the result is emitted as a success; only a
                                       // non-empty error name raises LocalPlayFabException.
                                       if (!string.IsNullOrEmpty(result.Error?.Error))
                                       {
                                           return Observable.Throw<HttpExecuteCloudScriptResult>(new LocalPlayFabException(result.Error));
                                       }

                                       return Observable.Return(result);
                                   });
        }

        /// <summary>
        /// Sets eight of the request flags to true; every other section of the combined-info
        /// request keeps its default value.
        /// </summary>
        public static IObservable<GetPlayerCombinedInfoResult> GetPlayerAllInfo(string playfabId, string token = null)
        {
            var infoRequestParameters = new GetPlayerCombinedInfoRequestParams
                                        {
                                            GetTitleData = true,
                                            GetUserInventory = true,
                                            GetUserData = true,
                                            GetPlayerProfile = true,
                                            GetUserReadOnlyData = true,
                                            GetUserVirtualCurrency = true,
                                            GetUserAccountInfo = true,
                                            GetPlayerStatistics = true,
                                        };
            return GetPlayerCombinedInfo(
                new GetPlayerCombinedInfoRequest
                {
                    InfoRequestParameters = infoRequestParameters,
                    PlayFabId = playfabId
                }, token);
        }

        public static IObservable<GetPlayerCombinedInfoResult> GetPlayerCombinedInfo(
            GetPlayerCombinedInfoRequest request, string token)
        {
            // The response payload is emitted unchanged, with no error check like
            // ExecuteCloudScript's.
            return DoPost<GetPlayerCombinedInfoResult>("GetPlayerCombinedInfo", request, token);
        }

        public static IObservable<GetCatalogItemsResult> GetCatalogItems(string catalog, string token)
        {
            // Only CatalogVersion is set; token is required here but optional in the overload it
            // delegates to.
            return GetCatalogItems(new GetCatalogItemsRequest {CatalogVersion = catalog}, token);
        }

        public static IObservable<GetCatalogItemsResult> GetCatalogItems(GetCatalogItemsRequest request,
                                                                         string token = null)
        {
            return DoPost<GetCatalogItemsResult>("GetCatalogItems", request, token);
        }

        public static IObservable<LoginResult> LoginWithCustomID(LoginWithCustomIDRequest request, string token = null)
        {
            return DoPost<LoginResult>("LoginWithCustomID", request, token);
        }
    }
    
    /// <summary>
    /// Target type for ExecuteCloudScript's data member; JSON keys with no matching field here are
    /// skipped by the deserializer.
    /// </summary>
    [Serializable]
    public class HttpExecuteCloudScriptResult
    {
        public int APIRequestsIssued;

        public ScriptExecutionError Error;
    
        public double ExecutionTimeSeconds;

        public string FunctionName;

        /// <summary>
        /// Nullable, so it stays null when the key is absent or null instead of reading as false.
        /// </summary>
        public bool? FunctionResultTooLarge;

        public int HttpRequestsIssued;

        public List<LogStatement> Logs;

        public bool? LogsTooLarge;

        /// <summary>
        /// Declared unsigned, so a negative value in the JSON fails to convert and, since DoPost
        /// handles every deserialization error, leaves this at zero.
        /// </summary>
        public uint MemoryConsumedBytes;

        public double ProcessorTimeSeconds;

        public int Revision;

    }
}
