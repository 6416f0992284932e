/*
 * Loads, shows, deletes and limits the customer's email accounts. ObtenerCuentasCorreoAsync
 * fetches the list for Settings.GuidCliente, labels each entry by type and replaces ListaCorreos
 * in one step. EliminarCuentaAsync removes an entry locally only after the service confirms the
 * deletion. AgregarCuentaCorreoAsync counts the additional accounts in ListaCorreos and opens the
 * add page with a new additional-type entry only while the count is under the limit. The limit
 * check reads the local list, so it reflects the last successful load and any deletions since.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.CuentasCorreo;
using BradeLio.Cliente.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class CuentasCorreoViewModel : BaseViewModel
    {
        #region Atributos

        private readonly ICuentasCorreoService cuentasCorreoService;

        #endregion

        #region Propiedades

        /// <summary>
        /// Bound list. It is replaced as a whole on load and changed one item at a time on delete.
        /// </summary>
        public CustomCollection<CorreoElectronicoDTO> ListaCorreos { get; set; }

        #region AgregarCuentaCommand

        public Command AgregarCuentaCommand
        {
            get
            {
                // Each read of this property builds a new Command that wraps
                // AgregarCuentaCorreoAsync.
                return new Command(async () => await this.AgregarCuentaCorreoAsync());
            }
        }

        #endregion

        /// <summary>
        /// Cap on additional-type accounts. With 2 in the list the add page opens; with 3 an alert
        /// is shown instead.
        /// </summary>
        readonly int CORREOS_ADICIONALES_MAXIMOS = 3;

        #endregion

        #region Constructores

        public CuentasCorreoViewModel(ICuentasCorreoService cuentasCorreoService)
        {
            this.cuentasCorreoService = cuentasCorreoService;

            this.ListaCorreos = new CustomCollection<CorreoElectronicoDTO>();
        }

        #endregion

        #region Metodos expuestos

        public async Task ObtenerCuentasCorreoAsync()
        {
            using (new Busy(this))
            {
                try
                {
                    using (new Busy(this))
                    {
                        ResultadoServicio<CorreoElectronicoDTO> lista = await this.cuentasCorreoService.ObtenerCuentasCorreoAsync(Settings.GuidCliente, this.CancellationToken);

                        // If the call fails or returns no data, ListaCorreos keeps its previous
                        // contents and the modified flag stays as it was.
                        if (lista.ProcesoExitoso && lista.Datos != null)
                        {
                            // Clears the flag that the edit screens set, since the list now comes
                            // from the server.
                            Settings.SeModificoInformacionCliente = false;


                            foreach (var item in lista.Datos)
                            {
                                // Principal entries get a fixed label. Alternate entries also get
                                // a placeholder when their address is null or empty. Every other
                                // type, additional accounts included, is marked deletable and
                                // keeps its own description.
                                switch (item.TipoCorreo)
                                {
                                    case TiposCorreoElectronico.Principal:
                                        item.Descripcion = AppResources.CuentaPrincipal;
                                        break;
                                    case TiposCorreoElectronico.Alternativa:
                                        item.DireccionCorreo = string.IsNullOrEmpty(item.DireccionCorreo) ? AppResources.NoDefinido : item.DireccionCorreo;
                                        item.Descripcion = AppResources.CuentaAlterna;
                                        break;
                                    default:
                                        item.SePuedeEliminar = true;
                                        break;
                                }
                            }

                            // Items are labeled before they are added, so the view never shows
                            // unlabeled entries.
                            this.ListaCorreos.ClearAndAddRange(lista.Datos);
                        }
                    }
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                    return;
                }
                catch (CancelTaskException) { }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// The account is passed back as the same object that sits in ListaCorreos, so the later
        /// Remove can find it.
        /// </summary>
        public async Task EliminarCuentaAsync(CorreoElectronicoDTO cuentaCorreo)
        {

            try
            {
                using (new Busy(this))
                {
                    ResultadoServicio<RespuestaSimpleServicio> resultado = await this.cuentasCorreoService.EliminarCuentaAsync(cuentaCorreo, this.CancellationToken);

                    if (resultado.ProcesoExitoso)
                    {
                        // Removing only after the success check keeps the list in step with the
                        // server. On failure the server's message is shown and the list is
                        // unchanged.
                        this.ListaCorreos.Remove(cuentaCorreo);
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.CuentaEliminada);
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                    }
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

        public async Task AgregarCuentaCorreoAsync()
        {
            // Counts only Adicional entries, so principal and alternate accounts do not use up the
            // limit.
            if (ListaCorreos.Where(x => x.TipoCorreo == TiposCorreoElectronico.Adicional).Count() < CORREOS_ADICIONALES_MAXIMOS)
            {
                // The new entry is created already typed as additional; the add page receives it
                // empty apart from that type.
                await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarCuentasCorreoPage(new CorreoElectronicoDTO
                {
                    TipoCorreo = TiposCorreoElectronico.Adicional
                }));
            }
            else
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MaximoNumeroCorreosAdicionales);
            }
        }

        #endregion
    }
}
