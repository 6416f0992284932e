/*
 * Code-behind for the provisional-password page: it takes its view model from the binding context
 * set in XAML, clears both fields, hands the next button to the view model's confirmation and
 * cancels that view model's tasks when the page disappears.
 */
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views {

  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ContraseniaProvisionalPage : ContentPage {
    readonly ContraseniaProvisionalViewModel viewModel;

    public ContraseniaProvisionalPage() {
            InitializeComponent();
      NavigationPage.SetBackButtonTitle( this, "Atrás" );

      // This must follow InitializeComponent, which sets BindingContext.
      viewModel = (ContraseniaProvisionalViewModel)BindingContext;
      viewModel.NumeroTelefono = null;
      viewModel.ContraseniaProvisional = null;
    }

    async void SiguienteClicked( object sender, System.EventArgs e ) {
      await viewModel.ConfirmarContraseniaAsync();
    }

    protected override void OnDisappearing() {
      base.OnDisappearing();
      viewModel.CancelTasks();
    }

    void TelefonoEntryCompleted( object sender, System.EventArgs e ) {
      // Finishing the phone entry moves focus to the password entry.
      PassEntry.Focus();
    }
  }
}
