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

        /// <summary>
        /// The name of the permutation.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; RaisePropertyChanged("Name"); }
        }

        /// <summary>
        /// The points of its graph in the report.
        /// </summary>
        public List<TransientGraph> ReportGraphDataPoints
        {
            get { return reportGraphDataPoints; }
            set { reportGraphDataPoints = value; RaisePropertyChanged("ReportGraphDataPoints"); }
        }
    }
}
