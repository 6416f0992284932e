using System;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Security;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Login;
using BradeLio.Cliente.Services.Terminos;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.Helpers
{
    /// <summary>
    /// Finishes a sign-in: stores the session and takes the user where the account needs, the
    /// last registration step, the terms to accept, or home.
    /// </summary>
    public class LoginHelper
    {
        readonly ILoginService loginService;
        readonly ITerminosService terminosService;

        /// <summary>
        /// Set by ValidarUsuarioAsync when the client has not accepted the current terms; the
        /// sign-in page then shows TerminosYCondiciones instead of its form.
        /// </summary>
        public bool MostrarTerminos { get; set; }

        public TerminoCondicionDTO TerminosYCondiciones { get; set; }

        public LoginHelper(ILoginService loginService, ITerminosService terminosService)
        {
            this.loginService = loginService;
            this.terminosService = terminosService;
        }

        /// <summary>
        /// Stores the session of the sign-in answer and routes the user. Service errors reach the
        /// calling view model, which shows them.
        /// </summary>
        public async Task ValidarUsuarioAsync(AccesoDatos usuario, CancellationToken ct)
        {
            Settings.Token = usuario.AccessToken;
            Settings.RefreshToken = usuario.RefreshToken;
            Settings.GuidCliente = usuario.Cliente;
            Settings.GuidUsuario = usuario.GuidUsuario;
            Settings.GuidTipoPlan = usuario.TipoPlan;
            Settings.NombreUsuario = usuario.NombreUsuario;
            Settings.CorreoPrincipal = usuario.CorreoElectronicoPrincipal;
            Settings.EstadoServicio = (int)usuario.EstadoServicio;
            Settings.TipoActivacion = (int)usuario.TipoActivacion;
            Settings.ModuloSistemas = usuario.ModulosSistemaPlanes;

            MostrarTerminos = false;

            // The answer names the account's device and the one signing in; a new device is
            // assigned to the account.
            if (usuario.DispositivoAsignado != usuario.IdentificadorDispositivo)
            {
                var respuesta = await loginService.AsignaDispositvoAsync(new ClienteGeneralDTO { GuidCliente = usuario.Cliente }, ct);
                if (respuesta == null || !respuesta.ProcesoExitoso)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ErrorIdDispositivo);
                }
            }

            if (usuario.RequiereConfirmacion == 1)
            {
                Settings.ConfirmacionPendiente = true;
                await App.EstablecerPaginaRaizAsync(new RegistroUltimoPasoPage());
            }
            else if (!usuario.AceptoTerminos)
            {
                var terminos = await terminosService.ConsultaTerminosActualesAsync(ct);
                if (terminos.ProcesoExitoso && terminos.Dato != null)
                {
                    TerminosYCondiciones = terminos.Dato;
                    MostrarTerminos = true;
                }
                else
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, terminos.Mensaje);
                }
            }
            else
            {
                await IrInicioAsync();
            }
        }

        /// <summary>
        /// Records that the client accepts TerminosYCondiciones, then goes home.
        /// </summary>
        public async Task AceptarTerminosAsync(CancellationToken ct)
        {
            try
            {
                var respuesta = await terminosService.AceptarTerminosAsync(new AceptaTermnosModelo
                {
                    GuidCliente = Settings.GuidCliente,
                    GuidTerminos = TerminosYCondiciones.GuidTerminoCondicion
                }, ct);

                if (respuesta.ProcesoExitoso)
                {
                    MostrarTerminos = false;
                    await IrInicioAsync();
                }
                else
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, respuesta.Mensaje);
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
        }

        /// <summary>
        /// Home is the root; the first sign-in of a number opens the assistant instead, which
        /// records the number when it finishes (AsistenteViewModel).
        /// </summary>
        async Task IrInicioAsync()
        {
            MenuViewModel.ActualizarMenu?.Invoke();

            if (Settings.UltimoNumeroLogueado == Settings.NumeroTelefono)
            {
                await App.EstablecerPaginaRaizAsync(new InicioPage());
            }
            else
            {
                await App.EstablecerPaginaRaizAsync(new AsistentePage());
            }
        }
    }
}
