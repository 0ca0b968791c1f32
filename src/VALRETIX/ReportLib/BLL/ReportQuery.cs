/*
 * Business-layer queries over reports built on ReportQueryDA, where each method uses a fresh DA
 * that is disposed in finally. The two Query overloads walk an IDataReader row by row into
 * ReportLineItem or ReportInfoView objects, replace DBNull columns with fixed defaults, and log
 * errors instead of rethrowing, so a failure yields the rows read so far. The remaining methods
 * return DataSets or an int for per-unit report lists, sums, unreported units and animal or
 * vaccine lookups; they rethrow errors, except GetReportByUnit and getUnitListByTitle, which
 * return null. QueryType must be set before the ReportLineItem overload is called, because that
 * overload copies it onto the DA.
 */
using System;
using System.Data;
using Commons.Log;
using VALRETIX.ReportLib.DAL;
using VALRETIX.ReportLib.Entities;
using System.Collections.Generic;
using System.Web;


namespace VALRETIX.ReportLib.BLL
{
    public class ReportQuery
    {
        /// <summary>
        /// Query 类型
        /// 0为报表列表
        /// 1为信息列表
        /// 2为用户上报过信息列表
        /// </summary>
        private int _queryType = 0;

        public ReportQuery()
        {
           
        }

        #region QueryType

        public int QueryType
        {
            get { return _queryType; }
            set { _queryType = value; }
        }

