/*
 * Plain data holder for an announcement: its id, title, send time, sender, content and attachment,
 * plus a receiving unit, a read flag and a send-time query string. Fields start at 0 or an empty
 * string, except the read flag at -1 and the query string at null.
 */
namespace VALRETIX.ReportLib.Entities
{
    public class ANNOUNCEMENT
    {
        private int announcementid = 0;
        private string title="";
        /// <summary>
        /// Held as a string rather than a DateTime, so its format is whatever the caller assigns.
        /// </summary>
        private string sendtime = "";
        private int sendunitid = 0;
        private string content = "";
        private string attachment = "";
        private int receiveunitid = 0;
        /// <summary>
        /// -1 marks READ as unset. AnnouncementReadLogDA treats the same -1 on
        /// ANNOUNCEMENTREADLOG.READ as "no filter".
        /// </summary>
        private int read = -1;
        /// <summary>
        /// Has no initializer, so it is null until set, unlike the other string fields that start
        /// empty.
        /// </summary>
        private string sendtimeQuery;
        public ANNOUNCEMENT()
        { }

        public int READ
        {
            get { return read; }
            set { read = value; }
        }
        public int RECVEIVEUNITID
        {
            get { return receiveunitid; }
            set { receiveunitid = value; }
        }
        public string SENDTIMQUERY
        {
            get { return sendtimeQuery; }
            set { sendtimeQuery = value; }
        }
        /// <summary>
        /// 通知ID       
        /// </summary>
        public int ANNOUNCEMENTID
        {
            get { return announcementid; }
            set { announcementid = value; }
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string TITLE
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// 发送时间
        /// </summary>
        public string SENDTIME
        {
            get { return sendtime; }
            set { sendtime = value; }
        }
        /// <summary>
        /// 发送单位
        /// </summary>
        public int SENDUNITID
        {
            get { return sendunitid; }
            set { sendunitid = value; }
        }
        public string CONTENT
        {
            get { return content; }
            set { content = value; }
        }
         /// <summary>
        /// 附件
        /// </summary>
        public string ATTACHMENT
        {
            get { return attachment; }
            set { attachment = value; }
        }
    }
}
