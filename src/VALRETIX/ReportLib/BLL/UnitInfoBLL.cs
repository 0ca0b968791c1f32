/*
 * Business-layer wrapper that returns the unit table produced by UnitInfoDA.Select.
 */
using System;
using System.Data;
using VALRETIX.ReportLib.DAL;

namespace VALRETIX.ReportLib.BLL
{
    public class UnitInfoBLL
    {
        UnitInfoDA unit = new UnitInfoDA();

        public UnitInfoBLL() { }

        public DataTable Select(string notInUnitID)
        {
            DataTable dt = new DataTable();
            try
            {
                dt = unit.Select(notInUnitID);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The shared data-access field is disposed after every call, whether the query
                // returned or threw.
                unit.Dispose();
            }
            return dt;
        }
        //通过SHORTNAME返回ID
        public int SelectID(string shortname)
        {
            return 0;
        }
    }
}
