/*
 * Builds the control's XAML content, then sets its data context to the view model resolved from
 * the shared Unity container as SteadyStateViewModel; a wrong type yields null.
 */
using System.Windows.Controls;
using NorveRex.Views.SteadyState.Base;
using NorveRex.PresentationEntities;
using Unity;
using PowerSeries.Core.Mvvm;
using Telerik.Windows.Controls;
namespace NorveRex.Views
{
    public partial class SteadyStateControl : SteadyStateBaseUserControl
    {
        public SteadyStateControl()
        {
            InitializeComponent();

            this.DataContext = DeviceContext.Instance.UnityContainer.Resolve(typeof(ViewModelBase), "SteadyStateViewModel") as SteadyStateControlViewModel;
        }
    }
}
