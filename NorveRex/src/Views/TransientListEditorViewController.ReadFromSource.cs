/*
 * Reloads the transient list editor's rows from the instrument's stored source list, doing all of
 * the work on the WPF UI thread. ReadTransientSourceList first queries the point count. It then
 * queries one comma-separated list per column through communicationService, selecting channels 1,
 * 2 and 3 in turn with inst:nsel for the per-phase voltage, slew and function lists. Each list is
 * split and padded to the point count, and one TransientListItem per point is built and appended
 * to ViewModel.TransientListItems, replacing the rows it held. An unreadable or non-positive point
 * count leaves the existing rows untouched.
 */
using PowerSeries.Communication.Contracts.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace NorveRex.Views;

public partial class TransientListEditorViewController
{
    /// <summary>
    /// The whole body is marshalled through Dispatcher.Invoke, so the caller blocks until every
    /// device query and every row is finished, and the device reads themselves run on the UI
    /// thread.
    /// </summary>
    private void ReadTransientSourceList()
    {
        // Running the read and the rebuild on the dispatcher means ViewModel.TransientListItems is
        // cleared and refilled on the UI thread, in one uninterrupted pass.
        Application.Current.Dispatcher.Invoke(() =>
        {
            #region Read
            // A single result variable is reused for every query, so each success check below
            // looks only at the Read issued immediately before it.
            ReadOperationResult data;
            // Every raw list starts as an empty string. A query that fails leaves its column as
            // "", which splits into one empty entry. Padding repeats that entry, and the row
            // builder turns it into 0.0, "" or 0.
            var pntStr = string.Empty;
            var dwellList = string.Empty;
            var freqList = string.Empty;
            var freqSlewList = string.Empty;
            var voltAList = string.Empty;
            var voltASlewList = string.Empty;
            var funcAList = string.Empty;
            var voltBList = string.Empty;
            var voltBSlewList = string.Empty;
            var funcBList = string.Empty;
            var voltCList = string.Empty;
            var voltCSlewList = string.Empty;
            var funcCList = string.Empty;
            var repeatList = string.Empty;
            var ttltList = string.Empty;

            // This count alone decides how many rows are built. Every other list is stretched or
            // cut to match it.
            data = communicationService.Read("list:dwell:points?");                     //To read source list points
            if (data.IsOperationSuccessful)
            {
                pntStr = data.DeviceValue;
            }

            data = communicationService.Read("list:dwell?");                   //To read frequency dwell list
            if (data.IsOperationSuccessful)
            {
                dwellList = data.DeviceValue;
            }

            data = communicationService.Read("list:freq:points?");                   //To read frequency list points
            data = communicationService.Read("list:freq?");                   //To read frequency list
            if (data.IsOperationSuccessful)
            {
                freqList = data.DeviceValue;
            }

            data = communicationService.Read("list:freq:slew:points?");                   //To read frequency slew list points
            data = communicationService.Read("list:freq:slew?");                   //To read frequency slew list
            if (data.IsOperationSuccessful)
            {
                freqSlewList = data.DeviceValue;
            }

            // inst:nsel 1 selects channel 1 in the same command string as the voltage query. The
            // slew and function queries that follow carry no channel selector, so they act on this
            // selection and must stay between the nsel 1 and nsel 2 reads.
            data = communicationService.Read("inst:nsel 1;:list:volt:points?");                   //To read Voltage A list Points
            data = communicationService.Read("inst:nsel 1;:list:volt?");                   //To read Voltage A list
            if (data.IsOperationSuccessful)
            {
                voltAList = data.DeviceValue;
            }

            data = communicationService.Read("list:volt:slew:points?");                   //To read Voltage A slew list points
            data = communicationService.Read("list:volt:slew?");                   //To read Voltage A slew list
            if (data.IsOperationSuccessful)
            {
                voltASlewList = data.DeviceValue;
            }

            data = communicationService.Read("list:func:points?");                   //To read function A type list points
            data = communicationService.Read("list:func?");                   //To read function A type list
            if (data.IsOperationSuccessful)
            {
                funcAList = data.DeviceValue;
            }

            // Switches the selection to channel 2. From here on, the unqualified slew and function
            // queries return the lists that fill the B columns.
            data = communicationService.Read("inst:nsel 2;:list:volt:points?");                   //To read Voltage B list points
            data = communicationService.Read("inst:nsel 2;:list:volt?");                   //To read Voltage B list
            if (data.IsOperationSuccessful)
            {
                voltBList = data.DeviceValue;
            }

            data = communicationService.Read("list:volt:slew:points?");                   //To read Voltage B slew list points
            data = communicationService.Read("list:volt:slew?");                   //To read Voltage B slew list
            if (data.IsOperationSuccessful)
            {
                voltBSlewList = data.DeviceValue;
            }

            data = communicationService.Read("list:func:points?");                   //To read function B type list points
            data = communicationService.Read("list:func?");                   //To read function B type list
            if (data.IsOperationSuccessful)
            {
                funcBList = data.DeviceValue;
            }

            // Selects channel 3. Every later query in this method, including repeat and ttlt, runs
            // while this selection is in effect.
            data = communicationService.Read("inst:nsel 3;:list:volt:points?");                   //To read Voltage C list points
            data = communicationService.Read("inst:nsel 3;:list:volt?");                   //To read Voltage C list
            if (data.IsOperationSuccessful)
            {
                voltCList = data.DeviceValue;
            }

            data = communicationService.Read("list:volt:slew:points?");                   //To read Voltage C slew list points
            data = communicationService.Read("list:volt:slew?");                   //To read Voltage C slew list
            if (data.IsOperationSuccessful)
            {
                voltCSlewList = data.DeviceValue;
            }

            data = communicationService.Read("list:func:points?");                   //To read function C type list points
            data = communicationService.Read("list:func?");                   //To read function C type list
            if (data.IsOperationSuccessful)
            {
                funcCList = data.DeviceValue;
            }

            data = communicationService.Read("list:rep:points?");                   //To read repeat list points
            data = communicationService.Read("list:rep?");                   //To read repeat list
            if (data.IsOperationSuccessful)
            {
                repeatList = data.DeviceValue;
            }

            data = communicationService.Read("list:ttlt:points?");                   //To read DTC list points
            data = communicationService.Read("list:ttlt?");                   //To read DTC list
            if (data.IsOperationSuccessful)
            {
                ttltList = data.DeviceValue;
            }

            int lstCnt = 0;
            // TryParse leaves lstCnt at 0 for empty or non-numeric text, for example when the
            // first read fails. A count of 0 or below skips the whole rebuild.
            int.TryParse(pntStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out lstCnt);
            if (lstCnt > 0)
            {
                // The existing rows are dropped only after a positive count is known. The loop
                // further down then adds exactly one row per point.
                ViewModel.TransientListItems.Clear();
                //To bind Dwell time          
                List<string> arrdwellList = dwellList.Split(',').ToList();
                // This padding rule is used for every column. Split always yields at least one
                // element, so i - 1 is a valid index, and each missing entry copies the current
                // last one. For example, a count of 4 with dwell "0.1,0.2" becomes 0.1, 0.2, 0.2,
                // 0.2. A list longer than the count is left as is, and its extra entries are never
                // read.
                if (arrdwellList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrdwellList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        // Because i - 1 is always the entry appended on the previous pass, the
                        // last value the device reported fills every remaining slot.
                        arrdwellList.Add(arrdwellList[i - 1]);
                    }

                List<string> arrfreqList = freqList.Split(',').ToList();
                if (arrfreqList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrfreqList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrfreqList.Add(arrfreqList[i - 1]);
                    }

                List<string> arrfreqSlewList = freqSlewList.Split(',').ToList();
                if (arrfreqSlewList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrfreqSlewList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrfreqSlewList.Add(arrfreqSlewList[i - 1]);
                    }

                // The channel A voltage, slew and function lists are padded in the same way. Their
                // raw text comes from the reads made under the channel 1 selection.
                List<string> arrvoltAList = voltAList.Split(',').ToList();
                if (arrvoltAList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrvoltAList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrvoltAList.Add(arrvoltAList[i - 1]);
                    }

                List<string> arrvoltASlewList = voltASlewList.Split(',').ToList();
                if (arrvoltASlewList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrvoltASlewList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrvoltASlewList.Add(arrvoltASlewList[i - 1]);
                    }

                List<string> arrfuncAList = funcAList.Split(',').ToList();
                if (arrfuncAList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrfuncAList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrfuncAList.Add(arrfuncAList[i - 1]);
                    }

                // The channel B lists are padded the same way. A B list that failed to read pads
                // out to all-empty entries, which later default to zero or "".
                List<string> arrvoltBList = voltBList.Split(',').ToList();
                if (arrvoltBList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrvoltBList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrvoltBList.Add(arrvoltBList[i - 1]);
                    }

                List<string> arrvoltBSlewList = voltBSlewList.Split(',').ToList();
                if (arrvoltBSlewList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrvoltBSlewList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrvoltBSlewList.Add(arrvoltBSlewList[i - 1]);
                    }

                List<string> arrfuncBList = funcBList.Split(',').ToList();
                if (arrfuncBList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrfuncBList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrfuncBList.Add(arrfuncBList[i - 1]);
                    }

                List<string> arrvoltCList = voltCList.Split(',').ToList();
                if (arrvoltCList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrvoltCList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrvoltCList.Add(arrvoltCList[i - 1]);
                    }

                List<string> arrvoltCSlewList = voltCSlewList.Split(',').ToList();
                if (arrvoltCSlewList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrvoltCSlewList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrvoltCSlewList.Add(arrvoltCSlewList[i - 1]);
                    }

                List<string> arrfuncCList = funcCList.Split(',').ToList();
                if (arrfuncCList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrfuncCList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrfuncCList.Add(arrfuncCList[i - 1]);
                    }

                // Repeat counts follow the same rule, so a device that reports a single value,
                // such as "5" for three points, gives 5, 5, 5.
                List<string> arrrepeatList = repeatList.Split(',').ToList();
                if (arrrepeatList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrrepeatList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrrepeatList.Add(arrrepeatList[i - 1]);
                    }

                // A single ttlt value likewise covers every point. With three points, "1" marks
                // all three rows for a trigger pulse.
                List<string> arrttltList = ttltList.Split(',').ToList();
                if (arrttltList.Count() < int.Parse(pntStr, CultureInfo.InvariantCulture))
                    for (int i = arrttltList.Count(); i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                    {
                        arrttltList.Add(arrttltList[i - 1]);
                    }

                // This int.Parse cannot throw, because it uses the same integer style and
                // invariant culture that TryParse already accepted above.
                for (int i = 0; i < int.Parse(pntStr, CultureInfo.InvariantCulture); i++)
                {
                    // The loop already runs on the dispatcher thread, so this nested Invoke runs
                    // the delegate inline. It finishes before the next iteration starts, so the
                    // captured loop variable i still holds this row's index when it is read.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        PresentationEntities.TransientListItem.TransientListItem entity = new PresentationEntities.TransientListItem.TransientListItem();
                        // A list point holds a level and its dwell, as a voltage step row writes one.
                        entity.TransientType = PresentationEntities.Enums.TransientType.VoltageStep;
                        if (arrdwellList[i] != string.Empty && arrdwellList[i] != "\"No error\"")
                        {
                            entity.DwellTime = Convert.ToDouble(arrdwellList[i], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            entity.DwellTime = 0.0;
                        }
                        if (arrfreqList[i] != string.Empty && arrfreqList[i] != "\"No error\"")
                        {
                            entity.Frequency = Convert.ToDouble(arrfreqList[i], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            entity.Frequency = 0.0;
                        }
                        // The frequency slew comes from the same list position as the frequency.
                        // Padding keeps the two lists the same length up to the point count.
                        if (arrfreqSlewList[i] != string.Empty && arrfreqSlewList[i] != "\"No error\"")
                        {
                            entity.FrequencySlew = Convert.ToDouble(arrfreqSlewList[i], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            entity.FrequencySlew = 0.0;
                        }
                        // The channel A values map from the lists read after inst:nsel 1. Entry i
                        // of each list is the value for point i.
                        if (arrvoltAList[i] != string.Empty && arrvoltAList[i] != "\"No error\"")
                        {
                            entity.VoltageA = Convert.ToDouble(arrvoltAList[i], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            entity.VoltageA = 0.0;
                        }
                        if (arrvoltASlewList[i] != string.Empty && arrvoltASlewList[i] != "\"No error\"")
                        {
                            entity.VoltageSlewA = Convert.ToDouble(arrvoltASlewList[i], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            entity.VoltageSlewA = 0.0;
                        }
                        // Function entries are kept as the raw device text and are not trimmed, so
                        // a space after a comma stays part of the name. Only the empty and "No
                        // error" cases are replaced, here with "".
                        if (arrfuncAList[i] != string.Empty && arrfuncAList[i] != "\"No error\"")
                        {
                            entity.FunctionA = arrfuncAList[i];
                        }
                        else
                        {
                            entity.FunctionA = "";
                        }

                        // The channel B values map from the lists read after inst:nsel 2, using
                        // the same empty and "No error" defaults.
                        if (arrvoltBList[i] != string.Empty && arrvoltBList[i] != "\"No error\"")
                        {
                            entity.VoltageB = Convert.ToDouble(arrvoltBList[i], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            entity.VoltageB = 0.0;
                        }
                        if (arrvoltBSlewList[i] != string.Empty && arrvoltBSlewList[i] != "\"No error\"")
                        {
                            entity.VoltageSlewB = Convert.ToDouble(arrvoltBSlewList[i], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            entity.VoltageSlewB = 0.0;
                        }
                        if (arrfuncBList[i] != string.Empty && arrfuncBList[i] != "\"No error\"")
                        {
                            entity.FunctionB = arrfuncBList[i];
                        }
                        else
                        {
                            entity.FunctionB = "";
                        }

                        // The channel C values map from the lists read after inst:nsel 3.
                        if (arrvoltCList[i] != string.Empty && arrvoltCList[i] != "\"No error\"")
                        {
                            entity.VoltageC = Convert.ToDouble(arrvoltCList[i], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            entity.VoltageC = 0.0;
                        }

                        if (arrvoltCSlewList[i] != string.Empty && arrvoltCSlewList[i] != "\"No error\"")
                        {
                            entity.VoltageSlewC = Convert.ToDouble(arrvoltCSlewList[i], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            entity.VoltageSlewC = 0.0;
                        }
                        if (arrfuncCList[i] != string.Empty && arrfuncCList[i] != "\"No error\"")
                        {
                            entity.FunctionC = arrfuncCList[i];
                        }
                        else
                        {
                            entity.FunctionC = "";
                        }

                        // Repeat is parsed with Convert.ToInt32, so the entry must be whole-number
                        // text. "3" gives 3, while a decimal form such as "3.0" throws.
                        if (arrrepeatList[i] != string.Empty && arrrepeatList[i] != "\"No error\"")
                        {
                            entity.Repeat = Convert.ToInt32(arrrepeatList[i], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            entity.Repeat = 0;
                        }
                        // A point written with a trigger pulse reads back as 1.
                        entity.IsTriggerPulseApplicable = arrttltList[i].Trim() == "1";

                        // Rows are appended in point order, so row i in the editor matches
                        // position i of every list the device returned.
                        ViewModel.TransientListItems.Add(entity);                                                 
                    });
                }
            }

            #endregion
        });
    }
}
