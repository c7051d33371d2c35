using System.Collections.Generic;
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views.TestStandards.AirbusABD010018
{
    /// <summary>
    /// The graph of one permutation row: its name and its points. Replacing the points notifies the
    /// chart bound to them.
    /// </summary>
    public class PermutationsGraph : PropertyChangedBase
    {
        private string name;
        private List<TransientGraph> reportGraphDataPoints = new List<TransientGraph>();

        public string Name
        {
            get { return name; }
            set { name = value; RaisePropertyChanged("Name"); }
        }

        public List<TransientGraph> ReportGraphDataPoints
        {
            get { return reportGraphDataPoints; }
            set { reportGraphDataPoints = value; RaisePropertyChanged("ReportGraphDataPoints"); }
        }
    }
}
