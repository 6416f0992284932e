/*
 * One row in the wallet and card lists, carrying either a stored ID document or a payment card in
 * the same object. Fields the user edits have private backing properties and call
 * SetPropertyChanged with their own name; the rest are plain properties. Read-only properties
 * marked JsonIgnore turn stored values into display text: status labels, card type, expiry text,
 * and whether the row is an ID or a card. Which kind a row is depends only on whether
 * GuidClienteIdentificacion is set.
 */
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using Newtonsoft.Json;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    /* 
     *  clase usada en LISTAS TARJETAS Y CARTERAS
    */
    public class ContenidoCarteraDTO: BaseNotify
    {
        /// <summary>
        /// NombreContenidoCartera treats any non-default value here as an ID and everything else as
        /// a card.
        /// </summary>
        public System.Guid GuidClienteIdentificacion { get; set; }
        public Guid GuidCliente { get; set; }
        public Guid GuidTipoIdentificacion { get; set; }
        public String FolioIdentificacion { get; set; }
        public DateTime VigenciaInicial { get; set; }

        /// <summary>
        /// JsonIgnore on a private backing property changes nothing under Json.NET's defaults. The
        /// public VigenciaFinal is the member serialized, and it may be null.
        /// </summary>
        [JsonIgnore]
        private DateTime? vigenciaFinal { get; set;}
        public DateTime? VigenciaFinal {
            get { return vigenciaFinal; }
            set
            {
                vigenciaFinal = value;
                SetPropertyChanged("VigenciaFinal");
            }
        }

        [JsonIgnore]
        private bool estaEnCartera { get; set;}
        public bool EstaEnCartera{
            get { return estaEnCartera; }
            set
            {
                estaEnCartera = value;
                SetPropertyChanged("EstaEnCartera");
            }
        }
        public bool EsReportada { get; set; }

        [JsonIgnore]
        private bool esPermanente { get; set; }

        public bool EsPermanente {
            get { return esPermanente; }
            set
            {
                esPermanente = value;
                SetPropertyChanged("EsPermanente");
            }
        }
        public EstatusIdentificacion EstatusIdentificacion { get; set; }

        /// <summary>
        /// Maps EstatusIdentificacion to its label. Any value outside the three listed cases shows
        /// the Vigente label, so a new status that isn't added here displays as Vigente.
        /// </summary>
        [JsonIgnore]
        public String NombreEstadoIdentificacion {
            get { 
                String valor = String.Empty;

                switch (this.EstatusIdentificacion) {
                    case EstatusIdentificacion.Vigente:
                        valor = NombreEstatusIdentificacion.Vigente;
                        break;
                    case EstatusIdentificacion.Vencido:
                        valor = NombreEstatusIdentificacion.Vencido;
                        break;
                    case EstatusIdentificacion.ProximoAVencer:
                        valor = NombreEstatusIdentificacion.ProximoAVencer;
                        break;
                    default:
                        valor = NombreEstatusIdentificacion.Vigente;
                        break;
                }
                return valor; 
            }
        }

        /// <summary>
        /// Picks a number by comparing GuidTipoIdentificacion with each TipoIdentificacion constant
        /// in turn, and the first match wins. For example, GuidINE gives 18 and GuidPasaporte gives
        /// 11. A type that matches none of the seven returns 0.
        /// </summary>
        [JsonIgnore]
        public int LongitudFolio
        {
            get {
                int valor = 0;
                if(GuidTipoIdentificacion.Equals(TipoIdentificacion.GuidCartillaMilitar))
                {
                    valor = 8;
                }
                else if ( GuidTipoIdentificacion.Equals(TipoIdentificacion.GuidCedula)){
                    valor = 8;
                }
                else if (GuidTipoIdentificacion.Equals(TipoIdentificacion.GuidFormaMigratoria))
                {
                    valor = 15;
                }
                else if (GuidTipoIdentificacion.Equals(TipoIdentificacion.GuidINE))
                {
                    valor = 18;
                }
                else if (GuidTipoIdentificacion.Equals(TipoIdentificacion.GuidLicencia))
                {
                    valor = 20;
                }
                else if (GuidTipoIdentificacion.Equals(TipoIdentificacion.GuidPasaporte))
                {
                    valor = 11;
                }
                else if (GuidTipoIdentificacion.Equals(TipoIdentificacion.GuidOtro))
                {
                    valor = 15;
                }

                return valor;
            }
        }

        public String NombreTipoIdentificacion { get; set; }

        /// <summary>
        /// Public lower-case backing for TipoIncidente. JsonIgnore keeps it out of JSON, so only
        /// TipoIncidente is written and read. Setting this member directly skips
        /// SetPropertyChanged.
        /// </summary>
        [JsonIgnore]
        public TipoIncidente tipoIncidente { get; set; }
        public TipoIncidente TipoIncidente {
            get { return tipoIncidente; }
            set { tipoIncidente = value;
                SetPropertyChanged("TipoIncidente");
            }
        }

        [JsonIgnore]
        private bool esTipoOtro { get; set; }

        /// <summary>
        /// JsonIgnore is on the public property itself, so EsTipoOtro never goes to or comes from
        /// the service and exists only in the object.
        /// </summary>
        [JsonIgnore]
        public bool EsTipoOtro{
            get { return esTipoOtro; }
            set
            {
                esTipoOtro = value;
                SetPropertyChanged("EsTipoOtro");
            }
        }

        public DateTime FechaCreacion { get; set; }
        public DateTime? FechaActualizacion { get; set; }
        public Guid GuidClienteTarjeta { get; set; }

        private String numeroTarjeta { get; set; }
        public String NumeroTarjeta {
            get { return numeroTarjeta; }
            set
            {
                numeroTarjeta = value;
                SetPropertyChanged("NumeroTarjeta");
            }
        }

        /// <summary>
        /// The masked number and the last four digits are separate plain values. Nothing here
        /// derives them from NumeroTarjeta, so they can disagree after NumeroTarjeta is edited.
        /// </summary>
        public String NumeroTarjetaMask { get; set; }
        public String CuatroDigitos { get; set; }
        public TipoBrand Brand { get; set; }
        public EstatusTarjetas Estado { get; set; }
        public TipoTarjeta TipoTarjeta { get; set; }
        public String DiaDeCorte { get; set; }
        public String DiaPago { get; set; }
        public int? MesAnualidad { get; set; }

        private String mesVigencia { get; set; }
        public String MesVigencia {
            get { return mesVigencia; }
            set { mesVigencia = value;
                SetPropertyChanged("MesVigencia");
            }
        }

        private String anioVigencia { get; set; }
        public String AnioVigencia {
            get { return anioVigencia; }
            set { anioVigencia = value;
                SetPropertyChanged("AnioVigencia");
            }
        }

        /// <summary>
        /// Joins the month, a literal /20 and the year, so "07" and "27" give "07/2027". The year
        /// must be two digits. Null parts concatenate as empty, which gives "/20" when both are
        /// null.
        /// </summary>
        [JsonIgnore]
        public String VigenciaFormato {
            get { return this.MesVigencia + "/20" +this.AnioVigencia; }
        }

        /// <summary>
        /// Card status reuses the ID labels. Any EstatusTarjetas value beyond the three listed
        /// shows as Vigente.
        /// </summary>
        [JsonIgnore]
        public String NombreEstatus
        {
            get
            {
                String valor = String.Empty;

                switch (this.Estado)
                {
                    case EstatusTarjetas.Vigente:
                        valor = NombreEstatusIdentificacion.Vigente;
                        break;
                    case EstatusTarjetas.Vencido:
                        valor = NombreEstatusIdentificacion.Vencido;
                        break;
                    case EstatusTarjetas.ProximoAVencer:
                        valor = NombreEstatusIdentificacion.ProximoAVencer;
                        break;
                    default:
                        valor = NombreEstatusIdentificacion.Vigente;
                        break;
                }
                return valor;
            }
        }
        /// <summary>
        /// Three notification flags, plus the dates of the cut-off, payment and annual-fee notices;
        /// the nullable dates stay null until set.
        /// </summary>
        public bool TienePrimerNotificacion { get; set; }
        public bool TieneSegundaNotificacion { get; set; }
        public bool TieneTercerNotificacion { get; set; }
        public DateTime? FechaNotificoCorte { get; set; }
        public DateTime? FechaNotificoPago { get; set; }
        public DateTime? FechaNotificoAnualidad { get; set; }

        /// <summary>
        /// Only the enum's default value reads as crédito; every other TipoTarjeta value reads as
        /// débito.
        /// </summary>
        [JsonIgnore]
        public String NombreTipoTarjeta
        {
            get {
                String valor = String.Empty;

                if (TipoTarjeta == default(TipoTarjeta)) 
                {
                    return "crédito";
                }
                else
                {
                    return "débito";
                }
            }
        }

        /// <summary>
        /// A GuidClienteIdentificacion left at its default makes the row a card, so an ID row that
        /// arrives without that id is labelled as a card.
        /// </summary>
        [JsonIgnore]
        public String NombreContenidoCartera
        {
            get
            {
                String valor = String.Empty;

                if (!GuidClienteIdentificacion.Equals(default(Guid)))
                {
                    return NombreTipoContenidoCartera.Identificacion;
                }
                else
                {
                    return NombreTipoContenidoCartera.Tarjeta;
                }
            }
        }
        /// <summary>
        /// The bank id and the bank entry are kept side by side, and nothing here keeps them in
        /// step.
        /// </summary>
        public Guid GuidBancosTarjeta { get; set; }
        public BancosTarjetaDTO BancoTarjeta { get; set; }
    }
}
