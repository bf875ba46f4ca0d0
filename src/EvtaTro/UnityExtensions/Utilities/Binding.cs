/*
 * Keeps a value in sync between a source object and a target. The static factory methods build a
 * Binding, whose constructor wires itself up at once. On creation the target setter receives the
 * source getter's current value. It receives the value again whenever a source that implements
 * INotifyPropertyChanged raises PropertyChanged for the bound property name. When a target
 * UnityEvent is given, each value it is invoked with is written back through the source setter,
 * and a shared _isUpdating flag stops an update in one direction from echoing back in the other.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using UnityEngine.Events;

namespace EvtaTro.UnityExtensions.Utilities
{
    public static class Binding
    {
        public static Binding<TSource, TProperty> BindTwoWay<TSource, TProperty>(TSource source, string sourcePropertyName, Func<TSource, TProperty> sourcePropertyGetter, Action<TSource, TProperty> sourcePropertySetter, Action<TSource, TProperty> targetPropertySetter, UnityEvent<TProperty> targetPropertyChanged)
        {
            return new Binding<TSource, TProperty>(source, sourcePropertyName, sourcePropertyGetter, sourcePropertySetter, targetPropertySetter, targetPropertyChanged);
        }


        /// <summary>
        /// Takes the property name from the expression body, so the lambda must be a plain member
        /// access: s =&gt; s.Volume yields "Volume". The same expression is compiled to serve as
        /// the getter.
        /// </summary>
        public static Binding<TSource, TProperty> BindTwoWay<TSource, TProperty>(TSource source, Expression<Func<TSource, TProperty>> sourcePropertyGetter, Action<TSource, TProperty> sourcePropertySetter, Action<TSource, TProperty> targetPropertySetter, UnityEvent<TProperty> targetPropertyChanged)
        {
            return BindTwoWay(source, NameOf.GetPropertyName(sourcePropertyGetter), sourcePropertyGetter.Compile(), sourcePropertySetter, targetPropertySetter, targetPropertyChanged);
        }


        /// <summary>
        /// Passes no source setter and no target event, so changes flow only from source to target.
        /// </summary>
        public static Binding<TSource, TProperty> BindOneWay<TSource, TProperty>(TSource source, string sourcePropertyName, Func<TSource, TProperty> sourcePropertyGetter, Action<TSource, TProperty> targetPropertySetter)
        {
            return new Binding<TSource, TProperty>(source, sourcePropertyName, sourcePropertyGetter, null, targetPropertySetter, null);
        }


        public static Binding<TSource, TProperty> BindOneWay<TSource, TProperty>(this TSource source, Expression<Func<TSource, TProperty>> sourcePropertyGetter, Action<TSource, TProperty> targetPropertySetter)
        {
            return BindOneWay(source, NameOf.GetPropertyName(sourcePropertyGetter), sourcePropertyGetter.Compile(), targetPropertySetter);
        }


        /// <summary>
        /// With no property name and no getter, Initialize skips the source-to-target half and only
        /// listens to the event.
        /// </summary>
        public static Binding<TSource, TProperty> BindOneWayToSource<TSource, TProperty>(TSource source, Action<TSource, TProperty> sourcePropertySetter, UnityEvent<TProperty> targetPropertyChanged)
        {
            return new Binding<TSource, TProperty>(source, null, null, sourcePropertySetter, null, targetPropertyChanged);
        }
    }


    public class Binding<TSource, TProperty>
    {
        private readonly TSource _source;
        private readonly string _sourcePropertyName;
        private readonly Func<TSource, TProperty> _sourcePropertyGetter;
        private readonly Action<TSource, TProperty> _sourcePropertySetter;
        private readonly Action<TSource, TProperty> _targetPropertySetter;
        private readonly UnityEvent<TProperty> _targetPropertyChanged;

        /// <summary>
        /// Set while either update runs. A change caused by that update, such as the target raising
        /// its changed event after being set, then returns early instead of writing back.
        /// </summary>
        private bool _isUpdating;


        public Binding(TSource source, string sourcePropertyName, Func<TSource, TProperty> sourcePropertyGetter, Action<TSource, TProperty> sourcePropertySetter, Action<TSource, TProperty> targetPropertySetter, UnityEvent<TProperty> targetPropertyChanged)
        {
            _source = source;
            _sourcePropertyName = sourcePropertyName;
            _sourcePropertyGetter = sourcePropertyGetter;
            _sourcePropertySetter = sourcePropertySetter;
            _targetPropertySetter = targetPropertySetter;
            _targetPropertyChanged = targetPropertyChanged;

            Initialize();
        }

        private void Initialize()
        {
            // All three are needed to push a value to the target, and a binding built by
            // BindOneWayToSource fails this check.
            if (_sourcePropertyName != null && _sourcePropertyGetter != null && _targetPropertySetter != null)
            {
                // Null args bypasses the property-name filter, which pushes the current value once
                // before any notification arrives.
                UpdateTarget(null, null);

                // Cast through object because TSource is unconstrained. A source without change
                // notification is copied to the target only this once.
                INotifyPropertyChanged observable = (object)_source as INotifyPropertyChanged;
                if (observable != null)
                {
                    observable.PropertyChanged += UpdateTarget;
                }
            }

            if (_targetPropertyChanged != null)
            {
                _targetPropertyChanged.AddListener(UpdateSource);
            }
        }

        private void UpdateTarget(object sender, PropertyChangedEventArgs args)
        {
            if (_isUpdating)
            {
                return;
            }

            _isUpdating = true;

            try
            {
                // Filters notifications down to the bound property. A PropertyChanged for "Health"
                // on a binding named "Health" updates the target, and notifications for other
                // names are ignored.
                if (args == null || args.PropertyName == _sourcePropertyName)
                {
                    _targetPropertySetter(_source, _sourcePropertyGetter(_source));
                }
            }
            finally
            {
                // Cleared in finally, so an exception from a getter or setter does not leave the
                // binding blocked from then on.
                _isUpdating = false;
            }
        }

        private void UpdateSource(TProperty value)
        {
            if (_isUpdating)
            {
                return;
            }

            _isUpdating = true;

            try
            {
                _sourcePropertySetter(_source, value);
            }
            finally
            {
                _isUpdating = false;
            }
        }
    }
}
