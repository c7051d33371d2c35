// Stands in for Telerik UI for WPF: the cartesian chart, its axes, its line series and their data points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Telerik.Charting;

namespace Telerik.Charting
{
    /// <summary>
    /// A point of a categorical series: a category on the horizontal axis and a value.
    /// </summary>
    public class CategoricalDataPoint
    {
        /// <summary>Gets or sets the category.</summary>
        public object Category { get; set; }

        /// <summary>Gets or sets the value, or null for a gap.</summary>
        public double? Value { get; set; }
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Reads a value of a data point from an item.
    /// </summary>
    [TypeConverter(typeof(DataPointBindingConverter))]
    public abstract class DataPointBinding
    {
        /// <summary>
        /// Reads the value from the item.
        /// </summary>
        public abstract object GetValue(object item);
    }

    /// <summary>
    /// Reads a value of a data point from a property of the item.
    /// </summary>
    public class PropertyNameDataPointBinding : DataPointBinding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyNameDataPointBinding"/> class.
        /// </summary>
        public PropertyNameDataPointBinding(string propertyName)
        {
            PropertyName = propertyName;
        }

        /// <summary>Gets the name of the property read.</summary>
        public string PropertyName { get; }

        /// <inheritdoc/>
        public override object GetValue(object item)
        {
            return item?.GetType().GetProperty(PropertyName)?.GetValue(item, null);
        }
    }

    /// <summary>
    /// Lets XAML give a data point binding as a property name.
    /// </summary>
    public class DataPointBindingConverter : TypeConverter
    {
        /// <inheritdoc/>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <inheritdoc/>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string name ? new PropertyNameDataPointBinding(name) : base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// An axis of a cartesian chart.
    /// </summary>
    public abstract class CartesianAxis : FrameworkElement
    {
    }

    /// <summary>
    /// A numeric axis, by default ranging over the values of the series.
    /// </summary>
    public class LinearAxis : CartesianAxis
    {
        /// <summary>Gets or sets the lowest value shown, or NaN to follow the data.</summary>
        public double Minimum { get; set; } = double.NaN;

        /// <summary>Gets or sets the highest value shown, or NaN to follow the data.</summary>
        public double Maximum { get; set; } = double.NaN;
    }

    /// <summary>
    /// An axis of categories, labelled every <see cref="MajorTickInterval"/> categories.
    /// </summary>
    public class CategoricalAxis : CartesianAxis
    {
        /// <summary>Identifies <see cref="MajorTickInterval"/>.</summary>
        public static readonly DependencyProperty MajorTickIntervalProperty = DependencyProperty.Register(
            nameof(MajorTickInterval), typeof(int), typeof(CategoricalAxis), new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        /// <summary>
        /// Gets or sets how many categories lie between two labels.
        /// </summary>
        public int MajorTickInterval
        {
            get { return (int)GetValue(MajorTickIntervalProperty); }
            set { SetValue(MajorTickIntervalProperty, value); }
        }
    }

    /// <summary>
    /// A series of a cartesian chart, made from the items of <see cref="ItemsSource"/>.
    /// </summary>
    public abstract class CartesianSeries : FrameworkElement
    {
        /// <summary>Identifies <see cref="ItemsSource"/>.</summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(CartesianSeries), new PropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// Occurs when the points of the series changed.
        /// </summary>
        internal event EventHandler DataChanged;

        /// <summary>
        /// Gets or sets the items the points are made from.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Remakes the points from the items.
        /// </summary>
        protected abstract void Rebuild();

        /// <summary>
        /// Remakes the points and tells the chart.
        /// </summary>
        protected void Refresh()
        {
            Rebuild();
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CartesianSeries series = (CartesianSeries)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= series.OnItemsChanged;
            }

            if (e.NewValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += series.OnItemsChanged;
            }

            series.Refresh();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Dispatcher.CheckAccess())
            {
                Refresh();
            }
            else
            {
                Dispatcher.BeginInvoke(new Action(Refresh));
            }
        }
    }

    /// <summary>
    /// A series drawn as a line through its categorical points.
    /// </summary>
    public class LineSeries : CartesianSeries
    {
        private readonly List<CategoricalDataPoint> dataPoints = new List<CategoricalDataPoint>();
        private DataPointBinding categoryBinding;
        private DataPointBinding valueBinding;

        /// <summary>Gets or sets how the category of an item is read.</summary>
        public DataPointBinding CategoryBinding
        {
            get { return categoryBinding; }
            set { categoryBinding = value; Refresh(); }
        }

        /// <summary>Gets or sets how the value of an item is read.</summary>
        public DataPointBinding ValueBinding
        {
            get { return valueBinding; }
            set { valueBinding = value; Refresh(); }
        }

        /// <summary>Gets or sets the brush of the line.</summary>
        public Brush Stroke { get; set; } = Brushes.SteelBlue;

        /// <summary>
        /// Gets the points of the series.
        /// </summary>
        public IList<CategoricalDataPoint> DataPoints
        {
            get { return dataPoints; }
        }

        /// <inheritdoc/>
        protected override void Rebuild()
        {
            dataPoints.Clear();
            if (ItemsSource == null)
            {
                return;
            }

            foreach (object item in ItemsSource)
            {
                object value = valueBinding != null ? valueBinding.GetValue(item) : item;
                dataPoints.Add(new CategoricalDataPoint
                {
                    Category = categoryBinding != null ? categoryBinding.GetValue(item) : dataPoints.Count,
                    Value = value == null ? (double?)null : Convert.ToDouble(value, CultureInfo.InvariantCulture),
                });
            }
        }
    }

