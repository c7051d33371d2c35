/*
 * Describes one equipment category within a test revision, raising change notices for binding. It
 * carries a name, an associated ini file, applicability and selection flags, the test data rows,
 * the applicable voltage and phase modes, and frequency and voltage limits.
 */
using System;
using System.Collections.Generic;
using PowerSeries.Core.Mvvm;
using PowerSeries.Common.Entities;
using PowerSeries.Common.Enums;
using System.Collections.ObjectModel;

namespace PowerSeries.UiPlugin.Core
{
    public interface ITestEquipmentCategory : System.ComponentModel.INotifyPropertyChanged
    {
        String CategoryName { get; set; }

        String AssociateInifile { get; set; }

        bool IsApplicable { get; set; }

        bool IsEnabled { get; set; }

        bool IsChecked { get; set; }

        void LoadTestStandardContent();

        ObservableCollection<Mil704Do160AbdBoeing787TestSchema> TestData { get; set; }

        List<VoltageMode> ApplicableVoltageModes { get; set; }
        List<PhaseMode> ApplicablePhaseModes { get; set; }

        /// <summary>
        /// SettingRange does not check its bounds, so Min may exceed Max.
        /// </summary>
        SettingRange FrequencyRange { get; set; }

        SettingRange VoltageRange { get; set; }
    }
}
