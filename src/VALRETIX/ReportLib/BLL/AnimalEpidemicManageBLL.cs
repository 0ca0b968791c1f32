/*
 * Wraps the animal and epidemic reads of AnimalEpidemicManageDAL, creating a fresh DAL object on
 * each call and disposing it in a finally block so it is released whether the read succeeds or
 * throws. Exceptions from the DAL are rethrown to the caller rather than swallowed, and the two
 * methods share no state.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using VALRETIX.ReportLib.DAL;

namespace VALRETIX.ReportLib.BLL
{
    /// <summary>
    /// 所使用动植物、疫病管理
    /// </summary>
    public class AnimalEpidemicManageBLL
    {
        public DataTable GetAllAnimal()
        {
            DataTable dt = new DataTable();
            // A new DAL per call; the object is disposed before the table or the exception leaves
            // the method.
            AnimalEpidemicManageDAL ae = new AnimalEpidemicManageDAL();
            try
            {
                 dt = ae.GetAllAnimal();
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
            finally
            {
                ae.Dispose();
            }
            // Returns whatever the DAL returned, null included; the empty DataTable created above
            // is replaced on success and is never returned after a throw.
            return dt;
        }

        public DataTable GetAllEpidemic()
        {
            DataTable dt = new DataTable();
            AnimalEpidemicManageDAL ae = new AnimalEpidemicManageDAL();
            try
            {
                 dt = ae.GetAllEpidemic();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ae.Dispose();
            }
            return dt;

        }
    }
}
