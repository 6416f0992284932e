/*
 * Shows one identification document and acts on it: edit it, toggle whether it is kept in the
 * wallet, delete it, and report it or, when its incident type is not Normal, recover it. The
 * toggle and the recovery change the bound Identificacion object before calling the service,
 * because that object is what gets sent. They put the old values back when the call fails, is
 * cancelled or throws, so the screen matches what the server saved. Successful changes set
 * Settings flags or, for recovery, invoke IdentificacionesViewModel.ActualizarIdentificaciones.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Identificaciones;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class DetalleIdentificacionViewModel : BaseViewModel
    {
        #region PROPIEDADES

        private readonly IIdentificacionesService identificacionesService;
        private ContenidoCarteraDTO identificacion { get; set; }
        public ContenidoCarteraDTO Identificacion
        {
            get { return identificacion; }
            set
            {
                identificacion = value;
                SetPropertyChanged(nameof(Identificacion));
            }
        }

        private bool asistenteActivo { get; set; }
        public bool AsistenteActivo
        {
            get { return asistenteActivo; }
            set
            {
                asistenteActivo = value;
                SetPropertyChanged(nameof(AsistenteActivo));
            }
        }

        /// <summary>
        /// Each command property builds a fresh Command per read and awaits a private method; the
        /// edit navigation and the report-page push have no try/catch of their own.
        /// </summary>
        public ICommand EditarCommand => new Command(async () => await EditarIdentificacionAsync());
        public ICommand GuardaEnCarteraCommand => new Command(async () => await GuardarEnCarteraAsync());
        public ICommand EliminarCommand => new Command(async () => await EliminarAsync());
        public ICommand IrReportarIdentificacionCommand => new Command(async () => await IrReportarIdentificacionAsync());

        #endregion

        public DetalleIdentificacionViewModel(IIdentificacionesService identificacionesService)
        {
            this.identificacionesService = identificacionesService;
        }

        #region METODOS

        private async Task EditarIdentificacionAsync()
        {
            // Pushes the edit page with the current Identificacion instance and false as the
            // second argument.
            await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarIdentificacionPage(Identificacion, false));
        }

        private async Task GuardarEnCarteraAsync()
        {
            // estadoAnterior holds the value to roll back to; null means nothing needs undoing,
            // either because the toggle has not happened yet or because the server accepted it.
            bool? estadoAnterior = null;
            try
            {
                // When Settings.EstatusRoboCartera is true, the toggle is refused with an alert
                // and nothing is sent or changed.
                if (Settings.EstatusRoboCartera)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeCarteraReportada);
                }
                else
                {
                    using (new Busy(this))
                    {
                        estadoAnterior = Identificacion.EstaEnCartera;
                        // Example: EstaEnCartera true gives estadoAnterior true and sends false;
                        // on success the removed-from-wallet message shows, and on failure the
                        // value flips back to true.
                        Identificacion.EstaEnCartera = !Identificacion.EstaEnCartera;
                        var result = await identificacionesService.EditarIdentificacionAsync(Identificacion, CancellationToken);

                        if (result.ProcesoExitoso)
                        {
                            // Cleared straight after success, so that an exception thrown later,
                            // for instance by the alert, does not undo a change the server already
                            // accepted.
                            estadoAnterior = null;
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, Identificacion.EstaEnCartera ?
                                                                             AppResources.MensajeAgregadoEnCartera : AppResources.MensajeQuitadoDeCartera);
                            Settings.SeModificoTarjetaIdentificacion = true;
                        }
                        else
                        {
                            // A second flip restores the original value, since exactly one flip
                            // was applied.
                            Identificacion.EstaEnCartera = !Identificacion.EstaEnCartera;
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, result.Mensaje);
                        }
                    }
                }
            }
            catch (ServiceConectivityException)
            {
                // Each catch restores the value only if the toggle was applied and not yet
                // confirmed.
                if (estadoAnterior.HasValue) Identificacion.EstaEnCartera = estadoAnterior.Value;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                //Cancelo la task general
                if (estadoAnterior.HasValue) Identificacion.EstaEnCartera = estadoAnterior.Value;
            }
            catch (Exception ex)
            {
                if (estadoAnterior.HasValue) Identificacion.EstaEnCartera = estadoAnterior.Value;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        private async Task IrReportarIdentificacionAsync()
        {
            // Reads the backing field, which is the same object as Identificacion. A Normal
            // incident type opens the report page; any other type goes to recovery instead.
            if (identificacion.TipoIncidente == TipoIncidente.Normal)
            {
                await App.MasterDetail.Detail.Navigation.PushAsync(new ReportarIdentificacionPage(Identificacion, false, false));
            }
            else
            {
                await RecuperarIdentificacionAsync();
            }
        }

        private async Task EliminarAsync()
        {
            // Here Busy wraps the try, so its scope also spans the catch alerts, whereas
            // GuardarEnCarteraAsync disposes it before its catches run.
            using (new Busy(this))
            {
                try
                {
                    var result = await identificacionesService.ElimnarIdentificacionAsync(Identificacion, CancellationToken);

                    if (result.ProcesoExitoso)
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.IdentificacionEliminada);
                        // Both change flags are set and the page is popped only on success, after
                        // the alert call completes; on failure the user stays on this page.
                        Settings.SeModificoTarjetaIdentificacion = true;
                        Settings.SeModificoInformacionCliente = true;
                        await App.MasterDetail.Detail.Navigation.PopAsync();
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, result.Mensaje);
                    }
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException)
                {
                    //Cancelo la task general
                }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }
        private async Task RecuperarIdentificacionAsync()
        {
            using (new Busy(this))
            {
                // Both fields are captured before anything is changed, so every failure path can
                // restore them.
                var tipoIncidente = Identificacion.TipoIncidente;
                var estabaEnCartera = Identificacion.EstaEnCartera;

                try
                {
                    // The recovered state sent to the server is TipoIncidente Normal and
                    // EstaEnCartera false, applied together in one edit.
                    Identificacion.TipoIncidente = TipoIncidente.Normal;
                    Identificacion.EstaEnCartera = false;

                    var result = await identificacionesService.EditarIdentificacionAsync(identificacion, CancellationToken);

                    if (result.ProcesoExitoso)
                    {
                        // ActualizarIdentificaciones is a static member of
                        // IdentificacionesViewModel; the ?. call skips it when no handler is set.
                        IdentificacionesViewModel.ActualizarIdentificaciones?.Invoke();
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeIdentificaciónRecuperada);
                    }
                    else
                    {
                        // Rollback restores EstaEnCartera to the value it had
                        // before the change.
                        Identificacion.TipoIncidente = tipoIncidente;
                        Identificacion.EstaEnCartera = estabaEnCartera;
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, result.Mensaje);
                    }
                }
                catch (ServiceConectivityException)
                {
                    // Each catch restores both captured fields so the screen does not show a
                    // recovery the server did not save.
                    Identificacion.TipoIncidente = tipoIncidente;
                    Identificacion.EstaEnCartera = estabaEnCartera;
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException)
                {
                    //Cancelo la task general
                    Identificacion.TipoIncidente = tipoIncidente;
                    Identificacion.EstaEnCartera = estabaEnCartera;
                }
                catch (Exception ex)
                {
                    Identificacion.TipoIncidente = tipoIncidente;
                    Identificacion.EstaEnCartera = estabaEnCartera;
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }

        #endregion
    }
}
