/*
 * Describes one report column: number, colours, alignment, render condition, visibility, merge
 * permission and an optional link. Setting Link parses the link text into key and value pairs,
 * kept in a fixed array of 30 entries. ResetRealLink copies the link into RealLink with each '#'
 * turned into '&', and each AddLinkParam call then replaces a bracketed placeholder value in
 * RealLink with a real one. LoadFromXML routes LINK through the property, so the pairs are parsed
 * when loading too.
 */
using System;
using System.Xml;

namespace ReportLib
{
	/// <summary>
	/// Column 的摘要描述。
	/// </summary>
	public class Column:IXMLAccess
	{
		protected string	fNo=string.Empty;
		protected string	fColor=string.Empty;
		protected string	fBgColor=string.Empty;
		protected string	fAlign=string.Empty;

		//用於制定查詢的相關詳細信息	
		protected string	fLink=string.Empty;
		//用於存儲以參數替換後的結果
		protected string	fRealLink=string.Empty;
		protected string	fCondition=string.Empty;
		protected bool		fVisible=true;
		protected bool	fAllowMerge = false;
		/// <summary>
		/// Number of filled entries at the front of fParams. Entries past it may still hold pairs
		/// from an earlier link, and IndexOfKey ignores them.
		/// </summary>
		protected int	fParamsCount = 0;

        /// <summary>
        /// 缺省建構函式
        /// </summary>
		public Column()
		{
			fParams=new System.Collections.DictionaryEntry[MaxParamCount];
		}

        /// <summary>
        /// 完整建構函式
        /// </summary>
        /// <param name="lNo">列編號</param>
        /// <param name="lColor">列前景色</param>
        /// <param name="lAlign">對齊方式</param>
        /// <param name="lLink">列連接</param>
        /// <param name="lVisible">是否可見</param>
        /// <param name="lCondition">列渲染條件</param>
		public Column(string lNo,string lColor,string lAlign,string lLink,string lVisible,string lCondition)
		{
			// fLink is assigned directly here rather than through the Link setter, so no pairs are
			// parsed and ParamsCount stays 0 until Link is set.
			fNo=lNo;
			fColor=lColor;
			fAlign=lAlign;
			fLink=lLink;
			fCondition=lCondition;

			// Visibility is false only for "0" or "false" in any case. Any other text, including
			// an empty string, makes the column visible.
			if (lVisible=="0"||lVisible.ToUpper().Equals("FALSE"))
				fVisible=false;
			else
				fVisible=true;

			fParams=new System.Collections.DictionaryEntry[MaxParamCount];
		}
        
        /// <summary>
        /// 常量
        /// </summary>
		protected const int MaxParamCount = 30;
		//用於存儲Link中的參數信息,參數形式爲：#KEY=PARAM#
		protected System.Collections.DictionaryEntry[] fParams;

        /// <summary>
        /// 初始化連接參數
        /// </summary>
		private void TransformLinkParams()
		{			
			// The link is split on '#'. Example: "page.aspx?id=[x]#name=[y]#" splits into
			// "page.aspx?id=[x]", "name=[y]" and "", which gives the pairs id/x and name/y. The
			// empty last piece adds nothing because its computed value length is negative.
			string strLink=fLink;
			fParamsCount=0;

			string[] arrSubs = strLink.Split('#');
			for(int i=0;i<arrSubs.Length;i++)
			{
				if (i==0)
				{
					int indexOfSeparator=arrSubs[i].IndexOf('?');
					int indexOfEqualsChar=arrSubs[i].IndexOf('=');

					// length is the size of the key between '?' and '='. length2 leaves out '=',
					// the character after it and the last character, so for "page.aspx?id=[x]" it
					// is 1 and the value is "x".
					int length=indexOfEqualsChar-indexOfSeparator-1;
					int length2=(arrSubs[i].Length-indexOfEqualsChar-2)-1;

					if(length>0 && length2>0)
					{
						string param=arrSubs[i].Substring(indexOfSeparator+1,length);		
						string paramValue=arrSubs[i].Substring(indexOfEqualsChar+2,length2);		            
						fParams[fParamsCount].Key=param;
						fParams[fParamsCount].Value=paramValue;
						fParamsCount++;
					}
				}
				else
				{
					// Only the later pieces check the limit. Once 30 pairs are stored, the
					// remaining pieces are ignored.
					if (fParamsCount >= MaxParamCount)
						return;

					int indexOfEqualsChar=arrSubs[i].IndexOf('=');					
					int length2=(arrSubs[i].Length-indexOfEqualsChar-2)-1;

					// indexOfEqualsChar > 0 requires a non-empty key, so a piece such as "=[v]",
					// or one with no '=', is skipped.
					if(length2>0 && indexOfEqualsChar > 0)
					{
						string param=arrSubs[i].Substring(0,indexOfEqualsChar);					
						string paramValue=arrSubs[i].Substring(indexOfEqualsChar+2,length2);
						fParams[fParamsCount].Key=param;
						fParams[fParamsCount].Value=paramValue;
						
						fParamsCount++;
					}
				}
			}			
		}

        /// <summary>
        /// 得到鍵的索引
        /// </summary>
        /// <param name="strKey">鍵</param>
        /// <returns>索引</returns>
		private int IndexOfKey(string strKey)
		{
			int result = -1;
			for (int i=0; i<fParamsCount; i++)
			{
				// Keys are compared exactly, including case, and only entries below fParamsCount
				// are searched. The first match wins, and -1 means the key is absent.
				if (fParams[i].Key.ToString() == strKey)
				{
					result = i;
					break;
				}
			}			
			return result;
		}

