/*
 * Holds the caption, format and minimum and maximum values of one chart axis as plain strings.
 * LoadFromXML fills them from the attributes of an XML node, and Chart creates one Axis for each
 * AXES child it reads and adds it to its AxisCollection.
 */
using System;
using System.Xml;

namespace ReportLib
{
	/// <summary>
	/// Axis 的摘要描述。
	/// </summary>
	public class Axis:IXMLAccess
	{
		protected string fAxisCaption = string.Empty;
		protected string fAxisFormat = string.Empty;
		protected string fAxisMaxValue = string.Empty;
		protected string fAxisMinValue = string.Empty;

        /// <summary>
        /// 建構函式
        /// </summary>
		public Axis() {}

        /// <summary>
        /// 坐標公式
        /// </summary>
		public string AxisFormat
		{
			get { return fAxisFormat; }
			set { fAxisFormat = value; }
		}

        /// <summary>
        /// 坐標名稱
        /// </summary>
		public string AxisCaption
		{
			get { return fAxisCaption; }
			set { fAxisCaption = value; }
		}

        /// <summary>
        /// 坐標最大值
        /// </summary>
		public string AxisMaxValue
		{
			get { return fAxisMaxValue; }
			set { fAxisMaxValue = value; }
		}

        /// <summary>
        /// 坐標最小值
        /// </summary>
		public string AxisMinValue
		{
			get { return fAxisMinValue; }
			set { fAxisMinValue = value; }
		}
    
        #region IXMLAccess 成員

        /// <summary>
        /// 從xml中得到數據
        /// </summary>
        /// <param name="xNode">xml中的一個結點</param>
		public void LoadFromXML(XmlNode xNode)
		{
			// Attribute names are matched without regard to case, and unknown ones are skipped.
			// Values are stored unparsed, so MAX="abc" is kept as it is. An attribute missing from
			// the node leaves that field at its earlier value, which starts as the empty string.
			foreach(XmlAttribute xAttribute in xNode.Attributes)
			{
				switch(xAttribute.Name.ToUpper())
				{
					case "CAPTION": 
						fAxisCaption = xAttribute.Value;
						break;

					case "MAX": 
						fAxisMaxValue = xAttribute.Value;
						break;

					case "MIN": 
						fAxisMinValue = xAttribute.Value;
						break;

					case "FORMAT": 
						fAxisFormat = xAttribute.Value;
						break;

					default:
						break;
				}
			}
		}

        /// <summary>
        /// 將對象保存爲xml結點
        /// </summary>
        /// <returns>對象代表的xml結點</returns>
		public XmlNode ToXmlNode()
		{
			return null;
		}
		#endregion
	}
}
