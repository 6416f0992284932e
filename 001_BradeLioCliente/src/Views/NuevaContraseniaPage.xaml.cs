using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeLio.Cliente.Models.Security;

namespace BradeLio.Cliente.Views
{
    /// <summary>
    /// Clase NuevaContraseniaPage  que representa la pantalla que muestra el formulario para colocar la nueva contraseña.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NuevaContraseniaPage : ContentPage
    {
        /// <summary>
        /// viewModel representa el viewModel que controla la vista NuevaContraseniaPage.
        /// </summary>
        readonly ViewModels.NuevaContraseniaViewModel viewModel;

        /// <summary>
        /// Constructor NuevaContraseniaPage(usuario) que recibe como parámetro el usuario que ingreso al sistema.
        /// </summary>
        /// <param name="usuario">usuario representa el usuario que ingresó al sistema</param>
        public NuevaContraseniaPage(AccesoDatos usuario)
        {
            InitializeComponent();
            viewModel = (ViewModels.NuevaContraseniaViewModel)BindingContext;
            viewModel.MostrarTerminos = false;
            viewModel.TerminosAceptados = false;
            viewModel.NuevaContrasenia = null;
            viewModel.ConfirmacionNuevaContrasenia = null;
            viewModel.Usuario = usuario;
        }

        /// <summary>
        /// IngresarClicked(sender, e) evento que se genera cuando se presiona en el botón ingresar.
        /// </summary>
        /// <param name="sender">sender representa el control que genera el evento</param>
        /// <param name="e">e representa parámetros generales del evento</param>
        async void IngresarClicked(object sender, EventArgs e)
        {
            if (!viewModel.IsBusy)
            {
                await viewModel.IngresarAsync();
            }
        }

        /// <summary>
        ///  OnDisappearing() método heredado de la clase ContentPage que se ejecuta cuando la página es ocultada.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }

        /// <summary>
        /// ConfimarTerminosClicked(sender, e) evento que se ejecuta cuando el control de confirmación 
        /// de terminos y condiciones se confirman.
        /// </summary>
        /// <param name="sender">sender representa el control que genera el evento</param>
        /// <param name="e">e representa parámetros generales del evento</param>
        async void ConfimarTerminosClicked(object sender, EventArgs e)
        {
            await viewModel.ConfirmarTerminosAsync();
        }

        /// <summary>
        /// NuevaContraseniaEntryCompleted(sender, e) evento que se ejecuta cuando el contenido de la caja de texto es completado.
        /// </summary>
        /// <param name="sender">sender representa el control que genera el evento</param>
        /// <param name="e">e representa parámetros generales del evento</param>
        void NuevaContraseniaEntryCompleted(object sender, EventArgs e)
        {
            RepeatPassEntry.Focus();
        }
    }
}