        /// <summary>
        /// 重設連接前綴
        /// </summary>
		public void ResetRealLink()
		{
			// Call this before the AddLinkParam calls, because they edit RealLink in place.
			// "page.aspx?id=[x]#name=[y]#" becomes "page.aspx?id=[x]&name=[y]&".
			fRealLink=fLink.Replace('#','&');			
		}

        /// <summary>
        /// 增加新的連接參數
        /// </summary>
        /// <param name="strKey">參數</param>
        /// <param name="strNewValue">新參數</param>
		public void AddLinkParam(string strKey,string strNewValue)
		{
			int index = IndexOfKey(strKey);
			if (index<0) return;
				
			// The stored value is wrapped in brackets to find its placeholder. On the example,
			// AddLinkParam("id","5") replaces every "[x]" and gives "id=5". An unknown key leaves
			// RealLink unchanged.
			string oldValue = "["+fParams[index].Value.ToString()+"]";

			this.fRealLink = this.fRealLink.Replace(oldValue,strNewValue);		
		}
        
        /// <summary>
        /// 增加新的連接參數
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="strNewValue">新參數</param>
		public void AddLinkParam(int index,string strNewValue)
		{
			if (index<0||index>MaxParamCount) return;

			string oldValue = "["+fParams[index].Value.ToString()+"]";

			this.fRealLink = this.fRealLink.Replace(oldValue,strNewValue);		
		}

        /// <summary>
        /// 是否爲數值
        /// </summary>
        /// <param name="strValue">數值字符串</param>
        /// <returns>判斷結果</returns>
		public static bool IsNumber(string strValue)
		{			
			try
			{
				// Any exception from int.Parse counts as "not a number", whether it comes from
				// null, from text such as "12.5" or from a value beyond the int range.
				int.Parse(strValue);
				return true;
			}
			catch
			{
				return false;
			}
		}

        /// <summary>
        /// 編號
        /// </summary>
		public string No
		{
			get{ return fNo; }
			set{ fNo=value; }
		}

        /// <summary>
        /// 前景色
        /// </summary>
		public string Color
		{
			get{ return fColor; }
			set{ fColor=value; }
		}

        /// <summary>
        /// 背景色
        /// </summary>
		public string BgColor
		{
			get{ return fBgColor; }
			set{ fBgColor=value; }
		}

        /// <summary>
        /// 列對齊方式
        /// </summary>
		public string Align
		{
			get{ return fAlign; }
			set{ fAlign=value; }
		}

        /// <summary>
        /// 列對應的連接
        /// </summary>
		public string Link
		{
			get{ return fLink; }
			set{ fLink=value;TransformLinkParams();}
		}

        /// <summary>
        /// 真正的連接
        /// </summary>
		public string RealLink
		{
			get{ return fRealLink; }
		}

        /// <summary>
        /// 渲染條件
        /// </summary>
		public string Condition
		{
			get{ return fCondition; }
			set{ fCondition=value; }
		}

        /// <summary>
        /// 列是否可見
        /// </summary>
		public bool Visible
		{
			get{ return fVisible; }
			set{ fVisible=value; }
		}

        /// <summary>
        /// 是否允許合併
        /// </summary>
		public bool AllowMerge
		{
			get { return (fAllowMerge); }
			set { fAllowMerge = value; }
		}

        /// <summary>
        /// 是否有關聯
        /// </summary>
		public bool HasLink
		{
			get{ return this.fLink != string.Empty; }			
		}

        /// <summary>
        /// 關聯參數的個數
        /// </summary>
		public int ParamsCount
		{
			get{ return fParamsCount; }
		}

        /// <summary>
        /// 關聯參數集合
        /// </summary>
		public System.Collections.DictionaryEntry[] ParamColection
		{
			get{ return this.fParams; }
		}

        #region IXMLAccess 成員

        /// <summary>
        /// 得到xml數據
        /// </summary>
        /// <param name="xNode">包含Column的xml結點</param>
		public void LoadFromXML(XmlNode xNode)
		{
			foreach(XmlAttribute xAttribute in xNode.Attributes)
			{
				switch(xAttribute.Name.ToUpper())
				{
					case "NO": 
						fNo=xAttribute.Value;
						break;
					case "BGCOLOR":
						fBgColor=xAttribute.Value;
						break; 
					case "COLOR":
						fColor=xAttribute.Value;
						break;
					case "ALIGN":
						fAlign=xAttribute.Value;
						break;
					case "LINK":
						this.Link=xAttribute.Value;
						break;
					case "CONDITION":
						fCondition=xAttribute.Value;
						break;
					case "VISIBLE":
						if (xAttribute.Value.ToUpper().Equals("FALSE")||xAttribute.Value.Equals("0"))
							fVisible=false;
						else
							fVisible=true;
						break;
					case "ALLOWMERGE":
						// Merging defaults to off, but any present value other than "0" or "false"
						// in any case turns it on, for example "yes" or an empty string.
						if (xAttribute.Value.ToUpper().Equals("FALSE")||xAttribute.Value.Equals("0"))
							fAllowMerge=false;
						else
							fAllowMerge=true;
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
