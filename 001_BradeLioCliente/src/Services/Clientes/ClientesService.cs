/*
 * Wraps the client-account backend calls, each returning a ResultadoServicio<T> and passing the
 * caller's CancellationToken through to PeticionServicio. The methods use two patterns. Simple
 * reads pass a method path, and sometimes a getRemote flag, to the generic PeticionServicio<T> and
 * return its result as is. The other methods pass a lambda that builds and sends the HTTP request
 * on the client PeticionServicio supplies, then deserialize the returned JSON string into
 * ResultadoServicio<T>. When that response is unsuccessful or has no data, the caller gets a
 * fresh, empty ResultadoServicio<T> instead of an exception from here.
 */
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Security;
using BradeLio.Cliente.Models.Services;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BradeLio.Cliente.Services.Clientes
{
    public partial class ClientesService : IClientesService
    {
        public const string CONVERTIR_A_BASE64_KEY = "ConvertirBase64Archivo";
        /// <summary>
        /// Delegates to the generic overload with getRemote set to true, so
        /// PeticionServicio&lt;T&gt; builds and parses the request itself.
        /// </summary>
        public async Task<ResultadoServicio<ConceptoPagoDTO>> ObtenerConceptosEstatusAsync(CancellationToken cancellationToken)
        {
            var resultado = await PeticionServicio<ConceptoPagoDTO>(CatalogoMetodoPeticion.ObtenerConceptoEstatus, getRemote: true, cancellationToken: cancellationToken);
            return resultado;
        }
        /// <summary>
        /// Posts the contract and service numbers and returns the deserialized equipment result. An
        /// unsuccessful or empty response yields the default ResultadoServicio created first.
        /// </summary>
        public async Task<ResultadoServicio<ConsumidorEquipo>> ConsultaEquipoInstalado(string noContrato, int noServicio, CancellationToken cancellationToken)
        {
            var resultado = new ResultadoServicio<ConsumidorEquipo>();
            var response = await PeticionServicio("Cliente", CatalogoMetodoPeticion.ConsultarEquipoInstalado, PostResultType.JsonString, async client =>
            {
                // Anonymous payload: Newtonsoft serializes its property names exactly as written,
                // so the JSON keys are NumeroContrato, NumeroServicio and Aplicacion.
                var botonData = new
                {
                    NumeroContrato = noContrato,
                    NumeroServicio = noServicio,
                    Aplicacion = Settings.SecurityGuidApp,
                };

                // The body is sent as UTF-8 JSON with the application/json media type.
                HttpContent contentValue = new StringContent(JsonConvert.SerializeObject(botonData), Encoding.UTF8, "application/json");
                return await client.PostAsync(CatalogoMetodoPeticion.ConsultarEquipoInstalado, contentValue);
            }, cancellationToken: cancellationToken);

            // Both checks are needed: a successful call with no body, or a failed call, leaves
            // resultado as the empty instance instead of deserializing null.
            if (response.Data != null && response.IsSuccess)
            {
                resultado = JsonConvert.DeserializeObject<ResultadoServicio<ConsumidorEquipo>>(response.Data);
            }
            return resultado;
        }
        /// <summary>
        /// Issues a GET with the statement identifier as the folio query value and returns the
        /// deserialized statement result.
        /// </summary>
        public async Task<ResultadoServicio<AccountTransferStatement>> GetPDFAsync(string account, CancellationToken cancellationToken)
        {
            var resultado = new ResultadoServicio<AccountTransferStatement>();

            // The same path with query is built twice: once as the identifier passed to
            // PeticionServicio and once as the actual request URI. For example, account "A1" gives
            // ObtenerPDF + "?folio=A1" in both places.
            var response = await PeticionServicio("Cliente", CatalogoMetodoPeticion.ObtenerPDF + "?folio=" + account, PostResultType.JsonString, async client =>
            {
                return await client.GetAsync(CatalogoMetodoPeticion.ObtenerPDF + "?folio=" + account);
            }, cancellationToken: cancellationToken);

            if (response.Data != null && response.IsSuccess)
            {
                resultado = JsonConvert.DeserializeObject<ResultadoServicio<AccountTransferStatement>>(response.Data);
            }
            return resultado;
        }


        /// <summary>
        /// Posts the statement so the server can record the download, and returns the server's
        /// echoed result.
        /// </summary>
        public async Task<ResultadoServicio<AccountTransferStatement>> RegistraEdoCtaDownAsync(AccountTransferStatement account, CancellationToken cancellationToken)
        {
            var resultado = new ResultadoServicio<AccountTransferStatement>();

            var response = await PeticionServicio("Cliente", CatalogoMetodoPeticion.ConsumidorRegistraDownloadEdoCta, PostResultType.JsonString, async client =>
            {
                // Wraps the statement under an "account" property, so the body is an object
                // containing it rather than the bare statement.
                var botonData = new
                {
                    account = account
                  
                };

                HttpContent contentValue = new StringContent(JsonConvert.SerializeObject(botonData), Encoding.UTF8, "application/json");
                return await client.PostAsync(CatalogoMetodoPeticion.ConsumidorRegistraDownloadEdoCta, contentValue);
            }, cancellationToken: cancellationToken);

            if (response.Data != null && response.IsSuccess)
            {
                resultado = JsonConvert.DeserializeObject<ResultadoServicio<AccountTransferStatement>>(response.Data);
            }
            return resultado;
        }

        public async Task<ResultadoServicio<ClienteServicioDTO>> ObtenerServicioClienteAsync(string guidCliente, CancellationToken cancellationToken)
        {

            // Appends guidCliente as a query value and leaves getRemote at the overload's default.
            var resultado = await PeticionServicio<ClienteServicioDTO>(CatalogoMetodoPeticion.ObtenerServicioClientePorGuid + $"?guidCliente={guidCliente}", cancellationToken: cancellationToken);
            return resultado;
        }

        /// <summary>
        /// Precondition: consumidorParcial and its Cliente must be non-null, because both are
        /// dereferenced before any request is made.
        /// </summary>
        public async Task<ResultadoServicio<ClienteGeneralDTO>> ActualizarInformacionClienteAsync(ConsumidorParcial consumidorParcial, CancellationToken cancellationToken)
        {
            var resultado = new ResultadoServicio<ClienteGeneralDTO>();

            // A null or empty GuidCliente is replaced with the text form of Guid.Empty, so the
            // field is never serialized as null or empty. This change is made on the caller's own
            // object.
            if (string.IsNullOrEmpty(consumidorParcial.Cliente.GuidCliente))
                consumidorParcial.Cliente.GuidCliente = Guid.Empty.ToString();

            var response = await PeticionServicio("Cliente", CatalogoMetodoPeticion.ActualizarClienteParcial, PostResultType.JsonString, async client =>
            {
                // ReferenceLoopHandling.Ignore makes Newtonsoft skip properties that point back to
                // an object already being serialized, instead of throwing on a cycle.
                HttpContent contentValue = new StringContent(JsonConvert.SerializeObject(consumidorParcial, new JsonSerializerSettings
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                }), Encoding.UTF8, "application/json");
                return await client.PostAsync(CatalogoMetodoPeticion.ActualizarClienteParcial, contentValue);
            }, cancellationToken: cancellationToken);

            if (response.Data != null && response.IsSuccess)
            {
                resultado = JsonConvert.DeserializeObject<ResultadoServicio<ClienteGeneralDTO>>(response.Data);
            }
            return resultado;
        }

        public async Task<ResultadoServicio<ValidaServicioModelDTO>> ValidaServicioGeneralAsync(CancellationToken cancellationToken)
        {

            // The only call in this class that passes getRemote as false.
            var resultado = await PeticionServicio<ValidaServicioModelDTO>(CatalogoMetodoPeticion.ValidarServicioCliente, getRemote: false, cancellationToken: cancellationToken);
            return resultado;
        }

        public async Task<ResultadoServicio<EditarClaveOperacionDTO>> EditarClaveOperacionAsync(EditarClaveOperacionDTO editarClaveOperacion, CancellationToken cancellationToken)
        {
            var resultado = new ResultadoServicio<EditarClaveOperacionDTO>();

            // Same post-and-deserialize pattern as ActualizarInformacionClienteAsync, including
            // cycle-tolerant serialization of the DTO.
            var response = await PeticionServicio("Cliente", CatalogoMetodoPeticion.EditarClaveOperacion, PostResultType.JsonString, async client =>
            {
                HttpContent contentValue = new StringContent(JsonConvert.SerializeObject(editarClaveOperacion, new JsonSerializerSettings
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                }), Encoding.UTF8, "application/json");
                return await client.PostAsync(CatalogoMetodoPeticion.EditarClaveOperacion, contentValue);
            }, cancellationToken: cancellationToken);

            if (response.Data != null && response.IsSuccess)
            {
                resultado = JsonConvert.DeserializeObject<ResultadoServicio<EditarClaveOperacionDTO>>(response.Data);
            }
            return resultado;
        }



        public async Task<ResultadoServicio<DolarDTO>> ObtenerDolarCotizadoAsync(CancellationToken cancellationToken)
        {
            // Read-only lookup with getRemote true; no payload is sent.
            var resultado = await PeticionServicio<DolarDTO>(CatalogoMetodoPeticion.ConsumidorObtenerDolarCotizado, getRemote: true, cancellationToken: cancellationToken);
            return resultado;
        }

        public async Task<ResultadoServicio<AccountTransferStatement>> ObtenerEstadosCuentaAsync(CancellationToken cancellationToken)
        {
            // Returns the statements list through the generic overload with getRemote true.
            var resultado = await PeticionServicio<AccountTransferStatement>(CatalogoMetodoPeticion.ConsumidorObtenerEstadoCuenta, getRemote: true, cancellationToken: cancellationToken);
            return resultado;
        }
        public async Task<ResultadoServicio<TipoMetodoPagoValoresListDTO>> ObtenerTipoMetodosPagoAsync(CancellationToken cancellationToken)
        {

            // Returns the payment-method types through the generic overload with getRemote true.
            var resultado = await PeticionServicio<TipoMetodoPagoValoresListDTO>(CatalogoMetodoPeticion.ObtenerTipoMetodoPago, getRemote: true, cancellationToken: cancellationToken);
            return resultado;
        }
        
    }
}
