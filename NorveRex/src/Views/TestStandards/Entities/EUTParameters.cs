using System;

namespace NorveRex.Views.TestStandards.Entities
{
    /// <summary>
    /// EUT Parameters
    /// </summary>
    public class EUTParameters
    {

        #region Private Variables

        /// <summary>
        /// A parameter row with one value per phase. All values default to 0 and the row starts
        /// hidden.
        /// </summary>
        private EUTParameterType eutParameterItem;

        private double phaseA = 0.0;

        private double phaseB = 0.0;

        private double phaseC = 0.0;

        private bool isVisible = false;

        #endregion

        #region Constructor

        /// <summary>
        /// The type is created up front so that Name and Type can be set without a null check.
        /// </summary>
        public EUTParameters()
        {
            this.eutParameterItem = new EUTParameterType();
        }

        #endregion


        #region Public Accessor

        /// <summary>
        /// EUT Parameter Type
        /// </summary>
        public EUTParameterType EUTParameterType
        {
            get
            {
                return eutParameterItem;
            }
            set
            {
                eutParameterItem = value;
            }
        }

        /// <summary>
        /// Value of Phase A
        /// </summary>
        public double PhaseA
        {
            get { return phaseA; }
            set { phaseA = value; }
        }

        /// <summary>
        /// Value of phase B
        /// </summary>
        public double PhaseB
        {
            get { return phaseB; }
            set { phaseB = value; }
        }

        /// <summary>
        /// Value of phase C
        /// </summary>
        public double PhaseC
        {
            get { return phaseC; }
            set { phaseC = value; }
        }

        /// <summary>
        /// Whether its visibility is true or false
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }

        #endregion
    }

    /// <summary>
    /// EUT Parameter type: Name and Type
    /// </summary>
    public class EUTParameterType : PowerSeries.Core.Mvvm.PropertyChangedBase
    {
        private string name;

        /// <summary>
        /// Get or Set the name of EUT Parameter collection name
        /// </summary>
        public string Name
        {
            // Raises a change notification so that a bound label updates when the row is renamed.
            get { return name; }
            set
            { 
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// EUT Parameter Type:- Volt, Curr, Power, Distortion
        /// </summary>
        public EUTParamType Type { get; set; }
       
    }
}
