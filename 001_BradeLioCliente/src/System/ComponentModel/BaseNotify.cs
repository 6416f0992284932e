/*
 * Stores a new property value only if it differs, flags an IDirty sender as dirty, then raises
 * PropertyChanged named after the calling member; the return value says whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace System.ComponentModel
{
    public static class BaseNotify
    {
        public static bool SetProperty<T>(this PropertyChangedEventHandler handler, object sender, ref T currentValue, T newValue, [CallerMemberName] string propertyName = "")
        {
            // Equal values leave state untouched and raise nothing.
            if (EqualityComparer<T>.Default.Equals(currentValue, newValue))
            {
                return false;
            }

            currentValue = newValue;

            if (sender is BradeLio.Cliente.Helpers.Base.BaseNotify.IDirty dirty)
            {
                dirty.IsDirty = true;
            }

            handler?.Invoke(sender, new PropertyChangedEventArgs(propertyName));

            return true;
        }
    }
}
