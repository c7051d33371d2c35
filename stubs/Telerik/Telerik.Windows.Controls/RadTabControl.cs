// Stands in for Telerik UI for WPF: the tab control, its tabs and its selection event.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Handles a change of selection in a Telerik items control.
    /// </summary>
    public delegate void RadSelectionChangedEventHandler(object sender, RadSelectionChangedEventArgs e);

    /// <summary>
    /// Tells which items were selected and which were left.
    /// </summary>
    public class RadSelectionChangedEventArgs : SelectionChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadSelectionChangedEventArgs"/> class.
        /// </summary>
        public RadSelectionChangedEventArgs(RoutedEvent routedEvent, IList removedItems, IList addedItems)
            : base(routedEvent, removedItems, addedItems)
        {
        }
    }

    /// <summary>
    /// A tab control that can show <see cref="AdditionalContent"/> beside its tabs.
    /// </summary>
    public class RadTabControl : TabControl
    {
        /// <summary>Identifies <see cref="AdditionalContent"/>.</summary>
        public static readonly DependencyProperty AdditionalContentProperty = DependencyProperty.Register(
            nameof(AdditionalContent), typeof(object), typeof(RadTabControl), new PropertyMetadata(null));

        /// <summary>Identifies <see cref="SelectionChanged"/>.</summary>
        public static new readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectionChanged), RoutingStrategy.Bubble, typeof(RadSelectionChangedEventHandler), typeof(RadTabControl));

        static RadTabControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadTabControl), new FrameworkPropertyMetadata(typeof(RadTabControl)));
        }

        /// <summary>
        /// Occurs when another tab is selected.
        /// </summary>
        public new event RadSelectionChangedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        /// <summary>
        /// Gets or sets the content shown at the end of the tab strip.
        /// </summary>
        public object AdditionalContent
        {
            get { return GetValue(AdditionalContentProperty); }
            set { SetValue(AdditionalContentProperty, value); }
        }

        /// <summary>
        /// Gets the tab at the index.
        /// </summary>
        public RadTabItem this[int index]
        {
            get { return (Items[index] as RadTabItem) ?? (RadTabItem)ItemContainerGenerator.ContainerFromIndex(index); }
        }

        /// <summary>
        /// Creates a <see cref="RadTabItem"/> for an item that is not one.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadTabItem();
        }

        /// <summary>
        /// Raises <see cref="SelectionChanged"/> after the base selection changed.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (e.OriginalSource == this)
            {
                RaiseEvent(new RadSelectionChangedEventArgs(SelectionChangedEvent, e.RemovedItems, e.AddedItems) { Source = this });
            }
        }
    }

    /// <summary>
    /// A tab of a <see cref="RadTabControl"/>.
    /// </summary>
    public class RadTabItem : TabItem
    {
    }

    /// <summary>
    /// A button.
    /// </summary>
    public class RadButton : Button
    {
    }

    /// <summary>
    /// A drop-down list that can also take typed text.
    /// </summary>
    public class RadComboBox : ComboBox
    {
    }

    /// <summary>
    /// A list of selectable items.
    /// </summary>
    public class RadListBox : ListBox
    {
    }

    /// <summary>
    /// Lays a busy message over its content while <see cref="IsBusy"/> is true.
    /// </summary>
    public class RadBusyIndicator : ContentControl
    {
        /// <summary>Identifies <see cref="IsBusy"/>.</summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
            nameof(IsBusy), typeof(bool), typeof(RadBusyIndicator), new PropertyMetadata(false));

        /// <summary>Identifies <see cref="BusyContent"/>.</summary>
        public static readonly DependencyProperty BusyContentProperty = DependencyProperty.Register(
            nameof(BusyContent), typeof(object), typeof(RadBusyIndicator), new PropertyMetadata("Loading..."));

        static RadBusyIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadBusyIndicator), new FrameworkPropertyMetadata(typeof(RadBusyIndicator)));
        }

        /// <summary>
        /// Gets or sets a value indicating whether the busy message covers the content.
        /// </summary>
        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the busy message.
        /// </summary>
        public object BusyContent
        {
            get { return GetValue(BusyContentProperty); }
            set { SetValue(BusyContentProperty, value); }
        }
    }
}