    /// <summary>
    /// A chart that draws its line series over a categorical horizontal axis and a linear
    /// vertical axis.
    /// </summary>
    [ContentProperty(nameof(Series))]
    public class RadCartesianChart : Control
    {
        /// <summary>Identifies <see cref="HorizontalAxis"/>.</summary>
        public static readonly DependencyProperty HorizontalAxisProperty = DependencyProperty.Register(
            nameof(HorizontalAxis), typeof(CartesianAxis), typeof(RadCartesianChart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>Identifies <see cref="VerticalAxis"/>.</summary>
        public static readonly DependencyProperty VerticalAxisProperty = DependencyProperty.Register(
            nameof(VerticalAxis), typeof(CartesianAxis), typeof(RadCartesianChart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        private const double AxisRoom = 44;
        private readonly ObservableCollection<CartesianSeries> series = new ObservableCollection<CartesianSeries>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RadCartesianChart"/> class.
        /// </summary>
        public RadCartesianChart()
        {
            series.CollectionChanged += (sender, e) =>
            {
                foreach (CartesianSeries s in e.OldItems ?? new CartesianSeries[0])
                {
                    s.DataChanged -= OnSeriesDataChanged;
                    RemoveLogicalChild(s);
                }

                foreach (CartesianSeries s in e.NewItems ?? new CartesianSeries[0])
                {
                    s.DataChanged += OnSeriesDataChanged;
                    AddLogicalChild(s);
                }

                InvalidateVisual();
            };
        }

        /// <summary>Gets or sets the horizontal axis.</summary>
        public CartesianAxis HorizontalAxis
        {
            get { return (CartesianAxis)GetValue(HorizontalAxisProperty); }
            set { SetValue(HorizontalAxisProperty, value); }
        }

        /// <summary>Gets or sets the vertical axis.</summary>
        public CartesianAxis VerticalAxis
        {
            get { return (CartesianAxis)GetValue(VerticalAxisProperty); }
            set { SetValue(VerticalAxisProperty, value); }
        }

        /// <summary>
        /// Gets the series drawn by the chart.
        /// </summary>
        public ObservableCollection<CartesianSeries> Series
        {
            get { return series; }
        }

        /// <inheritdoc/>
        protected override IEnumerator LogicalChildren
        {
            get { return series.GetEnumerator(); }
        }

        /// <summary>
        /// Draws the axes, the labels and each line series.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            Rect plot = new Rect(AxisRoom, 4, Math.Max(0, ActualWidth - AxisRoom - 8), Math.Max(0, ActualHeight - AxisRoom / 2 - 8));
            drawingContext.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            Pen axisPen = new Pen(Foreground ?? Brushes.Black, 1);
            drawingContext.DrawLine(axisPen, plot.BottomLeft, plot.TopLeft);
            drawingContext.DrawLine(axisPen, plot.BottomLeft, plot.BottomRight);

            List<LineSeries> lines = series.OfType<LineSeries>().ToList();
            List<double> values = lines.SelectMany(s => s.DataPoints).Where(p => p.Value.HasValue).Select(p => p.Value.Value).ToList();
            int count = lines.Select(s => s.DataPoints.Count).DefaultIfEmpty(0).Max();
            if (values.Count == 0 || plot.Width == 0 || plot.Height == 0)
            {
                return;
            }

            LinearAxis linear = VerticalAxis as LinearAxis;
            double min = linear != null && !double.IsNaN(linear.Minimum) ? linear.Minimum : values.Min();
            double max = linear != null && !double.IsNaN(linear.Maximum) ? linear.Maximum : values.Max();
            if (max <= min)
            {
                max = min + 1;
            }

            double step = count > 1 ? plot.Width / (count - 1) : 0;
            Func<int, double, Point> place = (i, v) => new Point(plot.Left + (i * step), plot.Bottom - ((v - min) / (max - min) * plot.Height));
            DrawLabel(drawingContext, max.ToString("G4", CultureInfo.CurrentCulture), new Point(2, plot.Top));
            DrawLabel(drawingContext, min.ToString("G4", CultureInfo.CurrentCulture), new Point(2, plot.Bottom - 12));

            int interval = Math.Max(1, (HorizontalAxis as CategoricalAxis)?.MajorTickInterval ?? 1);
            LineSeries first = lines.FirstOrDefault(s => s.DataPoints.Count == count);
            for (int i = 0; first != null && i < count; i += interval)
            {
                DrawLabel(drawingContext, Convert.ToString(first.DataPoints[i].Category, CultureInfo.CurrentCulture), new Point(plot.Left + (i * step), plot.Bottom + 2));
            }

            foreach (LineSeries line in lines)
            {
                Pen pen = new Pen(line.Stroke, 1.5);
                for (int i = 1; i < line.DataPoints.Count; i++)
                {
                    if (line.DataPoints[i - 1].Value.HasValue && line.DataPoints[i].Value.HasValue)
                    {
                        drawingContext.DrawLine(pen, place(i - 1, line.DataPoints[i - 1].Value.Value), place(i, line.DataPoints[i].Value.Value));
                    }
                }
            }
        }

        private void DrawLabel(DrawingContext drawingContext, string text, Point origin)
        {
            FormattedText label = new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 10, Foreground ?? Brushes.Black, 1.0);
            drawingContext.DrawText(label, origin);
        }

        private void OnSeriesDataChanged(object sender, EventArgs e)
        {
            InvalidateVisual();
        }
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Lists the series of a chart by name.
    /// </summary>
    public class RadLegend : ItemsControl
    {
    }
}
