using System;
using System.ComponentModel;

namespace Helpers
{
    /// <summary>
    /// Hands a property change of a source (a model) on to a handler (its view model) with the new value.
    /// </summary>
    public class PropertyChangedProxy<TSource, TValue> where TSource : INotifyPropertyChanged
    {
        private readonly TSource _source;
        private readonly Func<TSource, TValue> _getValue;
        private readonly Action<TValue> _onChanged;
        private TValue _lastValue;

        public PropertyChangedProxy(TSource source, Func<TSource, TValue> getValue, Action<TValue> onChanged)
        {
            _source = source;
            _getValue = getValue;
            _onChanged = onChanged;
            _lastValue = getValue(source);
            _source.PropertyChanged += OnSourcePropertyChanged;
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TValue value = _getValue(_source);
            if (!Equals(value, _lastValue))
            {
                _lastValue = value;
                _onChanged(value);
            }
        }
    }
}
