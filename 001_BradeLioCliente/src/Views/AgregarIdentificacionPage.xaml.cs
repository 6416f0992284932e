/*
 * Code-behind for a Xamarin.Forms page that adds or edits a client identification held in a
 * ContenidoCarteraDTO. The constructor takes the view model from the XAML-built BindingContext and
 * sets the validity date bounds. It then runs ConfiguracionAgregar when GuidClienteIdentificacion
 * is the default Guid, and ConfiguracionActualizar otherwise. Both store the DTO in
 * viewModel.ClienteIdentificacion and decide which validity fields show and which already count as
 * valid. Tap and Completed handlers reveal the validity inputs and focus a year picker for the INE
 * type or a date picker for other types, while button handlers forward to view model commands.
 */
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgregarIdentificacionPage : ContentPage
    {
        readonly AgregarIdentificacionViewModel viewModel;
        /// <summary>
        /// Placeholder for the validity field: ConfiguracionAgregar uses the year-only one for the
        /// INE type and the day/month/year one for every other type.
        /// </summary>
        const string FORMATO_VIGENCIA_DATETIME = "DD / MM / AA";
        const string FORMATO_VIGENCIA_ANIO = "AAAA";

        public AgregarIdentificacionPage(ContenidoCarteraDTO identificacion, bool desdeCartera)
        {
            InitializeComponent();

            // The cast relies on the XAML assigning an AgregarIdentificacionViewModel as
            // BindingContext during InitializeComponent; any other type makes it throw
            // InvalidCastException.
            viewModel = (AgregarIdentificacionViewModel)BindingContext;
            viewModel.DesdeCartera = desdeCartera;
            viewModel.EstatusRoboCartera = Settings.EstatusRoboCartera;
            viewModel.LlenarListaAnios();

            // The upper bound is ten years from now for the migratory-form type and the current
            // moment for every other type.
            viewModel.MaximumDateVigencia = identificacion.GuidTipoIdentificacion == TipoIdentificacion.GuidFormaMigratoria ? DateTime.Now.AddYears(10) : DateTime.Now;
            viewModel.MinimumDateVigencia = DateTime.Now;

            // A DTO whose client-identification id is still the default Guid is treated as a new
            // record; any other id means an existing one is being edited.
            if (Equals(identificacion.GuidClienteIdentificacion, default(Guid)))
                ConfiguracionAgregar(identificacion);
            else
                ConfiguracionActualizar(identificacion);

            ErrorMensajeNumeroIdentificacion.IsVisible = false;
            ErrorMensajeNombreIdentificacion.IsVisible = false;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance of the page, not only the first, so the token is refreshed
            // each time the user returns here.
            await viewModel.RefreshTokenAsync();
        }

        void OnClickAgregarIdentificacion(object sender, EventArgs e)
        {
            viewModel.AgregarIdentificacionCommand.Execute(null);
        }

        void EsPermanenteTapped(object sender, EventArgs e)
        {
            viewModel.EsPermanenteCommand.Execute(null);
        }

        void ConfiguracionAgregar(ContenidoCarteraDTO identificacion)
        {
            var esCedulaOCartillaMilitar = identificacion.GuidTipoIdentificacion == TipoIdentificacion.GuidCartillaMilitar ||
                                           identificacion.GuidTipoIdentificacion == TipoIdentificacion.GuidCedula;
            viewModel.PlaceholderVigencia = identificacion.GuidTipoIdentificacion == TipoIdentificacion.GuidINE ? FORMATO_VIGENCIA_ANIO : FORMATO_VIGENCIA_DATETIME;

            // Called only from the constructor's add branch, so this condition holds there and the
            // folio, dates and flags are reset before binding.
            if (Equals(identificacion.GuidClienteIdentificacion, default(Guid)))
            {
                identificacion.FolioIdentificacion = null;
                identificacion.VigenciaInicial = DateTime.Now;
                identificacion.VigenciaFinal = null;
                identificacion.EsPermanente = esCedulaOCartillaMilitar;
                identificacion.EstaEnCartera = false;
            }

            viewModel.VigenciaFinal = DateTime.Now;

            viewModel.VigenciaInicialValida =  false;
            viewModel.VigenciaFinalValida = esCedulaOCartillaMilitar;
            viewModel.MostrarVigenciaInicial = false;
            viewModel.MostrarVigenciaFinal = false;

            identificacion.EsTipoOtro = identificacion.GuidTipoIdentificacion == TipoIdentificacion.GuidOtro;
            viewModel.ClienteIdentificacion = identificacion;

            // The custom-name behavior is marked valid up front for every type except "other",
            // whose name must still pass validation.
            if (!viewModel.ClienteIdentificacion.EsTipoOtro)
                NombreIdentificacionBehavior.IsValid = true;

            viewModel.EsActualizacion = false;
        }

        void ConfiguracionActualizar(ContenidoCarteraDTO identificacion)
        {
            identificacion.EsTipoOtro = identificacion.GuidTipoIdentificacion == TipoIdentificacion.GuidOtro;
            viewModel.ClienteIdentificacion = identificacion;
            NombreIdentificacionBehavior.IsValid = true;
            viewModel.EsActualizacion = true;

            // A missing end date falls back to now, and AnioFinal below likewise falls back to the
            // current year.
            viewModel.VigenciaFinal = viewModel.ClienteIdentificacion.VigenciaFinal.HasValue ? viewModel.ClienteIdentificacion.VigenciaFinal.Value : DateTime.Now;

            viewModel.MostrarVigenciaInicial = true;
            // Permanent identifications keep the end validity hidden.
            viewModel.MostrarVigenciaFinal = !identificacion.EsPermanente;

            viewModel.VigenciaInicialValida = true;
            viewModel.VigenciaFinalValida = true;

            viewModel.AnioInicial = identificacion.VigenciaInicial.Year;
            viewModel.AnioFinal = identificacion.VigenciaFinal.HasValue ? identificacion.VigenciaFinal.Value.Year : DateTime.Now.Year;
        }

        void NombreIdentificacionEntryCompleted(object sender, EventArgs e)
        {
            NumeroEntry.Focus();
        }

        void NumeroEntryCompleted(object sender, EventArgs e)
        {
            // Finishing the number entry opens the start validity input the same way tapping it
            // does.
            viewModel.MostrarVigenciaInicial = true;
            viewModel.VigenciaInicialValida = true;

            if (viewModel.ClienteIdentificacion.GuidTipoIdentificacion == TipoIdentificacion.GuidINE)
                VigenciaInicialPicker.Focus();
            else
                VigenciaInicialDatePicker.Focus();
        }

        void VigenciaInicialTapped(object sender, EventArgs e)
        {
            viewModel.MostrarVigenciaInicial = true;
            viewModel.VigenciaInicialValida = true;

            if (viewModel.ClienteIdentificacion.GuidTipoIdentificacion == TipoIdentificacion.GuidINE)
                VigenciaInicialPicker.Focus();
            else
                VigenciaInicialDatePicker.Focus();
        }

        void VigenciaFinalTapped(object sender, EventArgs e)
        {
            viewModel.MostrarVigenciaFinal = true;
            viewModel.VigenciaFinalValida = true;

            if (viewModel.ClienteIdentificacion.GuidTipoIdentificacion == TipoIdentificacion.GuidINE)
                VigenciaFinalPicker.Focus();
            else
                VigenciaFinalDatePicker.Focus();
        }

        void VigenciaInicialDatePickerDateSelected(object sender, DateChangedEventArgs e)
        {
            // The binding sets the date while InitializeComponent runs, before viewModel is
            // assigned; the constructor sets the lower bound itself.
            if (viewModel == null)
                return;

            // For a migratory form whose chosen start lies in the future, the minimum moves to
            // that date, e.g. a start three months ahead lifts the minimum there; a past or
            // current date resets it to now.
            if (viewModel.ClienteIdentificacion.GuidTipoIdentificacion == TipoIdentificacion.GuidFormaMigratoria && e.NewDate > DateTime.Now)
                viewModel.MinimumDateVigencia = e.NewDate;
            else
                viewModel.MinimumDateVigencia = DateTime.Now;
        }
    }
}
