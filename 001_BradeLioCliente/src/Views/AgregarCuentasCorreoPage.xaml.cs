using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Models.Objetos;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    /// <summary>
    /// Define la lógica de la vista para agregar o editar un correo electrónico.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgregarCuentasCorreoPage : ContentPage
    {
        /// <summary>
        /// ViewModel a ligar con la vista.
        /// </summary>
        private readonly AgregarCuentasCorreoViewModel viewModel;

        /// <summary>
        /// Instancia la vista para agregar o editar un correo electrónico.
        /// </summary>
        /// <param name="cuentaCorreo">Cuenta de correo electrónico.</param>
        public AgregarCuentasCorreoPage(CorreoElectronicoDTO cuentaCorreo)
        {
            InitializeComponent();
            viewModel = (AgregarCuentasCorreoViewModel)BindingContext;
            viewModel.CuentaCorreo = new CorreoElectronicoDTO()
            {
                GuidCorreoElectronico = cuentaCorreo.GuidCorreoElectronico,
                DireccionCorreo = cuentaCorreo.DireccionCorreo,
                Descripcion = cuentaCorreo.Descripcion,
                TipoCorreo = cuentaCorreo.TipoCorreo,
                Editar = cuentaCorreo.Editar
            };
        }

        /// <summary>
        /// Método de inicialización para la vista.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await viewModel.RefreshTokenAsync();
        }

        /// <summary>
        /// Método que se llama cuando la vista está sustituida.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }

        /// <summary>
        /// Método que se ejecuta cuando se da clic en el botón AGREGAR.
        /// </summary>
        /// <param name="sender">Objeto que envía el evento.</param>
        /// <param name="e">Parámetros del evento.</param>
        public void AgregarClicked(object sender, EventArgs e)
        {
            viewModel.AgregarCommand.Execute(null);
        }

        /// <summary>
        /// Método que se ejecuta cuando se ingresa completamente el usuario el correo.
        /// </summary>
        /// <param name="sender">Objeto que envía el evento.</param>
        /// <param name="e">Parámetros del evento.</param>
        private void CorreoEntryCompleted(object sender, EventArgs e)
        {
            DescripcionEntry.Focus();
        }
    }
}
