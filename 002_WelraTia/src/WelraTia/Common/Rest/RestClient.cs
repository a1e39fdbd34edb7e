/*
 * Sends JSON HTTP requests to one of two base URLs, chosen by an environment header on the
 * incoming request, and records each exchange as a Privinex log row. Each public verb method
 * builds the URL, copies selected headers, serializes the body and snapshots the request in the
 * shared privinex field. It then sends through one static HttpClient, completes and saves the log,
 * and deserializes the reply. SetDb must be called before any request, because logging uses its
 * repositories. Transport failures are logged as status 500 and rethrown as RestClientException;
 * unreadable bodies become GalronixException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Settings;
using Microsoft.AspNetCore.Http;
using WelraTia.Common.Exceptions;
using WelraTia.Common.Settings;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Common.Rest {
    
    /// <summary>
    /// Holds the homologation and production base URLs; subclasses assign one to
    /// EnvironmentBaseUrls so GetBaseUrl can pick between them.
    /// </summary>
    public class EnvironmentBaseUrls {
        
        public EnvironmentBaseUrls( string homolog, string prod ) {
            this.Homolog = homolog;
            this.Prod = prod;
        }

        public string Homolog { get; set; }
        public string Prod { get; set; }
    }

    public abstract class RestClient
    {
        /// <summary>
        /// Names of incoming headers forwarded to the remote service. Matching uses string equality
        /// through Contains, so it is exact and case-sensitive; the list is empty by default, so
        /// nothing is forwarded unless a subclass fills it.
        /// </summary>
        protected string[] ExpectedHeaders { get; set; } = Array.Empty<string>();
        /// <summary>
        /// Written into PrivinexType of every log row started after SetType.
        /// </summary>
        private string Type = "";
        /// <summary>
        /// One client is shared by all instances and subclasses, so its settings, such as Timeout,
        /// apply everywhere.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();
        /// <summary>
        /// Used to serialize request bodies and logged headers: camelCase names, nulls omitted.
        /// Responses are read by ReadFromJsonAsync with the library's web defaults, not these
        /// options.
        /// </summary>
        private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions {
            AllowTrailingCommas = true,
            WriteIndented = false,
            PropertyNameCaseInsensitive = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
        };
        private ICntRepository? _cntRepo;
        private IIniService? _iniService;
        private IPrivinexRepository? _privinexRepo;
        /// <summary>
        /// Log row for the request in flight: IniciaLog creates it and FinalizarLog or
        /// FinalizarLogErro completes it, so calls on one instance must not overlap.
        /// </summary>
        private Privinex? privinex;

        protected RestClient() { }

        protected EnvironmentBaseUrls EnvironmentBaseUrls { get; set; } = null!;

        /// <summary>
        /// Status of the last response this instance received; it keeps its previous value when the
        /// send throws.
        /// </summary>
        public HttpStatusCode? StatusCode { get; private set; }

        /// <summary>
        /// Incoming request headers, read both for the environment and for forwarding, so they must
        /// be set before any call.
        /// </summary>
        public IHeaderDictionary? Headers { get; set; }

        public void SetDb(ICntRepository cntRepo, IPrivinexRepository privinexRepo, IIniService iniService) {
            this._cntRepo = cntRepo;
            this._privinexRepo = privinexRepo;
            this._iniService = iniService;
        }

        public void SetType(string type)
        {
            this.Type = type;
        }

        /// <summary>
        /// HttpClient only accepts a Timeout change before it sends its first request, and the
        /// change affects every RestClient because the client is static.
        /// </summary>
        public void SetCustomTimeOut(TimeSpan timeout)
        {
            _client.Timeout = timeout;
        }

        /// <summary>
        /// Snapshots the method, full URL, query, masked headers and body before sending. The body
        /// is read synchronously, which works because StringContent can be read again when it is
        /// sent.
        /// </summary>
        private void IniciaLog(HttpRequestMessage request)
        {
            privinex = new Privinex
            {
                PrivinexType = this.Type,
                PrivinexIp = "Log detalhado",
                PrivinexRequestTime = DateTime.Now,
                PrivinexMethod = request.Method.Method,
                PrivinexPath = request.RequestUri!.ToString(),
                PrivinexQueryString = request.RequestUri.Query,
                PrivinexRequestHeaders = JsonSerializer.Serialize(MascaraHeaders(request.Headers), _jsonOptions),
                PrivinexRequestBody = request.Content?.ReadAsStringAsync().Result
            };
        }

        /// <summary>
        /// Keeps each header name but replaces the values of sensitive ones with "***"; ToList
        /// materializes the result before it is serialized.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, IEnumerable<string>>> MascaraHeaders(HttpRequestHeaders headers)
        {
            return headers.Select(h => new KeyValuePair<string, IEnumerable<string>>(
                h.Key, HeaderSensivel(h.Key) ? new[] { "***" } : h.Value)).ToList();
        }

        /// <summary>
        /// Uses a substring match on the lower-cased name, so "Authorization" and "X-Api-Key" both
        /// qualify, as does any name that contains one of these fragments.
        /// </summary>
        private static bool HeaderSensivel(string nome)
        {
            var n = nome.ToLowerInvariant();
            return n.Contains("token") || n.Contains("key") || n.Contains("authorization")
                || n.Contains("secret") || n.Contains("senha") || n.Contains("password");
        }

        /// <summary>
        /// Saves the log only when the INI key LOGASOERRO in section CADGF equals "N", which is
        /// also the default when the key is absent; any other value skips logging. SendAsync's
        /// default completion option buffers the body read here, so ReadFromJsonAsyncOrExcept can
        /// still read it afterwards.
        /// </summary>
        private async Task FinalizarLog(HttpResponseMessage response)
        {
            string desativaLog = await _iniService.FindBySectionAndKey("CADGF", "LOGASOERRO", "N");
            if (desativaLog == "N")
            {
                privinex.PrivinexResponseTime = DateTime.Now;
                privinex.PrivinexStatusCode = (int)response.StatusCode;
                privinex.PrivinexResponseBody = response.Content == null ? null : await response.Content.ReadAsStringAsync();

                privinex.PrivinexId = await _cntRepo.GenerateNext("PRIVINEX", 0);

                _privinexRepo.Add(privinex);
                await _privinexRepo.Commit();
            }
        }

        /// <summary>
        /// Logs a transport failure as status 500 with the exception message as the body; unlike
        /// FinalizarLog, it does not consult the INI switch.
        /// </summary>
        private async Task FinalizarLogErro(HttpRequestException ex)
        {
            privinex.PrivinexResponseTime = DateTime.Now;
            privinex.PrivinexStatusCode = 500;
            privinex.PrivinexResponseBody = ex.Message;

            privinex.PrivinexId = await _cntRepo.GenerateNext("PRIVINEX", 0);

            _privinexRepo.Add(privinex);
            await _privinexRepo.Commit();
        }

        /// <summary>
        /// Concatenates without a separator, so the endpoint must bring its own leading slash: a
        /// base ending in "/api" plus "/notas" gives ".../api/notas".
        /// </summary>
        private string Url(string endpoint)
        {
            return this.GetBaseUrl() + endpoint;
        }

        private string UrlWithPathParam(string endpoint, string pathParam)
        {
            return this.Url( endpoint ) + "/" + pathParam;
        }

        /// <summary>
        /// The query string is appended as given, so it must start with "?": "/notas" plus "?ano=2"
        /// gives "/notas?ano=2".
        /// </summary>
        private string UrlWithQueryString(string endpoint, string queryString)
        {
            return this.Url( endpoint ) + queryString;
        }

        /// <summary>
        /// Hook run by SetHeaders after cache-control and before the forwarded headers, so
        /// subclasses can add fixed headers.
        /// </summary>
        public virtual void SetCustomHeader( HttpRequestMessage request )
        {
        }

        /// <summary>
        /// Throws RestClientException when the environment header is absent, empty or whitespace.
        /// </summary>
        protected string GetAmbiente()
        {
            if( this.Headers.TryGetValue( HeaderParamConstants.GalronixAmbiente, out var ambiente ) == false
                || string.IsNullOrWhiteSpace( ambiente ) )
            {
                throw new RestClientException( Resource.EnvironmentNotSpecified );
            }

            return ambiente!;
        }

        /// <summary>
        /// Accepts only the exact strings GalronixEnvironment.Homolog and GalronixEnvironment.Prod,
        /// because the switch compares ordinally and is case-sensitive; any other value throws,
        /// with that value in the message.
        /// </summary>
        private string GetBaseUrl()
        {
            var ambiente = this.GetAmbiente();

            switch( ambiente )
            {
                case GalronixEnvironment.Homolog:
                    return this.EnvironmentBaseUrls.Homolog;

                case GalronixEnvironment.Prod:
                    return this.EnvironmentBaseUrls.Prod;

                default:
                    throw new RestClientException( string.Format( Resource.InvalidEnvironment, ambiente ) );
            }
        }

        public async Task<T?> Post<T>(string endpoint, object body, TimeSpan? timeout = null)
        {
            // The URL is built outside the try block, so a missing or invalid environment throws
            // before any logging starts.
            var url = this.Url(endpoint);

            try
            {
                // Without a timeout this token never cancels, and only the client's Timeout
                // applies. A cancellation surfaces as TaskCanceledException, which the catch below
                // does not handle, so it leaves no log row.
                using var cts = timeout.HasValue ? new CancellationTokenSource(timeout.Value) : new CancellationTokenSource();
                
                var request = new HttpRequestMessage(HttpMethod.Post, url);

                this.SetHeaders(request, this.Headers);

                if( body != null )
                {
                    SetBodyJson(request, body);
                }
               
                // Must run before SendAsync, because it reads the request content and creates the
                // row that the Finalizar methods fill.
                IniciaLog(request);

                var response = await _client.SendAsync(request, cts.Token);

                this.StatusCode = response.StatusCode;

                // Logging happens before deserialization, so a row is saved even when the body
                // later fails to parse.
                await this.FinalizarLog(response);

                // The status code is not checked here: an error status with a JSON body is
                // deserialized like a success, so callers inspect StatusCode.
                return await this.ReadFromJsonAsyncOrExcept<T>(response);
            }
            catch (HttpRequestException ex)
            {
                // Only HttpRequestException reaches this point; exceptions from logging or
                // deserialization pass through unchanged.
                await this.FinalizarLogErro(ex);

                throw new RestClientException(url, ex);
            }
        }

        public async Task<T?> Patch<T>(string endpoint, object id, object body)
        {
            // The id becomes a path segment through ToString, so 42 gives ".../endpoint/42".
            string url = this.UrlWithPathParam(endpoint, id.ToString()!);

            try
            {
                HttpRequestMessage request = new HttpRequestMessage( HttpMethod.Patch, url );

                this.SetHeaders(request, this.Headers);
                SetBodyJson( request, body );

                IniciaLog(request);

                var response = await _client.SendAsync( request );

                this.StatusCode = response.StatusCode;

                await this.FinalizarLog(response);

                return await this.ReadFromJsonAsyncOrExcept<T>( response );
            }
            catch( HttpRequestException ex )
            {
                await this.FinalizarLogErro(ex);

                throw new RestClientException( url, ex );
            }
        }

        public async Task<T?> Put<T>(string endpoint, object body)
        {
            var url = this.Url(endpoint);

            try
            {
                var request = new HttpRequestMessage(HttpMethod.Put, url);

                this.SetHeaders(request, this.Headers);
                SetBodyJson(request, body);

                IniciaLog(request);

                var response = await _client.SendAsync(request);

                this.StatusCode = response.StatusCode;

                await this.FinalizarLog(response);

                return await this.ReadFromJsonAsyncOrExcept<T>(response);
            }
            catch (HttpRequestException ex)
            {
                await this.FinalizarLogErro(ex);

                throw new RestClientException(url, ex);
            }
        }

        public async Task<T?> Get<T>(string endpoint)
        {
            var url = this.Url(endpoint);

            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, url);

                this.SetHeaders(request, this.Headers);

                IniciaLog(request);

                var response = await _client.SendAsync(request);
                
                this.StatusCode = response.StatusCode;

                await this.FinalizarLog(response);

                return await this.ReadFromJsonAsyncOrExcept<T>(response);
            }
            catch (HttpRequestException ex)
            {
                await this.FinalizarLogErro(ex);

                throw new RestClientException(url, ex);
            }
        }

        public async Task<T?> GetWithQueryString<T>(string endpoint, string queryString)
        {
            var url = this.UrlWithQueryString(endpoint, queryString);

            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, url);

                this.SetHeaders(request, this.Headers);

                IniciaLog(request);

                var response = await _client.SendAsync(request);

                this.StatusCode = response.StatusCode;

                await this.FinalizarLog(response);

                return await this.ReadFromJsonAsyncOrExcept<T>(response);
            }
            catch (HttpRequestException ex)
            {
                await this.FinalizarLogErro(ex);

                throw new RestClientException(url, ex);
            }
        }

        public async Task<T?> GetWithPathParam<T>(string endpoint, string pathParam)
        {
            var url = this.UrlWithPathParam(endpoint, pathParam);

            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, url);

                this.SetHeaders(request, this.Headers);

                IniciaLog(request);

                var response = await _client.SendAsync(request);

                this.StatusCode = response.StatusCode;

                await this.FinalizarLog(response);

                return await this.ReadFromJsonAsyncOrExcept<T>(response);
            }
            catch (HttpRequestException ex)
            {
                await this.FinalizarLogErro(ex);

                throw new RestClientException(url, ex);
            }
        }

        public async Task<T?> Delete<T>(string endpoint, object body)
        {
            var url = this.Url(endpoint);

            try
            {
                var request = new HttpRequestMessage(HttpMethod.Delete, url);

                this.SetHeaders(request, this.Headers);
                SetBodyJson(request, body);

                IniciaLog(request);

                var response = await _client.SendAsync(request);

                this.StatusCode = response.StatusCode;

                await this.FinalizarLog(response);

                return await this.ReadFromJsonAsyncOrExcept<T>(response);
            }
            catch (HttpRequestException ex)
            {
                await this.FinalizarLogErro(ex);

                throw new RestClientException(url, ex);
            }
        }

        /// <summary>
        /// Returns the response content unparsed, for callers that read it themselves; the status
        /// is only recorded in StatusCode.
        /// </summary>
        public async Task<HttpContent?> GetHttpContent(string endpoint, string pathParam)
        {
            var url = this.UrlWithPathParam(endpoint, pathParam);

            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, url);

                this.SetHeaders(request, this.Headers);

                IniciaLog(request);

                var response = await _client.SendAsync(request);
               
                this.StatusCode = response.StatusCode;

                await this.FinalizarLog(response);

                return response.Content;
            }
            catch (HttpRequestException ex)
            {
                await this.FinalizarLogErro(ex);

                throw new RestClientException(url, ex);
            }
        }

        /// <summary>
        /// Serializes with _jsonOptions and sends the result as UTF-8 application/json; null
        /// properties are dropped, so the remote side sees them as absent.
        /// </summary>
        private static void SetBodyJson(HttpRequestMessage request, object body)
        {
            var json = JsonSerializer.Serialize(body, _jsonOptions);

            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Order: the fixed cache-control header first, then the subclass hook, then the forwarded
        /// incoming headers.
        /// </summary>
        private void SetHeaders(HttpRequestMessage request, IHeaderDictionary? headers)
        {
            request.Headers.Add("cache-control", "no-cache");
            this.SetCustomHeader(request);

            foreach( var (headerName, headerValue) in headers! )
            {
                if( ExpectedHeaders.Contains(headerName!) )
                {
                    // The StringValues conversion joins several values for one header into a
                    // single comma-separated string.
                    request.Headers.Add(headerName!, (string?)headerValue);
                }
            }
        }

        /// <summary>
        /// Any failure to read the body as T, including an HTML error page or an empty body,
        /// becomes a GalronixException that carries the last status code and the raw body text.
        /// </summary>
        private async Task<T?> ReadFromJsonAsyncOrExcept<T>(HttpResponseMessage response)
        {
            try
            {
                return await response.Content.ReadFromJsonAsync<T>();
            }
            catch( Exception )
            {
                var statusCode = this.StatusCode;
                var response_content = await response.Content.ReadAsStringAsync();
                throw new GalronixException(statusCode, null, response_content);
            }
        }
    }
}
