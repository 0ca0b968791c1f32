/*
 * Returns UnitID and ShortName of every report unit that is not the given id and not on any level
 * that id's unit is on, ordered by UnitID. It uses one DbProvider per instance, and Dispose closes
 * that provider's connection.
 */
using System;
using Commons.DAL;
using System.Data;

namespace VALRETIX.ReportLib.DAL
{
    public class UnitInfoDA 
    {
        DbProvider _provider = DbProvider.CreateInstance();

        public UnitInfoDA()
        {
     
        }

        public DataTable Select(string NotInUnitID)
        {
            DataSet ds = new DataSet();
            // Both :unitid placeholders take the same bound value. Because it is one bind
            // parameter, IN (:unitid) compares against a single value, not a comma-separated list.
            string SQL = "Select UnitID,ShortName from ReportUnit where unitlevel not in (select unitlevel from reportunit where unitid in (:unitid)) and unitid not in (:unitid) ";

            SQL += " order by UnitID ";
            try
            {
                _provider.CommandText = SQL;
                _provider.CommandType = CommandType.Text;
                _provider.SetString(":unitid", NotInUnitID);
                ds = _provider.ExecuteDataset();
                // Only the first table of the result is returned.
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #region IDisposable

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
