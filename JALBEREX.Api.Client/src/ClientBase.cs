/*
 * Sends the API's HTTP calls for every proxy. Each public Get, Post, Put, Delete or file method
 * builds a URL from BaseUri and its parameters through BuildUri, wraps any body with Serialize,
 * and hands the request to ExecuteAsync. Before every request, ExecuteAsync asks ObterToken for a
 * bearer token. It sends the request through one lazily built HttpClient and turns any non-success
 * status into the exception that CriarExcecao makes. The token is shared by all instances through
 * ClientConfig.AccessToken, while each instance keeps its own TokenResponse to judge expiry.
 * Initialize drops the cached HttpClient, so the next request builds a new one with the current
 * CertificateSubject.
 */
using JALBEREX.Client;
using JALBEREX.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client
{
    /// <summary>
    /// Cliente HTTP dos proxies. A rota é montada dos parâmetros como os proxies os passam: com
    /// número ímpar de parâmetros o primeiro é um segmento (a ação); o restante vai em pares
    /// nome/valor na query string quando cada nome é texto, senão cada valor é um segmento. Ex.:
    /// ("sequencial", "cdEmpresa", 1) dá "base/sequencial?cdEmpresa=1"; (1, 2) dá "base/1/2".
    /// Os corpos vão em JSON; uma resposta de erro vira JALBEREXException com a mensagem do
    /// servidor.
    /// </summary>
    public class ClientBase : IClientBase
    {
        /// <summary>
        /// Appended directly to ClientConfig.BASEURL with no separator, the same way the proxies
        /// append their own routes, so the result has a slash there only if BASEURL ends with one.
        /// </summary>
        private const string TokenRoute = "autenticacao/login";
        /// <summary>
        /// Built on first use by the HttpClient property and set back to null by Initialize; it
        /// carries whatever client certificate was found when it was built.
        /// </summary>
        private HttpClient _httpClient;
        private string _tokenUrl;
        /// <summary>
        /// Own login value; when null, TokenLogin falls back to ClientConfig.Login, which is read
        /// anew on every access.
        /// </summary>
        private object _tokenLogin;

        /// <summary>
        /// Para o container de dependências; o endereço vem depois, por Initialize.
        /// </summary>
        public ClientBase() : this(null)
        {
        }

        public ClientBase(string baseUri)
        {
            // Initialize sets the JSON media type and no certificate; UseToken is turned on
            // afterwards, so every instance asks for a token unless a caller turns it off.
            Initialize(baseUri);
            UseToken = true;
        }

        /// <summary>
        /// Prefix of every URL the short methods build; BuildUri trims trailing slashes, so "base/"
        /// and "base" give the same routes.
        /// </summary>
        public string BaseUri { get; set; }
        /// <summary>
        /// Sent as the Accept header and as the Content-Type of JSON bodies; when null, both use
        /// application/json.
        /// </summary>
        public string MediaType { get; set; }
        public bool UseToken { get; set; }

        /// <summary>
        /// Sem valor próprio, o login do usuário em ClientConfig.
        /// </summary>
        public object TokenLogin
        {
            get { return _tokenLogin ?? ClientConfig.Login; }
            set { _tokenLogin = value; }
        }

        /// <summary>
        /// Last login answer received by this instance; ObterToken checks its Expiration, and it
        /// stays null until this instance logs in itself.
        /// </summary>
        public TokenResponse TokenResponse { get; set; }

        /// <summary>
        /// Sem valor próprio, a rota de autenticação da API em ClientConfig.BASEURL.
        /// </summary>
        public string TokenUrl
        {
            get { return _tokenUrl ?? ClientConfig.BASEURL + TokenRoute; }
            set { _tokenUrl = value; }
        }

        /// <summary>
        /// Invoked with each new TokenResponse right after the shared token is replaced, including
        /// with null when the login answer had an empty body.
        /// </summary>
        public TokenResponseEvent TokenResponseEvent { get; set; }
        /// <summary>
        /// Subject name searched in the current user's personal certificate store when the
        /// HttpClient is built; null or empty sends no client certificate.
        /// </summary>
        public string CertificateSubject { get; set; }

        public void Initialize(string baseUri)
        {
            Initialize(baseUri, "application/json");
        }

        public void Initialize(string baseUri, string mediaType)
        {
            Initialize(baseUri, mediaType, null);
        }

        /// <summary>
        /// Resetting _httpClient makes the next request build a new client, so a changed
        /// certificate subject takes effect; BaseUri and MediaType are read on every call and need
        /// no reset.
        /// </summary>
        public void Initialize(string baseUri, string mediaType, string certificateSubject)
        {
            BaseUri = baseUri;
            MediaType = mediaType;
            CertificateSubject = certificateSubject;
            _httpClient = null;
        }

        /// <summary>
        /// Changes only the route prefix and keeps the current HttpClient and its certificate.
        /// </summary>
        public void SetBaseUri(string baseUri)
        {
            BaseUri = baseUri;
        }

        public async Task<T> GetAsync<T>(params object[] parameters)
        {
            return await SendAsync<T>(BaseUri, HttpMethod.Get, null, parameters).ConfigureAwait(false);
        }

        public async Task<byte[]> GetFileAsync(params object[] parameters)
        {
            // Returns the raw body bytes with no deserialization; error statuses still throw
            // inside ExecuteAsync.
            var response = await ExecuteAsync(HttpMethod.Get, BuildUri(BaseUri, parameters), null).ConfigureAwait(false);
            return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        public async Task<T> PostAsync<T>(object body, params object[] parameters)
        {
            return await SendAsync<T>(BaseUri, HttpMethod.Post, body, parameters).ConfigureAwait(false);
        }

        /// <summary>
        /// Envia o arquivo em multipart ("file"), lido de filepath quando não vem em bytes; o
        /// caminho também segue no campo "filepath".
        /// </summary>
        public async Task<T> PostFileAsync<T>(byte[] file = null, string filepath = null, params object[] parameters)
        {
            var content = new MultipartFormDataContent();
            // Bytes given in file take precedence over filepath, and with neither an empty part is
            // sent. E.g. filepath "dir/a.pdf" with no bytes reads that file and names the part
            // "a.pdf".
            var bytes = file ?? (filepath != null ? File.ReadAllBytes(filepath) : new byte[0]);
            content.Add(new ByteArrayContent(bytes), "file", string.IsNullOrEmpty(filepath) ? "file" : Path.GetFileName(filepath));
            if (filepath != null)
            {
                // The path exactly as the caller gave it goes as a separate form field, even when
                // the bytes came in file.
                content.Add(new StringContent(filepath), "filepath");
            }

            var response = await ExecuteAsync(HttpMethod.Post, BuildUri(BaseUri, parameters), content).ConfigureAwait(false);
            return DeSerialize<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        public async Task<T> PutAsync<T>(object body, params object[] parameters)
        {
            return await SendAsync<T>(BaseUri, HttpMethod.Put, body, parameters).ConfigureAwait(false);
        }

        public async Task DeleteAsync(params object[] parameters)
        {
            await ExecuteAsync(HttpMethod.Delete, BuildUri(BaseUri, parameters), null).ConfigureAwait(false);
        }

        /// <summary>
        /// Public, with its own baseUri, so a call can target a route other than BaseUri; a null
        /// body sends the request with no content.
        /// </summary>
        public async Task<T> SendAsync<T>(string baseUri, HttpMethod method, object body = null, params object[] parameters)
        {
            var content = body != null ? Serialize(body) : null;
            var response = await ExecuteAsync(method, BuildUri(baseUri, parameters), content).ConfigureAwait(false);
            return DeSerialize<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        public StringContent Serialize(object body)
        {
            return new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, MediaType ?? "application/json");
        }

        /// <summary>
        /// Resposta vazia dá o valor padrão; um texto que não é JSON é devolvido como está quando
        /// se pede string ou object.
        /// </summary>
        public T DeSerialize<T>(object result)
        {
            // Anything that is not a string, including a null result, counts as empty and gives
            // default(T): null for classes, 0 for int, false for bool.
            var text = result as string;
            if (string.IsNullOrEmpty(text))
            {
                return default(T);
            }
            // A string target with a body that is not a JSON string literal, e.g. OK, gets the
            // text unchanged; a quoted body goes through Json.NET and loses its quotes.
            if (typeof(T) == typeof(string) && !text.TrimStart().StartsWith("\""))
            {
                return (T)(object)text;
            }
            try
            {
                // If the text is not valid JSON and T is object, the catch below returns the raw
                // text; for any other T the JsonReaderException reaches the caller.
                return JsonConvert.DeserializeObject<T>(text);
            }
            catch (JsonReaderException) when (typeof(T) == typeof(object))
            {
                return (T)(object)text;
            }
        }

        private async Task<HttpResponseMessage> ExecuteAsync(HttpMethod method, string uri, HttpContent content)
        {
            var request = new HttpRequestMessage(method, uri) { Content = content };
            // The Accept header is set on each request message, which leaves the shared
            // HttpClient's default headers untouched.
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(MediaType ?? "application/json"));

            // The token is resolved before every request; a null result sends the request without
            // an Authorization header.
            var token = await ObterToken().ConfigureAwait(false);
            if (token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            var response = await HttpClient.SendAsync(request).ConfigureAwait(false);
            // Any status outside 200–299 throws, so callers only ever receive successful
            // responses.
            if (!response.IsSuccessStatusCode)
            {
                throw await CriarExcecao(response).ConfigureAwait(false);
            }
            return response;
        }

        /// <summary>
        /// O token de ClientConfig é de todos os proxies; falta ou vencido o daqui, é pedido em
        /// TokenUrl com TokenLogin. Sem login não há token a pedir.
        /// </summary>
        private async Task<string> ObterToken()
        {
            // With UseToken off, no login is attempted and requests go without a bearer token.
            if (!UseToken)
            {
                return null;
            }

            // Only this instance's TokenResponse is checked for expiry, against local time and
            // with <=, so a token expiring at 10:00 and checked at 10:00 counts as expired. An
            // instance that never logged in treats a shared token set by another proxy as valid.
            bool vencido = TokenResponse != null && TokenResponse.Expiration <= DateTime.Now;
            if (!string.IsNullOrEmpty(ClientConfig.AccessToken) && !vencido)
            {
                return ClientConfig.AccessToken;
            }

            var login = TokenLogin;
            // With no own login and no ClientConfig.Login, a missing or expired token gives null
            // and the request is sent without authorization.
            if (login == null)
            {
                return null;
            }

            // The login call goes straight to HttpClient instead of through ExecuteAsync, so it
            // carries no Accept or Authorization header and cannot recurse into ObterToken; the
            // login object is sent as JSON with MediaType as its content type.
            var response = await HttpClient.PostAsync(TokenUrl, Serialize(login)).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw await CriarExcecao(response).ConfigureAwait(false);
            }

            TokenResponse = DeSerialize<TokenResponse>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            // The new token replaces the shared one for every proxy; a null TokenResponse clears
            // it, so the next request tries to log in again.
            ClientConfig.AccessToken = TokenResponse?.Token;
            TokenResponseEvent?.Invoke(TokenResponse);
            return ClientConfig.AccessToken;
        }

        /// <summary>
        /// A mensagem é o campo Message (ou message/error) do JSON de erro, o texto puro, ou o
        /// status quando não há corpo; com ClientConfig.ExibeErroInterno, o ExceptionMessage do
        /// servidor quando houver.
        /// </summary>
        private static async Task<JALBEREXException> CriarExcecao(HttpResponseMessage response)
        {
            // A missing Content is treated like an empty body.
            string text = response.Content != null ? await response.Content.ReadAsStringAsync().ConfigureAwait(false) : null;
            string message = null;
            if (!string.IsNullOrWhiteSpace(text))
            {
                try
                {
                    // A JSON string body gives its text, and an object gives Message, error or
                    // title in that order; arrays and other values leave message null and fall
                    // through to the raw text below.
                    var json = JToken.Parse(text);
                    if (json.Type == JTokenType.String)
                    {
                        message = json.Value<string>();
                    }
                    else if (json is JObject obj)
                    {
                        message = Campo(obj, "Message") ?? Campo(obj, "error") ?? Campo(obj, "title");
                        var interno = Campo(obj, "ExceptionMessage");
                        // ExceptionMessage replaces the public message only when
                        // ClientConfig.ExibeErroInterno is on; e.g.
                        // {"Message":"a","ExceptionMessage":"b"} gives b with the flag on and a
                        // with it off.
                        if (ClientConfig.ExibeErroInterno && interno != null)
                        {
                            message = interno;
                        }
                    }
                }
                catch (JsonReaderException)
                {
                    // Bodies that are not JSON, such as an HTML error page, become the message as
                    // they are.
                    message = text;
                }
                message = message ?? text;
            }
            // With an empty or whitespace body, the message is the numeric status and reason, e.g.
            // 404 - Not Found.
            return new JALBEREXException(message ?? $"{(int)response.StatusCode} - {response.ReasonPhrase}");
        }

        private static string Campo(JObject obj, string nome)
        {
            // OrdinalIgnoreCase lets message and MESSAGE match alike; a value that is not a string
            // comes back as its JSON text.
            return obj.GetValue(nome, StringComparison.OrdinalIgnoreCase)?.ToString();
        }

        private HttpClient HttpClient
        {
            get
            {
                // Created once per instance and reused for all of its requests and for the token
                // call.
                if (_httpClient == null)
                {
                    var handler = new HttpClientHandler();
                    if (!string.IsNullOrEmpty(CertificateSubject))
                    {
                        using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
                        {
                            store.Open(OpenFlags.ReadOnly);
                            // The final false keeps certificates that are not currently valid in
                            // the search. Every match is attached, and no match leaves the handler
                            // without a client certificate.
                            handler.ClientCertificates.AddRange(store.Certificates.Find(X509FindType.FindBySubjectName, CertificateSubject, false));
                        }
                    }
                    _httpClient = new HttpClient(handler);
                }
                return _httpClient;
            }
        }

        private static string BuildUri(string baseUri, object[] parameters)
        {
            // Trailing slashes on the base are dropped so that each added segment brings exactly
            // one slash.
            var uri = new StringBuilder((baseUri ?? string.Empty).TrimEnd('/'));
            parameters = parameters ?? new object[0];
            // An odd count makes the first parameter a path segment and leaves an even rest to
            // pair up; an even count pairs from the start.
            int inicio = parameters.Length % 2;
            if (inicio == 1)
            {
                AddSegment(uri, parameters[0]);
            }

            // Pairs are used only if every name position holds a string; with nothing left to
            // pair, the test is true and no query is added. E.g. ("obter", 5, 6) fails it and
            // gives base/obter/5/6.
            bool pares = Enumerable.Range(inicio, parameters.Length - inicio).Where(i => (i - inicio) % 2 == 0).All(i => parameters[i] is string);
            if (!pares)
            {
                for (int i = inicio; i < parameters.Length; i++)
                {
                    AddSegment(uri, parameters[i]);
                }
                return uri.ToString();
            }

            var query = new List<string>();
            for (int i = inicio; i < parameters.Length; i += 2)
            {
                // Pairs with a null value are left out, so an optional argument that is null is
                // not sent at all; the cast of the name to string relies on the check above.
                if (parameters[i + 1] != null)
                {
                    // Names and values are percent-encoded, e.g. the value "a b" becomes a%20b.
                    query.Add(Uri.EscapeDataString((string)parameters[i]) + "=" + Uri.EscapeDataString(Format(parameters[i + 1])));
                }
            }
            if (query.Count > 0)
            {
                uri.Append('?').Append(string.Join("&", query));
            }
            return uri.ToString();
        }

        private static void AddSegment(StringBuilder uri, object value)
        {
            // Null segments are skipped rather than leaving an empty path step.
            if (value != null)
            {
                uri.Append('/').Append(Uri.EscapeDataString(Format(value)));
            }
        }

        /// <summary>
        /// Datas em ISO 8601, enums pelo número, números e booleanos sem cultura.
        /// </summary>
        private static string Format(object value)
        {
            switch (value)
            {
                case DateTime data:
                    // No offset or fraction of a second is written, so the server gets the
                    // wall-clock time to the second.
                    return data.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                case bool valor:
                    // Written by hand because bool.ToString gives True and False.
                    return valor ? "true" : "false";
                // Must come before the IFormattable case, which every enum also matches and which
                // would send the member name instead of its number.
                case Enum valor:
                    return Convert.ToInt64(valor).ToString(CultureInfo.InvariantCulture);
                case IFormattable valor:
                    // Invariant culture sends 1.5 as 1.5 even where the current culture writes
                    // 1,5.
                    return valor.ToString(null, CultureInfo.InvariantCulture);
                default:
                    // Strings and other types fall back to their own ToString.
                    return value.ToString();
            }
        }
    }
}
