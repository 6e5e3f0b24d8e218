// Stand-in for the game's own servers (profile, statistics, offers, banners, analytics; not their code): a small HTTP server
// on 127.0.0.1 that keeps the profile zip posted for each user (one file per user in a folder), answers the banner content
// of a game's folder from the file banners_<folder>.json in that folder when there is one, keeps any other post as a line of
// its fields in "<path>.txt" in the same folder and answers it "OK", and answers everything else plainly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public class GameServer
    {
        readonly string storageDir;
        readonly object fileLock = new object();
        HttpListener listener;

        public GameServer(string storageDir)
        {
            this.storageDir = storageDir;
        }

        // The base URL of the server that runs, for the placeholder hosts of the game's servers (see WWW).
        internal static string Running;

        // "http://127.0.0.1:PORT/"; set by Start.
        public string BaseUrl { get; private set; }

        public string Start()
        {
            Directory.CreateDirectory(storageDir);
            for (int attempt = 0; ; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    l.Start();
                }
                catch (HttpListenerException)
                {
                    l.Close();
                    if (attempt < 10)
                        continue;
                    throw;
                }
                listener = l;
                BaseUrl = Running = "http://127.0.0.1:" + port + "/";
                Task.Run(() => Serve(l));
                return BaseUrl;
            }
        }

        public void Stop()
        {
            if (listener == null)
                return;
            listener.Close();
            listener = null;
            if (Running == BaseUrl)
                Running = null;
        }

        async Task Serve(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await l.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            byte[] answer = new byte[0];
            try
            {
                var path = context.Request.Url.AbsolutePath.TrimEnd('/');
                if (context.Request.HttpMethod == "POST" && path == "/profiles")
                    answer = Profile(ReadForm(context.Request));
                else if (context.Request.HttpMethod == "POST" && path == "/banners")
                    answer = Banners(ReadForm(context.Request));
                else if (context.Request.HttpMethod == "POST")
                    answer = Keep(path, ReadForm(context.Request));
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                answer = Encoding.UTF8.GetBytes(e.Message);
            }
            try
            {
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        // Field names as ServerDataTransfer writes them: mode (SAVE/LOAD), user_id, and the zip in file.
        byte[] Profile(Dictionary<string, byte[]> form)
        {
            byte[] mode, user, file;
            if (!form.TryGetValue("mode", out mode) || !form.TryGetValue("user_id", out user))
                return new byte[0];
            var path = Path.Combine(storageDir, FileName(Encoding.UTF8.GetString(user)));
            lock (fileLock)
            {
                switch (Encoding.UTF8.GetString(mode))
                {
                    case "SAVE":
                        if (form.TryGetValue("file", out file))
                            File.WriteAllBytes(path, file);
                        return new byte[0];
                    case "LOAD":
                        return File.Exists(path) ? File.ReadAllBytes(path) : Encoding.UTF8.GetBytes("-");
                    default:
                        return new byte[0];
                }
            }
        }

        // Field folder: the game's content folder; no file, no content.
        byte[] Banners(Dictionary<string, byte[]> form)
        {
            byte[] folder;
            if (!form.TryGetValue("folder", out folder))
                return new byte[0];
            var path = Path.Combine(storageDir, "banners_" + Path.GetFileName(Encoding.UTF8.GetString(folder)) + ".json");
            lock (fileLock)
                return File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        byte[] Keep(string path, Dictionary<string, byte[]> form)
        {
            var line = new StringBuilder();
            foreach (var field in form)
                line.Append(line.Length > 0 ? "&" : "").Append(field.Key).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(field.Value)));
            lock (fileLock)
                File.AppendAllText(Path.Combine(storageDir, FileName(path.Trim('/'), "", ".txt")), line.Append('\n').ToString());
            return Encoding.UTF8.GetBytes("OK");
        }

        // Letters, digits, '-' and '_' kept; anything else as %xxxx, so each user id (or path) has its own file name.
        static string FileName(string userId, string prefix = "profile_", string extension = ".zip")
        {
            var name = new StringBuilder(prefix);
            foreach (char c in userId)
            {
                if (c < 128 && (char.IsLetterOrDigit(c) || c == '-' || c == '_'))
                    name.Append(c);
                else
                    name.Append('%').Append(((int)c).ToString("x4"));
            }
            return name.Append(extension).ToString();
        }

        // multipart/form-data: parts split at "--boundary"; each has headers, a blank line, then its bytes.
        static Dictionary<string, byte[]> ReadForm(HttpListenerRequest request)
        {
            var form = new Dictionary<string, byte[]>();
            var type = request.ContentType ?? string.Empty;
            int at = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (at < 0)
                return form;
            var boundary = Encoding.ASCII.GetBytes("\r\n--" + type.Substring(at + 9).Split(';')[0].Trim().Trim('"'));
            var body = new MemoryStream();
            body.Write(new byte[] { 13, 10 }, 0, 2);
            request.InputStream.CopyTo(body);
            var data = body.ToArray();
            var blank = new byte[] { 13, 10, 13, 10 };
            int start = IndexOf(data, boundary, 0);
            while (start >= 0)
            {
                int headersAt = start + boundary.Length + 2;
                int next = IndexOf(data, boundary, headersAt);
                int blankAt = IndexOf(data, blank, headersAt);
                if (next < 0 || blankAt < 0 || blankAt > next)
                    break;
                var headers = Encoding.UTF8.GetString(data, headersAt, blankAt - headersAt);
                var name = HeaderValue(headers, "name");
                if (name != null)
                {
                    int from = blankAt + blank.Length;
                    var value = new byte[next - from];
                    Array.Copy(data, from, value, 0, value.Length);
                    form[name] = value;
                }
                start = next;
            }
            return form;
        }

        // The name="..." (or name=...) parameter of the Content-Disposition header.
        static string HeaderValue(string headers, string parameter)
        {
            foreach (var piece in headers.Split(new[] { ';', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = piece.Trim().Split(new[] { '=' }, 2);
                if (kv.Length == 2 && kv[0].Trim().Equals(parameter, StringComparison.OrdinalIgnoreCase))
                    return kv[1].Trim().Trim('"');
            }
            return null;
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            if (from > data.Length)
                return -1;
            int i = data.AsSpan(from).IndexOf(pattern);
            return i < 0 ? -1 : from + i;
        }
    }
}
