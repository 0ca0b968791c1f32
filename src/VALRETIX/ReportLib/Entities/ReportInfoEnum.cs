namespace VALRETIX.ReportLib.Entities {
	/// <summary>
	/// 报表期间
	/// </summary>
	public enum EnumReportDuration:int {
		/// <summary>
		/// 所有
		/// </summary>
		All = -1,
			/// <summary>
			/// 日报
			/// </summary>
		Daily=0,
			/// <summary>
			/// 周报
			/// </summary>
		Week=1,
			/// <summary>
			/// 月报
			/// </summary>
		Month=2,
			/// <summary>
			/// 季报
			/// 三个月
			/// </summary>
		Season=3,
			/// <summary>
			/// 半年报
			/// 六个月
			/// </summary>
		HalfYear=4,
			/// <summary>
			/// 年报
			/// </summary>
		Year=5
	}

	/// <summary>
	/// 报表类别
	/// </summary>
	public enum EnumReportReportCategory:int {
		/// <summary>
		/// 所有
		/// </summary>
		All = -1,
		/// <summary>
			/// 综合业务
			/// </summary>
		ZH = 0,
			/// <summary>
			///开发运维
			/// </summary>
		KT=1,
			/// <summary>
			/// 本业务
			/// </summary>
		BYX = 2
	}

	/// <summary>
	/// 报表拥有者
	/// </summary>
	public enum EnumReportOWNER:int {
		/// <summary>
		/// 所有
		/// </summary>
		All = -1,
			///<summary>
			/// 局级
			/// </summary>
		ZDB=1,
			/// <summary>
			/// 地级
			/// </summary>
		ZDS=2,
			/// <summary>
			/// 市级
			/// </summary>
		JDS=3,
			/// <summary>
			/// 管理省级
			/// </summary>
		FYZZ=4
	}
	/// <summary>
	/// 月份
	/// </summary>
	public enum Month 
	{
		/// <summary>
		/// Values equal calendar month numbers, so a month number casts straight to this enum.
		/// </summary>
		一月份=1,
		二月份=2,
		三月份=3,
		四月份=4,
		五月份=5,
		六月份=6,
		七月份=7,
		八月份=8,
		九月份=9,
		十月份=10,
		十一月份=11,
		十二月份=12,
	}
	/// <summary>
	/// 年份
	/// </summary>
	public enum Year 
	{
		/// <summary>
		/// Zero-based, unlike Month and quarter: first half is 0, second half is 1.
		/// </summary>
		上半年=0,
		下半年=1,
	}
	/// <summary>
	/// 季度
	/// </summary>
	public enum quarter 
	{
		/// <summary>
		/// Quarters run 1 to 4.
		/// </summary>
		第一季度=1,
		第二季度=2,
		第三季度=3,
		第四季度=4,
	}
}
