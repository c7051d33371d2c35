// Stands in for Telerik Reporting: processes a report into plain text, one line per item or table row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Telerik.Reporting.Processing
{
    /// <summary>
    /// Processes a report against its data and writes what each item shows as plain text:
    /// sections in page order, items top to bottom, tables as lines of cells separated by " | ".
    /// Expressions may join, with "+", quoted text, Fields.Member.Member, RowNumber() and Now();
    /// text may also embed {Fields.Member}.
    /// </summary>
    public class ReportProcessor
    {
        private readonly StringBuilder text = new StringBuilder();
        private int rowNumber;

        /// <summary>
        /// Writes the report of the source as plain text.
        /// </summary>
        public string RenderText(ReportSource reportSource)
        {
            // Only an InstanceReportSource gives output; any other report source gives an empty
            // string here, whereas Telerik loads the report that type and URI sources name.
            Report report = (reportSource as InstanceReportSource)?.ReportDocument;
            if (report == null)
            {
                return string.Empty;
            }

            text.Clear();
            rowNumber = 0;
            List<ReportSectionBase> sections = report.Items.OfType<ReportSectionBase>().ToList();
            // Every section, the page header included, is written once per data record, so headers
            // and footers repeat for each record rather than once per page or group as Telerik
            // lays them out.
            foreach (object record in Records(report.DataSource))
            {
                rowNumber++;
                foreach (ReportSectionBase section in sections.OrderBy(Order))
                {
                    WriteItems(section.Items, record);
                }
            }

            return text.ToString();
        }

        private static int Order(ReportSectionBase section)
        {
            return section is PageHeaderSection ? 0 : section is GroupHeaderSection ? 1 : section is DetailSection ? 2 : section is GroupFooterSection ? 3 : 4;
        }

        private static IEnumerable<object> Records(object dataSource)
        {
            object data = dataSource is ObjectDataSource objectDataSource ? objectDataSource.DataSource : dataSource;
            if (data is IEnumerable list && !(data is string))
            {
                return list.Cast<object>();
            }

            return new[] { data is Type ? null : data };
        }

        private void WriteItems(IEnumerable<ReportItemBase> items, object record)
        {
            IEnumerable<ReportItemBase> ordered = items.OrderBy(i => (i as ReportItem)?.Location.Y.ToInches() ?? 0).ThenBy(i => (i as ReportItem)?.Location.X.ToInches() ?? 0);
            foreach (ReportItemBase item in ordered)
            {
                if (item is Table table)
                {
                    WriteTable(table, record);
                }
                else if (item is TextItemBase || item is PictureBox)
                {
                    string shown = Show(item, record);
                    if (!string.IsNullOrWhiteSpace(shown))
                    {
                        text.AppendLine(shown);
                    }
                }
                else
                {
                    WriteItems(item.Items, record);
                }
            }
        }

        private void WriteTable(Table table, object record)
        {
            List<string> header = new List<string>();
            AddHeaders(table.ColumnGroups, header, record);
            if (header.Any(h => h.Length > 0))
            {
                text.AppendLine(string.Join(" | ", header));
            }

            Binding dataBinding = table.Bindings.FirstOrDefault(b => b.Path == "DataSource");
            object data = dataBinding != null ? Evaluate(dataBinding.Expression, record) : table.DataSource;
            IEnumerable<object> rows = data == null ? new[] { record } : Records(data);
            int savedRowNumber = rowNumber;
            rowNumber = 0;
            foreach (object row in rows)
            {
                rowNumber++;
                for (int r = 0; r < table.Body.Rows.Count; r++)
                {
                    IEnumerable<string> cells = Enumerable.Range(0, table.Body.Columns.Count).Select(c => Show(table.Body.GetCellContent(r, c), row));
                    text.AppendLine(string.Join(" | ", cells));
                }
            }

            rowNumber = savedRowNumber;
        }

        private void AddHeaders(IEnumerable<TableGroup> groups, List<string> header, object record)
        {
            foreach (TableGroup group in groups)
            {
                if (group.ChildGroups.Count == 0)
                {
                    header.Add(Show(group.ReportItem, record));
                }
                else
                {
                    AddHeaders(group.ChildGroups, header, record);
                }
            }
        }

        private string Show(ReportItemBase item, object record)
        {
            object value = item is TextItemBase textItem ? textItem.Value : item is PictureBox picture ? picture.Value : null;
            Binding valueBinding = item?.Bindings.FirstOrDefault(b => b.Path == "Value");
            if (valueBinding != null)
            {
                value = valueBinding.Expression;
            }

            if (value is string expression)
            {
                value = expression.StartsWith("=", StringComparison.Ordinal) ? Evaluate(expression, record) : Embed(expression, record);
            }

            if (item is PictureBox && value != null && !(value is string))
            {
                return "[picture " + item.Name + "]";
            }

            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        private string Embed(string value, object record)
        {
            StringBuilder result = new StringBuilder();
            int position = 0;
            while (position < value.Length)
            {
                int open = value.IndexOf('{', position);
                int close = open < 0 ? -1 : value.IndexOf('}', open);
                if (close < 0)
                {
                    result.Append(value, position, value.Length - position);
                    break;
                }

                result.Append(value, position, open - position);
                result.Append(Convert.ToString(Term(value.Substring(open + 1, close - open - 1).Trim(), record), CultureInfo.CurrentCulture));
                position = close + 1;
            }

            return result.ToString();
        }

        private object Evaluate(string expression, object record)
        {
            if (string.IsNullOrEmpty(expression))
            {
                return null;
            }

            List<string> terms = new List<string>();
            StringBuilder term = new StringBuilder();
            bool quoted = false;
            foreach (char c in expression.TrimStart('=').Trim())
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }

                if (c == '+' && !quoted)
                {
                    terms.Add(term.ToString().Trim());
                    term.Clear();
                }
                else
                {
                    term.Append(c);
                }
            }

            terms.Add(term.ToString().Trim());
            if (terms.Count == 1)
            {
                return Term(terms[0], record);
            }

            // With more than one term the results are always joined as text, so "=1 + 2" gives
            // "12" here, where Telerik would add the two numbers.
            return string.Concat(terms.Select(t => Convert.ToString(Term(t, record), CultureInfo.CurrentCulture)));
        }

        private object Term(string term, object record)
        {
            if (term.Length >= 2 && term[0] == '"' && term[term.Length - 1] == '"')
            {
                return term.Substring(1, term.Length - 2);
            }

            if (term == "RowNumber()")
            {
                return rowNumber;
            }

            if (term == "Now()")
            {
                return DateTime.Now;
            }

            if (term.StartsWith("Fields.", StringComparison.Ordinal))
            {
                object value = record;
                foreach (string member in term.Substring("Fields.".Length).Split('.'))
                {
                    value = value?.GetType().GetProperty(member)?.GetValue(value, null);
                }

                return value;
            }

            return term;
        }
    }
}
