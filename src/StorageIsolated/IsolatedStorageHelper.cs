using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.DataService;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvUtilities;
using PelvoZa.libSvCommonUtilities;

namespace PelvoZa.libSvOpenDistricts.StorageIsolated
{
    public static class IsolatedStorageHelper
    {
        /// <summary>
        /// Used to get the date the file was created... we use this to determine if the file needs updated in storage.
        /// </summary>
        /// <returns></returns>
        internal static DateTime GetCensusGeometryFileDate()
        {
            return IsolatedStorageManager.GetFileCreationTime("StartupDataFiles", "CensusGeometry.obj");
        }

        /// <summary>
        /// Save the CensusGeometryList using Isolated Storage
        /// </summary>
        /// <param name="saveList"></param>
        /// <returns></returns>
        internal static Boolean SaveCensusGeometry(List<CensusGeometryNode> saveList)
        {
            if (saveList.Count <= 0)
            {
                return false;
            }
            byte[] storageByteArray = ConvertCensusGeometryListForStorage(saveList);
            byte[] compressedByteArray = CompressionManager.Compress(storageByteArray);
            return IsolatedStorageManager.SaveData(compressedByteArray, "StartupDataFiles", "CensusGeometry.obj");
        }

        /// <summary>
        /// Load the CensusGeometryList using Isolated Storage
        /// </summary>
        /// <returns></returns>
        internal static List<CensusGeometryNode> LoadCensusGeometry()
        {
            byte[] compressedByteArray = IsolatedStorageManager.LoadBinaryData("StartupDataFiles", "CensusGeometry.obj");
            byte[] uncompressedByteArray = CompressionManager.DecompressToByteArray(compressedByteArray);
            return ConvertCensusGeometryListFromStorage(uncompressedByteArray);
        }

        /// <summary>
        /// Convert the CensusGeometryList for saving into a univeral packing built on node packing
        /// </summary>
        /// <param name="saveList"></param>
        /// <returns></returns>
        private static byte[] ConvertCensusGeometryListForStorage(IEnumerable<CensusGeometryNode> saveList)
        {
            byte[] resultArray = new byte[saveList.Count()*CensusGeometryNode.CensusGeometryStorageNodeSize];

            int currentIndex = 0;
            foreach (CensusGeometryNode node in saveList)
            {
                CensusGeometryNode.GetBytes(node, resultArray, currentIndex);
                currentIndex += CensusGeometryNode.CensusGeometryStorageNodeSize;
            }

            return resultArray;
        }

        /// <summary>
        /// Convert the packed node bytes back into a CensusGeometryList.
        /// </summary>
        /// <param name="sourceByteArray"></param>
        /// <returns></returns>
        private static List<CensusGeometryNode> ConvertCensusGeometryListFromStorage(byte[] sourceByteArray)
        {
            var resultList = new List<CensusGeometryNode>();
            for (int i = 0; i < sourceByteArray.Length; i += CensusGeometryNode.CensusGeometryStorageNodeSize)
            {
                if (i + CensusGeometryNode.CensusGeometryStorageNodeSize <= sourceByteArray.Length)
                {
                    resultList.Add(CensusGeometryNode.GetCensusGeometryNode(sourceByteArray, i));
                }
            }
            return resultList;
        }

        internal static void DeleteCensusGeometry()
        {
            IsolatedStorageManager.Deletefile("StartupDataFiles", "CensusGeometry.obj");
        }

        /// <summary>
        /// Used to get the date the file was created... we use this to determine if the file needs updated in storage.
        /// </summary>
        /// <returns></returns>
        internal static DateTime GetDistrictPlanTypesFileDate()
        {
            return IsolatedStorageManager.GetFileCreationTime("StartupDataFiles", "DistrictPlanTypes.obj");
        }

        /// <summary>
        /// Save the DistrictPlanTypes list using Isolated Storage
        /// </summary>
        /// <param name="saveList"></param>
        /// <returns></returns>
        internal static Boolean SaveDistrictPlanTypes(ObservableCollection<DistrictPlanTypeDTO> saveList)
        {
            byte[] storageByteArray = SerializationManager.Serialize(saveList);
            byte[] compressedByteArray = CompressionManager.Compress(storageByteArray);
            return IsolatedStorageManager.SaveData(compressedByteArray, "StartupDataFiles", "DistrictPlanTypes.obj");
        }

        /// <summary>
        /// Load the DistrictPlanTypes list using Isolated Storage
        /// </summary>
        /// <returns></returns>
        internal static ObservableCollection<DistrictPlanTypeDTO> LoadDistrictPlanTypes()
        {
            byte[] compressedByteArray = IsolatedStorageManager.LoadBinaryData("StartupDataFiles", "DistrictPlanTypes.obj");
            byte[] uncompressedByteArray = CompressionManager.DecompressToByteArray(compressedByteArray);
            return (ObservableCollection<DistrictPlanTypeDTO>) SerializationManager.Deserialize(typeof(ObservableCollection<DistrictPlanTypeDTO>), uncompressedByteArray);
        }

        internal static void DeleteDistrictPlanTypes()
        {
            IsolatedStorageManager.Deletefile("StartupDataFiles", "DistrictPlanTypes.obj");
        }
    }
}
