/*
 * Business layer for announcement replies. Each method creates its own ANNOUNCEMENTREPLYDA,
 * forwards its arguments unchanged and disposes that object in a finally block, so no data-access
 * state lives between calls. Errors from the data layer still reach the caller, but only after
 * disposal has run.
 */
using System;
using System.Data;

namespace VALRETIX.ReportLib.BLL
{
    /// <summary>
    /// 公告回复
    /// </summary>
    public class ANNOUNCEMENTREPLYBLL
    {

        #region Construction、Destruction
        public ANNOUNCEMENTREPLYBLL()
        { }
        #endregion

        #region int INSERT(_DNBASE.ReportLib.Entities.ANNOUNCEMENTREPLY)
        ///<summary>
        ///插入一条公告回复的信息
        ///</summary>
        ///<param name='annReply'>公告回复的实体类</param>
        ///<returns></returns>
        public int INSERT(VALRETIX.ReportLib.Entities.ANNOUNCEMENTREPLY annReply)
        {
            int intResult = 0;
            // A fresh data-access object per call; the finally block below disposes it whether the
            // insert succeeds or throws.
            VALRETIX.ReportLib.DAL.ANNOUNCEMENTREPLYDA announcementDA = new VALRETIX.ReportLib.DAL.ANNOUNCEMENTREPLYDA();
            try
            {
                intResult = announcementDA.INSERT(annReply);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                announcementDA.Dispose();
            }
            return intResult;
        }
        #endregion

        #region SELECT

        /// <summary>
        /// The page number and page size pass straight through. allCount is assigned only by the
        /// data layer, and if that call throws, the method leaves by rethrowing, so no count is
        /// returned.
        /// </summary>
        public DataSet Select(VALRETIX.ReportLib.Entities.ANNOUNCEMENTREPLY annReply, int mPAGESIZE, int pageID, out int allCount)
        {
            DataSet ds = new DataSet();
            VALRETIX.ReportLib.DAL.ANNOUNCEMENTREPLYDA announcementDA = new VALRETIX.ReportLib.DAL.ANNOUNCEMENTREPLYDA();
            try
            {
                ds = announcementDA.Select(annReply, mPAGESIZE, pageID, out allCount);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                announcementDA.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Returns whatever count the data layer computes for this reply entity. The initial 0 is
        /// always replaced, or the exception propagates.
        /// </summary>
        public int SelectCount(VALRETIX.ReportLib.Entities.ANNOUNCEMENTREPLY annReply)
        {
            int k = 0;
            VALRETIX.ReportLib.DAL.ANNOUNCEMENTREPLYDA announcementDA = new VALRETIX.ReportLib.DAL.ANNOUNCEMENTREPLYDA();
            try
            {
                k = announcementDA.SelectCount(annReply);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                announcementDA.Dispose();
            }
            return k;
        }
        #endregion
    }
}
