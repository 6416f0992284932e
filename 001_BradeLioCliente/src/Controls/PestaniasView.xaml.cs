/*
 * Builds a row of tabs from a List<OpcionListaSimple> binding context and tracks which tab is
 * selected. Each binding-context change rebuilds the grid with one equal-width column and one
 * PestaniaView per option, each tab carrying its option's Id. A tap marks only that option as
 * selected, writes its Id to OpcionSeleccionada and broadcasts the Id through MessagingCenter. A
 * binding context of any other type leaves the grid unchanged.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class PestaniasView : ContentView
	{
        /// <summary>
        /// Holds the selected option's Id, not its index, and defaults to 1.
        /// </summary>
        public static readonly BindableProperty OpcionSeleccionadaProperty = BindableProperty.Create(nameof(OpcionSeleccionada), typeof(int), typeof(PestaniasView), 1, BindingMode.TwoWay);


        public int OpcionSeleccionada
        {
            get { return (int)GetValue(OpcionSeleccionadaProperty); }
            set { SetValue(OpcionSeleccionadaProperty, value); }
        }


        public PestaniasView()
        {
            InitializeComponent();


            // Tabs are built only when a binding context arrives, not in the constructor.
            BindingContextChanged += PestaniasViewBindingContextChanged;
        }

        private void PestaniasViewBindingContextChanged(object sender, EventArgs e)
        {

            if (BindingContext is List<OpcionListaSimple> opciones)
            {
                // Integer division: with 3 options each width is 33, and equal star values still
                // share space evenly. An empty list throws DivideByZeroException here.
                var widthPestania = 100 / opciones.Count;

                PestaniasGrid.ColumnDefinitions.Clear();
                PestaniasGrid.Children.Clear();

                for (int i = 0; i < opciones.Count; i++)
                {
                    // The grid is cleared before columns and tabs are added, so a second
                    // binding-context change replaces the previous set.
                    PestaniasGrid.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(widthPestania, GridUnitType.Star)
                    });


                    var opcion = new PestaniaView()
                    {
                        BindingContext = opciones[i],


                    };

                    var tapGesture = new TapGestureRecognizer();
                    // The Id travels boxed as the command parameter and is unboxed back to int
                    // when the tab is tapped.
                    tapGesture.CommandParameter = opciones[i].Id;
                    tapGesture.Command = new Command((parameter) => OpcionTapped((int)parameter));
                    opcion.GestureRecognizers.Add(tapGesture);

                    PestaniasGrid.Children.Add(opcion, i, 0);
                }

                // Only the first option flagged Seleccionada is applied; if none is flagged,
                // OpcionSeleccionada keeps its previous value.
                var opcionSeleccioanda = opciones.FirstOrDefault(x => x.Seleccionada == true);
                if (opcionSeleccioanda != null)
                {
                    this.OpcionSeleccionada = opcionSeleccioanda.Id;
                }

            }
        }

        private void OpcionTapped(int idOpcion)
        {

            if (this.BindingContext is List<OpcionListaSimple> opciones)
            {
                // An Id that is missing from the current list makes the tap do nothing.
                var opcionTapped = opciones.FirstOrDefault(x => x.Id == idOpcion);

                if (opcionTapped != null)
                {
                    // All flags are cleared first so the tapped option ends up as the only
                    // selected one.
                    foreach (var opcion in opciones)
                    {
                        opcion.Seleccionada = false;
                    }

                    opcionTapped.Seleccionada = true;

                    this.OpcionSeleccionada = idOpcion;


                    // Subscribers receive the tapped Id under the AppResources message key, with
                    // this view as the sender.
                    MessagingCenter.Send(this, AppResources.TipoMessagingCenterPestaniasTapped, idOpcion);
                }

            }

        }
    }
}
