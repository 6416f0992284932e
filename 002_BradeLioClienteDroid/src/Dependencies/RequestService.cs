/*
 * Android implementation of the shared HTTP contract. Each call builds a new HttpClient with a
 * JSON Accept header, an optional Bearer token and any extra headers. The response goes through
 * HandleResponseAsync, which turns failure codes into exceptions before the body is deserialized
 * with the shared settings. GetAsync and PostAsync first check App.ConectividadService and map
 * transport errors and cancellation to the app's own exceptions. PutAsync and DeleteAsync make no
 * check and map nothing. A 401, 403 or 400 with a message field also resets the app to MainPage
 * and clears Settings.
 */
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Resources;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(BradeLio.Cliente.Droid.Dependencies.RequestService))]

namespace BradeLio.Cliente.Droid.Dependencies
{
    /// <summary>
    /// RequestService
    /// </summary>
    public class RequestService : IRequestService
    {
        /// <summary>
        /// The serializer settings
        /// </summary>
        private readonly JsonSerializerSettings _serializerSettings;
        /// <summary>
        /// The request timeout
        /// </summary>
        private readonly int TIME_OUT_REQUEST = 60000;

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestService"/> class.
        /// </summary>
        public RequestService()
        {
            // These settings read camelCase names, normalize dates to UTC, skip JSON nulls so they
            // keep default values, and match enums by name. They are used only for deserializing;
            // request bodies are serialized with JsonConvert defaults.
            _serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                NullValueHandling = NullValueHandling.Ignore
            };
            _serializerSettings.Converters.Add(new StringEnumConverter());
        }

