using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using Telerik.Windows.Controls;
using Unity;

namespace NorveRex
{
    /// <summary>
    /// The main window: menu, toolbar, tabs, notification log, bus monitor and status bar, bound
    /// to <see cref="MainWindowViewModel"/>.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly MainWindowViewModel viewModel;

        /// <summary>
        /// Creates the view model, hands it the tab group that ShowTab adds panes to, and shows
        /// the default view once the window has loaded.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            viewModel = new MainWindowViewModel();
            viewModel.MainContentPlaceHoder = new ContentPlaceHoder(MainPaneGroup);
            ((INotifyCollectionChanged)MainPaneGroup.Items).CollectionChanged += MainPaneGroup_ItemsChanged;
            DataContext = viewModel;
            BusMonitorPanel.DataContext = DeviceContext.Instance.UnityContainer.Resolve(typeof(ViewModelBase), "BusMonitorViewModel") as BusMonitorViewModel;
            Loaded += (sender, e) => viewModel.ShowDefaultView();
        }

        /// <summary>
        /// Brings a tab that ShowTab has just added to the front.
        /// </summary>
        private void MainPaneGroup_ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                object pane = e.NewItems[0];
                // Selected once the group has taken the pane in; the Fault Monitor pane floats off at once.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (MainPaneGroup.Items.Contains(pane))
                    {
                        MainPaneGroup.SelectedItem = pane;
                    }
                }));
            }
        }

        /// <summary>
        /// Keeps OpenTab on the title of the selected tab, which ShowView and the help use.
        /// </summary>
        private void MainPaneGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes of lists inside the panes bubble up here too; only the group's own count.
            if (e.OriginalSource == MainPaneGroup)
            {
                RadPane pane = MainPaneGroup.SelectedItem as RadPane;
                viewModel.OpenTab = pane != null ? pane.Title.ToString() : null;
            }
        }
    }
}
