/*
 * Declares a generic HTTP contract with one call per verb, each returning the response as TResult.
 * A token left at the default empty string means no session token is sent, and headers are
 * name/value tuples, so one name can appear more than once. Only GetAsync and PostAsync take a
 * CancellationToken. It sits before the optional parameters, so callers pass it positionally and
 * name any later optional argument they want to skip to.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BradeLio.Cliente.Contracts
{
    /// <summary>
    /// PutAsync sends and returns the same type, so the request body and the response must share
    /// one shape. DeleteAsync yields only completion, with no result and no custom headers. The
    /// peticionSeguridad flag exists on PostAsync alone.
    /// </summary>
    public interface IRequestService
    {
        /// <summary>
        /// Servicio que consume archivo JSON de una uri mediante el método GET del protocolo HTTP
        /// </summary>
        /// <typeparam name="TResult">Clase contenedora del JSON de salida</typeparam>
        /// <param name="uri">Dirección URL del API a consumir</param>
        /// <param name="token">[opcional] Token de sesión para APIS con seguridad</param>
        /// <param name="headers">[opcional] Coleccion de encabezados personalizados para la solicitud</param>
        /// <param name="ct">Token de cancelacion</param>
        /// <returns>Retorna un objeto de tipo TResult con la informacion contenida en el tipo de dato enviado como parámetro</returns>
        Task<TResult> GetAsync<TResult>(string uri, CancellationToken ct, string token = "", List<Tuple<string, string>> headers = null);

        /// <summary>
        /// Servicio que consume archivo JSON de una uri mediante el método POST del protocolo HTTP
        /// </summary>
        /// <typeparam name="TData">Clase contenedora del JSON de entrada</typeparam>
        /// <typeparam name="TResult">Clase contenedora del JSON de salida</typeparam>
        /// <param name="uri">Dirección URL del API a consumir</param>
        /// <param name="data">[opcional] Objeto que contiene los parámetros necesarios para el request del servicio</param>
        /// <param name="token">[opcional] Token de sesión para APIS con seguridad</param>
        /// <param name="headers">[opcional] Coleccion de encabezados personalizados para la solicitud</param>        
        /// <param name="ct">Token de cancelacion</param>
        /// <param name="peticionSeguridad">[opcional] true si la peticion es enviada a la autenticación del api </param>
        /// <returns>Retorna un objeto de tipo TResult con la informacion contenida en el tipo de dato enviado como parámetro</returns>
        Task<TResult> PostAsync<TData, TResult>(string uri, TData data, CancellationToken ct, string token = "", List<Tuple<string, string>> headers = null, bool peticionSeguridad = false);

        /// <summary>
        /// Servicio que consume archivo JSON de una uri mediante el método PUT del protocolo HTTP
        /// </summary>
        /// <typeparam name="TResult">Clase contenedora del JSON de salida</typeparam>
        /// <param name="uri">Dirección URL del API a consumir</param>
        /// <param name="data">[opcional] Objeto que contiene los parámetros necesarios para el request del servicio</param>
        /// <param name="token">[opcional] Token de sesión para APIS con seguridad</param>
        /// <param name="headers">[opcional] Coleccion de encabezados personalizados para la solicitud</param>
        /// <returns>Retorna un objeto de tipo TResult con la informacion contenida en el tipo de dato enviado como parámetro</returns>
        Task<TResult> PutAsync<TResult>(string uri, TResult data, string token = "", List<Tuple<string, string>> headers = null);

        /// <summary>
        /// Servicio que consume archivo JSON de una uri mediante el método DELETE del protocolo HTTP
        /// </summary>
        /// <param name="uri">Dirección URL del API a consumir</param>
        /// <param name="token">[opcional] Token de sesión para APIS con seguridad</param>
        /// <returns>Retorna una tarea</returns>
        Task DeleteAsync(string uri, string token = "");
    }
}
