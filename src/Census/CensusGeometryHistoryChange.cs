namespace PelvoZa.libSvOpenDistricts.Census
{
    /// <summary>
    /// One change of a census unit from one district to another, kept by CensusGeometryHistory for undo
    /// </summary>
    public class CensusGeometryHistoryChange
    {
        private int _oldDistrictID;
        private int _newDistrictID;
        private int _uogID;

        public int oldDistrictID { get { return _oldDistrictID; } }
        public int newDistrictID { get { return _newDistrictID; } }
        public int uogID { get { return _uogID; } }

        public CensusGeometryHistoryChange(int oldDistrictID, int newDistrictID, int uogID)
        {
            this._oldDistrictID = oldDistrictID;
            this._newDistrictID = newDistrictID;
            this._uogID = uogID;
        }
    }
}
