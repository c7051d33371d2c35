/*
 * Adds nothing to BaseViewModel; its constructor is empty and it has no members.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views.TestStandards.HarmonicLimit
{
    public class HarmonicLimits_IEC_32ViewModel : BaseViewModel
    {
        public HarmonicLimits_IEC_32ViewModel()
        {
        }
    }
}
