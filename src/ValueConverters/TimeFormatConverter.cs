/*
 * Formats a bus's remaining time for a one-way binding.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RalteVan.Views.ValueConverters
{
    /// <summary>
    /// Shows a forecast given in seconds in whole minutes.
    /// </summary>
    public class TimeFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int seconds = System.Convert.ToInt32(value, culture);
            // Minutes are truncated: 59 s gives "< 1 min", 119 s gives "1 min" and 120 s gives "2
            // min".
            return seconds < 60 ? "< 1 min" : $"{seconds / 60} min";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