        #endregion
        /// <summary>
        /// ****报表列表 不分页 由于要初始化报表
        /// </summary>
        public List<ReportLineItem> Query(ReportQueryParam param, out int rowCount)
        {
            // If Select throws, rowCount stays 0; otherwise it holds whatever the DA reported.
            rowCount = 0;
            ReportQueryDA da = new ReportQueryDA();
            da.QueryType = QueryType;
            //返回解析后的数据
            List<ReportLineItem> resItem = new List<ReportLineItem>();
            try
            {
                // The reader is read forward once, and rowCount comes from the DA without being
                // checked against the number of rows read here.
                IDataReader resultDataReader = da.Select(param, out rowCount);
                
                while (resultDataReader.Read())
                {
                    ReportLineItem temp = new ReportLineItem();
                    // lineid has no DBNull check, so a null id throws into the catch, which logs
                    // it and returns the items already added.
                    temp.ReportLineId    = Convert.ToInt32(resultDataReader["lineid"]);
                    // Missing ids and categories become -1, a missing Status becomes 0 and missing
                    // text becomes an empty string, so callers test for -1 or empty instead of
                    // null.
                    temp.ReportCategory = resultDataReader["Category"] == DBNull.Value ? -1 : Convert.ToInt32(resultDataReader["Category"]);
                    temp.FullTitle = resultDataReader["fulltitle"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["fulltitle"]);
                    temp.ReportUserName = resultDataReader["nickname"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["nickname"]);
                    temp.CreatorUnitId = resultDataReader["CreatorUnitId"] == DBNull.Value ? -1 : Convert.ToInt32(resultDataReader["CreatorUnitId"]);
                    temp.CreatorUnitName = resultDataReader["creatorUnitName"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["creatorUnitName"]);
                    temp.RegionalId = resultDataReader["RegionalId"] == DBNull.Value ? -1 : Convert.ToInt32(resultDataReader["RegionalId"]);
                    temp.RegionalName = resultDataReader["RegionalName"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["RegionalName"]);
                    temp.Status = resultDataReader["Status"] == DBNull.Value ? 0 : Convert.ToInt32(resultDataReader["Status"]);
                    temp.OwnerId = resultDataReader["ownerid"] == DBNull.Value ? -1 : Convert.ToInt32(resultDataReader["ownerId"]);
                    temp.OwnerName = resultDataReader["ownerName"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["ownerName"]);
                    temp.OwnerShortName =  resultDataReader["OwnerShortName"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["OwnerShortName"]);
					temp.ReportTitle = resultDataReader["reporttitle"] == DBNull.Value ? string.Empty : resultDataReader["reporttitle"].ToString();
                    resItem.Add(temp);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the method still returns resItem, possibly partial,
                // instead of throwing.
                Log.WriteError(new LogMsg("ReportQuery.Query(ReportQueryParam,int) Error:" + ex.Message));
            }
            finally
            {
                // 释放连接资源
                da.Dispose();
            }
            return resItem;

        }

        /// <summary>
        /// ***信息列表 主页显示
        /// </summary>
        public List<ReportInfoView> Query(ReportInfoQueryParam param, out int rowCount)
        {
            // If Select throws, rowCount stays 0; otherwise it holds the DA's count.
            rowCount = 0;
            ReportQueryDA da = new ReportQueryDA();
           
            //返回解析后的数据
            List<ReportInfoView> resItem = new List<ReportInfoView>();
            try
            {
                IDataReader resultDataReader = da.Select(param, out rowCount);
             
                while (resultDataReader.Read())
                {
                    ReportInfoView temp = new ReportInfoView();
                	// ReportId is the only column here read without a DBNull check, so a null id
                	// ends the loop through the catch.
                	temp.ReportId = Convert.ToInt32(resultDataReader["ReportId"]);  
					temp.ReportTitle = resultDataReader["ReportTitle"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["ReportTitle"]);
					temp.TableName = resultDataReader["TableName"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["TableName"]);
					temp.DuraTion = resultDataReader["DuraTion"] == DBNull.Value ? 0 : Convert.ToInt32(resultDataReader["DuraTion"]);
					temp.DuraTionDesc = resultDataReader["DuraTionDesc"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["DuraTionDesc"]);
					temp.CateGory = resultDataReader["Category"] == DBNull.Value ? -1 : Convert.ToInt32(resultDataReader["Category"]);
					temp.CateGoryDesc = resultDataReader["CateGoryDesc"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["CateGoryDesc"]);
					temp.UnitName = resultDataReader["UnitName"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["UnitName"]);
					// Defaults differ from the other overload: OwnerId and DuraTion fall back to
					// 0, and IsShow falls back to 0 even though ReportInfoView's own field default
					// is 1.
					temp.OwnerId = resultDataReader["OwnerId"] == DBNull.Value ? 0 : Convert.ToInt32(resultDataReader["OwnerId"]);
					temp.Owner = resultDataReader["Owner"] == DBNull.Value ? string.Empty : Convert.ToString(resultDataReader["Owner"]);
					// CreateTime becomes a short date string in the server's current culture, and
					// the time of day is dropped.
					temp.CreateTime = (resultDataReader["CreateTime"] == DBNull.Value ? string.Empty : Convert.ToDateTime(resultDataReader["CreateTime"]).ToShortDateString());
					temp.IsShow = resultDataReader["IsShow"] == DBNull.Value ? 0 : Convert.ToInt32(resultDataReader["IsShow"]);
	
                    resItem.Add(temp);
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(new LogMsg("ReportQuery.Query(ReportQueryParamExt,int) Error:" + ex.Message));
            }
            finally
            {
                // 释放连接资源
                da.Dispose();
            }
            return resItem;
        }

         /// <summary>
         /// Lists reportid and reporttitle of reports owned by unitID whose unitlevel differs from
         /// unitLevel, with strOther appended as extra SQL.
         /// </summary>
         public DataSet GetReportByUnit(string unitID, string unitLevel, string strOther, out int rowCount)
        {

            ReportQueryDA da = new ReportQueryDA();
             DataSet resItem;
             string sqlstr = "";
             rowCount = 0;
             try
             {
              
                 // int.Parse round-trips unitID and unitLevel, so non-numeric input throws
                 // FormatException into the catch. strOther is appended unchanged after a space;
                 // for example, unitID "12", unitLevel "3" and strOther "order by reportid" give
                 // "... where ownerid = 12 and unitlevel <> 3 order by reportid".
                 sqlstr = "select  reportid,reporttitle from reportinfo where ownerid = " + int.Parse(unitID).ToString() + " and unitlevel <> " + int.Parse(unitLevel).ToString() +" "+ strOther;
                 resItem = da.GetReportByUnit(sqlstr, out rowCount);
            
             }
             catch
             {
                 // Any failure, whether in parsing or in the DA, yields null instead of an
                 // exception, so callers must test the result for null.
                 resItem = null;
               
             }
             finally
             {
                 // 释放连接资源
                 da.Dispose();
             }
            return resItem; 

            
        }

         /// <summary>
         /// Forwards the procedure name, year, the two duration bounds and extra SQL to the DA's
         /// GetSumDataForReportLine.
         /// </summary>
         public DataSet GetReportSumData(string strProName ,string sYear,string sDuration1,string sDuration2,string sAddSQL,out int allcount)
         {
            

             ReportQueryDA da = new ReportQueryDA();
             DataSet dsSumData = new DataSet();
             try
             {
       
                 // Only an empty sDuration1 is replaced with "0"; a null sDuration1 and any
                 // sDuration2 are passed through as given.
                 if (sDuration1 == "")
                 {
                     sDuration1 = "0";
                 }
                 // allcount is assigned only through this call; if the call throws, the exception
                 // leaves the method and no count is returned.
                 dsSumData = da.GetSumDataForReportLine(strProName, sYear, 
                     sDuration1,sDuration2,sAddSQL,out allcount);
                               
             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {

                 da.Dispose();
             }
             return dsSumData;

         }
         #region   For Report New  Module

         /// <summary>
         /// 报表基础要素统计
         /// 根据条件  getUnitListByTitle和GetReportByUnit
         /// </summary>
         public DataSet getUnitListByTitle(string reporttitle)
         {
             ReportQueryDA da = new ReportQueryDA();
             DataSet resItem;
             try
             {
                 // The title goes straight to GetUnReportedUnitList; as in GetReportByUnit, a
                 // failure returns null instead of throwing.
                 resItem = da.GetUnReportedUnitList(reporttitle);

             }
             catch
             {
                 resItem = null;

             }
             finally
             {
                 // 释放连接资源
                 da.Dispose();
             }
             return resItem;


         }
         #endregion

         #region 汇总查询
         /// <summary>
         /// 汇总查询
         /// </summary>
         public DataSet GetSumReportInfoList()
         {
             DataSet ds = new DataSet();
             ReportQueryDA report = new ReportQueryDA();
             try
             {
               
                 // Returns the DA's DataSet; the empty DataSet above is only the starting value
                 // and is never returned after a throw.
                 ds = report.GetSumReportInfo();
             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {
                 // 释放连接资源
                 report.Dispose();
             }
             return ds;
         }
         #endregion

         #region 查询疫苗的名称
         /// <summary>
         /// 查询疫苗的名称
         /// </summary>
         public DataSet GetEpidemicForSum()
         {
             DataSet ds = new DataSet();
             ReportQueryDA report = new ReportQueryDA();
             try
             {

                 ds = report.GetEpidemicForSum();
             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {
                 // 释放连接资源
                 report.Dispose();
             }
             return ds;
         }
         #endregion

         #region 在动物免疫模块中查询动物后又可以查询疫苗
         /// <summary>
         /// 在动物免疫模块中查询动物后又可以查询疫苗
         /// </summary>
         public DataSet GetEpidemicForSum(int animalid)
         {
             DataSet ds = new DataSet();
             ReportQueryDA report = new ReportQueryDA();
             try
             {

                 // Same as the parameterless overload, but passes animalid to the DA's matching
                 // overload.
                 ds = report.GetEpidemicForSum(animalid);
             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {
                 // 释放连接资源
                 report.Dispose();
             }
             return ds;
         }
         #endregion
         #region 查询动物物种的名称
         /// <summary>
         /// 查询动物物种的名称
         /// </summary>
         public DataSet GetAnimalForSum()
         {
             DataSet ds = new DataSet();
             ReportQueryDA report = new ReportQueryDA();
             try
             {
                
                 // Returns the DA's DataSet as is; exceptions are rethrown after the DA is
                 // disposed.
                 ds = report.GetAnimalForSum();
             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {
                 // 释放连接资源
                 report.Dispose();
             }
             return ds;
         }
         #endregion
         #region 添加动植物物种管理中再次添加疫苗查询
         /// <summary>
         /// 添加动植物物种管理中再次添加疫苗查询
         /// </summary>
         public DataSet GetAnimalForSum(int epidemicID)
         {
             DataSet ds = new DataSet();
             ReportQueryDA report = new ReportQueryDA();
             try
             {

                 // Same as the parameterless GetAnimalForSum, but passes epidemicID to the DA's
                 // matching overload.
                 ds = report.GetAnimalForSum(epidemicID);
             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {
                 // 释放连接资源
                 report.Dispose();
             }
             return ds;
         }
         #endregion
         #region 
         public int GetReportD(string ReportName)
         {
             int i = 0;
             ReportQueryDA report = new ReportQueryDA();
             try
             {
                 // i starts at 0 but is overwritten whenever the call succeeds, and failures are
                 // rethrown, so that 0 is never returned.
                 i = report.GetReportD(ReportName);
             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {
                 // 释放连接资源
                 report.Dispose();
             }
             return i;
         }
         #endregion

    }
}
