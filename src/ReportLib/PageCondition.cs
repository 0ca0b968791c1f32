/*
 * Holds a report and a data table as protected fields, with no behavior.
 */
using System.Data;
using System.Data.OleDb;

namespace  ReportLib
{
	public class PageCondition
	{
		protected Report report;
		protected DataTable dt;

		public PageCondition()
		{
		}
	}
}
