/*
 * Builds one Unity container that maps 14 service interfaces to their implementations, registers
 * the view models and helpers by their concrete types, and then publishes the container as the
 * global CommonServiceLocator provider. Service mappings use Unity's default transient lifetime.
 * Every registered view model except ChatViewModel, and all five helpers, use
 * ContainerControlledLifetimeManager, so the container builds each of them once and returns that
 * same object afterwards. The read-only properties resolve from the container on every read and
 * cache nothing themselves, so whether a caller gets a shared object or a new one depends only on
 * the registration. All registrations finish in the constructor before the provider is set, and
 * Dispose releases the container.
 */
using System;
using CommonServiceLocator;
using BradeLio.Cliente.Services.Clientes;
using BradeLio.Cliente.Services.CuentasCorreo;
using BradeLio.Cliente.Services.FormaPago;
using BradeLio.Cliente.Services.Identificaciones;
using BradeLio.Cliente.Services.Login;
using BradeLio.Cliente.Services.Monitoreo;
using BradeLio.Cliente.Services.Notificaciones;
using BradeLio.Cliente.Services.PreguntasFrecuentes;
using BradeLio.Cliente.Services.Registro;
using BradeLio.Cliente.Services.ReporteCredito;
using BradeLio.Cliente.Services.Siniestros;
using BradeLio.Cliente.Services.Catalogos;
using BradeLio.Cliente.Services.Tarjetas;
using BradeLio.Cliente.Services.Terminos;
using BradeLio.Cliente.ViewModels;
using Unity;
using Unity.Lifetime;
using Unity.ServiceLocation;

namespace BradeLio.Cliente.Helpers
{
    /// <summary>
    /// Owns the application's single Unity container and exposes typed getters over it. It
    /// implements IDisposable so that whoever creates it can release the container and the shared
    /// instances held inside it. Besides its own field, the constructor also changes process-wide
    /// state: it replaces the CommonServiceLocator provider, which code elsewhere can read without
    /// a reference to this object.
    /// </summary>
    public class ServiceLocator : IDisposable
    {
        /// <summary>
        /// Set only in the constructor and never replaced. It holds every registration and, through
        /// the container-controlled lifetime managers, the one instance built for each shared type.
        /// Each ServiceLocator object gets its own container, so two ServiceLocator objects would
        /// hold two separate sets of "single" view models and helpers.
        /// </summary>
        readonly UnityContainer _unityContainer;

