/*
 * Writes custom report definitions and runs SQL text through one DbProvider kept for the object's
 * lifetime. AddReportCustom inserts a ReportInfo row using named bind parameters. ExecuteSQL runs
 * caller-supplied text after stripping "&nbsp;" and CRLF. ExecuteSQLByProcedure passes SQL text
 * and a table name to the stored procedure PKG_ReportInfoBySum.Create_Table. Dispose closes the
 * connection.
 */
using System;
using System.Data;
using Commons.DAL;
using Commons.Log;
using VALRETIX.ReportLib.Entities;

namespace VALRETIX.ReportLib.DAL
{
    public class ReportCustomDA
    {
        DbProvider _provider = DbProvider.CreateInstance();

        internal int AddReportCustom(ReportInfo info)
        {
            // IsShow is always written as 1, so every report added here starts with IsShow = 1.
            int istrue = 1 ;
            // The bind names match the SetString calls below. CreateTime is passed as text and
            // converted by TO_DATE, so it must follow 'YYYY-MM-DD HH24:MI:SS'.
            string sql = "Insert into ReportInfo(Reporttitle,ownerID,Duration,category,unitlevel,createSQL,TableName,IsShow,CreateTime)"+
                "values(:ReportTitle,:OwnerId,:Duration,:Category,:UnitLevel,:CreateSQL,:TableName,:IsShow,TO_DATE(:CreateTime,'YYYY-MM-DD HH24:MI:SS'))";

            _provider.CommandText = sql;
            _provider.CommandType = CommandType.Text;
            // Every value, numbers included, is turned into a string with Convert.ToString,
            // cleaned, and bound as text.
            _provider.SetString("ReportTitle", CleanValue(Convert.ToString(info.ReportTitle)));
            _provider.SetString("OwnerId", CleanValue(Convert.ToString(info.OwnerId)));
            // Duration is cast to int first, so the stored value is the enum's number and not its
            // name.
            _provider.SetString("Duration", CleanValue(Convert.ToString((int)info.Duration)));
            _provider.SetString("Category", CleanValue(Convert.ToString(info.ReportCategory)));
            _provider.SetString("UnitLevel", CleanValue(Convert.ToString(info.UnitLevel)));
            _provider.SetString("CreateSQL", CleanValue(Convert.ToString(info.CreateSQL)));
            _provider.SetString("TableName", CleanValue(Convert.ToString(info.TableName)));
            _provider.SetString("IsShow", CleanValue(Convert.ToString(istrue)));
            _provider.SetString("CreateTime", CleanValue(Convert.ToString(info.CreateTime)));
            return _provider.ExecuteNonQuery();
        }

        /// <summary>
        /// Removes "&amp;nbsp;" entities and CRLF pairs; a lone "\r" or "\n" remains. Example:
        /// "Total&amp;nbsp;\r\nRows" becomes "TotalRows".
        /// </summary>
        private static string CleanValue(string value)
        {
            return value == null ? null : value.Replace("&nbsp;", "").Replace("\r\n", "");
        }

        internal int ExecuteSQL(string sql)
        {
            // Applies the same cleaning as CleanValue and then trims. A null sql throws
            // NullReferenceException here.
            sql = sql.Replace("&nbsp;", "").Replace("\r\n", "").Trim();
            _provider.CommandText = sql;
            _provider.CommandType = CommandType.Text;
            return _provider.ExecuteNonQuery();
        }

        public void ExecuteSQLByProcedure(string sql, string tablename)
        {
           
            DataSet myDataSet = new DataSet();
           
            // CommandType must be StoredProcedure so that CommandText is read as a procedure name.
            // The parameter names CreateSQL and TableName must match the procedure's own
            // parameters.
            _provider.CommandType = CommandType.StoredProcedure;
            _provider.CommandText = "PKG_ReportInfoBySum.Create_Table";
            _provider.SetString("CreateSQL", sql);
            _provider.SetString("TableName", tablename);
            myDataSet = _provider.ExecuteDataset();
        }
       
        #region IDisposable 成员

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            _provider.CloseConnection();
        }

        #endregion
    }
}
