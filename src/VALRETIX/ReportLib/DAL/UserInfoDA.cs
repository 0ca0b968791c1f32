/*
 * Looks up and updates users and their units with named bind parameters such as :userName. Select,
 * which joins user, unit and region, is the only method using the shared _provider, whose
 * connection Dispose closes; every other method creates its own DbProvider. UserLogin and
 * UpdatePassWord pass the plain password through Encrypt.EnCrypt before it reaches SQL, while
 * Select compares the password exactly as given. Most methods wrap a failure in a new Exception
 * whose message carries the original text.
 */
using System;
using System.Security.Cryptography;
using System.Data;
using Commons.DAL;
using Commons.Config;
using Commons.Security;

namespace VALRETIX.ReportLib.DAL
{
    public class UserInfoDA
    {
        /// <summary>
        /// Used only by Select; Dispose closes this connection but not the providers the other
        /// methods create.
        /// </summary>
        private DbProvider _provider = DbProvider.CreateInstance();
        private VALRETIX.ReportLib.Entities.UserInfo userinfo = new Entities.UserInfo();

        public UserInfoDA()
        { }

        public DataSet Select(string userName, string password)
        {
            // Left joins keep a user whose unit or region has no match, with those columns null;
            // the password is compared exactly as passed, so the caller supplies the stored form.
            string sql = "select ru.*,u.*,a.regionalname as regionName from reportUser ru "
                        + " left join reportUnit u on ru.unitid = u.unitid"
                        + " left join regional a "
                        + " on a.regionalid = u.regionid"
                        + " where userName=:userName and password=:password";
            DataSet ds = new DataSet();

            try
            {
                _provider.CommandText = sql;
                _provider.CommandType = CommandType.Text;
                _provider.SetString("userName", userName);
                _provider.SetString("password", password);
                ds = _provider.ExecuteDataset();
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public bool UserLogin(Entities.UserInfo ui)
        { 
            bool isUser=false;
            // The stored password is compared in encrypted form, so the plain text from ui passes
            // through Encrypt.EnCrypt first.
            string password=Encrypt.EnCrypt(ui.Password);
            string strSql = "select COUNT(*) from REPORTUSER where USERNAME=:userName and PASSWORD=:password";
            DbProvider provider = DbProvider.CreateInstance();

            try
            {
                provider.CommandText = strSql;
                provider.SetString("userName", ui.UserName);
                provider.SetString("password", password);
                int result = Convert.ToInt16(provider.ExecuteScalar());
                // Exactly one match counts as a login; zero rows, or more than one row with the
                // same name and password, returns false.
                if (result == 1)
                {
                    isUser = true;
                }

            }
            catch (Exception ex)
            { throw new Exception(ex.ToString()); }

            return isUser; 
        }

        public bool UpdatePassWord(Entities.UserInfo ui)
        {
            string password = Encrypt.EnCrypt(ui.Password);
            string strSql = "update reportuser set password=:password where username=:userName";
            bool isPWUpdate = false;
            DbProvider provider = DbProvider.CreateInstance();
           
            try
            {
                provider.CommandText = strSql;
                provider.SetString("password", password);
                provider.SetString("userName", ui.UserName);
                int result = provider.ExecuteNonQuery();
                // True only when exactly one row changed: an unknown user name gives 0 and false,
                // and duplicate names give more than one and also false.
                if (result == 1)
                {
                    isPWUpdate = true;
                }
             
            }
            catch (Exception ex)
            { throw new Exception(ex.ToString()); }
         
            return isPWUpdate;
        }


        public VALRETIX.ReportLib.Entities.UserInfo SelectUser(string username)
        {
            VALRETIX.ReportLib.Entities.UserInfo uInfo = new Entities.UserInfo();
            string strHQL = "select reportuser.*,reportunit.unitname,reportunit.unitlevel,reportunit.regionid from reportuser inner join reportunit on reportuser.unitid=reportunit.unitid where username=:userName";

            DbProvider dbProvider = DbProvider.CreateInstance();
            try
            {
                dbProvider.CommandText = strHQL;
                dbProvider.CommandType = CommandType.Text;
                dbProvider.SetString("userName", username);
                IDataReader idr = dbProvider.ExecuteReader();

                // Only the first row is read; with no row, the not-found exception thrown here is
                // caught below and wrapped again, so the caller sees it inside a new Exception's
                // message.
                if (idr != null && idr.Read())
                {
                    // A null UserId becomes an empty string, which int.Parse rejects with
                    // FormatException; null unit id and unit level become -1.
                    uInfo.UserId = int.Parse(idr["UserId"] == DBNull.Value ? string.Empty : Convert.ToString(idr["UserId"]));
                    uInfo.UserName = idr["UserName"] == DBNull.Value ? string.Empty : Convert.ToString(idr["UserName"]);
                    uInfo.NickName = idr["NickName"] == DBNull.Value ? string.Empty : Convert.ToString(idr["NickName"]);
                    uInfo.Password = idr["Password"] == DBNull.Value ? string.Empty : Convert.ToString(idr["Password"]);
                    uInfo.UnitId = idr["UNITID"] == DBNull.Value ? -1 : Convert.ToInt32(idr["UNITID"].ToString());
                    uInfo.UnitOfUser.Level = idr["unitlevel"] == DBNull.Value ? -1 :Convert.ToInt32(idr["unitlevel"].ToString());
                    uInfo.UnitOfUser.UnitName = idr["unitname"] == DBNull.Value ? string.Empty : Convert.ToString(idr["unitname"]);
                }
                else
                {
                    throw new Exception("用户名找不到");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                // Closes this method's provider on every path, including the not-found one.
                dbProvider.CloseConnection();
              
            }
            return uInfo;
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public DataTable GetUserInfo(string UserName)
        {
            // Returns every matching row as a DataTable; a failure is rethrown with only its
            // message.
            string strHQL = @"select ReportUser.*,ReportUnit.UnitName,ReportUnit.ShortName from ReportUser inner join ReportUnit on ReportUser.unitID=ReportUnit.unitID where ReportUser.Username=:userName";

            DbProvider dbProvider = DbProvider.CreateInstance();
            try
            {
                dbProvider.CommandText = strHQL;
                dbProvider.CommandType = CommandType.Text;
                dbProvider.SetString("userName", UserName);
                DataTable dataTable = dbProvider.ExecuteDataTable();
                return dataTable;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// Returns the number of rows updated; 0 means no unit has this id.
        /// </summary>
        public int UpdateUnit(string ID, string UnitName, string UnitShortName)
        {
            string strHQL = @"Update ReportUnit set UnitName=:unitName,ShortName=:shortName where UnitID=:unitId";

            DbProvider dbProvider = DbProvider.CreateInstance();
            try
            {
                dbProvider.CommandText = strHQL;
                dbProvider.CommandType = CommandType.Text;
                dbProvider.SetString("unitName", UnitName);
                dbProvider.SetString("shortName", UnitShortName);
                dbProvider.SetString("unitId", ID);
                return dbProvider.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// Returns the number of rows updated; 0 means no user has this name.
        /// </summary>
        public int UpdateUserInfo(string UserName, string NickName)
        {
            string strHQL = @"Update ReportUser set NickName=:nickName where UserName=:userName";

            DbProvider dbProvider = DbProvider.CreateInstance();
            try
            {
                dbProvider.CommandText = strHQL;
                dbProvider.CommandType = CommandType.Text;
                dbProvider.SetString("nickName", NickName);
                dbProvider.SetString("userName", UserName);
                return dbProvider.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        #region Dispose 与 IDisposable 成员

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes only _provider, the connection used by Select.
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
