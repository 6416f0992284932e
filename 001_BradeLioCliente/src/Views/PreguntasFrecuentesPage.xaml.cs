/*
 * Shows a frequently asked questions screen. Category views are built once from the view model's
 * categories, and a search bar filters the view model's question list by question text. Each time
 * the page appears it refreshes the token, and leaving the page cancels the view model's tasks.
 * Tapping a question opens a detail page bound to that question.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreguntasFrecuentesPage : ContentPage
    {
        private readonly PreguntasFrecuentesViewModel viewModel;

        public PreguntasFrecuentesPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");
            // The view model is read from the binding context after InitializeComponent has run,
            // so this line must stay below that call.
            viewModel = (PreguntasFrecuentesViewModel)BindingContext;

            viewModel.ListaCategorias.Clear();
            viewModel.ListaPreguntasFrecuentes.Clear();

            SearchBar.SearchCommand = new Command(() => BuscarPregunta());

            // Clearing the selection at once stops a tapped row from staying highlighted, so the
            // same row can be tapped again.
            PreguntasLista.ItemSelected += (sender, e) => ((ListView)sender).SelectedItem = null;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Category views are added only while the list is empty, so coming back to the page
            // adds no duplicate views. The constructor's Clear makes the first appearance load
            // them.
            if (!viewModel.ListaCategorias.Any())
            {
                await viewModel.ObtenerCategoriasAsync();

                foreach (CategoriaPreguntaDTO item in viewModel.ListaCategorias)
                {
                    CategoriaStackLayout.Children.Add(new Controls.PreguntasFrecuentesView
                    {
                        BindingContext = item
                    });
                }
            }

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            viewModel.CancelTasks();
        }

        private async void ListaPreguntasItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is PreguntaFrecuenteDTO preguntaFrecuenteDTO)
            {
                await App.MasterDetail.Detail.Navigation.PushAsync(new DetallePreguntaPage
                {
                    BindingContext = preguntaFrecuenteDTO
                });
            }
        }

        private void BuscarPreguntaTextChanged(object sender, EventArgs e)
        {
            BuscarPregunta();
        }

        public void BuscarPregunta()
        {
            // Empty search text shows the category scroll view, and any text hides it, so only
            // matching questions are listed.
            if (String.IsNullOrEmpty(SearchBar.Text) && !CategoriaListaScrollView.IsVisible)
            {
                CategoriaListaScrollView.IsVisible = true;
            }

            if (!String.IsNullOrEmpty(SearchBar.Text) && CategoriaListaScrollView.IsVisible)
            {
                CategoriaListaScrollView.IsVisible = false;
            }

            PreguntasLista.BeginRefresh();

            // The match is a case-insensitive substring test on TextoPregunta. Null search text
            // counts as empty, which matches every question. For example, "PAGO" matches "¿Cómo
            // pago?".
            PreguntasLista.ItemsSource = viewModel.ListaPreguntasFrecuentes.Where(x => x.TextoPregunta.ToLower().Contains((SearchBar.Text ?? string.Empty).ToLower()));

            PreguntasLista.EndRefresh();
        }
    }
}
