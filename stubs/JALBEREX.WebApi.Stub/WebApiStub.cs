// Stand-in for the plant's web API (the server behind the proxies of JALBEREX.Api.Client).
// Usage: JALBEREX.WebApi.Stub <port> <data folder>
// Listens on http://127.0.0.1:<port>/. A request "METHOD /a/b?x=1" is answered with the file
// <data folder>/METHOD/a/b.json (status 200, its text as the body); a more specific file
// <data folder>/METHOD/a/b@x=1.json, named after one of the query's pairs, is tried first (the
// pairs in the query's order), so that one route can answer different queries differently. With no such file it answers
// 404 and {"Message": "..."}, the error form that ClientBase reads as the API's. No answer is
// built in. Every request is appended to <data folder>/requests.jsonl as one JSON line:
// {"method", "route", "query", "body"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace JALBEREX.WebApi.Stub
{
    public static class WebApiStub
    {
        private static readonly object logLock = new object();
        private static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("Usage: JALBEREX.WebApi.Stub <port> <data folder>");
                return 2;
            }
            string dataFolder = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(dataFolder);

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"Listening on http://127.0.0.1:{port}/ with data from {dataFolder}");

            while (listener.IsListening)
            {
                var context = listener.GetContext();
                Task.Run(() => Answer(context, dataFolder));
            }
            return 0;
        }

        private static void Answer(HttpListenerContext context, string dataFolder)
        {
            var request = context.Request;
            string method = request.HttpMethod.ToUpperInvariant();
            string route = Uri.UnescapeDataString(request.Url.AbsolutePath).Trim('/');
            string query = request.Url.Query.TrimStart('?');
            string body;
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                body = reader.ReadToEnd();

            Record(dataFolder, method, route, query, body);
            Console.WriteLine($"{method} /{route}{request.Url.Query}");

            int status = 200;
            string answer;
            string file = AnswerFile(dataFolder, method, route, request.QueryString);
            if (file != null && File.Exists(file))
            {
                answer = File.ReadAllText(file);
            }
            else
            {
                status = 404;
                answer = JsonSerializer.Serialize(new Dictionary<string, string> { { "Message", $"Sem resposta para {method} /{route} no stand-in da API." } }, json);
            }

            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The first file that exists of METHOD/a/b@name=value.json (for each of the query's pairs) and
        /// METHOD/a/b.json. Null when the route would leave the data folder.
        /// </summary>
        private static string AnswerFile(string dataFolder, string method, string route, System.Collections.Specialized.NameValueCollection query)
        {
            var segments = route.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0 || segments.Any(s => s == ".." || s == "." || s.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
                return null;
            string path = Path.Combine(dataFolder, method, Path.Combine(segments));
            var specific = query.AllKeys.Where(name => name != null)
                .Select(name => $"{path}@{name}={query[name]}.json")
                .FirstOrDefault(file => Path.GetFileName(file).IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && File.Exists(file));
            return specific ?? path + ".json";
        }

        private static void Record(string dataFolder, string method, string route, string query, string body)
        {
            string line = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "method", method },
                { "route", route },
                { "query", query },
                { "body", body }
            }, json);
            lock (logLock)
                File.AppendAllText(Path.Combine(dataFolder, "requests.jsonl"), line + Environment.NewLine);
        }
    }
}
