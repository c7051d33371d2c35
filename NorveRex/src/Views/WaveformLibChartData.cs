/*
 * Holds a chart's title and data points for binding. The title raises a change notification, and
 * the point collection is created up front so bound charts follow added points through the
 * collection's own events.
 */
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Core.Mvvm;
using System.Collections.ObjectModel;

namespace NorveRex.Views
{
    public class WaveformLibChartData : PropertyChangedBase
    {
        string _chartTitle;
        public WaveformLibChartData()
        {
            ChartData = new ObservableCollection<ChartItem<double, double>>();
        }
        public string ChartTitle
        {
            get
            {
                return _chartTitle;
            }
            set
            {
                _chartTitle = value;
                RaisePropertyChanged("ChartTitle");
            }
        }
        public ObservableCollection<ChartItem<double, double>> ChartData { get; set; }
    }
}