        /// <summary>
        /// Builds the container in a fixed order: create it, add every registration, then expose it
        /// globally. The order matters because the global provider is set last. Code that asks
        /// CommonServiceLocator for a type is served by this container only after this constructor
        /// has returned, and by then the container is fully registered.
        /// </summary>
        public ServiceLocator()
        {
            // A fresh container holds no registrations, so any Resolve of one of the service
            // interfaces made before the lines below run would have no mapping to build from.
            _unityContainer = new UnityContainer();

            // Interface-to-class mappings with no lifetime manager use Unity's transient lifetime.
            // Whenever a constructor parameter is typed as one of these interfaces, Unity creates
            // a new implementation object for that one injection. If the object being built is a
            // container-controlled view model, the service it received lives exactly as long as
            // that view model does.
            _unityContainer.RegisterType<IClientesService, ClientesService>();
            _unityContainer.RegisterType<ICuentasCorreoService, CuentasCorreoService>();
            _unityContainer.RegisterType<IFormaPagoService, FormaPagoService>();
            _unityContainer.RegisterType<ILoginService, LoginService>();
            _unityContainer.RegisterType<INotificacionesService, NotificacionesService>();
            _unityContainer.RegisterType<IPreguntasFrecuentesService, PreguntasFrecuentesService>();
            _unityContainer.RegisterType<IRegistroService, RegistroService>();
            _unityContainer.RegisterType<IReporteCreditoService, ReporteCreditoService>();
            _unityContainer.RegisterType<ISiniestrosService, SiniestrosService>();
            _unityContainer.RegisterType<ICatalogosService, CatalogosService>();
            _unityContainer.RegisterType<IMonitoreoService, MonitoreoService>();
            _unityContainer.RegisterType<IIdentificacionesService, IdentificacionesService>();
            _unityContainer.RegisterType<ITarjetasService, TarjetasService>();
            // Registration order among these lines and the view-model lines does not matter. Unity
            // looks up a constructor's dependencies only when Resolve runs, not when RegisterType
            // runs, so a view model registered before its services would still resolve correctly
            // as long as every registration completes before the first Resolve.
            _unityContainer.RegisterType<ITerminosService, TerminosService>();

            // Registering a concrete type with only a lifetime manager makes the type both the key
            // and the implementation. ContainerControlledLifetimeManager keeps the first instance
            // the container builds. For example, reading AgregarCuentasCorreoViewModel twice runs
            // its constructor once and returns the same reference both times, so any state set on
            // it by the first reader is what the second reader sees.
            _unityContainer.RegisterType<AgregarCuentasCorreoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<AgregarFormaPagoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<AgregarIdentificacionViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<AsistenteViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<CambiarPlanViewModel>(new ContainerControlledLifetimeManager());
            // Like the lines above, the view models from this point to the end of the list share
            // one instance per container. The only exception in the list is ChatViewModel, which
            // is registered without a lifetime manager.
            _unityContainer.RegisterType<CancelarPlanViewModel>(new ContainerControlledLifetimeManager());
            // The chat is built anew each time it opens, so it takes the client signed in then.
            _unityContainer.RegisterType<ChatViewModel>();
            // Registration with the container-controlled lifetime resumes here. The rule that one
            // instance is kept until the container is disposed applies from this line down to the
            // last view model in the list.
            _unityContainer.RegisterType<ClaveConfirmacionCorrectaViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ClaveConfirmacionViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ClaveOperacionViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ConsultaHistoricoReportesViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ConsultaRFCViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ConsultarFechaNacimientoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ContraseniaProvisionalViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<CuentasCorreoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DatosAccesoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleAlertaViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleIdentificacionViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleMonitoreoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetallePlanViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleReporteConsultasRealizadasViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleReporteDatosGeneralesViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleReporteDomiciliosViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleReporteEmpleosViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleReporteIndicadoresViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleReporteResumenViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleReporteDetalleCuentasViewModel>(new ContainerControlledLifetimeManager());
            // This parent report view model and the DetalleReporte section view models around it
            // are separate singletons. They share an object only if one of them receives the other
            // through its constructor, and then it receives the same shared instance that the
            // matching property returns.
            _unityContainer.RegisterType<DetalleReporteViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DomicilioViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<EditarClaveOperacionViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<FormasPagoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<InformacionPersonalViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<IngresarTelefonoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<IngresoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<InicioViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<MenuViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ModificarContraseniaViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ModificarTelefonoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ConsultaNotificacionesGeneralesViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<NuevaContraseniaViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<PagosViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<PlanesServicioViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<PlanesViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<PoliticasViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<PreguntasFrecuentesViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ProteccionWEPIDViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<RegistroDatosPersonalesViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<RegistroDatosTarjetaViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<RegistroSeleccionaPlanViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<RegistroUltimoPasoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ReportarIncidenteViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ReporteCreditoViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<SeleccionarFormaPagoReactivarViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<SeleccionarPlanReactivarViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<TelefonosViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<SiniestrosViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<SliderViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleSiniestroViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleReporteSaludViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ResponderSiniestroViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<IdentificacionesViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<MiCarteraViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<ReportarIdentificacionViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<TarjetasViewModel>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<DetalleTarjetasViewModel>(new ContainerControlledLifetimeManager());
            // The list of view models ends here. Every view model named in these lines, apart from
            // ChatViewModel, is created lazily on its first Resolve rather than here. The
            // constructor therefore stays cheap, and any failure in a view model's construction
            // surfaces at the first property read, not at startup.
            _unityContainer.RegisterType<TerminosYCondicionesViewModel>(new ContainerControlledLifetimeManager());

            // The five helpers are also kept as one instance per container. Any view model that
            // takes, for example, LoginHelper as a constructor parameter receives the same
            // LoginHelper object that the LoginHelper property below returns.
            _unityContainer.RegisterType<LoginHelper>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<FormasPagoHelper>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<RegistroHelper>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<OpenpayHelper>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<FingerprintHelper>(new ContainerControlledLifetimeManager());

            // UnityServiceLocator adapts the container to CommonServiceLocator's interface. It
            // forwards lookups to this same container, so it sees the registrations above and the
            // singletons they produce.
            var unityServiceLocator = new UnityServiceLocator(_unityContainer);
            // Written with its full name because this class is also called ServiceLocator, and the
            // short name here would bind to the enclosing class. The lambda captures the single
            // adapter built on the line above, so every read of the global Current returns that
            // one object. A second ServiceLocator constructed later would replace this provider
            // with its own container's adapter.
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => unityServiceLocator);
        }

