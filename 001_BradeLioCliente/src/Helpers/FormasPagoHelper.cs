using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.FormaPago;

namespace BradeLio.Cliente.Helpers
{
    /// <summary>
    /// The client's payment cards for the screens that list them: load, choose the default card and
    /// delete a card, each with the app's questions and alerts. The caller updates its own list
    /// when a change returns true.
    /// </summary>
    public class FormasPagoHelper
    {
        readonly IFormaPagoService formaPagoService;

        public FormasPagoHelper(IFormaPagoService formaPagoService)
        {
            this.formaPagoService = formaPagoService;
        }

        /// <summary>
        /// The client's cards; an empty list when there are none or the call failed.
        /// </summary>
        public async Task<List<FormaPagoDTO>> ObtenerFormasPagoAsync(Guid guidCliente, CancellationToken ct)
        {
            try
            {
                var respuesta = await formaPagoService.ObtenerFormasPagoAsync(guidCliente, ct);
                if (respuesta?.Datos != null)
                {
                    return respuesta.Datos;
                }
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
            return new List<FormaPagoDTO>();
        }

        /// <summary>
        /// After the user confirms, makes the card the default one; true when the service did it.
        /// The card that is already the default asks nothing and returns false.
        /// </summary>
        public async Task<bool> AsignarFormaPagoDefectoAsync(FormaPagoDTO formaPago, CancellationToken ct)
        {
            if (formaPago.EsPorDefecto ||
                !await App.NotificationService.MostrarPreguntaAsync(AppResources.TituloNotificacion, AppResources.ConfirmacionCambiarFormaPagoDefecto, AppResources.ConfirmarMensaje, AppResources.CancelarMensaje))
            {
                return false;
            }

            try
            {
                var respuesta = await formaPagoService.AsignarFormaPagoPorDefectoAsync(new AsignarFormaPagoPorDefectoDTO
                {
                    GuidCliente = Settings.GuidCliente,
                    GuidFormaPago = formaPago.GuidFormaPago
                }, ct);

                if (respuesta.ProcesoExitoso)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.CambioFormaPagoDefecto);
                    return true;
                }
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, respuesta.Mensaje);
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
            return false;
        }

        /// <summary>
        /// After the user confirms, deletes the card; true when the service deleted it.
        /// </summary>
        public async Task<bool> EliminaFormaPagoAsync(FormaPagoDTO formaPago, CancellationToken ct)
        {
            if (!await App.NotificationService.MostrarPreguntaAsync(AppResources.TituloNotificacion, AppResources.ConfirmacionEliminarTarjeta, AppResources.ConfirmarMensaje, AppResources.CancelarMensaje))
            {
                return false;
            }

            try
            {
                var respuesta = await formaPagoService.EliminaFormaPagoAsync(formaPago, ct);
                if (respuesta.ProcesoExitoso)
                {
                    return true;
                }
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, respuesta.Mensaje);
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
            return false;
        }
    }
}
