/*
 * Static helpers over the regional table. getParRegionId reads a region's parent id.
 * GetDowntownsOfRegion uses it to climb to an ancestor with a distinction of at least 1, then
 * lists that region, its children and its grandchildren. Each call opens its own DbProvider and
 * closes the connection in finally.
 */
using System;
using System.Collections.Generic; 
using System.Data;
using Commons.Log;
using System.Web.UI.WebControls;
using Commons.Common;


namespace VALRETIX.ReportLib.Common
{
    public class Utility
    {
        private Utility()
        {
        }

        /// <summary>
        /// 根据地区编号，查询地区下级 Dictionary 
        /// </summary>
        /// <param name="downtownId">地区编号</param>
        /// <returns>返回Dictionary键值对</returns>
        /// 
        public static Dictionary<string,string> GetDowntownsOfRegion(int downtownId)
        {
            Dictionary<string, string> disc = new Dictionary<string, string>();
            Commons.DAL.DbProvider Dbprovider = Commons.DAL.DbProvider.CreateInstance();

            try
            {
                
                Dbprovider.CommandText = string.Format( "select distinction from regional where regionalid={0}",downtownId);
               
                Dbprovider.CommandType = CommandType.Text;

                // A null scalar converts to 0 here, which leads to one climb below.
                int distinct = Convert.ToInt32(Dbprovider.ExecuteScalar());
                int newdowntownId = downtownId;
                // Climbs one parent for each unit below 1: distinction 1 or more stays put, 0
                // climbs once and -1 climbs twice. An exception from getParRegionId is caught
                // below and yields an empty dictionary.
                while (distinct < 1)
                {
                    newdowntownId = Utility.getParRegionId(newdowntownId);
                    distinct++;
                }
                // The three unioned selects return the region, the regions whose parent it is, and
                // the regions one level further down, ordered by distinction. UNION also drops
                // duplicate rows.
                string strsql = string.Format("select regionalid,regionalname,distinction from regional where regionalid={0} union select regionalid,regionalname,distinction from regional where PARREGIOANLID={0} union select regionalid,regionalname,distinction from regional where PARREGIOANLID in (select regionalid from regional where PARREGIOANLID={0} ) order by distinction", newdowntownId);
                // Resets the provider's parameters before a second command runs on the same
                // instance.
                Dbprovider.ClearParameters();
                Dbprovider.CommandText = strsql;
                Dbprovider.CommandType = CommandType.Text;
                IDataReader dr = Dbprovider.ExecuteReader();
                while (dr.Read())
                {
                    // Keys are region ids as text, and a null name becomes an empty string. On any
                    // error the failure is logged and the entries read so far are returned.
                    disc.Add(dr["regionalid"].ToString(),
                        dr["regionalname"] == DBNull.Value ? string.Empty : dr["regionalname"].ToString());
                }
  
            }
            catch (Exception exp)
            {
                Log.WriteError(new LogMsg("Utility.GetDowntownsOfRegion(int) error:" + exp.Message));
            }
            finally
            {
                Dbprovider.CloseConnection();
            }

            return disc;

        }


        /// <summary>
        /// 查询出该地区的上级地区的id
        /// </summary>
        /// <param name="regionId"></param>
        /// <returns></returns>
        public static int getParRegionId(int regionId)
        {
            Commons.DAL.DbProvider dbprovider = Commons.DAL.DbProvider.CreateInstance();

            try
            {
                string sqlstring = string.Format("SELECT parregioanlid FROM Regional WHERE RegionalId = {0}", regionId);
                dbprovider.CommandText = sqlstring;
                dbprovider.CommandType = CommandType.Text;
                object results = dbprovider.ExecuteScalar();
                // A null result throws NullReferenceException and a non-numeric value throws
                // FormatException. Both are rethrown to the caller after the connection is closed.
                return int.Parse(results.ToString());
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                dbprovider.CloseConnection();
            }

        }
    }
}
