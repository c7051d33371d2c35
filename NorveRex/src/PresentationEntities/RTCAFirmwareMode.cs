using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// The settings of an RTCA/DO-160 firmware-mode test as saved to and opened from its file:
    /// the selected standard, category and group, the tests of each group, the phases, the
    /// modulation and interruption values and the user data.
    /// </summary>
    [XmlRootAttribute("RTCAFirmwareModeSettings", Namespace = "", IsNullable = false)]
    public class RTCAFirmwareMode : PropertyChangedBase
    {
        /// <summary>
        /// The collections and ranges start empty, never null.
        /// </summary>
        public RTCAFirmwareMode()
        {
            Frequency = new PowerSourceSettingRange();
            Voltage = new PowerSourceSettingRange();
            NormalCollection = new ObservableCollectionEx<FirmwareType>();
            EmergencyCollection = new ObservableCollectionEx<FirmwareType>();
            AbnormalCollection = new ObservableCollectionEx<FirmwareType>();
            UserDataCollection = new ObservableCollectionEx<UserData>();
            Phases = new ObservableCollectionEx<OptionItem<IEC411PhaseSelection>>();
        }

        /// <summary>
        /// Gets or sets the text of the selected test standard.
        /// </summary>
        public string TestStandard { get; set; }

        /// <summary>
        /// Gets or sets the text of the selected DC category.
        /// </summary>
        public string DCCategory { get; set; }

        /// <summary>
        /// Gets or sets the text of the selected equipment group.
        /// </summary>
        public string EURGroup { get; set; }

        /// <summary>
        /// Gets or sets the test duration as a time span text.
        /// </summary>
        public string TestDuration { get; set; }

        /// <summary>
        /// Gets or sets the frequency setting; its value is 0 for a DC test.
        /// </summary>
        public PowerSourceSettingRange Frequency { get; set; }

        /// <summary>
        /// Gets or sets the voltage setting.
        /// </summary>
        public PowerSourceSettingRange Voltage { get; set; }

        /// <summary>
        /// Gets or sets the selected frequency modulation value.
        /// </summary>
        public string FrequencyModValue { get; set; }

        /// <summary>
        /// Gets or sets the selected voltage modulation value.
        /// </summary>
        public string VoltageModValue { get; set; }

        /// <summary>
        /// Gets or sets the selected power interruption value.
        /// </summary>
        public string PowerInterruptionValue { get; set; }

        /// <summary>
        /// Gets or sets how often the power interruption repeats.
        /// </summary>
        public int PowIntrRepeatValue { get; set; }

        /// <summary>
        /// Gets or sets the tests of the normal group.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> NormalCollection { get; set; }

        /// <summary>
        /// Gets or sets the tests of the emergency group.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> EmergencyCollection { get; set; }

        /// <summary>
        /// Gets or sets the tests of the abnormal group.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> AbnormalCollection { get; set; }

        /// <summary>
        /// Gets or sets the user data; one entry is stored.
        /// </summary>
        public ObservableCollectionEx<UserData> UserDataCollection { get; set; }

        /// <summary>
        /// Gets or sets the phase selection.
        /// </summary>
        public ObservableCollectionEx<OptionItem<IEC411PhaseSelection>> Phases { get; set; }
    }
}
