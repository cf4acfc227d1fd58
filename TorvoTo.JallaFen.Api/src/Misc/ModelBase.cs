/*
 * Base model that raises PropertyChanged from its setter helpers and records which properties have
 * changed, for IChangeTracking. Derived setters call OnTrackedPropertyChanged to record the
 * property name and set IsChanged, or OnPropertyChanged to store and notify without tracking.
 * AcceptChanges clears either all recorded names or only some of them. After a partial accept,
 * IsChanged stays true while any recorded name remains.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using TorvoTo.InterfaceDrivers.Common.ComponentModel;

namespace TorvoTo.JallaFen.Api.Misc
{
    public class ModelBase : INotifyPropertyChanged, IChangeTracking
    {
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name defaults to the calling member through CallerMemberName; with no subscribers,
        /// the null-conditional call does nothing.
        /// </summary>
        public void InvokePropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion // INotifyPropertyChanged

        #region IChangeTracking

        private bool isChanged;
        private readonly HashSet<string> changedProperties = new HashSet<string>();

        /// <summary>
        /// Setting IsChanged goes through OnPropertyChanged, so PropertyChanged fires for IsChanged
        /// on every set, even when the value stays the same.
        /// </summary>
        public bool IsChanged { get => isChanged; protected set => OnPropertyChanged(ref isChanged, value); }

        #endregion // IChangeTracking

        #region OnTrackedPropertyChanged

        public void OnTrackedPropertyChanged<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // A null current value counts as a change whatever the new value is; otherwise Equals
            // decides. Storing and notifying happen afterwards in every case.
            if (storage == null || !storage.Equals(value))
            {
                changedProperties.Add(propertyName);
                IsChanged = true;
            }

            OnPropertyChanged(ref storage, value, propertyName);
        }

        #endregion OnTrackedPropertyChanged

        #region OnPropertyChanged

        public void OnPropertyChanged<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            storage = value;
            InvokePropertyChanged(propertyName);
        }

        /// <summary>
        /// Setter with options; this model has no validation, so the value is always stored.
        /// </summary>
        public void OnPropertyChanged<T>(ref T storage, T value, PropertyChangeOptions options, [CallerMemberName] string propertyName = null)
            => OnPropertyChanged(ref storage, value, propertyName);

        /// <summary>
        /// Helper that lets derived classes build options with RevertOnError turned off; the
        /// options overload above does not read them.
        /// </summary>
        protected static PropertyChangeOptions NoRevertOnError() => new PropertyChangeOptions { RevertOnError = false };

        #endregion OnPropertyChanged

        public void AcceptChanges()
        {
            changedProperties.Clear();
            IsChanged = false;
        }

        /// <summary>
        /// Accepts the changes of the named properties only; the model stays changed while any
        /// other tracked property has a pending change.
        /// </summary>
        protected void AcceptChanges(params string[] propertyNames)
        {
            // Removing names that were never recorded has no effect, and passing a null array
            // makes ExceptWith throw.
            changedProperties.ExceptWith(propertyNames);
            IsChanged = changedProperties.Count > 0;
        }

        /// <summary>
        /// Sets IsChanged without recording a name, so a later partial accept can clear it when no
        /// names are recorded.
        /// </summary>
        protected void SetDirty() => IsChanged = true;
    }
}
