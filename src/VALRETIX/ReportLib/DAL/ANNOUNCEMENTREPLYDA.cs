/*
 * Inserts and queries reply records for announcements by building SQL text through string
 * concatenation and running it on one DbProvider held for the object's lifetime. The search
 * methods share one filter scheme in which 0 or an empty string means no condition. Select adds
 * row-number paging and then runs a second count query over the same filter. Dispose closes the
 * provider connection, so an instance serves its calls and is then disposed.
 */
using System;
using System.Data;
using Commons.DAL;
using Commons.Log;
using VALRETIX.ReportLib.Entities;

namespace VALRETIX.ReportLib.DAL
{
    public class ANNOUNCEMENTREPLYDA
    {
		private DbProvider _provider = DbProvider.CreateInstance();

		public ANNOUNCEMENTREPLYDA()
		{
			
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
		/// it's becomes it''s; null stays null and concatenates as nothing.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// 插入一条回执
		/// </summary>
		/// <param name="annReply">ANNOUNCEMENTREPLY</param>
		/// <returns>影响的行数</returns>
		public int INSERT(ANNOUNCEMENTREPLY annReply)
		{
			int lineNo = 0;
			// The two numeric IDs are also wrapped in quotes, and REPLYTIME must be text in the
			// YYYY-MM-DD HH24:MI:SS pattern for TO_DATE to accept it.
			string sqlQuery = "Insert into ANNOUNCEMENTREPLY(ANNOUNCEMENTID,ATTACHMENT,CONTENT,REPLYTIME,REPLYUNITID,TITLE) values(";
			sqlQuery +=  "'" + annReply.ANNOUNCEMENTID + "'," ;
			sqlQuery += "'" + EscapeSql(annReply.ATTACHMENT) + "'," ;
			sqlQuery += "'" + EscapeSql(annReply.CONTENT) + "'," ;
			sqlQuery += "TO_DATE('" + EscapeSql(annReply.REPLYTIME) + "','YYYY-MM-DD HH24:MI:SS')," ;
			sqlQuery += "'" + annReply.REPLYUNITID + "'," ;
			sqlQuery += "'" + EscapeSql(annReply.TITLE) + "')";

			try
			{
				this._provider.CommandText = sqlQuery;
				this._provider.CommandType = System.Data.CommandType.Text;				
				lineNo = this._provider.ExecuteNonQuery();
				return lineNo;
			}
			catch (Exception Ex)
			{
				throw Ex;
			}
		}

		#region SelectCount 得到条数
		public int SelectCount(ANNOUNCEMENTREPLY announcement)
		{
			string commandText = "select count(ANNOUNCEMENTID) from announcementreplyinfoview where 1=1 ";
			
			try
			{
				// Each filter is added only when its field differs from 0 or the empty string; a
				// null string is not skipped and adds a comparison against an empty literal.
				if (announcement.ANNOUNCEMENTID != 0)
				{
					commandText = commandText + " AND ANNOUNCEMENTID = " + announcement.ANNOUNCEMENTID;
				}
				
				if (announcement.ATTACHMENT != "")
				{
					commandText = commandText + " AND replyATTACHMENT = '" + EscapeSql(announcement.ATTACHMENT) + "'";
				}

				if (announcement.CONTENT != "")
				{
					commandText = commandText + " AND replyCONTENT = '" + EscapeSql(announcement.CONTENT) + "'";
				}

				if (announcement.REPLYTIME != "")
				{
					commandText = commandText + " AND REPLYTIME = TO_DATE('" + EscapeSql(announcement.REPLYTIME) + "','YYYY-MM-DD HH24:MI:SS')";
				}
                if (announcement.REPLYUNITID != 0)
				{
                    commandText = commandText + " AND REPLYUNITID = " + announcement.REPLYUNITID;
				}

				if (announcement.TITLE != "")
				{
					// Title is a substring match on SendTITLE; percent signs and underscores in
					// the value are not escaped, so they act as LIKE wildcards.
					commandText = commandText + " AND SendTITLE like '%" + EscapeSql(announcement.TITLE) + "%'";
				}
			

				this._provider.CommandText = commandText;
				this._provider.CommandType = System.Data.CommandType.Text;

				return Convert.ToInt32(this._provider.ExecuteScalar());
			}
			catch (Exception Ex)
			{
				throw Ex;
			}
		}

		#endregion

		#region Select 并按时间降序排序
		public DataSet Select(ANNOUNCEMENTREPLY announcement, int mPAGESIZE, int pageID, out int allCount)
		{
            // Left with an unclosed parenthesis on purpose: the page query closes it with ") temp"
            // and the count query with its second closing parenthesis.
            string strSQL = "select * from (select rownum as rnum,ANNOUNCEMENTID,replyTITLE as title,REPLYTIME,receiveunitname as UnitName,replyCONTENT as Content,replyATTACHMENT as attachment from ANNOUNCEMENTREPLYINFOVIEW where 1=1 ";
			DataSet dataSet = new DataSet();

			try
			{
				if (announcement.ANNOUNCEMENTID != 0)
				{
					strSQL = strSQL + " AND ANNOUNCEMENTID = " + announcement.ANNOUNCEMENTID;
				}

				if (announcement.ATTACHMENT != "")
				{
					strSQL = strSQL + " AND replyATTACHMENT = '" + EscapeSql(announcement.ATTACHMENT) + "'";
				}

				if (announcement.CONTENT != "")
				{
					strSQL = strSQL + " AND replyCONTENT = '" + EscapeSql(announcement.CONTENT) + "'";
				}

				if (announcement.REPLYTIME != "")
				{
					strSQL = strSQL + " AND REPLYTIME = TO_DATE('" + EscapeSql(announcement.REPLYTIME) + "','YYYY-MM-DD HH24:MI:SS')";
				}
				if (announcement.REPLYUNITID != 0)
				{					
					strSQL = strSQL + " AND REPLYUNITID = " + announcement.REPLYUNITID;
				}

				if (announcement.TITLE != "")
				{
                    strSQL = strSQL + " AND SendTITLE like '%" + EscapeSql(announcement.TITLE) + "%'";
				}
				
				string commandText = "";

				// rownum is assigned in the inner query, so page 3 with size 10 keeps rnum 21 to
				// 30; the descending REPLYTIME sort applies to those rows after numbering.
				commandText += " where rnum > " + Convert.ToString((pageID - 1) * mPAGESIZE);
				commandText += " and rnum <= " + Convert.ToString(pageID * mPAGESIZE);

				commandText = strSQL + ") temp " + commandText + " order by REPLYTIME desc";
				this._provider.CommandText = commandText;
				this._provider.CommandType = System.Data.CommandType.Text;
				dataSet = this._provider.ExecuteDataset();

				// Counts every matching row rather than just the page, giving the caller the total
				// for working out page counts.
				this._provider.CommandText = "select count(*) from (" + strSQL + "))";
				this._provider.CommandType = System.Data.CommandType.Text;
				allCount = Convert.ToInt32(this._provider.ExecuteScalar());
				
				return dataSet;
				
			}
			catch (Exception Ex)
			{
				throw Ex;
			}
		}
		#endregion

		#region IDisposable Member

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// 关闭数据库连接
		/// </summary>
		/// <param name="disposing"></param>
		public virtual void Dispose(bool disposing)
		{
			// Only the explicit Dispose path closes the connection; a call with false does
			// nothing.
			if (!disposing)
			{
				return;
			}
			this._provider.CloseConnection();
		}
		#endregion		
	}
}
