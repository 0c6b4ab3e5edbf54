namespace PelvoZa.libSvOpenDistricts.Census
{
    /// <summary>
    /// uogType of a census geometry node, cf. CensusGeometryConstants
    /// </summary>
    public enum enumUOGType
    {
        CENSUSBLOCKS = 0
    }
}
