/*
 * Base class for plain objects that raise INotifyPropertyChanged. It hands both the event raise
 * and the assign-then-notify setter to NotifyPropertyChangedHelper, so it behaves the same as the
 * MonoBehaviour variant.
 */
using System;
using System.ComponentModel;

namespace EvtaTro.UnityExtensions.Utilities
{
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Virtual, so subclasses can react to every notification, including those raised through
        /// Set.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            NotifyPropertyChangedHelper.FirePropertyChanged(this, PropertyChanged, propertyName);
        }


        protected bool Set<T>(ref T field, T value, string propertyName, Action beforeSet = null, Action afterSet = null)
        {
            return NotifyPropertyChangedHelper.Set(ref field, value, propertyName, beforeSet, afterSet, OnPropertyChanged);
        }
    }
}
