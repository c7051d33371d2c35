using PowerSeries.Core.Mvvm;
using System;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// What the operator enters about a test run (who, where, which EUT, the ambient conditions)
    /// and the nominal voltage and frequency the report shows with it. Stored in the test files.
    /// </summary>
    [Serializable]
    public class UserData : PropertyChangedBase
    {
        private string testedBy;
        private string eut;
        private string comment;
        private string temperature;
        private string humidity;
        private string pressure;
        private string testSite;
        private double voltage;
        private double frequency;

        /// <summary>
        /// Gets or sets the name of the operator.
        /// </summary>
        public string TestedBy
        {
            get { return testedBy; }
            set { testedBy = value; RaisePropertyChanged("TestedBy"); }
        }

        /// <summary>
        /// Gets or sets the description of the equipment under test.
        /// </summary>
        public string EUT
        {
            get { return eut; }
            set { eut = value; RaisePropertyChanged("EUT"); }
        }

        /// <summary>
        /// Gets or sets the operator's comment.
        /// </summary>
        public string Comment
        {
            get { return comment; }
            set { comment = value; RaisePropertyChanged("Comment"); }
        }

        /// <summary>
        /// Gets or sets the ambient temperature.
        /// </summary>
        public string Temperature
        {
            get { return temperature; }
            set { temperature = value; RaisePropertyChanged("Temperature"); }
        }

        /// <summary>
        /// Gets or sets the ambient humidity.
        /// </summary>
        public string Humidity
        {
            get { return humidity; }
            set { humidity = value; RaisePropertyChanged("Humidity"); }
        }

        /// <summary>
        /// Gets or sets the ambient pressure.
        /// </summary>
        public string Pressure
        {
            get { return pressure; }
            set { pressure = value; RaisePropertyChanged("Pressure"); }
        }

        /// <summary>
        /// Gets or sets where the test was run.
        /// </summary>
        public string TestSite
        {
            get { return testSite; }
            set { testSite = value; RaisePropertyChanged("TestSite"); }
        }

        /// <summary>
        /// Gets or sets the nominal voltage of the run.
        /// </summary>
        public double Voltage
        {
            get { return voltage; }
            set { voltage = value; RaisePropertyChanged("Voltage"); }
        }

        /// <summary>
        /// Gets or sets the nominal frequency of the run.
        /// </summary>
        public double Frequency
        {
            get { return frequency; }
            set { frequency = value; RaisePropertyChanged("Frequency"); }
        }
    }
}
