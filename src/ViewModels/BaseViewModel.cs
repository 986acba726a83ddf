/*
 * Gives every view model change notification through SetProperty, along with the shared IsBusy and
 * LoggingOut flags.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Ralviren.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        /// <summary>
        /// Shows the logging out overlay while the side menu logs the user out.
        /// </summary>
        bool loggingOut;
        public bool LoggingOut
        {
            get => loggingOut;
            set => SetProperty(ref loggingOut, value);
        }

        /// <summary>
        /// Returns false and raises nothing when the value is unchanged. CallerMemberName supplies
        /// the calling property's name, so the IsBusy setter raises a change named IsBusy.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
