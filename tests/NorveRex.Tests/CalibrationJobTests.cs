/*
 * Checks that the source output check report binds only data it is given. Fields used outside its
 * single table, together with the table's binding expressions, must be properties of
 * CalChkOutputReportSource and include the reading collection. The six field references inside the
 * table must be properties of CalibrationReading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorveRex.Views.Calibration;
using NorveRex.Views.Calibration.CalCheckOutput.Report;
using Telerik.Reporting;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// Calibration. The calibration controllers hold their WPF views and can't load under
    /// Mono, so the test follows the job through what it rests on: the source output check
    /// report's data.
    /// </summary>
    public class CalibrationJobTests
    {
        [Fact]
        public void SourceOutputCheckReportBindsOnlyFieldsItsDataSourceHas()
        {
            CalCheckOutputReport report = new CalCheckOutputReport();
            List<ReportItemBase> items = Flatten(report).ToList();
            Table table = items.OfType<Table>().Single();
            // Flatten lists an item before its children, so Skip(1) drops the table itself and
            // keeps only what it contains.
            List<ReportItemBase> tableItems = Flatten(table).Skip(1).ToList();

            // Except removes the table's contents, leaving report-level text items; their values
            // and the table's bindings are what the report source must supply.
            IEnumerable<string> sourceFields = items.Except(tableItems).OfType<TextItemBase>().Select(x => x.Value)
                .Concat(table.Bindings.Select(x => x.Expression)).Where(IsField).Select(FieldName);
            IEnumerable<string> readingFields = tableItems.OfType<TextItemBase>().Select(x => x.Value).Where(IsField).Select(FieldName);

            Assert.Contains("CalibrationReadingReportCollection", sourceFields);
            Assert.All(sourceFields, field => Assert.NotNull(typeof(CalChkOutputReportSource).GetProperty(field)));
            Assert.Equal(6, readingFields.Count());
            Assert.All(readingFields, field => Assert.NotNull(typeof(CalibrationReading).GetProperty(field)));
        }

        private static bool IsField(string value)
        {
            // Only values that begin with "=Fields." count as field references; plain text and
            // other expressions are left out of the check.
            return value != null && value.StartsWith("=Fields.", StringComparison.Ordinal);
        }

        private static string FieldName(string value)
        {
            return value.Substring("=Fields.".Length);
        }

        private static IEnumerable<ReportItemBase> Flatten(ReportItemBase item)
        {
            // Depth-first and pre-order: each item comes before everything nested inside it.
            return new[] { item }.Concat(item.Items.SelectMany(Flatten));
        }
    }
}
