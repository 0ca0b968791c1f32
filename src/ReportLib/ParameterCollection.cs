/*
 * Typed list of Parameter objects over CollectionBase. It forwards the typed members to the inner
 * list, and the overridden hooks refuse any item that is not exactly a Parameter.
 */
using System;
using System.Collections;

namespace ReportLib
{
	public class ParameterCollection:CollectionBase
	{
		public Parameter this[int index]
		{
			get
			{
				return (Parameter) List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		
		public int Add(Parameter value)
		{
			return List.Add(value);
		}
		
		public int IndexOf(Parameter value) 
		{
			return List.IndexOf(value);
		}
		
		public void Insert(int index, Parameter value) 
		{
			List.Insert(index, value);
		}
		
		public void Remove(Parameter value) 
		{
			List.Remove(value);
		}
		
		public bool Contains(Parameter value) 
		{
			return(List.Contains(value));
		}

		/// <summary>
		/// Only the exact Parameter type passes; subclasses are refused, and a null item throws
		/// from value.GetType().
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{
			if (value.GetType() != System.Type.GetType("ReportLib.Parameter"))
				throw new ArgumentException("value must be of type ReportLib.Parameter.", "value");
		}
		
		protected override void OnRemove(int index, Object value)
		{
			if (value.GetType() != System.Type.GetType("ReportLib.Parameter"))
				throw new ArgumentException("value must be of type ReportLib.Parameter.", "value");
		}
		
		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (newValue.GetType() != System.Type.GetType("ReportLib.Parameter"))
				throw new ArgumentException("newValue must be of type ReportLib.Parameter.", "newValue");
		}
		
		/// <summary>
		/// CollectionBase calls this ahead of insert, set and remove, so the check also covers
		/// items added through the untyped IList.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			if (value.GetType() != System.Type.GetType("ReportLib.Parameter"))
				throw new ArgumentException("value must be of type ReportLib.Parameter.");
		}
	}
}