        /// <summary>
        /// Every property follows the same pattern: each read calls Resolve, and the registration
        /// decides what comes back. For container-controlled types, Unity returns the stored
        /// instance after the first build. The getter itself stores nothing, so repeated reads are
        /// cheap only because the lifetime manager holds the object.
        /// </summary>
        public AgregarCuentasCorreoViewModel AgregarCuentasCorreoViewModel
        {
            get
            {
                return _unityContainer.Resolve<AgregarCuentasCorreoViewModel>();
            }
        }

        public AgregarFormaPagoViewModel AgregarFormaPagoViewModel
        {
            get
            {
                return _unityContainer.Resolve<AgregarFormaPagoViewModel>();
            }
        }

        public AgregarIdentificacionViewModel AgregarIdentificacionViewModel
        {
            get
            {
                return _unityContainer.Resolve<AgregarIdentificacionViewModel>();
            }
        }
        public AsistenteViewModel AsistenteViewModel
        {
            get
            {
                return _unityContainer.Resolve<AsistenteViewModel>();
            }
        }

        public CambiarPlanViewModel CambiarPlanViewModel
        {
            get
            {
                return _unityContainer.Resolve<CambiarPlanViewModel>();
            }
        }

        public CancelarPlanViewModel CancelarPlanViewModel
        {
            get
            {
                return _unityContainer.Resolve<CancelarPlanViewModel>();
            }
        }

        /// <summary>
        /// Because ChatViewModel is transient, two reads of this property return two distinct
        /// objects, and the second does not carry any state from the first. A caller that needs to
        /// work with one chat object across several steps has to keep the reference it got from the
        /// first read.
        /// </summary>
        public ChatViewModel ChatViewModel
        {
            get
            {
                return _unityContainer.Resolve<ChatViewModel>();
            }
        }

        public ClaveConfirmacionCorrectaViewModel ClaveConfirmacionCorrectaViewModel
        {
            get
            {
                return _unityContainer.Resolve<ClaveConfirmacionCorrectaViewModel>();
            }
        }

        public ClaveConfirmacionViewModel ClaveConfirmacionViewModel
        {
            get
            {
                return _unityContainer.Resolve<ClaveConfirmacionViewModel>();
            }
        }

        public ClaveOperacionViewModel ClaveOperacionViewModel
        {
            get
            {
                return _unityContainer.Resolve<ClaveOperacionViewModel>();
            }
        }

        public ConsultaHistoricoReportesViewModel ConsultaHistoricoReportesViewModel
        {
            get
            {
                return _unityContainer.Resolve<ConsultaHistoricoReportesViewModel>();
            }
        }

        /// <summary>
        /// The property name's casing differs from the type name, so bindings and callers have to
        /// use ConsultaRfcViewModel exactly as written here, while Resolve still uses the type
        /// ConsultaRFCViewModel.
        /// </summary>
        public ConsultaRFCViewModel ConsultaRfcViewModel
        {
            get
            {
                return _unityContainer.Resolve<ConsultaRFCViewModel>();
            }
        }

        public ConsultarFechaNacimientoViewModel ConsultarFechaNacimientoViewModel
        {
            get
            {
                return _unityContainer.Resolve<ConsultarFechaNacimientoViewModel>();
            }
        }

