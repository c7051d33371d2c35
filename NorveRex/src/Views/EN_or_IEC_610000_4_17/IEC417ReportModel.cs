/*
 * Holds one report's values entirely as strings: header, environment, and operator text; nominal,
 * high, and low voltage selections with their values; test time; a frequency multiplier; and DC
 * readings. Each property reads and writes its own private field with no parsing, validation, or
 * change notification. Any text assigned comes back unchanged, and anything never assigned is
 * null. The class holds no collections, so all of its data is these scalar strings.
 */
using NorveRex.PresentationEntities;
using NorveRex.Views.EN_or_IEC_610000_4_29;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.Views.EN_or_IEC_610000_4_17
{
    public class IEC417ReportModel
    {
        #region Fields
        /// <summary>
        /// Private stores for the properties below, all starting null. Each one is used by exactly
        /// one property.
        /// </summary>
        private string _reportprinteddate;
        private string _version;
        private string _testresult;
        private string _testtimestarted;
        private string _testtimecompleted;
        private string _selectedtestfile;
        private string _testoperator;
        private string _testdsite;
        private string _nomvolt;
        private string _nomfreq;
        private string _selectedphase;
        private string _temprature;
        private string _humidity;
        private string _pressure;
        private string _comments;
        private string _observation;
        private string _eut;
        private string _nomvoltselectd;
        private string _highvoltselect;
        private string _lowvoltselected;
        private string _lowvoltagevalue;
        private string _highVoltageValue;
        private string _testtime;
        private string _selectedtesttype;
        private string _freqmultiplier;
        private string _vdc;
        private string _idc;
        private string _power;
        #endregion
        #region Dip&Vars common
        /// <summary>
        /// Kept as text, so no date type or format is enforced.
        /// </summary>
        public string ReportPrintedDate
        {
            get
            {
                return _reportprinteddate;
            }
            set
            {
                _reportprinteddate = value;
            }
        }
        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        public string TestResult
        {
            get
            {
                return _testresult;
            }
            set
            {
                _testresult = value;
            }
        }

        public string TestTimeStarted
        {
            get
            {
                return _testtimestarted;
            }
            set
            {
                _testtimestarted = value;
            }
        }


        public string TestTimeCompleted
        {
            get
            {
                return _testtimecompleted;
            }
            set
            {
                _testtimecompleted = value;
            }
        }

        public string SelectedTestFile
        {
            get
            {
                return _selectedtestfile;
            }
            set
            {
                _selectedtestfile = value;
            }
        }
        public string TestOperator
        {
            get
            {
                return _testoperator;
            }
            set
            {
                _testoperator = value;
            }
        }

        public string TestSite
        {
            get
            {
                return _testdsite;
            }
            set
            {
                _testdsite = value;
            }
        }

        /// <summary>
        /// Numeric settings are strings here, so the model cannot compare NominalVolt with the high
        /// and low values or check that it is a number.
        /// </summary>
        public string NominalVolt
        {
            get
            {
                return _nomvolt;
            }
            set
            {
                _nomvolt = value;
            }
        }
        public string NominalFreq
        {
            get
            {
                return _nomfreq;
            }
            set
            {
                _nomfreq = value;
            }
        }

        /// <summary>
        /// One phase value for the whole report, stored as text with no check against a list of
        /// allowed phases.
        /// </summary>
        public string SelectedPhase
        {
            get
            {
                return _selectedphase;
            }
            set
            {
                _selectedphase = value;
            }
        }
        
        public string Temprature
        {
            get
            {
                return _temprature;
            }
            set
            {
                _temprature = value;
            }
        }

        public string Humidity
        {
            get
            {
                return _humidity;
            }
            set
            {
                _humidity = value;
            }
        }

        public string Pressure
        {
            get
            {
                return _pressure;
            }
            set
            {
                _pressure = value;
            }
        }

        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                _comments = value;
            }
        }

        public string Observations
        {
            get
            {
                return _observation;
            }
            set
            {
                _observation = value;
            }
        }

        public string EUT
        {
            get
            {
                return _eut;
            }
            set
            {
                _eut = value;
            }
        }

        /// <summary>
        /// Three selection strings (this one, HightVoltSelected and LowVoltSelected) are stored
        /// separately. Nothing here makes them mutually exclusive, so several may hold selected
        /// text at once.
        /// </summary>
        public string NomVoltSelected
        {
            get
            {
                return _nomvoltselectd;
            }
            set
            {
                _nomvoltselectd = value;
            }
        }

        public string HightVoltSelected
        {
            get
            {
                return _highvoltselect;
            }
            set
            {
                _highvoltselect = value;
            }
        }

        public string LowVoltSelected
        {
            get
            {
                return _lowvoltselected;
            }
            set
            {
                _lowvoltselected = value;
            }
        }

        /// <summary>
        /// The values behind the low and high selections are text. The model neither checks that
        /// low is below high nor clears a value when its selection changes.
        /// </summary>
        public string LowVoltageValue
        {
            get
            {
                return _lowvoltagevalue;
            }
            set
            {
                _lowvoltagevalue = value;
            }
        }

        public string HighVoltageValue
        {
            get
            {
                return _highVoltageValue;
            }
            set
            {
                _highVoltageValue = value;
            }
        }

        /// <summary>
        /// Stored separately from TestTimeStarted and TestTimeCompleted. The model does not derive
        /// it from them or check that they agree.
        /// </summary>
        public string TestTime
        {
            get
            {
                return _testtime;
            }
            set
            {
                _testtime = value;
            }
        }

        public string SelectedTestType
        {
            get
            {
                return _selectedtesttype;
            }
            set
            {
                _selectedtesttype = value;
            }
        }

        /// <summary>
        /// Text, so no arithmetic with NominalFreq happens in this class. Any product of the two is
        /// the caller's to compute.
        /// </summary>
        public string FreqMultiplier
        {
            get
            {
                return _freqmultiplier;
            }
            set
            {
                _freqmultiplier = value;
            }
        }

        /// <summary>
        /// Vdc, Idc and Power are independent strings. The model does not compute Power from Vdc
        /// and Idc, so a caller must supply all three consistently.
        /// </summary>
        public string Vdc
        {
            get
            {
                return _vdc;
            }
            set
            {
                _vdc = value;
            }
        }

        public string Idc
        {
            get
            {
                return _idc;
            }
            set
            {
                _idc = value;
            }
        }

        public string Power
        {
            get
            {
                return _power;
            }
            set
            {
                _power = value;
            }
        }
        #endregion
    }
}
