using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Brarenix.Mobile.Core.Localization;
using Xamarin.Forms;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        private ICommand appearingCommand;
        private ICommand disappearingCommand;

        public event PropertyChangedEventHandler PropertyChanged;

        public LocalizedStrings LocalizedStrings => LocalizedStrings.Instance;

        /// <summary>
        /// Bound to the page's Appearing event.
        /// </summary>
        public ICommand AppearingCommand => appearingCommand ?? (appearingCommand = new Command(OnAppearing));

        /// <summary>
        /// Bound to the page's Disappearing event.
        /// </summary>
        public ICommand DisappearingCommand => disappearingCommand ?? (disappearingCommand = new Command(OnDisappearing));

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        /// <summary>
        /// Sets the field and raises the change; false when the value was already there.
        /// </summary>
        protected bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Tells the bindings that every property may have changed.
        /// </summary>
        protected void OnPropertiesChanged()
        {
            OnPropertyChanged(string.Empty);
        }
    }
}
