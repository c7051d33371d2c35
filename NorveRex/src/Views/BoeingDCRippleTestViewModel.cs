/*
 * Holds the bindable state for the DC ripple test view: running flag, status text, tab index,
 * phase and category option lists, sample strings, and command slots that the controller fills.
 * Every settable property except PhaseList and the commands raises PropertyChanged with its name
 * as a string literal, so renaming a property means updating that string too.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Collections.Generic;
using System.Windows.Input;

namespace NorveRex.Views
{
    public class BoeingDCRippleTestViewModel : BaseViewModel
    {
        #region Data member

        private bool isRunning;

        private PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<NorveRex.PresentationEntities.OptionItem<BoeingCategorySetting>> _categorySettingList;

        private PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<NorveRex.PresentationEntities.OptionItem<BoeingCategory>> _categoryList;

        private string progessStatusText;

        private int _selectedTabIndex;

        /// <summary>
        /// Holds the sine points as invariant-culture strings; the controller clears and refills
        /// this same list in place.
        /// </summary>
        private List<string> graphParamsCollection;

        #endregion Data member

        #region Constructor

        public BoeingDCRippleTestViewModel()
        {
            // Phase A starts checked, while B and C start unchecked; all three start enabled.
            // Later phase-mode handling changes IsEnabled and IsChecked on these items rather than
            // replacing them.
            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>();
            PhaseList.Add(new OptionItem<Phase>
            {
                Text = "ØA",
                Value = Phase.A,
                IsEnabled = true,
                IsChecked = true
            });

            PhaseList.Add(new OptionItem<Phase>
            {
                Text = "ØB",
                Value = Phase.B,
                IsEnabled = true
            });

            PhaseList.Add(new OptionItem<Phase>
            {
                Text = "ØC",
                Value = Phase.C,
                IsEnabled = true
            });

        }

        #endregion Constructor

        #region properties

        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                isRunning = value;
                RaisePropertyChanged("IsRunning");
            }
        }

        /// <summary>
        /// As an auto-property, assigning a new collection here raises no change notification.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> PhaseList
        {
            get;
            set;
        }

        public ObservableCollectionEx<OptionItem<BoeingCategorySetting>> CategorySettingList
        {
            get { return _categorySettingList; }
            set
            {
                _categorySettingList = value;
                RaisePropertyChanged("CategorySettingList");
            }
        }

        public ObservableCollectionEx<OptionItem<BoeingCategory>> CategoryList
        {
            get { return _categoryList; }
            set
            {
                _categoryList = value;
                RaisePropertyChanged("CategoryList");
            }
        }

        public string ProgessStatusText
        {
            get { return progessStatusText; }
            set
            {
                progessStatusText = value;
                RaisePropertyChanged("ProgessStatusText");
            }
        }

        #endregion properties

        #region Commands

        /// <summary>
        /// AbortCommand and RunCommand are assigned by the controller's constructor; nothing in
        /// this class creates a command.
        /// </summary>
        public ICommand AbortCommand { get; set; }

        public ICommand RunCommand { get; set; }

        public ICommand OpenFileCommand { get; set; }

        public ICommand SaveToFileCommand { get; set; }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;
                RaisePropertyChanged("SelectedTabIndex");
            }
        }
        /// <summary>
        /// Replacing the list raises GraphParamsCollection, but Clear and Add on the List itself
        /// raise nothing, so the controller's in-place refills go unannounced to bindings.
        /// </summary>
        public List<string> GraphParamsCollection
        {
            get
            {
                return graphParamsCollection;
            }
            set
            {
                graphParamsCollection = value;
                RaisePropertyChanged("GraphParamsCollection");
            }
        }
        #endregion commands
    }
}
