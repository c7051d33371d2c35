// Stands in for Telerik UI for WPF: the numeric up-down box and its range base.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Handles a change of <see cref="RadRangeBase.Value"/>.
    /// </summary>
    public delegate void RadRangeBaseValueChangedEventHandler(object sender, RadRangeBaseValueChangedEventArgs e);

    /// <summary>
    /// Tells the new value of a range control.
    /// </summary>
    public class RadRangeBaseValueChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadRangeBaseValueChangedEventArgs"/> class.
        /// </summary>
        public RadRangeBaseValueChangedEventArgs(RoutedEvent routedEvent, object source, double? newValue)
            : base(routedEvent, source)
        {
            NewValue = newValue;
        }

        /// <summary>
        /// Gets the value after the change.
        /// </summary>
        public double? NewValue { get; }
    }

    /// <summary>
    /// A control holding a nullable value kept between a minimum and a maximum.
    /// </summary>
    public abstract class RadRangeBase : Control
    {
        /// <summary>Identifies <see cref="Value"/>.</summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(double?), typeof(RadRangeBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        /// <summary>Identifies <see cref="Minimum"/>.</summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(double), typeof(RadRangeBase), new PropertyMetadata(0d, OnRangeChanged));

        /// <summary>Identifies <see cref="Maximum"/>.</summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(double), typeof(RadRangeBase), new PropertyMetadata(100d, OnRangeChanged));

        /// <summary>Identifies <see cref="SmallChange"/>.</summary>
        public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register(
            nameof(SmallChange), typeof(double), typeof(RadRangeBase), new PropertyMetadata(1d));

        /// <summary>Identifies <see cref="ValueChanged"/>.</summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ValueChanged), RoutingStrategy.Bubble, typeof(RadRangeBaseValueChangedEventHandler), typeof(RadRangeBase));

        /// <summary>
        /// Occurs when <see cref="Value"/> changes.
        /// </summary>
        public event RadRangeBaseValueChangedEventHandler ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// Gets or sets the value, or null for none.
        /// </summary>
        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the lowest value.
        /// </summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the highest value.
        /// </summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the step of one increase or decrease.
        /// </summary>
        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }

        /// <summary>
        /// Called after <see cref="Value"/> changed; raises <see cref="ValueChanged"/>.
        /// </summary>
        protected virtual void OnValueChanged(double? newValue)
        {
            RaiseEvent(new RadRangeBaseValueChangedEventArgs(ValueChangedEvent, this, newValue));
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadRangeBase)d).OnValueChanged((double?)e.NewValue);
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            RadRangeBase range = (RadRangeBase)d;
            double? value = (double?)baseValue;
            return value.HasValue ? Math.Max(range.Minimum, Math.Min(range.Maximum, value.Value)) : value;
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }
    }

    /// <summary>
    /// A text box for a number with buttons that step it up and down by <see cref="RadRangeBase.SmallChange"/>.
    /// Typed text becomes the value on Enter or when the box loses focus.
    /// </summary>
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_IncreaseButton", Type = typeof(RepeatButton))]
    [TemplatePart(Name = "PART_DecreaseButton", Type = typeof(RepeatButton))]
    public class RadNumericUpDown : RadRangeBase
    {
        private TextBox textBox;

        static RadNumericUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadNumericUpDown), new FrameworkPropertyMetadata(typeof(RadNumericUpDown)));
        }

        /// <summary>
        /// Gets the text shown in the box, typed or formatted from the value.
        /// </summary>
        public string ContentText
        {
            get { return textBox != null ? textBox.Text : FormatValue(); }
        }

        /// <summary>
        /// Connects the text box and the buttons of the template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            textBox = GetTemplateChild("PART_TextBox") as TextBox;
            if (textBox != null)
            {
                textBox.Text = FormatValue();
                textBox.KeyDown += (sender, e) => { if (e.Key == Key.Return) { CommitText(); } };
                textBox.LostKeyboardFocus += (sender, e) => CommitText();
            }

            if (GetTemplateChild("PART_IncreaseButton") is RepeatButton increase)
            {
                increase.Click += (sender, e) => Step(SmallChange);
            }

            if (GetTemplateChild("PART_DecreaseButton") is RepeatButton decrease)
            {
                decrease.Click += (sender, e) => Step(-SmallChange);
            }
        }

        /// <summary>
        /// Shows the new value in the box and raises ValueChanged.
        /// </summary>
        protected override void OnValueChanged(double? newValue)
        {
            if (textBox != null)
            {
                textBox.Text = FormatValue();
            }

            base.OnValueChanged(newValue);
        }

        private void Step(double change)
        {
            CommitText();
            SetCurrentValue(ValueProperty, (Value ?? Minimum) + change);
        }

        private void CommitText()
        {
            if (textBox == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                SetCurrentValue(ValueProperty, null);
            }
            else if (double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double typed))
            {
                SetCurrentValue(ValueProperty, typed);
            }

            textBox.Text = FormatValue();
        }

        private string FormatValue()
        {
            return Value.HasValue ? Value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
        }
    }
}
