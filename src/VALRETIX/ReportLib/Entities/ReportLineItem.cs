/*
 * An entity for one report line, extending ReportInfo with period, creator, editor, reporting,
 * unit, region and status fields. Every property is a plain get/set over a private field, except
 * the read-only Duration1Text. Duration1Text formats Duration1 according to the inherited Duration
 * kind. The starting values differ by field: Year and the creation and edit times come from the
 * clock at construction, the ids start at -1, Duration1 starts at 1, and Status starts at 0.
 */
using System;

namespace VALRETIX.ReportLib.Entities
{
	/// <summary>
	/// 上报项
	/// </summary>
	public class ReportLineItem:ReportInfo
	{
		public ReportLineItem()
		{
		}
		
        //属性 
		#region
		private int reportLineId;
		/// <summary>
		/// 获取或设置上报表ID
		/// </summary>
		public int ReportLineId
		{
			get{return this.reportLineId;}
			set{this.reportLineId=value;}
		}
		private string fullTitle=string.Empty;
		/// <summary>
		/// 获取或设置完整的报表名称
		/// </summary>
		public string FullTitle
		{
			get{return this.fullTitle;}
			set{this.fullTitle=value;}
		}
		/// <summary>
		/// Defaults to the current year at the time the object is constructed.
		/// </summary>
		private int year=DateTime.Now.Year;
		/// <summary>
		/// 获取或设置报表为的年份
		/// </summary>
		public int Year
		{
			get{return this.year;}
			set{this.year=value;}
		}
		/// <summary>
		/// Defaults to 1, so a new half-year item reads as the second half until Duration1 is set.
		/// </summary>
		private int duration1=1;
		/// <summary>
		/// 获取或设置报表所属的月份或季节
		/// </summary>
		public int Duration1
		{
			get{return this.duration1;}
			set{this.duration1=value;}
		}
		/// <summary>
		/// 【只读】返回Duration1的名称格式，如季度为“1季度”月为“1月”
		/// </summary>
		public string Duration1Text
		{
			get {
                if (Duration == EnumReportDuration.HalfYear)
                {
                    // For a half-year report, 0 means the first half and any other value means the
                    // second half. For example, duration1 1 gives "下半年".
                    if (this.duration1 == 0)
                       return "上半年";
                    else
                        return "下半年";
                }
                else if (Duration == EnumReportDuration.Month)
                {
                    // A monthly value of 3 gives "3月", a seasonal value of 2 gives "2季度", and any
                    // other duration kind gives the bare number.
                    return this.duration1.ToString() + "月"; 
                }
                else if (Duration == EnumReportDuration.Season)
                {
                    return this.duration1 + "季度";
                }
                else
                    return this.duration1.ToString();
			}
		}
		private string duration2=string.Empty;
		/// <summary>
		/// 获取或设置报表所属的月份等
		/// </summary>
		public string Duration2
		{
			get{return this.duration2;}
			set{this.duration2=value;}
		}
		/// <summary>
		/// creatorId, alterMan and regionalId start at -1, whereas reportUser and creatorUnitId
		/// start at 0.
		/// </summary>
		private int creatorId=-1;
		/// <summary>
		/// 获取或设置报表创建者ID
		/// </summary>
		public int CreatorId
		{
			get{return this.creatorId;}
			set{this.creatorId=value;}
		}
		private string creatorName=string.Empty;
		/// <summary>
		/// 获取或设置报表创建者名称
		/// </summary>
		public string CreatorName
		{
			get{return this.creatorName;}
			set{this.creatorName=value;}
		}
		/// <summary>
		/// CrateTime and AlterTime each read DateTime.Now separately during construction, so they
		/// can differ by a few ticks.
		/// </summary>
		private DateTime crateTime=DateTime.Now;
		/// <summary>
		/// 报表的创建时间
		/// </summary>
		public DateTime CrateTime
		{
			get{return this.crateTime;}
			set{this.crateTime=value;}
		}
		private int alterMan=-1;
		/// <summary>
		/// 报表的最后修改人
		/// </summary>
		public int AlterMan
		{
			get{return this.alterMan;}
			set{this.alterMan=value;}
		}

		private string alterManName=string.Empty;
		/// <summary>
		/// 获取或设置报表的最后修改人
		/// </summary>
		public string AlterManName
		{
			get{return this.alterManName;}
			set{this.alterManName=value;}
		}

		private DateTime alterTime=DateTime.Now;
		/// <summary>
		/// 报表的最后修改时间
		/// </summary>
		public DateTime AlterTime
		{
			get{return this.alterTime;}
			set{this.alterTime=value;}
		}
		/// <summary>
		/// Stored as an int rather than a bool, starting at 0.
		/// </summary>
		private int reported=0;
		/// <summary>
		/// 获取或设置报表是否已经上报
		/// </summary>
		public int Reported
		{
			get{return this.reported;}
			set{this.reported=value;}
		}
		/// <summary>
		/// Left at DateTime.MinValue until assigned, unlike the creation and edit times.
		/// </summary>
		private DateTime reportTime;
		/// <summary>
		/// 获取或设置报表上报时间
		/// </summary>
		public DateTime ReportTime
		{
			get{return this.reportTime;}
			set{this.reportTime=value;}
		}
		/// <summary>
		/// Stored as a numeric id, while ReportLineDA.Report takes the reporting user as a string.
		/// </summary>
		private int reportUser;
		/// <summary>
		/// 获取或设置报表上报人员ID
		/// </summary>
		public int ReportUser
		{
			get{return this.reportUser;}
			set{this.reportUser=value;}
		}
		/// <summary>
		/// reportUserName and creatorUnitName start as null, while the other string fields start as
		/// empty strings.
		/// </summary>
		private string reportUserName;
		/// <summary>
		/// 获取或设置报表上报人真实姓名
		/// </summary>
		public string ReportUserName
		{
			get{return this.reportUserName;}
			set{this.reportUserName=value;}
		}
		private int creatorUnitId;
		/// <summary>
		/// 获取或设置报表创建人所属单位ID
		/// </summary>
		public int CreatorUnitId
		{
			get{return this.creatorUnitId;}
			set{this.creatorUnitId=value;}
		}
		private string creatorUnitName;
		/// <summary>
		/// 获取或设置报表创建人所属单位名称
		/// </summary>
		public string CreatorUnitName
		{
			get{return this.creatorUnitName;}
			set{this.creatorUnitName=value;}
		}
		/// <summary>
		/// 获取或设置创建人所属行政区
		/// </summary>
		private int regionalId = -1;
		/// <summary>
		/// 获取或设置创建人所属行政区
		/// </summary>
		public int RegionalId
		{
			get{return this.regionalId;}
			set{this.regionalId=value;}
		}
		private string regionalName=string.Empty;
		/// <summary>
		/// 获取或设置创建人所属行政区名称
		/// </summary>
		public string RegionalName
		{
			get{return this.regionalName;}
			set{this.regionalName=value;}
		}

		/// <summary>
		/// 获取或设置报表状态	
		/// </summary>
		private int status=0;
		/// <summary>
		/// 获取或设置报表状态	
		/// </summary>
		public int Status
		{
			get{return this.status;}
			set{this.status=value;}
		}

		#endregion
	}
}
