// Stand-in for PlayFab's client SDK error types.
using System.Collections.Generic;
using System.Text;

namespace PlayFab
{
    /// <summary>
    /// Only a few of the SDK's codes are listed, so any other code a server returns becomes Unknown
    /// in this stub.
    /// </summary>
    public enum PlayFabErrorCode
    {
        Unknown = 1,
        ConnectionError = 2,
        JsonParseError = 3,
        Success = 0,
        InvalidParams = 1000,
        AccountNotFound = 1001,
        AccountBanned = 1002,
        InvalidUsernameOrPassword = 1003,
        InvalidTitleId = 1004,
        NotAuthenticated = 1074,
        ServiceUnavailable = 1123,
        NotAuthorized = 1089,
        InvalidRequest = 1071,
        CloudScriptNotFound = 1264,
    }

    public class PlayFabError
    {
        public string ApiEndpoint;
        public int HttpCode;
        public string HttpStatus;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
        public object CustomData;

        public override string ToString()
        {
            return GenerateErrorReport();
        }

        public string GenerateErrorReport()
        {
            var sb = new StringBuilder();
            sb.Append(ApiEndpoint).Append(": ").Append(ErrorMessage ?? Error.ToString());
            if (ErrorDetails != null)
                foreach (var d in ErrorDetails)
                    sb.Append('\n').Append(d.Key).Append(": ").Append(string.Join(", ", d.Value));
            return sb.ToString();
        }
    }
}
