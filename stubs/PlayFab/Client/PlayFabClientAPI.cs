// Stand-in for PlayFab's client SDK API: posts each call as JSON to {PlayFabSettings.ProductionEnvironmentUrl}/Client/{ApiName}
// and runs the callback before the call returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        private static string _sessionTicket;

        internal static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new StringEnumConverter(),
                new IsoDateTimeConverter {DateTimeStyles = System.Globalization.DateTimeStyles.AdjustToUniversal}
            }
        };

        private static readonly JsonSerializer Serializer = JsonSerializer.Create(JsonSettings);

        public static bool IsClientLoggedIn()
        {
            return !string.IsNullOrEmpty(_sessionTicket);
        }

        public static void ForgetAllCredentials()
        {
            _sessionTicket = null;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            request.TitleId = request.TitleId ?? PlayFabSettings.TitleId;
            Login("LoginWithCustomID", request, resultCallback, errorCallback, customData, extraHeaders);
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            request.TitleId = request.TitleId ?? PlayFabSettings.TitleId;
            Login("LoginWithAndroidDeviceID", request, resultCallback, errorCallback, customData, extraHeaders);
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            request.TitleId = request.TitleId ?? PlayFabSettings.TitleId;
            Login("LoginWithEmailAddress", request, resultCallback, errorCallback, customData, extraHeaders);
        }

        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Post("GetPlayerCombinedInfo", request, resultCallback, errorCallback, customData, extraHeaders);
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Post("GetCatalogItems", request, resultCallback, errorCallback, customData, extraHeaders);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Post("GetTitleData", request, resultCallback, errorCallback, customData, extraHeaders);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Post("UpdateUserData", request, resultCallback, errorCallback, customData, extraHeaders);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request,
            Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback,
            object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Post("UpdateUserTitleDisplayName", request, resultCallback, errorCallback, customData, extraHeaders);
        }

        /// <summary>FunctionResult arrives as plain values: a JToken for objects and arrays.</summary>
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            ExecuteCloudScript<object>(request, resultCallback, errorCallback, customData, extraHeaders);
        }

        /// <summary>FunctionResult is deserialized into TOut (null when the script returned nothing).</summary>
        public static void ExecuteCloudScript<TOut>(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Post<ExecuteCloudScriptResult>("ExecuteCloudScript", request, resultCallback, errorCallback, customData, extraHeaders,
                (data, result) =>
                {
                    var functionResult = data["FunctionResult"];
                    result.FunctionResult = functionResult == null || functionResult.Type == JTokenType.Null
                        ? null
                        : functionResult.ToObject<TOut>(Serializer);
                });
        }

        private static void Login(string api, object request, Action<LoginResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData, Dictionary<string, string> extraHeaders)
        {
            Post<LoginResult>(api, request, r =>
            {
                _sessionTicket = r.SessionTicket;
                resultCallback?.Invoke(r);
            }, errorCallback, customData, extraHeaders);
        }

        /// <summary>
        /// Blocks on the HTTP exchange; the SDK sends without blocking and calls back from a later
        /// Unity update. No login check is made either: the SDK throws before sending a call that
        /// needs a session when no one is logged in, while here the request goes out without
        /// X-Authentication.
        /// </summary>
        private static void Post<TResult>(string api, object request, Action<TResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData, Dictionary<string, string> extraHeaders,
            Action<JObject, TResult> fix = null) where TResult : PlayFabResultCommon
        {
            TResult result = null;
            PlayFabError error;
            try
            {
                error = Send(api, request, extraHeaders, out var data);
                if (error == null)
                {
                    result = data.ToObject<TResult>(Serializer);
                    fix?.Invoke(data, result);
                    result.CustomData = customData;
                }
            }
            catch (Exception e)
            {
                error = new PlayFabError {Error = PlayFabErrorCode.JsonParseError, ErrorMessage = e.Message};
            }

            if (error != null)
            {
                error.ApiEndpoint = "/Client/" + api;
                error.CustomData = customData;
            }

            // As in the SDK, an exception thrown by a callback does not reach the caller.
            try
            {
                if (error == null)
                    resultCallback?.Invoke(result);
                else
                    errorCallback?.Invoke(error);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"[PlayFab] /Client/{api} callback threw: {e}");
            }
        }

        private static PlayFabError Send(string api, object request, Dictionary<string, string> extraHeaders, out JObject data)
        {
            data = null;
            var http = (HttpWebRequest) WebRequest.Create(PlayFabSettings.ProductionEnvironmentUrl.TrimEnd('/') + "/Client/" + api);
            http.Method = "POST";
            http.Proxy = null;
            http.ContentType = "application/json";
            http.Headers["X-PlayFabSDK"] = "StandIn";
            if (!string.IsNullOrEmpty(_sessionTicket))
                http.Headers["X-Authentication"] = _sessionTicket;
            if (extraHeaders != null)
                foreach (var h in extraHeaders)
                    http.Headers[h.Key] = h.Value;

            string text;
            int httpCode;
            try
            {
                var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request ?? new object(), JsonSettings));
                using (var stream = http.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                using (var response = (HttpWebResponse) http.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    httpCode = (int) response.StatusCode;
                    text = reader.ReadToEnd();
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse response)
            {
                using (response)
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    httpCode = (int) response.StatusCode;
                    text = reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                return new PlayFabError {Error = PlayFabErrorCode.ConnectionError, ErrorMessage = e.Message, HttpStatus = "ConnectionError"};
            }

            var envelope = JsonConvert.DeserializeObject<JObject>(text, JsonSettings);
            if (httpCode == 200 && envelope?["data"] is JObject d)
            {
                data = d;
                return null;
            }

            var errorName = (string) envelope?["error"];
            var errorCode = (int?) envelope?["errorCode"] ?? 0;
            PlayFabErrorCode code;
            if (!Enum.TryParse(errorName, out code))
                code = Enum.IsDefined(typeof(PlayFabErrorCode), errorCode) ? (PlayFabErrorCode) errorCode : PlayFabErrorCode.Unknown;
            return new PlayFabError
            {
                HttpCode = (int?) envelope?["code"] ?? httpCode,
                HttpStatus = (string) envelope?["status"],
                Error = code,
                ErrorMessage = (string) envelope?["errorMessage"],
                ErrorDetails = envelope?["errorDetails"]?.ToObject<Dictionary<string, List<string>>>()
            };
        }
    }
}
