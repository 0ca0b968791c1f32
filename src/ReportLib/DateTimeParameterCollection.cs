/*
 * Typed list of DateTimeParameter objects over CollectionBase. The typed members forward to the
 * inner list, and the hooks throw ArgumentException for any item that is not exactly a
 * DateTimeParameter.
 */
using System;
using System.Collections;

namespace ReportLib
{
	public class DateTimeParameterCollection:CollectionBase
	{
		public DateTimeParameter this[int index]
		{
			get
			{
				return (DateTimeParameter) List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		
		public int Add(DateTimeParameter value)
		{
			return List.Add(value);
		}
		
		public int IndexOf(DateTimeParameter value) 
		{
			return List.IndexOf(value);
		}
		
		public void Insert(int index, DateTimeParameter value) 
		{
			List.Insert(index, value);
		}
		
		public void Remove(DateTimeParameter value) 
		{
			List.Remove(value);
		}
		
		public bool Contains(DateTimeParameter value) 
		{
			return(List.Contains(value));
		}

		/// <summary>
		/// Exact type comparison: subclasses are refused, and a null item throws from
		/// value.GetType() rather than ArgumentException.
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{
			if (value.GetType() != System.Type.GetType("ReportLib.DateTimeParameter"))
				throw new ArgumentException("value must be of type ReportLib.DateTimeParameter.", "value");
		}
		
		protected override void OnRemove(int index, Object value)
		{
			if (value.GetType() != System.Type.GetType("ReportLib.DateTimeParameter"))
				throw new ArgumentException("value must be of type ReportLib.DateTimeParameter.", "value");
		}
		
		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (newValue.GetType() != System.Type.GetType("ReportLib.DateTimeParameter"))
				throw new ArgumentException("newValue must be of type ReportLib.DateTimeParameter.", "newValue");
		}
		
		/// <summary>
		/// Runs before every insert, set and remove, including ones made through the untyped IList
		/// interface, so the same check covers all entry points.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			if (value.GetType() != System.Type.GetType("ReportLib.DateTimeParameter"))
				throw new ArgumentException("value must be of type ReportLib.DateTimeParameter.");
		}
	}
}
