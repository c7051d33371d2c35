// Stands in for Telerik's WPF report viewer: shows the report it is given as plain text of its items.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Reporting;
using Telerik.Reporting.Processing;

namespace Telerik.ReportViewer.Wpf
{
    /// <summary>
    /// Shows a report as plain text: each item on a line, each table row as cells separated by " | ".
    /// </summary>
    public class ReportViewer : ContentControl
    {
        /// <summary>Identifies <see cref="ReportSource"/>.</summary>
        public static readonly DependencyProperty ReportSourceProperty = DependencyProperty.Register(
            nameof(ReportSource), typeof(ReportSource), typeof(ReportViewer), new PropertyMetadata(null, OnReportSourceChanged));

        private readonly System.Windows.Controls.TextBox page = new System.Windows.Controls.TextBox
        {
            IsReadOnly = true,
            FontFamily = new FontFamily("Consolas"),
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportViewer"/> class.
        /// </summary>
        public ReportViewer()
        {
            Content = page;
        }

        /// <summary>
        /// Gets or sets the report to show; setting it shows the report.
        /// </summary>
        public ReportSource ReportSource
        {
            get { return (ReportSource)GetValue(ReportSourceProperty); }
            set { SetValue(ReportSourceProperty, value); }
        }

        /// <summary>
        /// Processes the report again with its current data and shows it.
        /// </summary>
        public void RefreshReport()
        {
            page.Text = ReportSource == null ? string.Empty : new ReportProcessor().RenderText(ReportSource);
        }

        private static void OnReportSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ReportViewer)d).RefreshReport();
        }
    }
}
