/*
 * Maps an export format to the three things a save needs: the save dialog's filter, the default
 * extension and the delegate that writes the file. The caller gets all of them from one call.
 */
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.enumerations;
using PelvoZa.libSvUtilities;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    public static class DistrictPlanFileExport
    {
        /// <summary>
        /// Gives the save dialog's filter and default extension and the writer of the chosen format;
        /// false when the format has no writer
        /// </summary>
        public static bool SetupFileExport(this DistrictPlan districtPlan, enumDistrictPlanFormatType formatType, out string filter, out string defaultExt, out OutputFileGenerator generator)
        {
            // KMZ is written from the plan itself, while DOJ and BILL are written from its census
            // geometry. Any other format sets the strings to empty and the generator to null and
            // returns false, so the result must be checked before the generator is used.
            switch (formatType)
            {
                case enumDistrictPlanFormatType.KMZ:
                    filter = "Complete District Plan (.kmz) | *.kmz";
                    defaultExt = "kmz";
                    generator = districtPlan.ToKMZ;
                    return true;
                case enumDistrictPlanFormatType.DOJ:
                    filter = "Dept. of Justice (.doj) | *.doj";
                    defaultExt = "doj";
                    // censusGeometry is read when the delegate is created, so a later replacement
                    // of censusGeometry is not seen by this generator.
                    generator = districtPlan.censusGeometry.ToDOJ;
                    return true;
                case enumDistrictPlanFormatType.BILL:
                    filter = "Bill Language (.txt) | *.txt";
                    defaultExt = "txt";
                    generator = districtPlan.censusGeometry.ToBill;
                    return true;
                default:
                    filter = "";
                    defaultExt = "";
                    generator = null;
                    return false;
            }
        }
    }
}
