/*
 * Data access for report users and units, building SQL text directly and running it through a
 * DbProvider instance created in each method. String values quoted into these statements go
 * through Escape, which doubles single quotes, while UpdateTest runs the caller's SQL as given.
 * Passwords are compared and stored only in the form produced by Commons.Security.Encrypt.EnCrypt.
 * Login counts matching rows, SelectUser fills a UserInfo from a join with ReportUnit, and the
 * update methods return affected-row counts or success flags; errors are rethrown as new Exception
 * objects carrying the original's text.
 */
using System;
using Commons.DAL;
using VALRETIX.ReportLib.Entities;
using System.Security.Cryptography;
using System.Data;

namespace VALRETIX.ReportLib.DAL
{
    class userDAL
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string Escape(string value)
        {
            // Doubling a quote keeps it inside the SQL string literal, so it's becomes it''s; a
            // null input returns null, which concatenates as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        public bool UserLogin(UserInfo ui)
        {
            bool bRes = false;
            string sqlstr;
            int nCount;
            // The plain password is encrypted first and the ciphertext is matched, so
            // REPORTUSER.PASSWORD must hold values in the same encrypted form.
            string encryptPwd = Commons.Security.Encrypt.EnCrypt(ui.Password);
            sqlstr = "select COUNT(*) from REPORTUSER where USERNAME='" + Escape(ui.UserName) + "' and PASSWORD='" + Escape(encryptPwd) + "'";
            DbProvider dbp = DbProvider.CreateInstance();
            try
            {

                dbp.CommandText = sqlstr;
                nCount = Convert.ToInt16(dbp.ExecuteScalar());
                // Login succeeds only on exactly one match; no match and duplicate username and
                // password rows both return false.
                if (nCount == 1)
                {
                    bRes = true;
                }
            }
            catch (Exception ep)
            {
                // ToString keeps the original exception's type name and stack trace in the new
                // message.
                throw new Exception(ep.ToString());
            }
            return bRes;
        }


        UserInfo userinfo = new UserInfo();
        /// <summary>
        /// 更新用户密码
        /// </summary>
        public bool UpdatePassWord(UserInfo ui)
        {
            string encryptPwd = Commons.Security.Encrypt.EnCrypt(ui.Password);
            string sqlstr;
            bool bRes;
            sqlstr = "update reportuser set password='" + Escape(encryptPwd) + "' where username='" + Escape(ui.UserName) + "'";
            bRes = false;
            DbProvider dbp = DbProvider.CreateInstance();
            try
            {
                dbp.CommandText = sqlstr;
                // Success requires exactly one updated row: a missing user gives 0 and false, and
                // duplicated usernames give false even though their rows have already been
                // updated.
                if (dbp.ExecuteNonQuery() == 1)
                {
                    bRes = true;
                }
            }
            catch (Exception ep)
            {
                throw new Exception(ep.ToString());
            }
            return bRes;
        }


        /// <summary>
        /// 为登陆页而重写
        /// </summary>
        public UserInfo SelectUser(string username)
        {
            UserInfo userInfo = new UserInfo();

            // The inner join means a user whose unitid has no ReportUnit row is treated as not
            // found.
            string sql = "select reportuser.*,reportunit.unitname,reportunit.unitlevel,reportunit.regionid from reportuser inner join reportunit on reportuser.unitid=reportunit.unitid where username='" + Escape(username) + "'";
            DbProvider dbp = DbProvider.CreateInstance();
            try
            {
                dbp.CommandText = sql;
                dbp.CommandType = CommandType.Text;
                IDataReader reader = dbp.ExecuteReader();
                // Only the first row is read, and the regionid column selected above is not copied
                // into userInfo.
                if (reader != null && reader.Read())
                {
                    // UserId goes through int.Parse, so a DBNull id becomes an empty string,
                    // throws FormatException and surfaces as the wrapped exception.
                    userInfo.UserId = int.Parse(reader["UserId"] == DBNull.Value ? string.Empty : Convert.ToString(reader["UserId"]));
                    userInfo.UserName = reader["UserName"] == DBNull.Value ? string.Empty : Convert.ToString(reader["UserName"]);
                    userInfo.NickName = reader["NickName"] == DBNull.Value ? string.Empty : Convert.ToString(reader["NickName"]);
                    userInfo.Password = reader["Password"] == DBNull.Value ? string.Empty : Convert.ToString(reader["Password"]);
                    userInfo.UnitId = reader["UNITID"] == DBNull.Value ? -1 : Convert.ToInt32(reader["UNITID"].ToString());
                    userInfo.UnitOfUser.Level = reader["unitlevel"] == DBNull.Value ? -1 : Convert.ToInt32(reader["unitlevel"].ToString());
                    userInfo.UnitOfUser.UnitName = reader["unitname"] == DBNull.Value ? string.Empty : Convert.ToString(reader["unitname"]);
                }
                else
                {
                    // This exception is caught by the catch below and wrapped again, so callers
                    // see its text inside the new exception's message.
                    throw new Exception("用户名找不到");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                // Only this method closes the connection explicitly, and it does so on every path.
                dbp.CloseConnection();
            }
            return userInfo;

        }

        #region 查询用户信息(ReportUser和ReportUnit联合查询)
        public DataTable GetUserInfo(string UserName)
        {
            // Unlike SelectUser, this query also selects the unit's ShortName and returns the rows
            // as a DataTable.
            string sql = string.Format("select ReportUser.*,ReportUnit.UnitName,ReportUnit.ShortName from ReportUser inner join ReportUnit on ReportUser.unitID=ReportUnit.unitID where ReportUser.Username='{0}'",Escape(UserName));
            DbProvider dbp = DbProvider.CreateInstance();
            try
            {
                dbp.CommandText = sql;
                dbp.CommandType = CommandType.Text;
                DataTable dt = dbp.ExecuteDataTable();
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 更新单位信息
        public int UpdateUnit(string  ID,string UnitName,string UnitShortName)
        {
            // UnitID is compared against a quoted string, so ID is inserted as escaped text and is
            // not parsed as a number.
            string sql = string.Format("Update ReportUnit set UnitName='{0}',ShortName='{1}' where UnitID='{2}'",Escape(UnitName),Escape(UnitShortName),Escape(ID));
            DbProvider dbp = DbProvider.CreateInstance();
            try
            {
                dbp.CommandText = sql;
                dbp.CommandType = CommandType.Text;
                // Returns the affected-row count; 0 means no unit matched that ID.
                return dbp.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 更新用户信息
        public int UpdateUserInfo(string UserName, string NickName)
        {
            string sql = string.Format("Update ReportUser set NickName='{0}' where UserName='{1}'", Escape(NickName), Escape(UserName) );
            DbProvider dbp = DbProvider.CreateInstance();
            try
            {
                dbp.CommandText = sql;
                dbp.CommandType = CommandType.Text;
                // Returns the affected-row count; 0 means no user has that UserName.
                return dbp.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        public void UpdateTest(string sql)
        {
            DbProvider dbp = DbProvider.CreateInstance();
            try
            {
                // The statement runs exactly as passed, with no escaping, and its row count is
                // discarded.
                dbp.CommandText = sql;
                dbp.CommandType = CommandType.Text;
                dbp.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
