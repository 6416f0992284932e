/*
 * Shows the plans as PlanView children built from the view model's PlanesLista, loading them when
 * the static ActualizarPlanesAction is invoked. The constructor takes the view model from
 * BindingContext, clears the activation-code state and subscribes this instance to both static
 * actions, so one invocation reaches every subscribed view. Plans load only while the stack layout
 * is empty, and the validate handler empties it first to force a reload.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanesView : ContentView
    {
        #region Properties

        /// <summary>
        /// Milliseconds waited after fetching plans, and after clearing the list before rebuilding
        /// it.
        /// </summary>
        const int DELAY = 500;

        readonly PlanesViewModel viewModel;
        readonly Action<bool, bool> actualizarPlanes;

        /// <summary>
        /// First plan flagged Seleccionado, or null when none is; PlanDeseado does the same with
        /// NuevoSeleccionado.
        /// </summary>
        public PlanDTO PlanActual => viewModel.PlanesLista.FirstOrDefault(x => x.Seleccionado);

        public PlanDTO PlanDeseado => viewModel.PlanesLista.FirstOrDefault(x => x.NuevoSeleccionado);

        /// <summary>
        /// Static, so all instances share it; each constructor adds a handler, and only a
        /// connectivity failure removes one.
        /// </summary>
        public static Action<bool, bool> ActualizarPlanesAction { get; set; }

        public static Action<bool> SeleccionoPlanAction { get; set; }

        public static readonly BindableProperty SeleccionoPlanProperty = BindableProperty.Create(propertyName: nameof(SeleccionoPlan), returnType: typeof(bool), declaringType: typeof(HeaderRegisterControl), defaultValue: false, defaultBindingMode: BindingMode.OneWay);

        public bool SeleccionoPlan
        {
            get { return (bool)GetValue(SeleccionoPlanProperty); }
            set { SetValue(SeleccionoPlanProperty, value); }
        }

        #endregion

        #region Constructor

        public PlanesView()
        {
            InitializeComponent();
            // Read after InitializeComponent, because the XAML can assign BindingContext during
            // that call.
            viewModel = (PlanesViewModel)BindingContext;
            viewModel.CodigoActivacion = null;
            viewModel.EsCodigoValido = false;
            // Kept in a field so that this same delegate instance can later be removed from
            // ActualizarPlanesAction.
            actualizarPlanes = async (esCambioPlan, seleccionarActual) => await ActualizarPlanesAsync(esCambioPlan, seleccionarActual);
            ActualizarPlanesAction += actualizarPlanes;
            SeleccionoPlanAction += (seleccionoPlan) => SeleccionoPlan = seleccionoPlan;
            Settings.EsPorCodigo = false;
        }

        #endregion

        #region Methods

        private async Task ActualizarPlanesAsync(bool esCambioPlan, bool seleccionarActual)
        {
            try
            {
                // A populated list is left as it is, so repeated invocations add no duplicate
                // PlanView children; callers clear the list to force a reload.
                if (!ListaPlanesStackLayout.Children.Any())
                {
                    viewModel.EsCambioPlan = esCambioPlan;
                    viewModel.MostrarLoading(true);
                    viewModel.Nota = esCambioPlan ? AppResources.NotaPlanesServicio : AppResources.NotaReactivarPlan;
                    ListaPlanesStackLayout.Children.Clear();
                    await viewModel.ObtenerPlanesAsync();
                    await Task.Delay(DELAY);
                    foreach (var planDTO in viewModel.PlanesLista)
                        ListaPlanesStackLayout.Children.Add(new PlanView { BindingContext = planDTO });
                    if (seleccionarActual)
                    {
                        SeleccionarPlanPorDefecto();
                    }
                    viewModel.MostrarLoading(false);
                }
            }
            catch (ServiceConectivityException)
            {
                viewModel.MostrarLoading(false);
                // Unsubscribes this view, so later invocations of the static action no longer
                // reach it.
                ActualizarPlanesAction -= actualizarPlanes;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException) { }
            catch (Exception ex)
            {
                viewModel.MostrarLoading(false);
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        async void ValidarClicked(object sender, EventArgs e)
        {
            // An enabled entry means a code is still being entered, so it is validated; otherwise
            // the applied code is removed and the list is rebuilt with the flags stored on the
            // view model.
            if (ValidarEntry.IsEnabled)
            {
                await viewModel.ValidarClaveAsync();                
            }
            else
            {
                viewModel.EliminarCodigo();
                SeleccionoPlan = false;
                ListaPlanesStackLayout.Children.Clear();
                await Task.Delay(DELAY);
                await ActualizarPlanesAsync(viewModel.EsCambioPlan, viewModel.SeleccionarActual);
            }
        }

        void SeleccionarPlanPorDefecto()
        {
            var planesCompra = viewModel.PlanesLista.Where(x => x.Seleccionado);
            // Acts only when no plan is already Seleccionado; it then selects the plan matching
            // Settings.GuidTipoPlan, and does nothing if none matches.
            if (planesCompra != null && !planesCompra.Any())
            {
                PlanDTO planDTO = viewModel.PlanesLista.FirstOrDefault(x => x.GuidTipoPlan == Settings.GuidTipoPlan);
                if (planDTO != null)
                {
                    viewModel.SeleccionarPlan(planDTO);
                }
            }
        }

        #endregion

    }
}
