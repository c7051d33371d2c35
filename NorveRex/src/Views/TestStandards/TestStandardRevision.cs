/*
 * Serves as the base for one revision of a test standard. Subclasses supply the revision name,
 * standard, INI folder and file names, and implement LoadTestStandardContent. Protected helpers
 * build the modes of a TestEquipmentCategory and add the category to EquipmentCategories only when
 * its INI file exists and yields data. GetDistortionLimits reads per-harmonic limits from the
 * distortion-limits INI file under IniFolderPath beside the running assembly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using NorveRex.PresentationEntities;
using PowerSeries.Common;
using PowerSeries.Common.Entities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Services.IniFileService;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards
{
    public abstract class TestStandardRevision : PropertyChangedBase, ITestRevision
    {
        private bool isApplicable;

        private bool isEnabled;

        private bool isChecked;

        private ObservableCollectionEx<ITestEquipmentCategory> equipmentCategories;

        /// <summary>
        /// This provider is separate from the one each TestEquipmentCategory holds, so rows loaded
        /// here do not go through the category's own loader.
        /// </summary>
        private IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();

        public TestStandardRevision()
        {
            this.EquipmentCategories = new ObservableCollectionEx<ITestEquipmentCategory>();
        }

        /// <summary>
        /// IsApplicable and IsEnabled are virtual and may be overridden by a revision; IsChecked is
        /// not.
        /// </summary>
        public virtual bool IsApplicable
        {
            get
            {
                return this.isApplicable;
            }
            set
            {
                this.isApplicable = value;
                RaisePropertyChanged("IsApplicable");
            }
        }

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


        public virtual bool IsEnabled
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

        public ObservableCollectionEx<ITestEquipmentCategory> EquipmentCategories
        {
            get
            {
                return this.equipmentCategories;
            }
            set
            {
                this.equipmentCategories = value;
                RaisePropertyChanged("EquipmentCategories");
            }
        }

        public abstract void LoadTestStandardContent();

        public virtual List<double> GetDistortionLimits(int tableNo)
        {

            List<double> returnValue = new List<double>();
            // Builds the path by dropping the file name from the assembly location and appending
            // folder and file, e.g. C:\Tools\App.dll with IniFolderPath Ini and file Limits.ini
            // gives C:\Tools\Ini\Limits.ini.
            string path = Path.Combine(Assembly.GetExecutingAssembly().Location.Split('\\').Reverse().Skip(1).Reverse().Aggregate((a, b) => a + "\\" + b), this.IniFolderPath) + "\\" + this.DistortionLimitsIniFileName;
            var iniFile = new INIFileService();
            iniFile.Load(path, INIFileService.Type.File);

            // Tries TABLE_n first; if it is absent, falls back through TABLE_A6, TABLE_A.4 and
            // TABLE_F for table 1, or TABLE_A7, TABLE_A.5 and TABLE_G for any other number,
            // stopping at the first section found.
            var section = iniFile.GetSection("TABLE_" + tableNo.ToString());
            if (section == null)
            {
                if (tableNo == 1)
                {
                    section = iniFile.GetSection("TABLE_A6");
                }
                else
                    section = iniFile.GetSection("TABLE_A7");

                if (section == null)
                {
                    if (tableNo == 1)
                        section = iniFile.GetSection("TABLE_A.4");
                    else
                        section = iniFile.GetSection("TABLE_A.5");
                }

                if (section == null)
                {
                    if (tableNo == 1)
                        section = iniFile.GetSection("TABLE_F");
                    else
                        section = iniFile.GetSection("TABLE_G");
                }
            }
            if (section != null)
            {
                INIFileService.Key height;
                // Reads keys IHarmLimit_2 to IHarmLimit_40 in order and skips missing ones, so
                // positions shift on gaps: keys 2, 3 and 5 give three values, the third belonging
                // to 5.
                for (int rowNo = 2; rowNo <= 40; rowNo++)
                {
                    height = section.FirstOrDefault(x => x.Name == "IHarmLimit_" + rowNo.ToString());
                    if (height != null)
                    {
                        // Strips quotes and parses with the invariant culture, so values need a
                        // dot decimal point; a non-numeric value makes double.Parse throw.
                        returnValue.Add(double.Parse(height.Value.ToString().Replace("\"", string.Empty), CultureInfo.InvariantCulture));
                    }
                }
            }

            // Empty when no table section is found.
            return returnValue;
        }

        /// <summary>
        /// Adds the category only when the file exists and the provider returns data; the rows are
        /// appended to the category's TestData before the category joins the list.
        /// </summary>
        protected void AddEquipmentCategoryToList(TestEquipmentCategory equipmentCategory, string InifileName)
        {
            if (File.Exists(InifileName))
            {
                List<Mil704Do160AbdBoeing787TestSchema> testData = testDataProvider.GetTestMetadata(InifileName);
                if (testData == null)
                    return;
                testData.ForEach(x => equipmentCategory.TestData.Add(x));
                this.EquipmentCategories.Add(equipmentCategory);
            }
        }

        /// <summary>
        /// Adds entries without checking for existing ones, so calling it twice duplicates them; it
        /// equals AssignACDCVoltageModes plus AssignSinglePhaseMode and AssignThreePhaseMode.
        /// </summary>
        protected void AssignACDCVoltageAndPhaseModes(TestEquipmentCategory equipmentCategory)
        {
            equipmentCategory.ApplicableVoltageModes.Add(VoltageMode.AC);
            equipmentCategory.ApplicableVoltageModes.Add(VoltageMode.ACDC);
            equipmentCategory.ApplicablePhaseModes.Add(PhaseMode.Single);
            equipmentCategory.ApplicablePhaseModes.Add(PhaseMode.ThreeDeltaLL);
            equipmentCategory.ApplicablePhaseModes.Add(PhaseMode.ThreeWyeLN);
        }
        /// <summary>
        /// DC categories get only the single-phase mode.
        /// </summary>
        protected void AssignDCVoltageModes(TestEquipmentCategory equipmentCategory)
        {
            equipmentCategory.ApplicableVoltageModes.Add(VoltageMode.DC);
            equipmentCategory.ApplicablePhaseModes.Add(PhaseMode.Single);
        }

        protected void AssignACDCVoltageModes(TestEquipmentCategory equipmentCategory)
        {
            equipmentCategory.ApplicableVoltageModes.Add(VoltageMode.AC);
            equipmentCategory.ApplicableVoltageModes.Add(VoltageMode.ACDC);
        }

        protected void AssignSinglePhaseMode(TestEquipmentCategory equipmentCategory)
        {
            equipmentCategory.ApplicablePhaseModes.Add(PhaseMode.Single);
        }

        protected void AssignThreePhaseMode(TestEquipmentCategory equipmentCategory)
        {
            equipmentCategory.ApplicablePhaseModes.Add(PhaseMode.ThreeDeltaLL);
            equipmentCategory.ApplicablePhaseModes.Add(PhaseMode.ThreeWyeLN);
        }

        /// <summary>
        /// Unlike AssignThreePhaseMode, this adds ThreeWyeLN only, not ThreeDeltaLL.
        /// </summary>
        protected void AssignOnlyThreePhaseMode(TestEquipmentCategory equipmentCategory)
        {
            equipmentCategory.ApplicablePhaseModes.Add(PhaseMode.ThreeWyeLN);
        }

        public abstract string RevisionName
        {
            get;
            set;
        }

        public abstract ITestStandard TestStandard
        {
            get;
            set;
        }

        /// <summary>
        /// IniFolderPath and DistortionLimitsIniFileName together locate the file
        /// GetDistortionLimits reads.
        /// </summary>
        public abstract string IniFolderPath
        {
            get;
            set;
        }

        public abstract string DistortionLimitsIniFileName
        {
            get;
            set;
        }

        public abstract string WaveformsListFileName
        {
            get;
            set;
        }
    }
}
