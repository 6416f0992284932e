using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace BradeLio.Cliente.Controls
{
    /// <summary>
    /// ObservableCollection that adds a whole list with a single Reset notification, so a bound
    /// list redraws once instead of once per item.
    /// </summary>
    public class CustomCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            foreach (T item in items)
            {
                Items.Add(item);
            }
            NotificarCambios();
        }

        public void ClearAndAddRange(IEnumerable<T> items)
        {
            Items.Clear();
            AddRange(items);
        }

        void NotificarCambios()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
