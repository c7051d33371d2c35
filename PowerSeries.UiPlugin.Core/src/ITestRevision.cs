/*
 * Names one revision of an ITestStandard, with its ini folder, flags and equipment categories;
 * ExportedComponentProvider collects these exports into TestRevisions.
 */
using System;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;

namespace PowerSeries.UiPlugin.Core
{
    public interface ITestRevision : System.ComponentModel.INotifyPropertyChanged
    {
        String RevisionName { get; set; }
        ITestStandard TestStandard { get; set; }
        String IniFolderPath { get; set; }
        bool IsApplicable { get; set; }
        bool IsEnabled { get; set; }
        ObservableCollectionEx<ITestEquipmentCategory> EquipmentCategories { get; set; }

        void LoadTestStandardContent();
    }
}
