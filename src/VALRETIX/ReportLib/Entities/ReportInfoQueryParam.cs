/*
 * Carries the filters and paging settings for a query of reports filed by a unit's superior units,
 * with the date bounds kept as strings. It only stores values. Paging is on by default, page 1
 * with 30 rows. Duration starts at 0, category and state at -1, the title and dates empty. Each
 * object gets a new UserInfo, and SP1 to SP4 start empty.
 */
namespace VALRETIX.ReportLib.Entities
{
    /// <summary>
    /// 根据填报单位ID查询其上级单位填报的报表的查询对象
    /// </summary>
    public class ReportInfoQueryParam
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ReportInfoQueryParam()
        { }
        private bool needPage = true;
        private int pageIndex = 1;
        /// <summary>
        /// With the defaults, a query that pages asks for page 1 holding 30 reports.
        /// </summary>
        private int pageSize = 30;
        private int duration = 0;
        /// <summary>
        /// Dates are plain strings with no format checked here; empty means the bound has not been
        /// set.
        /// </summary>
        private string startDateTime = string.Empty;
        private string endDateTime = string.Empty;
        private string reportTitle = string.Empty;
        private int reportCategory = -1;
        /// <summary>
        /// A new UserInfo is created per query object, so User is non-null unless a caller assigns
        /// null.
        /// </summary>
        private UserInfo user = new UserInfo();
        /// <summary>
        /// -1 lies outside the documented states 1 to 4.
        /// </summary>
        private int state = -1;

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
        public string StartDateTime
        {
            get { return startDateTime; }
            set { startDateTime = value; }
        }
        /// <summary>
        /// 报表结束时间
        /// </summary>
        public string EndDateTime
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
