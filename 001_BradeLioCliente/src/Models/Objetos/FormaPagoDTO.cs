using BradeLio.Cliente.Helpers.Base;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// A stored payment card, as registered through AgregarTarjetaModel. Only one card is the
    /// default; EsPorDefecto is moved in place when the user picks another, so it raises
    /// PropertyChanged.
    /// </summary>
    public class FormaPagoDTO : BaseNotify
    {
        public Guid GuidFormaPago { get; set; }
        public string Marca { get; set; }
        public string Digitos { get; set; }
        public string NombreCompleto { get; set; }

        bool esPorDefecto { get; set; }
        public bool EsPorDefecto
        {
            get { return esPorDefecto; }
            set
            {
                esPorDefecto = value;
                SetPropertyChanged("EsPorDefecto");
            }
        }
    }
}
