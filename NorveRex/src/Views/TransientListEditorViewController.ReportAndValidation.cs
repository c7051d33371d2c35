/*
 * Builds a Telerik report of the transient list and shows it in the editor's report viewer. The
 * report class is one of seven, chosen by which phases are checked in viewModel.Phases. TestReport
 * and ShowReport do the same work on the WPF dispatcher thread: they recreate all seven report
 * objects and give ViewModel.TransientListReportSource the current ViewModel.TransientListItems.
 * They wrap that source in a one-item ObjectDataSource, pick a single report, set it to portrait
 * A4, attach the data and push it into view.ReportViewer1 before calling RefreshReport. ShowReport
 * also selects view.tabReport first.
 */
using System;
using System.Linq;
using System.Resources;
using PowerSeries.PresentationEntities;
using Telerik.Windows.Controls;
using PowerSeries.Core;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using System.Windows;
using System.Collections.Generic;
using PowerSeries.Core.Mvvm.Extensions;
using NorveRex.Views.Report;
using Telerik.Reporting.Processing;
using Telerik.Reporting;
using System.Drawing.Printing;

namespace NorveRex.Views
{
    public partial class TransientListEditorViewController
    {
        /// <summary>
        /// Chooses and displays the report without changing the selected tab. Dispatcher.Invoke
        /// runs the lambda on the UI thread and blocks the caller until it finishes, which the WPF
        /// viewer control needs when this runs from another thread.
        /// </summary>
        private void TestReport()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // All seven reports are rebuilt on each call, so no page settings or data source
                // from an earlier call carry over. Only the one chosen below gets a data source;
                // the others stay assigned to their properties with none.
                TransientListReport = new TransientListReport();
                TransientListReportPhaseA = new TransientListReportPhaseA();
                TransientListReportPhaseB = new TransientListReportPhaseB();
                TransientListReportPhaseC = new TransientListReportPhaseC();
                TransientListReportPhaseAC = new TransientListReportPhaseAC();
                TransientListReportPhaseBC = new TransientListReportPhaseBC();
                TransientListReportPhaseAB = new TransientListReportPhaseAB();

                var source = new Telerik.Reporting.ObjectDataSource();
                // The report binds to a one-element list holding
                // ViewModel.TransientListReportSource. Its TransientListCollection is given the
                // editor's items first, so the report is built from the list as it stands at this
                // call.
                ViewModel.TransientListReportSource.TransientListCollection = ViewModel.TransientListItems;
                source.DataSource = new List<TransientListReportSource> { ViewModel.TransientListReportSource };

                // The InstanceReportSource hands an already built report object to the viewer. Its
                // ReportDocument stays unset if no branch below matches.
                var reportSource = new Telerik.Reporting.InstanceReportSource();

                // selectedPhase is a deferred query, so each ToList call re-reads Phases and their
                // IsChecked values. The == true comparison also treats a null IsChecked, if the
                // type allows one, as unchecked.
                var selectedPhase = viewModel.Phases.Where(x => x.IsChecked == true);

