/*
 * Handles report lines (rows of reportline) and their content rows in a child table, named
 * ReportContent unless TableName is set. State changes are guarded by status checks. Report writes
 * only when CheckReported returns false. Delete proceeds only when CheckDeleted returns true, and
 * then removes the content rows and the line in one transaction. Other members count rows, read
 * single values, read and write a line's XML, and run SQL built by the caller. One DbProvider
 * serves every call, and Dispose closes its connection.
 */
using System;
using System.Data;

using Commons.DAL;
using Commons.Log;

namespace VALRETIX.ReportLib.DAL
{
	/// <summary>
	/// ReportLineDA 的摘要说明。
	/// </summary>
	internal class ReportLineDA{
		private DbProvider _provider = DbProvider.CreateInstance();
		/// <summary>
		/// TableName can only be set. ReportLineCount and Delete use this name for the content
		/// table.
		/// </summary>
		private string _TableName="ReportContent";

		/// <summary>
		/// 构造函数
		/// </summary>
		public ReportLineDA(){
		}

		/// <summary>
		/// 内容子表名
		/// </summary>
		public string TableName{
			set{
				_TableName=value;
			}
		}

		/// <summary>
		/// 上报记录的年份
		/// </summary>
		/// <returns></returns>
		public IDataReader SelectHistoryYear()
		{
			IDataReader dataResult=null;
			// group by year returns each year that has at least one report line exactly once.
			string strSql="select year from reportline group by year ";
			try{
				_provider.CommandText =strSql ;
				_provider.CommandType = CommandType.Text;
				
				dataResult=_provider.ExecuteReader();
				return dataResult;
			}
			catch(Exception err)
			{
				throw err;
			}
		}


		/// <summary>
		/// 检查报表是否已上报
		/// </summary>
		/// <param name="lineId"></param>
		/// <param name="unitlevel"> </param>
		/// <returns></returns>
		public bool CheckReported(int lineId,int unitlevel)
		{
			// A true result makes Report skip its update. Only the first joined row is examined,
			// because every branch returns; with no row the method returns true. Example:
			// unitlevel 2 with a row of UnitLevel 2 and Status 15 gives false, while Status 20
			// gives true.
			string strSql="select Status,UnitLevel from reportline rl,reportinfo ri where rl.reportid = ri.reportid and rl.lineid="+lineId.ToString();
			
			try{
				_provider.CommandText =strSql ;
				_provider.CommandType = CommandType.Text;
				
				// The using block closes the reader even when a branch returns from inside the
				// loop.
				using(IDataReader dateResult=_provider.ExecuteReader())
				while(dateResult.Read())
				{
					if(unitlevel == Convert.ToInt32(dateResult["UnitLevel"]))
					{

                        if (unitlevel == 2)//市级上报，市级上报状态（已上报(15)禁止重复上报），省级上报，市级退回即能上报
						{
							return Convert.ToInt32(dateResult["Status"]) != 15 && Convert.ToInt32(dateResult["Status"]) != 25;
						}
						else//省级上报，还未上报(0)和已退回（10）可以上报，市级上报状态（已上报(15)禁止重复上报）
						{
							// For any unitlevel other than 2, the result is false only for Status
							// 0, 10 or 25, whether or not the unit levels match.
							return Convert.ToInt32(dateResult["Status"]) !=0 && Convert.ToInt32(dateResult["Status"]) != 10 && Convert.ToInt32(dateResult["Status"]) != 25;
					}
				
					}
					else
					{
						if (unitlevel == 2)//市级上报，市级上报状态（已上报(15)禁止重复上报），省级未上报，市级退回需(25)先撤销，然后才能上报
						{
							// When the levels differ at unitlevel 2, only Status 15 gives false.
							return Convert.ToInt32(dateResult["Status"]) != 15;
						}
						else//省级上报，还未上报(0)和已退回（10）可以上报
						{
							return Convert.ToInt32(dateResult["Status"]) !=0 && Convert.ToInt32(dateResult["Status"]) != 10 && Convert.ToInt32(dateResult["Status"]) != 25;
						}
					}
				}
				return true;
				}
			catch(Exception err)
			{
				throw err;
			}
		}


