/*
 * Sends each command as a POST over a new HttpClient that is disposed when the command ends. An
 * Authorization header is attached only when a token was obtained. The token is cached on the
 * shared settings object, so every instance and every call reuses it until its Expiration passes.
 * Any non-success answer, from the token endpoint or the command, becomes a JALBEREXException
 * carrying the status code, reason phrase and body.
 */
using JALBEREX.Common;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Cliente HTTP do transelevador: envia os comandos em JSON ao endereço configurado em
    /// AppSettings.Machine.Transelevador, com o token obtido em Token.Url e guardado em
    /// TokenResponse até expirar.
    /// </summary>
    public class TranselevadorClient
    {
        /// <summary>
        /// The expression is evaluated on each access, so a change to
        /// AppSettings.Machine.Transelevador is seen by the next call.
        /// </summary>
        private static TranselevadorSettings Settings => AppSettings.Machine.Transelevador;

        public async Task ExecuteCommandAsync(string url, string json)
        {
            using (var client = CriarHttpClient())
            {
                // The token is fetched with the same client before the command request, so one
                // handler serves both calls.
                var token = await ObterToken(client);
                var request = new HttpRequestMessage(HttpMethod.Post, url)
                {
                    Content = new StringContent(json, Encoding.UTF8, "application/json")
                };
                if (token != null)
                {
                    // A token with no Token_Type falls back to the Bearer scheme.
                    request.Headers.Authorization = new AuthenticationHeaderValue(token.Token_Type ?? "Bearer", token.Access_Token);
                }

                var response = await client.SendAsync(request);
                if (!response.IsSuccessStatusCode)
                {
                    string conteudo = await response.Content.ReadAsStringAsync();
                    // For example, a 500 with reason Internal Server Error and an empty body gives
                    // "500 - Internal Server Error" once Trim drops the trailing space.
                    throw new JALBEREXException(string.Format("{0} - {1} {2}", (int)response.StatusCode, response.ReasonPhrase, conteudo).Trim());
                }
            }
        }

        private static HttpClient CriarHttpClient()
        {
            var handler = new HttpClientHandler();
            if (!Settings.ValidarCertificado)
            {
                handler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true;
            }
            return new HttpClient(handler);
        }

        /// <summary>
        /// Sem Token.Url configurado os comandos vão sem autenticação. O token é renovado quando
        /// falta ou expirou.
        /// </summary>
        private static async Task<TranselevadorToken> ObterToken(HttpClient client)
        {
            if (Settings.Token == null || string.IsNullOrEmpty(Settings.Token.Url))
            {
                return null;
            }

            // Expiration is compared with UtcNow, so it has to hold a UTC time. A null
            // TokenResponse forces the first request.
            if (Settings.TokenResponse == null || Settings.TokenResponse.Expiration <= DateTime.UtcNow)
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Settings.Token.Url)
                {
                    Content = new StringContent(JsonConvert.SerializeObject(Settings.Token.GetLogin()), Encoding.UTF8, "application/json")
                };
                if (!string.IsNullOrEmpty(Settings.Token.Authorization))
                {
                    request.Headers.TryAddWithoutValidation("Authorization", Settings.Token.Authorization);
                }

                var response = await client.SendAsync(request);
                // The body is read before the status check so that the error message can include
                // it.
                string conteudo = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    throw new JALBEREXException(string.Format("Token: {0} - {1} {2}", (int)response.StatusCode, response.ReasonPhrase, conteudo).Trim());
                }
                // Stored on the static settings, so the next command reuses it without a new
                // request.
                Settings.TokenResponse = JsonConvert.DeserializeObject<TranselevadorToken>(conteudo);
            }

            return Settings.TokenResponse;
        }
    }
}
