/*
 * Builds the card tile in code, and bound data triggers restyle it by card type, status and
 * incident.
 */
using BradeLio.Cliente.Converters;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Resources;
using Xamarin.Forms;

namespace BradeLio.Cliente.Controls
{
    public partial class TarjetaView : ContentView
    {
        /// <summary>
        /// Both date grids start hidden, so only a matching TipoTarjeta value shows one.
        /// </summary>
        private void InitializeComponent()
        {
            this.Padding = new Thickness(20, 0);

            var frameExterno = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasShadow = false,
                CornerRadius = 10,
                Padding = new Thickness(0),
                BackgroundColor = (Color)Application.Current.Resources["ColorFondoTabMenuDesactivado"]
            };

            var gestureTap = new TapGestureRecognizer();
            gestureTap.Tapped += TarjetaTapped;
            frameExterno.GestureRecognizers.Add(gestureTap);

            var gridExterno = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var frameBanner = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HasShadow = false,
                CornerRadius = 10,
                HeightRequest = 65,
                BorderColor = (Color)Application.Current.Resources["ColorGrisWeldatra"],
                BackgroundColor = (Color)Application.Current.Resources["ColorGrisWeldatra"],
                Padding = new Thickness(0)
            };

            # region Estilos
            frameBanner.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("TipoTarjeta"),
                Value = TipoTarjeta.Debito,
                Setters =
                {
                    new Setter {Property = Frame.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter {Property = Frame.BorderColorProperty, Value = Color.Transparent}
                }
            });

            var stackBannerDebito = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 15,
                Padding = new Thickness(10),
                Margin = new Thickness(0, 0, 0, 5),
             };

            stackBannerDebito.Triggers.Add(new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("TipoTarjeta"),
                Value = TipoTarjeta.Debito,
                Setters =
                {
                    new Setter {Property = StackLayout.BackgroundColorProperty, Value = Color.Transparent}
                }
            });

            var imgTituloDebito = new Image
            {
                Source = ImageSource.FromFile("icon_chip_tarjeta.png"),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            stackBannerDebito.Children.Add(imgTituloDebito);

            var stackTitulosDebito = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            var lblTituloTipoTarjetaCredito = new Label
            {
                Text = "Tarjeta de",
                Style = (Style)Application.Current.Resources["EtiquetaTipoTarjetaEstilo"],
                Margin = new Thickness(0)
            };
            lblTituloTipoTarjetaCredito.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TipoTarjeta"),
                Value = TipoTarjeta.Debito,
                Setters =
                {
                    new Setter {
                        Property = Label.TextColorProperty,
                        Value = (Color)Application.Current.Resources["ColorTituloTarjetaDebito"]}
                }
            });
            stackTitulosDebito.Children.Add(lblTituloTipoTarjetaCredito);

            var lblTituloTipoTarjetaDebito = new Label
            {
                Text = "CRÉDITO",
                Style = (Style)Application.Current.Resources["EtiquetaTipoTarjetaEstilo"],
                Margin = new Thickness(0)
            };
            lblTituloTipoTarjetaDebito.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TipoTarjeta"),
                Value = TipoTarjeta.Debito,
                Setters =
                {
                    new Setter {Property = Label.TextProperty, Value = "DÉBITO"},
                    new Setter {
                        Property = Label.TextColorProperty,
                        Value = (Color)Application.Current.Resources["ColorTituloTarjetaDebito"]}
                }
            });
            stackTitulosDebito.Children.Add(lblTituloTipoTarjetaDebito);
            stackBannerDebito.Children.Add(stackTitulosDebito);

            var lblBanco = new Label
            {
                Style = (Style)Application.Current.Resources["EtiquetaTipoTarjetaEstilo"],
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblBanco.SetBinding(Label.TextProperty, "BancoTarjeta.NombreBanco");
            lblBanco.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TipoTarjeta"),
                Value = TipoTarjeta.Debito,
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Color.Black }
                }
            });
            stackBannerDebito.Children.Add(lblBanco);

            frameBanner.Content = stackBannerDebito;
            gridExterno.Children.Add(frameBanner);
            # endregion

            var stackCuerpo = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var gridCuerpo = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 55, 0, 0),
                Padding = new Thickness(10, 5, 10, 8),
                BackgroundColor = Color.White
            };

            gridCuerpo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            gridCuerpo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            gridCuerpo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            gridCuerpo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            #region Numero Tarjeta
            var labelNumTarjeta1 = new Label
            {
                Style = (Style)Application.Current.Resources["EtiquetaTarjetaMascaraEstilo"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(labelNumTarjeta1, 0);
            labelNumTarjeta1.SetBinding(Label.TextProperty, new Binding("NumeroTarjeta", converter: new NumeroTarjetaCreditoConverter(), converterParameter: "1"));
            gridCuerpo.Children.Add(labelNumTarjeta1);

            var labelNumTarjeta2 = new Label
            {
                Style = (Style)Application.Current.Resources["EtiquetaTarjetaMascaraEstilo"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(labelNumTarjeta2, 1);
            labelNumTarjeta2.SetBinding(Label.TextProperty, new Binding("NumeroTarjeta", converter: new NumeroTarjetaCreditoConverter(), converterParameter: "2"));
            gridCuerpo.Children.Add(labelNumTarjeta2);

            var labelNumTarjeta3 = new Label
            {
                Style = (Style)Application.Current.Resources["EtiquetaTarjetaMascaraEstilo"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(labelNumTarjeta3, 2);
            labelNumTarjeta3.SetBinding(Label.TextProperty, new Binding("NumeroTarjeta", converter: new NumeroTarjetaCreditoConverter(), converterParameter: "3"));
            gridCuerpo.Children.Add(labelNumTarjeta3);

            var labelNumTarjeta4 = new Label
            {
                Style = (Style)Application.Current.Resources["EtiquetaTarjetaMascaraEstilo"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(labelNumTarjeta4, 3);
            labelNumTarjeta4.SetBinding(Label.TextProperty, new Binding("NumeroTarjeta", converter: new NumeroTarjetaCreditoConverter(), converterParameter: "4"));
            gridCuerpo.Children.Add(labelNumTarjeta4);
            stackCuerpo.Children.Add(gridCuerpo);
            #endregion

            #region Fechas Tarjeta Crédito
            var gridFechasTarjetaCredito = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 10, 10, 10),
                ColumnSpacing = 3,
                IsVisible = false
            };

            gridFechasTarjetaCredito.Triggers.Add(new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("TipoTarjeta"),
                Value = TipoTarjeta.Credito,
                Setters =
                {
                    new Setter {Property = Grid.IsVisibleProperty, Value = true}
                }
            });

            gridFechasTarjetaCredito.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridFechasTarjetaCredito.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridFechasTarjetaCredito.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridFechasTarjetaCredito.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            gridFechasTarjetaCredito.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.5, GridUnitType.Star) });
            gridFechasTarjetaCredito.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            gridFechasTarjetaCredito.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.5, GridUnitType.Star) });

            var labelVigencia = new Label
            {
                Text = AppResources.EtiquetaVigenciaTarjeta,
                Style = (Style)Application.Current.Resources["EtiquetaGrisTarjeta"],
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(labelVigencia, 0);
            Grid.SetColumn(labelVigencia, 0);
            gridFechasTarjetaCredito.Children.Add(labelVigencia);

            var labelDiaCorte = new Label
            {
                Text = AppResources.EtiquetaDiaDeCorte,
                Style = (Style)Application.Current.Resources["EtiquetaGrisTarjeta"],
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(labelDiaCorte, 1);
            Grid.SetColumn(labelDiaCorte, 0);
            gridFechasTarjetaCredito.Children.Add(labelDiaCorte);

            var labelDiaPago = new Label
            {
                Text = AppResources.EtiquetaDiaDePago,
                Style = (Style)Application.Current.Resources["EtiquetaGrisTarjeta"],
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(labelDiaPago, 2);
            Grid.SetColumn(labelDiaPago, 0);
            gridFechasTarjetaCredito.Children.Add(labelDiaPago);

            var labelAnualidad = new Label
            {
                Text = AppResources.EtiquetaPagoAnualidad,
                Style = (Style)Application.Current.Resources["EtiquetaGrisTarjeta"],
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(labelAnualidad, 3);
            Grid.SetColumn(labelAnualidad, 0);
            gridFechasTarjetaCredito.Children.Add(labelAnualidad);

            var labelVigenciaDato = new Label
            {
                Style = (Style)Application.Current.Resources["EtiquetaMoradaTarjeta"],
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(labelVigenciaDato, 0);
            Grid.SetColumn(labelVigenciaDato, 1);
            labelVigenciaDato.SetBinding(Label.TextProperty, new Binding("VigenciaFormato"));
            gridFechasTarjetaCredito.Children.Add(labelVigenciaDato);

            var labelDiaCorteDato = new Label
            {
                Style = (Style)Application.Current.Resources["EtiquetaMoradaTarjeta"],
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(labelDiaCorteDato, 1);
            Grid.SetColumn(labelDiaCorteDato, 1);
            labelDiaCorteDato.SetBinding(Label.FormattedTextProperty, new Binding("DiaDeCorte", converter: new PeorAtrasoConverter(), converterParameter: " -"));
            gridFechasTarjetaCredito.Children.Add(labelDiaCorteDato);

            var labelDiaPagoDato = new Label
            {
                Style = (Style)Application.Current.Resources["EtiquetaMoradaTarjeta"],
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(labelDiaPagoDato, 2);
            Grid.SetColumn(labelDiaPagoDato, 1);
            labelDiaPagoDato.SetBinding(Label.FormattedTextProperty, new Binding("DiaPago", converter: new PeorAtrasoConverter(), converterParameter: " -"));
            gridFechasTarjetaCredito.Children.Add(labelDiaPagoDato);

            var labelAnualidadDato = new Label
            {
                Style = (Style)Application.Current.Resources["EtiquetaMoradaTarjeta"],
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(labelAnualidadDato, 3);
            Grid.SetColumn(labelAnualidadDato, 1);
            labelAnualidadDato.SetBinding(Label.TextProperty, new Binding("MesAnualidad", converter: new MesAnioConverter()));
            gridFechasTarjetaCredito.Children.Add(labelAnualidadDato);

            var frameNombreCorto = new Frame
            {
                HasShadow = false,
                CornerRadius = 5,
                Padding = new Thickness(5, 5),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Red
            };
            Grid.SetRow(frameNombreCorto, 0);
            Grid.SetColumn(frameNombreCorto, 2);
            Grid.SetRowSpan(frameNombreCorto, 3);

            # region Estilos
            frameNombreCorto.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("Estado"),
                Value = EstatusTarjetas.Vigente,
                Setters =
                {
                    new Setter { Property = Frame.BackgroundColorProperty, Value = (Color)Application.Current.Resources["ColorBarraNavegacion"] }
                }
            });

            frameNombreCorto.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("Estado"),
                Value = EstatusTarjetas.Vencido,
                Setters =
                {
                    new Setter { Property = Frame.BackgroundColorProperty, Value = (Color)Application.Current.Resources["ColorGrisWeldatra"] }
                }
            });

            frameNombreCorto.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("Estado"),
                Value = EstatusTarjetas.ProximoAVencer,
                Setters =
                {
                    new Setter { Property = Frame.BackgroundColorProperty, Value = (Color)Application.Current.Resources["ColorNaranjaWeldatra"] }
                }
            });

            var labelNombreCorto = new Label
            {
                Style = (Style)Application.Current.Resources["EstatusIdentificacionEstilo"],
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            labelNombreCorto.SetBinding(Label.TextProperty, "NombreEstatus");
            frameNombreCorto.Content = labelNombreCorto;

            gridFechasTarjetaCredito.Children.Add(frameNombreCorto);

            var labelTipoTarjetaSupletoria = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End,
                Style = (Style)Application.Current.Resources["EtiquetaEstatusIdentificacion"]
            };
            Grid.SetRow(labelTipoTarjetaSupletoria, 3);
            Grid.SetColumn(labelTipoTarjetaSupletoria, 2);

            labelTipoTarjetaSupletoria.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TipoIncidente"),
                Value = TipoIncidente.Robo,

                Setters =
                {
                    new Setter { Property = Label.TextProperty, Value = "ROBADA" }
                }
            });


            labelTipoTarjetaSupletoria.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TipoIncidente"),
                Value = TipoIncidente.Extravio,

                Setters =
                {
                    new Setter { Property = Label.TextProperty, Value = "EXTRAVIADA" }
                }
            });
            # endregion

            gridFechasTarjetaCredito.Children.Add(labelTipoTarjetaSupletoria);

            stackCuerpo.Children.Add(gridFechasTarjetaCredito);
            #endregion

            #region Fechas Tarjeta Débito
            var gridFechasTarjetaDebito = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                Padding = new Thickness(15)
            };

            gridFechasTarjetaDebito.Triggers.Add(new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("TipoTarjeta"),
                Value = TipoTarjeta.Debito,
                Setters =
                {
                    new Setter {Property = Grid.IsVisibleProperty, Value = true}
                }
            });

            gridFechasTarjetaDebito.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridFechasTarjetaDebito.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            gridFechasTarjetaDebito.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            gridFechasTarjetaDebito.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var stackVigenciaDebito = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(stackVigenciaDebito, 0);
            Grid.SetColumn(stackVigenciaDebito, 0);

            var labelVigenciaDebito = new Label
            {
                Text = AppResources.EtiquetaVigenciaTarjeta,
                Style = (Style)Application.Current.Resources["EtiquetaGrisTarjeta"],
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start
            };
            stackVigenciaDebito.Children.Add(labelVigenciaDebito);

            var labelVigenciaDebitoDato = new Label
            {
                Style = (Style)Application.Current.Resources["EtiquetaMoradaTarjeta"],
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start
            };
            labelVigenciaDebitoDato.SetBinding(Label.TextProperty, new Binding("VigenciaFormato"));
            stackVigenciaDebito.Children.Add(labelVigenciaDebitoDato);

            gridFechasTarjetaDebito.Children.Add(stackVigenciaDebito);

            var labelIncidenteDebito = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End,
                Style = (Style)Application.Current.Resources["EtiquetaEstatusIdentificacion"]
            };
            Grid.SetRow(labelIncidenteDebito, 1);
            Grid.SetColumn(labelIncidenteDebito, 0);

            labelIncidenteDebito.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TipoIncidente"),
                Value = TipoIncidente.Robo,

                Setters =
                {
                    new Setter { Property = Label.TextProperty, Value = "ROBADA" }
                }
            });

            labelIncidenteDebito.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TipoIncidente"),
                Value = TipoIncidente.Extravio,

                Setters =
                {
                    new Setter { Property = Label.TextProperty, Value = "EXTRAVIADA" }
                }
            });

            gridFechasTarjetaDebito.Children.Add(labelIncidenteDebito);

            var frameEstatusDebito = new Frame
            {
                HasShadow = false,
                CornerRadius = 5,
                Padding = new Thickness(10, 5),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.End,
                BorderColor = Color.Transparent
            };
            Grid.SetRow(frameEstatusDebito, 0);
            Grid.SetColumn(frameEstatusDebito, 1);
            Grid.SetRowSpan(frameEstatusDebito, 2);

            frameEstatusDebito.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("Estado"),
                Value = EstatusTarjetas.Vigente,
                Setters =
                {
                    new Setter { Property = Frame.BackgroundColorProperty, Value = (Color)Application.Current.Resources["ColorBarraNavegacion"] }
                }
            });

            frameEstatusDebito.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("Estado"),
                Value = EstatusTarjetas.Vencido,
                Setters =
                {
                    new Setter { Property = Frame.BackgroundColorProperty, Value = (Color)Application.Current.Resources["ColorGrisWeldatra"] }
                }
            });

            frameEstatusDebito.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("Estado"),
                Value = EstatusTarjetas.ProximoAVencer,
                Setters =
                {
                    new Setter { Property = Frame.BackgroundColorProperty, Value = (Color)Application.Current.Resources["ColorNaranjaWeldatra"] }
                }
            });

            var labelEstatusDebito = new Label
            {
                Style = (Style)Application.Current.Resources["EstatusIdentificacionEstilo"],
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            labelEstatusDebito.SetBinding(Label.TextProperty, "NombreEstatus");
            frameEstatusDebito.Content = labelEstatusDebito;

            gridFechasTarjetaDebito.Children.Add(frameEstatusDebito);

            stackCuerpo.Children.Add(gridFechasTarjetaDebito);
            #endregion

            gridExterno.Children.Add(stackCuerpo);
            frameExterno.Content = gridExterno;
            Content = frameExterno;
        }
    }
}