        public ContraseniaProvisionalViewModel ContraseniaProvisionalViewModel
        {
            get
            {
                return _unityContainer.Resolve<ContraseniaProvisionalViewModel>();
            }
        }

        public CuentasCorreoViewModel CuentasCorreoViewModel
        {
            get
            {
                return _unityContainer.Resolve<CuentasCorreoViewModel>();
            }
        }

        public DatosAccesoViewModel DatosAccesoViewModel
        {
            get
            {
                return _unityContainer.Resolve<DatosAccesoViewModel>();
            }
        }

        public DetalleAlertaViewModel DetalleAlertaViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleAlertaViewModel>();
            }
        }

        public DetalleIdentificacionViewModel DetalleIdentificacionViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleIdentificacionViewModel>();
            }
        }

        public DetalleMonitoreoViewModel DetalleMonitoreoViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleMonitoreoViewModel>();
            }
        }

        public DetallePlanViewModel DetallePlanViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetallePlanViewModel>();
            }
        }

        public DetalleReporteConsultasRealizadasViewModel DetalleReporteConsultasRealizadasViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleReporteConsultasRealizadasViewModel>();
            }
        }

        public DetalleReporteDatosGeneralesViewModel DetalleReporteDatosGeneralesViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleReporteDatosGeneralesViewModel>();
            }
        }

        public DetalleReporteDomiciliosViewModel DetalleReporteDomiciliosViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleReporteDomiciliosViewModel>();
            }
        }

        public DetalleReporteEmpleosViewModel DetalleReporteEmpleosViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleReporteEmpleosViewModel>();
            }
        }

        public DetalleReporteIndicadoresViewModel DetalleReporteIndicadoresViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleReporteIndicadoresViewModel>();
            }
        }

        public DetalleReporteResumenViewModel DetalleReporteResumenViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleReporteResumenViewModel>();
            }
        }

        public DetalleReporteDetalleCuentasViewModel DetalleReporteDetalleCuentasViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleReporteDetalleCuentasViewModel>();
            }
        }

        /// <summary>
        /// Returns the shared DetalleReporteViewModel. Reopening the report through this property
        /// hands back the object already built, not a newly constructed one.
        /// </summary>
        public DetalleReporteViewModel DetalleReporteViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleReporteViewModel>();
            }
        }

        public DomicilioViewModel DomicilioViewModel
        {
            get
            {
                return _unityContainer.Resolve<DomicilioViewModel>();
            }
        }

        public EditarClaveOperacionViewModel EditarClaveOperacionViewModel
        {
            get
            {
                return _unityContainer.Resolve<EditarClaveOperacionViewModel>();
            }
        }

        public FormasPagoViewModel FormasPagoViewModel
        {
            get
            {
                return _unityContainer.Resolve<FormasPagoViewModel>();
            }
        }

        public InformacionPersonalViewModel InformacionPersonalViewModel
        {
            get
            {
                return _unityContainer.Resolve<InformacionPersonalViewModel>();
            }
        }

        public IngresarTelefonoViewModel IngresarCorreoViewModel
        {
            get
            {
                return _unityContainer.Resolve<IngresarTelefonoViewModel>();
            }
        }

        public IngresoViewModel IngresoViewModel
        {
            get
            {
                return _unityContainer.Resolve<IngresoViewModel>();
            }
        }

        public InicioViewModel InicioViewModel
        {
            get
            {
                return _unityContainer.Resolve<InicioViewModel>();
            }
        }

        /// <summary>
        /// MenuViewModel is container-controlled, so every caller that reads this property, or
        /// receives MenuViewModel through a constructor, works on the same menu object for the
        /// container's whole lifetime.
        /// </summary>
        public MenuViewModel MenuViewModel
        {
            get
            {
                return _unityContainer.Resolve<MenuViewModel>();
            }
        }

        public ModificarContraseniaViewModel ModificarContraseniaViewModel
        {
            get
            {
                return _unityContainer.Resolve<ModificarContraseniaViewModel>();
            }
        }

        public ModificarTelefonoViewModel ModificarTelefonoViewModel
        {
            get
            {
                return _unityContainer.Resolve<ModificarTelefonoViewModel>();
            }
        }

        public ConsultaNotificacionesGeneralesViewModel ConsultaNotificacionesGeneralesViewModel
        {
            get
            {
                return _unityContainer.Resolve<ConsultaNotificacionesGeneralesViewModel>();
            }
        }

        public NuevaContraseniaViewModel NuevaContraseniaViewModel
        {
            get
            {
                return _unityContainer.Resolve<NuevaContraseniaViewModel>();
            }
        }

        /// <summary>
        /// Returns the same PagosViewModel on every read. The constructor of PagosViewModel runs
        /// only once per container, on the first read or injection, whichever comes first.
        /// </summary>
        public PagosViewModel PagosViewModel
        {
            get
            {
                return _unityContainer.Resolve<PagosViewModel>();
            }
        }

        public PlanesServicioViewModel PlanesServicioViewModel
        {
            get
            {
                return _unityContainer.Resolve<PlanesServicioViewModel>();
            }
        }

        public PlanesViewModel PlanesViewModel
        {
            get
            {
                return _unityContainer.Resolve<PlanesViewModel>();
            }
        }

        public PoliticasViewModel PoliticasViewModel
        {
            get
            {
                return _unityContainer.Resolve<PoliticasViewModel>();
            }
        }

        public PreguntasFrecuentesViewModel PreguntasFrecuentesViewModel
        {
            get
            {
                return _unityContainer.Resolve<PreguntasFrecuentesViewModel>();
            }
        }

        public ProteccionWEPIDViewModel ProteccionWepidViewModel
        {
            get
            {
                return _unityContainer.Resolve<ProteccionWEPIDViewModel>();
            }
        }

        /// <summary>
        /// The Registro view models on this and the next three properties are each their own
        /// singleton, so values set on one step's object stay on it between reads.
        /// </summary>
        public RegistroDatosPersonalesViewModel RegistroDatosPersonalesViewModel
        {
            get
            {
                return _unityContainer.Resolve<RegistroDatosPersonalesViewModel>();
            }
        }
        public RegistroDatosTarjetaViewModel RegistroDatosTarjetaViewModel
        {
            get
            {
                return _unityContainer.Resolve<RegistroDatosTarjetaViewModel>();
            }
        }
        public RegistroSeleccionaPlanViewModel RegistroSeleccionaPlanViewModel
        {
            get
            {
                return _unityContainer.Resolve<RegistroSeleccionaPlanViewModel>();
            }
        }
        public RegistroUltimoPasoViewModel RegistroUltimoPasoViewModel
        {
            get
            {
                return _unityContainer.Resolve<RegistroUltimoPasoViewModel>();
            }
        }
        public ReportarIncidenteViewModel ReportarIncidenteViewModel
        {
            get
            {
                return _unityContainer.Resolve<ReportarIncidenteViewModel>();
            }
        }
        public ReporteCreditoViewModel ReporteCreditoViewModel
        {
            get
            {
                return _unityContainer.Resolve<ReporteCreditoViewModel>();
            }
        }
        public SeleccionarFormaPagoReactivarViewModel SeleccionarFormaPagoReactivarViewModel
        {
            get
            {
                return _unityContainer.Resolve<SeleccionarFormaPagoReactivarViewModel>();
            }
        }
        public SeleccionarPlanReactivarViewModel SeleccionarPlanReactivarViewModel
        {
            get
            {
                return _unityContainer.Resolve<SeleccionarPlanReactivarViewModel>();
            }
        }

        public TelefonosViewModel TelefonosViewModel
        {
            get
            {
                return _unityContainer.Resolve<TelefonosViewModel>();
            }
        }

        /// <summary>
        /// SiniestrosViewModel is shared. Its constructor, and whatever services it receives there,
        /// run only on the first resolve.
        /// </summary>
        public SiniestrosViewModel SiniestrosViewModel
        {
            get
            {
                return _unityContainer.Resolve<SiniestrosViewModel>();
            }
        }

        public SliderViewModel SliderViewModel
        {
            get
            {
                return _unityContainer.Resolve<SliderViewModel>();
            }
        }

        /// <summary>
        /// This detail view model is a singleton like the list view model above. Whatever a caller
        /// last set on it is what the next reader of this property sees.
        /// </summary>
        public DetalleSiniestroViewModel DetalleSiniestroViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleSiniestroViewModel>();
            }
        }

        public DetalleReporteSaludViewModel DetalleReporteSaludViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleReporteSaludViewModel>();
            }
        }

        public ResponderSiniestroViewModel ResponderSiniestroViewModel
        {
            get
            {
                return _unityContainer.Resolve<ResponderSiniestroViewModel>();
            }
        }

        /// <summary>
        /// Returns the shared IdentificacionesViewModel. The service objects injected into it were
        /// created once, when it was first built, and stay with it.
        /// </summary>
        public IdentificacionesViewModel IdentificacionesViewModel
        {
            get
            {
                return _unityContainer.Resolve<IdentificacionesViewModel>();
            }
        }

        public MiCarteraViewModel MiCarteraViewModel
        {
            get
            {
                return _unityContainer.Resolve<MiCarteraViewModel>();
            }
        }

        public ReportarIdentificacionViewModel ReportarIdentificacionViewModel
        {
            get
            {
                return _unityContainer.Resolve<ReportarIdentificacionViewModel>();
            }
        }

        public TarjetasViewModel TarjetasViewModel
        {
            get
            {
                return _unityContainer.Resolve<TarjetasViewModel>();
            }
        }

        /// <summary>
        /// AgregarTarjetaViewModel has no RegisterType line in the constructor. Unity builds an
        /// unregistered concrete class on demand with the default transient lifetime, so, unlike
        /// its neighbours, each read of this property constructs a new object.
        /// </summary>
        public AgregarTarjetaViewModel AgregarTarjetaViewModel
        {
            get
            {
                return _unityContainer.Resolve<AgregarTarjetaViewModel>();
            }
        }

        public DetalleTarjetasViewModel DetalleTarjetasViewModel
        {
            get
            {
                return _unityContainer.Resolve<DetalleTarjetasViewModel>();
            }
        }

        /// <summary>
        /// Resolves the shared TerminosYCondicionesViewModel, so the first read pays the cost of
        /// construction and later reads return the stored object.
        /// </summary>
        public TerminosYCondicionesViewModel TerminosYCondicionesViewModel
        {
            get
            {
                return _unityContainer.Resolve<TerminosYCondicionesViewModel>();
            }
        }

        /// <summary>
        /// The helper properties return the same shared objects that Unity injects into view model
        /// constructors, so a change made through a helper obtained here is visible to those view
        /// models.
        /// </summary>
        public LoginHelper LoginHelper
        {
            get
            {
                return _unityContainer.Resolve<LoginHelper>();
            }
        }

        public FormasPagoHelper FormasPagoHelper
        {
            get
            {
                return _unityContainer.Resolve<FormasPagoHelper>();
            }
        }

        public RegistroHelper RegistroHelper
        {
            get
            {
                return _unityContainer.Resolve<RegistroHelper>();
            }
        }

        public OpenpayHelper OpenpayHelper
        {
            get
            {
                return _unityContainer.Resolve<OpenpayHelper>();
            }
        }

        /// <summary>
        /// Returns the single FingerprintHelper kept by the container. Any state it holds lasts
        /// until Dispose is called.
        /// </summary>
        public FingerprintHelper FingerprintHelper
        {
            get
            {
                return _unityContainer.Resolve<FingerprintHelper>();
            }
        }
        /// <summary>
        /// Disposing the container disposes its lifetime managers, and the container-controlled
        /// ones dispose the stored view model and helper instances that implement IDisposable.
        /// Transient objects, such as ChatViewModel instances and the injected services, are not
        /// tracked by the container and are left to their holders.
        /// </summary>
        public void Dispose()
        {
            _unityContainer.Dispose();
        }
    }
}
