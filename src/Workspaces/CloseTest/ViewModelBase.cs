/*
 * Base view model that gives subclasses property-change notification, a close command built on
 * first use, and a disposal hook. The close command runs Close, which raises RequestClose so the
 * code that created the view can close its window. OnPropertyChanged checks the name in debug
 * builds before raising PropertyChanged. Dispose only forwards to OnDispose, and the finalizer
 * writes a debug line naming the finalized instance.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Diagnostics;

using GalaSoft.MvvmLight.Command;
using System.Windows.Input;

namespace CloseTest
{
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Raised when the end user wants to close the Main Window.
        /// </summary>
        public event Action RequestClose;

        private string _displayName;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        #region Close Command
        RelayCommand _closeCommand;
        /// <summary>
        /// Built on first read and cached, so every binding gets the same command instance.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                    _closeCommand = new RelayCommand(() => this.Close(),
                                                    () => this.CanClose());
                return _closeCommand;
            }
        }

        /// <summary>
        /// With no subscriber the close request is silently dropped.
        /// </summary>
        protected virtual void Close()
        {
            if (RequestClose != null)
                RequestClose();
        }
        protected virtual bool CanClose()
        {
            return true;
        }
        #endregion // Close Command

        #region INotifyPropertyChanged

        /// <summary>
        /// Compiled in only when DEBUG is defined; calls to it are removed from release builds as
        /// well.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // ThrowOnInvalidPropertyName is false unless a subclass overrides it, so by
                // default a bad name triggers Debug.Fail instead of an exception.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
                else
                    Debug.Fail(msg);
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            VerifyPropertyName(propertyName);

            // Copied to a local so the null check and the call use the same handler list even if a
            // subscriber is removed in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion // INotifyPropertyChanged

        #region IDisposable Members
        public void Dispose()
        {
            this.OnDispose();
        }

        protected virtual void OnDispose()
        {
        }
        #endregion // IDisposable Members

        #region Destructor
        /// <summary>
        /// Runs only at garbage collection; type, DisplayName and hash code are included to tell
        /// instances apart in debug output.
        /// </summary>
        ~ViewModelBase()
        {
            string msg = string.Format("{0} ({1}) ({2}) Finalized", this.GetType().Name, this.DisplayName, this.GetHashCode());
            Debug.WriteLine(msg);
        }
        #endregion // Destructor
    }
}
