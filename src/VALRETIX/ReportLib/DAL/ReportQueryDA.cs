/*
 * Builds Oracle SQL text for report line and report info searches and runs it, along with stored
 * procedures in PKG_ReportInfoBySum, through one DbProvider kept for the object's life. Every call
 * rewrites that provider's CommandText and CommandType before executing, so one instance serves
 * one call at a time. The two Select overloads append filter fragments to a base query and
 * optionally wrap it in a rownum page window. They return an open reader and then reuse the
 * provider to count the unpaged query. Dispose closes the provider's connection.
 */
using System;
using System.Data;
using VALRETIX.ReportLib.Entities;
using Commons.DAL;

namespace VALRETIX.ReportLib.DAL {
	/// <summary>
	/// 报表查询数据访问类。
	/// </summary>
	internal class ReportQueryDA  {
		#region Fields

		private DbProvider _provider = DbProvider.CreateInstance();
		/// <summary>
		/// Read only by the report line Select, where 4 adds default status filters when no status
		/// is chosen; it stays 0 until QueryType is set.
		/// </summary>
		private int _queryType = 0;

		#endregion

		#region Constructors
		/// <summary>
		/// 初始化 <see cref="ReportQueryDA"/> 类的新实例。
		/// </summary>
		public ReportQueryDA() {

		}

		#endregion

		#region Properties

		/// <summary>
		/// 设置查询的类型，类型为0：全部。类型为1：暂存。
		///类型为2：当断站上报。类型为3：县站上报。类型为4：已入库
		/// </summary>
		public int QueryType {
			set {
				_queryType = value;
			}
		}

		#endregion

