/*
 * A one-way WPF converter that turns any IEnumerable into text, one line per element via ToString,
 * with each line ending in a newline. Any other value, null included, becomes an empty string, and
 * ConvertBack throws NotSupportedException.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Collections;
using System.Globalization;

namespace NorveRex.Views.Arbitrary
{
    public class EnumarableToValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A string is itself IEnumerable, so "ab" becomes a and b on separate lines.
            if (value is IEnumerable)
            {
                StringBuilder builder = new StringBuilder();
                foreach (object itm in (value as IEnumerable))
                {
                    builder.AppendLine(itm.ToString());
                }

                return builder.ToString();
            }

            return string.Empty;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
