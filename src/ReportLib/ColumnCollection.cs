using System;
using System.Collections;

namespace ReportLib
{
    /// <summary>
    /// 此類處理Column類
    /// </summary>
	public class ColumnCollection:CollectionBase
	{		
        /// <summary>
        /// 索引器
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>得到的列</returns>
		public Column this[int index]
		{
			get { return ((Column)List[index]); }
			set { List[index] = value; }
		}	
		
        /// <summary>
        /// 增加一列
        /// </summary>
        /// <param name="column">一個列</param>
        /// <returns>索引</returns>
		public int Add(Column column)
		{
			// The cast in the getter holds because every add, insert and set passes the type
			// checks below.
			return(List.Add(column));
		}

        /// <summary>
        /// 返回一個列的索引
        /// </summary>
        /// <param name="column">列</param>
        /// <returns>索引</returns>
		public int indexof(Column column)
		{
			// This is named indexof in lower case, unlike IndexOf on the other collections.
			return(List.IndexOf(column));
		}

        /// <summary>
        /// 在給定位置插入一個列
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="column">列</param>
		public void Insert(int index, Column column)
		{
			List.Insert(index, column);
		}

        /// <summary>
        /// 移除一列
        /// </summary>
        /// <param name="column">列</param>
		public void Remove(Column column)
		{
			List.Remove(column);
		}

        /// <summary>
        /// 是否存在一列
        /// </summary>
        /// <param name="column">列</param>
        /// <returns>判斷結果</returns>
		public bool Contains(Column column)
		{
			return(List.Contains(column));
		}
		
        /// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="value">列</param>
		protected override void OnInsert(int index, object value)
		{
			// The check compares the exact runtime type, so a subclass of Column is rejected.
			// Type.GetType with this name only finds Column while it lives in this assembly. A
			// null value throws NullReferenceException here.
			if (value.GetType() != System.Type.GetType("ReportLib.Column"))
				throw new ArgumentException("value must be of type ReportLib.Column",
					"value");
		}

        /// <summary>
        /// Override that validates the type of an object being Removed from the Collection.
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="value">列</param>
		protected override void OnRemove(int index, object value)
		{
			// Remove also checks the type, so a non-Column value fails before the list is
			// searched.
			if (value.GetType() != System.Type.GetType("ReportLib.Column"))
				throw new ArgumentException("value must be of type ReportLib.Column",
					"value");
		}

		/// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
		/// </summary>
		/// <param name="index">索引</param>
		/// <param name="oldValue">舊列</param>
        /// <param name="newValue">新列</param>
		/// <exception cref="ArgumentException">
		/// newValue is not a ReportLib.Column.</exception>
		protected override void OnSet( int index, object oldValue, object newValue )
		{
			// Only the incoming value is checked. oldValue is not inspected.
			if (newValue.GetType() != System.Type.GetType("ReportLib.Column"))
				throw new ArgumentException("newValue must be of type ReportLib.Column", 
					"newValue");
		}

		/// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
		/// </summary>
		/// <exception cref="ArgumentException">
		/// value is not a ReportLib.Column.
		/// </exception>
		protected override void OnValidate(object value)
		{
			// CollectionBase calls this before OnInsert, OnSet and OnRemove, so each change is
			// type-checked twice.
			if (value.GetType() != System.Type.GetType("ReportLib.Column"))
				throw new ArgumentException("value must be of type ReportLib.Column");
		}
    }
}
