using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    /// <summary>
    /// View model of the fault monitor's completion. The notifications of a raised fault and of a stopped monitor are the
    /// delegates OnFaultMonitorRaisedFault and OnFaultMonitorStopped that DeviceContext holds.
    /// </summary>
    public class FaultCompletionViewModel : ViewModelBase
    {
    }
}
