/*
 * Holds the client's configuration as one flat set of string settings. These are base URLs for the
 * auth, API, admin, report and breach-lookup hosts, four encryption parameters, one entry per
 * remote operation, and a series of validator literals. Every member is a public string property
 * with no default and no logic, so anything left unset stays null. The class never combines a base
 * URL with an operation entry or checks one setting against another.
 */
namespace BradeLio.Cliente.Models.Configuration
{
    public class ConfigDTO
    {
        /// <summary>
        /// The base addresses are kept separate, so authentication and data requests can point at
        /// different hosts.
        /// </summary>
        public string UrlAuthBase { get; set; }
        public string UrlApiBase { get; set; }
        public string UrlAdmin { get; set; }
        public string UrlReporte { get; set; }
        /// <summary>
        /// ParametrosAut has a partner, ParametrosAutRefresh, further down. Both are opaque strings
        /// that this class never parses.
        /// </summary>
        public string ParametrosAut { get; set; }
        public string UrlApiPwned { get; set; }
        public string UrlApiPwnedLogos { get; set; }

        /// <summary>
        /// The four encryption settings are held as plain strings. Nothing here checks that the
        /// algorithm name, salt or vector are present or well formed.
        /// </summary>
        public string EncryptionPass { get; set; }
        public string EncryptionSalt { get; set; }
        public string EncryptionHasAlgorithm { get; set; }
        public string EncryptionInitialVector { get; set; }

        /// <summary>
        /// From here each member names one remote operation in its own setting. There is no
        /// grouping, so adding an operation means adding a property here.
        /// </summary>
        public string ObtenerPlanesActivos { get; set; }
        public string ObtenerUsuario { get; set; }
        public string ValidarClaveConfirmacion { get; set; }
        public string GenerarNuevoCodigo { get; set; }
        public string ValidarCodigoActivacion { get; set; }
        public string EditarContrasenia { get; set; }
        public string ObtenerFormasPago { get; set; }
        public string AgregarFormaPago { get; set; }
        public string RegistroCliente { get; set; }

        /// <summary>
        /// The ValidatorLiteral members are interleaved with operation names. They share the string
        /// type, so only the name tells them apart.
        /// </summary>
        public string EmailValidatorLiteral { get; set; }
        public string AsignarFormaPagoPorDefecto { get; set; }
        public string ContraseniaValidatorLiteral { get; set; }
        public string LongitudNumericoValidatorLiteral { get; set; }
        public string LongitudAlfanumericoValidatorLiteral { get; set; }
        public string LongitudAlfabeticoValidatorLiteral { get; set; }
        public string LongitudAlfanumericoEspecialValidatorLiteral { get; set; }
        public string RFCValidatorLiteral { get; set; }
        public string ObtenerNotificaciones { get; set; }
        public string EliminarNotificacion { get; set; }
        public string ObtenerCliente { get; set; }
        public string AsignaDispositivo { get; set; }
        public string ActualizarInformacionCliente { get; set; }
        public string EliminaFormaPago { get; set; }
        public string GeneraAccesoTemporal { get; set; }
        public string CancelarPlan { get; set; }
        public string ModificaContrasenia { get; set; }
        public string ObtenerServicioCliente { get; set; }
        public string ObtenerCuentasCorreo { get; set; }
        public string EliminarCuenta { get; set; }
        public string CrearCuenta { get; set; }
        public string PagarServicio { get; set; }
        public string EditarCuenta { get; set; }
        public string ListaCategoriasyPreguntas { get; set; }
        public string ListaPreguntasActivas { get; set; }
        public string ObtenerPlanesMovil { get; set; }
       
        public string ObtenerAlertas { get; set; }
        public string ObtenerTipoAlertas { get; set; }
        public string ObtenerReporte { get; set; }
        public string ListaConsultaReporteCredito { get; set; }
        public string CrearSiniestro { get; set; }
        public string ObtenerEstadosMexico { get; set; }
        public string GraficaScoreCredito { get; set; }
        public string ObtenerDetalleReporte { get; set; }
        public string ActualizarAlerta { get; set; }
        /// <summary>
        /// ParametrosAutRefresh sits among the report operations but pairs with ParametrosAut. The
        /// order of members carries no meaning.
        /// </summary>
        public string ParametrosAutRefresh { get; set; }
        public string LongitudAlfabeticoValidatorEditorLiteral { get; set; }
        public string ObtenerListaSiniestros { get; set; }
        public string ObtenerDetalleSiniestro { get; set; }
        public string AgregarComentario { get; set; }
        public string ObtenerEventos { get; set; }
        public string AsignarLeidoCoincidenciaEvento { get; set; }
        public string EliminarCoincidenciaEvento { get; set; }
        public string AgregarIdentificacion { get; set; }
        public string ObtenerDetalleServiciosCliente { get; set; }
        public string ObtieneIdentificaciones { get; set; }
        public string ActualizaIdentificacionCliente { get; set; }
        public string ReportarIdentificacion { get; set; }
        public string EliminarIdentificacion { get; set; }
        public string ReportarCartera { get; set; }
        public string RecuperaCartera { get; set; }
        public string ObtieneTarjetas { get; set; }
        public string AgregarTarjeta { get; set; }
        public string EliminarTarjeta { get; set; }
        public string ActualizaTarjeta { get; set; }
        public string SolicitaReporteCreditoConNip { get; set; }
        public string NuevaCartera { get; set; }

        /// <summary>
        /// LongitudNumericoOpcionalValidatorLiteral is a separate setting from
        /// LongitudNumericoValidatorLiteral. A null in one never falls back to the other here.
        /// </summary>
        public string LongitudNumericoOpcionalValidatorLiteral { get; set; }
        public string ReportarTarjeta { get; set; }
        public string ConsultaTerminosActuales { get; set; }
        public string AceptarTerminos { get; set; }
        public string ConsultaPoliticasActuales { get; set; }
        public string ObtenerBancos { get; set; }
        public string ObtieneContadoresDelHome { get; set; }
        public string ObtieneUbicacionPorCp { get; set; }
        public string ObtieneResultadosComprometidosCliente { get; set; }
        public string ObtieneConfiguracionOpenpay { get; set; }
        public string ObtieneDetalleCiberAlerta { get; set; }
        public string EditarClaveOperacion { get; set; }
    }
}
