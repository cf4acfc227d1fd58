// Stand-in for Brarivik.Model.Ui.IdentArea: base class of the screens' view models (property change notification, UI language).
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Brarivik.Model.Ui.BaseViewModel
{
    public class BaseViewModel : DependencyObject, INotifyPropertyChanged
    {
        protected CultureInfo _language = CultureInfo.CurrentUICulture;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Sets the language texts are taken in.</summary>
        public virtual void SetLanguage(CultureInfo language)
        {
            _language = language;
        }

        /// <summary>Stores a new value and notifies; false when the value did not change.</summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            NotifyPropertyChanged(propertyName);
        }
    }
}
