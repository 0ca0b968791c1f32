
/*
 * Plain entity for one row of the report information list, filled by ReportQuery's ReportInfoView
 * query and exposed through get/set properties over private fields. The field defaults apply only
 * to properties that are never assigned: ids and category start at -1, duration at 0, text at
 * empty and IsShow at 1.
 */
namespace VALRETIX.ReportLib.Entities
{
    /// <summary>
    /// 报表信息查阅相关信息Entity类
    /// </summary>
    public class ReportInfoView
    {
        private int reportId = -1;
        private string reportTitle = string.Empty;
		private string tablename = string.Empty;
		private int duration = 0;
		private string durationdesc = string.Empty;
		private int category = -1;
		private string categorydesc = string.Empty;
		private string unitname = string.Empty;
		private int ownerId = -1;
		private string ownerName = string.Empty;
		/// <summary>
		/// Holds a preformatted short date string rather than a DateTime, so any ordering on it
		/// compares text.
		/// </summary>
		private string createtime = "";
		/// <summary>
		/// Defaults to 1, but ReportQuery always assigns IsShow and writes 0 when the column is
		/// DBNull, so a loaded row never keeps this default.
		/// </summary>
		private int isshow = 1;


        public ReportInfoView()
        {
        }

        public int ReportId
        {
            get { return reportId; }
            set { reportId = value; }
        }
        public string ReportTitle
        {
            get { return reportTitle; }
            set { reportTitle = value; }
        }
		  public string TableName
        {
            get { return tablename; }
            set { tablename = value; }
        }
		  public int DuraTion
        {
            get { return duration; }
            set { duration = value; }
        }
		  public string DuraTionDesc
        {
            get { return durationdesc; }
            set { durationdesc = value; }
        }
		   public int CateGory
        {
            get { return category; }
            set { category = value; }
        }
		  public string CateGoryDesc
        {
            get { return categorydesc; }
            set { categorydesc = value; }
        }
		  public string UnitName
        {
            get { return unitname; }
            set { unitname = value; }
        }
		   public int OwnerId
        {
            get { return ownerId; }
            set { ownerId = value; }
        }
		   public string Owner
        {
            get { return ownerName; }
            set { ownerName = value; }
        }
        public int IsShow
        {
            get { return isshow; }
            set { isshow = value; }
        }
        public string CreateTime
        {
            get { return createtime; }
            set { createtime = value; }
        }



    }
}
