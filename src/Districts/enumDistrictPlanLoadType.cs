/*
 * Enumerates two ways a district plan is loaded: WKT shapes or UOG IDs.
 */
namespace PelvoZa.libSvOpenDistricts.Districts
{
    public enum enumDistrictPlanLoadType { LoadedShapeWKT, LoadedShapeUogIDs }
}
