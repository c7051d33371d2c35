/*
 * Converts a status value into a text brush for one-way WPF bindings. The exact string FAIL gets
 * the colour #8E0000, while PASS, any other text and null all get green. A new SolidColorBrush is
 * built on each call.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace NorveRex.Views
{
    public class StatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SolidColorBrush textcolor = new SolidColorBrush();
            Color ActiveColor = Colors.Green;
            if (value != null)
            {
                // The comparison on value.ToString() is exact and case-sensitive, so "Fail" or "
                // FAIL" stays green.
                string str = value.ToString();
                if (str == "FAIL")
                {
                    textcolor.Color = (Color)ColorConverter.ConvertFromString("#8E0000");
                }
                else if (str == "PASS")
                {
                    textcolor.Color = Colors.Green;
                }
                else
                {
                    textcolor.Color = ActiveColor;
                }
            }
            else
            {
                textcolor.Color = ActiveColor;
            }
            return textcolor;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws, so a two-way binding cannot write back through this converter.
            throw new NotSupportedException();
        }
    }
}
