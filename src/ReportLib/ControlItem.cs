/*
 * Describes one input control of a report form: its caption, value, control kind, selection mode,
 * layout numbers, data source reference, default value and the numbers of the controls it depends
 * on. An instance is filled either by the full constructor or by LoadFromXML. LoadFromXML reads a
 * node's attributes by case-insensitive name and leaves fields with no matching attribute at their
 * current values. Source holds a dotted reference that SourceFile and SourceID split apart, and
 * DataSource holds a table assigned from outside.
 */
using System;
using System.Data;
using System.Xml;

namespace ReportLib
{
	public class ControlItem : IXMLAccess
	{
		protected DataTable fDataSource;
		protected string fTitle = string.Empty;
		protected string fValue = string.Empty;
		protected string fSource = string.Empty;
		protected string fFlag = string.Empty;
		protected string fDefaultValue = string.Empty;
		protected string fType = string.Empty;
		protected string fDependControlNO = string.Empty;
		/// <summary>
		/// Column count, kept at 3 when a COLS attribute is empty.
		/// </summary>
		protected int fCols = 3;
		protected int fMaxItems = 0;
		protected int fSize = 10;
		/// <summary>
		/// Starts true, but LoadFromXML sets it false for any USEALL value other than 1 or true.
		/// </summary>
		protected bool fUseALL = true;
		protected bool fUseSearch = false;
		/// <summary>
		/// Starts true; only "0" or "false" in an ISNULL attribute turn it off.
		/// </summary>
		protected bool fIsNull = true;
		protected bool fShowLeftBar = false;		
		protected SelectionMode fSelectedMode = SelectionMode.Multiple;

		public ControlItem(string lTitle, string lValue, string lType, SelectionMode lSelectedMode, string lSource, string lFlag, string lDefaultValue, string lDependControlNO)
		{
			fTitle = lTitle;
			fValue = lValue;
			fType = lType;
			fSelectedMode = lSelectedMode;
			fSource = lSource;
			fFlag = lFlag;
			fDefaultValue = lDefaultValue;
			fDependControlNO = lDependControlNO;
		}

		public ControlItem()
		{
		}

		public string Title
		{
			get
			{
				return fTitle;
			}
			set
			{
				fTitle = value;
			}
		}

		public string Value
		{
			get
			{
				return fValue;
			}
			set
			{
				fValue = value;
			}
		}

		public string Type
		{
			get
			{
				return fType;
			}
			set
			{
				fType = value;
			}
		}

		public int Size
		{
			get
			{
				return fSize;
			}
			set
			{
				fSize = value;
			}
		}

		public SelectionMode SelectedMode
		{
			get
			{
				return fSelectedMode;
			}
			set
			{
				fSelectedMode = value;
			}
		}

		public bool IsNull
		{
			get
			{
				return fIsNull;
			}
			set
			{
				fIsNull = value;
			}
		}

		public bool ShowLeftBar
		{
			get
			{
				return fShowLeftBar;
			}
			set
			{
				fShowLeftBar = value;
			}
		}

		public int Cols
		{
			get
			{
				return fCols;
			}
			set
			{
				fCols = value;
			}
		}

		public int MaxItems
		{
			get
			{
				return fMaxItems;
			}
			set
			{
				fMaxItems = value;
			}
		}

		public bool UseALL
		{
			get
			{
				return fUseALL;
			}
			set
			{
				fUseALL = value;
			}
		}

		public bool UseSearch
		{
			get
			{
				return fUseSearch;
			}
			set
			{
				fUseSearch = value;
			}
		}

		public string Source
		{
			get
			{
				return fSource;
			}
			set
			{
				fSource = value;
			}
		}

