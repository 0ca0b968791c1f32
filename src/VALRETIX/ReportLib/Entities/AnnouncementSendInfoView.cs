/*
 * Plain data holder for one sent announcement together with the sending unit's name. Every field
 * is a string that starts null, the id and send time included, so any field may be null until set
 * and no value is parsed or checked here.
 */
namespace VALRETIX.ReportLib.Entities
{
    /// <summary>
    /// 已发通知的记录与 收到该通知的记录集 之间是“一对多”的关系
    /// 使用该类，可以有效的降低查询次数
    /// </summary>
    public class AnnouncementSendInfoView
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AnnouncementSendInfoView()
        { }

        private string announcementid;
        private string title;
        /// <summary>
        /// Text only, with no date format enforced.
        /// </summary>
        private string sendtime;
        private string content;
        private string sendunitid;
        /// <summary>
        /// A single string; its format is not fixed here.
        /// </summary>
        private string attachment;
        /// <summary>
        /// Carried beside SendUnitID, so the sender's name travels with the record.
        /// </summary>
        private string sendunitname;


        /// <summary>
        /// 通知的编码
        /// </summary>
        public string AnnouncementID
        {
            get { return announcementid; }
            set { announcementid = value; }
        }
        /// <summary>
        /// 通知的标题
        /// </summary>
        public string SendTitle
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// 通知的发送时间
        /// </summary>
        public string SendTime
        {
            get { return sendtime; }
            set { sendtime = value; }
        }
        /// <summary>
        /// 通知的内容
        /// </summary>
        public string SendContent
        {
            get { return content; }
            set { content = value; }
        }
        /// <summary>
        /// 发出通知的填报单位
        /// </summary>
        public string SendUnitID
        {
            get { return sendunitid; }
            set { sendunitid = value; }
        }
        /// <summary>
        /// 通知的附件
        /// </summary>
        public string AttachMent
        {
            get { return attachment; }
            set { attachment = value; }
        }
        /// <summary>
        /// 发出通知的填报单位的名称
        /// </summary>
        public string SendUnitName
        {
            get { return sendunitname; }
            set { sendunitname = value; }
        }
    }
}