		/// <summary>
		/// 检查报表是否被上级机构上报（可以删除）
		/// </summary>
		/// <param name="lineId"></param>
		/// <param name="unitlevel"> </param>
		/// <returns></returns>
		public bool CheckDeleted(int lineId,int unitlevel)
		{
			// A true result lets Delete go ahead. Rows whose UnitLevel differs are skipped, and
			// the first row with a matching level decides. At level 2 only Status 15 returns true;
			// at other levels only Status 0 does. If no row matches, the method returns false.
			string strSql="select Status,UnitLevel from reportline rl,reportinfo ri where rl.reportid = ri.reportid and rl.lineid="+lineId.ToString();
			
			try{
				_provider.CommandText =strSql ;
				_provider.CommandType = CommandType.Text;
				
				using(IDataReader dateResult=_provider.ExecuteReader())
				while(dateResult.Read())
				{
					if(unitlevel == Convert.ToInt32(dateResult["UnitLevel"]))
					{

						if (unitlevel == 2)//市级上报，市级上报状态（已上报(15)禁止删除），省级上报，市级退回即能上报
						{
							return Convert.ToInt32(dateResult["Status"]) == 15;
						}
						else//省级上报，还未上报(0)和已退回（10）可以上报，市级上报状态（已上报(15)禁止重复删除）
					{
							return Convert.ToInt32(dateResult["Status"]) == 0;
						}
				
					}
				}
				return false;
			}
			catch(Exception err)
			{
				throw err;
			}
		}

		/// <summary>
		/// 变更填报记录状态
		/// </summary>
		/// <returns></returns>
		public int UpdateStatus(int lineId,int Status)
		{

			int iResult=0;
			try{

				ReportAuditingDA reportAuditingDA=new ReportAuditingDA();
				// The new Status is joined into the text and the lineId is formatted in. The
				// method returns the number of rows changed, which is 0 if no line has that id.
				_provider.CommandText = string.Format("update reportline set Status="+Status.ToString()+" where lineid={0}",lineId);
				_provider.CommandType = CommandType.Text;
				iResult=_provider.ExecuteNonQuery();
		
				return iResult;
			}
			catch(Exception err)
			{
				throw err;
			}
		}

