/*
 * The four shape layers a house map inset can draw.
 */
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public enum HouseMapShapeTypes
    {
        counties, expressways, majorHighways, shorelines
    }
}
