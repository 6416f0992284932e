/*
 * Loads the customer's claim reports and splits them into open and closed lists for a two-tab
 * screen. ObtenerSiniestrosAsync fetches every report for Settings.GuidCliente. When the service
 * reports success, it replaces ListaSiniestrosVigentes and ListaSiniestrosCerrados according to
 * the EsVigente flag. ActualizarSiniestrosCommand runs the same load and toggles IsRefreshing
 * around it. A MessagingCenter subscription opens DetalleSiniestroPage when a SiniestroView is
 * tapped.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Siniestros;
using BradeLio.Cliente.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Settings = BradeLio.Cliente.Helpers.Settings;

namespace BradeLio.Cliente.ViewModels
{
    public class SiniestrosViewModel : BaseViewModel
    {
        #region Properties

        private readonly ISiniestrosService siniestrosService;

        public CustomCollection<SiniestroDTO> ListaSiniestrosVigentes { get; set; }

        public CustomCollection<SiniestroDTO> ListaSiniestrosCerrados { get; set; }

        /// <summary>
        /// Two tab entries: Id 1 "VIGENTES" starts selected and Id 2 "CERRADOS" does not; each
        /// carries its active and inactive icon names.
        /// </summary>
        public List<OpcionListaSimple> ListaPestanias { get; set; }

        bool isRefreshing { get; set; }
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                SetPropertyChanged(nameof(IsRefreshing));
            }
        }

        #endregion

        #region "Commands"

        public ICommand ActualizarSiniestrosCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // ObtenerSiniestrosAsync catches its own exceptions, so IsRefreshing is
                    // normally set back to false even when the load fails.
                    IsRefreshing = true;
                    await ObtenerSiniestrosAsync();
                    IsRefreshing = false;
                });
            }
        }

        #endregion

        #region ctor

        public SiniestrosViewModel(ISiniestrosService siniestrosService)
        {
            this.siniestrosService = siniestrosService;
            ListaSiniestrosVigentes = new CustomCollection<SiniestroDTO>();
            ListaSiniestrosCerrados = new CustomCollection<SiniestroDTO>();
            ListaPestanias = new List<OpcionListaSimple>()
            {
                new OpcionListaSimple
                {
                    Id = 1,
                    Descripcion = "VIGENTES",
                    Seleccionada = true,
                    IconActivo = "icon_siniestro_vigente_activo",
                    IconInactivo = "icon_siniestro_vigente_inactivo"
                },
                new OpcionListaSimple
                {
                    Id = 2,
                    Descripcion = "CERRADOS",
                    IconActivo = "icon_siniestro_cerrado_activo",
                    IconInactivo = "icon_siniestro_cerrado_inactivo"
                }
            };
        }

        #endregion

        #region Task

        /// <summary>
        /// Metodo que obtiene la lista de siniestros
        /// </summary>
        /// <returns></returns>
        public async Task ObtenerSiniestrosAsync()
        {
            try
            {
                // The Busy scope sits inside the try, so it is already disposed when a catch block
                // shows its alert.
                using (new Busy(this))
                {
                    var repsonse = await siniestrosService.ObtenerListaSiniestrosAsync(Settings.GuidCliente, CancellationToken);

                    // A null response or null Datos leaves both lists as they were and shows no
                    // alert.
                    if (repsonse != null && repsonse.Datos != null)
                    {
                        // Each report goes to exactly one list; e.g. five reports with three
                        // marked EsVigente give three open and two closed.
                        var vigentes = repsonse.Datos.Where(x => x.EsVigente).ToList();
                        var cerrados = repsonse.Datos.Where(x => !x.EsVigente).ToList();

                        // The split is computed first but applied only on success; on failure both
                        // lists keep their previous contents and the service message is shown.
                        if (repsonse.ProcesoExitoso)
                        {
                            ListaSiniestrosVigentes.ClearAndAddRange(vigentes);
                            ListaSiniestrosCerrados.ClearAndAddRange(cerrados);
                        }
                        else
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, repsonse.Mensaje);
                    }
                }
            }
            catch (ServiceConectivityException ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException ex)
            {
            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }
        #endregion

        #region Messaging Center
        public void SubscribeSiniestroTap()
        {
            MessagingCenter.Subscribe<SiniestroView, SiniestroDTO>(this, AppResources.TipoMessagingCenterSiniestro, async (sender, value) =>
            {
                // Only the report GUID is passed on, through the DetalleSiniestroPage constructor.
                await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleSiniestroPage(value.GuidReportSiniestro));
            });
        }

        public void UnsubscribeSiniestroTap()
        {
            // Removes the handler registered by SubscribeSiniestroTap, using the same sender type,
            // argument type and message key.
            MessagingCenter.Unsubscribe<SiniestroView, SiniestroDTO>(this, AppResources.TipoMessagingCenterSiniestro);
        }
        #endregion
    }
}