        /// <summary>
        /// Get Async.
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="ct">The ct.</param>
        /// <param name="headers">The headers</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public async Task<TResult> GetAsync<TResult>(string uri, CancellationToken ct, string token = "", List<Tuple<string, string>> headers = null)
        {
            try
            {
                // Without connectivity no request is made, and ServiceConectivityException is
                // thrown instead.
                if (App.ConectividadService.ExisteConexion)
                {
                    HttpClient httpClient = CreateHttpClient(token);
                    // 60000 ms is 60 s. A timeout surfaces as TaskCanceledException, which is an
                    // OperationCanceledException, so it is reported as CancelTaskException, the
                    // same as a caller cancel.
                    httpClient.Timeout = TimeSpan.FromMilliseconds(TIME_OUT_REQUEST);
                    if (headers != null)
                    {
                        AddHeaderParameter(httpClient, headers);
                    }
                    var response = await httpClient.GetAsync(uri, ct);
                    // This throws before the body is read when the status is not a success, so a
                    // failing response is never deserialized as TResult.
                    await HandleResponseAsync(response);
                    var serialized = await response.Content.ReadAsStringAsync();
                    // A malformed body throws a Json.NET exception, which none of the catches
                    // below handle.
                    return await Task.Run(() => JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
                }
                throw new ServiceConectivityException();
            }
            catch (HttpRequestException)
            {
                // This also catches the HttpRequestException that HandleResponseAsync throws for
                // other failure codes, and replaces it with the localized ErrorRequest text, so
                // the response body carried in its message is dropped.
                throw new Exception(AppResources.ErrorRequest);
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation, timeouts, and Java socket or I/O errors all become
                // CancelTaskException.
                throw new CancelTaskException();
            }
            catch (Java.Net.SocketException ex)
            {
                throw new CancelTaskException();
            }
            catch (Java.IO.IOException ex)
            {
                throw new CancelTaskException();
            }
        }

        /// <summary>
        /// Post Async.
        /// </summary>
        /// <typeparam name="TData">The type of the t data.</typeparam>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="data">The data.</param>
        /// <param name="ct">The CancellationToken.</param>
        /// <param name="token">The token.</param>
        /// <param name="peticionSeguridad">if set to <c>true</c> [peticion seguridad].</param>
        /// <param name="headers">The headers</param>
        public async Task<TResult> PostAsync<TData, TResult>(string uri, TData data, CancellationToken ct, string token = "", List<Tuple<string, string>> headers = null, bool peticionSeguridad = false)
        {
            try
            {
                if (App.ConectividadService.ExisteConexion)
                {
                    HttpClient httpClient = CreateHttpClient(token);
                    StringContent content = null;
                    if (headers != null)
                    {
                        AddHeaderParameter(httpClient, headers);
                    }
                    if (peticionSeguridad)
                    {
                        // With peticionSeguridad, data.ToString() is sent as form-urlencoded, so
                        // TData must already render as an encoded form string; otherwise the data
                        // is serialized to JSON.
                        content = new StringContent(data.ToString(), Encoding.UTF8, "application/x-www-form-urlencoded");
                    }
                    else
                    {
                        content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
                    }
                    httpClient.Timeout = TimeSpan.FromMilliseconds(TIME_OUT_REQUEST);
                    var response = await httpClient.PostAsync(uri, content, ct);
                    await HandleResponseAsync(response);
                    var serialized = await response.Content.ReadAsStringAsync();
                    return await Task.Run(() => JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
                }
                throw new ServiceConectivityException();
            }
            catch (HttpRequestException)
            {
                throw new Exception(AppResources.ErrorRequest);
            }
            catch (OperationCanceledException ex)
            {
                throw new CancelTaskException();
            }
            catch (Java.Net.SocketException ex)
            {
                throw new CancelTaskException();
            }
            catch (Java.IO.IOException ex)
            {
                throw new CancelTaskException();
            }
        }

        /// <summary>
        /// PutAsync
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="data">The data.</param>
        /// <param name="token">The token.</param>
        /// <param name="headers">The headers</param>
        /// <returns></returns>
        public async Task<TResult> PutAsync<TResult>(string uri, TResult data, string token = "", List<Tuple<string, string>> headers = null)
        {
            // No connectivity check, no timeout override (HttpClient's default 100 s applies), no
            // cancellation token and no exception mapping.
            HttpClient httpClient = CreateHttpClient(token);
            if (headers != null)
            {
                AddHeaderParameter(httpClient, headers);
            }
            // The same TResult type is sent and expected back. The content type is replaced with
            // plain application/json, without the charset that StringContent added.
            StringContent content = new StringContent(JsonConvert.SerializeObject(data));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            var response = await httpClient.PutAsync(uri, content);
            await HandleResponseAsync(response);
            var serialized = await response.Content.ReadAsStringAsync();
            return await Task.Run(() => JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
        }

        /// <summary>
        /// DeleteAsync
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public async Task DeleteAsync(string uri, string token = "")
        {
            // Only the status code is checked; a body on success is ignored.
            HttpClient httpClient = CreateHttpClient(token);
            var response = await httpClient.DeleteAsync(uri);
            await HandleResponseAsync(response);
        }

        /// <summary>
        /// Creates the HTTP client.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        private HttpClient CreateHttpClient(string token = "")
        {
            // A new client per call keeps the token and the added headers limited to this one
            // request.
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (!string.IsNullOrEmpty(token))
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            return httpClient;
        }

        /// <summary>
        /// Add headers at HTTP client.
        /// </summary>
        /// <param name="httpClient">The instance httpClient.</param>
        /// <param name="headers">The parameters added at header.</param>
        private void AddHeaderParameter(HttpClient httpClient, List<Tuple<string, string>> headers)
        {
            // Callers pass a non-null list. DefaultRequestHeaders.Add validates each header and
            // throws on an invalid or content-only name, and a repeated name adds another value.
            if (httpClient != null)
            {
                foreach (var header in headers)
                {
                    httpClient.DefaultRequestHeaders.Add(header.Item1, header.Item2);
                }
            }
        }

        /// <summary>
        /// Handle the response.
        /// </summary>
        /// <param name="response">The HTTP response.</param>
        private async Task HandleResponseAsync(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // Only 403, 401 and 400 bodies are inspected; any other failure code falls through
                // to an HttpRequestException carrying the raw body.
                if (response.StatusCode == System.Net.HttpStatusCode.Forbidden || response.StatusCode == System.Net.HttpStatusCode.Unauthorized || response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    var definition = new { error = string.Empty, error_description = string.Empty ,message =string.Empty };
                    // The body is parsed against a shape with error, error_description and
                    // message. An empty body gives null, and non-JSON text throws here.
                    var obj = JsonConvert.DeserializeAnonymousType(content, definition);
                    //Si el objeto tiene esta variable, es una respuesta de la VISA no del servicio de autenticación
                    if (obj == null || string.IsNullOrEmpty(obj.message))
                    {
                        // With no message (or a null obj), this is reported as an authentication
                        // failure carrying error_description, which is null when obj is null.
                        throw new ServiceAuthenticationException(obj?.error_description);
                    }
                    else
                    {
                        //Vamos al login principald de la App
                        await App.EstablecerPaginaRaizAsync(new MainPage());
                        //Limpiar variables
                        Settings.Clear();
                        // This is thrown after navigating to MainPage and clearing Settings, so
                        // the caller gets TokenExpirado with the session already reset. No catch
                        // in GetAsync or PostAsync matches a plain Exception.
                        throw new Exception(AppResources.TokenExpirado);
                    }
                }
                throw new HttpRequestException(content);
            }
        }
    }
}
