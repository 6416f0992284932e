/*
 * Backs the card detail page: putting the card in or out of the wallet, deleting it, editing it,
 * and reporting or recovering it, through ITarjetasService. Changes are made on the bound Tarjeta
 * before the service call and put back when the call fails or throws, so the screen matches what
 * the server kept. Successful changes set change flags in Settings. Tarjeta must be assigned
 * before any command runs, because every action reads it.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Tarjetas;
using BradeLio.Cliente.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class DetalleTarjetasViewModel : BaseViewModel
    {
        readonly ITarjetasService tarjetasService;

        ContenidoCarteraDTO tarjeta { get; set; }
        public ContenidoCarteraDTO Tarjeta
        {
            get => tarjeta;
            set
            {
                tarjeta = value;
                SetPropertyChanged();
            }
        }

        bool asistenteActivo { get; set; }
        public bool AsistenteActivo
        {
            get => asistenteActivo;
            set
            {
                asistenteActivo = value;
                SetPropertyChanged();
            }
        }

        /// <summary>
        /// Each command property builds a new Command on every read.
        /// </summary>
        public ICommand EditarCommand
        {
            get => new Command(async () => { await EditarTarjetaAsync(); });
        }
        public ICommand GuardaEnCarteraCommand
        {
            get => new Command(async () => { await GuardarEnCarteraAsync(); });
        }

        public ICommand EliminarCommand
        {
            get => new Command(async () => { await EliminarAsync(); });
        }

        public ICommand IrReportarTarjetaCommand
        {
            get => new Command(async () => { await IrReportarTarjetaAsync(); });
        }

        public DetalleTarjetasViewModel(ITarjetasService tarjetasService)
        {
            this.tarjetasService = tarjetasService;
        }
        async Task EditarTarjetaAsync()
        {
            // Passes the backing field, which is the same object as Tarjeta, with false as the
            // second argument.
            await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarTarjetaPage(tarjeta, false));
        }
        /// <summary>
        /// Flips EstaEnCartera and saves the card. While Settings.EstatusRoboCartera is set, it
        /// only shows a notice and changes nothing.
        /// </summary>
        async Task GuardarEnCarteraAsync()
        {
            // True only between the flip and the return of the service call, so the catch blocks
            // undo the flip only when the call itself threw. Example: EstaEnCartera false is
            // flipped to true and the call throws; the catch sees true and sets it back to false.
            // If the alert after a returned call throws instead, the flag is already false and the
            // saved value stays.
            bool cambioPendiente = false;
            try
            {
                if (Settings.EstatusRoboCartera)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeCarteraReportada);
                }
                else
                {
                    // Busy sits inside the try, so the busy state ends before the catch blocks
                    // show their alerts.
                    using (new Busy(this))
                    {
                        Tarjeta.EstaEnCartera = !Tarjeta.EstaEnCartera;
                        cambioPendiente = true;
                        var resultado = await tarjetasService.EditarTarjetaAsync(Tarjeta, CancellationToken);
                        cambioPendiente = false;
                        if (resultado.ProcesoExitoso)
                        {
                            // The message follows the new value: the added text when the card is
                            // now in the wallet, the removed text otherwise.
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, Tarjeta.EstaEnCartera ? AppResources.MensajeTarjetaAgregadaEnCartera : AppResources.MensajeTarjetaQuitadaEnCartera);
                            Settings.SeModificoTarjetaIdentificacion = true;
                        }
                        else
                        {
                            // Undoes the change made before the call. An exception from the
                            // call is undone in the catch blocks.
                            Tarjeta.EstaEnCartera = !Tarjeta.EstaEnCartera;
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                        }
                    }
                }
            }
            catch (ServiceConectivityException)
            {
                if (cambioPendiente) Tarjeta.EstaEnCartera = !Tarjeta.EstaEnCartera;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                if (cambioPendiente) Tarjeta.EstaEnCartera = !Tarjeta.EstaEnCartera;
            }
            catch (Exception ex)
            {
                if (cambioPendiente) Tarjeta.EstaEnCartera = !Tarjeta.EstaEnCartera;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }

        }

        /// <summary>
        /// Deletes the card. On success it shows a notice, sets two change flags in Settings and
        /// pops this page off the detail stack.
        /// </summary>
        async Task EliminarAsync()
        {
            // Busy wraps the try, so the busy state stays on while the error alerts are shown.
            using (new Busy(this))
            {
                try
                {
                    var resultado = await tarjetasService.ElimnarTarjetaAsync(Tarjeta, CancellationToken);
                    if (resultado.ProcesoExitoso)
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.TarjetaEliminada);
                        Settings.SeModificoTarjetaIdentificacion = true;
                        Settings.SeModificoInformacionCliente = true;

                        // Popped only after the awaited notice call has completed.
                        await App.MasterDetail.Detail.Navigation.PopAsync();
                    }

                    else
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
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

        /// <summary>
        /// A card in the Normal state opens the report page. Any other incident type leads to
        /// RecuperarTarjetaAsync, which clears the incident.
        /// </summary>
        async Task IrReportarTarjetaAsync()
        {
            if (Tarjeta.TipoIncidente == TipoIncidente.Normal)
                await App.MasterDetail.Detail.Navigation.PushAsync(new ReportarIdentificacionPage(tarjeta, false, false));
            else
                await RecuperarTarjetaAsync();
        }
        /// <summary>
        /// Saves the current TipoIncidente and EstaEnCartera, then saves the card back as Normal
        /// and out of the wallet. Both saved values are restored if the save fails or throws.
        /// </summary>
        async Task RecuperarTarjetaAsync()
        {
            using (new Busy(this))
            {
                var tipoIncidente = Tarjeta.TipoIncidente;
                var estabaEnCartera = Tarjeta.EstaEnCartera;
                try
                {
                    Tarjeta.TipoIncidente = TipoIncidente.Normal;
                    Tarjeta.EstaEnCartera = false;
                    var resultado = await tarjetasService.EditarTarjetaAsync(Tarjeta, CancellationToken);
                    if (resultado.ProcesoExitoso)
                    {
                        // ActualizarTarjetas is a static hook on TarjetasViewModel. It is skipped
                        // when it has not been set.
                        TarjetasViewModel.ActualizarTarjetas?.Invoke();
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeTarjetaRecuperada);
                    }
                    else
                    {
                        Tarjeta.TipoIncidente = tipoIncidente;
                        // The rollback restores EstaEnCartera to the value it had before the call.
                        Tarjeta.EstaEnCartera = estabaEnCartera;
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                    }
                }
                catch (ServiceConectivityException)
                {
                    // Each failure path restores both fields, so the card shows its incident state
                    // again.
                    Tarjeta.TipoIncidente = tipoIncidente;
                    Tarjeta.EstaEnCartera = estabaEnCartera;
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException)
                {
                    Tarjeta.TipoIncidente = tipoIncidente;
                    Tarjeta.EstaEnCartera = estabaEnCartera;
                }
                catch (Exception ex)
                {
                    Tarjeta.TipoIncidente = tipoIncidente;
                    Tarjeta.EstaEnCartera = estabaEnCartera;
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }

    }
}
