/*
 * Holds three separate observable collections of HarmonicsData, named A, B and C, each behind a
 * plain get/set property with its own backing field. The class adds no logic of its own: callers
 * create or replace the collections, and consumers read them.
 */
using System.Windows;
using System.Windows.Controls;

using PowerSeries.UiPlugin.Core;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using PowerSeries.Core.Mvvm.Extensions;


namespace NorveRex.Views
{
    public class HarmLmtReportModel
    {
        /// <summary>
        /// All three fields start as null, and nothing here creates them, so readers must allow for
        /// null until a caller assigns each one.
        /// </summary>
        private ObservableCollectionEx<HarmonicsData> _harmonicsdatacollectionA;
        private ObservableCollectionEx<HarmonicsData> _harmonicsdatacollectionB;
        private ObservableCollectionEx<HarmonicsData> _harmonicsdatacollectionC;
        public ObservableCollectionEx<HarmonicsData> HarmonicsDataCollectionA
        {
            get
            {
                return _harmonicsdatacollectionA;
            }
            set
            {
                // This setter raises no property-change notification, so replacing the whole
                // collection is not announced by this class. Only changes made inside a collection
                // can reach observers.
                _harmonicsdatacollectionA = value;
            }
        }

        public ObservableCollectionEx<HarmonicsData> HarmonicsDataCollectionB
        {
            get
            {
                return _harmonicsdatacollectionB;
            }
            set
            {
                // Same behaviour as collection A.
                _harmonicsdatacollectionB = value;
            }
        }
        public ObservableCollectionEx<HarmonicsData> HarmonicsDataCollectionC
        {
            get
            {
                return _harmonicsdatacollectionC;
            }
            set
            {
                // Same behaviour as collection A.
                _harmonicsdatacollectionC = value;
            }
        }
    }
}
