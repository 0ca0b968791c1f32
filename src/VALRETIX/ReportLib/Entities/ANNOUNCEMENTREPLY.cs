/*
 * Holds one announcement reply as a mutable property bag with no logic: each property reads and
 * writes its own private field directly. Numeric IDs start at 0 and text fields start at "",
 * except REPLYTIMEQUERY, which has no initializer and so starts null.
 */
namespace VALRETIX.ReportLib.Entities
{
    /// <summary>
    /// 系统公告回复
    /// </summary>
	public class ANNOUNCEMENTREPLY	
	{
        #region Fields
        public ANNOUNCEMENTREPLY()
        { }

        /// <summary>
        /// No initializer, unlike the other text fields, so it is null until set; code reading it
        /// must handle null as well as "".
        /// </summary>
        private string replytimeQuery;

        ///<summary>
        /// 公告ID
        ///</summary>
        private int announcementid = 0;
		///<summary>
        /// ID
        ///</summary>
        private int replyid = 0;
		///<summary>
        /// 回复标题
        ///</summary>
        private string title = "";
		///<summary>
        /// 回复时间
        ///</summary>
        private string replytime = "";
		///<summary>
        /// 回复单位ID
        ///</summary>
        private int replyunitid = 0;
		///<summary>
        /// 公告内容
        ///</summary>
        private string content = "";
        ///<summary>
        /// 公告附件
        ///</summary>
        private string attachment = "";

        public string REPLYTIMEQUERY
        {
            set { replytimeQuery = value; }
            get { return replytimeQuery; }
        }

        public int ANNOUNCEMENTID
        {
            set { announcementid = value; }
            get { return announcementid; }
        }

        public int REPLYID
        {
            set { replyid = value; }
            get { return replyid; }
        }

        public string TITLE
        {
            set { title = value; }
            get { return title; }
        }

        public string REPLYTIME
        {
            set { replytime = value; }
            get { return replytime; }
        }

        public int REPLYUNITID
        {
            set { replyunitid = value; }
            get { return replyunitid; }
        }

        public string CONTENT
        {
            set { content = value; }
            get { return content; }
        }

        public string ATTACHMENT
        {
            set { attachment = value; }
            get { return attachment; }
        }
        #endregion
    }
}
