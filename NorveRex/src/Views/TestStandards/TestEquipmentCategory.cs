/*
 * Describes one equipment category of a test standard: its type, the voltage and phase modes it
 * supports, its voltage and frequency ranges, and the test rows read from an associated INI file.
 * GetCategoryDisplayName turns those values into a label, and LoadTestStandardContent fills
 * TestData from AssociateInifile. IsEnabled, IsChecked and TestData notify bindings when set; the
 * other properties do not.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PowerSeries.Common;
using PowerSeries.Common.Entities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards
{
    public class TestEquipmentCategory : PropertyChangedBase, ITestEquipmentCategory
    {
        /// <summary>
        /// New categories start applicable and enabled, with empty lists and fresh ranges, so
        /// display-name building and loading find non-null members.
        /// </summary>
        public TestEquipmentCategory()
        {
            this.IsApplicable = true;
            this.IsEnabled = true;
            this.TestData = new ObservableCollection<Mil704Do160AbdBoeing787TestSchema>();
            this.ApplicableVoltageModes = new List<VoltageMode>();
            this.ApplicablePhaseModes = new List<PhaseMode>();
            this.VoltageRange = new SettingRange();
            this.FrequencyRange = new SettingRange();
        }
        public string CategoryName
        {
            get;
            set;
        }

        public string CategoryType
        {
            get;
            set;
        }
        public string GetCategoryDisplayName()
        {
            // FirstOrDefault yields DC if the list contains it, or default(VoltageMode) otherwise;
            // the comparison below then chooses the label form.
            var voltageMode = ApplicableVoltageModes.FirstOrDefault(x => x == VoltageMode.DC);
            string categoryDisplayNameString = string.Empty;
            string dcAcString = "AC";
            if (voltageMode == VoltageMode.DC)
            {
                dcAcString = "DC";
                // The DC label omits frequency, e.g. CategoryType "A" with VoltageRange.Max 28
                // gives "A 28V DC".
                categoryDisplayNameString = CategoryType + " " + VoltageRange.Max.ToString() + "V " + dcAcString;
            }
            else
                categoryDisplayNameString = CategoryType + " " + VoltageRange.Max.ToString() + "V /" + FrequencyRange.Min.ToString() + "-" + FrequencyRange.Max.ToString() + "Hz " + FrequencyType + " " + dcAcString;

            // Drops a zero lower frequency: "B 115V /0-400Hz Fixed AC" becomes "B 115V /400Hz
            // Fixed AC", while a minimum such as 360 leaves "/360-800Hz" intact.
            categoryDisplayNameString = categoryDisplayNameString.Replace("/0-", "/");
            return categoryDisplayNameString;

        }
        public string FrequencyType
        {
            get;
            set;
        }
        public string AssociateInifile
        {
            get;
            set;
        }

        /// <summary>
        /// A plain auto-property: unlike IsEnabled and IsChecked, it raises no change notice.
        /// </summary>
        public bool IsApplicable
        {
            get;
            set;
        }

        private bool isEnabled;

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set
            {
                this.isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        private bool isChecked;

        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                this.isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        private IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();

        /// <summary>
        /// Appends rows without clearing TestData, so calling it twice adds every row again; a null
        /// result from the provider leaves TestData unchanged.
        /// </summary>
        public void LoadTestStandardContent()
        {
            var testData = testDataProvider.GetTestMetadata(AssociateInifile);
            if (testData == null)
                return;
            testData.ForEach(x => this.TestData.Add(x));
        }

        public List<VoltageMode> ApplicableVoltageModes { get; set; }

        public List<PhaseMode> ApplicablePhaseModes { get; set; }

        public SettingRange FrequencyRange { get; set; }

        public SettingRange VoltageRange { get; set; }

        private ObservableCollection<Mil704Do160AbdBoeing787TestSchema> testData;

        public ObservableCollection<Mil704Do160AbdBoeing787TestSchema> TestData
        {
            get
            {
                return this.testData;
            }
            set
            {
                this.testData = value;
                RaisePropertyChanged("TestData");
            }
        }

    }
}
