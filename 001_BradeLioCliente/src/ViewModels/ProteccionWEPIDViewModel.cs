/*
 * Builds the profile-protection menu. ObtenerInformacionClienteAsync fetches the client by the
 * GUID kept in Settings, then ObtenerOpciones rebuilds three option lists whose icons mark each
 * section complete or incomplete from the client's flags. Only after that rebuild succeeds does it
 * clear Settings.SeModificoInformacionCliente and copy the client's operation key into Settings.
 * Two of the options appear only when the matching module GUID is found in
 * Settings.ModuloSistemas.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BradeLio.Cliente.ViewModels
{
    public class ProteccionWEPIDViewModel : BaseViewModel
    {
        #region Properties

        private readonly IClientesService clientesService;

        private ClienteGeneralDTO cliente { get; set; }
        public ClienteGeneralDTO Cliente { get => cliente; set { cliente = value; SetPropertyChanged(nameof(Cliente)); } }

        /// <summary>
        /// Plain lists, created once and then cleared and refilled by ObtenerOpciones rather than
        /// replaced.
        /// </summary>
        public List<OpcionMenuDTO> ListaInformacionPersonal { get; set; }
        public List<OpcionMenuDTO> ListaInformacionFinanciera { get; set; }
        public List<OpcionMenuDTO> ListaMiCuenta { get; set; }

        #endregion

        #region Constructor

        public ProteccionWEPIDViewModel(IClientesService clientesService)
        {
            this.clientesService = clientesService;

            ListaInformacionPersonal = new List<OpcionMenuDTO>();
            ListaInformacionFinanciera = new List<OpcionMenuDTO>();
            ListaMiCuenta = new List<OpcionMenuDTO>();
        }

        #endregion

        #region Methods

        public async Task ObtenerInformacionClienteAsync()
        {
            try
            {
                using (new Busy(this))
                {
                    // Assigning Cliente raises its change notification before the lists are
                    // rebuilt.
                    Cliente = await clientesService.ObtenerInformacionClienteAsync(Settings.GuidCliente, CancellationToken);

                    // This has to run after Cliente is set, because the option icons read its
                    // flags. A null client makes ObtenerOpciones throw; the general handler
                    // reports that, and the settings below stay unchanged.
                    ObtenerOpciones();

                    Settings.SeModificoInformacionCliente = false;
                    Settings.ClaveOperacion = Cliente.ClaveOperacion;
                }
            }
            catch (ServiceConectivityException ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException ex1)
            {

            }
            catch (Exception ex2)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex2.Message);
            }
        }

        public void ObtenerOpciones()
        {
            // Clearing first keeps repeated calls from duplicating options. The Ids run from 1 to
            // 14 across the three lists in a fixed order, and the conditional entries 6 and 8 keep
            // their numbers when they are skipped. For example, without the identifications module
            // the personal list ends at Id 5 and the financial list starts at Id 7.
            ListaInformacionPersonal.Clear();
            ListaInformacionFinanciera.Clear();
            ListaMiCuenta.Clear();

            //Información Personal
            ListaInformacionPersonal.Add(new OpcionMenuDTO() { Id = 1, Nombre = "Nombre completo", Icono = "info_completa" });
            ListaInformacionPersonal.Add(new OpcionMenuDTO() { Id = 2, Nombre = "Fecha de nacimiento", Icono = "info_completa" });
            // The icon depends on the flag: true gives "info_completa" and false gives
            // "info_incompleta".
            ListaInformacionPersonal.Add(new OpcionMenuDTO() { Id = 3, Nombre = "Domicilio", Icono = (Cliente.DireccionCompleta ? "info_completa" : "info_incompleta") });
            ListaInformacionPersonal.Add(new OpcionMenuDTO() { Id = 4, Nombre = "Teléfonos", Icono = "info_completa" });
            ListaInformacionPersonal.Add(new OpcionMenuDTO() { Id = 5, Nombre = "Cuentas de correo", Icono = "info_completa" });
            // The module string is upper-cased and then searched with an ordinal, case-sensitive
            // Contains, so the GUID constant matches only if it is itself written in upper case.
            if (Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidIdentificaciones))
            {
                ListaInformacionPersonal.Add(new OpcionMenuDTO() { Id = 6, Nombre = "Identificaciones", Icono = (Cliente.TieneIdentificaciones ? "info_completa" : "info_incompleta") });
            }

            //Información Financiera
            ListaInformacionFinanciera.Add(new OpcionMenuDTO() { Id = 7, Nombre = "RFC", Icono = "info_completa" });
            // The same upper-case module check as above, here deciding whether the cards option
            // appears.
            if (Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidTarjetas))
            {
                ListaInformacionFinanciera.Add(new OpcionMenuDTO() { Id = 8, Nombre = "Tarjetas de crédito o débito", Icono = (Cliente.TieneTarjetas ? "info_completa" : "info_incompleta") });
            }

            //Mi cuenta
            ListaMiCuenta.Add(new OpcionMenuDTO() { Id = 9, Nombre = "Datos de acceso", Icono = "info_completa" });
            ListaMiCuenta.Add(new OpcionMenuDTO() { Id = 10, Nombre = "Clave de operación", Icono = (Cliente.TieneClaveOperacion ? "info_completa" : "info_incompleta") });
            ListaMiCuenta.Add(new OpcionMenuDTO() { Id = 11, Nombre = "Pagos", Icono = "info_completa" });
            ListaMiCuenta.Add(new OpcionMenuDTO() { Id = 12, Nombre = "Planes de servicio", Icono = "info_completa" });
            ListaMiCuenta.Add(new OpcionMenuDTO() { Id = 13, Nombre = "Política y Aviso de Privacidad", Icono = "info_completa" });
            ListaMiCuenta.Add(new OpcionMenuDTO() { Id = 14, Nombre = "Términos y condiciones", Icono = "info_completa" });
        }
        #endregion
    }
}
