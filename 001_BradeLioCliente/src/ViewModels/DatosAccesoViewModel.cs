/*
 * Shows the stored access data (phone number, password and user name) and opens the password
 * change page. CargarInformacion copies the three values from Settings into bindable properties,
 * and each setter raises a change notification. Nothing in this class writes the values back to
 * Settings, so edits made here are not saved by it.
 */
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class DatosAccesoViewModel : BaseViewModel
    {
        #region Propiedades

        #region NumeroTelefono

        /// <summary>
        /// Backing storage for NumeroTelefono, null until CargarInformacion runs.
        /// </summary>
        string numeroTelefono { get; set; }

        public string NumeroTelefono
        {
            get
            {
                return this.numeroTelefono;
            }
            set
            {
                this.numeroTelefono = value;
                SetPropertyChanged(nameof(NumeroTelefono));
            }
        }

        #endregion

        #region Contrasenia

        /// <summary>
        /// Backing storage for Contrasenia, null until CargarInformacion runs.
        /// </summary>
        string contrasenia { get; set; }
        public string Contrasenia
        {
            get
            {
                return this.contrasenia;
            }
            set
            {
                this.contrasenia = value;
                SetPropertyChanged(nameof(Contrasenia));
            }
        }

        #endregion

        #region NombreUsuario

        string nombreUsuario { get; set; }

        public string NombreUsuario
        {
            get
            {
                return this.nombreUsuario;
            }
            set
            {
                this.nombreUsuario = value;
                SetPropertyChanged(nameof(NombreUsuario));
            }
        }

        #endregion
        
        #endregion

        #region Constructores

        /// <summary>
        /// Sets nothing, so all three properties start as null until CargarInformacion is called.
        /// </summary>
        public DatosAccesoViewModel()
        {

        }

        #endregion

        #region Metodos expuestos
        public void CargarInformacion()
        {
            using (new Busy(this))
            {
                // Each assignment goes through the public setter so the view is notified of every
                // value.
                this.NumeroTelefono = Settings.NumeroTelefono;

                this.Contrasenia = Settings.Contrasenia;

                this.NombreUsuario = Settings.NombreUsuario;

            }
        }

        #endregion

        #region Comandos

        #region ModificarContraseniaCommand

        public ICommand ModificarContraseniaCommand
        {
            get
            {
                // A new Command is built on each read. It only navigates and passes none of the
                // loaded values.
                return new Command(async () => await this.ModificarContraseniaAsync());
            }
        }

        #endregion

        #endregion

        #region Metodos privados

        /// <summary>
        /// Metodo para modificar contrasenia en la aplicación
        /// </summary>
        private async Task ModificarContraseniaAsync()
        {
            // The page is pushed onto the detail navigation stack of the app's master-detail root.
            await App.MasterDetail.Detail.Navigation.PushAsync(new ModificarContraseniaPage());
        }

        #endregion
    }
}
