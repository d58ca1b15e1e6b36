// Stand-in for BestHTTP's HTTPRequest: a GET sent over HttpClient that a coroutine can yield on until the response arrives.
using System;
using System.Collections;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
    public class HTTPRequest : IEnumerator
    {
        // One client checks certificates as usual; the other (UseAlternateSSL) accepts any server
        // certificate, as the self-signed one of the loopback rank service.
        private static readonly HttpClient StrictClient = NewClient(false);
        private static readonly HttpClient AcceptingClient = NewClient(true);

        private readonly Uri uri;
        private volatile bool finished;
        private HTTPResponse response;
        private int sent;
        private string failure;

        public HTTPRequest(Uri uri)
        {
            this.uri = uri;
        }

        public bool UseAlternateSSL { get; set; }

        // The server's answer; null until it has arrived, and null for good when the request failed
        // (no connection, TLS failure, time-out).
        public HTTPResponse Response
        {
            get { return finished ? response : null; }
        }

        // Starts the GET in the background; a second call does nothing.
        public HTTPRequest Send()
        {
            if (Interlocked.Exchange(ref sent, 1) == 1)
                return this;
            HttpClient client = UseAlternateSSL ? AcceptingClient : StrictClient;
            UnityEngine.Player.Pending(1);
            Task.Run(async () =>
            {
                try
                {
                    // This stub always sends a GET and has no finished callback, unlike BestHTTP,
                    // whose HTTPRequest constructors also take a method and an OnRequestFinished
                    // callback.
                    using (HttpResponseMessage message = await client.GetAsync(uri).ConfigureAwait(false))
                    {
                        byte[] data = await message.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        response = new HTTPResponse((int)message.StatusCode, data);
                    }
                }
                catch (Exception e)
                {
                    failure = e.GetBaseException().Message;
                    response = null;
                }
                finally
                {
                    finished = true;
                    UnityEngine.Player.Pending(-1);
                }
            });
            return this;
        }

        // IEnumerator: true (keep waiting) until the request has finished, with or without a response.
        // A failure is logged here, on the main loop.
        public bool MoveNext()
        {
            if (!finished)
                return true;
            if (failure != null)
            {
                UnityEngine.Debug.Log("HTTPRequest " + uri + " failed: " + failure);
                failure = null;
            }
            return false;
        }

        public object Current
        {
            get { return null; }
        }

        public void Reset()
        {
        }

        private static HttpClient NewClient(bool acceptAnyCertificate)
        {
            SocketsHttpHandler handler = new SocketsHttpHandler();
            handler.ConnectTimeout = TimeSpan.FromSeconds(20);
            if (acceptAnyCertificate)
                handler.SslOptions.RemoteCertificateValidationCallback = (sender, certificate, chain, errors) => true;
            HttpClient client = new HttpClient(handler);
            client.Timeout = TimeSpan.FromSeconds(60);
            return client;
        }
    }
}
