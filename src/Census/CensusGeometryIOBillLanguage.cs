/*
 * Declares two extension methods on CensusGeometry: ToBill takes a file name and returns a
 * MemoryStream, and FromBillLanguage takes a string and returns a bool.
 */
using System;
using System.IO;

namespace PelvoZa.libSvOpenDistricts.Census
{
    public static class CensusGeometryIOBillLanguage
    {
        public static MemoryStream ToBill(this CensusGeometry censusGeometry, string ignoreFileName)
        {
            throw new Exception("To Bill Language not implemented yet");
        }

        public static bool FromBillLanguage(this CensusGeometry censusGeometry, string districtDOJ)
        {
            throw new Exception("To Bill Language not implemented yet");
        }
    }
}
