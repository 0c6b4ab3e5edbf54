using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.Census
{
    public static class CensusGeometryIODOJ
    {
        /// <summary>
        /// Skips the first node, then writes one UTF-8 line for each census-block node whose
        /// district is assigned. For example, doj00 A with district 3 gives "A,3" followed by a
        /// newline. The returned stream's position is left at its end, so a reader must rewind it
        /// first.
        /// </summary>
        public static MemoryStream ToDOJ(this CensusGeometry censusGeometry, string ignoreFileName)
        {
            MemoryStream fileStream = new MemoryStream();

            bool isRootNodeSkipped = false;

            foreach (CensusGeometryNode item in censusGeometry.censusGeometryNodeList)
            {
                if (isRootNodeSkipped)
                {
                    if (item.uogType == (int)enumUOGType.CENSUSBLOCKS)
                    {
                        if (item.districtID != CensusGeometryConstants.unassignedDistrictID)
                        {
                                string data = item.doj00 + "," + item.districtID + System.Environment.NewLine;
                                Byte[] dataBytes = (new System.Text.UTF8Encoding()).GetBytes(data);

                                fileStream.Write(dataBytes, 0, dataBytes.Length);
                        }
                    }
                }
                else isRootNodeSkipped = true;
            }

            return fileStream;
        }

        /// <summary>
        /// On a malformed line or any caught exception, shows a MessageBox and returns false; no
        /// exception escapes to the caller.
        /// </summary>
        public static bool FromDOJ(this CensusGeometry censusGeometry, StreamReader fileStreamReader, int districtCount)
        {
            bool retVal = false;
            try
            {
                List<DistrictToCensusIDStruct> censusIdDistrictCrossWalk = new List<DistrictToCensusIDStruct>();

                // Get districtID & censusIDs
                while (!fileStreamReader.EndOfStream)
                {
                    int districtID;

                    // get one line & extract the values we want
                    string input = fileStreamReader.ReadLine();

                    // Exactly two comma-separated parts are required. A blank line or "A,3,4"
                    // aborts the read before anything is loaded.
                    string[] parsedInput = input.Split(new char[] { ',' });

                    // trap for malfored DOJ files - must have exactly 2 elements
                    if (2 == parsedInput.Length)
                    {
                        // parse input
                        string censusIDStr = parsedInput[0];
                        // A non-numeric district is not rejected: TryParse leaves districtID at 0,
                        // so "A,x" is stored with district 0.
                        int.TryParse(parsedInput[1], out districtID);

                        // add in
                        censusIdDistrictCrossWalk.Add(new DistrictToCensusIDStruct(districtID, censusIDStr));
                    }
                    else
                    {
                        MessageBox.Show("Error reading the file, can't extract the data from the line [" + input + "]");
                        return retVal;
                    }
                }

                retVal = censusGeometry.BypassLoadWithCensusBlocks(censusIdDistrictCrossWalk, districtCount);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error reading the file" + ex.Message);
            }

            return retVal;
        }
    }
}
