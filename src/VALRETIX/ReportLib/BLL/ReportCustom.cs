/*
 * Thin business wrappers: each method creates a fresh data-access object, forwards one call to it
 * and disposes it in finally, so the connection is closed on both return and exception. Exceptions
 * are rethrown to the caller.
 */
using System;
using VALRETIX.ReportLib.DAL;

namespace VALRETIX.ReportLib.BLL
{
    public class ReportCustom
    {
		public int AddReportCustom(Entities.ReportInfo info)
		{
			ReportCustomDA reportCustomDA = new ReportCustomDA();
			try
			{
				return reportCustomDA.AddReportCustom(info);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				reportCustomDA.Dispose();
			}
		}

		public int ExecuteSQL(string sql)
		{
			ReportCustomDA reportCustomDA = new ReportCustomDA();
			try
			{
				return reportCustomDA.ExecuteSQL(sql);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				reportCustomDA.Dispose();
			}
		}

		public bool HasReportName(string reportName)
		{
			ReportInfoDA da = new ReportInfoDA();
			try
			{
				// True when the title count is above zero; the object scalar goes through
				// Convert.ToInt16, which throws for counts above 32767.
				return Convert.ToInt16(da.SelectCountByReportName(reportName)) > 0;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				da.Dispose();
			}
		}

		public bool HasReportName(string reportName, string tablename)
		{
			ReportInfoDA da = new ReportInfoDA();
			try
			{
				return Convert.ToInt16(da.SelectCountByReportName(reportName,tablename)) > 0;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				da.Dispose();
			}
		}

		public bool ExecuteSQLByProcedure(string sql,string tablename)
		{
			bool isSucceed = false;
			ReportCustomDA reportCustomDA = new ReportCustomDA();
			try
			{
				reportCustomDA.ExecuteSQLByProcedure(sql, tablename);
				isSucceed = true;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				reportCustomDA.Dispose();
			}

			// Only reached when no exception occurred, so this always returns true; a failed
			// procedure call surfaces as an exception instead.
			return isSucceed;
		}
    }
}
