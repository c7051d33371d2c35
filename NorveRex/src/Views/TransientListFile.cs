/*
 * Writes a list of transients and its run options to a comma-separated text file and reads them
 * back. Save writes three header lines and then a counts line, followed by one row per item. Each
 * row holds quoted fields placed by TxtIndex, and the counts line records how many rows filled
 * each column. Load skips the header and counts lines and parses each non-blank row. The shared
 * helpers keep one rule in both directions: an absent value is an empty cell, and an empty cell
 * comes back as null or 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NorveRex.PresentationEntities.Enums;
using NorveRex.PresentationEntities.TransientListItem.Txt;
using PowerSeries.Common.Enums;
using TransientListItem = NorveRex.PresentationEntities.TransientListItem.TransientListItem;

namespace NorveRex.Views
{
    /// <summary>
    /// The transient list file (*.trl) in the layout the ABD0100.1.8 switching screen writes: a version line, an
    /// options line (repeat count, 1, phase A/B/C enabled, the two start-phase-angle modes as -1/0), the starting
    /// phase angle, a line of 17 counts, then one line per transient with 17 quoted fields in TxtIndex order, the
    /// 17th being the start phase.
    /// </summary>
    public static class TransientListFile
    {
        /// <summary>
        /// Sizes both the per-row value array and the counts array, so every row has exactly this
        /// many columns; unset ones are empty between commas.
        /// </summary>
        private const int FieldCount = 17;
        /// <summary>
        /// Index of the start-phase column, used as a TxtIndex in Save and as a raw index in Load's
        /// row-length check.
        /// </summary>
        private const int StartPhaseField = 16;

        /// <summary>
        /// Writes the list and its options to the file, replacing what it held.
        /// </summary>
        public static void Save(string fileName, int repeatCount, IList<bool> phases, IList<bool> startPhaseAngleModes, double startingPhaseAngle, IEnumerable<TransientListItem> items)
        {
            // The version line is written empty, and Load never reads it.
            var lines = new List<string> { string.Empty };
            // The phases list needs at least three entries and startPhaseAngleModes at least two,
            // or indexing throws. The second field is always "1" and Load skips it.
            lines.Add(string.Join(",", repeatCount.ToString(CultureInfo.InvariantCulture), "1",
                phases[0] ? "1" : "0", phases[1] ? "1" : "0", phases[2] ? "1" : "0",
                startPhaseAngleModes[0] ? "-1" : "0", startPhaseAngleModes[1] ? "-1" : "0"));
            lines.Add(startingPhaseAngle.ToString(CultureInfo.InvariantCulture));

            // counts[i] is the number of rows whose column i was written. For example, two items
            // with dwell times 5 and 0 give a DwellTimeMs count of 1.
            var counts = new int[FieldCount];
            var itemLines = new List<string>();
            foreach (TransientListItem item in items)
            {
                var values = new string[FieldCount];
                // This slot is assigned, not incremented, so after the loop it holds the last
                // item's numeric TransientType.
                counts[(int)TxtIndex.OperatingMode] = (int)item.TransientType;
                values[(int)TxtIndex.OperatingMode] = Quote(item.TransientType.ToDeviceString());
                // Zero is treated as absent here: it is written as an empty cell and not counted.
                // Load maps the empty cell back to 0, so the value round-trips.
                Put(values, counts, TxtIndex.DwellTimeMs, item.DwellTime != 0 ? item.DwellTime : (double?)null);
                Put(values, counts, TxtIndex.DelayTimeMs, item.DelayTime != 0 ? item.DelayTime : (double?)null);
                // Frequency and the voltages are nullable, so an explicit 0 is written and
                // counted; only null is left empty.
                Put(values, counts, TxtIndex.FrequencyHz, item.Frequency);
                Put(values, counts, TxtIndex.FrequencySlew, item.FrequencySlew != 0 ? item.FrequencySlew : (double?)null);
                Put(values, counts, TxtIndex.VoltageA, item.VoltageA);
                Put(values, counts, TxtIndex.VoltageSlewA, item.VoltageSlewA != 0 ? item.VoltageSlewA : (double?)null);
                Put(values, counts, TxtIndex.VoltageB, item.VoltageB);
                Put(values, counts, TxtIndex.VoltageSlewB, item.VoltageSlewB != 0 ? item.VoltageSlewB : (double?)null);
                Put(values, counts, TxtIndex.VoltageC, item.VoltageC);
                Put(values, counts, TxtIndex.VoltageSlewC, item.VoltageSlewC != 0 ? item.VoltageSlewC : (double?)null);
                // A null function leaves the cell empty. An empty string is written as a quoted
                // empty cell, and Load turns that back into null.
                PutText(values, counts, (int)TxtIndex.FunctionA, item.FunctionA);
                PutText(values, counts, (int)TxtIndex.FunctionB, item.FunctionB);
                PutText(values, counts, (int)TxtIndex.FunctionC, item.FunctionC);
                // Repeat is always written, even when it is 0, but is counted only when it is
                // nonzero.
                values[(int)TxtIndex.Repeat] = Quote(item.Repeat.ToString(CultureInfo.InvariantCulture));
                counts[(int)TxtIndex.Repeat] += item.Repeat != 0 ? 1 : 0;
                values[(int)TxtIndex.IsTriggerPulseApplicable] = Quote(item.IsTriggerPulseApplicable ? "1" : "0");
                counts[(int)TxtIndex.IsTriggerPulseApplicable] += item.IsTriggerPulseApplicable ? 1 : 0;
                Put(values, counts, (TxtIndex)StartPhaseField, item.StartPhase);
                // Text values are not escaped. Load splits rows on every comma, so function texts
                // must not contain commas.
                itemLines.Add(string.Join(",", values.Select(x => x ?? string.Empty)));
            }

            // The counts line comes after the three header lines, and Load skips it.
            lines.Add(string.Join(",", counts.Select(x => x.ToString(CultureInfo.InvariantCulture))));
            lines.AddRange(itemLines);
            // Overwrites any existing file.
            File.WriteAllLines(fileName, lines);
        }

        /// <summary>
        /// Reads a list file written by Save, by the switching screen or by the transient file converter (whose
        /// starting-phase-angle line may be empty and whose rows may stop before the start phase) and returns its
        /// transients; the options come back through the out parameters.
        /// </summary>
        public static List<TransientListItem> Load(string fileName, out int repeatCount, out bool[] phases, out bool[] startPhaseAngleModes, out double startingPhaseAngle)
        {
            string[] lines = File.ReadAllLines(fileName);
            // The file needs at least three lines, and the options line needs at least seven
            // comma-separated fields.
            string[] options = lines[1].Split(',');
            repeatCount = int.Parse(options[0], CultureInfo.InvariantCulture);
            phases = new[] { options[2] == "1", options[3] == "1", options[4] == "1" };
            startPhaseAngleModes = new[] { options[5] == "-1", options[6] == "-1" };
            // An empty starting-angle line gives 0; any other non-numeric text throws
            // FormatException.
            startingPhaseAngle = Number(lines[2].Trim()) ?? 0;

            var items = new List<TransientListItem>();
            // Skip(4) passes over the version, options, angle and counts lines, and blank rows are
            // ignored.
            foreach (string line in lines.Skip(4).Where(x => x.Trim().Length > 0))
            {
                // Each field is trimmed of spaces and then of surrounding quotes. A row shorter
                // than a required column throws IndexOutOfRangeException; only the start-phase
                // column is guarded.
                string[] values = line.Split(',').Select(x => x.Trim().Trim('"')).ToArray();
                var item = new TransientListItem
                {
                    TransientType = (TransientType)Enum.Parse(typeof(TransientType), values[(int)TxtIndex.OperatingMode]),
                    DwellTime = Number(values[(int)TxtIndex.DwellTimeMs]) ?? 0,
                    DelayTime = Number(values[(int)TxtIndex.DelayTimeMs]) ?? 0,
                    Frequency = Number(values[(int)TxtIndex.FrequencyHz]),
                    FrequencySlew = Number(values[(int)TxtIndex.FrequencySlew]) ?? 0,
                    VoltageA = Number(values[(int)TxtIndex.VoltageA]),
                    VoltageSlewA = Number(values[(int)TxtIndex.VoltageSlewA]) ?? 0,
                    VoltageB = Number(values[(int)TxtIndex.VoltageB]),
                    VoltageSlewB = Number(values[(int)TxtIndex.VoltageSlewB]) ?? 0,
                    VoltageC = Number(values[(int)TxtIndex.VoltageC]),
                    VoltageSlewC = Number(values[(int)TxtIndex.VoltageSlewC]) ?? 0,
                    FunctionA = Text(values[(int)TxtIndex.FunctionA]),
                    FunctionB = Text(values[(int)TxtIndex.FunctionB]),
                    FunctionC = Text(values[(int)TxtIndex.FunctionC]),
                    Repeat = (int)(Number(values[(int)TxtIndex.Repeat]) ?? 0),
                    IsTriggerPulseApplicable = values[(int)TxtIndex.IsTriggerPulseApplicable] == "1",
                    StartPhase = values.Length > StartPhaseField ? Number(values[StartPhaseField]) : null
                };
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// A null value leaves the slot null, which is later written as an empty cell, and leaves
        /// the count unchanged. Numbers use the invariant culture, so the decimal separator is
        /// always a point.
        /// </summary>
        private static void Put(string[] values, int[] counts, TxtIndex field, double? value)
        {
            if (value.HasValue)
            {
                values[(int)field] = Quote(value.Value.ToString(CultureInfo.InvariantCulture));
                counts[(int)field]++;
            }
        }

        /// <summary>
        /// Takes a raw int index because its callers pass TxtIndex values already cast.
        /// </summary>
        private static void PutText(string[] values, int[] counts, int field, string value)
        {
            if (value != null)
            {
                values[field] = Quote(value);
                counts[field]++;
            }
        }

        private static string Quote(string value)
        {
            return "\"" + value + "\"";
        }

        /// <summary>
        /// An empty cell gives null. Anything else is parsed with the invariant culture and throws
        /// if it is not a number.
        /// </summary>
        private static double? Number(string value)
        {
            return value.Length == 0 ? (double?)null : double.Parse(value, CultureInfo.InvariantCulture);
        }

        private static string Text(string value)
        {
            return value.Length == 0 ? null : value;
        }
    }
}
