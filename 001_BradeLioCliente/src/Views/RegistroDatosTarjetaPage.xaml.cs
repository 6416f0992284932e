/*
 * Builds the card-payment form in code and binds it to the view model from the "Locator" resource;
 * the pay button enables only when all five input behaviors report IsValid.
 */
using BradeLio.Cliente.Behaviors;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;

namespace BradeLio.Cliente.Views
{
    public partial class RegistroDatosTarjetaPage : ContentPage
    {
        public RegistroDatosTarjetaPage()
        {
            InitializeComponent();
        }

        private static object ObtenerRecurso(string clave)
        {
            // The cast at each call site must match the resource's stored type, or it throws.
            return Application.Current.Resources[clave];
        }

        private void InitializeComponent()
        {
            SetBinding(BindingContextProperty, new Binding("RegistroDatosTarjetaViewModel", source: ObtenerRecurso("Locator")));
            Title = "Registro";
            BackgroundColor = Color.White;

            var cargando = new LoadingControl();
            cargando.SetBinding(LoadingControl.IsBusyProperty, "IsBusy");

            var desplazamiento = new ScrollView();

            var contenedorPrincipal = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contenedorPrincipal.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            contenedorPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contenedorPrincipal.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90) });

            var encabezado = new HeaderRegisterControl();
            Grid.SetRow(encabezado, 0);
            encabezado.SetBinding(HeaderRegisterControl.EstatusProperty, "Estatus");
            contenedorPrincipal.Children.Add(encabezado);

            var contenedorFormulario = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 0)
            };
            Grid.SetRow(contenedorFormulario, 1);

            var formulario = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20
            };

            // Plan seleccionado
            var planSeleccionadoLabel = new Label { Text = "Plan seleccionado", FontSize = 16 };
            planSeleccionadoLabel.Style = (Style)ObtenerRecurso("EtiquetaEncabezadoEstilo");
            formulario.Children.Add(planSeleccionadoLabel);

            var planFrame = new Frame
            {
                Padding = new Thickness(10),
                Margin = new Thickness(0, 10),
                CornerRadius = 10f
            };
            planFrame.BackgroundColor = (Color)ObtenerRecurso("ColorBarraNavegacion");
            planFrame.HasShadow = false;
            planFrame.BorderColor = Color.Transparent;

            var planContenido = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };

            var nombrePlanLabel = new Label();
            nombrePlanLabel.SetBinding(Label.TextProperty, "PlanSeleccionado.NombrePlan");
            nombrePlanLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            nombrePlanLabel.SetDynamicResource(VisualElement.StyleProperty, "EtiquetaNombrePlanEstilo");
            nombrePlanLabel.TextColor = Color.White;
            planContenido.Children.Add(nombrePlanLabel);

            var inversionLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 10 };

            var inversionLabel = new Label
            {
                Text = "Inversión mensual:",
                HorizontalOptions = LayoutOptions.Fill,
                TextColor = Color.White,
                FontSize = 18
            };
            inversionLabel.Style = (Style)ObtenerRecurso("EtiquetaPrecioDetalle");
            inversionLayout.Children.Add(inversionLabel);

            var precioLayout = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.Start };

            var costoLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Start };

            var costoLabel = new Label();
            costoLabel.SetBinding(Label.TextProperty, new Binding("PlanSeleccionado.CostoConIva", stringFormat: "${0}"));
            costoLabel.HorizontalOptions = LayoutOptions.Fill;
            costoLabel.TextColor = Color.White;
            costoLabel.Style = (Style)ObtenerRecurso("EtiquetaPrecioDetalle");
            costoLabel.VerticalOptions = LayoutOptions.End;
            costoLayout.Children.Add(costoLabel);

            var monedaLabel = new Label
            {
                Text = "pesos MXN",
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                FontSize = 12,
                VerticalOptions = LayoutOptions.End
            };
            monedaLabel.Style = (Style)ObtenerRecurso("EtiquetaPrecioDetalle");
            costoLayout.Children.Add(monedaLabel);
            precioLayout.Children.Add(costoLayout);

            var ivaLabel = new Label
            {
                Text = "mensuales IVA incluido",
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                FontSize = 12
            };
            ivaLabel.Style = (Style)ObtenerRecurso("EtiquetaPrecioDetalle");
            precioLayout.Children.Add(ivaLabel);

            inversionLayout.Children.Add(precioLayout);
            planContenido.Children.Add(inversionLayout);
            planFrame.Content = planContenido;
            formulario.Children.Add(planFrame);

            var instruccionesLabel = new Label { Text = "Completa los datos de tu tarjeta para concretar el pago", FontSize = 16 };
            instruccionesLabel.Style = (Style)ObtenerRecurso("EtiquetaEncabezadoEstilo");
            formulario.Children.Add(instruccionesLabel);

            // Nombre del titular
            var nombreLayout = new StackLayout();

            var nombreLabel = new Label
            {
                Text = "Nombre del titular:",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            nombreLabel.Style = (Style)ObtenerRecurso("EtiquetaGrisRegistroEstilo");
            nombreLayout.Children.Add(nombreLabel);

            ErrorMensajeNombreCliente = new Label { StyleId = "ErrorMensajeNombreCliente", Text = "El nombre del cliente es obligatorio." };
            ErrorMensajeNombreCliente.Style = (Style)ObtenerRecurso("EtiquetaErrorEstilo");
            ErrorMensajeNombreCliente.IsVisible = false;

            NombreEntry = new Entry { StyleId = "NombreEntry", MaxLength = 50 };
            NombreEntry.SetBinding(Entry.TextProperty, "Card.HolderName");
            NombreEntry.Style = (Style)ObtenerRecurso("EntradaEstilo");
            NombreEntry.Completed += NombreEntryCompleted;

            LongitudBehaviorNombreCliente = new LongitudBehavior { MinLength = 1, TipoDato = "T" };
            LongitudBehaviorNombreCliente.SetBinding(LongitudBehavior.EtiquetaErrorProperty, new Binding(".", source: ErrorMensajeNombreCliente));
            NombreEntry.Behaviors.Add(LongitudBehaviorNombreCliente);

            nombreLayout.Children.Add(NombreEntry);
            nombreLayout.Children.Add(ErrorMensajeNombreCliente);
            formulario.Children.Add(nombreLayout);

            // Numero de tarjeta
            var tarjetaLayout = new StackLayout();

            var tarjetaLabel = new Label
            {
                Text = "Numero de tarjeta de crédito:",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            tarjetaLabel.Style = (Style)ObtenerRecurso("EtiquetaGrisRegistroEstilo");
            tarjetaLayout.Children.Add(tarjetaLabel);

            var tarjetaEntradaLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            tarjetaEntradaLayout.HeightRequest = (double)ObtenerRecurso("AlturaEntradas");
            tarjetaEntradaLayout.BackgroundColor = (Color)ObtenerRecurso("ColorSeparator");
            tarjetaEntradaLayout.Spacing = 0;

            ImagenTarjetaMostrar = new Image
            {
                StyleId = "ImagenTarjetaMostrar",
                Source = ImageSource.FromFile("tarjeta_general.png"),
                HorizontalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(5)
            };
            tarjetaEntradaLayout.Children.Add(ImagenTarjetaMostrar);

            ErrorMensajeNumeroTarjeta = new Label { StyleId = "ErrorMensajeNumeroTarjeta", Text = "El número de tarjeta no es correcto." };
            ErrorMensajeNumeroTarjeta.Style = (Style)ObtenerRecurso("EtiquetaErrorEstilo");
            ErrorMensajeNumeroTarjeta.IsVisible = false;

            NumeroTarjetaEntry = new Entry { StyleId = "NumeroTarjetaEntry", MaxLength = 16 };
            NumeroTarjetaEntry.SetBinding(Entry.TextProperty, "Card.Number");
            NumeroTarjetaEntry.Style = (Style)ObtenerRecurso("EntradaEstilo");
            NumeroTarjetaEntry.Keyboard = Keyboard.Numeric;
            NumeroTarjetaEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            NumeroTarjetaEntry.VerticalOptions = LayoutOptions.FillAndExpand;
            NumeroTarjetaEntry.BackgroundColor = Color.White;
            NumeroTarjetaEntry.Completed += NumeroTarjetaEntryCompleted;

            LongitudBehaviorTarjeta = new NumeroTarjetaBehavior { MinLength = 15, TipoDato = "N" };
            LongitudBehaviorTarjeta.SetBinding(NumeroTarjetaBehavior.ImagenTarjetaProperty, new Binding(".", source: ImagenTarjetaMostrar));
            LongitudBehaviorTarjeta.SetBinding(NumeroTarjetaBehavior.EtiquetaErrorProperty, new Binding(".", source: ErrorMensajeNumeroTarjeta));
            NumeroTarjetaEntry.Behaviors.Add(LongitudBehaviorTarjeta);

            var actualizacionTrigger = new DataTrigger(typeof(Entry))
            {
                Binding = new Binding("EsActualizacion"),
                Value = "true"
            };
            actualizacionTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            actualizacionTrigger.Setters.Add(new Setter { Property = InputView.MaxLengthProperty, Value = 19 });
            NumeroTarjetaEntry.Triggers.Add(actualizacionTrigger);

            tarjetaEntradaLayout.Children.Add(NumeroTarjetaEntry);

            var escanerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5),
                BackgroundColor = Color.White
            };
            var escanerTap = new TapGestureRecognizer();
            escanerTap.Tapped += EscanerTapped;
            escanerLayout.GestureRecognizers.Add(escanerTap);

            var camaraImagen = new Image
            {
                Source = ImageSource.FromFile("icon_camara.png"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit
            };
            escanerLayout.Children.Add(camaraImagen);
            tarjetaEntradaLayout.Children.Add(escanerLayout);

            tarjetaLayout.Children.Add(tarjetaEntradaLayout);
            tarjetaLayout.Children.Add(ErrorMensajeNumeroTarjeta);
            formulario.Children.Add(tarjetaLayout);

            // Fecha de expiracion
            var fechaLayout = new StackLayout();

            var fechaLabel = new Label
            {
                Text = "Fecha de expiración:",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            fechaLabel.Style = (Style)ObtenerRecurso("EtiquetaGrisRegistroEstilo");
            fechaLayout.Children.Add(fechaLabel);

            var fechaGrid = new Grid();
            fechaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            fechaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var mesLayout = new StackLayout();
            Grid.SetColumn(mesLayout, 0);

            ErrorMensajeMes = new Label { StyleId = "ErrorMensajeMes", Text = "Ingrese el mes en formato MM." };
            ErrorMensajeMes.Style = (Style)ObtenerRecurso("EtiquetaErrorEstilo");
            ErrorMensajeMes.IsVisible = false;

            MesEntry = new Entry { StyleId = "MesEntry", MaxLength = 2 };
            MesEntry.SetBinding(Entry.TextProperty, "Card.ExpirationMonth");
            MesEntry.Keyboard = Keyboard.Numeric;
            MesEntry.Placeholder = "MM";
            MesEntry.Completed += MesEntryCompleted;
            MesEntry.Style = (Style)ObtenerRecurso("EntradaEstilo");

            LongitudBehaviorMes = new LongitudBehavior { MinLength = 2, TipoDato = "N" };
            LongitudBehaviorMes.SetBinding(LongitudBehavior.EtiquetaErrorProperty, new Binding(".", source: ErrorMensajeMes));
            MesEntry.Behaviors.Add(LongitudBehaviorMes);

            mesLayout.Children.Add(MesEntry);
            mesLayout.Children.Add(ErrorMensajeMes);
            fechaGrid.Children.Add(mesLayout);

            var anioLayout = new StackLayout();
            Grid.SetColumn(anioLayout, 1);

            ErrorMensajeAnio = new Label { StyleId = "ErrorMensajeAnio", Text = "Ingrese el año en formato aa." };
            ErrorMensajeAnio.Style = (Style)ObtenerRecurso("EtiquetaErrorEstilo");
            ErrorMensajeAnio.IsVisible = false;

            AnioEntry = new Entry { StyleId = "AnioEntry", MaxLength = 2 };
            AnioEntry.SetBinding(Entry.TextProperty, "Card.ExpirationYear");
            AnioEntry.Keyboard = Keyboard.Numeric;
            AnioEntry.Placeholder = "AA";
            AnioEntry.Completed += AnioEntryCompleted;
            AnioEntry.Style = (Style)ObtenerRecurso("EntradaEstilo");

            LongitudBehaviorAnio = new LongitudBehavior { MinLength = 2, TipoDato = "N" };
            LongitudBehaviorAnio.SetBinding(LongitudBehavior.EtiquetaErrorProperty, new Binding(".", source: ErrorMensajeAnio));
            AnioEntry.Behaviors.Add(LongitudBehaviorAnio);

            anioLayout.Children.Add(AnioEntry);
            anioLayout.Children.Add(ErrorMensajeAnio);
            fechaGrid.Children.Add(anioLayout);

            fechaLayout.Children.Add(fechaGrid);
            formulario.Children.Add(fechaLayout);

            // CVV
            var cvvLayout = new StackLayout();

            var cvvLabel = new Label
            {
                Text = "CVV:",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            cvvLabel.Style = (Style)ObtenerRecurso("EtiquetaGrisRegistroEstilo");
            cvvLayout.Children.Add(cvvLabel);

            ErrorMensajeCVV = new Label { StyleId = "ErrorMensajeCVV", Text = "Ingrese todos los digitos de CVV." };
            ErrorMensajeCVV.Style = (Style)ObtenerRecurso("EtiquetaErrorEstilo");
            ErrorMensajeCVV.IsVisible = false;

            CvvEntry = new Entry { StyleId = "CvvEntry", MaxLength = 4 };
            CvvEntry.SetBinding(Entry.TextProperty, "Card.Cvv2");
            CvvEntry.Keyboard = Keyboard.Numeric;
            CvvEntry.Style = (Style)ObtenerRecurso("EntradaEstilo");

            LongitudBehaviorCVV = new LongitudBehavior { MinLength = 3, TipoDato = "N" };
            LongitudBehaviorCVV.SetBinding(LongitudBehavior.EtiquetaErrorProperty, new Binding(".", source: ErrorMensajeCVV));
            CvvEntry.Behaviors.Add(LongitudBehaviorCVV);

            cvvLayout.Children.Add(CvvEntry);
            cvvLayout.Children.Add(ErrorMensajeCVV);
            formulario.Children.Add(cvvLayout);

            var notaLabel = new Label { Text = AppResources.NotaRegistroFormaPago };
            notaLabel.Style = (Style)ObtenerRecurso("EtiquetaNotasEstilo");
            formulario.Children.Add(notaLabel);

            contenedorFormulario.Children.Add(formulario);
            contenedorPrincipal.Children.Add(contenedorFormulario);

            // Boton de pago
            var pagarButton = new ButtonDisabled
            {
                Text = "PAGAR",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(pagarButton, 2);
            pagarButton.Style = (Style)ObtenerRecurso("BotonRojoEstilo");
            pagarButton.IsEnabled = false;
            pagarButton.Clicked += PagarClicked;
            pagarButton.Margin = new Thickness(20);

            var pagarTrigger = new MultiTrigger(typeof(Button));
            pagarTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsValid", source: LongitudBehaviorNombreCliente), Value = "True" });
            pagarTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsValid", source: LongitudBehaviorTarjeta), Value = "True" });
            pagarTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsValid", source: LongitudBehaviorMes), Value = "True" });
            pagarTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsValid", source: LongitudBehaviorAnio), Value = "True" });
            pagarTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsValid", source: LongitudBehaviorCVV), Value = "True" });
            pagarTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            pagarButton.Triggers.Add(pagarTrigger);

            contenedorPrincipal.Children.Add(pagarButton);

            desplazamiento.Content = contenedorPrincipal;
            cargando.SetValue(LoadingControl.ContentProperty, desplazamiento);
            Content = cargando;
        }
    }
}
