using BradeLio.Cliente.Helpers.Base;

namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// A tab or checklist item; tapping a tab moves Seleccionada, so it raises PropertyChanged.
    /// </summary>
    public class OpcionListaSimple : BaseNotify
    {
        public int Id { get; set; }
        public string Descripcion { get; set; }
        public string IconActivo { get; set; }
        public string IconInactivo { get; set; }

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
    }
}
