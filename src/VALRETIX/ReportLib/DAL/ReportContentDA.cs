/*
 * Reads, counts, edits and deletes report content rows keyed by LineID, in a table whose name
 * defaults to ReportContent and can be switched through the write-only TableName setter.
 * SelectReportContent pages with Oracle rownum and returns the total row count separately. Edit
 * and insert run caller-built SQL through ExecuteSQL, and two helpers run any SQL for a scalar or
 * a DataSet. All calls share one DbProvider, whose connection Dispose closes.
 */
using System;
using System.Data;
using Commons.DAL;

namespace VALRETIX.ReportLib.DAL
{
    /// <summary>
    /// 报表内容具体操作
    /// </summary>
    internal class ReportContentDA
    {
        private DbProvider _provider = DbProvider.CreateInstance();
        private string _TableName = "ReportContent";

        public ReportContentDA()
        {

        }
        /// <summary>
        /// Changing it redirects every later statement of this instance, including the count and
        /// delete statements.
        /// </summary>
        public string TableName { set { _TableName = value; } }

        /// <summary>
        /// 查询报表内容
        /// </summary>
        /// <param name="lineid">报表实例ID</param>
        /// <param name="returncolcount">返回几列数据</param>
        /// <param name="rowCount">返回记录行数</param>
        /// <returns>返回报表内容</returns>
        public DataSet SelectReportContent(int lineid, int returncolcount, bool isPage, int pageSize, int pageid, out int rowCount)
        {
            try
            {
                string strSQL = "Select contentid,";
                string strSQLbyRowNum = "Select rownum rowN,b.* ";
                DataSet ds = new DataSet();
                string ColName = "";
                // Builds the column list Col1..ColN: returncolcount 3 gives "Col1,Col2,Col3", 1
                // skips the loop and lists only Col1, and 0 yields just Col0.
                for (int i = 1; i < returncolcount; i++)
                {
                    ColName = ColName + "Col" + i.ToString() + ",";
                }
                ColName = ColName + "Col" + returncolcount.ToString();
                string wherestr = "";
                // The inner query sorts by contentid ascending before rownum is applied, so rowN
                // numbers the line's rows in contentid order; the line id is compared as a quoted
                // string.
                wherestr = " From (select VALRETIX." + _TableName + ".* from VALRETIX." + _TableName + " order by contentid) b Where LineID = '";
                wherestr = wherestr + lineid.ToString() + "'" + (isPage ? " and rownum <= " + pageSize * pageid : "");
                strSQL = strSQL + ColName + " from (" + strSQLbyRowNum + wherestr + ") a";
                // Paging keeps rowN in (pageSize*(pageid-1), pageSize*pageid]: pageSize 20 and
                // pageid 3 keep rows 41 to 60, which are then returned with the highest contentid
                // first.
                if (isPage)
                {
                    strSQL += " where rowN > " + pageSize * (pageid - 1) + " order by contentid desc ";
                }
                else
                {
                    strSQL += " order by contentid desc ";
                }

                _provider.CommandText = strSQL;
                _provider.CommandType = CommandType.Text;
                ds = _provider.ExecuteDataset();
                // rowCount is the line's full row count, unaffected by paging, and this query
                // names the table without the VALRETIX schema prefix.
                strSQL = "select count(*) from " + _TableName + " where lineid ='" + lineid.ToString() + "'";
                _provider.CommandText = strSQL;
                _provider.CommandType = CommandType.Text;
                rowCount = Convert.ToInt32(_provider.ExecuteScalar());
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 编辑报表内容
        /// </summary>
        /// <param name="updateSql">更新SQL</param>
        /// <returns>成功返回true</returns>
        public bool EditReportContent(string updateSql)
        {
            try
            {
                return ExecuteSQL(updateSql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除报表对应内容
        /// </summary>
        /// <param name="lineid">报表实例ID</param>
        /// <param name="contentid"></param>
        /// <returns></returns>
        public bool DeleteReportContent(int lineid, int contentid)
        {
            try
            {
                string strReportSQL = "Delete " + _TableName + " where lineid ='" + lineid.ToString() + "'";
                // A nonzero contentid removes only that row of the line; zero removes every row of
                // the line.
                if (contentid!=0)
                {
                    strReportSQL += " AND contentid = '"+contentid+"'";
                    _provider.CommandText = strReportSQL;
                    _provider.CommandType = CommandType.Text;
                    _provider.ExecuteNonQuery();
                }else
                {
                    _provider.CommandText = strReportSQL;
                    _provider.CommandType = CommandType.Text;
                    _provider.ExecuteNonQuery();
                    strReportSQL = "delete " + _TableName + " where lineid ='" + lineid.ToString() + "'";
                    _provider.CommandText = strReportSQL;
                    _provider.CommandType = CommandType.Text;
                    _provider.ExecuteNonQuery();
                }
                // True whenever no exception occurred, even if no row matched.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 插入报表内容
        /// </summary>
        /// <param name="strsql">执行SQL</param>
        /// <returns>成功返回true</returns>
        public bool InsertReportContent(string strsql)
        {
            try
            {
                return ExecuteSQL(strsql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns true whenever the statement runs without an exception, whatever number of rows
        /// it touched; EditReportContent and InsertReportContent pass this result on.
        /// </summary>
        private bool ExecuteSQL(string strsql)
        {
            try
            {
                _provider.CommandText = strsql;
                _provider.CommandType = CommandType.Text;
                _provider.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int ExecuteSQLForRecort(string strsql)
        {
            try
            {
                _provider.CommandText = strsql;
                _provider.CommandType = CommandType.Text;
                object obj = _provider.ExecuteScalar();
                // A null result becomes 0; a DBNull value makes Convert.ToInt32 throw
                // InvalidCastException.
                return Convert.ToInt32(obj == null ? "0" : obj);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet RunSQLReturnDataSet(string strsql)
        {
            try
            {
                DataSet ds = new DataSet();
                _provider.CommandText = strsql;
                _provider.CommandType = CommandType.Text;
                ds = _provider.ExecuteDataset();
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Dispose 与 IDisposable 成员

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a true argument closes the shared connection.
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
