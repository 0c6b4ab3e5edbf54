namespace PelvoZa.libSvOpenDistricts.enumerations
{
    public enum enumDataGridMode { District, Changed }
    public enum enumDistrictPlanFormatType { KMZ, BILL, DOJ, ZIP }
    // Both are used for point to point decisions in the code.   One for Reading and One for Writing which is different.
    public enum enumFileOpenFileSource { CLOUD, LOCAL, ISOLATED }
    public enum enumFileSaveFileSource { LOCAL=1, ISOLATED }

}