                //Check If Only 1 Phase is selected, then no need grouped label for Power
                if (selectedPhase.ToList().Count() == 1)
                {
                    // Exactly one item passes the filter here, so at most one of the three checks
                    // below assigns a report. For example, only Phase.B checked picks
                    // TransientListReportPhaseB.
                    selectedPhase.ToList().ForEach(phase =>
                    {
                        if (phase.Value == PresentationEntities.Phase.A)
                        {
                            // Every variant gets the same portrait A4 page setup before the data
                            // source is attached.
                            TransientListReportPhaseA.PageSettings.Landscape = false;
                            TransientListReportPhaseA.PageSettings.PaperKind = PaperKind.A4;
                            reportSource.ReportDocument = TransientListReportPhaseA;
                            TransientListReportPhaseA.DataSource = source;
                        }
                        if (phase.Value == PresentationEntities.Phase.B)
                        {
                            TransientListReportPhaseB.PageSettings.Landscape = false;
                            TransientListReportPhaseB.PageSettings.PaperKind = PaperKind.A4;
                            reportSource.ReportDocument = TransientListReportPhaseB;
                            TransientListReportPhaseB.DataSource = source;
                        }
                        if (phase.Value == PresentationEntities.Phase.C)
                        {
                            TransientListReportPhaseC.PageSettings.Landscape = false;
                            TransientListReportPhaseC.PageSettings.PaperKind = PaperKind.A4;
                            reportSource.ReportDocument = TransientListReportPhaseC;
                            TransientListReportPhaseC.DataSource = source;
                        }
                    });
                }
                else
                {
                    //CheckIf Multiphase is selected, then useapt report
                    bool isPhaseASelected = false;
                    bool isPhaseBSelected = false;
                    bool isPhaseCSelected = false;

                    // The flags record which distinct phases are checked. With zero checked items
                    // this branch is also taken, every flag stays false and no report is assigned.
                    selectedPhase.ToList().ForEach(phase =>
                    {
                        if (phase.Value == PresentationEntities.Phase.A)
                        {
                            isPhaseASelected = true;
                        }

                        if (phase.Value == PresentationEntities.Phase.B)
                        {
                            isPhaseBSelected = true;
                        }

                        if (phase.Value == PresentationEntities.Phase.C)
                        {
                            isPhaseCSelected = true;
                        }
                    });

                    // The tests run from all three phases down to pairs, so the three-phase case
                    // is caught before any pair test. Example: A and C checked gives A=true,
                    // B=false, C=true; the first two tests fail and the A,C report is chosen. Two
                    // checked items carrying the same phase set only one flag and match no branch.
                    if ((isPhaseASelected) && (isPhaseBSelected) && (isPhaseCSelected))
                    {
                        //ReportProgramFlow A,B,C
                        TransientListReport.PageSettings.Landscape = false;
                        TransientListReport.PageSettings.PaperKind = PaperKind.A4;
                        reportSource.ReportDocument = TransientListReport;
                        TransientListReport.DataSource = source;
                    }
                    else if ((isPhaseASelected) && (isPhaseBSelected))
                    {
                        //ReportProgramFlow A,B
                        TransientListReportPhaseAB.PageSettings.Landscape = false;
                        TransientListReportPhaseAB.PageSettings.PaperKind = PaperKind.A4;
                        reportSource.ReportDocument = TransientListReportPhaseAB;
                        TransientListReportPhaseAB.DataSource = source;
                    }
                    else if ((isPhaseASelected) && (isPhaseCSelected))
                    {

                        //ReportProgramFlow A,C
                        TransientListReportPhaseAC.PageSettings.Landscape = false;
                        TransientListReportPhaseAC.PageSettings.PaperKind = PaperKind.A4;
                        reportSource.ReportDocument = TransientListReportPhaseAC;
                        TransientListReportPhaseAC.DataSource = source;
                    }
                    else if ((isPhaseBSelected) && (isPhaseCSelected))
                    {

                        //ReportProgramFlow B,C
                        TransientListReportPhaseBC.PageSettings.Landscape = false;
                        TransientListReportPhaseBC.PageSettings.PaperKind = PaperKind.A4;
                        reportSource.ReportDocument = TransientListReportPhaseBC;
                        TransientListReportPhaseBC.DataSource = source;
                    }
                }

