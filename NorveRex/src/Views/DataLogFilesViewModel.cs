/*
 * Empty view model; DataLogFilesController sets it as its view's data context.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class DataLogFilesViewModel : ViewModelBase
    {
    }
}
