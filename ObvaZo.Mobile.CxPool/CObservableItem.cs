/*
 * Serves as a base for items that raise PropertyChanged only when a setter actually changes its
 * backing field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObvaZo.Mobile.CxPool
{
    public class CObservableItem : INotifyPropertyChanged
    {
        #region Implementation

        /// <summary>
        /// Equal values, by the type's default comparer, return false without an event; the
        /// compiler supplies the calling property's name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName="")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // The local copy keeps the null check and the call on the same handler.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #endregion
    }
}
