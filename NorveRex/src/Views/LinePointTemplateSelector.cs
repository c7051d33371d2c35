/*
 * Picks a separate data template for the lowest point of a Telerik line series and leaves every
 * other point, and any container that is not a LineSeries, with a null template.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace NorveRex.Views
{
    public class LinePointTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _minPointTemplate;
        private LineSeries series;
        /// <summary>
        /// Minimum of the series last seen; it is recomputed only when a different series instance
        /// asks, so later points of the same series reuse it.
        /// </summary>
        private double? minValue;

        /// <summary>
        /// Gets or sets the template used for the lowest point of a series
        /// </summary>
        public DataTemplate MinPointTemplate
        {
            get
            {
                return _minPointTemplate;
            }

            set
            {
                _minPointTemplate = value;
            }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var lineSeries = container as LineSeries;
            if (lineSeries == null)
            {
                return null;
            }

            var value = (item as Telerik.Charting.CategoricalDataPoint).Value;

            if (lineSeries != this.series)
            {
                this.series = lineSeries;
                this.minValue = lineSeries.DataPoints.Cast<Telerik.Charting.CategoricalDataPoint>().Min(dp => dp.Value);
            }

            // Every point equal to the minimum gets the template, so a tie at the lowest value
            // marks each tied point.
            if (value == this.minValue)
            {
                return this.MinPointTemplate;
            }
            else
            {
                return null;
            }
        }
    }
}
