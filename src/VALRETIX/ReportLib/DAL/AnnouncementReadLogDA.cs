/*
 * Builds SQL text for the ANNOUNCEMENTREADLOG table by string concatenation and runs it through
 * one DbProvider held for the object's lifetime. Select, UpdateRead and UpdateRemove share one
 * filter scheme: start from "where 1=1" and append an AND clause for each entity field that
 * differs from its skip value, then append an optional READTIMEQUERY fragment. Insert writes one
 * row and GetUnReadCount returns a scalar count. Dispose closes the provider connection, and the
 * business layer calls it after each operation.
 */
using System;
using System.Data;
using Commons.DAL;
using Commons.Log;
using VALRETIX.ReportLib.Entities;

namespace VALRETIX.ReportLib.DAL
{
    public class AnnouncementReadLogDA
    {
        /// <summary>
        /// Shared by every method of the instance. Each method overwrites CommandText and
        /// CommandType before executing, so calls on one instance must not overlap.
        /// </summary>
        DbProvider _provider = DbProvider.CreateInstance();

        public AnnouncementReadLogDA()
        {
        }

        /// <summary>
        /// Doubles single quotes so a text value stays inside its quoted SQL literal; null comes
        /// back as null. Example: O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public DataSet Select(ANNOUNCEMENTREADLOG announcement)
        {
            DataSet ds = new DataSet();
            // "where 1=1" lets every later condition start with AND, whether or not another
            // condition came before it.
            string SQL ="Select * from ANNOUNCEMENTREADLOG where 1=1 ";
            try
            {
                // Each check skips a field left at its skip value: 0 for the ids, -1 for READ and
                // REMOVE, empty for READTIME. Example: ANNOUNCEMENTID 7 and READ 0, with READTIME
                // empty and the rest at their skip values, gives "where 1=1 AND ANNOUNCEMENTID = 7
                // AND READ = '0' order by READTIME desc".
                if (announcement.ANNOUNCEMENTID != 0)
                {
                    SQL = SQL + " AND ANNOUNCEMENTID = " + announcement.ANNOUNCEMENTID ;
                } 
                if (announcement.READ != -1)
                {
                    SQL = SQL + " AND READ = '" + announcement.READ + "'";
                }
                if (announcement.READLOGID != 0)
                {
                    SQL = SQL + " AND READLOGID = '" + announcement.READLOGID + "'";
                }
                if (announcement.READTIME != "")
                {
                    // READTIME must match the Oracle TO_DATE mask 'YYYY-MM-DD HH24:MI:SS'. Any
                    // other layout makes the database reject the statement.
                    SQL = SQL + " AND READTIME = TO_DATE('" + EscapeSql(announcement.READTIME) + "','YYYY-MM-DD HH24:MI:SS')";
                }
                if (announcement.RECEIVERUNITID != 0 )
                {
                    SQL = SQL + " AND RECEIVERUNITID = " + announcement.RECEIVERUNITID ;
                }
                if (announcement.REMOVE != -1)
                {
                    SQL = SQL + " AND REMOVE = '" + announcement.REMOVE + "'";
                }
                // Appended verbatim after AND, so it must be a complete SQL condition on its own.
                if (announcement.READTIMEQUERY != "" && announcement.READTIMEQUERY != null)
                {
                    SQL =SQL + (" AND " + announcement.READTIMEQUERY);
                }
                // Newest read time first.
                SQL += " order by READTIME desc";
                _provider.CommandText = SQL;
                _provider.CommandType = CommandType.Text;
                ds = _provider.ExecuteDataset();
                return ds;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public int Insert(ANNOUNCEMENTREADLOG announcement)
        {
            int rowsAffect = 0;
            string SQL = "Insert into AnnouncementReadLog(ANNOUNCEMENTID,READ,READTIME,RECEIVERUNITID,REMOVE) values(";
               
            // Values follow the column order ANNOUNCEMENTID, READ, READTIME, RECEIVERUNITID,
            // REMOVE. READLOGID is not listed, so this statement gives it no value. READTIME must
            // follow the same TO_DATE mask as in Select.
            SQL = SQL + "'" + announcement.ANNOUNCEMENTID + "'," + "'"  +  announcement.READ + "'" + "," + "TO_DATE('" + EscapeSql(announcement.READTIME) + "','YYYY-MM-DD HH24:MI:SS')"+ ","  
                + announcement.RECEIVERUNITID + "," +  "'" + announcement.REMOVE   + "')";
            try
            {
                _provider.CommandText = SQL;
                _provider.CommandType = CommandType.Text;
                rowsAffect = _provider.ExecuteNonQuery();
                return rowsAffect;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public int UpdateRead(ANNOUNCEMENTREADLOG announcement)
        {
            int rowsAffect = 0;
            // Sets READ to 1 and the read time to the database's current time on every row the
            // filter matches. With all fields at their skip values and no READTIMEQUERY, that is
            // every row in the table.
            string SQL = "Update AnnouncementReadLog set READ = 1,readtime = sysdate Where 1=1 ";
            try
            {
                if (announcement.ANNOUNCEMENTID != 0)
                {
                    SQL = SQL + " AND ANNOUNCEMENTID = " + announcement.ANNOUNCEMENTID;
                }
                if (announcement.READ != -1)
                {
                    SQL = SQL + " AND READ = '" + announcement.READ + "'";
                }
                if (announcement.READLOGID != 0)
                {
                    SQL = SQL + " AND READLOGID = '" + announcement.READLOGID + "'";
                }
                if (announcement.READTIME != "")
                {
                    SQL = SQL + " AND READTIME = TO_DATE('" + EscapeSql(announcement.READTIME) + "','YYYY-MM-DD HH24:MI:SS')";
                }
                if (announcement.RECEIVERUNITID != 0)
                {
                    SQL = SQL + " AND RECEIVERUNITID = " + announcement.RECEIVERUNITID;
                }
                if (announcement.REMOVE != -1)
                {
                    SQL = SQL + " AND REMOVE = '" + announcement.REMOVE + "'";
                }
                if (announcement.READTIMEQUERY != "" && announcement.READTIMEQUERY != null)
                {
                    SQL = SQL + (" AND " + announcement.READTIMEQUERY);
                }
                _provider.CommandText = SQL;
                _provider.CommandType = CommandType.Text;
                rowsAffect = _provider.ExecuteNonQuery();
                return rowsAffect;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public int UpdateRemove(ANNOUNCEMENTREADLOG announcement)
        {
            int rowsAffect = 0;
            // Only REMOVE changes; READ and READTIME keep their values.
            string SQL = "Update AnnouncementReadLog set REMOVE = 1 Where 1=1 ";
            try
            {
                if (announcement.ANNOUNCEMENTID != 0)
                {
                    SQL = SQL + " AND ANNOUNCEMENTID = " + announcement.ANNOUNCEMENTID;
                }
                if (announcement.READ != -1)
                {
                    SQL = SQL + " AND READ = '" + announcement.READ + "'";
                }
                if (announcement.READLOGID != 0)
                {
                    SQL = SQL + " AND READLOGID = '" + announcement.READLOGID + "'";
                }
                if (announcement.READTIME != "")
                {
                    SQL = SQL + " AND READTIME = TO_DATE('" + EscapeSql(announcement.READTIME) + "','YYYY-MM-DD HH24:MI:SS')";
                }
                if (announcement.RECEIVERUNITID != 0)
                {
                    SQL = SQL + " AND RECEIVERUNITID = " + announcement.RECEIVERUNITID;
                }
                if (announcement.REMOVE != -1)
                {
                    SQL = SQL + " AND REMOVE = '" + announcement.REMOVE + "'";
                }
                if (announcement.READTIMEQUERY != "" && announcement.READTIMEQUERY != null)
                {
                    SQL = SQL + (" AND " + announcement.READTIMEQUERY);
                }
                _provider.CommandText = SQL;
                _provider.CommandType = CommandType.Text;
                rowsAffect = _provider.ExecuteNonQuery();
                return rowsAffect;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public int GetUnReadCount(int unitid)
        {
            try
            {
                // unitid is written as a quoted literal. The query counts rows that are unread
                // (read=0) and not removed (remove=0).
                string SQL = "select count(*) from ANNOUNCEMENTREADLOG where read=0 and remove =0 and RECEIVERUNITID = '"+ unitid.ToString()+ "'";
                 
                _provider.CommandText = SQL;
                _provider.CommandType = CommandType.Text;
                // ExecuteScalar returns the single count(*) value. count(*) is never null, so a
                // unit with no matching rows gives 0.
                int count = Convert.ToInt32(_provider.ExecuteScalar());
                return count;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #region IDisposable

        /// <summary>
        /// Runs the disposing path, which closes the provider connection; the business layer calls
        /// this in finally after each operation.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When disposing is false nothing happens. Only the true path closes the connection.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            _provider.CloseConnection();
        }

        #endregion
    }
}
