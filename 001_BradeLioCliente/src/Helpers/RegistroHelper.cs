/*
 * Registers a new client, first turning the card into an Openpay token unless Settings.EsPorCodigo
 * is set, then sending the ClienteDTO to the registration service. On success it stores the phone,
 * user GUID and a pending-confirmation flag in Settings and pushes RegistroUltimoPasoPage; if the
 * phone already exists it can send the user to the start screen through the menu's CerrarSesion
 * action. Other failures become alerts, and cancellation is ignored.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Openpay;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Registro;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Views;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using BradeLio.Cliente.Models.Enumerators;

namespace BradeLio.Cliente.Helpers
{
    public class RegistroHelper
    {
        readonly IRegistroService registroService;

        public RegistroHelper(IRegistroService registroService)
        {
            this.registroService = registroService;
        }

        public async Task RegistrarTarjetaAsync(Card card, ClienteDTO cliente, CancellationToken ct)
        {
            try
            {
                // In code-based registration no token is created, so cliente keeps whatever
                // payment fields the caller already set.
                if (!Settings.EsPorCodigo)
                {
                    Token token = await CrossOpenpay.Current.CreateTokenFromCardAsync(card, ct);

                    cliente.TokenFormaPagoId = token.Id;
                    cliente.Marca = token.Card.Brand;
                    // Keeps only the last four characters of the card number returned in the
                    // token; a number shorter than four characters makes Substring throw, which
                    // the generic catch turns into an alert.
                    cliente.Digitos = token.Card.Number.Substring(token.Card.Number.Length - 4);
                    cliente.NombreCompletoTarjeta = token.Card.HolderName;
                }

                var respuesta = await registroService.RegistrarClienteAsync(cliente, ct);

                if (respuesta.ProcesoExitoso && respuesta.Dato != null)
                {
                    // These settings are written only when the call succeeded and returned data.
                    Settings.NumeroTelefono = cliente.TelefonoCelular;
                    Settings.GuidUsuario = respuesta.Dato.GuidUsuario;
                    Settings.ConfirmacionPendiente = true;

                    await ((VisualElement)App.MasterDetail.Detail).Navigation.PushAsync(new RegistroUltimoPasoPage());
                }
                else
                {
                    // The duplicate-phone case is recognized by comparing the message text with a
                    // resource constant, so both strings must stay identical.
                    if (respuesta.Mensaje == AppResources.ConstanteTelefonoExistente)
                    {
                        if (await App.NotificationService
                                            .MostrarPreguntaAsync(AppResources.TituloNotificacion,
                                            AppResources.MensajeTelefonoExistente,
                                            "IR A INICIO",
                                            "CANCELAR"))
                        {
                            // The phone number is stored even though registration failed, before
                            // the sign-out menu option is selected.
                            Settings.NumeroTelefono = cliente.TelefonoCelular;

                            // The menu action runs through BeginInvokeOnMainThread so it executes
                            // on the UI thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                MenuViewModel.SeleccionarItemAction.Invoke((int)MenuOpciones.CerrarSesion); //Inicio.
                            });
                        }
                    }
                    else
                    {
                        await App.NotificationService
                                            .MostrarAlertaAsync(AppResources.TituloNotificacion,
                                            respuesta.Mensaje);
                    }
                }
            }
            catch (ServiceOpenPayException openpaye)
            {
                // Openpay errors add the exception's Content after the generic Openpay error text.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ErrorOpenpay + " " + openpaye.Content);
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
        }
    }
}
