/*
 * Builds a WPF user control whose bindings get their data context from a view model looked up in a
 * shared container.
 */
using System.Windows;
using System.Windows.Controls;
using NorveRex.PresentationEntities;

namespace NorveRex.Views
{
	/// <summary>
	/// Interaction logic for ConfigurationControl.xaml
	/// </summary>
	public partial class ConfigurationControl : UserControl
	{
		public ConfigurationControl()
		{
			InitializeComponent();
			// Looks up by base type and name; the "as" cast leaves DataContext null if the
			// resolved object is not a ConfigurationViewModel.
			DataContext = DeviceContext.Instance.UnityContainer.Resolve(typeof(PowerSeries.Core.Mvvm.ViewModelBase), "ConfigurationViewModel") as ConfigurationViewModel;
		}
	}
}
