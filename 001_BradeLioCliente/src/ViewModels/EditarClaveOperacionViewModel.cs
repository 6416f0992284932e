/*
 * Backs the screen where a client sets a new operation key. The bound properties hold the key, its
 * confirmation, an authorization toggle and an Editar flag. GuardarClaveOperacionAsync sends only
 * ClaveOperacion through IClientesService. On success it marks client data as modified and pops
 * one page, or two when Editar is true. Failures, lost connectivity and other exceptions become
 * alerts, while cancellation is silently ignored.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class EditarClaveOperacionViewModel : BaseViewModel
    {
        private readonly IClientesService clientesService;
        /// <summary>
        /// Backing members are private auto-properties rather than fields; every public setter
        /// raises change notification unconditionally, even when the value is unchanged.
        /// </summary>
        private bool editar { get; set; }
        public bool Editar
        {
            get { return editar; }
            set
            {
                editar = value;
                SetPropertyChanged(nameof(Editar));
            }
        }

        private string claveOperacion { get; set; }
        public string ClaveOperacion
        {
            get { return claveOperacion; }
            set
            {
                claveOperacion = value;
                SetPropertyChanged(nameof(ClaveOperacion));
            }
        }

        private string claveConfirmacion { get; set; }
        public string ClaveConfirmacion
        {
            get { return claveConfirmacion; }
            set
            {
                claveConfirmacion = value;
                SetPropertyChanged(nameof(ClaveConfirmacion));
            }
        }

        private bool autorizado { get; set; }
        public bool Autorizado
        {
            get { return autorizado; }
            set
            {
                autorizado = value;
                SetPropertyChanged(nameof(Autorizado));
            }
        }

        /// <summary>
        /// A new Command is created on each get, so bindings that read the property twice get
        /// distinct instances.
        /// </summary>
        public ICommand AutorizarCommand => new Command(() => Autorizar());

        public EditarClaveOperacionViewModel(IClientesService clientesService)
        {
            this.clientesService = clientesService;
        }

        public async Task GuardarClaveOperacionAsync()
        {
            try
            {
                // Busy wraps the request and the navigation; the catch blocks run after it is
                // disposed, so alerts appear once the busy state has ended.
                using (new Busy(this))
                {
                    EditarClaveOperacionDTO editarClaveOperacion = new EditarClaveOperacionDTO
                    {
                        ClaveOperacion = ClaveOperacion
                    };

                    // The view model's own CancellationToken is passed so that leaving the page
                    // can cancel the request.
                    var resultado = await clientesService.EditarClaveOperacionAsync(editarClaveOperacion, CancellationToken);

                    if (resultado.ProcesoExitoso)
                    {
                        // Signals other screens that client data changed; it is set before
                        // navigating away so the page that appears can read it.
                        Settings.SeModificoInformacionCliente = true;
                        await App.MasterDetail.Detail.Navigation.PopAsync();
                        // When editing an existing key, a second pop also removes the page
                        // beneath, returning two levels up the stack.
                        if (Editar)
                            await App.MasterDetail.Detail.Navigation.PopAsync();
                    }
                    else
                    {
                        // Server-side rejection shows the server's message and keeps the page open
                        // so the user can retry.
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                    }
                }
            }
            catch (ServiceConectivityException e)
            {
                // Connectivity failures show a fixed no-network message instead of the exception
                // text.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException ex)
            {
            }
            catch (Exception e)
            {
                // Any other exception surfaces its raw Message to the user; CancelTaskException
                // was already swallowed above.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, e.Message);
            }
        }

        private void Autorizar()
        {
            // Each invocation flips the flag, so two taps restore the original state.
            Autorizado = !Autorizado;
        }
    }
}
