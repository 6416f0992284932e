/*
 * Code-behind for a page where an identification is entered. It moves focus from field to field as
 * entries are completed or labels are tapped, and it toggles the permanent flag on the view model.
 * When an initial date is picked, it links view models held in a shared singleton. The
 * BindingContext must be an AgregarIdentificacionViewModel, since two handlers cast it directly.
 */
using System;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using BradeLio.Cliente.Tools;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Resources;

namespace BradeLio.Cliente.Views
{
    public partial class AgregarIdentificacionPage : ContentPage
    {
        public AgregarIdentificacionPage()
        {
            InitializeComponent();
        }

        void NombreIdentificacionEntryCompleted(object sender, System.EventArgs e)
        {
            NumeroEntry.Focus();
        }

        void NumeroEntryCompleted(object sender, System.EventArgs e)
        {
            // The two checks are independent, so if both pickers are visible the final-date picker
            // is focused last and keeps focus.
            if(VigenciaInicialPicker.IsVisible){
                VigenciaInicialPicker.Focus();
            }
            if(VigenciaFinalPicker.IsVisible){
                VigenciaFinalPicker.Focus();
            }
        }

        void VigenciaFinalTapped(object sender, System.EventArgs e)
        {
            var vm = (AgregarIdentificacionViewModel)BindingContext;

            // A permanent identification has no end date, so tapping the final date does nothing.
            if (vm.Identificacion.EsPermanente == TipoId.True)
            {
                return;
            }

            // Either the picker or the date picker may be shown. Whichever visible one is focused
            // last keeps focus.
            if (VigenciaFinalPicker.IsVisible)
            {
                VigenciaFinalPicker.Focus();
            }
            if (VigenciaFinalDatePicker.IsVisible)
            {
                VigenciaFinalDatePicker.Focus();
            }
        }

        void VigenciaInicialTapped(object sender, System.EventArgs e)
        {
            if (VigenciaInicialPicker.IsVisible)
            {
                VigenciaInicialPicker.Focus();
            }
            if (VigenciaInicialDatePicker.IsVisible)
            {
                VigenciaInicialDatePicker.Focus();
            }
        }

        void EsPermanenteTapped(object sender, System.EventArgs e)
        {
            var vm = (AgregarIdentificacionViewModel)BindingContext;

            // Any value other than True, not only False, becomes True.
            if (vm.Identificacion.EsPermanente == TipoId.True)
            {
                vm.Identificacion.EsPermanente = TipoId.False;
            }
            else
            {
                vm.Identificacion.EsPermanente = TipoId.True;
            }
        }

        void VigenciaInicialDatePickerDateSelected(object sender, DateChangedEventArgs e)
        {
            // The chosen date itself is not read here. The handler only links the filtered-check
            // view model into the identification view model and marks the page type.
            ChequeoTempralSingleton chequeoTemporalSigleton = ChequeoTempralSingleton.Instance;
            chequeoTemporalSigleton.AgregarIdentificacionPageViewModel.ChequeoFiltrado = chequeoTemporalSigleton.ChequeoFiltradoPageViewModel;
            chequeoTemporalSigleton.AgregarIdentificacionPageViewModel.Pagina = ETipoPagina.AGREGAR_IDENTIFICACION;
        }
    }
}
