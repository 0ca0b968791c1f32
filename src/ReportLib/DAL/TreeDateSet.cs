/*
 * Loads the reports one user may see, as a flat table for building the report tree. A single query
 * joins report info to that user's unit rows and returns its first result table, and the
 * connection is closed on every path.
 */
using System;
using Commons.DAL;
using System.Data;
namespace ReportLib.DAL
{
    /// <summary>
    /// 用于构造报表树
    /// </summary>
    public class TreeDateSet
    {
        /// <summary>
        /// 获得报表树的数据集
        /// </summary>
        /// <returns></returns>
        public DataTable DataSetForTree(string userName)
        {
            // A report matches when its unit level or its owner ID equals one of the user's unit
            // IDs. Single quotes in the name are doubled so the name stays inside its literal.
            string strCommandText = "select reportinfo.* from reportinfo join reportuser on reportuser.unitid=reportinfo.unitlevel OR REPORTUSER.UNITID=REPORTINFO.OWNERID " +
                "where reportuser.username='" + (userName == null ? null : userName.Replace("'", "''")) + "'";
            DataSet ds=new DataSet();           
            DbProvider provider = DbProvider.CreateInstance();
            try
            {
                provider.CommandText = strCommandText;
                provider.CommandType = CommandType.Text;
                ds = provider.ExecuteDataset();
            }
            catch (Exception exp)
            {
                // The original exception is wrapped, with its full text (including the stack
                // trace) as the message.
                throw new Exception(exp.ToString());
            }
            finally
            {
                provider.CloseConnection();
            }
            return ds.Tables[0];            
        }
    }
}