                // The viewer receives the report source even when no branch chose a document.
                // RefreshReport makes it process and display the newly assigned source.
                view.ReportViewer1.ReportSource = reportSource;
                view.ReportViewer1.RefreshReport();

            });
        }

        /// <summary>
        /// Same selection logic as TestReport, but it first switches to the report tab.
        /// </summary>
        private void ShowReport()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The tab is selected inside the same dispatcher call and before the report is
                // assigned, so the report tab is already showing when the viewer refreshes.
                view.tabReport.IsSelected = true;

                // As in TestReport, all seven reports are recreated here. Only the report picked
                // below receives the data source and page settings.
                TransientListReport = new TransientListReport();
                TransientListReportPhaseA = new TransientListReportPhaseA();
                TransientListReportPhaseB = new TransientListReportPhaseB();
                TransientListReportPhaseC = new TransientListReportPhaseC();
                TransientListReportPhaseAC = new TransientListReportPhaseAC();
                TransientListReportPhaseBC = new TransientListReportPhaseBC();
                TransientListReportPhaseAB = new TransientListReportPhaseAB();

                var source = new Telerik.Reporting.ObjectDataSource();
                ViewModel.TransientListReportSource.TransientListCollection = ViewModel.TransientListItems;
                source.DataSource = new List<TransientListReportSource> { ViewModel.TransientListReportSource };

                var reportSource = new Telerik.Reporting.InstanceReportSource();

                var selectedPhase = viewModel.Phases.Where(x => x.IsChecked == true);

                //Check If Only 1 Phase is selected, then no need grouped label for Power
                if (selectedPhase.ToList().Count() == 1)
                {
                    selectedPhase.ToList().ForEach(phase =>
                    {
                        if (phase.Value == PresentationEntities.Phase.A)
                        {
                            TransientListReportPhaseA.PageSettings.Landscape = false;
                            TransientListReportPhaseA.PageSettings.PaperKind = PaperKind.A4;
                            reportSource.ReportDocument = TransientListReportPhaseA;
                            TransientListReportPhaseA.DataSource = source;
                        }
                        if (phase.Value == PresentationEntities.Phase.B)
                        {
                            TransientListReportPhaseB.PageSettings.Landscape = false;
                            TransientListReportPhaseB.PageSettings.PaperKind = PaperKind.A4;
                            reportSource.ReportDocument = TransientListReportPhaseB;
                            TransientListReportPhaseB.DataSource = source;
                        }
                        if (phase.Value == PresentationEntities.Phase.C)
                        {
                            TransientListReportPhaseC.PageSettings.Landscape = false;
                            TransientListReportPhaseC.PageSettings.PaperKind = PaperKind.A4;
                            reportSource.ReportDocument = TransientListReportPhaseC;
                            TransientListReportPhaseC.DataSource = source;
                        }
                    });
                }
                else
                {
                    //CheckIf Multiphase is selected, then useapt report
                    bool isPhaseASelected = selectedPhase.Any(x => x.Value == PresentationEntities.Phase.A);
                    // Each Any call enumerates the deferred query over Phases again, so the three
                    // flags come from three separate passes. For the same checked items they equal
                    // the flags TestReport sets in its ForEach.
                    bool isPhaseBSelected = selectedPhase.Any(x => x.Value == PresentationEntities.Phase.B);
                    bool isPhaseCSelected = selectedPhase.Any(x => x.Value == PresentationEntities.Phase.C);
                    // The nested else blocks test the pairs in the same order as TestReport's
                    // else-if chain: A,B, then A,C, then B,C, and only after the all-three test
                    // fails.
                    if (isPhaseASelected && isPhaseBSelected && isPhaseCSelected)
                    {
                        //ReportProgramFlow A,B,C
                        TransientListReport.PageSettings.Landscape = false;
                        TransientListReport.PageSettings.PaperKind = PaperKind.A4;
                        reportSource.ReportDocument = TransientListReport;
                        TransientListReport.DataSource = source;
                    }
                    else
                    {
                        if (isPhaseASelected && isPhaseBSelected)
                        {
                            //ReportProgramFlow A,B
                            TransientListReportPhaseAB.PageSettings.Landscape = false;
                            TransientListReportPhaseAB.PageSettings.PaperKind = PaperKind.A4;
                            reportSource.ReportDocument = TransientListReportPhaseAB;
                            TransientListReportPhaseAB.DataSource = source;
                        }
                        else
                        {

                            if (isPhaseASelected && isPhaseCSelected)
                            {

                                //ReportProgramFlow A,C
                                TransientListReportPhaseAC.PageSettings.Landscape = false;
                                TransientListReportPhaseAC.PageSettings.PaperKind = PaperKind.A4;
                                reportSource.ReportDocument = TransientListReportPhaseAC;
                                TransientListReportPhaseAC.DataSource = source;
                            }
                            else
                            {
                                if (isPhaseBSelected && isPhaseCSelected)
                                {

                                    //ReportProgramFlow B,C
                                    TransientListReportPhaseBC.PageSettings.Landscape = false;
                                    TransientListReportPhaseBC.PageSettings.PaperKind = PaperKind.A4;
                                    reportSource.ReportDocument = TransientListReportPhaseBC;
                                    TransientListReportPhaseBC.DataSource = source;
                                }
                            }
                        }
                    }
                }

                // As in TestReport, zero checked phases, or several checked items sharing one
                // phase, arrive here with ReportDocument never set.
                view.ReportViewer1.ReportSource = reportSource;
                view.ReportViewer1.RefreshReport();

            });

        }

        private void TransientEntryValidation()
        {

        }
    }
}
