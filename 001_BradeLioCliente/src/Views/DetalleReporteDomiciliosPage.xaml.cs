/*
 * Shows a credit report's address entries in a list. The constructor fills the view model that the
 * XAML supplies, numbering each address, and the page refreshes a token each time it appears.
 */
using System;
using System.Collections.Generic;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleReporteDomiciliosPage : ContentPage
    {
        DetalleReporteDomiciliosViewModel viewModel
        {
            get;
            set;
        }

        public DetalleReporteDomiciliosPage(ReporteCreditoDTO reporte, List<ReporteCCDomicilioDTO> reporteDomicilios)
        {
            InitializeComponent();
            // The view model is read from BindingContext, so this must follow InitializeComponent.
            viewModel = (DetalleReporteDomiciliosViewModel)BindingContext;
            viewModel.Reporte = reporte;
            for (int i = 0; i < reporteDomicilios.Count; i++)
            {
                // Numbering is 1-based: the first address gets Index 1. This changes the caller's
                // objects.
                reporteDomicilios[i].Index = i+1;
            }
            viewModel.ListaDomicilios.ClearAndAddRange(reporteDomicilios);
            ListaDomicilios.ItemSelected += (sender, e) =>
            {
                // Clearing the selection keeps a tapped row from staying highlighted.
                ListaDomicilios.SelectedItem = null;
            };
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await viewModel.RefreshTokenAsync();
        }
    }
}
