/*
 * Holds one report's descriptive data and derives display labels for its category and duration.
 * Numeric ids, category and level start at -1, and strings start empty. ReportCategoryText and
 * DurationText map enum values to fixed Chinese labels and fall back to an empty string.
 */
using System;

namespace VALRETIX.ReportLib.Entities
{
    /// <summary>
    /// 报表基本信息
    /// </summary>
    public class ReportInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ReportInfo()
        { }
        private int reportId = -1;
        private string reportTitle = string.Empty;
        private int reportCategory = -1;
        private int ownerId = -1;
        private string ownerShortName = string.Empty;
        private string ownerName = string.Empty;
        /// <summary>
        /// A new report defaults to monthly.
        /// </summary>
        private EnumReportDuration duration = EnumReportDuration.Month;
        private int unitLevel = -1;
        private string createsql = string.Empty;      //保存报表的建表语句
        private string tablename = string.Empty;      //保存报表保存数据的表名，如：f_xiongtiao"是按照规则生成的
        /// <summary>
        /// Defaults to 1.
        /// </summary>
        private int isshow = 1;
        /// <summary>
        /// Captured when the object is constructed, so a record built from stored data carries the
        /// construction time unless CreateTime is set.
        /// </summary>
        private DateTime createtime = DateTime.Now;

        /// <summary>
        /// 报表编号
        /// </summary>
        public int ReportId
        {
            get { return reportId; }
            set { reportId = value; }
        }
        /// <summary>
        /// 报表标题
        /// </summary>
        public string ReportTitle
        {
            get { return reportTitle; }
            set { reportTitle = value; }
        }
        /// <summary>
        /// 报表分类，综合，抗体，监测
        /// </summary>
        public int ReportCategory
        {
            get { return reportCategory; }
            set { reportCategory = value; }
        }
        /// <summary>
        /// 填报单位编号
        /// </summary>
        public int OwnerId
        {
            get { return ownerId; }
            set { ownerId = value; }
        }
        /// <summary>
        /// 填报单位简称
        /// </summary>
        public string OwnerShortName
        {
            get { return ownerShortName; }
            set { ownerShortName = value; }
        }
        /// <summary>
        /// 填报单位名称
        /// </summary>
        public string OwnerName
        {
            get { return ownerName; }
            set { ownerName = value; }
        }
        /// <summary>
        /// 报表日期，日报或是月报
        /// </summary>
        public EnumReportDuration Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        /// <summary>
        /// 填报单位级别
        /// </summary>
        public int UnitLevel
        {
            get { return unitLevel; }
            set { unitLevel = value; }
        }
        /// <summary>
        /// 保存报表的建表语句
        /// </summary>
        public string CreateSQL
        {
            get { return createsql; }
            set { createsql = value; }
        }
        /// <summary>
        /// 保存报表保存数据的表名，如：f_xiongtiao"是按照规则生成的
        /// </summary>
        public string TableName
        {
            get { return tablename; }
            set { tablename = value; }
        }
        /// <summary>
        /// 是否显示
        /// </summary>
        public int IsShow
        {
            get { return isshow; }
            set { isshow = value; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return createtime; }
            set { createtime = value; }
        }
        /// <summary>
        /// 报表分类文本
        /// </summary>
        public string ReportCategoryText
        {
            get
            {
                // Only the ZH, KT and BYX categories get a label; any other number yields an empty
                // string.
                if (reportCategory == (int)EnumReportReportCategory.ZH)
                    return "综合";
                else if (reportCategory == (int)EnumReportReportCategory.KT)
                    return "抗体";
                else if (reportCategory == (int)EnumReportReportCategory.BYX)
                    return "病原学";
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// 日期连接文本
        /// </summary>
        public string DurationText
        {
            get
            {
                // Each of the six members listed maps to its label. Any int can be cast to the
                // enum, so a value outside them is possible and yields an empty string.
                if (duration == EnumReportDuration.Daily)
                    return "日报";
                else if (duration == EnumReportDuration.Week)
                    return "周报";
                else if (duration == EnumReportDuration.Month)
                    return "月报";
                else if (duration == EnumReportDuration.Season)
                    return "季报";
                else if (duration == EnumReportDuration.HalfYear)
                    return "半年报";
                else if (duration == EnumReportDuration.Year)
                    return "年报";
                else
                    return string.Empty;
            }
        }
    }
}
