/*
 * MonoBehaviour counterpart of NotifyPropertyChanged, which lets components act as Binding
 * sources. It forwards event raising and the assign-then-notify setter to
 * NotifyPropertyChangedHelper.
 */
using System;
using System.ComponentModel;
using UnityEngine;

namespace EvtaTro.UnityExtensions.Utilities
{
    public abstract class NotifyPropertyChangedBehavior : MonoBehaviour, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;


        protected virtual void OnPropertyChanged(string propertyName)
        {
            NotifyPropertyChangedHelper.FirePropertyChanged(this, PropertyChanged, propertyName);
        }


        protected bool Set<T>(ref T field, T value, string propertyName, Action beforeSet = null, Action afterSet = null)
        {
            // Passes OnPropertyChanged as the callback, so an override in a subclass also runs on
            // every Set call.
            return NotifyPropertyChangedHelper.Set(ref field, value, propertyName, beforeSet, afterSet, OnPropertyChanged);
        }
    }
}
