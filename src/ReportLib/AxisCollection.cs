using System;
using System.Collections;

namespace ReportLib
{
	/// <summary>
	/// 此類處理坐標類
	/// </summary>
	public class AxisCollection:CollectionBase
	{
        /// <summary>
        /// 索引器
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>所需坐標</returns>
		public Axis this[int index]
		{
			// The cast in the getter holds because every add, insert and set passes the type
			// checks below.
			get { return ((Axis)List[index]); }
			set { List[index] = value; }
		}	

        /// <summary>
        /// 增加一個坐標
        /// </summary>
        /// <param name="value">坐標</param>
        /// <returns>索引</returns>
		public int Add(Axis value)
		{
			return(List.Add(value));
		}

        /// <summary>
        /// 返回坐標的索引
        /// </summary>
        /// <param name="value">坐標</param>
        /// <returns>索引</returns>
		public int IndexOf(Axis value)
		{
			return(List.IndexOf(value));
		}

        /// <summary>
        /// 在給定位置插入一個坐標
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="value">坐標</param>
		public void Insert(int index, Axis value)
		{
			List.Insert(index, value);
		}

        /// <summary>
        /// 移除給定坐標
        /// </summary>
        /// <param name="value">坐標</param>
		public void Remove(Axis value)
		{
			List.Remove(value);
		}

        /// <summary>
        /// 是否存在坐標
        /// </summary>
        /// <param name="value">坐標</param>
        /// <returns>判斷結果</returns>
		public bool Contains(Axis value)
		{
			return(List.Contains(value));
		}

        /// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="value">坐標</param>
		protected override void OnInsert(int index, object value)
		{
			// The check compares the exact runtime type, so a subclass of Axis is rejected.
			// Type.GetType with this name only finds Axis while it lives in this assembly. A null
			// value throws NullReferenceException here rather than ArgumentException.
			if (value.GetType() != System.Type.GetType("ReportLib.Axis"))
				throw new ArgumentException("value must be of type ReportLib.Axis.", "value");
		}

        /// <summary>
        /// Override that validates the type of an object being Removed from the Collection.
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="value">坐標</param>
		protected override void OnRemove(int index, object value)
		{
			// Remove also checks the type, so a non-Axis value fails before the list is searched.
			if (value.GetType() != System.Type.GetType("ReportLib.Axis"))
				throw new ArgumentException("value must be of type ReportLib.Axis.",
					"value");
		}

		/// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
		/// </summary>
		/// <param name="index">索引</param>
		/// <param name="oldValue">舊坐標</param>
        /// <param name="newValue">新坐標</param>
		/// <exception cref="ArgumentException">
		/// newValue is not a ReportLib.Axis.</exception>
		protected override void OnSet( int index, object oldValue, object newValue )
		{
			// Only the incoming value is checked. oldValue is not inspected.
			if (newValue.GetType() != System.Type.GetType("ReportLib.Axis"))
				throw new ArgumentException("newValue must be of type ReportLib.Axis.", 
					"newValue");
		}

		/// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
		/// </summary>
		/// <exception cref="ArgumentException">
		/// value is not a ReportLib.Axis.
		/// </exception>
		protected override void OnValidate(object value)
		{
			// CollectionBase calls this before OnInsert, OnSet and OnRemove, so each change is
			// type-checked twice.
			if (value.GetType() != System.Type.GetType("ReportLib.Axis"))
				throw new ArgumentException("value must be of type ReportLib.Axis.");
		}

	}
}