		/// <summary>
		/// 上报填报记录
		/// </summary>
		/// <returns></returns>
		public int Report(int lineId,string ReportUser,int unitlevel)
		{
			
			int iResult=0;
			try{
				
				ReportAuditingDA reportAuditingDA=new ReportAuditingDA();
				// Returns 0 without writing anything when CheckReported reports the line as
				// blocked.
				if(CheckReported(lineId,unitlevel))//上报状态验证
				return iResult;

				//判断是哪级机构,省级机构直接上报为200，地市机构审核后为100
				if (unitlevel == 2)//市级上报后无需审核直接为已审核（省级填报状态为审核通过 200）
				{
					// Level 2 sets Status 20 and level 3 sets Status 5. REPORTTIME is taken from
					// the application server's clock at call time, not from the database's clock.
					_provider.CommandText = string.Format("update reportline set Status=20,REPORTUSER=:reportUser,REPORTTIME=to_date('{1}','yyyy_mm_dd hh24:mi:ss') where lineid={0}",lineId,System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
					// Parameters are cleared after the text is set and before binding, so
					// :reportUser is the only parameter bound.
					_provider.ClearParameters();
					_provider.SetString(":reportUser", ReportUser);
				}

                if (unitlevel == 3)//省级上报，省级上报状态不分市级状态
				{
					_provider.CommandText = string.Format("update reportline set Status=5,REPORTUSER=:reportUser,REPORTTIME=to_date('{1}','yyyy_mm_dd hh24:mi:ss') where lineid={0}",lineId,System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
					_provider.ClearParameters();
					_provider.SetString(":reportUser", ReportUser);
				}
				_provider.CommandType = CommandType.Text;
				
				iResult=_provider.ExecuteNonQuery();
		
				return iResult;
			}
			catch(Exception err)
			{
				throw err;
			}
		}



		/// <summary>
		/// 返回子表记录条数
		/// </summary>
		/// <param name="lineid">lineid</param>
		/// <returns></returns>
		public int ReportLineCount(int lineid)

		{
			try
			{
				int iResult=0;
				// Counts the content rows in the table chosen through TableName.
				string strSql="select count(*) from "+_TableName+" where lineid = "+lineid.ToString();

				_provider.CommandText = strSql;
				_provider.CommandType = CommandType.Text;
				iResult=System.Convert.ToInt32(_provider.ExecuteScalar());
				return iResult;
			}
			catch(System.Exception err)
			{
				throw err;
			}
		}


		/// <summary>
		/// 判断一个地区一个时期是否存在数据
		/// </summary>
		/// <param name="duration">期限编号</param>
		/// <param name="year">年度</param>
		/// <param name="regionalID">地区编号</param>
		/// <param name="reportid">报表编号</param>
		/// <returns>0为不存在,大于0为存在</returns>
		public int IsHasDataofduration(string duration,string year,string regionalID,int reportid)
		{
			try
			{
				int iResult=0;

                // duration is placed directly inside in(...), so it must be a comma-separated list
                // such as "1,2,3". year and regionalID are bound as string parameters.
                string strSql = "select count(*) from ReportLine where duration1 in (" + duration + ") and ReportID = '" + reportid +"' and YEAR =:year and REGIONALID =:regionalID" ;
				_provider.CommandText = strSql;
				_provider.CommandType = CommandType.Text;
				_provider.ClearParameters();
				_provider.SetString(":year", year);
				_provider.SetString(":regionalID", regionalID);
				iResult=System.Convert.ToInt32(_provider.ExecuteScalar());
				return iResult;
			}
			catch(System.Exception err)
			{
				throw err;
			}

		}

        /// <summary>
        /// 判断一个地区一个时期是否存在数据
        /// </summary>
        /// <param name="duration">期限条件</param>
        /// <param name="year">年度</param>
        /// <param name="regionalID">地区编号</param>
        /// <param name="reportid">报表编号</param>
        /// <returns>0为不存在,大于0为存在</returns>
        public int IsHasDataofduration(string duration, string year, string regionalID, int reportid,string str)
        {
            try
            {
                int iResult = 0;

                // Here duration is a whole condition fragment that begins with "and", for example
                // " and duration1 between 1 and 3", appended after "where 1=1".
                string strSql = "select count(*) from ReportLine where 1=1  " + duration + "  and YEAR =:year and REGIONALID =:regionalID and ReportID ='" + reportid + "'";
                _provider.CommandText = strSql;
                _provider.CommandType = CommandType.Text;
                _provider.ClearParameters();
                _provider.SetString(":year", year);
                _provider.SetString(":regionalID", regionalID);
                iResult = System.Convert.ToInt32(_provider.ExecuteScalar());
                return iResult;
            }
            catch (System.Exception err)
            {
                throw err;
            }

        }

        /// <summary>
        /// 根据ReportLineID查询表名
        /// </summary>
        /// <param name="lineid"></param>
        /// <returns>表名</returns>
        public string GetReportNameByLineID(int lineid)
        {
            try
            {
                string strSql = "select FULLTITLE from ReportLine where lineid = " + lineid;
                _provider.CommandText=strSql;
                _provider.CommandType = CommandType.Text;
                return _provider.ExecuteScalar().ToString();
            }
            catch (System.Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// 根据ReportLineID查询地区名称
        /// </summary>
        /// <param name="lineid"></param>
        /// <returns>地区名称</returns>
        public string getRegionNameByLineid(int lineid)
        {
            try
            {
                // Reads from the view ReportLineView rather than from the reportline table.
                string strSql = "select RegionalName from ReportLineView where lineid = " + lineid;
                _provider.CommandText=strSql;
                _provider.CommandType = CommandType.Text;
                return _provider.ExecuteScalar().ToString();
            }
            catch (System.Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// 根据ReportLineID查询表的状态
        /// </summary>
        /// <param name="lineid"></param>
        /// <returns>表的状态</returns>
        public string getStatusByLineid(int lineid)
        {
            try
            {
                string strSql = "select Status from ReportLineView where lineid = " + lineid;
                _provider.CommandText=strSql;
                _provider.CommandType = CommandType.Text;
                return _provider.ExecuteScalar().ToString();
            }
            catch (System.Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// 根据lineid查询该表的xml
        /// </summary>
        /// <param name="lineId"></param>
        /// <returns></returns>
        public string GetXMLFromReportLine(int lineId)
        {
            try
            {
                ReportAuditingDA reportAuditingDA=new ReportAuditingDA();
                _provider.CommandText=string.Format("select xmldata from reportline where lineid = {0}", lineId);
                _provider.CommandType = CommandType.Text;
                return _provider.ExecuteScalar().ToString();
            }
            catch (System.Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// 根据lineid写入该表的xml
        /// </summary>
        /// <returns></returns>
        public int WriteXMLFromReportLine(int lineId, string xml)
        {
            try
            {
                ReportAuditingDA reportAuditingDA = new ReportAuditingDA();
                // The XML is bound as the :xmldata parameter, and the line id is formatted into
                // the text.
                _provider.CommandText = string.Format("Update reportline set xmldata = :xmldata where lineid = {0}", lineId);
                _provider.CommandType = CommandType.Text;
                _provider.ClearParameters();
                _provider.SetString(":xmldata", xml);
                return _provider.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                throw err;
            }
        }



		/// <summary>
		/// 删除一条填报记录
		/// </summary>
		/// <returns></returns>
		public int Delete(int lineId,int unitlevel)
		{
			
			int iResult=0;
			try{
				// Returns 0 without touching any data when CheckDeleted does not allow deletion.
				if (!CheckDeleted(lineId,unitlevel))//有一级防止上报记录，无法删除（如果UpdateStatus的时候无法级联删除的)
					return iResult;
				

				// The transaction starts after the check, so the check's read runs outside it.
				_provider.BeginTrans();
				
	
				// Content rows are removed before the line itself. Both deletes run in the
				// transaction, so either both commit or the rollback below undoes both.
				_provider.CommandText = string.Format("delete from "+_TableName+" where lineid={0}",lineId);
				_provider.CommandType = CommandType.Text;
				iResult=_provider.ExecuteNonQuery();
				_provider.ClearParameters();


				_provider.CommandText = string.Format("delete from reportline where lineid={0}",lineId);
				
				// iResult is overwritten here, so the return value counts deleted reportline rows,
				// not content rows.
				iResult=_provider.ExecuteNonQuery();

				_provider.CommitTrans();
				return iResult;
			}
			catch(Exception err)
			{
				_provider.RollBackTrans();
				throw err;
			}
		}



		/// <summary>
		/// 单值查询
		/// </summary>
		/// <param name="strSql"></param>
		/// <returns></returns>
		public int ExecuteSQLForReport(string strSql)
		{
			// Runs SQL built by the caller and returns the first column of the first row as an
			// int, or 0 when there are no rows. A DBNull in that cell makes Convert.ToInt32 throw.
			int iResult=0;
			try
			{

				DataSet dts=new DataSet();
				_provider.CommandText = strSql;
				_provider.CommandType = CommandType.Text;
				dts=_provider.ExecuteDataset();
				
				if(dts.Tables[0].Rows.Count>0)
				{
					iResult=Convert.ToInt32(dts.Tables[0].Rows[0][0]);
				}
				return iResult;
			}
			catch(System.Exception err)
			{
				throw err;
			}
		}

        /// <summary>
        /// 插入一条报告
        /// </summary>
        /// <param name="strSql">插入报表单信息的SQL语句</param>
        /// <returns>插入成功后返回报表的ID</returns>
        public string InsertReportLine(string strSql)
        {
            try
            {
                string strResult;
                _provider.BeginTrans();
                _provider.CommandText = strSql;
                _provider.CommandType = CommandType.Text;
                _provider.ExecuteNonQuery();

                // Within the same transaction as the insert, the first row of this descending
                // order gives the largest LineID, which is returned as the new line's id.
                strSql = "select LineID from ReportLine order by LineID desc";
                _provider.CommandText = strSql;
                _provider.CommandType = CommandType.Text;
                strResult = _provider.ExecuteScalar().ToString();

                _provider.CommitTrans();
                return strResult;
            }
            catch (Exception ex)
            {
                this._provider.RollBackTrans();
                throw ex;
            }
        }

		/// <summary>
		/// 释放资源
		/// </summary>
		public void Dispose(){
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		/// <param name="disposing"></param>
		public virtual void Dispose(bool disposing){
			if (disposing){
				
				_provider.CloseConnection();
			}
		}
	}
}
