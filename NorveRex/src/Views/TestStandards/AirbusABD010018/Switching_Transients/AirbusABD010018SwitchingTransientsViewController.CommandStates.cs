/*
 * Builds the switching-transients test report and binds it to the view's report viewer. On the UI
 * thread, the print command copies run settings and operator data into the view model's report
 * object. It then captures one chart image for each transient grid row numbered 1 to 5, and turns
 * each permutation's point list into a step outline before handing the object to a Telerik report.
 * The command's CanExecute predicates sit alongside it, with the properties that expose the shared
 * viewModel and view fields.
 */
using System;
using System.Xml.Serialization;
using Unity;
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Communication.Contracts;
using System.Windows;
using System.Linq;
using System.Globalization;
using NorveRex.PresentationEntities.TransientListItem;
using Telerik.Windows.Controls.GridView;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using Telerik.Windows.Controls;
using static PowerSeries.Communication.Contracts.CommunicationConstants;
using System.Windows.Threading;
using PowerSeries.Communication.Contracts.Exceptions;
using NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients.Report;
using Telerik.Reporting;
using PowerSeries.Common.Enums;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    #region ViewController
    public partial class AirbusABD010018SwitchingTransientsViewController
    {

        #region private methods 

        #region Commands Implementation
        /// <summary>
        /// PrintReport Command for the Report Generation.
        /// </summary>
        private void PrintReportCommand()
        {
            // Dispatcher.Invoke runs the whole body synchronously on the UI thread, because it
            // selects tabs and reads chart sizes on view controls; a caller on another thread
            // waits until the report has been built.
            Application.Current.Dispatcher.Invoke(delegate
            {
                view.tabReport.IsSelected = true;
                // A new report instance is created on every print, so page settings and data
                // source never carry over from an earlier run.
                SwitchingTransientReport = new ABDSwitchingTransientReport();
                Telerik.Reporting.ObjectDataSource dataSource = new Telerik.Reporting.ObjectDataSource();
                SwitchingTransientReport.PageSettings.Landscape = false;
                SwitchingTransientReport.PageSettings.PaperKind = PaperKind.A4;

                viewModel.ABD010018SwitchingTransientsReport.ReportName = "Airbus ABD0100.1.8 Switching Transients Test Report";
                // The printed date uses the current culture's short date format, so its text
                // depends on the machine's regional settings.
                viewModel.ABD010018SwitchingTransientsReport.ReportPrintedDate = DateTime.Now.ToShortDateString();
                viewModel.ABD010018SwitchingTransientsReport.Version = "AC Source";
                viewModel.ABD010018SwitchingTransientsReport.SourceInfo = "Power Series";
                viewModel.ABD010018SwitchingTransientsReport.TestResult = viewModel.TestResult;
                // ViewModel returns the same viewModel field, so user data and test settings come
                // from one object.
                viewModel.ABD010018SwitchingTransientsReport.TestSite = ViewModel.UserData.TestSite;
                viewModel.ABD010018SwitchingTransientsReport.TestOperator = ViewModel.UserData.TestedBy;
                viewModel.ABD010018SwitchingTransientsReport.EUTDesc = ViewModel.UserData.EUT;
                viewModel.ABD010018SwitchingTransientsReport.UserComments = ViewModel.UserData.Comment;
                viewModel.ABD010018SwitchingTransientsReport.NominalVoltage = viewModel.NominalVoltage;
                viewModel.ABD010018SwitchingTransientsReport.Temperature = ViewModel.UserData.Temperature;
                viewModel.ABD010018SwitchingTransientsReport.Humidity = ViewModel.UserData.Humidity;
                // The voltage mode is read from the DeviceContext singleton at print time, not
                // from the view model. In DC mode, phase and frequency have no meaning and get the
                // fixed texts "DC" and "N/A".
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                {
                    // The phase comes from the first checked entry in Phases; if none is checked,
                    // the null-conditional leaves SelectedPhase null.
                    viewModel.ABD010018SwitchingTransientsReport.SelectedPhase = (viewModel.Phases.FirstOrDefault(x => x.IsChecked))?.Text.ToString(CultureInfo.InvariantCulture);
                    viewModel.ABD010018SwitchingTransientsReport.NominalFrequency = viewModel.Frequency;
                }
                else
                {
                    viewModel.ABD010018SwitchingTransientsReport.SelectedPhase = "DC";
                    viewModel.ABD010018SwitchingTransientsReport.NominalFrequency = "N/A";
                }
                viewModel.ABD010018SwitchingTransientsReport.Pressure = ViewModel.UserData.Pressure;
                // Both collections are cleared before refilling, so printing twice does not
                // duplicate graphs or point lists in the report.
                viewModel.ABD010018SwitchingTransientsReport.ReportGraphCollection.Clear();
                viewModel.ABD010018SwitchingTransientsReport.ReportGraphDataCollection.Clear();
                ReportSource reportSource;
                // Each grid row picks its chart by RowNumber: row 1 maps to chart1, which is
                // captured as the graph for all permutations, and rows 2 to 5 map to chart2 to
                // chart5. Rows with any other number add no image.
                foreach (var item in viewModel.TransientGridData)
                {
                    int RowNumber = item.RowNumber;

                    if (RowNumber == 1)
                    {
                        int height, width;
                        // The chart's tab is selected before its size is read and its image
                        // captured, and the same order is kept for every row.
                        view.tabPermutation1.IsSelected = true;
                        // The image is 100 units taller than the chart, so a chart 400 high gives
                        // a 500-high image; with a zero width, the width falls back to 1600.
                        height = (Int32)view.chart1.RenderSize.Height + 100;

                        if (view.chart1.RenderSize.Width == 0 || view.chart1.RenderSize.Width == double.NaN)
                            width = 1600;
                        else
                            width = (Int32)view.chart1.RenderSize.Width;
                        
                        // GetWaveFormImage receives the chart control and the computed pixel size;
                        // its result is stored as the graph image.
                        viewModel.ABD010018SwitchingTransientsReport.ReportGraphCollection.Add(new ReportGraph { Title = "Graph for all Permutations", GraphImage = 
                            GetWaveFormImage(view.chart1, width, height) });
                    }

                    else if (RowNumber == 2)
                    {
                        view.tabPermutation2.IsSelected = true;
                        int height, width;
                        // Unlike row 1, this height comes from the chart's Height property rather
                        // than RenderSize.Height.
                        height = (Int32)view.chart2.Height + 100; ;

                        if (view.chart2.RenderSize.Width == 0 || view.chart2.RenderSize.Width == double.NaN)
                            width = 1600;
                        else
                            width = (Int32)view.chart2.RenderSize.Width;

                        viewModel.ABD010018SwitchingTransientsReport.ReportGraphCollection.Add(new ReportGraph
                        {
                            Title = "Permutation2 Graph",
                            GraphImage = GetWaveFormImage(view.chart2, width, height)
                        });
                    }
                    else if (RowNumber == 3)
                    {
                        view.tabPermutation3.IsSelected = true;
                        int height, width;
                        height = (Int32)view.chart3.Height + 100; ;

                        if (view.chart3.RenderSize.Width == 0 || view.chart3.RenderSize.Width == double.NaN)
                            width = 1600;
                        else
                            width = (Int32)view.chart3.RenderSize.Width;

                        viewModel.ABD010018SwitchingTransientsReport.ReportGraphCollection.Add(new ReportGraph
                        {
                            Title = "Permutation3 Graph",
                            GraphImage = GetWaveFormImage(view.chart3, width, height)
                        });
                    }
                    else if (RowNumber == 4)
                    {
                        view.tabPermutation4.IsSelected = true;
                        int height, width;
                        height = (Int32)view.chart4.Height + 100; ;

                        if (view.chart4.RenderSize.Width == 0 || view.chart4.RenderSize.Width == double.NaN)
                            width = 1600;
                        else
                            width = (Int32)view.chart4.RenderSize.Width;

                        viewModel.ABD010018SwitchingTransientsReport.ReportGraphCollection.Add(new ReportGraph
                        {
                            Title = "Permutation4 Graph",
                            GraphImage = GetWaveFormImage(view.chart4, width, height)
                        });
                    }
                    else if (RowNumber == 5)
                    {
                        view.tabPermutation5.IsSelected = true;
                        int height, width;
                        height = (Int32)view.chart5.Height + 100; ;

                        if (view.chart5.RenderSize.Width == 0 || view.chart5.RenderSize.Width == double.NaN)
                            width = 1600;
                        else
                            width = (Int32)view.chart5.RenderSize.Width;

                        viewModel.ABD010018SwitchingTransientsReport.ReportGraphCollection.Add(new ReportGraph
                        {
                            Title = "Permutation5 Graph",
                            GraphImage = GetWaveFormImage(view.chart5, width, height)
                        });
                    }
                }

                // Each permutation graph is reduced to the points where the voltage changes, so
                // the report draws a step outline instead of every sample.
                foreach (PermutationsGraph transientGraphDataList in viewModel.TransientGraphDataCollection)
                {
                    List<TransientGraph> transientGraphPoints = new List<TransientGraph>();
                    // The loop stops at Count - 2 so that index i + 1 is always valid; with fewer
                    // than two points it does not run, and an empty list is added.
                    for (int i = 0; i < transientGraphDataList.ReportGraphDataPoints.Count - 1; i++)
                    {
                        // The first point and the one at Count - 2 are always kept and never
                        // tested for a step. For example, voltages 100, 100, 150, 150, 150 keep
                        // points 0, 1, 2 and 3.
                        if (i == 0 || i == transientGraphDataList.ReportGraphDataPoints.Count - 2)
                        {
                            transientGraphPoints.Add(new TransientGraph()
                            {
                                Voltage = transientGraphDataList.ReportGraphDataPoints[i].Voltage,
                                TransientTime = transientGraphDataList.ReportGraphDataPoints[i].TransientTime
                            });
                        }
                        else if (transientGraphDataList.ReportGraphDataPoints[i].Voltage !=
                            transientGraphDataList.ReportGraphDataPoints[i + 1].Voltage)
                        {
                            transientGraphPoints.Add(new TransientGraph()
                            {
                                Voltage = transientGraphDataList.ReportGraphDataPoints[i].Voltage,
                                TransientTime = transientGraphDataList.ReportGraphDataPoints[i].TransientTime
                            });
                            transientGraphPoints.Add(new TransientGraph()
                            {
                                Voltage = transientGraphDataList.ReportGraphDataPoints[i + 1].Voltage,
                                TransientTime = transientGraphDataList.ReportGraphDataPoints[i + 1].TransientTime
                            });
                        }
                    }
                    // Every reduced list is added with the same name "Graph", in the order of
                    // TransientGraphDataCollection.
                    viewModel.ABD010018SwitchingTransientsReport.ReportGraphDataCollection.Add(new PermutationsGraph()
                    {
                        Name = "Graph",
                        ReportGraphDataPoints = transientGraphPoints
                    });
                }

                // The report object is wrapped in a one-element list, so the Telerik report binds
                // to a single record.
                dataSource.DataSource = new List<ABD010018SwitchingTransientsReport> { viewModel.ABD010018SwitchingTransientsReport };
                SwitchingTransientReport.DataSource = dataSource;
                // InstanceReportSource hands the report instance built in memory to the viewer,
                // and RefreshReport then renders it with the new data.
                reportSource = new InstanceReportSource();
                ((InstanceReportSource)reportSource).ReportDocument = SwitchingTransientReport;
                view.ReportViewer1.ReportSource = reportSource;
                view.ReportViewer1.RefreshReport();
            });
        }

        /// <summary>
        /// These CanExecute predicates always return true, so print, open, save, abort and start
        /// are enabled whatever the test state.
        /// </summary>
        private bool CanExecutePrintReportCommand()
        {
            return true;
        }     
  
        private bool CanExecuteOpenCommand()
        {
            return true;
        }
        private bool CanExecuteSaveCommand()
        {
            return true;
        }
        private bool CanExecuteAbortCommand()
        {
            return true;
        }
        private bool CanExecuteStartCommand()
        {
            return true;
        }

        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// The setter is private, so only this controller can replace the view model; the print
        /// command reads and writes through both this property and the field behind it.
        /// </summary>
        public AirbusABD010018SwitchingTransientsViewModel ViewModel
        {
            get { return viewModel; }
            private set { viewModel = value; }
        }

        /// <summary>
        /// Reports and chart captures are reached through this view, so it must be set before the
        /// print command runs.
        /// </summary>
        public AirbusABD010018SwitchingTransientsView View
        {
            get { return view; }
            private set { view = value; }
        }
        #endregion

        #region ViewController
        public string Name
        {
            // typeof names this class explicitly, so a derived controller would still return this
            // class's name.
            get { return typeof(AirbusABD010018SwitchingTransientsViewController).Name; }
        }
        public string ViewName
        {
            // This fixed display name is separate from the longer report title set in the print
            // command.
            get { return "ABD0100.1.8 Switching Transients"; }
        }
        #endregion
    }
    #endregion
}
