/*
 * Edits a client's general personal data through the bound Cliente object and saves it with the
 * clients service. On success it stores the full display name in Settings, marks the information
 * as modified, copies the four name fields into ReferenciaCliente and pops the page.
 * ReferenciaCliente must therefore be set before a save succeeds.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;

namespace BradeLio.Cliente.ViewModels
{
    public class InformacionPersonalViewModel : BaseViewModel
    {
        #region Variables
        readonly IClientesService clientesService;
        /// <summary>
        /// Object supplied by the caller that receives the edited name fields after a save. If it
        /// is null, the copy throws and the generic catch shows the exception's message instead of
        /// popping the page.
        /// </summary>
        public ClienteGeneralDTO ReferenciaCliente { get; set; }
        #endregion

        #region Propiedades
        ClienteGeneralDTO cliente { get; set; }
        public ClienteGeneralDTO Cliente
        {
            get { return cliente; }
            set
            {
                cliente = value;
                SetPropertyChanged();
            }
        }
        #endregion

        #region Contructores
        public InformacionPersonalViewModel(IClientesService clientesService)
        {
            this.clientesService = clientesService;
            // Starts with an empty DTO assigned through the backing field, so no change
            // notification is raised here.
            cliente = new ClienteGeneralDTO();
        }
        #endregion

        #region Metodos

        public async Task ModificarInformacionClienteAsync()
        {
            using (new Busy(this))
            {
                try
                {
                    // The GUID from Settings overrides whatever the bound object carried before
                    // the whole object is sent as a general-data update.
                    this.Cliente.GuidCliente = Settings.GuidCliente;
                    var clienteMod = new ConsumidorParcial
                    {
                        Cliente = this.Cliente,
                        TipoMovimiento = TipoMovimientoActualiza.Datos_Generales,
                    };

                    var resultado = await clientesService.ActualizarInformacionClienteAsync(clienteMod, CancellationToken);

                    if (resultado.ProcesoExitoso)
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ModificarInformacionPersonal);
                        Settings.SeModificoInformacionCliente = true;
                        // Joins the four name parts with single spaces, so an empty part leaves a
                        // double space; for example, A, empty, B, C gives "A  B C".
                        Settings.NombreUsuario = (this.Cliente.PrimerNombre + " " + this.Cliente.SegundoNombre + " " + this.Cliente.ApPaterno + " " + this.Cliente.ApMaterno);
                        ActualizarInformacionVista();
                        await App.MasterDetail.Detail.Navigation.PopAsync();
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                    }
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException) { }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }

        /// <summary>
        /// Copies only the four name parts; other edited fields of Cliente are not copied to
        /// ReferenciaCliente.
        /// </summary>
        public void ActualizarInformacionVista()
        {
            ReferenciaCliente.PrimerNombre = this.Cliente.PrimerNombre;
            ReferenciaCliente.SegundoNombre = this.Cliente.SegundoNombre;
            ReferenciaCliente.ApPaterno = this.Cliente.ApPaterno;
            ReferenciaCliente.ApMaterno = this.Cliente.ApMaterno;
        }

        #endregion
    }
}
