/*
 * Defines the per-phase measurement readouts that the waveform view model lists: one AC shape, one
 * DC shape and one combined AC/DC shape. Each quantity is held as a UISetting<double> that carries
 * a display name and a value, so a view can bind the label and the number together. Each
 * constructor creates every setting with its label, so no readout property is null after
 * construction. The measurement classes share only an empty abstract base, so code holding a
 * DeviceMeasurement must test the concrete type to reach any readout.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    /// <summary>
    /// Declares no members of its own; it lets AC, DC and AC/DC measurements sit in one list and in
    /// one selected-item property while inheriting change notification from PropertyChangedBase.
    /// </summary>
    public abstract class DeviceMeasurement : PropertyChangedBase
    {
    }
    /// <summary>
    /// Readouts for an AC channel: rms and THD of voltage and current, current crest factor, power
    /// and power factor.
    /// </summary>
    public class AcDeviceMeasurement : DeviceMeasurement
    {
        /// <summary>
        /// Assigning through the property setters rather than the fields raises one notification
        /// per setting. Each value starts at 0.0 because UISetting does not set Value, and each
        /// setting starts visible and enabled.
        /// </summary>
        public AcDeviceMeasurement()
        {
            VoltageRms = new UISetting<double>() { Name = "V rms" };
            VThd = new UISetting<double>() { Name = "V THD" };
            CurrentRms = new UISetting<double>() { Name = "I rms" };
            CurrentThd = new UISetting<double>() { Name = "I THD" };
            ICf = new UISetting<double>() { Name = "I CF" };
            Power = new UISetting<double>() { Name = "Power" };
            PowerFactor = new UISetting<double>() { Name = "PF" };
        }
        /// <summary>
        /// An auto-property with no change notification, so a binding does not refresh if Phase is
        /// changed after the view has read it.
        /// </summary>
        public Phase Phase { get; set; }
        UISetting<double> voltageRms;

        public UISetting<double> VoltageRms
        {
            get { return voltageRms; }
            // Every setter raises unconditionally, even when the same instance is assigned again;
            // the string must match the property name exactly or bound views will not refresh.
            set { voltageRms = value; RaisePropertyChanged("VoltageRms"); }
        }
        UISetting<double> vThd;

        public UISetting<double> VThd
        {
            get { return vThd; }
            set { vThd = value; RaisePropertyChanged("VThd"); }
        }
        UISetting<double> currentRms;
        public UISetting<double> CurrentRms
        {
            get { return currentRms; }
            set { currentRms = value; RaisePropertyChanged("CurrentRms"); }
        }
        UISetting<double> currentThd;

        public UISetting<double> CurrentThd
        {
            get { return currentThd; }
            set { currentThd = value; RaisePropertyChanged("CurrentThd"); }
        }
        UISetting<double> iCf;

        public UISetting<double> ICf
        {
            get { return iCf; }
            set { iCf = value; RaisePropertyChanged("ICf"); }
        }
        UISetting<double> power;

        public UISetting<double> Power
        {
            get { return power; }
            set { power = value; RaisePropertyChanged("Power"); }
        }
        UISetting<double> powerFactor;

        public UISetting<double> PowerFactor
        {
            get { return powerFactor; }
            set { powerFactor = value; RaisePropertyChanged("PowerFactor"); }
        }

    }
    /// <summary>
    /// Readouts for a DC channel: voltage, current and power only, with the same unnotified Phase
    /// tag as the AC class.
    /// </summary>
    public class DcDeviceMeasurement : DeviceMeasurement
    {
        public Phase Phase { get; set; }
        UISetting<double> voltageDC;

        public UISetting<double> VoltageDC
        {
            get { return voltageDC; }
            set { voltageDC = value; RaisePropertyChanged("VoltageDC"); }
        }
        UISetting<double> dcCurrent;

        public UISetting<double> DcCurrent
        {
            get { return dcCurrent; }
            set { dcCurrent = value; RaisePropertyChanged("DcCurrent"); }
        }
        UISetting<double> power;

        public UISetting<double> Power
        {
            get { return power; }
            set { power = value; RaisePropertyChanged("Power"); }
        }


        /// <summary>
        /// Declared after the properties but otherwise works like the AC constructor: each setting
        /// is created through its setter with a display label and value 0.0.
        /// </summary>
        public DcDeviceMeasurement()
        {
            VoltageDC = new UISetting<double>() { Name = "V dc" };
            DcCurrent = new UISetting<double>() { Name = "I dc" };
            Power = new UISetting<double>() { Name = "Power" };
        }
    }
    /// <summary>
    /// Combines the seven AC readouts with DC voltage and DC current, but has a single Power
    /// setting labelled "Power" and no separate DC power. It does not derive from the AC or DC
    /// class, so each readout is declared again here.
    /// </summary>
    public class AcDcDeviceMeasurement : DeviceMeasurement
    {
        public AcDcDeviceMeasurement()
        {
            VoltageRms = new UISetting<double>() { Name = "V rms" };
            VThd = new UISetting<double>() { Name = "V THD" };
            CurrentRms = new UISetting<double>() { Name = "I rms" };
            CurrentThd = new UISetting<double>() { Name = "I THD" };
            ICf = new UISetting<double>() { Name = "I CF" };
            Power = new UISetting<double>() { Name = "Power" };
            PowerFactor = new UISetting<double>() { Name = "PF" };
            VoltageDC = new UISetting<double>() { Name = "V dc" };
            DcCurrent = new UISetting<double>() { Name = "I dc" };
        }
        public Phase Phase { get; set; }
        UISetting<double> voltageRms;

        public UISetting<double> VoltageRms
        {
            get { return voltageRms; }
            set { voltageRms = value; RaisePropertyChanged("VoltageRms"); }
        }
        UISetting<double> vThd;

        public UISetting<double> VThd
        {
            get { return vThd; }
            set { vThd = value; RaisePropertyChanged("VThd"); }
        }
        UISetting<double> currentRms;
        public UISetting<double> CurrentRms
        {
            get { return currentRms; }
            set { currentRms = value; RaisePropertyChanged("CurrentRms"); }
        }
        UISetting<double> currentThd;

        public UISetting<double> CurrentThd
        {
            get { return currentThd; }
            set { currentThd = value; RaisePropertyChanged("CurrentThd"); }
        }
        UISetting<double> iCf;

        public UISetting<double> ICf
        {
            get { return iCf; }
            set { iCf = value; RaisePropertyChanged("ICf"); }
        }
        UISetting<double> power;

        public UISetting<double> Power
        {
            get { return power; }
            set { power = value; RaisePropertyChanged("Power"); }
        }
        UISetting<double> powerFactor;

        public UISetting<double> PowerFactor
        {
            get { return powerFactor; }
            set { powerFactor = value; RaisePropertyChanged("PowerFactor"); }
        }
        UISetting<double> voltageDC;

        public UISetting<double> VoltageDC
        {
            get { return voltageDC; }
            set { voltageDC = value; RaisePropertyChanged("VoltageDC"); }
        }
        UISetting<double> dcCurrent;

        public UISetting<double> DcCurrent
        {
            get { return dcCurrent; }
            set { dcCurrent = value; RaisePropertyChanged("DcCurrent"); }
        }
    }
}