		/// <summary>
		/// Text before the first dot of Source, so "A.B" gives "A". With no dot it is the whole
		/// Source, and a null Source is caught and yields empty.
		/// </summary>
		public string SourceFile
		{
			get
			{
				try
				{
					return Source.Split('.')[0];
				}
				catch
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Text after the first dot, so "A.B" gives "B". When Source has no dot, index 1 is out of
		/// range, which is caught and yields empty. A third part, as in "A.B.C", is ignored.
		/// </summary>
		public string SourceID
		{
			get
			{
				try
				{
					return Source.Split('.')[1];
				}
				catch
				{
					return string.Empty;
				}
			}
		}

		public DataTable DataSource
		{
			get
			{
				return fDataSource;
			}
			set
			{
				fDataSource = value;
			}
		}

		public string Flag
		{
			get
			{
				return this.fFlag;
			}
			set
			{
				this.fFlag = value;
			}
		}

		public string DefaultValue
		{
			get
			{
				return this.fDefaultValue;
			}
			set
			{
				this.fDefaultValue = value;
			}
		}
        
		public string DependControlNO
		{
			get
			{
				return this.fDependControlNO;
			}
			set
			{
				this.fDependControlNO = value;
			}
		}

		/// <summary>
		/// Parses DependControlNO as a comma-separated list of integers, so "2,5" gives {2,5} and
		/// an empty string gives an empty array. An empty or non-numeric element, as in "2,,5",
		/// makes Convert.ToInt32 throw, and nothing here catches it.
		/// </summary>
		public int[]  GetDependControlNOList()
		{
			if (!this.fDependControlNO.Equals(string.Empty))
			{
				string[] arrCC = this.fDependControlNO.Split(',');
				int[] o = new int[arrCC.Length];
				for (int i=0; i < arrCC.Length; i++)
				{
					o[i] = System.Convert.ToInt32(arrCC[i]);
				}
				return o;
			}
			else
			{
				return new int[0];
			}
		}

		/// <summary>
		/// True when Source is not empty; a null Source set through the property would throw here.
		/// </summary>
		public bool HasDataSource()
		{
			return !fSource.Equals(string.Empty);
		}

		/// <summary>
		/// Upper-cases each attribute name, so case does not matter, and ignores unknown names.
		/// SIZE, COLS and MAXITEMS skip empty text but let int.Parse throw on other non-numeric
		/// text.
		/// </summary>
		public void LoadFromXML(XmlNode xNode)
		{
			foreach(XmlAttribute xAttrib in xNode.Attributes)
			{
				switch (xAttrib.Name.ToUpper())
				{
					case "TITLE":
						this.fTitle = xAttrib.Value;
						break;
					case "VALUE":
						this.fValue = xAttrib.Value;
						break;
					case "CONTROLTYPE":
						this.fType = xAttrib.Value;
						break;
					case "SIZE":
						if (!xAttrib.Value.Equals(string.Empty))
						{
							this.fSize = int.Parse(xAttrib.Value);
						}
						break;
					// Any integer is cast to the enum even if it names no member; only text that
					// cannot convert falls back to Multiple.
					case "SELECTEDMODE":
						try
						{
							this.fSelectedMode = (SelectionMode)System.Convert.ToInt32(xAttrib.Value);
						}
						catch
						{
							this.fSelectedMode = SelectionMode.Multiple;
						}
						break;
					// Only "0" or "false" in any case clear it, so an empty value still means
					// true.
					case "ISNULL":
						this.fIsNull = (xAttrib.Value.Equals("0") || xAttrib.Value.ToUpper().Equals("FALSE")) ? false : true;
						break;
					case "COLS":
						if (xAttrib.Value != "")
						{
							this.fCols = int.Parse(xAttrib.Value);
						}
						break;
					case "MAXITEMS":
						if (xAttrib.Value != "")
						{
							this.fMaxItems = int.Parse(xAttrib.Value);
						}
						break;
					// The three flags below use the opposite rule from ISNULL: only "1" or "true"
					// in any case set them, and every other value, including empty, clears them.
					case "USEALL":
						this.fUseALL = (xAttrib.Value.Equals("1") || xAttrib.Value.ToUpper().Equals("TRUE")) ? true : false;
						break;
					case "SHOWLEFTBAR":
						this.fShowLeftBar = (xAttrib.Value.Equals("1") || xAttrib.Value.ToUpper().Equals("TRUE")) ? true : false;
						break;
					case "USESEARCH":
						this.fUseSearch = (xAttrib.Value.Equals("1") || xAttrib.Value.ToUpper().Equals("TRUE")) ? true : false;
						break;
					case "SOURCE":
						this.fSource = xAttrib.Value;
						break;
					case "FLAG":
						this.fFlag = xAttrib.Value;
						break;
					case "DEFAULTVALUE":
						this.fDefaultValue = xAttrib.Value;
						break;
					// Stored as raw text; GetDependControlNOList parses it later, so bad numbers
					// surface only then.
					case "DEPENDCONTROL":
						this.fDependControlNO = xAttrib.Value;
						break;
				}
			}
		}

		public XmlNode ToXmlNode()
		{
			return null;
		}
		
	}
}
