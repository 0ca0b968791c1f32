/*
 * Describes one chart of a report: its title, size, legend and Pareto switches, a source name and
 * flag, and its series and axes. LoadFromXML reads these from a CHART element, first its
 * attributes and then its child elements. It builds a ChartSeries for each SERIES child and an
 * Axis for each AXES child, and appends them to the collections created in the constructor. Size
 * values stay as strings; Width starts at "800" and Height starts empty.
 */
using System;
using System.Xml;

namespace ReportLib
{
	/// <summary>
	/// Chart 的摘要描述。
	/// </summary>
	public class Chart : IXMLAccess
	{
		/// <summary>
		/// Both collections are created in the constructor and LoadFromXML only appends to them, so
		/// loading a second CHART node into the same object adds to the series and axes already
		/// present.
		/// </summary>
		protected ChartSeriesCollection fSeries;
		protected AxisCollection fAxes;
		protected string fTitle=string.Empty;
		protected string fWidth="800";
		protected string fHeight=string.Empty;
		protected string fNameSource=string.Empty;
		protected string fFlag=string.Empty;
		protected bool fShowLegend=true;
		protected bool fShowPareto=true;
		protected object fValue=null;
        
        /// <summary>
        /// 建構函式
        /// </summary>
		public Chart()
		{
			fSeries=new ChartSeriesCollection();
			fAxes=new AxisCollection();
		}

        /// <summary>
        /// 圖表標題
        /// </summary>
		public string Title
		{
			get { return fTitle; }
			set { fTitle = value; }
		}

        /// <summary>
        /// 圖標寬度
        /// </summary>
		public string Width
		{
			get{ return fWidth; }
			set{ fWidth = value; }
		}

        /// <summary>
        /// 圖標高度
        /// </summary>
		public string Height
		{
			get{ return fHeight; }
			set{ fHeight = value; }
		}

        /// <summary>
        /// 是否顯示註釋
        /// </summary>
		public bool ShowLegend
		{
			get{ return fShowLegend; }
			set{ fShowLegend=value; }
		}

        /// <summary>
        /// 是否顯示Pareto線
        /// </summary>
		public bool ShowPareto
		{
			get{ return fShowPareto; }
			set{ fShowPareto=value; }
		}

        /// <summary>
        /// 數據源
        /// </summary>
		public string NameSource
		{
			get{ return fNameSource; }
			set{ fNameSource=value; }
		}

        /// <summary>
        /// 分隔區域
        /// </summary>
		public string Flag
		{
			get{ return fFlag; }
			set{ fFlag=value; }
		}

        /// <summary>
        /// 圖列集合
        /// </summary>
		public ChartSeriesCollection Series
		{
			get{ return fSeries; }
			set{ fSeries=value; }
		}

        /// <summary>
        /// 坐標集合
        /// </summary>
		public AxisCollection Axes
		{
			get{ return fAxes; }
			set{ fAxes=value; }
		}

        #region IXMLAccess 成員

        /// <summary>
        /// 得到Chart
        /// </summary>
        /// <param name="xNode">包含一個Chart xml結點</param>
        public void LoadFromXML(XmlNode xNode)
        {
            // The node name is compared without regard to case. A node with any other name is
            // ignored entirely and leaves every field unchanged.
            if (xNode.Name.ToUpper().Equals("CHART"))
            {
                foreach (XmlAttribute xAttribute in xNode.Attributes)
                {
                    switch (xAttribute.Name.ToUpper())
                    {
                        case "TITLE" :
                            fTitle = xAttribute.Value;
                            break;
                        case "WIDTH":
                            fWidth = xAttribute.Value;
                            break;
                        case "HEIGHT":
                            fHeight = xAttribute.Value;
                            break;
                        case "SHOWLEGEND":
                            // When the attribute is present, only "1" or "true" in any case gives
                            // true. Any other text, such as "yes" or an empty value, turns off the
                            // default of true. The same rule applies to SHOWPARETO.
                            fShowLegend = xAttribute.Value.Equals("1") || xAttribute.Value.ToUpper().Equals("TRUE");
                            break;
                        case "SHOWPARETO":
                            fShowPareto = xAttribute.Value.Equals("1") || xAttribute.Value.ToUpper().Equals("TRUE");
                            break;
                        case "NAMESOURCE":
                            fNameSource = xAttribute.Value;
                            break;
                        case "FLAG":
                            fFlag = xAttribute.Value;
                            break;
                    }

                }

                // Child elements are read after all attributes. Children whose names are not
                // SERIES or AXES, compared without regard to case, are skipped. Each match becomes
                // its own object in document order, so two SERIES children give two entries.
                foreach (XmlNode xChild in xNode.ChildNodes)
                {
                    switch (xChild.Name.ToUpper())
                    {
                        case "SERIES":
                            ChartSeries lSeries = new ChartSeries();
                            lSeries.LoadFromXML(xChild);
                            fSeries.Add(lSeries);
                            break;

                        case "AXES":
                            Axis lAxes = new Axis();
                            lAxes.LoadFromXML(xChild);
                            fAxes.Add(lAxes);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 將Chart保存到xml結點
        /// </summary>
        /// <returns>代表Chart的xml結點</returns>
        public XmlNode ToXmlNode()
        {
            return null;
        }
        #endregion
    }
}
