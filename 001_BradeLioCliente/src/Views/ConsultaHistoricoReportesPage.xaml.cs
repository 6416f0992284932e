/*
 * Shows a tappable list of credit report scores held by the page's view model. The constructor
 * takes the view model from the BindingContext that the XAML sets and empties its list.
 * OnAppearing fetches reports and builds one ScoreView per report only while that list is empty,
 * so a later visit reuses the rows already built. It then refreshes the token. OnDisappearing
 * cancels the view model's pending tasks.
 */
namespace BradeLio.Cliente.Views {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ConsultaHistoricoReportesPage : global::Xamarin.Forms.ContentPage {
        private readonly global::BradeLio.Cliente.ViewModels.ConsultaHistoricoReportesViewModel viewModel;
        
        public ConsultaHistoricoReportesPage() {
            this.InitializeComponent();
            // The cast fails with InvalidCastException if the XAML binds another type, and a
            // missing context throws at the next line.
            viewModel = (global::BradeLio.Cliente.ViewModels.ConsultaHistoricoReportesViewModel)this.BindingContext;
            viewModel.ListaReportes.Clear();
        }
        
        protected async override void OnAppearing() {
            base.OnAppearing();
            if ((viewModel.ListaReportes.Count == 0)) {
                await viewModel.ObtenerReportesAsync();
                foreach (var item in viewModel.ListaReportes) {
                    var scoreView = new global::BradeLio.Cliente.Controls.ScoreView {
                        BindingContext = item,
                    };
                    var tap = new global::Xamarin.Forms.TapGestureRecognizer();
                    // The tapped report reaches the command as its parameter and is cast back to
                    // ReporteCreditoDTO for the detail call.
                    tap.CommandParameter = item;
                    tap.Command = new global::Xamarin.Forms.Command(async (parameter) =>
                            {
                                await viewModel.VerDetalleAsync(((global::BradeLio.Cliente.Models.Objetos.ReporteCreditoDTO)(parameter)));
                            });
                    scoreView.GestureRecognizers.Add(tap);
                    ListaStackLayout.Children.Add(scoreView);
                }
            }
            // Runs on every appearance, whether or not reports were loaded.
            await viewModel.RefreshTokenAsync();
        }
        
        protected override void OnDisappearing() {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }
    }
}
