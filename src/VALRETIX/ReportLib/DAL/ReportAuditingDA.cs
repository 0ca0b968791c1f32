/*
 * Data access for the report audit log and the epidemic alarm log, all built as SQL text and run
 * through one shared DbProvider. Audit entries are written and filtered by unit, user and report
 * line, and one check tells whether an admin edit of a line left data behind. The alarm path
 * starts at InsertAlarmLog, which maps a report title to an alarm model and epidemic name and then
 * calls InsertAlarmLog2. That method recomputes alarms per epidemic through EpidemicAlarmManager
 * and appends a log row only when the level, or the dates, differ from the last stored entry.
 * Dispose closes the shared provider's connection.
 */
using System;
using Commons.DAL;
using System.Data;
using EECS.Business.PreAlarm;
using EECS.Entities;
using Commons.Config;

namespace VALRETIX.ReportLib.DAL
{
    public class ReportAuditingDA
    {
        /// <summary>
        /// Every method reuses this single provider and overwrites the CommandText and CommandType
        /// left by the previous call before running its own statement.
        /// </summary>
        private DbProvider _provider = DbProvider.CreateInstance();
        /// <summary>
        /// Returns true only when the log holds at least one entry for this line whose remark
        /// contains 管理员修改数据 and the line's xmldata is non-empty; a missing line or null xmldata
        /// becomes an empty string through Convert.ToString and so gives false.
        /// </summary>
        public bool AdminUpdateDataBool(int lineid) {
            _provider.CommandText=" select count(*) from REPORTAUDITLOG where remark like '%管理员修改数据%' and  ReportLineID =" + lineid;
            _provider.CommandType = CommandType.Text;
            object obj = _provider.ExecuteScalar();
            // Convert.ToInt16 throws OverflowException if the count exceeds 32767.
            if (Convert.ToInt16(obj) > 0)
            {
                //判断数据表中是否有对应数据，如果有则不给出提示
                _provider.CommandText = " select xmldata from REPORTLINE where LineID =" + lineid;
                _provider.CommandType = CommandType.Text;
                object xmlobj = _provider.ExecuteScalar();
                if (Convert.ToString(xmlobj)=="")
                {
                    return false;
                }
                else {
                    return true;
                }

            }
            else {
                return false;
            }

        }
        public ReportAuditingDA() { }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. a'b
        /// becomes a''b; null stays null, which string concatenation turns into an empty literal
        /// ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public DataSet Select(Entities.ReportAuditing report)
        {
            DataSet ds = new DataSet();

            // The comma joins are inner joins, so log rows whose ALTERUSERID or ALTERUNITID has no
            // match in reportuser or reportunit are left out.
            string sql = "select un.UNITNAME,a.ALTERTIME,a.OPINION,a.REMARK from REPORTAUDITLOG a,reportuser us,reportunit un where a.ALTERUSERID = us.USERID and a.ALTERUNITID = un.UNITID ";
            // Zero means no filter for the unit and line ids, and the string "0" means no filter
            // for the user id; a null AlterUserID is not "0", so it adds a filter on an empty user
            // id.
            if (report.AlterUnitID != 0)
            {
                sql += " and a.AlterUnitID = '" + report.AlterUnitID + "' ";
            }
            if (report.AlterUserID != "0")
            {
                sql += " and a.AlterUserID = '" + EscapeSql(report.AlterUserID) + "' ";
            }
            if (report.ReportLineID != 0)
            {
                sql += " and a.reportlineid = " + report.ReportLineID ;
            }


            // Newest changes come first.
            sql += " order by a.altertime desc ";

            _provider.CommandText = sql;
            _provider.CommandType = CommandType.Text;
            ds = _provider.ExecuteDataset();
            return ds;

        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="report"></param>
        /// <param name="mPAGESIZE"></param>
        /// <param name="pageID"></param>
        /// <param name="allCount"></param>
        /// <returns></returns>
        public DataSet Select(Entities.ReportAuditing report, int mPAGESIZE, int pageID,out int allCount)
        {
            string sql1 = "";

            DataSet ds = new DataSet();

            _provider.CommandText = sql1;
            _provider.CommandType = CommandType.Text;

            ds = _provider.ExecuteDataset();
            allCount = 0;
            return ds;
        }

        /// <summary>
        /// 插入审核日志
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public bool Insert(VALRETIX.ReportLib.Entities.ReportAuditing report)
        {
            //判断是否是更新操作
            if (report.Remark == "管理员修改数据")
            {
                // Removes earlier admin-edit entries for the same line before the insert below, so
                // repeated admin edits do not pile up duplicate entries; a failing delete is
                // caught and the insert still runs.
                try {
                    _provider.CommandText = "delete REPORTAUDITLOG where reportlineid = " + report.ReportLineID.ToString() + " and Remark = '管理员修改数据'";
                    _provider.CommandType = CommandType.Text;
                    _provider.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    ex.ToString();
                }
                //先删除历史重复数据，删除以后才能插入，避免插入相同日志
            }
            string sql = "";
            // AlterTime must be text in the form yyyy-MM-dd HH:mm:ss to fit the TO_Date mask;
            // numeric fields are written unquoted, ReportLineID is quoted, and string fields pass
            // through EscapeSql.
            sql = "Insert into REPORTAUDITLOG(REPORTID,FULLTITLE,REPORTLINEID,PRESTATUS,STATUS,ALTERUSERID,ALTERTIME,OPINION,AlterUnitID,Remark) "
            + " values(" + report.ReportID.ToString() + ",'" + EscapeSql(report.FullTitle) + "','" + report.ReportLineID.ToString() + "'," + report.PreStatus.ToString() + "," + report.Status.ToString() + ",'" + EscapeSql(report.AlterUserID) + "',TO_Date('" + EscapeSql(report.AlterTime) + "','YYYY-MM-DD HH24:MI:SS'),'" + EscapeSql(report.Opinion) + "'," + report.AlterUnitID.ToString() + ",'" + EscapeSql(report.Remark) + "')";
         
            _provider.CommandText = sql;
            _provider.CommandType = CommandType.Text;
            // True when at least one row was inserted.
            if (_provider.ExecuteNonQuery() > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Returns -1 when the AlarmEpidemics setting is empty and 1 when the title maps to no
        /// alarm model; otherwise it returns InsertAlarmLog2's result, or 0 if that call throws. A
        /// null reportTitle throws before the try and reaches the caller.
        /// </summary>
        public int InsertAlarmLog(string reportTitle, DateTime date,int status)
        {
            bool isEpidemicReport = false;
            string epidemicName = string.Empty;
            string model =""; //预警模型
            string unitID = string.Empty;

            //从系统配置文件获取畜禽疫病信息
            string epidemics = AppConifgure.GetValue("AlarmEpidemics");
            if (epidemics == "")
            {
                return -1;
            }
            // Names are matched as split, untrimmed: for "A, B" the second entry is " B" with its
            // leading space.
            string[] epidemicArray = epidemics.Split(new char[] { ',' });

            // The first configured name found in the title wins; if none is found, the title is
            // not treated as an alarm report even when its pattern matches.
            if (reportTitle.Contains("各区县") && reportTitle.Contains("抗体自测结果汇总表"))
            {
                for (int i = 0; i < epidemicArray.Length; i++)
                {
                    if (reportTitle.Contains(epidemicArray[i]))
                    {
                        epidemicName = epidemicArray[i];
                        isEpidemicReport = true;
                        model = "抗体保护预警模型";
                        break;
                    }
                }
            }
            else if(reportTitle.Contains("病原学监测阳性场户列表"))
            {
                for (int i = 0; i < epidemicArray.Length; i++)
                {
                    if (reportTitle.Contains(epidemicArray[i]))
                    {
                        epidemicName = epidemicArray[i];
                        isEpidemicReport = true;
                        model = "病原学监测预警模型";
                        break;
                    }
                }
            }
            else if (reportTitle.Contains("北京市动物防疫监督检查站业务报表"))
            {
                // This report needs no epidemic name, so epidemicName stays empty and
                // InsertAlarmLog2 then recomputes every configured epidemic.
                isEpidemicReport = true;
                model = "道口监督检疫预警模型";
            }

            try
            {
                if (isEpidemicReport)
                {
                    // Status 0 logs as 创建, a first entry; any other status logs as 变更, which
                    // compares against the last stored entry. Empty current-alarm arguments make
                    // InsertAlarmLog2 use its own computed values.
                    if (status == 0)
                    {
                        return InsertAlarmLog2(epidemicName, model, date, "创建", "", "", "","");
                    }
                    else
                    {
                        return InsertAlarmLog2(epidemicName, model, date, "变更", "", "", "", "");
                    }
                }
                else
                {
                    return 1;
                }
            }
            catch
            {
                return 0;
            }
        }

        public int InsertAlarmLog2(string strEpidemicName,string strEpidemicAlarmModelDesc, DateTime date,string strInsertDesc,string CurrentAlarmStartDate,string CurrentAlarmEndDate,string CurrentAlarmLevel,string CurrentAlarmModel)
        {
            // ALARMSTARTDATE, ALARMENDDATE, ALARMLEVEL and MODEL are each stored as
            // "previous;current". The str1 locals hold the previous half and the str locals the
            // current half, and both are reset for every epidemic.
            bool isEpidemicReport = false;
            string sql = string.Empty;
            string str1AlarmStartDate = "";
            string str1AlarmEndDate = "";
            string str1AlarmLevel = "";
            string str1Modal = "";
            string strAlarmStartDate = "";
            string strAlarmEndDate = "";
            string strAlarmLevel = "";
            string strModal = "";


            string AlarmEpidemicName = AppConifgure.GetValue("AlarmEpidemics");//从系统配置文件获取畜禽预警疫病信息
            int intIndex;
            string strInsertLogDesc = strInsertDesc;
            // A user-defined model always logs as 变更, and on a first entry it copies the computed
            // values into the previous half instead of leaving it empty.
            if(strEpidemicAlarmModelDesc.Trim()=="用户自定义预警")
            {
                strInsertLogDesc = "变更";
            }
            try
            {
                //重新计算传入日志的这个流行病或流行病对应的日志情况
                if (!string.IsNullOrEmpty(strEpidemicName))
                {
                    AlarmEpidemicName = strEpidemicName;
                }
                if (AlarmEpidemicName == "")
                {
                    return -1;
                }


                #region

                EpidemicAlarmResultSet modelAlarms = new EpidemicAlarmResultSet();
                //计算预警信息
                string[] epidemicArray = AlarmEpidemicName.Split(new char[] { ',' });
                for (int e = 0; e < epidemicArray.Length; e++)
                {
                    // Names are trimmed here, and blank entries from doubled commas are skipped.
                    strEpidemicName = epidemicArray[e].Trim();
                    if (strEpidemicName == "")
                    {
                        continue;
                    }
                    EpidemicAlarmResultItem epiAlarm = new EpidemicAlarmResultItem();
                    EpidemicAlarmManager manager = new EpidemicAlarmManager(strEpidemicName, date);
                    manager.PreAlarm();
                    epiAlarm.EpidemicName = strEpidemicName;
                    epiAlarm.AlarmLevel = manager.AlarmModel.AlarmLevel.Level;
                    epiAlarm.AlarmModelAlas = manager.AlarmModelAlas;

                    epiAlarm.AlarmModelList = manager.AlarmModels;
                    epiAlarm.StartDate = manager.StartDate;
                    epiAlarm.EndDate = manager.EndDate;
                    modelAlarms.Add(epiAlarm);
                }
                // Sorted by the result set's own ordering, so log rows for several epidemics are
                // written in that order.
                modelAlarms.Sort();

                #endregion



                for (int i = 0; i < modelAlarms.Count; i++)
                {
                    str1AlarmStartDate = "";
                    str1AlarmEndDate = "";
                    str1AlarmLevel = "";
                    str1Modal = "";
                    strAlarmStartDate = "";
                    strAlarmEndDate = "";
                    strAlarmLevel = "";
                    strModal = "";
                    isEpidemicReport = true;
                    if (isEpidemicReport)
                    {

                        #region
                        // First entry: the previous half stays empty, so a level of 2 is stored as
                        // ";2", and the row is written whenever the computed level text is not
                        // empty.
                        if(strInsertDesc=="创建")
                        {
                            strAlarmStartDate = modelAlarms[i].StartDate.ToShortDateString();
                            strAlarmEndDate = modelAlarms[i].EndDate.ToShortDateString();
                            strAlarmLevel = modelAlarms[i].AlarmLevel.ToString();
                            strModal = modelAlarms[i].AlarmModelAlas.ToString();
                            sql = string.Format("insert into EPIDEMICALARMLOG (EPIDEMICNAME,ALARMSTARTDATE,ALARMENDDATE,ALARMLEVEL,MODEL,CREATEDATE,REMARK) values ('{0}','{1}','{2}','{3}','{4}',To_Date('{5}','YYYY-MM-DD HH24:MI:SS'),'{6}')", EscapeSql(modelAlarms[i].EpidemicName), str1AlarmStartDate + ";" + strAlarmStartDate, str1AlarmEndDate + ";" + strAlarmEndDate, str1AlarmLevel + ";" + strAlarmLevel, str1Modal + ";" + strModal, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), strInsertDesc);
                        }
                        else
                        {
                            // Caller-supplied start, end and model replace the computed values
                            // only when all three are non-empty; the level is copied along with
                            // them even if it is empty.
                            if (CurrentAlarmStartDate != "" && CurrentAlarmEndDate != "" && CurrentAlarmModel != "")
                            {
                                strAlarmStartDate = CurrentAlarmStartDate;
                                strAlarmEndDate = CurrentAlarmEndDate;
                                strAlarmLevel = CurrentAlarmLevel;
                                strModal = CurrentAlarmModel;
                            }
                            else
                            {
                                strAlarmStartDate = modelAlarms[i].StartDate.ToShortDateString();
                                strAlarmEndDate = modelAlarms[i].EndDate.ToShortDateString();
                                strAlarmLevel = modelAlarms[i].AlarmLevel.ToString();
                                strModal = modelAlarms[i].AlarmModelAlas.ToString();
                            }
                            // Fetches the newest log row, the one with the highest alarmlogid, for
                            // this epidemic created on or before date, to serve as the previous
                            // state.
                            sql = string.Format(@"select b.* from EPIDEMICALARMLOG b where alarmlogid=( select max(a.alarmlogid) as alarmlogid from EPIDEMICALARMLOG a where a.EPIDEMICNAME='{0}'  and a.CreateDate<=To_Date('{1}','YYYY-MM-DD HH24:MI:SS') )", EscapeSql(modelAlarms[i].EpidemicName), date.ToString());
                            _provider.CommandText = sql;
                            _provider.CommandType = CommandType.Text;
                            DataTable dt = _provider.ExecuteDataTable();
                            // No earlier row: a computed model starts with an empty previous half
                            // and relabels the entry 创建, while a user-defined model uses its
                            // computed values as the previous half.
                            if (dt == null || dt.Rows.Count == 0)
                            {
                                if(strEpidemicAlarmModelDesc.Trim()!="用户自定义预警")
                                {
                                    str1AlarmStartDate = "";
                                    str1AlarmEndDate = "";
                                    str1AlarmLevel = "";
                                    str1Modal = "";
                                    strInsertLogDesc = "创建";

                                }
                                else
                                {
                                    str1AlarmStartDate = modelAlarms[i].StartDate.ToShortDateString();
                                    str1AlarmEndDate = modelAlarms[i].EndDate.ToShortDateString();
                                    str1AlarmLevel = modelAlarms[i].AlarmLevel.ToString();
                                    str1Modal = modelAlarms[i].AlarmModelAlas.ToString();
                                }

                                sql = string.Format("insert into EPIDEMICALARMLOG (EPIDEMICNAME,ALARMSTARTDATE,ALARMENDDATE,ALARMLEVEL,MODEL,CREATEDATE,REMARK) values ('{0}','{1}','{2}','{3}','{4}',To_Date('{5}','YYYY-MM-DD HH24:MI:SS'),'{6}')", EscapeSql(modelAlarms[i].EpidemicName), str1AlarmStartDate + ";" + strAlarmStartDate, str1AlarmEndDate + ";" + strAlarmEndDate, str1AlarmLevel + ";" + strAlarmLevel, str1Modal + ";" + strModal, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), strInsertLogDesc);
                            }
                            else
                            {
                                // The previous half is the text after the first ';' of each stored
                                // value, i.e. the last row's current half: "1;2" gives "2". With
                                // no ';', IndexOf returns -1 and Substring(0) keeps the whole
                                // value.
                                str1AlarmStartDate = dt.Rows[0]["AlarmStartDate"].ToString();
                                intIndex = str1AlarmStartDate.IndexOf(";");
                                str1AlarmStartDate = str1AlarmStartDate.Substring(intIndex + 1);
                                str1AlarmEndDate = dt.Rows[0]["AlarmEndDate"].ToString();
                                intIndex = str1AlarmEndDate.IndexOf(";");
                                str1AlarmEndDate = str1AlarmEndDate.Substring(intIndex + 1);
                                str1AlarmLevel = dt.Rows[0]["AlarmLevel"].ToString();
                                intIndex = str1AlarmLevel.IndexOf(";");
                                str1AlarmLevel = str1AlarmLevel.Substring(intIndex + 1);
                                str1Modal = dt.Rows[0]["MODEL"].ToString();
                                intIndex = str1Modal.IndexOf(";");
                                str1Modal = str1Modal.Substring(intIndex + 1);
                                // CREATEDATE is the current clock time, not date, although the
                                // lookup above filters by date.
                                sql = string.Format("insert into EPIDEMICALARMLOG (EPIDEMICNAME,ALARMSTARTDATE,ALARMENDDATE,ALARMLEVEL,MODEL,CREATEDATE,REMARK) values ('{0}','{1}','{2}','{3}','{4}',To_Date('{5}','YYYY-MM-DD HH24:MI:SS'),'{6}')", EscapeSql(modelAlarms[i].EpidemicName), str1AlarmStartDate + ";" + strAlarmStartDate, str1AlarmEndDate + ";" + strAlarmEndDate, str1AlarmLevel + ";" + strAlarmLevel, str1Modal + ";" + strModal, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), strInsertLogDesc);
                            }
                            dt.Dispose();
                        }

                        #endregion

                        //只有最后一个预警结果不同时才记录日志
                        if (CurrentAlarmStartDate != "" && CurrentAlarmEndDate != "" && CurrentAlarmModel != "")
                        {
                            // With caller values, a row is written when level, start or end
                            // differs from the previous half; the model is not compared.
                            if ((str1AlarmLevel.Trim() != strAlarmLevel.Trim()) || (str1AlarmStartDate.Trim() != strAlarmStartDate.Trim()) || (str1AlarmEndDate.Trim() != strAlarmEndDate.Trim()))
                            {
                                _provider.CommandText = sql;
                                _provider.CommandType = CommandType.Text;
                                _provider.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            // Otherwise only a level change writes a row: previous "2" and current
                            // "2" write nothing.
                            if (str1AlarmLevel.Trim() != strAlarmLevel.Trim())
                            {
                                _provider.CommandText = sql;
                                _provider.CommandType = CommandType.Text;
                                _provider.ExecuteNonQuery();
                            }
                        }
                    }
                    isEpidemicReport = false;
                }
                // 1 means the pass finished, including when no row was written; any exception
                // inside, from the alarm calculation or the SQL, gives 0.
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        #region Dispose 与 IDisposable 成员

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a true argument closes the provider connection; false does nothing.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {

            }
            else
                _provider.CloseConnection();
        }

        #endregion


    }
}
