/*
 * Base for the view models, giving them change notification for data binding. SetProperty stores a
 * value only when it differs from the current one, runs an optional callback, then raises
 * PropertyChanged through OnPropertyChanged. GetImageSource maps an index to an entry of an image
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace mFAP.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public string GetImageSource(int index, List<string> images)
        {
            // Integer division halves the index, and halved values of 15 or more move down by 5.
            // For example, 31 becomes 15 and then 10, so images[10] is returned if the list has
            // more than 10 entries; otherwise the result is an empty string.
            index /= 2;
            if (15 <= index)
                index -= 5;
            if (images != null && images.Count > index)
            {
                return images[index];
            }
            return string.Empty;
        }

        protected bool SetProperty<T>(
            ref T backingStore,
            T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            // An equal value returns false without calling onChanged or raising PropertyChanged.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
