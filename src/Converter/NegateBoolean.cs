/*
 * Inverts a boolean in both directions, so a WPF binding can show the opposite of a bound flag and
 * write the opposite back.
 */
using System;
using System.Windows.Data;

namespace Hermes.Converter
{
    class NegateBoolean : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed bool, because unboxing null or any other type throws.
            return !((bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !((bool)value);
        }
    }
}
