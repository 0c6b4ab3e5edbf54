/*
 * Saves and restores one snapshot of a district plan (name, type, district count, save time and
 * condensed district strings) in isolated storage. Save fills a SnapshotFile, serializes it,
 * compresses the bytes and writes them under one fixed directory and file name. Load reverses
 * those steps in the opposite order, then checks the result. A missing file, a failed
 * deserialization or a missing district list throws. Missing name or type is replaced with
 * "undefined".
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using PelvoZa.libSvUtilities;
using PelvoZa.libSvOpenDistricts.StorageIsolated;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    public class SnapshotFile
    {
        private int _districtCount;
        private string _planName;
        private string _planType;
        private DateTime _snapshotTime;
        private List<string> _condensedList;

        public int districtCount { get { return _districtCount; } set { _districtCount = value; } }
        public string planName { get { return _planName; } set { _planName = value; } }
        public string planType { get { return _planType; } set { _planType = value; } }
        public DateTime snapshotTime { get { return _snapshotTime; } set { _snapshotTime = value; } }
        public List<string> condensedList { get { return _condensedList; } set { _condensedList = value; } }
    }

    public static class Snapshot
    {
        public static void Save(string planName, string planType, int districtCount, List<string> condensedList)
        {

            SnapshotFile ssf = new SnapshotFile();

            ssf.districtCount = districtCount;
            ssf.planName = planName;
            ssf.planType = planType;
            // DateTime.Now records local time, not UTC.
            ssf.snapshotTime = DateTime.Now;
            ssf.condensedList = condensedList;
            // serialize the file, then compress it, then save it
            Byte[] objectData = SerializationManager.Serialize(ssf);
            Byte[] compressedData = libSvCommonUtilities.CompressionManager.Compress(objectData);
            // Every save uses the same directory and file name that Load reads, so only one
            // snapshot location exists.
            IsolatedStorageManager.SaveData(compressedData, "SnapShotDirectory", "Snapshot.obj");

        }
        public static SnapshotFile Load()
        {
            // The existence check comes first so a missing snapshot gives a clear message instead
            // of a storage read failure.
            if (!IsolatedStorageManager.FileExists("SnapShotDirectory", "Snapshot.obj"))
            {
                // core error
                throw new Exception("Snapshot load failed, file doesn't exist");
            }
            Byte[] compressedData = IsolatedStorageManager.LoadBinaryData("SnapShotDirectory", "Snapshot.obj");
            // Must mirror Save: decompress first, then deserialize, because Save serialized before
            // it compressed.
            Byte[] objectData = libSvCommonUtilities.CompressionManager.DecompressToByteArray(compressedData);
            SnapshotFile ssf = (SnapshotFile)SerializationManager.Deserialize(typeof(SnapshotFile), objectData);

            if (null == ssf)
            {
                // core error
                throw new Exception("Snapshot load failed, unable to read file from isolated storage");
            }
            // A snapshot with no district list is rejected, because that list is the plan's
            // content. The descriptive fields below are only defaulted.
            if (null == ssf.condensedList)
            {
                // core error
                throw new Exception("Snapshot load failed, no districts with shapes in them");
            }
            if (null == ssf.planName)
            {
                // core error
                ssf.planName = "undefined";
            }
            if (null == ssf.planType)
            {
                // core error
                ssf.planType = "undefined";
            }

            return ssf;

        }
    }
}
