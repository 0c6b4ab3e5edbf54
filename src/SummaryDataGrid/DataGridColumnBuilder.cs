/*
 * Describes the summary grid's columns and turns those descriptions into bound DataGrid columns.
 * BuildDataGridColumnDescriptions yields two fixed columns, then one column per criteria of the
 * named dataset. BuildDataGridColumns binds column i to element i of each row's valuesList, so
 * rows must fill valuesList in that same order.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using PelvoZa.libSvOpenDistricts.Criteria;

namespace PelvoZa.libSvOpenDistricts.SummaryDataGrid
{
    /// <summary>
    /// Builds the columns of the summary datagrid from a criteria dataset
    /// </summary>
    public static class DataGridColumnBuilder
    {
        /// <summary>
        /// district id, population deviation, then one column per criteria of the dataset
        /// </summary>
        /// <param name="criteriaDatasetName"></param>
        /// <returns></returns>
        public static List<DataGridColumnDescription> BuildDataGridColumnDescriptions(string criteriaDatasetName)
        {
            List<DataGridColumnDescription> columnDescriptions = new List<DataGridColumnDescription>();
            columnDescriptions.Add(new DataGridColumnDescription("districtID", "District", "District ID",
                DataGridColumnDescriptionValueType.intDataType, null));
            columnDescriptions.Add(new DataGridColumnDescription("populationDeviation", "Deviation", "Population deviation from the district's target population",
                DataGridColumnDescriptionValueType.intDataType, null));

            foreach (CriteriaDatasetDTO criteria in CriteriaDatasetManager.GetCriteriaDataset(criteriaDatasetName))
            {
                // Criteria of type Percent or PercentDifference show float values, and every other
                // type shows ints.
                DataGridColumnDescriptionValueType valueType = DataGridColumnDescriptionValueType.intDataType;
                if (criteria.criteriaType == enumCriteriaType.Percent | criteria.criteriaType == enumCriteriaType.PercentDifference)
                {
                    valueType = DataGridColumnDescriptionValueType.floatDataType;
                }
                // The criteria name fills all three text arguments and the criteria object is
                // passed along, where the two fixed columns pass null.
                columnDescriptions.Add(new DataGridColumnDescription(criteria.criteriaName, criteria.criteriaName, criteria.criteriaName,
                    valueType, criteria));
            }
            return columnDescriptions;
        }

        /// <summary>
        /// replaces the datagrid's columns: one text column per description, bound to the row's value of that column
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="columnDescriptions"></param>
        public static void BuildDataGridColumns(DataGrid dataGrid, List<DataGridColumnDescription> columnDescriptions)
        {
            // Existing columns are dropped first, so calling this again for another dataset
            // doesn't add to the old columns.
            dataGrid.Columns.Clear();
            for (int i = 0; i < columnDescriptions.Count; i++)
            {
                // Any value type other than floatDataType binds intValue.
                string valueName = "intValue";
                if (columnDescriptions[i].valueType == DataGridColumnDescriptionValueType.floatDataType)
                {
                    valueName = "floatValue";
                }

                DataGridTextColumn column = new DataGridTextColumn();
                column.Header = columnDescriptions[i].header;
                // The index is the column's position in the list: for i = 3 on a float column the
                // path is "valuesList[3].floatValue".
                column.Binding = new Binding("valuesList[" + i + "]." + valueName);
                dataGrid.Columns.Add(column);
            }
        }
    }
}
