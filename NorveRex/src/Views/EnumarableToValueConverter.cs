/*
 * Turns any enumerable binding value into one string, each item's ToString on its own line and a
 * line break after the last. Input that is not enumerable, including null, gives an empty string,
 * and converting back is not supported.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace NorveRex.Views
{
    public class EnumarableToValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IEnumerable)
            {
                StringBuilder builder = new StringBuilder();
                foreach (var val in (value as IEnumerable))
                {
                    builder.AppendLine(val.ToString());
                }
                return builder.ToString();
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
