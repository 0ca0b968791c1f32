/*
 * Reads and updates the reportinfo table to list reports, check names and set visibility. Select
 * and CompositiveQuery use the same unit-based rules to pick which reports of a category a unit
 * may see: the first returns a DataSet and the second an IDataReader. The two name counts serve
 * ReportCustom.HasReportName, and SetShow writes the ISSHOW flag that those filters test.
 */
using System;
using System.Data;
using Commons.DAL;

namespace VALRETIX.ReportLib.DAL
{
	/// <summary>
	/// DA for ReportInfo
	/// </summary>
	class ReportInfoDA
	{
		private Commons.DAL.DbProvider _provider = Commons.DAL.DbProvider.CreateInstance();
	 
		public ReportInfoDA()
		{
		}

		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// 查找
		/// </summary>
		/// <param name="unitInfo">检索用的单位信息</param>
		/// <param name="reportCategory">报表类别</param>
		/// <returns></returns>
		public DataSet Select(Entities.UnitInfo unitInfo, int reportCategory)
		{
			string commandText = "select * from reportinfo where category = " + reportCategory.ToString();
			DataSet resultds = new DataSet();
			try
			{
				// With no unit the query is skipped and an empty DataSet is returned.
				if (unitInfo != null)
				{
					// District units see only shown reports at district level, and units at any
					// other known level except Bereau see only shown reports they own. Level -1,
					// as UserInfoBL sets for a missing UnitLevel, and Bereau get every report of
					// the category, hidden ones included.
					if (unitInfo.Level == (int)Entities.EnumUnitLevel.Disctrict)
					{
						commandText += " and ISSHOW = 1  and unitlevel = " + Convert.ToInt32(Entities.EnumUnitLevel.Disctrict).ToString();
					}
					else if (unitInfo.Level != -1 &&
							unitInfo.Level != (int)Entities.EnumUnitLevel.Bereau &&
							unitInfo.Level != (int)Entities.EnumUnitLevel.Disctrict)
					{
                        commandText += " and ISSHOW = 1 and ownerid = " + unitInfo.UnitId.ToString();
					}
					commandText += " order by duration";
					this._provider.CommandText = commandText;
					this._provider.CommandType = System.Data.CommandType.Text;
					resultds = this._provider.ExecuteDataset();
				}
				return resultds;
			}
			catch (Exception Ex)
			{
				throw Ex;
			}
		}

        public DataSet SelectByReportID(int ReportID)
        {
            string commandText = "select * from reportinfo where ReportID = " + ReportID.ToString();
            DataSet resultds = new DataSet();
            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;
                resultds = this._provider.ExecuteDataset();
                return resultds;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public object SelectCountByReportName(string reportname)
        {
            // Exact title match; the scalar is returned as an object and converted by the caller.
            string commandText = "select Count(*) from reportinfo where ReportTitle = '" + EscapeSql(reportname) + "'";
            DataSet resultds = new DataSet();
            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;
                return this._provider.ExecuteScalar();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public object SelectCountByReportName(string reportname, string tablename)
        {
            // OR makes this count reports that share either the title or the table name, so a
            // clash on either one makes HasReportName true.
            string commandText = "select Count(*) from reportinfo where ReportTitle = '" + EscapeSql(reportname) + "' or TableName = '" + EscapeSql(tablename) + "'";
            DataSet resultds = new DataSet();
            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;
                return this._provider.ExecuteScalar();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

		/// <summary>
		///  查找
		/// </summary>
		/// <param name="unitInfo">检索用的单位信息</param>
		/// <param name="reportCategory">报表类别</param>
		/// <returns></returns>
		public IDataReader CompositiveQuery(Entities.UnitInfo unitInfo, int reportCategory)
		{
			string commandText = "select * from reportinfo where category = " + reportCategory.ToString();
			// Unlike Select, a null unit still runs the query and returns every report of the
			// category unsorted, and the owner branch does not require ISSHOW = 1.
			if (unitInfo != null)
			{
				if (unitInfo.Level == (int)Entities.EnumUnitLevel.Disctrict)
				{
					commandText += " and ISSHOW=1 and unitlevel = " + Convert.ToInt32(Entities.EnumUnitLevel.Disctrict).ToString();
				}
				else if (unitInfo.Level != -1 &&
						unitInfo.Level != (int)Entities.EnumUnitLevel.Bereau &&
						unitInfo.Level != (int)Entities.EnumUnitLevel.Disctrict)
				{
					commandText += " and ownerid = " + unitInfo.UnitId.ToString();
				}
				commandText += " order by duration";
			}
			IDataReader reader;
			try
			{
				this._provider.CommandText = commandText;
				this._provider.CommandType = System.Data.CommandType.Text;
				reader = this._provider.ExecuteReader();
				return reader;
			}
			catch (Exception Ex)
			{
				throw Ex;
			}
		}

		public bool SetShow(int reportid, int isshow)
		{
			int affectedRows = 0;
			
			try
			{
				// isshow is concatenated and reportid is filled in by string.Format; the result is
				// true when at least one row changed, so an unknown ID gives false.
				this._provider.CommandText = string.Format("update Reportinfo set isShow=" + isshow.ToString() + " where ReportID={0}",reportid);
				this._provider.CommandType = System.Data.CommandType.Text;
				affectedRows = this._provider.ExecuteNonQuery();
				return affectedRows > 0;
			}
			catch (Exception Ex)
			{
				throw Ex;
			}
		}

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        /// <param name="disposing"></param>
        public virtual void Dispose(bool disposing)
        {
            // A false argument skips closing, and only the parameterless Dispose passes true.
            if (!disposing)
            {
                return;
            }
            this._provider.CloseConnection();
        }

        #endregion
    }
}
