using Commons.DAL;
using Commons.Security;
using VALRETIX.ReportLib.BLL;
using VALRETIX.ReportLib.Entities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReportLib.Tests
{
    /// <summary>Reads and writes the stand-in database directly, to set up and check what the library does.</summary>
    internal static class Db
    {
        public static object Scalar(string sql)
        {
            DbProvider provider = DbProvider.CreateInstance();
            provider.CommandText = sql;
            return provider.ExecuteScalar();
        }

        public static int Execute(string sql)
        {
            DbProvider provider = DbProvider.CreateInstance();
            provider.CommandText = sql;
            return provider.ExecuteNonQuery();
        }

        /// <summary>A seed user, signed in as the site does (password = user name + "123").</summary>
        public static UserInfo User(string userName)
        {
            return new UserInfoBL().Select(userName, Encrypt.EnCrypt(userName + "123"));
        }

        /// <summary>A new report line of the given report, region and status; returns its id.</summary>
        public static int Line(int reportId, int regionalId, int status, int creatorId = 3, int duration1 = 1, string duration2 = null)
        {
            Execute(string.Format("insert into REPORTLINE (REPORTID, FULLTITLE, YEAR, DURATION1, DURATION2, CREATORID, STATUS, REGIONALID) " +
                "values ({0}, 'line', 2025, {1}, {2}, {3}, {4}, {5})", reportId, duration1, duration2 == null ? "NULL" : "'" + duration2 + "'", creatorId, status, regionalId));
            return System.Convert.ToInt32(Scalar("select max(LINEID) from REPORTLINE"));
        }
    }
}
