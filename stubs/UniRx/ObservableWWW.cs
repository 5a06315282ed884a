// Stand-in for UniRx: ObservableWWW, a real HTTP POST whose response text arrives on a later engine frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Reactive.Disposables;

namespace UniRx
{
    public static class ObservableWWW
    {
        static readonly HttpClient Client = new HttpClient();

        public static IObservable<string> Post(string url, byte[] postData, Dictionary<string, string> headers) =>
            Observable.FromRoutine<string>((observer, cancel) => PostRoutine(url, postData, headers, observer, cancel));

        static IEnumerator PostRoutine(string url, byte[] postData, Dictionary<string, string> headers,
                                       IObserver<string> observer, BooleanDisposable cancel)
        {
            yield return null;
            if (cancel.IsDisposed) yield break;

            string text = null;
            Exception error = null;
            try
            {
                text = Send(url, postData, headers);
            }
            catch (Exception e)
            {
                error = e;
            }

            if (error != null)
            {
                observer.OnError(error);
                yield break;
            }

            observer.OnNext(text);
            observer.OnCompleted();
        }

        static string Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Post, url))
            {
                request.Content = new ByteArrayContent(postData ?? new byte[0]);
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }

                // The request blocks the engine frame until the whole response has arrived, unlike
                // UniRx, whose WWW request finishes over later frames without blocking; disposing
                // the subscription after the first frame cannot abort it.
                using (var response = Client.SendAsync(request).GetAwaiter().GetResult())
                {
                    var text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        throw new WWWErrorException(response.StatusCode, (int) response.StatusCode + " " + response.ReasonPhrase, text);
                    return text;
                }
            }
        }
    }

    /// <summary>
    /// Unlike UniRx's class, this one holds no WWW object or response headers, only the status
    /// code, the status line and the body text.
    /// </summary>
    public class WWWErrorException : Exception
    {
        public HttpStatusCode StatusCode { get; }
        public string RawErrorMessage { get; }
        public string Text { get; }

        public WWWErrorException(HttpStatusCode statusCode, string rawErrorMessage, string text)
            : base(rawErrorMessage + " " + text)
        {
            StatusCode = statusCode;
            RawErrorMessage = rawErrorMessage;
            Text = text;
        }
    }
}
