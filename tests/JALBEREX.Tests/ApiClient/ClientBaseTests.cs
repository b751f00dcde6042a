/*
 * Runs ClientBase and EnderecoProxy against a live HttpListener on the loopback interface. The
 * constructor starts the listener and Serve, which records every request (method, raw URL,
 * Authorization header, body) and replies with what the answer delegate returns for that URL. Each
 * test swaps answer, calls the client, then checks the recorded requests, the decoded reply or the
 * thrown JALBEREXException. ClientConfig is static and shared by all clients, so it is reset on
 * construction and again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using JALBEREX.Api.Client;
using JALBEREX.Client;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JALBEREX.Tests.ApiClient
{
    public class ClientBaseTests : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string baseUrl;
        readonly List<(string Method, string Url, string Authorization, string Body)> requests = new List<(string, string, string, string)>();
        /// <summary>
        /// The default reply is 200 with the JSON literal null, which is enough for calls whose
        /// result a test ignores.
        /// </summary>
        Func<string, (int Status, string Body)> answer = url => (200, "null");

        public ClientBaseTests()
        {
            // Port 0 makes the OS pick a free port, which is read and released so the HttpListener
            // can take it.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            baseUrl = $"http://127.0.0.1:{port}/api/";
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            // Not awaited: the loop lives as long as the test and ends when Dispose closes the
            // listener, because GetContextAsync then throws.
            _ = Serve();
            ClientConfig.AccessToken = null;
            ClientConfig.ExibeErroInterno = false;
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); } catch { return; }
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var url = context.Request.RawUrl;
                // Serve runs on a different thread from the test, hence the lock; index 0 is the
                // first call a test made.
                lock (requests) requests.Add((context.Request.HttpMethod, url, context.Request.Headers["Authorization"], body));
                var (status, text) = answer(url);
                context.Response.StatusCode = status;
                var bytes = Encoding.UTF8.GetBytes(text ?? "");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
            ClientConfig.SetServiceUrl(null);
            ClientConfig.AccessToken = null;
            ClientConfig.ExibeErroInterno = false;
        }

        ClientBase Client(bool useToken = false) => new ClientBase(baseUrl + "palete") { UseToken = useToken };

        /// <summary>
        /// Each case is GetAsync's arguments and the raw URL the server must see: a lone leading
        /// value or unnamed values become path segments, name/value pairs form the query, a null
        /// value drops its pair, non-ASCII text and a date's colons are percent-encoded, a decimal
        /// keeps its dot, an enum goes as its number and a bool as lowercase true.
        /// </summary>
        public static IEnumerable<object[]> Rotas() => new[]
        {
            new object[] { new object[] { "sequencial", "cdEmpresa", 1, "cdFilial", 2 }, "/api/palete/sequencial?cdEmpresa=1&cdFilial=2" },
            new object[] { new object[] { "cdUsuario", "JOÃO", "dtAcesso", new DateTime(2026, 3, 4, 5, 6, 7), "idTipo", null }, "/api/palete?cdUsuario=JO%C3%83O&dtAcesso=2026-03-04T05%3A06%3A07" },
            new object[] { new object[] { 1, 2 }, "/api/palete/1/2" },
            new object[] { new object[] { "99000001" }, "/api/palete/99000001" },
            new object[] { new object[] { "peso", "qtPeso", 12.5m, "idTipo", TipoCodigoTeste.Caixa, "idAtivo", true }, "/api/palete/peso?qtPeso=12.5&idTipo=2&idAtivo=true" },
        };

        public enum TipoCodigoTeste { Palete = 1, Caixa = 2 }

        [Theory]
        [MemberData(nameof(Rotas))]
        public async Task GetAsync_builds_the_route_from_segments_and_name_value_pairs(object[] parameters, string expected)
        {
            await Client().GetAsync<object>(parameters);
            Assert.Equal(("GET", expected), (requests[0].Method, requests[0].Url));
        }

        [Fact]
        public async Task PostAsync_sends_the_body_as_json_and_reads_the_reply()
        {
            answer = url => (200, "{\"Token\":\"abc\",\"Expiration\":\"2030-01-01T00:00:00\"}");

            var reply = await Client().PostAsync<TokenResponse>(new TokenLogin { Username = "U1", Password = "x" }, "login");

            Assert.Equal("abc", reply.Token);
            Assert.Equal(("POST", "/api/palete/login"), (requests[0].Method, requests[0].Url));
            Assert.Equal("U1", JObject.Parse(requests[0].Body)["Username"]);
            // WithAnswer changes the reply for later calls: a body that is not JSON comes back as
            // the plain text.
            Assert.Equal("texto puro", await WithAnswer(200, "texto puro").GetAsync<string>("nome"));
            Assert.Equal("OK", await WithAnswer(200, "OK").PostAsync<object>(null, "fechar"));
        }

        [Fact]
        public async Task EnderecoProxy_posts_an_addressing_to_the_addressing_route()
        {
            // EnderecoProxy takes its address from ClientConfig, which Dispose resets to null.
            ClientConfig.SetServiceUrl(baseUrl);
            await new EnderecoProxy { UseToken = false }.EnderecarPalete(new Enderecamento { CdBarraPalete = "99000001", CdPosicao = 9021 });
            Assert.Equal(("POST", "/api/endereco/validar_enderecamento"), (requests[0].Method, requests[0].Url));
            Assert.Equal(9021, (int)JObject.Parse(requests[0].Body)["CdPosicao"]);
        }

        ClientBase WithAnswer(int status, string body) { answer = url => (status, body); return Client(); }

        [Fact]
        public async Task With_UseToken_the_login_is_exchanged_once_for_a_bearer_token_shared_through_ClientConfig()
        {
            // Only the login route gives a token; other routes reply 1 for GetAsync<int>.
            answer = url => url.EndsWith("autenticacao/login") ? (200, "{\"Token\":\"T1\",\"Expiration\":\"2099-01-01T00:00:00\"}") : (200, "1");
            var client = Client(useToken: true);
            client.TokenUrl = baseUrl + "autenticacao/login";
            client.TokenLogin = new TokenLogin { Username = "U1", Password = "x" };

            await client.GetAsync<int>("a");
            // A separate client with no TokenUrl or TokenLogin still sends Bearer T1, showing the
            // token comes from the static ClientConfig and no second login is made.
            await Client(useToken: true).GetAsync<int>("b");

            Assert.Equal(new[] { "/api/autenticacao/login", "/api/palete/a", "/api/palete/b" }, requests.ConvertAll(r => r.Url));
            Assert.Null(requests[0].Authorization);
            Assert.Equal(new[] { "Bearer T1", "Bearer T1" }, new[] { requests[1].Authorization, requests[2].Authorization });
            Assert.Equal("T1", ClientConfig.AccessToken);
        }

        /// <summary>
        /// For a 500, ExceptionMessage is used only when ExibeErroInterno is true, otherwise
        /// Message; a 401 gives its error field, a non-JSON body is used whole, and an empty 404
        /// gives the status code and reason phrase.
        /// </summary>
        [Theory]
        [InlineData(400, "{\"Message\":\"Palete não encontrado.\"}", false, "Palete não encontrado.")]
        [InlineData(500, "{\"Message\":\"An error has occurred.\",\"ExceptionMessage\":\"ORA-00942\"}", true, "ORA-00942")]
        [InlineData(500, "{\"Message\":\"An error has occurred.\",\"ExceptionMessage\":\"ORA-00942\"}", false, "An error has occurred.")]
        [InlineData(401, "{\"error\":\"access_denied\"}", false, "access_denied")]
        [InlineData(409, "Ordem já finalizada", false, "Ordem já finalizada")]
        [InlineData(404, "", false, "404 - Not Found")]
        public async Task A_failed_call_throws_JALBEREXException_with_the_server_message(int status, string body, bool interno, string expected)
        {
            ClientConfig.ExibeErroInterno = interno;
            var ex = await Assert.ThrowsAsync<JALBEREXException>(() => WithAnswer(status, body).PostAsync<object>(null, "fechar"));
            Assert.Equal(expected, ex.Message);
        }
    }
}
