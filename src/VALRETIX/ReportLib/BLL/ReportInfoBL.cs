/*
 * Loads report definitions through ReportInfoDA and turns each returned DataRow into a ReportInfo
 * stamped with the requesting unit's id, name and short name. Select also sorts each loaded report
 * into one of two instance dictionaries, reports at the unit's own level and all others. Those
 * dictionaries build up across calls until a caller replaces them through the properties.
 * Data-access errors in the two query methods are logged and swallowed, so callers get an empty or
 * partial result instead of an exception. SetShow lets errors through.
 */
using System;
using System.Collections.Generic;
using VALRETIX.ReportLib.Entities;
using System.Data;

namespace VALRETIX.ReportLib.BLL
{
    public class ReportInfoBL
    {
        /// <summary>
        /// Holds reports whose UnitLevel differs from the requesting unit's Level, keyed by
        /// ReportId. Select fills it, and it is never cleared here.
        /// </summary>
        private Dictionary<int, ReportInfo> subReportSet = new Dictionary<int, ReportInfo>();
        /// <summary>
        /// Holds reports at the requesting unit's own level, keyed by ReportId. Select fills it,
        /// and it is never cleared here.
        /// </summary>
        private Dictionary<int, ReportInfo> myReportSet = new Dictionary<int, ReportInfo>();
        public Dictionary<int, ReportInfo> MyReportSet
        {
            get { return myReportSet; }
            set { myReportSet = value; }
        }
        public Dictionary<int, ReportInfo> SubReportSet
        {
            get { return subReportSet; }
            set { subReportSet = value; }
        }
        public ReportInfoBL()
        { }
        /// <summary>
        /// 获取报表信息列表
        /// </summary>
        /// <param name="unitInfo"></param>
        /// <param name="reportCategory"></param>
        /// <returns></returns>
        public Dictionary<int, ReportInfo> Select(UnitInfo unitInfo, int reportCategory)
        {
            // Created fresh on each call, unlike the two instance dictionaries, so it holds only
            // this call's rows.
            Dictionary<int, ReportInfo> RetData = new Dictionary<int, ReportInfo>();
            DAL.ReportInfoDA da = new DAL.ReportInfoDA();
            try
            {
                // The inner try logs and swallows failures while the outer finally still disposes
                // the DA. If a failure happens partway through, RetData keeps the rows added
                // before it.
                try
                {
                    DataSet dataset = da.Select(unitInfo, reportCategory);
                    // A null dataset, a dataset with no tables, or zero rows all give an empty
                    // dictionary.
                    if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in dataset.Tables[0].Rows)
                        {
                            ReportInfo reportInfo = new ReportInfo();
                            // Columns are read by name. A DBNull in Duration, ReportId or
                            // UnitLevel makes Convert.ToInt32 throw, and the catch below logs it
                            // and ends the loop.
                            reportInfo.Duration = (EnumReportDuration)Convert.ToInt32(row["Duration"]);
                            reportInfo.OwnerId = unitInfo.UnitId;
                            reportInfo.OwnerName = unitInfo.UnitName;
                            reportInfo.OwnerShortName = unitInfo.ShortName;
                            // The category is copied from the argument, not read from the row.
                            reportInfo.ReportCategory = reportCategory;
                            reportInfo.ReportId = Convert.ToInt32(row["ReportId"]);
                            reportInfo.ReportTitle = Convert.ToString(row["ReportTitle"]);
                            reportInfo.UnitLevel = Convert.ToInt32(row["UnitLevel"]);
                            // Add throws if two rows share a ReportId, and the catch then stops
                            // the loop. The indexer assignments below would overwrite instead of
                            // throwing.
                            RetData.Add(reportInfo.ReportId, reportInfo);
                            // Example: a unit at Level 2 loading rows with UnitLevel 2 and 3 puts
                            // the first report into MyReportSet and the second into SubReportSet.
                            if (unitInfo.Level == reportInfo.UnitLevel)
                            {
                                myReportSet[reportInfo.ReportId] = reportInfo;
                            }
                            else
                            {
                                SubReportSet[reportInfo.ReportId] = reportInfo;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Only the message is logged. The caller sees no error, just fewer entries or
                    // none.
                    Commons.Log.Log.WriteError(new Commons.Log.LogMsg("ReportInfoBL.Select(ReportInfo,int):" + e.Message));
                }
            }
            finally
            {
                da.Dispose();
            }
            return RetData;
        }
        /// <summary>
        /// 获取报表信息List
        /// </summary>
        /// <param name="unitInfo"></param>
        /// <param name="ReportID">报表ID</param>
        /// <returns></returns>
        public List<ReportInfo> SelectByReportID(UnitInfo unitInfo, int ReportID)
        {
            List<ReportInfo> RetData = new List<ReportInfo>();
            DAL.ReportInfoDA da = new DAL.ReportInfoDA();
            try
            {
                try
                {
                    // The query uses only ReportID. unitInfo just supplies the owner fields copied
                    // into each row.
                    DataSet dataset = da.SelectByReportID(ReportID);
                    if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in dataset.Tables[0].Rows)
                        {
                            ReportInfo reportInfo = new ReportInfo();
                            reportInfo.Duration = (EnumReportDuration)Convert.ToInt32(row["Duration"]);
                            reportInfo.OwnerId = unitInfo.UnitId;
                            reportInfo.OwnerName = unitInfo.UnitName;
                            reportInfo.OwnerShortName = unitInfo.ShortName;
                            // Unlike Select, the category comes from the row's CATEGORY column.
                            reportInfo.ReportCategory = Convert.ToInt32(row["CATEGORY"]);
                            reportInfo.ReportId = Convert.ToInt32(row["ReportId"]);
                            reportInfo.ReportTitle = Convert.ToString(row["ReportTitle"]);
                            reportInfo.UnitLevel = Convert.ToInt32(row["UnitLevel"]);
                            // Results go into a list, so duplicate ReportIds are kept instead of
                            // throwing. This method does not touch MyReportSet or SubReportSet.
                            RetData.Add(reportInfo);
                        }
                    }
                }
                catch (Exception e)
                {
                    Commons.Log.Log.WriteError(new Commons.Log.LogMsg("SelectByReportID(int ReportID):" + e.Message));
                }
            }
            finally
            {
                da.Dispose();
            }
            return RetData;
        }

        /// <summary>
        /// There is no catch here. A failure in SetShow reaches the caller after finally disposes
        /// the DA.
        /// </summary>
        public bool SetShow(int reportid, int isshow)
        {
            DAL.ReportInfoDA da = new DAL.ReportInfoDA();
            try
            {
                return da.SetShow(reportid, isshow);
            }
            finally
            {
                da.Dispose();
            }
        }
    }
}
