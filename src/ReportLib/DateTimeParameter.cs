/*
 * Turns a start and an end date, each with an optional time, into an SQL condition fragment
 * beginning with " AND ", using TO_DATE with fixed formats. The constructor fixes name, location
 * and operator; callers then set the four date and time strings through properties and call
 * ToSQLClause. Quotes in the date and time text are doubled by SqlText before being embedded.
 */
using System;

namespace ReportLib
{
	public class DateTimeParameter
	{
        protected string fName = string.Empty;
		protected string fLocation = string.Empty;
		protected string fOperator = string.Empty;
		protected string fStartDate = string.Empty;
		protected string fStartTime = string.Empty;
		protected string fEndDate = string.Empty;
		protected string fEndTime = string.Empty;

		public DateTimeParameter(string lName, string lLocation, string lOperator)
		{
			fName = lName;
			fOperator = lOperator;
			fLocation = lLocation;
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

		public string StartDate
		{
			get
			{
				return fStartDate;
			}
			set
			{
				fStartDate = value;
			}
		}

		public string StartTime
		{
			get
			{
				return fStartTime;
			}
			set
			{
				fStartTime = value;
			}
		}

		public string EndDate
		{
			get
			{
				return fEndDate;
			}
			set
			{
				fEndDate = value;
			}
		}

		public string EndTime
		{
			get
			{
				return fEndTime;
			}
			set
			{
				fEndTime = value;
			}
		}

		/// <summary>
		/// Doubles single quotes so the text stays inside a quoted SQL literal; null passes through
		/// unchanged.
		/// </summary>
		private static string SqlText(string s)
		{
			return s == null ? s : s.Replace("'", "''");
		}

		/// <summary>
		/// Picks a form by which dates are set and by their length: exactly 10 characters is taken
		/// as a bare date, and longer as a date with time. When no case matches, such as a date
		/// shorter than 10 characters with no time, the result is empty.
		/// </summary>
		public string ToSQLClause()
		{
			string retStr = string.Empty;
			DateTime dtTemp;

			if (fStartDate.Equals(string.Empty) && fEndDate.Equals(string.Empty))
			{
				return string.Empty;
			}
		
			if (!fStartDate.Equals(string.Empty) && fEndDate.Equals(string.Empty))
			{
				if (fStartDate.Length == 10 && fStartTime.Equals(string.Empty))
				{
					retStr = " AND " + fName + " " + fOperator + " TO_DATE('" + SqlText(fStartDate) + "','YYYY-MM-DD')";
					return retStr;
				}

				if (fStartDate.Length > 10)
				{
					retStr = " AND " + fName + " " + fOperator + " TO_DATE('" + SqlText(fStartDate) + "','YYYY-MM-DD HH24:MI:SS') " ;
				}
				
				// Runs after the length check and replaces its result, so a set start time always
				// wins and is appended after a space.
				if (!fStartTime.Equals(string.Empty))
				{
					retStr = " AND " + fName + " " + fOperator + " TO_DATE('" + SqlText(fStartDate) + " " + SqlText(fStartTime) + "', 'YYYY-MM-DD HH24:MI:SS') ";
				}
				return retStr;
			}

			if (fStartDate.Equals(string.Empty) && !fEndDate.Equals(string.Empty))
			{
				if (fEndDate.Length == 10 && fEndTime.Equals(string.Empty))
				{
					retStr = " AND " + fName + " " + fOperator + " TO_DATE('" + SqlText(fEndDate) + "','YYYY-MM-DD')";
					return retStr;
				}

				if (fEndDate.Length > 10)
				{
					retStr = " AND " + fName + " " + fOperator + " TO_DATE('" + SqlText(fEndDate) + "','YYYY-MM-DD HH24:MI:SS') " ;
				}
				
				if (!fEndTime.Equals(string.Empty))
				{
					retStr = " AND " + fName + " " + fOperator + " TO_DATE('" + SqlText(fEndDate) + " " + SqlText(fEndTime) + "', 'YYYY-MM-DD HH24:MI:SS') ";
				}
				return retStr;
			}

			if (!fStartDate.Equals(string.Empty) && !fEndDate.Equals(string.Empty))
			{
				// For a bare date range the end bound is the next day and exclusive, so an end
				// date of day N keeps every row up to just before day N+1. The operator is not
				// used in either two-date form. DateTime.Parse reads the end date in the current
				// culture and throws if it cannot.
				if (fStartDate.Length == 10 && fStartTime.Equals(string.Empty) && fEndTime.Equals(string.Empty))
				{
					dtTemp = DateTime.Parse(fEndDate).AddDays(1);
					retStr = " AND " + fName + " >= TO_DATE('" + SqlText(fStartDate) + "','YYYY-MM-DD') AND " + 
						fName + " < TO_DATE('" + dtTemp.ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
					return retStr;
				}

				if (fStartDate.Length > 10)
				{
					retStr = " AND " + fName + " BETWEEN TO_DATE('" + SqlText(fStartDate) + "','YYYY-MM-DD HH24:MI:SS') AND TO_DATE('" +
						SqlText(fEndDate) + "','YYYY-MM-DD HH24:MI:SS') " ;
					return retStr;
				}
				
				// When only one time is set, the other side gets its date followed by a trailing
				// space.
				if (!fStartTime.Equals(string.Empty) || !fEndTime.Equals(string.Empty))
				{
					retStr = " AND " + fName + " BETWEEN TO_DATE('" + SqlText(fStartDate) + " " + SqlText(fStartTime) + "','YYYY-MM-DD HH24:MI:SS') " +
						" AND TO_DATE('" + SqlText(fEndDate) + " " + SqlText(fEndTime) + "', 'YYYY-MM-DD HH24:MI:SS') ";
					return retStr;
				}
			}
			return retStr;
		}
	}
}
