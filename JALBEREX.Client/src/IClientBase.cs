/*
 * Declares the contract for an HTTP client that keeps a base address, a media type and token
 * settings, and offers typed get, post, put, delete and file calls. The request arguments for
 * these calls arrive as params arrays, and serialize and deserialize helpers are declared
 * alongside them.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace JALBEREX.Client
{
    public interface IClientBase
    {
        string BaseUri { get; set; }
        string MediaType { get; set; }
        bool UseToken { get; set; }
        object TokenLogin { get; set; }
        TokenResponse TokenResponse { get; set; }
        string TokenUrl { get; set; }
        TokenResponseEvent TokenResponseEvent { get; set; }
        string CertificateSubject { get; set; }


        void Initialize(string baseUri);
        void Initialize(string baseUri, string mediaType);
        void Initialize(string baseUri, string mediaType, string certificateSubject);
        void SetBaseUri(string baseUri);
        Task<T> GetAsync<T>(params object[] parameters);
        Task<byte[]> GetFileAsync(params object[] parameters);
        Task<T> PostAsync<T>(object body, params object[] parameters);
        Task<T> PostFileAsync<T>(byte[] file = null, string filepath = null, params object[] parameters);
        Task<T> PutAsync<T>(object body, params object[] parameters);
        Task DeleteAsync(params object[] parameters);
        /// <summary>
        /// Unlike the other calls, this one takes the base address and HTTP method directly. The
        /// body defaults to null, and the parameters are an empty array when none are passed.
        /// </summary>
        Task<T> SendAsync<T>(string baseUri, HttpMethod method, object body = null, params object[] parameters);
        StringContent Serialize(object body);
        T DeSerialize<T>(object result);
    }

    public delegate void TokenResponseEvent(object token);
}
