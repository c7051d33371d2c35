using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// The settings of a MIL-STD-704 firmware-mode test as saved to and opened from its file: the
    /// selected standard, the tests of each group, the phases and the user data.
    /// </summary>
    [XmlRootAttribute("MIL704FirmwareSettings", Namespace = "", IsNullable = false)]
    public class MIL704Firmware : PropertyChangedBase
    {
        /// <summary>
        /// The collections and ranges start empty, never null.
        /// </summary>
        public MIL704Firmware()
        {
            Frequency = new PowerSourceSettingRange();
            Voltage = new PowerSourceSettingRange();
            SteadyStateCollection = new ObservableCollectionEx<FirmwareType>();
            TransientCollection = new ObservableCollectionEx<FirmwareType>();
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
        /// Gets or sets the tests of the steady-state group.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> SteadyStateCollection { get; set; }

        /// <summary>
        /// Gets or sets the tests of the transient group.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> TransientCollection { get; set; }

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
