/*
 * Backs the final registration step. It marks the stage as RegistroUltimoPaso and offers a command
 * that pushes ClaveConfirmacionPage onto the detail navigation stack, building a new Command each
 * time the property is read.
 */
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Views;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class RegistroUltimoPasoViewModel : BaseViewModel
    {
        #region Properties
        private EstatusRegistro estatus { get; set; }
        public EstatusRegistro Estatus { get => estatus; set { estatus = value; SetPropertyChanged(nameof(Estatus)); } }

        #endregion

        #region Commands
        public ICommand IrAInicioCommand => new Command(async () => await App.MasterDetail.Detail.Navigation.PushAsync(new ClaveConfirmacionPage()));
        #endregion

        #region Constructor

        public RegistroUltimoPasoViewModel()
        {
            Estatus = EstatusRegistro.RegistroUltimoPaso;
        }

        #endregion
    }
}
