/*
 * Pairs a PhaseMode with a visibility flag. Only IsVisible reports changes through
 * RaisePropertyChanged; Phase is a plain auto-property.
 */
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class MeasurementPhase : PropertyChangedBase
    {
        public PhaseMode Phase { get; set; }
        private bool isVisible;
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }
      
    }
}
