/*
 * An empty view model used as the Harmonic Analysis view's data context.
 */
using NorveRex.PresentationEntities;

namespace NorveRex.Views
{
    public class MeasurementAnalysisViewModel : BaseViewModel
    {
        public MeasurementAnalysisViewModel()
        {
            

        }
    }
}
