/*
 * Typed list of ControlItem objects over CollectionBase. The typed members pass straight through
 * to the inner list, and the overridden hooks reject anything whose runtime type is not exactly
 * ControlItem.
 */
using System;
using System.Collections;

namespace ReportLib
{
	public class ControlItemCollection : CollectionBase 
	{
		public ControlItem this[int index]
		{
			get
			{
				return (ControlItem) List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		
		public int Add(ControlItem value)
		{
			return List.Add(value);
		}
		
		public int IndexOf(ControlItem value) 
		{
			return List.IndexOf(value);
		}
		
		public void Insert(int index, ControlItem value) 
		{
			List.Insert(index, value);
		}
		
		public void Remove(ControlItem value) 
		{
			List.Remove(value);
		}
		
		public bool Contains(ControlItem value) 
		{
			return (List.Contains(value));
		}

		/// <summary>
		/// Compares the exact runtime type, so a subclass of ControlItem is refused as well; a null
		/// item makes value.GetType() throw.
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{
			if (value.GetType() != System.Type.GetType("ReportLib.ControlItem"))
				throw new ArgumentException("value must be of type ReportLib.ControlItem.", "value");
		}
		
		protected override void OnRemove(int index, Object value)
		{
			if (value.GetType() != System.Type.GetType("ReportLib.ControlItem"))
				throw new ArgumentException("value must be of type ReportLib.ControlItem.", "value");
		}
		
		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (newValue.GetType() != System.Type.GetType("ReportLib.ControlItem"))
				throw new ArgumentException("newValue must be of type ReportLib.ControlItem.", "newValue");
		}
		
		/// <summary>
		/// CollectionBase calls this before inserting, setting or removing, so access through the
		/// untyped IList interface is checked too.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			if (value.GetType() != System.Type.GetType("ReportLib.ControlItem"))
				throw new ArgumentException("value must be of type ReportLib.ControlItem.");
		}
	}
}
