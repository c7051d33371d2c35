/*
 * Holds one SCPI command string and raises a change notice under the name ScpiCommand each time it
 * is assigned.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class commands : PropertyChangedBase
    {
        private string _scpicommand;
        public string ScpiCommand
        {
            get
            {
                return _scpicommand;
            }
            set
            {
                _scpicommand = value;
                RaisePropertyChanged("ScpiCommand");
            }
        }
    }
}
