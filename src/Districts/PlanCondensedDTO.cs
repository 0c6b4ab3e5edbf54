using System;
using System.Collections.Generic;

using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    #region Condensed PlanDTO object
    /// <summary>
    /// Temporary Data Transfer Object holding a condensed plan: a list of
    /// dojID strings for each district.
    /// </summary>
    public class PlanCondensedDTO
    {
        private List<string> condensedPlan = new List<string>();
        public PlanCondensedDTO() {}
    }
    #endregion CondensedPlanDTO object
}
