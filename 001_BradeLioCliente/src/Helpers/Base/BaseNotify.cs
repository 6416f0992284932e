using System.ComponentModel;

namespace BradeLio.Cliente.Helpers.Base
{
    /// <summary>
    /// Base of the bindable DTOs: a property setter calls SetPropertyChanged with its own name.
    /// </summary>
    public class BaseNotify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void SetPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// An object that records whether it changed since it was loaded
        /// (System.ComponentModel.BaseNotify.SetProperty sets the flag).
        /// </summary>
        public interface IDirty
        {
            bool IsDirty { get; set; }
        }
    }
}
