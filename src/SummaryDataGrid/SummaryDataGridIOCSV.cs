/*
 * Writes the summary grid as CSV into a new MemoryStream: one header line from the column
 * descriptions, then one line per grid row, with float and int cells formatted from the row's
 * valuesList. The writer is flushed but not disposed, so the stream stays open and its position is
 * left at the end of the written data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;

namespace PelvoZa.libSvOpenDistricts.SummaryDataGrid
{
    public static class SummaryDataGridIOCSV
    {
        public static MemoryStream DataGridToCSV(this SummaryDataGridManager summaryDataGrid, string fileName)
        {
            MemoryStream csvMemoryStream = new MemoryStream();
            StreamWriter sw = new StreamWriter(csvMemoryStream);

            // write header
            var header = from descr in summaryDataGrid.summaryDataGridColumnDescriptionList
                         select (descr.header.Contains(",") || descr.header.Contains("\"")) ? "\"" + descr.header.Replace("\"", "\"\"") + "\"" : descr.header;
            var headerList = new List<string>();
            headerList.AddRange(header);
            sw.WriteLine(string.Join(",", headerList));

            // write rows
            foreach (var gridRow in summaryDataGrid.dataGridList)
            {
                List<string> values = new List<string>();
                // i only advances for float and int columns, so valuesList is read by that count
                // and not by column position; other column types write "Error" and consume no
                // value.
                int i = 0;
                foreach (var description in summaryDataGrid.summaryDataGridColumnDescriptionList)
                {
                    if (DataGridColumnDescriptionValueType.floatDataType == description.valueType)
                    {
                        // Floats use the invariant culture so the decimal separator is always a
                        // dot and never clashes with the comma delimiter.
                        values.Add(gridRow.valuesList[i++].floatValue.ToString(CultureInfo.InvariantCulture));
                    }
                    else if (DataGridColumnDescriptionValueType.intDataType == description.valueType)
                    {
                        values.Add(gridRow.valuesList[i++].intValue.ToString());
                    }
                    else
                    {
                        values.Add("Error");
                    }
                }
                string row = String.Join(",", values);
                sw.WriteLine(row);
            }
            sw.Flush();

            return csvMemoryStream;
        }
    }
}
