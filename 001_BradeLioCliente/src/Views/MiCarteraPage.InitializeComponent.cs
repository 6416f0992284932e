/*
 * Builds the wallet page in code, bound to the locator's view model. MostrarCarousel switches
 * between the carousel and list panels, and once ProcesoCompletado is true an empty-state panel
 * replaces both if both lists are empty.
 */
using CarouselView.FormsPlugin.Abstractions;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Models;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
	public partial class MiCarteraPage : ContentPage
	{
		/// <summary>
		/// The content panel's trigger reads this panel's IsVisible, so the two panels never show
		/// together.
		/// </summary>
		private StackLayout SinIdentificacionesStackLayout;
		private CarouselViewControl CarouselIdentificaciones;
		private StackLayout IdentificacionesStackLayout;
		private StackLayout TarjetasStackLayout;

		/// <summary>
		/// Builds the whole page in code; the view model comes from the "Locator" application
		/// resource, which must exist before construction. Each template builds a fresh
		/// IdentificacionView or TarjetaView per carousel item.
		/// </summary>
		private void InitializeComponent()
		{
			var recursos = new ResourceDictionary();
			DataTemplate identificacionTemplate = new DataTemplate(() => new IdentificacionView());
			recursos.Add("IdentificacionTemplate", identificacionTemplate);
			DataTemplate tarjetaTemplate = new DataTemplate(() => new TarjetaView());
			recursos.Add("TarjetaTemplate", tarjetaTemplate);

			SetBinding(BindingContextProperty, new Binding("MiCarteraViewModel", source: Application.Current.Resources["Locator"]));
			Title = "Mi cartera";
			Resources.Add(recursos);

			var miCarteraDataTemplateSelector = new MiCarteraDataTemplateSelector
			{
				IdentificacionTemplate = identificacionTemplate,
				TarjetaTemplate = tarjetaTemplate
			};
			Resources.Add("miCarteraDataTemplateSelector", miCarteraDataTemplateSelector);

			var loadingControl = new LoadingControl();
			loadingControl.SetBinding(LoadingControl.IsBusyProperty, "IsBusy");

			SinIdentificacionesStackLayout = new StackLayout
			{
				Padding = new Thickness(20),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false,
				Triggers =
				{
					new MultiTrigger(typeof(StackLayout))
					{
						Conditions =
						{
							new BindingCondition { Binding = new Binding("ListaIdentificaciones.Count"), Value = "0" },
							new BindingCondition { Binding = new Binding("ListaTarjetas.Count"), Value = "0" },
							new BindingCondition { Binding = new Binding("ProcesoCompletado"), Value = "True" }
						},
						Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
					}
				},
				Children =
				{
					new Image
					{
						Source = "icon_identitycard.png",
						HorizontalOptions = LayoutOptions.Center,
						Aspect = Aspect.AspectFit,
						Margin = new Thickness(0, 30, 0, 20)
					},
					new Label
					{
						Text = AppResources.SinIdentificacionesEnCartera,
						Style = (Style)Application.Current.Resources["EtiquetaEncabezadoReporte"],
						HorizontalTextAlignment = TextAlignment.Center
					}
				}
			};

			var tituloListaLabel = new Label
			{
				Text = AppResources.EtiquetaListaVertical,
				Style = (Style)Application.Current.Resources["EtiquetaEncabezadoServiciosInicio"],
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Triggers =
				{
					new DataTrigger(typeof(Label))
					{
						Binding = new Binding("MostrarCarousel"),
						Value = "True",
						Setters = { new Setter { Property = Label.TextProperty, Value = AppResources.EtiquetaListaHorizontal } }
					}
				}
			};

			var listaTap = new TapGestureRecognizer();
			listaTap.Tapped += OcultarCarouselTapped;
			var listaImage = new Image
			{
				Source = "icon_lista_selected.png",
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				GestureRecognizers = { listaTap },
				Triggers =
				{
					new DataTrigger(typeof(Image))
					{
						Binding = new Binding("MostrarCarousel"),
						Value = "True",
						Setters = { new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("icon_lista_noselected.png") } }
					}
				}
			};

			var carouselTap = new TapGestureRecognizer();
			carouselTap.Tapped += MostrarCarouselTapped;
			var carouselImage = new Image
			{
				Source = "icon_carousel_noselected.png",
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				GestureRecognizers = { carouselTap },
				Triggers =
				{
					new DataTrigger(typeof(Image))
					{
						Binding = new Binding("MostrarCarousel"),
						Value = "True",
						Setters = { new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("icon_carousel_selected.png") } }
					}
				}
			};

			var encabezadoStackLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness(20, 0),
				Children =
				{
					new StackLayout
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.Center,
						Children = { tituloListaLabel }
					},
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.End,
						VerticalOptions = LayoutOptions.Center,
						Children = { listaImage, carouselImage }
					}
				}
			};

			CarouselIdentificaciones = new CarouselViewControl
			{
				Orientation = CarouselViewOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IxvanixPageSpacing = 20,
				ArrowsBackgroundColor = Color.Transparent,
				ArrowsTransparency = 1f,
				ArrowsTintColor = (Color)Application.Current.Resources["ColorMoradoServicio"],
				ShowArrows = true,
				HeightRequest = 200,
				ItemTemplate = miCarteraDataTemplateSelector
			};
			CarouselIdentificaciones.SetBinding(CarouselViewControl.ItemsSourceProperty, "ListaTarjetasIdentificaciones");
			CarouselIdentificaciones.PositionSelected += HandlePositionSelected;

			var guardarEnCarteraTap = new TapGestureRecognizer();
			guardarEnCarteraTap.SetBinding(TapGestureRecognizer.CommandProperty, "GuardaEnCarteraCommand");
			var guardarEnCarteraFrame = new Frame
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = (Color)Application.Current.Resources["ColorBarraNavegacion"],
				CornerRadius = 5,
				Padding = new Thickness(10),
				HasShadow = false,
				IsVisible = false,
				Triggers =
				{
					new DataTrigger(typeof(Frame))
					{
						Binding = new Binding("ClienteIdentificacionSeleccionada.TipoIncidente"),
						Value = TipoIncidente.Normal,
						Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
					}
				},
				GestureRecognizers = { guardarEnCarteraTap },
				Content = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Spacing = 10,
					Children =
					{
						new Image
						{
							Source = "icon_miniwallet_azul",
							Aspect = Aspect.AspectFit,
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center
						},
						new Label
						{
							Text = AppResources.EtiquetaAgregarCartera,
							Style = (Style)Application.Current.Resources["EtiquetaBotonIdentificacion"],
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center,
							Triggers =
							{
								new DataTrigger(typeof(Label))
								{
									Binding = new Binding("ClienteIdentificacionSeleccionada.EstaEnCartera"),
									Value = "True",
									Setters = { new Setter { Property = Label.TextProperty, Value = AppResources.EtiquetaQuitarCartera } }
								}
							}
						}
					}
				}
			};

			var recuperadoLabel = new Label
			{
				Style = (Style)Application.Current.Resources["EtiquetaBotonIdentificacion"],
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				IsVisible = false,
				Triggers =
				{
					new DataTrigger(typeof(Label))
					{
						Binding = new Binding("ClienteIdentificacionSeleccionada.TipoIncidente"),
						Value = TipoIncidente.Robo,
						Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
					},
					new DataTrigger(typeof(Label))
					{
						Binding = new Binding("ClienteIdentificacionSeleccionada.TipoIncidente"),
						Value = TipoIncidente.Extravio,
						Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
					}
				}
			};
			recuperadoLabel.SetBinding(Label.TextProperty, new Binding("ClienteIdentificacionSeleccionada.NombreContenidoCartera", stringFormat: "RECUPERÉ MI {0}"));

			var reportarContenidoTap = new TapGestureRecognizer();
			reportarContenidoTap.SetBinding(TapGestureRecognizer.CommandProperty, "IrReportarContenidoCarteraCommand");
			var reportarContenidoFrame = new Frame
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = (Color)Application.Current.Resources["ColorBarraNavegacion"],
				CornerRadius = 5,
				Padding = new Thickness(10),
				HasShadow = false,
				GestureRecognizers = { reportarContenidoTap },
				Triggers =
				{
					new DataTrigger(typeof(Frame))
					{
						Binding = new Binding("ClienteIdentificacionSeleccionada.TipoIncidente"),
						Value = TipoIncidente.Normal,
						Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Application.Current.Resources["ColorNaranjaDatalert"] } }
					}
				},
				Content = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Spacing = 5,
					Children =
					{
						recuperadoLabel,
						new Label
						{
							Text = AppResources.EtiquetaAsistenciaRobo,
							Style = (Style)Application.Current.Resources["EtiquetaBotonIdentificacion"],
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center,
							HorizontalTextAlignment = TextAlignment.Center,
							IsVisible = false,
							Triggers =
							{
								new DataTrigger(typeof(Label))
								{
									Binding = new Binding("ClienteIdentificacionSeleccionada.TipoIncidente"),
									Value = TipoIncidente.Normal,
									Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
								}
							}
						},
						new Image
						{
							Source = "icon_theftloss",
							Aspect = Aspect.AspectFit,
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center
						}
					}
				}
			};

			var editarTap = new TapGestureRecognizer();
			editarTap.SetBinding(TapGestureRecognizer.CommandProperty, "EditarCommand");
			var editarFrame = new Frame
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = (Color)Application.Current.Resources["ColorFondoIdentificacion"],
				CornerRadius = 5,
				Padding = new Thickness(10),
				HasShadow = false,
				IsVisible = false,
				Triggers =
				{
					new DataTrigger(typeof(Frame))
					{
						Binding = new Binding("ClienteIdentificacionSeleccionada.TipoIncidente"),
						Value = TipoIncidente.Normal,
						Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
					}
				},
				GestureRecognizers = { editarTap },
				Content = new Label
				{
					Text = "EDITAR",
					Style = (Style)Application.Current.Resources["EtiquetaBotonIdentificacionEliminarEstilo"],
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				}
			};

			var eliminarTap = new TapGestureRecognizer();
			eliminarTap.SetBinding(TapGestureRecognizer.CommandProperty, "EliminarCommand");
			var eliminarFrame = new Frame
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = (Color)Application.Current.Resources["ColorFondoIdentificacion"],
				CornerRadius = 5,
				Padding = new Thickness(10),
				HasShadow = false,
				GestureRecognizers = { eliminarTap },
				Content = new Label
				{
					Text = "ELIMINAR",
					Style = (Style)Application.Current.Resources["EtiquetaBotonIdentificacionEliminarEstilo"],
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				}
			};

			var carouselStackLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false,
				Spacing = 20,
				Triggers =
				{
					new DataTrigger(typeof(StackLayout))
					{
						Binding = new Binding("MostrarCarousel"),
						Value = "True",
						Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
					}
				},
				Children =
				{
					new StackLayout
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.Start,
						Padding = new Thickness(10, 0),
						Children = { CarouselIdentificaciones }
					},
					new ScrollView
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
						Content = new StackLayout
						{
							HorizontalOptions = LayoutOptions.FillAndExpand,
							VerticalOptions = LayoutOptions.End,
							Padding = new Thickness(20, 0),
							Spacing = 10,
							Children = { guardarEnCarteraFrame, reportarContenidoFrame, editarFrame, eliminarFrame }
						}
					}
				}
			};

			IdentificacionesStackLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 20,
				Padding = new Thickness(10, 0),
				Triggers =
				{
					new DataTrigger(typeof(StackLayout))
					{
						Binding = new Binding("ListaIdentificaciones.Count"),
						Value = "0",
						Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
					}
				}
			};

			TarjetasStackLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 20,
				Padding = new Thickness(10, 0)
			};

			var reportarCarteraTap = new TapGestureRecognizer();
			reportarCarteraTap.SetBinding(TapGestureRecognizer.CommandProperty, "IrReportarCarteraCommand");
			var reportarCarteraFrame = new Frame
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				CornerRadius = 5,
				Padding = new Thickness(10),
				HasShadow = false,
				GestureRecognizers = { reportarCarteraTap },
				Triggers =
				{
					new DataTrigger(typeof(Frame))
					{
						Binding = new Binding("CarteraIdentificacion.EstatusRoboCartera"),
						Value = "True",
						Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Application.Current.Resources["ColorBarraNavegacion"] } }
					}
				},
				Content = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Spacing = 15,
					Children =
					{
						new Label
						{
							Text = AppResources.EtiquetaAsistenciaRoboCartera,
							Style = (Style)Application.Current.Resources["EtiquetaBotonIdentificacion"],
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center,
							HorizontalTextAlignment = TextAlignment.Center,
							Triggers =
							{
								new DataTrigger(typeof(Label))
								{
									Binding = new Binding("CarteraIdentificacion.EstatusRoboCartera"),
									Value = "True",
									Setters = { new Setter { Property = Label.TextProperty, Value = AppResources.EtiquetaRecupereMiCartera } }
								}
							}
						},
						new Image
						{
							Source = "icon_theftloss",
							Aspect = Aspect.AspectFit,
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center
						}
					}
				}
			};
			reportarCarteraFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorNaranjaDatalert");

			var nuevaCarteraTap = new TapGestureRecognizer();
			nuevaCarteraTap.SetBinding(TapGestureRecognizer.CommandProperty, "NuevaCarteraCommand");
			var nuevaCarteraFrame = new Frame
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				CornerRadius = 5,
				Padding = new Thickness(10),
				HasShadow = false,
				IsVisible = false,
				GestureRecognizers = { nuevaCarteraTap },
				Triggers =
				{
					new DataTrigger(typeof(Frame))
					{
						Binding = new Binding("CarteraIdentificacion.EstatusRoboCartera"),
						Value = "True",
						Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
					}
				},
				Content = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Spacing = 15,
					Children =
					{
						new StackLayout
						{
							VerticalOptions = LayoutOptions.CenterAndExpand,
							Spacing = 0,
							Padding = new Thickness(0),
							Children =
							{
								new Label
								{
									Text = AppResources.EtiquetaNoRecupereCartera,
									Style = (Style)Application.Current.Resources["EtiquetaBotonNuevaCartera"],
									VerticalOptions = LayoutOptions.Center,
									HorizontalOptions = LayoutOptions.Center,
									HorizontalTextAlignment = TextAlignment.Center
								},
								new Label
								{
									Text = AppResources.EtiquetaGenerarNuevaCartera,
									Style = (Style)Application.Current.Resources["EtiquetaBotonNuevaCarteraBold"],
									VerticalOptions = LayoutOptions.Center,
									HorizontalOptions = LayoutOptions.Center,
									HorizontalTextAlignment = TextAlignment.Center
								}
							}
						},
						new Image
						{
							Source = "icon_cartera_naranja",
							Aspect = Aspect.AspectFit,
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center
						}
					}
				}
			};
			nuevaCarteraFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorNaranjaDatalert");

			var listaStackLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false,
				Spacing = 20,
				Triggers =
				{
					new DataTrigger(typeof(StackLayout))
					{
						Binding = new Binding("MostrarCarousel"),
						Value = "False",
						Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
					}
				},
				Children =
				{
					new ScrollView
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
						Content = new StackLayout
						{
							VerticalOptions = LayoutOptions.FillAndExpand,
							HorizontalOptions = LayoutOptions.FillAndExpand,
							Children =
							{
								new Label
								{
									Text = AppResources.EtiquetaIdentificaciones,
									Style = (Style)Application.Current.Resources["EtiquetaEncabezadoReporte"],
									Margin = new Thickness(20),
									Triggers =
									{
										new DataTrigger(typeof(Label))
										{
											Binding = new Binding("ListaIdentificaciones.Count"),
											Value = "0",
											Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
										}
									}
								},
								IdentificacionesStackLayout,
								new Label
								{
									Text = AppResources.EtiquetaTarjetas,
									Style = (Style)Application.Current.Resources["EtiquetaEncabezadoReporte"],
									Margin = new Thickness(20),
									Triggers =
									{
										new DataTrigger(typeof(Label))
										{
											Binding = new Binding("ListaTarjetas.Count"),
											Value = "0",
											Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
										}
									}
								},
								TarjetasStackLayout
							}
						}
					},
					new StackLayout
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.End,
						Spacing = 10,
						Padding = new Thickness(20, 0),
						Children = { reportarCarteraFrame, nuevaCarteraFrame }
					}
				}
			};

			var contenidoStackLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0, 20),
				Spacing = 20,
				IsVisible = false,
				Triggers =
				{
					new MultiTrigger(typeof(StackLayout))
					{
						Conditions =
						{
							new BindingCondition { Binding = new Binding("IsVisible", source: SinIdentificacionesStackLayout), Value = "False" },
							new BindingCondition { Binding = new Binding("ProcesoCompletado"), Value = "True" }
						},
						Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
					}
				},
				Children = { encabezadoStackLayout, carouselStackLayout, listaStackLayout }
			};

			var principalStackLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children = { SinIdentificacionesStackLayout, contenidoStackLayout }
			};

			loadingControl.SetValue(LoadingControl.ContentProperty, principalStackLayout);
			Content = loadingControl;
		}
	}
}
