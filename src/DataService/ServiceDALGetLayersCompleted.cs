/*
 * Declares the completion callback that passes a LayerSTO to subscribers.
 */
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.DataService
{
    public delegate void ServiceDALGetLayersCompletedEventHandler(LayerSTO sto);
}
