/*
 * Holds the bindable state of the DC ripple test screen: phase, category and average option lists,
 * the running flag, progress text, commands, selected tab and the uploaded waveform points. Most
 * setters raise PropertyChanged with the property's name, while PhaseList and the command
 * properties are plain auto-properties that notify nothing when replaced.
 */
using PowerSeries.Core.Mvvm;
using System.Collections.Generic;
using Telerik.Windows.Controls.ChartView;

namespace NorveRex.Views
{
    public class AirbusAMDDCRippleViewModel : PresentationEntities.BaseViewModel
    {
        #region Constructor
        public AirbusAMDDCRippleViewModel()
        {
            // Phase A starts checked and all three start enabled; the controller's phase-mode
            // handler later changes these flags.
            PhaseList = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<PresentationEntities.OptionItem<PresentationEntities.Phase>>();
            PhaseList.Add(new PresentationEntities.OptionItem<PresentationEntities.Phase>() { Text = "ØA", Value = PresentationEntities.Phase.A, IsEnabled = true, IsChecked = true });
            PhaseList.Add(new PresentationEntities.OptionItem<PresentationEntities.Phase>() { Text = "ØB", Value = PresentationEntities.Phase.B, IsEnabled = true });
            PhaseList.Add(new PresentationEntities.OptionItem<PresentationEntities.Phase>() { Text = "ØC", Value = PresentationEntities.Phase.C, IsEnabled = true });
        }

        #endregion

        private bool isRunning;

        /// <summary>
        /// Set true by StartTest on its worker task and false by both Run and Abort when they
        /// finish.
        /// </summary>
        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                isRunning = value;
                RaisePropertyChanged("IsRunning");
            }
        }

        public PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<NorveRex.PresentationEntities.OptionItem<PresentationEntities.Phase>> PhaseList
        {
            get;
            set;
        }

        
        private PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<NorveRex.PresentationEntities.OptionItem<AirbusAMDCategoryType>> _categoryList;

        public PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<NorveRex.PresentationEntities.OptionItem<AirbusAMDCategoryType>> CategoryList
        {
            get { return _categoryList; }
            set
            {
                _categoryList = value;
                RaisePropertyChanged("CategoryList");
            }
        }

        private PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<NorveRex.PresentationEntities.OptionItem<AirbusAMDCategoryAvgType>> _categoryAvgList;

        /// <summary>
        /// The controller clears and refills this collection when a category is checked, so the
        /// same bound instance stays in place.
        /// </summary>
        public PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<NorveRex.PresentationEntities.OptionItem<AirbusAMDCategoryAvgType>> CategoryAvgList
        {
            get { return _categoryAvgList; }
            set
            {
                _categoryAvgList = value;
                RaisePropertyChanged("CategoryAvgList");
            }
        }

        private string progessStatusText;

        /// <summary>
        /// Set when a run starts; the controller never resets it.
        /// </summary>
        public string ProgessStatusText
        {
            get { return progessStatusText; }
            set
            {
                progessStatusText = value;
                RaisePropertyChanged("ProgessStatusText");
            }
        }


        #region Commands
        public System.Windows.Input.ICommand AbortCommand { get; set; }       

        public System.Windows.Input.ICommand RunCommand { get; set; }

        public System.Windows.Input.ICommand OpenFileCommand { get; set; }

        public System.Windows.Input.ICommand SaveToFileCommand { get; set; }
        #endregion
        private int _selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;
                RaisePropertyChanged("SelectedTabIndex");
            }
        }  

        private List<string> graphParamsCollection;
        /// <summary>
        /// A plain List: adding or clearing points raises no change, only assigning a new list
        /// does. After a run it holds the 1024 dcrip16 point strings.
        /// </summary>
        public List<string> GraphParamsCollection
        {
            get { return graphParamsCollection; }
            set { graphParamsCollection = value; RaisePropertyChanged("GraphParamsCollection"); }
        }
    }
}
