/*
 * Holds the filters and paging for a report query: title, category, duration, state, date range,
 * operating user and SP1 to SP4. It has the same fields and defaults as ReportInfoQueryParam,
 * except that the date bounds are DateTime values.
 */
using System;

namespace VALRETIX.ReportLib.Entities
{
    /// <summary>
    /// 报表的查询对象
    /// </summary>
    public class ReportQueryParamExt
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ReportQueryParamExt()
        { }
        private bool needPage = true;
        private int pageIndex = 1;
        private int pageSize = 30;
        private int duration = 0;
        /// <summary>
        /// Each bound reads DateTime.Now separately during construction. An unset range therefore
        /// covers about the instant the object was built, and the end may be a few ticks after the
        /// start.
        /// </summary>
        private DateTime startDateTime = DateTime.Now;
        private DateTime endDateTime = DateTime.Now;
        private string reportTitle = string.Empty;
        private int reportCategory = -1;
        /// <summary>
        /// Each query object gets its own new UserInfo.
        /// </summary>
        private UserInfo user = new UserInfo();
        /// <summary>
        /// -1 is outside the documented states 1 to 4.
        /// </summary>
        private int state = -1;//默认不查询已归档的报表

        //流程处理设置的数据 (SP1,SP2,SP3,SP4)
        private string sP1 = "";
        /// <summary>
        /// SP1 to SP4 start as empty strings rather than null.
        /// </summary>
        private string sP2 = "";
        private string sP3 = "";
        private string sP4 = "";
        #region 属性字段
        /// <summary>
        /// 报表开始时间
        /// </summary>
        public DateTime StartDateTime
        {
            get { return startDateTime; }
            set { startDateTime = value; }
        }
        /// <summary>
        /// 报表结束时间
        /// </summary>
        public DateTime EndDateTime
        {
            get { return endDateTime; }
            set { endDateTime = value; }
        }
        /// <summary>
        /// 报表状态，1为待报，2为已报，3为退回，4为未提交
        /// </summary>
        public int State
        {
            get { return state; }
            set { state = value; }
        }


        /// <summary>
        /// 获取或设置 流程处理设置表中的SP1
        /// </summary>
        public string SP1
        {
            get { return sP1; }
            set { sP1 = value; }
        }
        /// <summary>
        /// 获取或设置 流程处理设置表中的SP2
        /// </summary>
        public string SP2
        {
            get { return sP2; }
            set { sP2 = value; }
        }
        /// <summary>
        /// 获取或设置 流程处理设置表中的SP3
        /// </summary>
        public string SP3
        {
            get { return sP3; }
            set { sP3 = value; }
        }
        /// <summary>
        /// 获取或设置 流程处理设置表中的SP4
        /// </summary>
        public string SP4
        {
            get { return sP4; }
            set { sP4 = value; }
        }

        /// <summary>
        /// 操作的员
        /// </summary>
        public UserInfo User
        {
            get { return user; }
            set { user = value; }
        }
        /// <summary>
        /// 是否分页
        /// </summary>
        public bool NeedPage
        {
            get { return needPage; }
            set { needPage = value; }
        }
        //查询第几页
        public int PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; }
        }
        /// <summary>
        /// 分页时，每页中显示的报表的数目
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }
        /// <summary>
        /// 需要查询的报表的日期
        /// </summary>
        public int Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        /// <summary>
        /// 报表的标题
        /// </summary>
        public string ReportTitle
        {
            get { return reportTitle; }
            set { reportTitle = value; }
        }
        /// <summary>
        /// 报表的分类
        /// </summary>
        public int ReportCategory
        {
            get { return reportCategory; }
            set { reportCategory = value; }
        }


        #endregion
    }
}
