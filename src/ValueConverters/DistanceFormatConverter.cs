using System;
using System.Globalization;
using Xamarin.Forms;

namespace RalteVan.Views.ValueConverters
{
    /// <summary>
    /// Shows a distance given in metres in metres below a kilometre, else in kilometres.
    /// </summary>
    public class DistanceFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double meters = System.Convert.ToDouble(value, culture);
            return meters < 1000
                ? string.Format(culture, "{0:0} m", meters)
                : string.Format(culture, "{0:0.0} km", meters / 1000);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
