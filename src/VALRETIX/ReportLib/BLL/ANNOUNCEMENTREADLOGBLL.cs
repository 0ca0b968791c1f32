/*
 * Business layer over AnnouncementReadLogDA for announcement read-log rows. Each public method
 * creates its own data-access object, forwards one call to it, and closes that object's provider
 * connection in a finally block before returning the affected-row count or the unread count. No
 * state is kept between calls, so the methods can be called in any order. Exceptions from the data
 * layer reach the caller.
 */
using System;
using VALRETIX.ReportLib.DAL;
using VALRETIX.ReportLib.Entities;

namespace VALRETIX.ReportLib.BLL
{
    public class ANNOUNCEMENTREADLOGBLL
    {
        public ANNOUNCEMENTREADLOGBLL()
        {
        }
        /// <summary>
        /// 添加通知发送信息
        /// </summary>
        /// <param name="annLog">通知状态表</param>
        /// <returns></returns>
        public int INSERT(ANNOUNCEMENTREADLOG annLog)
        {
            int rowsAffect = 0;
            // A fresh data-access object per call gives this call its own DbProvider; it is not
            // used again after the Dispose in finally.
            AnnouncementReadLogDA announcementDA = new AnnouncementReadLogDA();
            try
            {
                rowsAffect = announcementDA.Insert(annLog);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs whether Insert returns or throws, so the provider connection is closed on
                // both paths.
                announcementDA.Dispose();
            }
            return rowsAffect;
        }
        /// <summary>
        /// 修改已读消息记录
        /// </summary>
        /// <param name="annLog">通知状态表</param>
        /// <returns></returns>
        public int UpdateRead(ANNOUNCEMENTREADLOG annLog)
        {
            int rowsAffect = 0;
            AnnouncementReadLogDA announcementDA = new AnnouncementReadLogDA();
            
            try
            {
                // Sets the read flag and stamps the read time with the database clock on every
                // matching row. Fields of annLog left at the values the DA skips (0 for ids, -1
                // for READ and REMOVE, empty READTIME) add no filter, so the count can cover many
                // rows.
                rowsAffect = announcementDA.UpdateRead(annLog);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                announcementDA.Dispose();
            }
            return rowsAffect;
        }
        /// <summary>
        /// 修改移除消息记录
        /// </summary>
        /// <param name="annLog">通知状态表</param>
        /// <returns></returns>
        public int UpdateRemove(ANNOUNCEMENTREADLOG annLog)
        {
            int rowsAffect = 0;
            AnnouncementReadLogDA announcementDA = new AnnouncementReadLogDA();

            try
            {
                // Sets REMOVE = 1 on matching rows. Such rows no longer count in UnReadCount,
                // which counts only rows with remove = 0.
                rowsAffect = announcementDA.UpdateRemove(annLog);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                announcementDA.Dispose();
            }
            return rowsAffect;
        }
        /// <summary>
        /// 获取未读消息数
        /// </summary>
        /// <param name="unitid">单位ID</param>
        /// <returns></returns>
        public int UnReadCount(int unitid)
        {
            int count = 0;
            AnnouncementReadLogDA announcementDA = new AnnouncementReadLogDA();
            try
            {
                // Counts rows for this receiver unit that are both unread and not removed; no
                // matching rows gives 0.
                count = announcementDA.GetUnReadCount(unitid);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                announcementDA.Dispose();
            }
            return count;
        }
    }
}
