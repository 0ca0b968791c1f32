/*
 * Builds and runs Oracle SQL text (TO_DATE, rownum) for announcements, their receive states and
 * their receivers, all through one DbProvider that is created with the instance and closed only by
 * Dispose. The entity-filtered queries share one pattern: start from a view, then add an AND
 * clause for each entity field that differs from its unset value, escaping text by doubling
 * quotes. Paged methods number rows with rownum in an inner query, cut one page by that number,
 * then run a count over the same unpaged filter to set allCount. InsertIntoANNOUNCEMENT reuses
 * SelectID to read back the new row's ID.
 */
using System;
using Commons.DAL;
using System.Data;

namespace VALRETIX.ReportLib.DAL
{
	/// <summary>
	/// announcement 的摘要说明
	/// </summary>
	public class AnnouncementDA
	{
		/// <summary>
		/// Every method overwrites CommandText and CommandType on this shared provider before
		/// executing, so an instance runs its commands one after another.
		/// </summary>
		private DbProvider _provider = DbProvider.CreateInstance();
		#region 构造函数、析构函数
		public AnnouncementDA()
		{ }
        #endregion

        /// <summary>
        /// Doubles single quotes, so it's becomes it''s and stays inside its SQL literal; null
        /// passes through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        
		#region  DataSet Select(_DNBASE.ReportLib.Entities.ANNOUNCEMENT)
		///<summary>
		///查询指定的公告
		///</summary>
		///<param name='announcement'>公告的实体类</param>
		///<returns></returns>
		public DataSet Select(VALRETIX.ReportLib.Entities.ANNOUNCEMENT announcement, int mPAGESIZE, int pageID, out int allCount)
		{
			// Only rows with remove=0 are considered. The aliases, such as title and unitname, are
			// the column names callers see in the result.
			string selectSql = "select * from (select rownum as rnum,ANNOUNCEMENTID,SendTitle as title,SENDTIME,SendUnitName as unitname,SendCONTENT as content,SendATTACHMENT as attachment,readstate from announcementReceiveInfoview where remove=0 ";
			DataSet ds = new DataSet();
			try
			{
				 #region 为SelectSql复制
				// A filter is added only when the field differs from its unset value: 0 for
				// numeric IDs, "" for text.
				if (announcement.ANNOUNCEMENTID != 0)
				{
					selectSql += " AND ANNOUNCEMENTID = " + announcement.ANNOUNCEMENTID;
				}
				if (announcement.ATTACHMENT != "")
				{
					selectSql += " AND SendATTACHMENT = '" + EscapeSql(announcement.ATTACHMENT) + "'";
				}
				if (announcement.CONTENT != "")
				{
					selectSql += " AND SendCONTENT = '" + EscapeSql(announcement.CONTENT) + "'";
				}
				if (announcement.SENDTIME != "")
				{
					selectSql += " AND SENDTIME = TO_DATE('" + EscapeSql(announcement.SENDTIME) + "','YYYY-MM-DD HH24:MI:SS')";
				}
				if (announcement.SENDUNITID != 0)
				{
					selectSql += " AND SENDUNITID = " + announcement.SENDUNITID;
				}
				if (announcement.TITLE != "")
				{
					// The title may appear anywhere in SendTITLE because % wildcards surround it;
					// a % or _ inside the value also acts as a wildcard.
					selectSql += " AND SendTITLE like '%" + EscapeSql(announcement.TITLE) + "%'";
				}
                if (announcement.SENDTIMQUERY != "" && announcement.SENDTIMQUERY != null)
                {
                    // SENDTIMQUERY is appended as written after "SENDTIME ", so it must hold a
                    // complete comparison: an operator and a value expression.
                    selectSql += " AND SENDTIME " + announcement.SENDTIMQUERY;
                }
                if (announcement.RECVEIVEUNITID != 0)
                {
                    selectSql += " AND receiveunitid = " + announcement.RECVEIVEUNITID;
                }
                // READ uses -1 as its unset value, so 0 is a real filter.
                if (announcement.READ != -1)
                {
                    selectSql += " AND READ = " + announcement.READ;
                }
				#endregion

                string sql = "";
                // rnum comes from the inner query. The outer query keeps one page, then sorts that
                // page by SENDTIME descending. For example, pageID 3 with mPAGESIZE 10 keeps rnum
                // 21 through 30; pageID 1 is the first page.
                sql += " where rnum > " + Convert.ToString((pageID - 1) * mPAGESIZE);
                sql += " and rnum <= " + Convert.ToString(pageID * mPAGESIZE);
                sql = selectSql + ") temp " + sql + " order by SENDTIME desc";

                _provider.CommandText =  sql ;
				_provider.CommandType = CommandType.Text;
                ds = _provider.ExecuteDataset();

                // selectSql still has the open "(" from "select * from (", so the two closing
                // parens close it and the count subquery. The count covers all filtered rows,
                // regardless of paging.
                _provider.CommandText = "select count(*) from (" + selectSql + "))";
                _provider.CommandType = CommandType.Text;
                allCount = Convert.ToInt32(_provider.ExecuteScalar());

				return ds;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

        ///<summary>
        ///标题不重复的查询指定的公告
        ///</summary>
        ///<param name='announcement'>公告的实体类</param>
        ///<returns></returns>
        public string SelectTitle(VALRETIX.ReportLib.Entities.ANNOUNCEMENT announcement)
        {
            // Applies the same optional filters as Select, but returns one scalar value converted
            // to text instead of a table.
            string selectSql = "select distinct TITLE from announcementSendview where 1=1 ";
            try
            {
                #region 为SelectSql复制
                if (announcement.ANNOUNCEMENTID != 0)
                {
                    selectSql += " AND ANNOUNCEMENTID = " + announcement.ANNOUNCEMENTID;
                }
                if (announcement.ATTACHMENT != "")
                {
                    selectSql += " AND SendATTACHMENT = '" + EscapeSql(announcement.ATTACHMENT) + "'";
                }
                if (announcement.CONTENT != "")
                {
                    selectSql += " AND SendCONTENT = '" + EscapeSql(announcement.CONTENT) + "'";
                }
                if (announcement.SENDTIME != "")
                {
                    selectSql += " AND SENDTIME = TO_DATE('" + EscapeSql(announcement.SENDTIME) + "','YYYY-MM-DD HH24:MI:SS')";
                }
                if (announcement.SENDUNITID != 0)
                {
                    selectSql += " AND SENDUNITID = " + announcement.SENDUNITID;
                }
                if (announcement.TITLE != "")
                {
                    selectSql += " AND SendTITLE like '%" + EscapeSql(announcement.TITLE) + "%'";
                }
                if (announcement.SENDTIMQUERY != "" && announcement.SENDTIMQUERY != null)
                {
                    selectSql += " AND SENDTIME " + announcement.SENDTIMQUERY;
                }
                if (announcement.RECVEIVEUNITID != 0)
                {
                    selectSql += " AND receiveunitid = " + announcement.RECVEIVEUNITID;
                }
                if (announcement.READ != -1)
                {
                    selectSql += " AND READ = " + announcement.READ;
                }
                #endregion

                _provider.CommandText = selectSql;
                _provider.CommandType = CommandType.Text;
                return Convert.ToString(_provider.ExecuteScalar());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        ///<summary>
        ///公告ID查询指定的公告
        ///</summary>
        ///<param name='announcement'>公告的实体类</param>
        ///<returns></returns>
        public int SelectAnnouncementid(VALRETIX.ReportLib.Entities.ANNOUNCEMENT announcement)
        {
            // Same filter set as Select against the send-info view; the scalar result is converted
            // to an int.
            string selectSql = "select distinct Announcementid from announcementSendinfoview where 1=1 ";
            try
            {
                #region 为SelectSql复制
                if (announcement.ANNOUNCEMENTID != 0)
                {
                    selectSql += " AND ANNOUNCEMENTID = " + announcement.ANNOUNCEMENTID;
                }
                if (announcement.ATTACHMENT != "")
                {
                    selectSql += " AND SendATTACHMENT = '" + EscapeSql(announcement.ATTACHMENT) + "'";
                }
                if (announcement.CONTENT != "")
                {
                    selectSql += " AND SendCONTENT = '" + EscapeSql(announcement.CONTENT) + "'";
                }
                if (announcement.SENDTIME != "")
                {
                    selectSql += " AND SENDTIME = TO_DATE('" + EscapeSql(announcement.SENDTIME) + "','YYYY-MM-DD HH24:MI:SS')";
                }
                if (announcement.SENDUNITID != 0)
                {
                    selectSql += " AND SENDUNITID = " + announcement.SENDUNITID;
                }
                if (announcement.TITLE != "")
                {
                    selectSql += " AND SendTITLE like '%" + EscapeSql(announcement.TITLE) + "%'";
                }
                if (announcement.SENDTIMQUERY != "" && announcement.SENDTIMQUERY != null)
                {
                    selectSql += " AND SENDTIME " + announcement.SENDTIMQUERY;
                }
                if (announcement.RECVEIVEUNITID != 0)
                {
                    selectSql += " AND receiveunitid = " + announcement.RECVEIVEUNITID;
                }
                if (announcement.READ != -1)
                {
                    selectSql += " AND READ = " + announcement.READ;
                }
                #endregion

                _provider.CommandText = selectSql;
                _provider.CommandType = CommandType.Text;
                return Convert.ToInt32(_provider.ExecuteScalar());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        ///<summary>
        ///标题,ID,发布时间，内容，附件 查询指定的公告
        ///</summary>
        ///<param name='announcement'>公告的实体类</param>
        ///<returns></returns>
        public DataSet SelectAnnouncement(VALRETIX.ReportLib.Entities.ANNOUNCEMENT announcement)
        {
            // Unpaged list with Select's filter set, except that the attachment, content and title
            // clauses use the view's ATTACHMENT, CONTENT and TITLE columns.
            string selectSql = "select ANNOUNCEMENTID,TITLE,SENDTIME,sendunitname as UnitName,CONTENT,ATTACHMENT from announcementSendInfoview where 1=1 ";
            DataSet ds = new DataSet();
            try
            {
                #region 为SelectSql复制
                if (announcement.ANNOUNCEMENTID != 0)
                {
                    selectSql += " AND ANNOUNCEMENTID = " + announcement.ANNOUNCEMENTID;
                }
                if (announcement.ATTACHMENT != "")
                {
                    selectSql += " AND ATTACHMENT = '" + EscapeSql(announcement.ATTACHMENT) + "'";
                }
                if (announcement.CONTENT != "")
                {
                    selectSql += " AND CONTENT = '" + EscapeSql(announcement.CONTENT) + "'";
                }
                if (announcement.SENDTIME != "")
                {
                    selectSql += " AND SENDTIME = TO_DATE('" + EscapeSql(announcement.SENDTIME) + "','YYYY-MM-DD HH24:MI:SS')";
                }
                if (announcement.SENDUNITID != 0)
                {
                    selectSql += " AND SENDUNITID = " + announcement.SENDUNITID;
                }
                if (announcement.TITLE != "")
                {
                    // No wildcards are added, so the title is a LIKE pattern: it matches exact
                    // text unless the caller includes % or _.
                    selectSql += " AND TITLE like '" + EscapeSql(announcement.TITLE) + "'";
                }
                if (announcement.SENDTIMQUERY != "" && announcement.SENDTIMQUERY != null)
                {
                    selectSql += " AND SENDTIME " + announcement.SENDTIMQUERY;
                }
                if (announcement.RECVEIVEUNITID != 0)
                {
                    selectSql += " AND receiveunitid = " + announcement.RECVEIVEUNITID;
                }
                if (announcement.READ != -1)
                {
                    selectSql += " AND READ = " + announcement.READ;
                }
                #endregion
                selectSql += " order by SENDTIME desc";

                _provider.CommandText = selectSql;
                _provider.CommandType = CommandType.Text;
                ds = _provider.ExecuteDataset();
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        	
		#endregion

        
	
		#region  SelectID(_DNBASE.ReportLib.Entities.ANNOUNCEMENT)
		///<summary>
		///查询ANNOUNCEMENT的ID
		///</summary>
		///<param name='announcement'>ANNOUNCEMENT的实体类</param>
		///<returns></returns>
		public int SelectID(VALRETIX.ReportLib.Entities.ANNOUNCEMENT announcement)
		{
			// Filters on six fields only. READ, receiver and SENDTIMQUERY are ignored here, and
			// TITLE uses exact equality.
			string insertSql="select ANNOUNCEMENTID from announcement where 1=1 ";
			try
			{
				 #region 为InsertSql复制
				if (announcement.ANNOUNCEMENTID != 0)
				{
					insertSql += " AND ANNOUNCEMENTID = " + announcement.ANNOUNCEMENTID;
				}
				if (announcement.ATTACHMENT != "")
				{
					insertSql += " AND ATTACHMENT = '" + EscapeSql(announcement.ATTACHMENT) + "'";
				}
				if (announcement.CONTENT != "")
				{
					insertSql += " AND CONTENT = '" + EscapeSql(announcement.CONTENT) + "'";
				}
				// IsNullOrEmpty, unlike the != "" checks elsewhere, so a null SENDTIME adds no
				// clause.
				if (!string.IsNullOrEmpty(announcement.SENDTIME))
				{
					insertSql += " AND SENDTIME = TO_DATE('" + EscapeSql(announcement.SENDTIME) + "','YYYY-MM-DD HH24:MI:SS') ";
				}
				if (announcement.SENDUNITID != 0)
				{
					insertSql += " AND SENDUNITID = " + announcement.SENDUNITID;
				}
				if (announcement.TITLE != "")
				{
					insertSql += " AND TITLE = '" + EscapeSql(announcement.TITLE) + "'";
				}
				#endregion
				
				// Sorting by SENDTIME descending puts the latest matching announcement first.
				insertSql += " order by SENDTIME desc";

				_provider.CommandText = insertSql;
				_provider.CommandType = CommandType.Text;
				return Convert.ToInt32(_provider.ExecuteScalar());
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		#endregion


        #region int InsertIntoANNOUNCEMENT()
        ///<summary>
        ///将公告表信息插入数据库
        ///</summary>
        ///<param name='announcement'>ANNOUNCEMENT的实体类</param>
        ///<returns></returns>
        public int InsertIntoANNOUNCEMENT(VALRETIX.ReportLib.Entities.ANNOUNCEMENT announcement)
        {
            // ANNOUNCEMENTID is not supplied here; the method returns the ID that SelectID finds
            // after the insert.
            string insertSql = "Insert into ANNOUNCEMENT(ATTACHMENT,CONTENT,SENDTIME,SENDUNITID,TITLE) values(";
            insertSql += "'" + EscapeSql(announcement.ATTACHMENT) + "',";
            insertSql += "'" + EscapeSql(announcement.CONTENT) + "',";
            // SENDTIME must be text in YYYY-MM-DD HH24:MI:SS form, or TO_DATE fails.
            insertSql += "TO_DATE('" + EscapeSql(announcement.SENDTIME) + "','YYYY-MM-DD HH24:MI:SS'),";
            insertSql += "" + +announcement.SENDUNITID + ",";
            insertSql += "'" + EscapeSql(announcement.TITLE) + "')";

            try
            {
                _provider.CommandText = insertSql;
                _provider.CommandType = CommandType.Text;
                _provider.ExecuteNonQuery();
                // The new row is found by matching the values just written: attachment, content,
                // send time, unit and title, plus ANNOUNCEMENTID if the entity already carries
                // one.
                return SelectID(announcement);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

		
		#region  DataSet SelectAnnouncementState(int unitid)
		///<summary>
		///用过程查询指定的公告的接受状态
		///</summary>
		///<param name='userinfo'>用户信息</param>
		///<returns></returns>
        public DataSet SelectAnnouncementState(VALRETIX.ReportLib.Entities.UserInfo userinfo, string readstate, string sendtime, int mPAGESIZE, int pageID, out int allCount)
        {
            // Lists announcements sent by the user's own unit, with each one's read-state name.
            // The unit ID is compared as a quoted literal.
            string selectSql = "select * from (select rownum as rnum, ANNOUNCEMENTID,TITLE,SENDTIME,SendUnitName,CONTENT,readstatename as replyCount,readstate from AnnouncementStateInfoview ";
            selectSql += " where sendunitid = '" + userinfo.UnitOfUser.UnitId + "'";
            // The literal "全部" disables the read-state filter; any other value must equal a
            // readstatename exactly.
            if (readstate != "全部")
            {
                selectSql += " and readstatename = '" + EscapeSql(readstate) + "' ";
            }
            if (sendtime != "")
            {
                // sendtime is a day in YYYY-MM-DD form, and the range runs from 00:00:00 to
                // 23:59:59 of that day. An empty string skips this filter.
                selectSql += " and sendtime between TO_Date('" + EscapeSql(sendtime) + " 00:00:00','YYYY-MM-DD HH24:MI:SS') and  TO_Date('" + EscapeSql(sendtime) + " 23:59:59','YYYY-MM-DD HH24:MI:SS')";
            }

			DataSet ds = new DataSet();
			try
			{

                string sql = "";
                sql += " where rnum > " + Convert.ToString((pageID - 1) * mPAGESIZE);
                sql += " and rnum <= " + Convert.ToString(pageID * mPAGESIZE);
                // The page is sorted by readstate first, then newest first.
                sql = selectSql + ") temp " + sql + " order by readstate,SENDTIME desc";
				
				_provider.CommandText = sql;
				_provider.CommandType = CommandType.Text;
				ds = _provider.ExecuteDataset();

                // Same count technique as Select: the two parens close the inner "(" and the count
                // subquery.
                _provider.CommandText = "select count(*) from (" + selectSql + "))";
                _provider.CommandType = CommandType.Text;
                allCount = Convert.ToInt32(_provider.ExecuteScalar());

				return ds;
			}
			catch (Exception ex)
			{
				throw ex;
			}
         }
        /// <summary>
        /// Same query and paging as the overload above, without the read-state and day filters.
        /// </summary>
        public DataSet SelectAnnouncementState(VALRETIX.ReportLib.Entities.UserInfo userinfo, int mPAGESIZE, int pageID, out int allCount)
        {
            string selectSql = "select * from (select rownum as rnum,ANNOUNCEMENTID,TITLE,SENDTIME,SendUnitName,CONTENT,readstatename as replyCount,readstate from AnnouncementStateInfoview ";
            selectSql += " where sendunitid = '" + userinfo.UnitOfUser.UnitId + "'";

            DataSet ds = new DataSet();
            try
            {
                string sql = "";
                sql += " where rnum > " + Convert.ToString((pageID - 1) * mPAGESIZE);
                sql += " and rnum <= " + Convert.ToString(pageID * mPAGESIZE);
                sql = selectSql + ") temp" + sql + " order by readstate,SENDTIME desc";

                _provider.CommandText = sql;
                _provider.CommandType = CommandType.Text;
                ds = _provider.ExecuteDataset();

                _provider.CommandText = "select count(*) from (" + selectSql + "))";
                _provider.CommandType = CommandType.Text;
                allCount = Convert.ToInt32(_provider.ExecuteScalar());

                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
		#endregion


        #region DataSet SelectByTitle(VALRETIX.ReportLib.Entities.ANNOUNCEMENT ann)
        ///<summary>
        ///用标题查询指定的公告的接受状态(通过发送者用TITLE查）
        ///</summary>
        ///<param name='ann'>公告的实体类</param>
        ///<returns></returns>
        public DataSet SelectByTitle(VALRETIX.ReportLib.Entities.ANNOUNCEMENT ann)
        {
            // Returns each receiver's reply and read state for announcements matching the exact
            // sender title and/or the ID. With both unset, every row of the view comes back.
            string selectSql = "select  ANNOUNCEMENTID,replyTIME,receiveunitname,READTIME,readstate as read,replycount  from announcementreceiveinfoview where 1=1 ";
            if (ann.TITLE != "")
            {
                selectSql = selectSql + " and SendTitle = '" + EscapeSql(ann.TITLE) + "' ";
            }
            if (ann.ANNOUNCEMENTID != 0)
            {
                selectSql = selectSql + " and Announcementid = " + ann.ANNOUNCEMENTID;
            }
            DataSet ds = new DataSet();
            try
            {
                // READ is the alias given to readstate in the select list, so rows sort by read
                // state, then by latest read time.
                selectSql = selectSql + " order by READ,readtime desc";
                _provider.CommandText = selectSql;
                _provider.CommandType = CommandType.Text;
                ds = _provider.ExecuteDataset();
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion


        #region Dispose
        public void Dispose()
        {
            // Dispose(true) is the only path that closes the provider's connection.
            Dispose(true);
            System.GC.SuppressFinalize(this);

        }
        public virtual void Dispose(bool disposing)
        {
            // With disposing false, nothing is released.
            if (!disposing)
                return;
            _provider.CloseConnection();
        }
        #endregion
	}
}
