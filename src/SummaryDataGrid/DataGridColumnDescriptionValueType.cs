/*
 * Marks whether a summary grid column holds integer or floating values.
 */
namespace PelvoZa.libSvOpenDistricts.SummaryDataGrid
{
    public enum DataGridColumnDescriptionValueType { intDataType, floatDataType };
}
