/*
 * Reads and writes reverse-entry report content rows in a table whose name defaults to
 * ReportContent and can be changed through TableName. Each public method creates its own
 * ReportContentDA, points it at the current table name and does its work inside try/catch. Any
 * exception is logged and turned into a neutral result (null, false or a message), and the DA is
 * disposed in finally. Write methods first check every named cell against the table's real columns
 * with CheckColumnNames. They then build the SQL text from CellData lists through the private
 * builders, which quote each value through EscapeSql.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace VALRETIX.ReportLib.BLL
{
    public class ReportContentBL
    {
        /// <summary>
        /// Every DA created here, every generated statement and the column check all use this name,
        /// so a new value applies to all later calls on this instance.
        /// </summary>
        private string _TableName = "ReportContent";

        public ReportContentBL()
        {
        }

        public virtual void Dispose() { }

        /// <summary>
        /// 表名称
        /// </summary>
        public string TableName
        {
            set { _TableName = value; }
            get { return _TableName; }
        }

        /// <summary>
        /// 获取固定的ReportDataset
        /// </summary>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        public Entities.ReportDataSet GetReportDataSet(Entities.ReportDataSet dataSet)
        {
            return null;
        }

        /// <summary>
        /// 查询填报数据记录
        /// </summary>
        /// <returns>返回dataset数据集</returns>
        public DataSet SelectReportContect(int lineid,int returncolcount,bool isPage, int pageSize, int pageID, out int rowCount)
        {
            // The paging values go unchanged to ReportContentDA.SelectReportContent. On any
            // exception the method returns null with rowCount 0, so callers must check for null
            // rather than for an empty DataSet.
            DataSet ds = new DataSet();
            VALRETIX.ReportLib.DAL.ReportContentDA contentda = new VALRETIX.ReportLib.DAL.ReportContentDA();
            contentda.TableName = this._TableName;
            try
            {
                rowCount = 0;
                ds = contentda.SelectReportContent(lineid, returncolcount, isPage, pageSize, pageID, out rowCount);
            }
            catch (Exception er)
            {
                rowCount = 0;
                Commons.Log.Log.WriteError(new Commons.Log.LogMsg("ReportContentBL.SelectReportContect(int lineid):" + er.Message));
                ds = null;
            }
            finally
            {
                contentda.Dispose();
            }
            return ds;
        }


        /// <summary>
        /// 编辑反向录入
        /// </summary>
        /// <param name="contentid"></param>
        /// <param name="fixcol"></param>
        /// <param name="datacol"></param>
        /// <param name="unitlevel"></param>
        /// <returns></returns>
        public bool EditReportContent(int contentid,List<CellData> fixcol, List<CellData> datacol, string unitlevel)
        {
            // Returns true whenever the UPDATE call returns without an exception. The DA call's
            // result is not read, so the number of affected rows does not change the answer.
            bool flag = false;
            VALRETIX.ReportLib.DAL.ReportContentDA contentda = new VALRETIX.ReportLib.DAL.ReportContentDA();
            contentda.TableName = this._TableName;
            try
            {
                string sql = "";
                if (unitlevel == "3")
                {
                    sql = "Update " + this._TableName + " Set ";
                }
                else
                {
                    sql = "Update  " + this._TableName + " Set ";
                }

                // Column names are checked against the table schema before being pasted into the
                // SET clause. An unknown name throws ArgumentException, which is logged below, and
                // the method returns false without running any UPDATE.
                CheckColumnNames(contentda, datacol);
                sql += getUpdateSql(fixcol,  datacol);
                // contentid is an int, so the quoted literal holds only digits. Example: datacol
                // [{A,"x"},{B,null}] with contentid 12 gives Update ReportContent Set A = 'x',B =
                // '0' where contentid = '12'.
                sql = sql + " where contentid = '" + contentid + "'";

                //执行Update语句
                contentda.EditReportContent(sql);

                flag = true;
            }
            catch (Exception er)
            {
                Commons.Log.Log.WriteError(new Commons.Log.LogMsg("ReportContentBL.EditReportContent():" + er.Message));
                flag = false;
            }
            finally
            {
                contentda.Dispose();
            }
            return flag;
        }

        /// <summary>
        /// /取得update的sql 
        /// </summary>
        /// <param name="fixcol"></param>
        /// <param name="datacol"></param>
        /// <returns></returns>
        private string getUpdateSql(List<CellData> fixcol,  List<CellData> datacol)
        {
            // Builds name = 'value', pairs from the cells that have a non-null name, in list
            // order.
            string retstr = "";
            foreach (CellData ind in datacol)
            {
                if (ind.cellName != null)
                {
                    retstr += ind.cellName;
                    retstr += " = '";
                    // A null value is written as '0', while non-null values are escaped so an
                    // embedded quote cannot end the literal.
                    retstr += (ind.cellValue == null ? "0" : EscapeSql(ind.cellValue)) + "',";
                }
            }

            // Drops the trailing comma. If no cell has a name, retstr is empty and Substring(0,
            // -1) throws ArgumentOutOfRangeException, which EditReportContent catches and reports
            // as false.
            return retstr.Substring(0, retstr.Length - 1);
        }

        /// <summary>
        /// 删除反向录入数据
        /// </summary>
        /// <param name="lineid">表行标识</param>
        /// <param name="contentid">内容标识</param>
        /// <returns></returns>
        public bool DeleteReportContent(int lineid,string contentid)
        {
            bool flag = false;
            VALRETIX.ReportLib.DAL.ReportContentDA contentda = new VALRETIX.ReportLib.DAL.ReportContentDA();
            contentda.TableName = this._TableName;
            try
            {
               // contentid arrives as text. Non-numeric text makes Convert.ToInt32 throw
               // FormatException, which is logged and gives false. A null string converts to 0.
               flag= contentda.DeleteReportContent(lineid,Convert.ToInt32(contentid));
           }
            catch (Exception er)
            {
                Commons.Log.Log.WriteError(new Commons.Log.LogMsg("ReportContentBL.DeleteReportContent():" + er.Message));
                flag = false;
            }
            finally
            {
                contentda.Dispose();
            }
            return flag;
        
        }


        /// <summary>
        /// 插入反相录入记录
        /// </summary>
        /// <param name="lineid">表行标识</param>
        /// <param name="insertcell">录入的值</param>
        /// <returns></returns>
        public string InsertReportContent(int lineid, List<CellData> insertcell, List<CellData> strColType)
        {
            // Returns an empty string on success, a duplicate notice when a matching row already
            // exists, or a failure message after any exception, so callers test for the empty
            // string.
            string msg = "";
            VALRETIX.ReportLib.DAL.ReportContentDA contentda = new VALRETIX.ReportLib.DAL.ReportContentDA(); 
            contentda.TableName = this._TableName;
            try
            {
                // strColType supplies the key columns for the duplicate check and insertcell the
                // values to insert. Both are validated first, so no unknown name reaches either
                // statement.
                CheckColumnNames(contentda, strColType);
                CheckColumnNames(contentda, insertcell);
                // If strColType is empty, getSelectSql returns a Where 1=2 query that matches no
                // row, so the duplicate check cannot block the insert.
                if (contentda.ExecuteSQLForRecort(getSelectSql(strColType, lineid)) > 0)
                {
                    msg = "已经存在此条相关记录！";
                }
                else
                {
                    CellData cd;
                    cd = getInsertSql(insertcell);
                    string sql = "";
                    // Example: lineid 7 with insertcell [{Name,"a"},{Qty,"3"}] gives insert into
                    // ReportContent(LineID,Name,Qty) Values(7,'a','3'). LineID always comes first
                    // and is written unquoted.
                    sql = "insert into  " + this._TableName + "(LineID,";
                    sql = sql + cd.cellName + ")";
                    sql = sql + " Values(" + lineid + ",";
                    sql = sql + cd.cellValue + ")";

                    contentda.InsertReportContent(sql);
                    msg = "";
                }
            }
            catch (Exception er)
            {
                Commons.Log.Log.WriteError(new Commons.Log.LogMsg("ReportContentBL.InsertReportContent(int lineid,List<CellData> insertcell):" + er.Message));
                msg = "添加失败";
            }
            finally
            {
                contentda.Dispose();
            }
            return msg;
        }



        /// <summary>
        /// 插入反相录入记录
        /// </summary>
        /// <param name="lineid">表行标识</param>
        /// <param name="insertcell">录入的值</param>
        /// <returns></returns>
        private bool InsertReportContent(int lineid, List<CellData> insertcell)
        {
            // Unlike the public overload, insertcell is both the duplicate key and the row to
            // insert. An existing match counts as success and returns true without inserting;
            // otherwise the DA's insert result is returned.
            bool flag = false;
            VALRETIX.ReportLib.DAL.ReportContentDA contentda = new VALRETIX.ReportLib.DAL.ReportContentDA();
            contentda.TableName = this._TableName;
            try
            {
                CheckColumnNames(contentda, insertcell);
                if (contentda.ExecuteSQLForRecort(getSelectSql(insertcell, lineid)) > 0)
                {
                    flag = true;
                }
                else
                {
                    CellData cd;
                    cd = getInsertSql(insertcell);
                    string sql = "insert into " + this._TableName + "(LineID,";
                    sql = sql + cd.cellName + ")";
                    sql = sql + " Values(" + lineid + ",";
                    sql = sql + cd.cellValue + ")";

                    flag = contentda.InsertReportContent(sql);
                }
            }
            catch (Exception er)
            {
                Commons.Log.Log.WriteError(new Commons.Log.LogMsg("ReportContentBL.InsertReportContent(int lineid,List<CellData> insertcell):" + er.Message));
                flag = false;
            }
            finally
            {
                contentda.Dispose();
            }
            return flag;
        }

        /// <summary>
        /// 取得插入数据的sql语句
        /// </summary>
        /// <param name="insertcell">插入的cell集合</param>
        /// <returns>返回插入sql</returns>
        private CellData getInsertSql(List<CellData> insertcell)
        {
            // Returns the column list in cellName and the matching quoted value list in cellValue
            // of one CellData, in the same order. Cells with a null name are skipped. A null value
            // becomes '' here, not '0' as in getUpdateSql. With no named cell, the Substring calls
            // throw ArgumentOutOfRangeException.
            string retfname = "";
            string retfvalue = "";
            CellData retcw = new CellData();
            foreach (CellData ind in insertcell)
            {
                if (ind.cellName != null)
                {
                    retfname += ind.cellName + ",";
                    retfvalue += "'" + EscapeSql(ind.cellValue) + "',";
                }
            }

            retcw.cellName = retfname.Substring(0, retfname.Length - 1);
            retcw.cellValue = retfvalue.Substring(0, retfvalue.Length - 1); ;

            return retcw;
        }

        /// <summary>
        /// 获取 select语句
        /// </summary>
        /// <param name="insertcell"></param>
        /// <param name="lineid"></param>
        /// <returns></returns>
        private string getSelectSql(List<CellData> insertcell, int lineid)
        {
            // An empty list yields a query whose Where 1=2 matches no row.
            if (insertcell.Count <= 0)
                return "Select ContentID from " + this._TableName + " Where 1=2 ";
            string retSql = "Select ContentID from " + this._TableName + " Where lineid = '" + lineid.ToString() + "' and ";
            foreach (CellData ind in insertcell)
            {
                if (ind.cellName != null)
                {
                    retSql += " " + ind.cellName + " = ";
                    retSql += "'" + EscapeSql(ind.cellValue) + "' and";
                }
            }

            // Removes the three characters of the and appended after the last named cell. Example:
            // lineid 5 with [{A,"x"}] gives Select ContentID from ReportContent Where lineid = '5'
            // and  A = 'x' followed by one space.
            retSql = retSql.Substring(0, retSql.Length - 3);

            return retSql;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(object value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal, e.g.
            // it's becomes it''s. Null becomes an empty string.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 校验列名是否为本表中已存在的列
        /// </summary>
        /// <param name="contentda"></param>
        /// <param name="cells"></param>
        private void CheckColumnNames(VALRETIX.ReportLib.DAL.ReportContentDA contentda, List<CellData> cells)
        {
            // The Where 1=2 query returns no rows but still fills in the table's columns, so each
            // call costs one round trip and reads no data. The public InsertReportContent pays
            // this twice.
            DataSet schema = contentda.RunSQLReturnDataSet("Select * from " + this._TableName + " Where 1=2 ");
            DataColumnCollection columns = schema.Tables[0].Columns;
            foreach (CellData cell in cells)
            {
                // Cells with a null name are skipped, matching the builders, which also ignore
                // them.
                if (cell.cellName != null && !columns.Contains(cell.cellName))
                {
                    throw new ArgumentException("Unknown column: " + cell.cellName);
                }
            }
        }

        /// <summary>
        /// 根据SQL语句生成数据集
        /// </summary>
        /// <param name="strsql"></param>
        /// <returns></returns>
        public DataSet RunSQLReturnDataSet(string strsql)
        {
            // Runs the caller's SQL text as given through a fresh DA. It returns null instead of
            // throwing when the query fails.
            DataSet ds = new DataSet();
            VALRETIX.ReportLib.DAL.ReportContentDA contentda = new VALRETIX.ReportLib.DAL.ReportContentDA();
            contentda.TableName = this._TableName;
            try
            {
                ds = contentda.RunSQLReturnDataSet(strsql);
            }
            catch (Exception ex)
            {
                Commons.Log.Log.WriteError(new Commons.Log.LogMsg("ReportContentBL.RunSQLReturnDataSet(string strsql):" + ex.Message));
                ds = null;
            }
            finally
            {
                contentda.Dispose();
            }
            return ds;
        }
    }
}
