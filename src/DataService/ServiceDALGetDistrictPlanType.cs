/*
 * Declares the completion callback that receives a DistrictPlanTypeSTO result.
 */
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.DataService
{
    public delegate void ServiceDALGetDistrictPlanTypeCompletedEventHandler(DistrictPlanTypeSTO sto);
}
