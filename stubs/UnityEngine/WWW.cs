// Stand-in for Unity's WWW (not Unity's code): a real HTTP POST through HttpClient on a background task. A coroutine that
// waits on it holds its frame until the answer is in (at most Timeout), since the stand-in's frames take no real time.
// The placeholder hosts of the game's own servers (*.example) are answered by the server stand-in that runs.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        // No proxy: the game's servers are the stand-in on loopback.
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });

        const int Timeout = 10000;
        readonly Task request;
        volatile bool done;
        string _error;
        byte[] _bytes = new byte[0];

        public WWW(string url, WWWForm form)
        {
            request = Task.Run(() => Send(Resolve(url), form));
        }

        public bool isDone
        {
            get { return done; }
        }

        public override bool keepWaiting
        {
            get
            {
                request.Wait(Timeout);
                return !done;
            }
        }

        // Null while running and after a 2xx answer; else the status or the failure's message.
        public string error
        {
            get { return done ? _error : null; }
        }

        public byte[] bytes
        {
            get { return done ? _bytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        static string Resolve(string url)
        {
            var uri = new Uri(url);
            var server = GameServer.GameServer.Running;
            return uri.Host.EndsWith(".example") && server != null ? server + uri.PathAndQuery.TrimStart('/') : url;
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                using (var response = await client.PostAsync(url, form.ToContent()))
                {
                    _bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = (e.InnerException ?? e).Message;
            }
            done = true;
        }
    }
}
