/*
 * View models for the credit report detail screens. DetalleReporteViewModel loads a report's full
 * detail with the GuidConsultaReporteCredito of the Reporte already assigned and keeps the
 * response in DetalleReporte. It turns that response into menu rows whose Id values 1 to 8 are the
 * same numbers ItemTappedAsync switches on to push each section page with its slice of the data.
 * The smaller view models only hold a Reporte and one list for a section page. The static
 * RefrescarLista action reloads the detail after an incident report, with a pause first.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.ReporteCredito;
using BradeLio.Cliente.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    /// <summary>
    /// Holds the report header and the employment entries for the employment section.
    /// </summary>
    public class DetalleReporteEmpleosViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing store for Reporte. Only the public setter raises the property change, so
        /// assigning this directly would not refresh bindings.
        /// </summary>
        ReporteCreditoDTO reporte { get; set; }
        public ReporteCreditoDTO Reporte
        {
            get => reporte;
            set
            {
                reporte = value;
                SetPropertyChanged();
            }
        }
        public CustomCollection<ReporteCCEmpleoDTO> ListaEmpleos { get; set; }

        public DetalleReporteEmpleosViewModel()
        {
            // Created in the constructor so the list is not null when a page binds to it, even
            // before any entry is added.
            ListaEmpleos = new CustomCollection<ReporteCCEmpleoDTO>();
        }
    }

    public class DetalleReporteResumenViewModel : BaseViewModel
    {
        ReporteCreditoDTO reporte { get; set; }
        public ReporteCreditoDTO Reporte
        {
            get => reporte;
            set
            {
                reporte = value;
                SetPropertyChanged();
            }
        }

        public CustomCollection<ReporteCCCuentaDTO> ListaResumen { get; set; }

        public DetalleReporteResumenViewModel()
        {
            ListaResumen = new CustomCollection<ReporteCCCuentaDTO>();
        }

    }

    public class DetalleReporteSaludViewModel : BaseViewModel
    {
        ReporteCreditoDTO reporte { get; set; }
        public ReporteCreditoDTO Reporte
        {
            get => reporte;
            set
            {
                reporte = value;
                SetPropertyChanged();
            }
        }

        public CustomCollection<ReporteCCCuentaDTO> ListaCuentas { get; set; }

        public DetalleReporteSaludViewModel()
        {
            ListaCuentas = new CustomCollection<ReporteCCCuentaDTO>();
        }

        /// <summary>
        /// Returns a new pair of tabs on each call, with Id 1 preselected and Id 2 not.
        /// </summary>
        public List<OpcionListaSimple> ObtenerPestanias()
        {
            return new List<OpcionListaSimple>() {
                new OpcionListaSimple(){ Id = 1, Descripcion = "POR PRODUCTO", Seleccionada = true },
                new OpcionListaSimple(){ Id = 2, Descripcion = "POR CUENTA" }
            };
        }

        /// <summary>
        /// Pushes the account detail page on the detail navigation stack, with the whole report as
        /// a constructor argument and the tapped account as its BindingContext.
        /// </summary>
        public async Task VerDetalleAsync(ReporteCCCuentaDTO cuenta)
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new VerDetalleCuentasPage(Reporte) { BindingContext = cuenta });
        }

    }

    public class DetalleReporteViewModel : BaseViewModel
    {
        readonly IReporteCreditoService reporteCreditoService;
        const string ICONO_FLECHA_AZUL = "flecha_menu";
        /// <summary>
        /// Every row uses the blue arrow except the highlighted problem-accounts row, which uses
        /// the white one on a colored background.
        /// </summary>
        const string ICONO_FLECHA_BLANCA = "icon_flecha_blanca";

        ReporteCreditoDTO reporte { get; set; }
        public ReporteCreditoDTO Reporte
        {
            get => reporte;
            set
            {
                reporte = value;
                SetPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as an empty PersonaRespuestaDTO and is replaced only after a successful load.
        /// LlenarListasOpciones reads its collections and runs only after that replacement.
        /// </summary>
        PersonaRespuestaDTO DetalleReporte { get; set; }

        /// <summary>
        /// A new Command wrapping ReportarAsync is built on every read of the property.
        /// </summary>
        public ICommand ReportarCommand
        {
            get => new Command(async () => { await ReportarAsync(); });
        }

        public CustomCollection<OpcionMenuDTO> ListaBloquesReporte { get; set; }
        /// <summary>
        /// Shared across instances. Each constructor overwrites it with a closure over the new
        /// instance, so invoking it refreshes whichever DetalleReporteViewModel was created last.
        /// </summary>
        public static Action RefrescarLista { get; set; }
        /// <summary>
        /// Set by RefrescarLista so that the next ObtenerDetalleReporteAsync waits two seconds
        /// before fetching. It is cleared once that wait is done.
        /// </summary>
        bool esReportado { get; set; }

        public DetalleReporteViewModel(IReporteCreditoService reporteCreditoService)
        {
            this.reporteCreditoService = reporteCreditoService;
            ListaBloquesReporte = new CustomCollection<OpcionMenuDTO>();
            DetalleReporte = new PersonaRespuestaDTO();

            RefrescarLista = new Action(async () =>
            {
                esReportado = true;
                await ObtenerDetalleReporteAsync();
            });
        }
        /// <summary>
        /// Rebuilds the section rows from DetalleReporte. Rows 2 and 6 are always added, and the
        /// others only when their source list has items; Cuentas drives both 5 and 7. Example: no
        /// problem accounts, no addresses, one job, three accounts and no inquiries give rows 2, 4,
        /// 5, 6, 7 in that order.
        /// </summary>
        void LlenarListasOpciones()
        {
            // Cleared first so that a refresh replaces the rows instead of appending duplicates.
            ListaBloquesReporte.Clear();

            // This row takes its background from the ColorFondoRow entry in the application
            // resources.
            if (DetalleReporte.CuentasConProblemas.Count > 0)
                ListaBloquesReporte.Add(new OpcionMenuDTO()
                {
                    Id = 1,
                    Nombre = "Cuentas que comprometen tu salud financiera",
                    Icono = ICONO_FLECHA_BLANCA,
                    ColorFondo = (Color)global::Xamarin.Forms.Application.Current.Resources["ColorFondoRow"]
                });

            //Datos generales
            ListaBloquesReporte.Add(new OpcionMenuDTO()
            {
                Id = 2,
                Nombre = "Datos generales",
                Icono = ICONO_FLECHA_AZUL
            });

            //Domicilios
            if (DetalleReporte.Domicilios.Count > 0)
                ListaBloquesReporte.Add(new OpcionMenuDTO()
                {
                    Id = 3,
                    Nombre = "Domicilios",
                    Icono = ICONO_FLECHA_AZUL
                });

            //Empleos
            if (DetalleReporte.Empleos.Count > 0)
                ListaBloquesReporte.Add(new OpcionMenuDTO()
                {
                    Id = 4,
                    Nombre = "Empleos",
                    Icono = ICONO_FLECHA_AZUL
                });



            //Resumen por Producto
            if (DetalleReporte.Cuentas.Count > 0)
                ListaBloquesReporte.Add(new OpcionMenuDTO()
                {
                    Id = 5,
                    Nombre = "Resumen por producto",
                    Icono = ICONO_FLECHA_AZUL
                });

            //Indicadores
            ListaBloquesReporte.Add(new OpcionMenuDTO()
            {
                Id = 6,
                Nombre = "Indicadores",
                Icono = ICONO_FLECHA_AZUL
            });

            //Detalle por cuentas
            if (DetalleReporte.Cuentas.Count > 0)
                ListaBloquesReporte.Add(new OpcionMenuDTO()
                {
                    Id = 7,
                    Nombre = "Detalle de cuentas",
                    Icono = ICONO_FLECHA_AZUL
                });

            //Consultas Realizadas
            if (DetalleReporte.ConsultasEfectuadas.Count > 0)
                ListaBloquesReporte.Add(new OpcionMenuDTO()
                {
                    Id = 8,
                    Nombre = "Consultas realizadas",
                    Icono = ICONO_FLECHA_AZUL
                });
        }

        /// <summary>
        /// Maps a row Id to its section page, passing the report plus the matching part of
        /// DetalleReporte. An Id outside 1 to 8 does nothing.
        /// </summary>
        public async Task ItemTappedAsync(int opcion)
        {
            switch (opcion)
            {
                case 1:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleReporteSaludPage(Reporte, DetalleReporte.CuentasConProblemas));
                    break;
                case 2:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleReporteDatosGeneralesPage(Reporte, DetalleReporte.Nombre));
                    break;
                case 3:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleReporteDomiciliosPage(Reporte, DetalleReporte.Domicilios));
                    break;

                case 4:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleReporteEmpleosPage(Reporte, DetalleReporte.Empleos));
                    break;

                case 5:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleReporteResumenPage(Reporte, DetalleReporte.Cuentas));
                    break;

                case 6:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleReporteIndicadoresPage(Reporte, DetalleReporte.DatosGraficaAnalisisDeudas));
                    break;
                case 7:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleReporteDetalleCuentasPage(Reporte, DetalleReporte.Cuentas));
                    break;

                case 8:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleReporteConsultasRealizadasPage(Reporte, DetalleReporte.ConsultasEfectuadas));
                    break;

            }
        }

        /// <summary>
        /// Needs Reporte, with its GuidConsultaReporteCredito, to be set before the call. A
        /// successful result with data replaces DetalleReporte and Reporte and rebuilds the rows.
        /// An unsuccessful result shows its message. A null result changes nothing and shows
        /// nothing.
        /// </summary>
        public async Task ObtenerDetalleReporteAsync()
        {
            try
            {
                // Busy marks the view model as busy for this block and is disposed when the block
                // ends, including when it ends by an exception.
                using (new Busy(this))
                {
                    if (esReportado)
                    {
                        await Task.Delay(2000);
                        esReportado = false;
                    }

                    var resultado = await reporteCreditoService.ObtenerDetalleReporteCreditoAsync(Reporte.GuidConsultaReporteCredito, CancellationToken);

                    if (resultado != null)
                    {
                        if (resultado.ProcesoExitoso && resultado.Dato != null)
                        {
                            DetalleReporte = resultado.Dato;
                            // Assigned through the public property so the page is notified of the
                            // new header.
                            Reporte = resultado.Dato.ConsultaReporte;
                            LlenarListasOpciones();
                        }
                        else
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                    }
                }
            }
            catch (ServiceConectivityException)
            {
                // Connectivity failures get the fixed no-network text instead of the exception
                // message. A CancelTaskException is swallowed with no alert.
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
        /// Opens the incident page for this report, identified by its GuidConsultaReporteCredito,
        /// with the report alert type and the report incident reason text.
        /// </summary>
        public async Task ReportarAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new ReportarIncidentePage(Reporte.GuidConsultaReporteCredito, TipoAlertaReporte.Reporte, AppResources.MotivoIncidenciaReporte));
        }
    }
}
