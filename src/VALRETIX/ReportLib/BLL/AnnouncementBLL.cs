/*
 * Business facade over AnnouncementDA for announcement lookups, paged listing, read-state queries,
 * title and id lookups and inserts. Each method builds a fresh AnnouncementDA, forwards its
 * arguments unchanged and hands back the data-access result. A finally block disposes the
 * data-access object on success and on failure alike. Exceptions from the data layer are rethrown
 * to the caller rather than turned into return values, so no method here reports failure through
 * its result.
 */
using System;
using System.Data;
using VALRETIX.ReportLib.DAL;
using VALRETIX.ReportLib.Entities;

namespace VALRETIX.ReportLib.BLL
{
    public class ANNOUNCEMENTBLL
    {
        public ANNOUNCEMENTBLL()
        { }

        /// <summary>
        /// Returns whatever DataSet the data layer builds; the empty DataSet created first is
        /// replaced on success, and on failure the exception reaches the caller instead.
        /// </summary>
        public DataSet SelectAnnouncement(ANNOUNCEMENT announcement)
        {
            AnnouncementDA da = new AnnouncementDA();
            DataSet ds = new DataSet();
            try
            {
                ds = da.SelectAnnouncement(announcement);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after both the normal path and the rethrow, so the data-access object is
                // disposed even when the query fails.
                da.Dispose();
            }
            return ds;

        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="announcement"></param>
        /// <returns></returns>
        public DataSet Select(ANNOUNCEMENT announcement, int mPAGESIZE, int pageID, out int allCount)
        {
            // allCount is assigned only through the data layer's out parameter; page size and page
            // id are passed through with no range check here.
            AnnouncementDA da = new AnnouncementDA();
            DataSet ds = new DataSet();
            try
            {
                ds = da.Select(announcement, mPAGESIZE, pageID, out allCount);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="announcement"></param>
        /// <returns></returns>
        public int Insert(ANNOUNCEMENT announcement)
        {
           
            AnnouncementDA da = new AnnouncementDA();
            int result;
            try
            {
                // The integer is passed back exactly as InsertIntoANNOUNCEMENT returns it; nothing
                // here interprets it.
                result = da.InsertIntoANNOUNCEMENT(announcement);
            }
            catch (Exception ex)
            {
               
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Overload without filters: only the user, page size and page id go down, and the total
        /// count comes back through allCount.
        /// </summary>
        public DataSet SelectAnnouncementState(UserInfo user, int mPAGESIZE, int pageID, out int allCount)
        {
            AnnouncementDA da = new AnnouncementDA();
            DataSet ds = new DataSet();
            try
            {
                ds = da.SelectAnnouncementState(user,  mPAGESIZE, pageID, out allCount);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// 添加页面查询接口
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public DataSet SelectAnnouncementState(UserInfo user,string readstate, string sendtime, int mPAGESIZE, int pageID, out int allCount)
        {
            // Filtered overload: readstate and sendtime are forwarded as raw strings, so their
            // format must match what AnnouncementDA.SelectAnnouncementState expects.
            AnnouncementDA da = new AnnouncementDA();
            DataSet ds = new DataSet();
            try
            {
                ds = da.SelectAnnouncementState(user,readstate, sendtime, mPAGESIZE, pageID, out allCount);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            return ds;
        }
        public DataSet SelectByTitle(ANNOUNCEMENT ann1)
        {
            AnnouncementDA da = new AnnouncementDA();
            DataSet ds = new DataSet();
            try
            {
                ds = da.SelectByTitle(ann1);
            }
            catch (Exception ex)
            {
               
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            return ds;
        }

        public string SelectTitle(ANNOUNCEMENT announcement)
        {
            AnnouncementDA da = new AnnouncementDA();
            // Starts empty but is replaced by the data layer's value; when that call throws, the
            // exception propagates and this value is never returned.
            string title = "";
            try
            {
                title = da.SelectTitle(announcement);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            return title;

        }

        public int SelectAnnouncementid(ANNOUNCEMENT announcement)
        {

            AnnouncementDA da = new AnnouncementDA();
            // Zero is only the starting value; the result is whatever SelectAnnouncementid yields,
            // since an exception skips the return.
            int  annid = 0;
            try
            {
                annid = da.SelectAnnouncementid(announcement);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            return annid;

        }
    }
}
