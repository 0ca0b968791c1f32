/*
 * Describes one report filter: a column name, an operator and a value, plus alias, location,
 * source, flag and type. LoadFromXML fills it from a node's attributes. ToSQLClause turns the
 * value into an SQL fragment starting with " AND ", or an empty string when there is nothing to
 * filter. IN lists are built by the static CondtionToSQL.
 */
using System;
using System.Xml;

namespace ReportLib
{
	public class Parameter : IXMLAccess
	{
		protected string fName = string.Empty;
		protected string fAlias = string.Empty;
		protected string fOperator = string.Empty;
		protected string fLocation = string.Empty;
		protected string fSource = string.Empty;
		protected ParameterFlag fFlag = ParameterFlag.Common;
		protected ParameterType fType = ParameterType.Both;
		protected object fValue = null;
		protected string fText = string.Empty;

		public Parameter()
		{
		}

		public string Name
		{
			get
			{
				return fName;
			}
			set
			{
				fName = value;
			}
		}

		public string Alias
		{
			get
			{
				return fAlias;
			}
			set
			{
				fAlias = value;
			}
		}

		public object Value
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

		public string Text
		{
			get
			{
				return fText;
			}
			set
			{
				fText = value;
			}
		}

		public string Operator
		{
			get
			{
				return fOperator;
			}
			set
			{
				fOperator = value;
			}
		}

		public string Location
		{
			get
			{
				return fLocation;
			}
			set
			{
				fLocation = value;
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

		public ParameterType Type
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

		public ParameterFlag Flag
		{
			get
			{
				return fFlag;
			}
			set
			{
				fFlag = value;
			}
		}

		/// <summary>
		/// Both satisfies this check and IsCodeType alike, so only Name and Code are exclusive.
		/// </summary>
		public bool IsNameType()
		{
			return this.fType.Equals(ParameterType.Name) || this.fType.Equals(ParameterType.Both);
		}

		public bool IsCodeType()
		{
			return this.fType.Equals(ParameterType.Code) || this.fType.Equals(ParameterType.Both);
		}

		/// <summary>
		/// False for null and for a value whose text is empty.
		/// </summary>
		public bool HasValue()
		{
			return fValue!=null && !fValue.ToString().Equals(string.Empty);
		}

		/// <summary>
		/// A null value converts to empty, and an empty value or the exact, case-sensitive text ALL
		/// yields no clause. The operator is matched case-insensitively: LIKE wraps the value as
		/// %v%, LLIKE as v% and RLIKE as %v. NULL returns the value text itself as the clause. Any
		/// other operator is placed as written between the name and the quoted value.
		/// </summary>
		public string ToSQLClause()
		{
			string retStr = string.Empty;
			string localValue = string.Empty;
			try
			{
				localValue = Convert.ToString(fValue);
			}
			catch{}
			if (localValue==null || localValue.Equals(string.Empty) || localValue=="ALL")
				return string.Empty;
			else 
			{
				string sqlValue = localValue.Replace("'", "''");
				switch(fOperator.ToUpper())
				{
					case "LIKE":
						retStr = " AND " + fName + "  LIKE '%" + sqlValue + "%' ";
						break;
					
					case "LLIKE":
						retStr = " AND " + fName + "  LIKE '" + sqlValue + "%' ";
						break;

					case "RLIKE":
						retStr = " AND " + fName + "  LIKE '%" + sqlValue + "' ";
						break;

					case "IN":
						// Passes the unescaped text because CondtionToSQL doubles quotes itself.
						retStr = " AND " + fName + " IN ( " + Parameter.CondtionToSQL(localValue) + ")";
						break;

					case "NULL":
						retStr = localValue;
						break;

					default:
						retStr = " AND " + fName + " " + fOperator + " '" + sqlValue + "' ";
						break;
				}
			}
			return retStr;     
			
		}

		/// <summary>
		/// 加工 IN (x,y,z) 小括號 內的資料
		/// </summary>
		public static string CondtionToSQL(string strCondition)
		{
			string[] strArray = strCondition.Split(',');
			// A single item becomes one quoted literal, so a'b gives 'a''b'. With several items
			// the list starts with an empty literal, so "a,b" gives '','a','b'. Items are not
			// trimmed.
			string retStr = "''";
			if (strArray.Length == 1)
			{
				return "'" + strCondition.Replace("'", "''") + "'";
			}
			foreach (string s in strArray)
			{
				retStr = retStr + ",'" + s.Replace("'", "''") + "'";
			}
			return retStr;
		}

		/// <summary>
		/// Attribute names are matched case-insensitively and unknown ones are ignored; VALUE is
		/// stored as a string.
		/// </summary>
		public void LoadFromXML(XmlNode xNode)
		{
			foreach (XmlAttribute xAttrib in xNode.Attributes)
			{
				switch (xAttrib.Name.ToUpper())
				{
					case "NAME":
						this.fName = xAttrib.Value;
						break;
						
					case "ALIAS":
						this.fAlias = xAttrib.Value;
						break;

					case "VALUE":
						this.fValue = xAttrib.Value;
						break;
						
					case "OPERATOR":
						this.fOperator = xAttrib.Value;
						break;
					
					case "LOCATION":
						this.fLocation = xAttrib.Value;
						break;

					case "SOURCE":
						this.fSource = xAttrib.Value;
						break;

					// FLAG and TYPE take a trimmed integer cast to the enum; text that does not
					// convert resets the field to its default.
					case "FLAG":
					{
						try
						{
							this.fFlag = (ParameterFlag)System.Convert.ToInt32(xAttrib.Value.Trim());
						}
						catch
						{
							this.fFlag = ParameterFlag.Common;
						}
						break;
					}

					case "TYPE":
					{
						try
						{
							this.fType = (ParameterType)System.Convert.ToInt32(xAttrib.Value.Trim());
						}
						catch
						{
							this.fType = ParameterType.Both;
						}
						break;
					}
				}
			}
		}

		public XmlNode ToXmlNode()
		{
			return null;
		}		
	}
}
