/*
 * Holds one read-log record pairing an announcement with a receiving unit, along with the read
 * time, a read flag, a removal flag and a separate read-time query field. The ids default to 0,
 * the read time to an empty string, and both flags to -1.
 */
namespace VALRETIX.ReportLib.Entities
{
    /// <summary>
    /// 反应某个单位对某个通知的阅读情况
    /// </summary>
    public class ANNOUNCEMENTREADLOG
    {
        /// <summary>
        /// A query condition rather than record data; it starts null.
        /// </summary>
        private string readtimeQuery;
        /// <summary>
        /// 构造函数
        /// </summary>
        public ANNOUNCEMENTREADLOG()
        { }
        /// <summary>
        /// 查询条件编号
        /// </summary>
        public string READTIMEQUERY
        {
            get { return readtimeQuery; }
            set { readtimeQuery = value; }
        }
        private int announcementid=0 ;

        /// <summary>
        /// 通知的编码
        /// </summary>
    	public int ANNOUNCEMENTID
    	{
    		get{ return announcementid;  }
    		set{  announcementid = value;  }
    	}
        private int readlogid=0 ;

        /// <summary>
        /// 记录的编码
        /// </summary>
    	public int READLOGID
    	{
    		get{ return readlogid;  }
    		set{  readlogid = value;  }
    	}
        private string readtime="";

        /// <summary>
        /// 通知的阅读时间
        /// </summary>
    	public string READTIME
    	{
    		get{ return readtime;  }
    		set{  readtime = value;  }
    	}
        private int receiveunitid =0;

        /// <summary>
        /// 阅读此通知的填报单位
        /// </summary>
    	public int RECEIVERUNITID
    	{
    		get{ return receiveunitid;  }
    		set{  receiveunitid = value;  }
    	}
        /// <summary>
        /// -1 matches neither documented state, so a new record counts as neither read nor unread
        /// until a value is set.
        /// </summary>
        private int read = -1;

        /// <summary>
        /// 通知被阅读状态：未读为0，已读为1
        /// </summary>
        public int READ
        {
            get { return read; }
            set { read = value; }
        }
        /// <summary>
        /// Likewise, -1 means neither removed nor kept until a value is set.
        /// </summary>
        private int remove = -1;

        /// <summary>
        /// 是否被当前用户移除：未移除为0，已被移除为1（最后知悉通知执行的操作）
        /// </summary>
        public int REMOVE
        {
            get { return remove; }
            set { remove = value; }
        }
    }
}