		/// <summary>
		/// Doubles single quotes so a value stays inside the quoted SQL literal it is placed in;
		/// null passes through as null.
		/// </summary>
		private static string EscapeSql(string value) {
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// 报表数据查询
		/// </summary>
		/// <param name="param">查询参数</param>
		/// <param name="rowCount">返回的记录数</param>
		/// <returns>装载数据的IDataReader对象</returns>
		public System.Data.IDataReader Select(ReportQueryParam param, out int rowCount) {
			// Stays 0 unless the count query succeeds.
			rowCount = 0;
			// rowN is the rownum the page window filters on; where 1=1 lets every later filter
			// start with and.
			string strSQL = "select rownum as rowN, a.*,b.nickname,c.shortname as creatorUnitName,c.unitid as creatorUnitId from (select * from reportlineview order by lineid) a left join reportuser b on a.creatorid=b.userid left join reportunit c on b.unitid=c.unitid where 1=1";
			// Unit filters apply only when the user's unit id is above 0, and the level picks the
			// rule. Bureau users see statuses 20, 25 and 30. City users see any non-zero status
			// owned by their unit. District users see level-3 lines created by users of their
			// unit.
			if(param.User.UnitId > 0) {
				if(param.User.UnitOfUser.Level == (int)EnumUnitLevel.Bereau) {
					strSQL += " and Status in (20,25,30) ";
				}
				if(param.User.UnitOfUser.Level == (int)EnumUnitLevel.City) {
					strSQL = strSQL + " and Status <> 0 and ownerid = '" + param.User.UnitId + "' ";
				}
				if(param.User.UnitOfUser.Level == (int)EnumUnitLevel.Disctrict) {
					strSQL += " and a.ownerlevel =3 and c.unitid = " + param.User.UnitId;
				}
			}
			string strWhere = string.Empty;
			//1.报表序列查询参数
			if(param.StartYear != DateTime.MinValue.Year) {
				strWhere += string.Format(" and a.year = {0}",param.StartYear);
			}
			if(param.ReportTitle != string.Empty) {
				strWhere += string.Format(" and a.fulltitle like '%{0}%'",EscapeSql(param.ReportTitle));
			}

			if(param.Status != -1) {
				strWhere += string.Format(" and a.Status = {0}",param.Status);
			}
			// With QueryType 4 and no chosen status, city users are limited to status 25 and
			// district users to 10 or 25; an explicit status is used as given.
			if(_queryType == 4) {
				if(param.Status == -1) {
					if(param.User.UnitOfUser.Level == (int)EnumUnitLevel.City) {
						strWhere +=		" and a.Status in (25) " ;
					}
					if(param.User.UnitOfUser.Level == (int)EnumUnitLevel.Disctrict) {
						strWhere += " and a.Status in (10,25) ";
					}
				}
			} 
			if(param.ReportCategory != -1) {
				strWhere += string.Format(" and a.category = {0}",param.ReportCategory);
			}
			if(param.ReportId != -1) {
				strWhere += string.Format(" and a.reportid = {0}",param.ReportId);
			}
			if(param.ReportLineID != -1) {
				strWhere += string.Format(" and a.lineid = {0}",param.ReportLineID);
			}
			// Page bounds: for PageIndex 3 and PageSize 10, the lower bound is 21 and this upper
			// bound is 30.
			string sql = string.Format(" where  rowN<={0}",param.PageIndex * param.PageSize);

			try {
				if(param.NeedPage) {
					// The window takes rows numbered from the lower bound, orders them by lineid
					// descending and keeps those with rowN up to the upper bound.
					_provider.CommandText = string.Format("select * from (Select * from ({0} order by a.lineid)temp where rowN>={1} order by lineid desc) tempLs ",strSQL + strWhere,(param.PageIndex - 1) * param.PageSize + 1) + sql;
				} else {
					// Without paging, every matching row comes back, highest line id first.
					_provider.CommandText = strSQL + strWhere + " order by a.lineid desc";
				}
				_provider.CommandType = CommandType.Text;
				// The reader is opened before the count runs on the same provider, and the caller
				// receives it still open.
				IDataReader dr = _provider.ExecuteReader();
				_provider.ClearParameters();

				// Counts the filtered query without the page window, so rowCount is the total
				// number of matches, not the page size.
				_provider.CommandText = string.Format("Select count(1) from ({0}) temp",strSQL + strWhere);
				rowCount = Convert.ToInt32(_provider.ExecuteScalar());

				return dr;

			} catch(Exception ex) {
				throw ex;
			}

		}

		/// <summary>
		/// 报表信息查询
		/// </summary>
		/// <param name="param">查询参数</param>
		/// <param name="rowCount">返回的记录数</param>
		/// <returns>装载数据的IDataReader对象</returns>
		public System.Data.IDataReader Select(ReportInfoQueryParam param,out int rowCount) {
			rowCount = 0;
			string strSQLWhere = string.Empty;
			string strSQLAndWhere = string.Empty;
			string cate = "";
			string time = "";
			string strTitle = "";
			string state = "";
			string ddlstr = "";
			// Uses the same rownum base and paging scheme as the report line Select, over
			// reportinfoview ordered by reportid.
			string strMain = "select rownum as rowN,a.* from (select * from reportinfoview order by reportid) a where 1=1";
			//1.报表序列查询参数
			if(param.ReportCategory != -1) {
				cate =" CATEGORY="+param.ReportCategory;				
			}
			// Duration is converted to an int, and -1 means no duration filter.
			if(Convert.ToInt32(param.Duration) != -1) {
				time =" Duration="+param.Duration;				
			}
			// With only one date given, the range collapses to that single day, with both bounds
			// being the same yyyy-mm-dd date.
			if(param.StartDateTime != "") {
				if(param.EndDateTime != "") {
					ddlstr = " createtime between To_Date('" + EscapeSql(param.StartDateTime) + "','yyyy-mm-dd') and To_Date('" + EscapeSql(param.EndDateTime) + "','yyyy-mm-dd')";
				} else {
					ddlstr = " createtime between To_Date('" + EscapeSql(param.StartDateTime) + "','yyyy-mm-dd') and To_Date('" + EscapeSql(param.StartDateTime) + "','yyyy-mm-dd')";
				}
			} else {
				if(param.EndDateTime != "") {
					ddlstr = " createtime between To_Date('" + EscapeSql(param.EndDateTime) + "','yyyy-mm-dd') and To_Date('" + EscapeSql(param.EndDateTime) + "','yyyy-mm-dd')";
				}
			}
			if(param.ReportTitle !="") {
				strTitle=" reporttitle like '%"+EscapeSql(param.ReportTitle)+"%'";
				
			}
			if(param.State !=-1) {
				// State 1 matches IsShow=1 only. Any other value except -1 also matches rows whose
				// IsShow is null, so 0 gives (IsShow=0 or IsShow is null).
				if(param.State == 1) {
					state =" IsShow="+param.State.ToString();
				} else {
					state =" (IsShow="+param.State.ToString()+" or IsShow is null)";					
				}
			}
			// Fragments are joined with and in the order category, state, duration, title, date.
			// For category 2 and title x, the result is and CATEGORY=2 and reporttitle like '%x%'.
			strSQLWhere +=cate;
			if(state!="") {
				if(strSQLWhere != "") {
					strSQLWhere = strSQLWhere + " and " + state;
				} else {
					strSQLWhere += state;					
				}
			}
			if(time != "") {
				if(strSQLWhere != "") {
					strSQLWhere = strSQLWhere + " and " + time;
				} else {
					strSQLWhere += time;					
				}
			}				
			if(strTitle!="") {
				if(strSQLWhere != "") {
					strSQLWhere = strSQLWhere+" and "+strTitle;
				} else {
					strSQLWhere += strTitle;					
				}
			}
			if(ddlstr !="") {
				if(strSQLWhere != "") {
					strSQLWhere = strSQLWhere+" and "+ddlstr;
				} else {
					strSQLWhere += ddlstr;					
				}
			}			
			// The leading and attaches the fragments to the where 1=1 of strMain; with no filters,
			// nothing is added.
			if(strSQLWhere!="") {
				strSQLWhere=" and "+strSQLWhere;
			}
			strSQLAndWhere = strSQLWhere; 
			String sql = string.Format(" where  rowN<={0}",param.PageIndex*param.PageSize);
			try {
				if(param.NeedPage) {
					_provider.CommandText = string.Format("select * from (Select * from ({0} order by a.reportid)temp where rowN>={1} order by reportid desc) tempLs ",strMain+strSQLAndWhere,(param.PageIndex-1)*param.PageSize+1)+sql;
				}	else {
					_provider.CommandText = strMain + strSQLAndWhere+" order by a.reportid desc";
				}
				_provider.CommandType = CommandType.Text;
				IDataReader dr = _provider.ExecuteReader();
				_provider.ClearParameters();

				// Counted without the page window, as in the other Select.
				_provider.CommandText = string.Format("Select count(1) from ({0}) temp",strMain + strSQLAndWhere);
				rowCount = Convert.ToInt32(_provider.ExecuteScalar());

				return dr;

			} catch(Exception ex) {
				throw ex;
			}
		}

		/// <summary>
		/// 获取报表按单位分配统计列表
		/// </summary>
		/// <param name="strSQL">查询条件</param>
		/// <param name="rowCount">条数</param>
		/// <returns>装载数据的DataSet对象</returns>
		public DataSet GetReportByUnit(string strSQL,out int rowCount) {
			try {
				_provider.CommandText = strSQL;
				_provider.CommandType = CommandType.Text;
				DataSet ds = _provider.ExecuteDataset();
				_provider.ClearParameters();
				_provider.CommandText = string.Format("Select count(*) from ({0}) temp",strSQL);
				rowCount = Convert.ToInt32(_provider.ExecuteScalar());

				return ds;
			} catch(Exception ex) {
				throw ex;
			}
		}

		/// <summary>
		/// 获取未报表的上报单位名称和标识
		/// </summary>
		/// <param name="reportTitle">报表标题</param>
		/// <returns>DataSet</returns>
		public DataSet GetUnReportedUnitList(string reportTitle) {
			try {
				// Returns level-3 units none of whose users appears as ReportUser on a line of any
				// report whose title contains reportTitle, ordered by unit id.
				string strSQL = "select  reportunit.unitid,reportunit.SHORTNAME,reportunit.UNITNAME    from reportunit where unitid not in "+
					"(select UnitID from reportuser where userid in "+
					"(select ReportUser from ReportLine where reportid in "+
					"(select reportid from reportinfo  where reporttitle like '%"+EscapeSql(reportTitle)+"%'))) and unitlevel=3";
				_provider.CommandText = strSQL + " order by reportunit.unitid ";
				_provider.CommandType = CommandType.Text;
				DataSet ds = _provider.ExecuteDataset();

				return ds;

			} catch(Exception ex) {
				throw ex;
			}
		}
		#region IDisposable 成员

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// With disposing false, the connection is left open; only Dispose() closes it.
		/// </summary>
		public virtual void Dispose(bool disposing) {
			if(!disposing) {
				return;
			}

			_provider.CloseConnection();
		}
		#endregion

      /// <summary>
      /// Calls the package procedure named by strProName with a year, two durations and extra SQL
      /// text. It reads rows from the cur_OUT cursor and, after execution, the total from the
      /// allCount output.
      /// </summary>
      public DataSet GetSumDataForReportLine(string strProName, string sYear, string sDuration1, string sDuration2, string sAddSQL, out int allcount) {
          DataSet ds=new DataSet();
          _provider.CommandType = CommandType.StoredProcedure;
          _provider.CommandText = "PKG_ReportInfoBySum." + strProName;
          _provider.SetCursor("cur_OUT", ParameterDirection.Output);
          _provider.SetString("sYear", sYear);
          _provider.SetString("sDuration1", sDuration1);
          _provider.SetString("sDuration2", sDuration2);
          _provider.SetString("sAddSQL", sAddSQL);
          _provider.SetInt("allCount", ParameterDirection.Output);          
          ds = _provider.ExecuteDataset();
          allcount = Convert.ToInt32(_provider.GetParameterValue("allCount"));             
          return ds;
      }

      /// <summary>
      /// Lists the summary reports from the package's cur_OUT cursor.
      /// </summary>
      public DataSet GetSumReportInfo() {
          try {
              _provider.CommandType = CommandType.StoredProcedure;
              _provider.CommandText = "PKG_ReportInfoBySum.GET_REP_SUM_LIST";
              _provider.SetCursor("cur_OUT", ParameterDirection.Output);
              return _provider.ExecuteDataset();
          } catch (Exception ex) {
              throw ex;
          }
      }

      /// <summary>
      /// The result comes from the string output s, read after ExecuteNonQuery and parsed with
      /// Convert.ToInt32, which throws if the text is not a number.
      /// </summary>
      public int GetReportD(string reportname) {
          try {
              _provider.CommandType = CommandType.StoredProcedure;
              _provider.CommandText = "PKG_ReportInfoBySum.GET_REP_Du";
              _provider.SetString("sReportName", reportname);
              _provider.SetInt("allCount", ParameterDirection.Output);
              _provider.SetString("s", ParameterDirection.Output, 1024);
              _provider.ExecuteNonQuery();
              string BackValue = _provider.GetParameterValue("s").ToString();
              return Convert.ToInt32(BackValue);
          } catch (Exception ex) {
              throw ex;
          }
      }

      /// <summary>
      /// This overload gives the procedure only the cursor; the overload below also passes
      /// AnimalID.
      /// </summary>
      public DataSet GetEpidemicForSum() {
          try {
              _provider.CommandType = CommandType.StoredProcedure;
              _provider.CommandText = "PKG_ReportInfoBySum.GetEpidemicForSum";
              _provider.SetCursor("cur_OUT", ParameterDirection.Output);
              return _provider.ExecuteDataset();
          } catch (Exception ex) {
              throw ex;
          }
      }

      public DataSet GetEpidemicForSum(int animalid) {
          try {
              _provider.CommandType = CommandType.StoredProcedure;
              _provider.CommandText = "PKG_ReportInfoBySum.GetEpidemicForSum";
              _provider.SetInt("AnimalID", animalid);
              _provider.SetCursor("cur_OUT", ParameterDirection.Output);
              return _provider.ExecuteDataset();
          } catch (Exception ex) {
              throw ex;
          }
      }


      /// <summary>
      /// This overload gives the procedure only the cursor; the overload below also passes
      /// epidemicID.
      /// </summary>
      public DataSet GetAnimalForSum() {
          try {
              _provider.CommandType = CommandType.StoredProcedure;
              _provider.CommandText = "PKG_ReportInfoBySum.GetAnimalForSum";
              _provider.SetCursor("cur_OUT", ParameterDirection.Output);
              return _provider.ExecuteDataset();
          } catch (Exception ex) {
              throw ex;
          }
      }

      public DataSet GetAnimalForSum(int epidemicID) {
          try {
              _provider.CommandType = CommandType.StoredProcedure;
              _provider.CommandText = "PKG_ReportInfoBySum.GetAnimalForSum";
              _provider.SetInt("epidemicID", epidemicID);
              _provider.SetCursor("cur_OUT", ParameterDirection.Output);
              return _provider.ExecuteDataset();
          } catch (Exception ex) {
              throw ex;
          }
      }



	}
}
