/*
 * Holds the search and paging criteria for report queries, and the constructor sets nearly every
 * value. The defaults are: paging on, page 1 of 30 rows, monthly duration, an empty title, -1 for
 * the numeric filters, and a new UserInfo. StartDuration1 and EndDuration1 are never assigned in
 * the constructor, so they stay at 0. The properties store whatever they are given, with no range
 * checks.
 */
using System;


namespace VALRETIX.ReportLib.Entities
{
	/// <summary>
	/// 报表类型查询条件
	/// </summary>
	public class ReportQueryParam
	{
		public ReportQueryParam()
		{
			this.needPage=true;
			this.pageIndex=1;
			this.pageSize=30;
			this.duration=EnumReportDuration.Month;
			// DateTime.MinValue.Year is 1, so StartYear and EndYear both default to 1. The second
			// MinValue assignment yields the same value.
			DateTime dtMinYear=DateTime.MinValue;
			this.startYear=dtMinYear.Year;
			dtMinYear=DateTime.MinValue;
			this.endYear=dtMinYear.Year;
			this.reportTitle=String.Empty;
			// Reported, ReportCategory, ReportId, ReportLineID and Status all start at -1, unlike
			// the two duration bounds, which stay at 0.
			this.reported=-1;
			this.reportCategory=-1;
			this.reportId=-1;
			this.reportLineId=-1;
			this.status=-1;
			// User is never null after construction, though the setter accepts null.
			this.user=new UserInfo();
		}
		#region//属性
		private UserInfo user;
		/// <summary>
		/// 获取或设置当前用户的信息
		/// </summary>
		public UserInfo User
		{
			get{return this.user;}
			set{this.user=value;}
		}

		/// <summary>
		/// Fields declared without a modifier are private by C# default, the same as those marked
		/// private.
		/// </summary>
		bool needPage;
		/// <summary>
		/// 获取或设置是否需要分页，默认为需要分页
		/// </summary>
		public bool NeedPage
		{
			get{return this.needPage;}
			set{this.needPage=value;}
		}
		int pageIndex;
		/// <summary>
		/// 获取或设置记录开始页数
		/// </summary>
		public int PageIndex
		{
			get{return this.pageIndex;}
			set{this.pageIndex=value;}
		}
		int pageSize;
		/// <summary>
		/// 获取或设置每页显示的记录
		/// </summary>
		public int PageSize
		{
			get{return this.pageSize;}
			set{this.pageSize=value;}
		}

		EnumReportDuration duration;
		/// <summary>
		/// 获取或设置报表的周期
		/// </summary>
		public EnumReportDuration Duration
		{
			get{return this.duration;}
			set{this.duration=value;}
		}
		int startYear;
		/// <summary>
		/// 报表数据的开始年
		/// </summary>
		public int StartYear
		{
			get{return this.startYear;}
			set{this.startYear=value;}
		}
		private int endYear;
		/// <summary>
		/// 报表数据的结束年
		/// </summary>
		public int EndYear
		{
			get{return this.endYear;}
			set{this.endYear=value;}
		}
		private int startDuration1;
		/// <summary>
		/// 起始日期段。如查季度数据的1至4
		/// </summary>
		public int StartDuration1
		{
			get{return this.startDuration1;}
			set{this.startDuration1=value;}
		}
		private int endDuration1;
		/// <summary>
		/// 结束日期段
		/// </summary>
		public int EndDuration1
		{
			get{return this.endDuration1;}
			set{this.endDuration1=value;}
		}

		private string reportTitle;
		/// <summary>
		/// 报表名称
		/// </summary>
		public string ReportTitle
		{
			get{return this.reportTitle;}
			set{this.reportTitle=value;}
		}
		private int status;
		/// <summary>
		/// 状态码
		/// </summary>
		public int Status
		{
			get{return this.status;}
			set{this.status=value;}
		}
		private int reported;
		/// <summary>
		/// 是否为上报的数据
		/// </summary>
		public int Reported
		{
			get{return this.reported;}
			set{this.reported=value;}
		}
		private int reportCategory;
		/// <summary>
		/// 报表类型。详见ReportInfo.ReportCategory
		/// </summary>
		public int ReportCategory
		{
			get{return this.reportCategory;}
			set{this.reportCategory=value;}
		}
		private int reportId;
		/// <summary>
		/// 报表ID
		/// </summary>
		public int ReportId
		{
			get{return this.reportId;}
			set{this.reportId=value;}
		}
		/// <summary>
		/// The public name is ReportLineID with capital "ID", unlike ReportLineItem.ReportLineId;
		/// code that binds by name must use the exact spelling.
		/// </summary>
		private int reportLineId;
		/// <summary>
		/// 获取或设置报表ID
		/// </summary>
		public int ReportLineID
		{
			get{return this.reportLineId;}
			set{this.reportLineId=value;}
		}
		#endregion
	}
}
