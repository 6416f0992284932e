/*
 * Shows a label and a one-option list; tapping the option opens an address page on the main
 * navigation stack, passing the view's binding context as a ClienteGeneralDTO.
 */
using BradeLio.Cliente.Models.Objetos;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DatosIncompletosView : ContentView
	{
		public string Etiqueta { set => this.PrimerLabel.Text = value; }

		public DatosIncompletosView ()
		{
			InitializeComponent ();

            // Clearing the selection keeps a row from staying highlighted, so taps are handled
            // only through ItemTapped.
            OpcionesLista.ItemSelected += (sender, e) => ((ListView)sender).SelectedItem = null;

            OpcionesLista.ItemsSource = new List<OpcionListaSimple>
            {
                new OpcionListaSimple { Id=1, Descripcion = "Domicilio" }
            };
		}

        private async void ListaItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is OpcionListaSimple op)
            {
                switch (op.Id)
                {
                    case 1:
                        // The cast throws if BindingContext holds another type; a null context
                        // passes as null.
                        await App.MasterDetail.Detail.Navigation.PushAsync(new Views.DomicilioPage((ClienteGeneralDTO)BindingContext));
                        break;
                }
            }
        }
    }
}
