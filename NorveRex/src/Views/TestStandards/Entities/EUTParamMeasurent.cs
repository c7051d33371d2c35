/*
 * Bundles a frequency with a fixed table of seven parameter rows: RMS voltage, RMS current,
 * apparent power, inrush current, power factor, and current and voltage distortion. The
 * constructor builds the rows in that order, each with a display name and an EUTParamType tag. Per
 * EUTParameters, each row starts with phase values of 0.0 and IsVisible false. Callers then fill
 * PhaseA to PhaseC for each row, and the Type tag identifies a row independent of its position.
 */
using System;
using PowerSeries.Core.Mvvm;
using System.Collections.ObjectModel;

namespace NorveRex.Views.TestStandards.Entities
{
    public class EUTParamMeasurent
    {
        #region Private Variables

        private double _frequency;

        /// <summary>
        /// The collection made here is replaced at once by the constructor, so a new object holds
        /// only the constructor's seven rows.
        /// </summary>
        private ObservableCollection<EUTParameters> _EUTParametersCollections = new ObservableCollection<EUTParameters>();

        #endregion Private Variables

        #region Constructor

        public EUTParamMeasurent()
        {
            EUTParametersCollections = new ObservableCollection<EUTParameters>();
        
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Volt RMS (V)", Type = EUTParamType.VoltRMS } });

            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Curr RMS (A)", Type = EUTParamType.CurrRMS } });

            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "App. Power (VA)", Type = EUTParamType.AppPower} });
            
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Inrush Current", Type = EUTParamType.InrushCurr} });
            
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Power Factor", Type = EUTParamType.Powerfactor} });
            
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Current Distortion (%)", Type = EUTParamType.CurrDist} });
            
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Voltage Distortion(%)", Type = EUTParamType.VoltDist} });
        }

        #endregion

        #region Public Accessible Method/property

        /// <summary>
        /// Frequency
        /// </summary>
        public double Frequency
        {
            get
            {
                return _frequency;
            }

            set
            {
                _frequency = value;    
            }
        }

        /// <summary>
        /// The getter makes a new empty collection if the field is null, so after null is assigned,
        /// reads return an empty collection instead of null.
        /// </summary>
        public ObservableCollection<EUTParameters> EUTParametersCollections
        {
            get
            {
                if (_EUTParametersCollections == null)          
                    _EUTParametersCollections = new ObservableCollection<EUTParameters>();                

                return _EUTParametersCollections;
            }
            set
            {
                _EUTParametersCollections = value;    
            }
        }

        #endregion Public Method/Member
    }
}
