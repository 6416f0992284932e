/*
 * Holds a credit report and its list of accounts, and opens the detail page for a tapped account.
 * VerDetalleAsync passes the whole report to that page's constructor and the tapped account as the
 * page's binding context.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class DetalleReporteDetalleCuentasViewModel : BaseViewModel
    {
        #region Propiedades

        #region Reporte

        ReporteCreditoDTO reporte { get; set; }

        public ReporteCreditoDTO Reporte
        {
            get
            {
                return this.reporte;
            }
            set
            {
                this.reporte = value;
                SetPropertyChanged(nameof(Reporte));
            }
        }

        #endregion

        public CustomCollection<ReporteCCCuentaDTO> ListaCuentas { get; set; }

        #endregion

        #region Constructores

        public DetalleReporteDetalleCuentasViewModel()
        {
            // Created empty so the list can bind before any accounts are added.
            ListaCuentas = new CustomCollection<ReporteCCCuentaDTO>();
        }

        #endregion

        #region Metodos expuestos

        public async Task VerDetalleAsync(ReporteCCCuentaDTO cuenta)
        {
            // BindingContext is set in an object initializer, which runs after the constructor, so
            // the account replaces any binding context the page's constructor assigned.
            await App.MasterDetail.Detail.Navigation.PushAsync(new VerDetalleCuentasPage(Reporte)
            {
                BindingContext = cuenta
            });
        }

        #endregion
    }
}
