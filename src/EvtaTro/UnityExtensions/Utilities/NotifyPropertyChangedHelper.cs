/*
 * Shared implementation behind both notifying base classes. One method raises PropertyChanged, and
 * the other assigns a field between optional hooks and then notifies.
 */
using System;
using System.ComponentModel;

namespace EvtaTro.UnityExtensions.Utilities
{
    public static class NotifyPropertyChangedHelper
    {
        public static void FirePropertyChanged(object sender, PropertyChangedEventHandler handler, string propertyName)
        {
            handler?.Invoke(sender, new PropertyChangedEventArgs(propertyName));
        }


        public static bool Set<T>(ref T field, T value, string propertyName, Action beforeSet, Action afterSet, Action<string> onPropertyChanged)
        {
            beforeSet?.Invoke();

            // Assigns and notifies even when the value equals the old one, and the method returns
            // true in every case.
            field = value;

            afterSet?.Invoke();

            onPropertyChanged(propertyName);

            return true;
        }
    }
}
