// Stands in for Telerik Reporting: the report, its sections, page settings and report sources.
using System.ComponentModel;
using System.Drawing.Printing;
using Telerik.Reporting.Drawing;

namespace Telerik.Reporting
{
    /// <summary>
    /// A horizontal band of a report.
    /// </summary>
    public abstract class ReportSectionBase : ReportItemBase
    {
        /// <summary>Gets or sets the height.</summary>
        public Unit Height { get; set; }
    }

    /// <summary>
    /// A section printed with the data.
    /// </summary>
    public abstract class ReportSection : ReportSectionBase
    {
        /// <summary>Gets or sets a value indicating whether the section is kept on one page.</summary>
        public bool KeepTogether { get; set; } = true;
    }

    /// <summary>
    /// A section printed on each page.
    /// </summary>
    public abstract class PageSection : ReportSectionBase
    {
        /// <summary>Gets or sets a value indicating whether the section is printed on the last page.</summary>
        public bool PrintOnLastPage { get; set; } = true;
    }

    /// <summary>The top of each page.</summary>
    public class PageHeaderSection : PageSection
    {
    }

    /// <summary>The bottom of each page.</summary>
    public class PageFooterSection : PageSection
    {
    }

    /// <summary>The section printed for each record.</summary>
    public class DetailSection : ReportSection
    {
    }

    /// <summary>The section heading a report group.</summary>
    public class GroupHeaderSection : ReportSection
    {
    }

    /// <summary>The section closing a report group.</summary>
    public class GroupFooterSection : ReportSection
    {
    }

    /// <summary>
    /// The paper a report is laid out on.
    /// </summary>
    public class PageSettings
    {
        /// <summary>Gets or sets a value indicating whether the report runs on without page breaks.</summary>
        public bool ContinuousPaper { get; set; }

        /// <summary>Gets or sets a value indicating whether the page is turned sideways.</summary>
        public bool Landscape { get; set; }

        /// <summary>Gets or sets the margins.</summary>
        public MarginsU Margins { get; set; }

        /// <summary>Gets or sets the paper size.</summary>
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
    }

    /// <summary>
    /// Hands a report the records of an object or a list.
    /// </summary>
    public class ObjectDataSource
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the list of records, the one record, or the record type at design time.</summary>
        public object DataSource { get; set; }
    }

    /// <summary>
    /// A report: its sections, groups, style sheet, page settings and data.
    /// </summary>
    public class Report : ReportItemBase, ISupportInitialize
    {
        /// <summary>Gets or sets the data: an <see cref="ObjectDataSource"/>, a list or one record.</summary>
        public object DataSource { get; set; }

        /// <summary>Gets the groups.</summary>
        public ReportObjectCollection<Group> Groups { get; } = new ReportObjectCollection<Group>();

        /// <summary>Gets the style rules.</summary>
        public ReportObjectCollection<StyleRule> StyleSheet { get; } = new ReportObjectCollection<StyleRule>();

        /// <summary>Gets the page settings.</summary>
        public PageSettings PageSettings { get; } = new PageSettings();

        /// <summary>Gets or sets the width of the report's body.</summary>
        public Unit Width { get; set; }

        /// <summary>
        /// Starts a batch of designer settings. Each setting takes effect at once, so nothing
        /// waits for the batch to end.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        /// <summary>
        /// Ends a batch of designer settings.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// Tells a viewer which report to show.
    /// </summary>
    public abstract class ReportSource
    {
    }

    /// <summary>
    /// Hands a viewer a report object.
    /// </summary>
    public class InstanceReportSource : ReportSource
    {
        /// <summary>Gets or sets the report.</summary>
        public Report ReportDocument { get; set; }
    }
}
