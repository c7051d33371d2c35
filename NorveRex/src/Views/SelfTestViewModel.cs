/*
 * Holds the self-test state the view binds to: result text, status, background brush, running flag
 * and a log of progress entries. Each setter stores its value and raises a change notification
 * under its property name, even when the value is unchanged. A new instance starts as "IDLE" with
 * status Idle and an empty log.
 */
using NorveRex.PresentationEntities;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using PowerSeries.PresentationEntities;
using System.Collections.ObjectModel;

namespace NorveRex.Views
{
    public class SelfTestViewModel : BaseViewModel
    {
        /// <summary>
        /// Stays null until the controller's status update assigns a brush.
        /// </summary>
        private Brush testStausBackground;
        private bool isRunning;
        private SelfTestStatus testStatus;
        private string progessStatusText;
        private string testResult;

        public SelfTestViewModel()
        {
            TestResult = "IDLE";
            TestStatus = SelfTestStatus.Idle;
            TestProgressMessageLogs = new ObservableCollection<TestProgressItem>();
        }

        public Brush TestStausBackground
        {
            get
            {
                return testStausBackground;
            }
            set
            {
                testStausBackground = value;
                RaisePropertyChanged("TestStausBackground");
            }
        }
        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                isRunning = value;
                RaisePropertyChanged("IsRunning");
            }
        }

        public SelfTestStatus TestStatus
        {
            get
            {
                return testStatus;
            }

            set
            {

                testStatus = value;

                RaisePropertyChanged("TestStatus");
            }
        }

        /// <summary>
        /// Created once in the constructor and never replaced. The controller adds and clears
        /// entries through the UI dispatcher.
        /// </summary>
        public ObservableCollection<TestProgressItem> TestProgressMessageLogs { get; private set; }

        public string ProgessStatusText
        {
            get { return progessStatusText; }
            set
            {
                progessStatusText = value;
                RaisePropertyChanged("ProgessStatusText");
            }
        }


        public string TestResult
        {
            get { return testResult; }
            set
            {
                testResult = value;
                RaisePropertyChanged("TestResult");
            }
        }

        public ICommand AbortCommand { get; set; }

        /// <summary>
        /// Assigned by SelfTestController's constructor to start a test run.
        /// </summary>
        public ICommand RunCommand { get; set; }
    }

}
