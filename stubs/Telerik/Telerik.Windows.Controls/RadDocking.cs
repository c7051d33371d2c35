// Stands in for Telerik UI for WPF: the docking host, its panes, pane groups and floating windows.
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Hosts the pane groups of a window and holds the docking settings attached to each pane.
    /// </summary>
    public class RadDocking : ContentControl
    {
        /// <summary>Identifies the attached serialization tag.</summary>
        public static readonly DependencyProperty SerializationTagProperty = DependencyProperty.RegisterAttached(
            "SerializationTag", typeof(string), typeof(RadDocking), new PropertyMetadata(null));

        /// <summary>Identifies the attached floating location.</summary>
        public static readonly DependencyProperty FloatingLocationProperty = DependencyProperty.RegisterAttached(
            "FloatingLocation", typeof(Point), typeof(RadDocking), new PropertyMetadata(new Point(double.NaN, double.NaN)));

        /// <summary>Identifies the attached floating size.</summary>
        public static readonly DependencyProperty FloatingSizeProperty = DependencyProperty.RegisterAttached(
            "FloatingSize", typeof(Size), typeof(RadDocking), new PropertyMetadata(new Size(300, 300)));

        /// <summary>
        /// Sets the name a pane is saved and restored under.
        /// </summary>
        public static void SetSerializationTag(DependencyObject element, string value)
        {
            element.SetValue(SerializationTagProperty, value);
        }

        /// <summary>
        /// Sets the screen position of a pane's floating window.
        /// </summary>
        public static void SetFloatingLocation(DependencyObject element, Point value)
        {
            element.SetValue(FloatingLocationProperty, value);
        }

        /// <summary>
        /// Gets the screen position of a pane's floating window.
        /// </summary>
        public static Point GetFloatingLocation(DependencyObject element)
        {
            return (Point)element.GetValue(FloatingLocationProperty);
        }

        /// <summary>
        /// Sets the size of a pane's floating window.
        /// </summary>
        public static void SetFloatingSize(DependencyObject element, Size value)
        {
            element.SetValue(FloatingSizeProperty, value);
        }

        /// <summary>
        /// Gets the size of a pane's floating window.
        /// </summary>
        public static Size GetFloatingSize(DependencyObject element)
        {
            return (Size)element.GetValue(FloatingSizeProperty);
        }
    }

    /// <summary>
    /// A group of panes shown as tabs.
    /// </summary>
    public class RadPaneGroup : TabControl
    {
        /// <summary>
        /// Creates a <see cref="RadPane"/> for an item that is not one.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadPane();
        }

        /// <summary>
        /// Tells whether an item is its own pane.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadPane;
        }
    }

    /// <summary>
    /// A tab of a <see cref="RadPaneGroup"/> with a title, a close button when the user may close
    /// it, and a floating window of its own when made floating.
    /// </summary>
    public class RadPane : TabItem
    {
        /// <summary>Identifies <see cref="Title"/>.</summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(object), typeof(RadPane), new PropertyMetadata(null, OnHeaderPartChanged));

        /// <summary>Identifies <see cref="CanUserClose"/>.</summary>
        public static readonly DependencyProperty CanUserCloseProperty = DependencyProperty.Register(
            nameof(CanUserClose), typeof(bool), typeof(RadPane), new PropertyMetadata(true, OnHeaderPartChanged));

        /// <summary>Identifies <see cref="CanFloat"/>.</summary>
        public static readonly DependencyProperty CanFloatProperty = DependencyProperty.Register(
            nameof(CanFloat), typeof(bool), typeof(RadPane), new PropertyMetadata(true));

        /// <summary>Identifies <see cref="CanUserPin"/>.</summary>
        public static readonly DependencyProperty CanUserPinProperty = DependencyProperty.Register(
            nameof(CanUserPin), typeof(bool), typeof(RadPane), new PropertyMetadata(true));

        /// <summary>Identifies <see cref="CanDockInDocumentHost"/>.</summary>
        public static readonly DependencyProperty CanDockInDocumentHostProperty = DependencyProperty.Register(
            nameof(CanDockInDocumentHost), typeof(bool), typeof(RadPane), new PropertyMetadata(true));

        /// <summary>
        /// Initializes a new instance of the <see cref="RadPane"/> class.
        /// </summary>
        public RadPane()
        {
            UpdateHeader();
        }

        /// <summary>
        /// Gets or sets the title shown on the tab.
        /// </summary>
        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tab shows a close button.
        /// </summary>
        public bool CanUserClose
        {
            get { return (bool)GetValue(CanUserCloseProperty); }
            set { SetValue(CanUserCloseProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the pane may be moved into a floating window.
        /// </summary>
        public bool CanFloat
        {
            get { return (bool)GetValue(CanFloatProperty); }
            set { SetValue(CanFloatProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user may pin the pane.
        /// </summary>
        public bool CanUserPin
        {
            get { return (bool)GetValue(CanUserPinProperty); }
            set { SetValue(CanUserPinProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the pane may be docked among the documents.
        /// </summary>
        public bool CanDockInDocumentHost
        {
            get { return (bool)GetValue(CanDockInDocumentHostProperty); }
            set { SetValue(CanDockInDocumentHostProperty, value); }
        }

        /// <summary>
        /// Moves the pane out of its group into a floating window at the pane's floating location
        /// and size, when <see cref="CanFloat"/> allows it.
        /// </summary>
        public void MakeFloatingOnly()
        {
            if (CanFloat && !(Window.GetWindow(this) is ToolWindow))
            {
                RemoveFromGroup();
                ToolWindow.Show(this);
            }
        }

        /// <summary>
        /// Takes the pane out of its group; a floating pane's window closes with it.
        /// </summary>
        public void RemoveFromParent()
        {
            Window toolWindow = Window.GetWindow(this) as ToolWindow;
            RemoveFromGroup();
            toolWindow?.Close();
        }

        private void RemoveFromGroup()
        {
            ItemsControl group = ItemsControl.ItemsControlFromItemContainer(this);
            if (group != null && group.ItemsSource == null)
            {
                group.Items.Remove(this);
            }
        }

        private void UpdateHeader()
        {
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(new TextBlock { Text = System.Convert.ToString(Title), VerticalAlignment = VerticalAlignment.Center });
            if (CanUserClose)
            {
                Button close = new Button { Content = "\u00D7", Padding = new Thickness(4, 0, 4, 0), Margin = new Thickness(6, 0, 0, 0), ToolTip = "Close" };
                close.Click += (sender, e) => RemoveFromParent();
                header.Children.Add(close);
            }

            Header = header;
        }

        private static void OnHeaderPartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadPane)d).UpdateHeader();
        }
    }

    /// <summary>
    /// A pane holding a document.
    /// </summary>
    public class RadDocumentPane : RadPane
    {
    }
}

namespace Telerik.Windows.Controls.Docking
{
    /// <summary>
    /// The window a floating pane lives in. Closing it closes the pane.
    /// </summary>
    public class ToolWindow : Window
    {
        /// <summary>
        /// Opens a floating window for the pane at the pane's floating location and size.
        /// </summary>
        public static void Show(RadPane pane)
        {
            Size size = RadDocking.GetFloatingSize(pane);
            Point location = RadDocking.GetFloatingLocation(pane);
            RadPaneGroup group = new RadPaneGroup();
            group.Items.Add(pane);
            ToolWindow window = new ToolWindow
            {
                Title = System.Convert.ToString(pane.Title),
                Width = size.Width,
                Height = size.Height,
                Content = group,
                Owner = Application.Current?.MainWindow,
                ShowInTaskbar = false,
            };
            if (!double.IsNaN(location.X))
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = location.X;
                window.Top = location.Y;
            }

            window.Closed += (sender, e) => group.Items.Clear();
            window.Show();
        }
    }
}
