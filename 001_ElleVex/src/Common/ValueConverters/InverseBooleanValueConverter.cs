/*
 * Negates a boolean for bindings; only usable one way, since ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ElleVex.Common.ValueConverters
{
    public class InverseBooleanValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Refuses any binding whose target property is not bool.
            if (targetType != typeof(bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            // The cast needs a boxed bool. A null or other type throws.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
