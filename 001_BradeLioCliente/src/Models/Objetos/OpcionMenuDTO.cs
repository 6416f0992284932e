using BradeLio.Cliente.Helpers.Base;
using Xamarin.Forms;

namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// One row of a menu, option list or carousel, built in code. Seleccionada and the counter
    /// InfoAdicional change while the row is shown, so they raise PropertyChanged.
    /// </summary>
    public class OpcionMenuDTO : BaseNotify
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public string Icono { get; set; }
        public string Descripcion { get; set; }
        public Color ColorFondo { get; set; }
        public bool SeparadorActivo { get; set; }
        public bool AplicaNotificacion { get; set; }
        public bool IsFingerprint { get; set; }

        bool seleccionada { get; set; }
        public bool Seleccionada
        {
            get { return seleccionada; }
            set
            {
                seleccionada = value;
                SetPropertyChanged("Seleccionada");
            }
        }

        int infoAdicional { get; set; }
        public int InfoAdicional
        {
            get { return infoAdicional; }
            set
            {
                infoAdicional = value;
                SetPropertyChanged("InfoAdicional");
            }
        }
    }
}
