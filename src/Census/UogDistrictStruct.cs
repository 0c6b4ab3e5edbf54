namespace PelvoZa.libSvOpenDistricts.Census
{
    /// <summary>
    /// The districts of the children of a census unit: all in one district (allChildrenDistrictID) or split (-1)
    /// </summary>
    public struct UogDistrictStruct
    {
        public bool hasChildren;
        public bool allChildrenInSameDistrict;
        public int allChildrenDistrictID;
    }
}
