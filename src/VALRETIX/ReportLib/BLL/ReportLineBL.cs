/*
 * Business-layer operations on report line rows. They check for and insert a line, submit and
 * delete it, change its status, count its content, test whether rows exist for a date range, and
 * read or write per-line values such as name, region, status and XML. Most methods create a
 * ReportLineDA, set its TableName to this instance's table name and call one DA method. They log
 * any exception, return a fallback (empty string, -1, 0 or a partial dictionary) and dispose the
 * DA in finally; UpdateStatus instead lets errors reach the caller. The date-range checks build a
 * SQL filter fragment here and pass it to the DA.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Commons.Log;
using Commons.Common;

using VALRETIX.ReportLib.Entities;
using VALRETIX.ReportLib.DAL;

using System.Web;
 
using Commons;

namespace VALRETIX.ReportLib.BLL
{
    public class ReportLineBL
    {
        /// <summary>
        /// Defaults to ReportContent and is handed to every DA this class creates. InsertReportLine
        /// still names the ReportLine table directly in its SQL, whatever this value is.
        /// </summary>
        private string _TableName = "ReportContent";

         
        public ReportLineBL()
        {
        }

        /// <summary>
        /// Sets the table name given to each DA this instance creates; the write-only TableName
        /// property can change it later.
        /// </summary>
        public ReportLineBL(string tablename)
        {
            this._TableName = tablename;
        }
         

        public string TableName
        {
            set { _TableName = value; }
        }

        //非周报历年的数据
        private Dictionary<int, int> SelectHistoryYear()
        {
            // Maps each non-null year from the DA reader to itself. A year seen twice makes
            // Dictionary.Add throw ArgumentException, which ends the read; the catch logs it and
            // the years gathered so far are returned.
            Dictionary<int, int> Yeardic = new Dictionary<int, int>();
            VALRETIX.ReportLib.DAL.ReportLineDA reportlineda  = new VALRETIX.ReportLib.DAL.ReportLineDA();
            try
            {
                reportlineda.TableName = _TableName;
                IDataReader dr = reportlineda.SelectHistoryYear();
                while (dr.Read())
                {
                    if (dr["year"] == DBNull.Value) continue;
                    Yeardic.Add(Convert.ToInt32(dr["year"]), Convert.ToInt32(dr["year"]));
                }
            }
            catch (Exception er)
            {
                Log.WriteError(new LogMsg("SelectHistoryYear() Error:" + er.Message));
            }
            finally
            {
                reportlineda.Dispose();
            }
            return Yeardic;
        }

        /// <summary>
        /// 插入报表表行记录
        /// </summary>
        /// <param name="reportline">报表行对象</param>
        /// <returns>插入后的行ID</returns>
        public string InsertReportLine(ReportLineItem reportline)
        {
            ReportLineDA reportlineda = new ReportLineDA();
            reportlineda.TableName = _TableName;
            string str_Msg;
            
            string strsql = "";
            try
            {
                strsql = "";
                // LineID || Status joins both columns into one text value, so the result reads as
                // the line id followed by the status.
                strsql += "select LineID || Status from ReportLine where ";
                strsql += "REPORTID = '" + EscapeSql(reportline.ReportId) + "' and ";
                strsql += "FULLTITLE = '" + EscapeSql(reportline.FullTitle) + "' and ";
                strsql += "YEAR = '" + EscapeSql(reportline.Year) + "' and ";
                strsql += "DURATION1 = '" + EscapeSql(reportline.Duration1) + "' and ";
                strsql += "REGIONALID = '" + EscapeSql(reportline.RegionalId) + "'";

                str_Msg = reportlineda.ExecuteSQLForReport(strsql).ToString();
                // A value above zero means a matching line exists, and the last character is taken
                // as the status. LineID 42 with Status 0 gives 420 and returns 42, while Status 1
                // gives 421 and returns Error. A joined value beyond the int range makes
                // Convert.ToInt32 throw, which the catch turns into an empty string.
                if (Convert.ToInt32(str_Msg) > 0)
                {
                    if (Convert.ToInt32(str_Msg.Substring(str_Msg.Length - 1)) > 0 & str_Msg.Length > 1)
                    {
                        return "Error";
                    }
                    else
                        return str_Msg.Substring(0, str_Msg.Length - 1);
                }
                // Reached only when no matching line was found. Status is written unquoted as a
                // number, while every other value is escaped and quoted. The DA's insert result
                // becomes the return value.
                strsql = "";
                strsql = " insert into ReportLine(";
                strsql += "REPORTID,FULLTITLE,YEAR,DURATION1,DURATION2,CREATORID,ALTERMAN,Status,REGIONALID)";
                strsql += " Values ('" + EscapeSql(reportline.ReportId) + "','";
                strsql += EscapeSql(reportline.FullTitle) + "','";
                strsql += EscapeSql(reportline.Year) + "','";
                strsql += EscapeSql(reportline.Duration1) + "','";
                strsql += EscapeSql(reportline.Duration2) + "','";
                strsql += EscapeSql(reportline.CreatorId) + "','";
                strsql += EscapeSql(reportline.AlterMan) + "',";
                strsql += reportline.Status + ",'";
                strsql += EscapeSql(reportline.RegionalId) + "'";
                strsql += ")";

                str_Msg = reportlineda.InsertReportLine(strsql);
            }
            catch (Exception er)
            {
                // Any failure in the check or the insert returns an empty string. The finally
                // block still disposes the DA, even after this early return.
                Log.WriteError(new LogMsg("InsertReportLine(ReportLineItem reportline) Error:" + er.Message));
                str_Msg = "";
                return str_Msg;
            }
            finally
            {
                reportlineda.Dispose();
            }
            return str_Msg;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
         

        /// <summary>
        /// 报送报表
        /// </summary>
        /// <param name="lineId">行Id</param>
        /// <param name="userinfo">用户信息</param>
        public int Report(int lineId, UserInfo userinfo)
        {
            ReportLineDA reportlineda = new ReportLineDA();
            reportlineda.TableName = _TableName;
            //报送操作的执行结果记录
            int result = 0;
            try
            {
                // A null userinfo or unit throws NullReferenceException here, which is logged and
                // gives -1. Otherwise the DA's result is returned unchanged.
                result = reportlineda.Report(lineId, userinfo.UserId.ToString(), userinfo.UnitOfUser.Level);
              
            }
            catch (Exception er)
            {
                result = -1;
                Log.WriteError(new LogMsg("Report(int,UserInfo userinfo) Error:" + er.Message));
            }
            finally
            {
                reportlineda.Dispose();
            }
            return result;
             
        }

       /// <summary>
        /// 修改表行当前状态
       /// </summary>
       /// <param name="lineid"></param>
       /// <param name="status"></param>
       /// <returns></returns>
        public bool UpdateStatus(int lineid, int status)
        {
            ReportLineDA reportlineda = new ReportLineDA();
            reportlineda.TableName = _TableName;
            try
            {
                // There is no catch, so DA exceptions reach the caller while finally still
                // disposes the DA. Returns true only when at least one row changed.
                return reportlineda.UpdateStatus(lineid, status) > 0;
            }
            finally
            {
                reportlineda.Dispose();
            }
        }

        /// <summary>
        /// 删除表行操作
        /// </summary>
        /// <param name="lineId">表行Id</param>
        /// <param name="unitlevel">单位级别</param>
        public int Delete(int lineId, int unitlevel)
        {
            ReportLineDA reportlineda = new ReportLineDA();
            reportlineda.TableName = _TableName;

            int result = 0;
            try
            {
                // -1 marks an exception; any other value is the DA's own result.
                result = reportlineda.Delete(lineId, unitlevel);
                
              
            }
            catch (Exception er)
            {
                result = -1;
                Log.WriteError(new LogMsg("Delete(int) Error:" + er.Message));
            }
            finally
            {
                reportlineda.Dispose();
            }
            return result;

        }

        /// <summary>
        /// 通过LineId查询表行中填报数据
        /// </summary>
        /// <param name="lineid"></param>
        /// <returns></returns>
        public int GetReportContentCountByLineID(int lineid)
        {
            // Stays -1 when the DA call throws, so -1 means the count is unknown, not zero.
            int count = -1;
            ReportLineDA reportlineda = new ReportLineDA();
            try
            {
                reportlineda.TableName = this._TableName;
                count=reportlineda.ReportLineCount(lineid);
            }
            catch (Exception er)
            {
                Log.WriteError(new LogMsg("GetReportContentCountByLineID(int) Error:" + er.Message));
            }
            finally
            {
                reportlineda.Dispose();
            }
            return count;
        }

        
        /// <summary>
        /// 判断指定时间范围表行中是否存在相关数据
        /// </summary>
        /// <param name="strDate"></param>
        /// <returns></returns>
        public int IsHasDataFordurationRB(DateTime strDate, string year, string unitid, int reportid, string str)
        {
            string strToDate = "";
            int count = -1;


            // Matches one day only, with strDate's month and day inserted unquoted. For example,
            // month 3 and day 5 give and (Duration1 = 3  and Duration2 = 5). The year is taken
            // from the year argument, not from strDate. The method returns -1 if the DA throws.
            strToDate = " and (Duration1 = " + strDate.Month.ToString() + "  and Duration2 = " + strDate.Day.ToString() + ")  ";

            ReportLineDA reportlineda = new ReportLineDA();
            try
            {
                reportlineda.TableName = this._TableName;
                count = reportlineda.IsHasDataofduration(strToDate, year, unitid, reportid,null);
            }
            catch (Exception er)
            {
                Log.WriteError(new LogMsg("IsHasDataForduration(string) Error:" + er.Message));
            }
            finally
            {
                reportlineda.Dispose();
            }
            return count;
        }
        

        /// <summary>
        /// 判断指定时间范围表行中是否存在相关数据
        /// </summary>
        /// <param name="strDate"></param>
        /// <returns></returns>
        public int IsHasDataForduration(DateTime strDate,string year,string unitid,int reportid,string str)
        {
            string strToDate = "";
            int count = -1;

            // d1, from CommUtil.GetDateOfMonday, is the first of the seven consecutive days d1 to
            // d1+6 that the filter covers.
            DateTime d1 = CommUtil.GetDateOfMonday(strDate);
            string s1 = "";
            string fd = " and ((Duration1 = '" + d1.Month.ToString() + "' and Duration2 in (";
            
            // Days are grouped by month. When day i falls in a different month from day i-1, the
            // open group is closed and an or-group for the new month begins; seven days span at
            // most two months, so at most one split happens. Example: d1 on the 29th of a 31-day
            // month 1 gives and ((Duration1 = '1' and Duration2 in ('29','30','31')) or (Duration1
            // = '2'  and Duration2 in ('1','2','3','4'))).
            for (int i = 0; i <= 6; i++)//获取一个月每天的日期，在表中筛选数据，因为跨两个月的日期是分1，2，之间要处理
            {
                if (d1.AddDays(i == 0 ? 0 : i - 1).Month != d1.AddDays(i).Month)
                {
                    s1 = s1.Substring(0, s1.Length - 1);
                    strToDate = strToDate + fd + s1 + ")";
                    s1 = "";
                    fd = "";
 
                    fd =fd+ ") or (Duration1 = '" + d1.AddDays(i).Month.ToString() + "'  and Duration2 in (";
                    
                }
                // Day numbers are quoted and have no leading zeros, unlike the unquoted values in
                // the single-day overload.
                s1 = s1 + "'" + Convert.ToString(Convert.ToInt32(d1.AddDays(i).Day.ToString()))+"',";
                 
                
            }
            s1 = s1.Substring(0, s1.Length - 1);
            // The closing ))) ends the last in list, its month group and the outer group opened by
            // ((. This balances both the one-month and the two-month shapes.
            strToDate = strToDate + fd + s1 + ")))";
           
            ReportLineDA reportlineda = new ReportLineDA();
            try
            {
                reportlineda.TableName = this._TableName;
                count = reportlineda.IsHasDataofduration(strToDate, year, unitid, reportid, null);
            }
            catch (Exception er)
            {
                Log.WriteError(new LogMsg("IsHasDataForduration(string) Error:" + er.Message));
            }
            finally
            {
                reportlineda.Dispose();
            }
            return count;
        }

        /// <summary>
        /// 判断指定时间范围表行中是否存在相关数据
        /// </summary>
        /// <param name="duration">指定的时间范围</param>
        /// <returns></returns>
        public int IsHasDataForduration(string duration,string year,string unitid,int reportid)
        {
            // The duration text goes unchanged to the DA's four-argument overload. The method
            // returns -1 if that call throws.
            int count=-1;
            ReportLineDA reportlineda = new ReportLineDA();
            try
            {
                reportlineda.TableName = this._TableName;
                count = reportlineda.IsHasDataofduration(duration,year,unitid,reportid);
            }
            catch (Exception er)
            {
                Log.WriteError(new LogMsg("IsHasDataForduration(string) Error:" + er.Message));
            }
            finally
            {
                reportlineda.Dispose();
            }
            return count;
        }

        /// <summary>
        /// 通过行Id查询表名
        /// </summary>
        /// <param name="lineid"></param>
        /// <returns></returns>
        public string GetReportnameByLineID(int lineid)
        {
            // Empty string on failure, so an error looks the same as an empty name.
            string reportname = "";
            VALRETIX.ReportLib.DAL.ReportLineDA reportline = new VALRETIX.ReportLib.DAL.ReportLineDA();
            reportline.TableName = this._TableName;
            try
            {
                reportname = reportline.GetReportNameByLineID(lineid);
            }
            catch (Exception er)
            {
                Log.WriteError(new LogMsg("GetReportnameByLineID(int) Error:" + er.Message));
            }
            finally
            {
                reportline.Dispose();
            }
            return reportname;
        }

        /// <summary>
        /// 通过行Id查询行上报的部门
        /// </summary>
        /// <param name="lineid"></param>
        /// <returns></returns>
        public string  getRegionNameByLineid(int lineid)
        {
            // Empty string when the DA call throws.
            string regionname = "";
            VALRETIX.ReportLib.DAL.ReportLineDA reportline = new VALRETIX.ReportLib.DAL.ReportLineDA();
            reportline.TableName = this._TableName;
            try
            {
                regionname = reportline.getRegionNameByLineid(lineid);
            }
            catch (Exception er)
            {
                Log.WriteError(new LogMsg("getRegionNameByLineid(int) Error:" + er.Message));
            }
            finally
            {
                reportline.Dispose();
            }
            return regionname;
        }

        /// <summary>
        /// 通过行Id查询行状态
        /// </summary>
        /// <param name="lineid"></param>
        /// <returns></returns>
        public string getStatusByLineid(int lineid)
        {
            // Empty string when the DA call throws, which callers cannot tell apart from an empty
            // status.
            string status = "";
            VALRETIX.ReportLib.DAL.ReportLineDA reportline = new VALRETIX.ReportLib.DAL.ReportLineDA();
            reportline.TableName = this._TableName;
            try
            {
                status = reportline.getStatusByLineid(lineid);
            }
            catch (Exception er)
            {
                Log.WriteError(new LogMsg("getStatusByLineid(int) Error:" + er.Message));
            }
            finally
            {
                reportline.Dispose();
            }
            return status;
        }

        public string GetStringByStatus(int level)
        {
            return "";
        }

        /// <summary>
        /// 从ReportLine 获取xml字符串
        /// </summary>
        /// <param name="lineid"></param>
        /// <returns></returns>
        public string GetDataSetXMLFromReportLine(int lineid)
        {
            VALRETIX.ReportLib.DAL.ReportLineDA reportline = new VALRETIX.ReportLib.DAL.ReportLineDA();
            // Empty string when the DA call throws.
            string str="";
            try
            {
                reportline.TableName = this._TableName;
                str = reportline.GetXMLFromReportLine(lineid);
            }
            catch (Exception er)
            {
                Log.WriteError(new LogMsg("GetDataSetXMLFromReportLine(int lineid) Error:" + er.Message));
            }
            finally
            {
                reportline.Dispose();
            }
            return str;

        }



        /// <summary>
        /// 获取Reportline的字符并写入指定的lineid行
        /// </summary>
        /// <param name="lineid"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        public int WriteDataSetXMLFromReportLine(int lineid,string xml)
        {
            VALRETIX.ReportLib.DAL.ReportLineDA reportline = new VALRETIX.ReportLib.DAL.ReportLineDA();
            // An exception leaves result at 0, so a failure returns the same value as a DA result
            // of 0.
            int result = 0;
            try
            {
                reportline.TableName = this._TableName;
                result = reportline.WriteXMLFromReportLine(lineid,xml);
            }
            catch (Exception er)
            {
                Log.WriteError(new LogMsg("WriteDataSetXMLFromReportLine(int lineid,string xml) Error:" + er.Message));
            }
            finally
            {
                reportline.Dispose();
            }
            return result;
        }

    }
}
