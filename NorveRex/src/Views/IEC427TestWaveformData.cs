/*
 * Holds the bindable state for one waveform chart entry: a test number, step number and display
 * text, each of which raises a change notification on every set, even when the value is unchanged.
 * It also holds one per-phase chart record for each phase that the device's steady state reports
 * when the entry is constructed.
 */
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Core.Mvvm;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorveRex.Views
{
 public class IEC427TestWaveformData : PropertyChangedBase
    {
        public IEC427TestWaveformData()
        {
            // The list of phases is read once, here, so phases added to the steady state later are
            // not reflected unless PhaseSpecificChartData is replaced. Each record copies only the
            // Phase, in the order the steady state lists the phases.
            PhaseSpecificChartData = new ObservableCollection<PhaseSpecificChartData>();
            DeviceContext.Instance.SteadyState.Phases.ToList().ForEach((phase) =>
            {
                var phasedata = new PhaseSpecificChartData { Phase = phase.Phase };
                PhaseSpecificChartData.Add(phasedata);
            });
        }

        private int _testNo;
        private int _stepNo;
        private string displayText;
        public int TestNo
        {
            get { return _testNo; }
            set
            {
                _testNo = value;
                RaisePropertyChanged("TestNo");
            }
        }
        public int StepNo
        {
            get { return _stepNo; }
            set
            {
                _stepNo = value;
                RaisePropertyChanged("StepNo");
            }
        }
        public string DisplayText
        {
            get { return displayText; }
            set
            {
                displayText = value;
                RaisePropertyChanged("DisplayText");
            }
        }
        public ObservableCollection<PhaseSpecificChartData> PhaseSpecificChartData { get; set; }  

    }
}
