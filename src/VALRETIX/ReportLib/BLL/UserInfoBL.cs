/*
 * Checks a user's credentials and loads the user's profile, both through the same
 * UserInfoDA.Select query. Neither method throws: each logs any exception and then returns false
 * or a default UserInfo. Both dispose the data-access object in finally.
 */
using System;
using VALRETIX.ReportLib.DAL;
using VALRETIX.ReportLib.Entities;
using Commons.Log;
using System.Data;

namespace VALRETIX.ReportLib.BLL
{
	public class UserInfoBL
	{
		public UserInfoBL()
		{
		}

		#region Check 判断用户是否有权限
		/// <summary>
		/// 判断用户是否有权限
		/// </summary>
		/// <returns></returns>
		public bool Check(string userName, string password)
		{
			UserInfoDA userInfoDA = new UserInfoDA();
			bool isRight = false;
			try
			{
				DataSet ds = userInfoDA.Select(userName, password);
				// Only a non-null DataSet whose first table has at least one row counts as valid
				// credentials; any exception leaves the result false.
				if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					isRight = true;
				}
			}
			catch (Exception Ex)
			{
				Log.WriteError(new LogMsg("UserInfoBL.Check(string,string):" + Ex.Message));
			}
			finally
			{
				userInfoDA.Dispose();
			}
			return isRight;
		}
		#endregion

		#region Select 根据用户名查询用户信息
		/// <summary>
		/// 根据用户名查询用户信息
		/// </summary>
		/// <returns></returns>
		public UserInfo Select(string userName, string password)
		{
			UserInfoDA userInfoDA = new UserInfoDA();
			// Returned as is when no row matches or the query fails, so callers get UserId 0 and
			// empty strings rather than null.
			UserInfo userInfo = new UserInfo();
			try
			{
				DataSet ds = userInfoDA.Select(userName, password);
				if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					userInfo.NickName = ds.Tables[0].Rows[0]["nickName"] == System.DBNull.Value ? string.Empty : ds.Tables[0].Rows[0]["nickName"].ToString();
					userInfo.Password = ds.Tables[0].Rows[0]["Password"].ToString();
					userInfo.UnitId = ds.Tables[0].Rows[0]["UnitId"] == System.DBNull.Value ? -1 : Convert.ToInt32(ds.Tables[0].Rows[0]["UnitId"]);
					// UserId has no DBNull check: Convert.ToInt32 of DBNull throws, the catch logs
					// it, and the fields set before it stay filled in the returned object.
					userInfo.UserId = Convert.ToInt32(ds.Tables[0].Rows[0]["UserId"]);
					userInfo.UserName = ds.Tables[0].Rows[0]["UserName"].ToString();

					// Nullable columns map to -1 or an empty string; a Level of -1 later makes
					// ReportInfoDA.Select apply no unit restriction.
					userInfo.UnitOfUser.Level = ds.Tables[0].Rows[0]["UnitLevel"] == System.DBNull.Value ? -1 : Convert.ToInt32(ds.Tables[0].Rows[0]["UnitLevel"]);
					userInfo.UnitOfUser.RegionId = ds.Tables[0].Rows[0]["RegionId"] == System.DBNull.Value ? -1 : Convert.ToInt32(ds.Tables[0].Rows[0]["RegionId"]);
					userInfo.UnitOfUser.RegionName = ds.Tables[0].Rows[0]["RegionName"] == System.DBNull.Value ? "" : ds.Tables[0].Rows[0]["RegionName"].ToString();
					userInfo.UnitOfUser.ShortName = ds.Tables[0].Rows[0]["ShortName"] == System.DBNull.Value ? string.Empty : Convert.ToString(ds.Tables[0].Rows[0]["ShortName"]);
					userInfo.UnitOfUser.UnitId = ds.Tables[0].Rows[0]["UnitId"] == System.DBNull.Value ? -1 : Convert.ToInt32(ds.Tables[0].Rows[0]["UnitId"]);
					userInfo.UnitOfUser.UnitName = ds.Tables[0].Rows[0]["UnitName"] == System.DBNull.Value ? string.Empty : Convert.ToString(ds.Tables[0].Rows[0]["UnitName"]);
				}
			}
			catch (Exception Ex)
			{
				Log.WriteError(new LogMsg("UserInfoBL.Select(string,string):" + Ex.Message));
			}
			finally
			{

				userInfoDA.Dispose();
			}
			return userInfo;
		}
		#endregion
	}
}
