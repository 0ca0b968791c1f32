using System;
using System.Collections;

namespace ReportLib
{
	/// <summary>
	/// 此類處理Chart類
	/// </summary>
	public class ChartCollection:CollectionBase
	{
        /// <summary>
        /// 索引器
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>所需的圖表</returns>
		public Chart this[int index]
		{
			// The cast in the getter holds because every add, insert and set passes the type
			// checks below.
			get { return ((Chart)List[index]); }
			set { List[index] = value; }
		}	

        /// <summary>
        /// 增加一個圖表
        /// </summary>
        /// <param name="value">圖表</param>
        /// <returns>索引</returns>
		public int Add(Chart value)
		{
			return(List.Add(value));
        }

        /// <summary>
        /// 返回圖表的索引
        /// </summary>
        /// <param name="value">圖表</param>
        /// <returns>索引</returns>
		public int IndexOf(Chart value)
		{
			return(List.IndexOf(value));
		}

        /// <summary>
        /// 在給定位置插入一個圖表
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="value">圖表</param>
		public void Insert(int index, Chart value)
		{
			List.Insert(index, value);
		}

        /// <summary>
        /// 移除給定圖表
        /// </summary>
        /// <param name="value">圖表</param>
		public void Remove(Chart value)
		{
			List.Remove(value);
		}

        /// <summary>
        /// 是否存在圖表
        /// </summary>
        /// <param name="value">圖表</param>
        /// <returns>判斷結果</returns>
		public bool Contains(Chart value)
		{
			return(List.Contains(value));
		}

        /// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="value">圖表</param>
		protected override void OnInsert(int index, object value)
		{
			// The check compares the exact runtime type, so a subclass of Chart is rejected.
			// Type.GetType with this name only finds Chart while it lives in this assembly. A null
			// value throws NullReferenceException here.
			if (value.GetType() != System.Type.GetType("ReportLib.Chart"))
				throw new ArgumentException("value must be of type ReportLib.Chart.", "value");
		}

        /// <summary>
        /// Override that validates the type of an object being Removed from the Collection.
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="value">圖表</param>
		protected override void OnRemove(int index, object value)
		{
			// Remove also checks the type, so a non-Chart value fails before the list is searched.
			if (value.GetType() != System.Type.GetType("ReportLib.Chart"))
				throw new ArgumentException("value must be of type ReportLib.Chart.",
					"value");
		}

		/// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
		/// </summary>
		/// <param name="index">索引</param>
		/// <param name="oldValue">舊圖表</param>
        /// <param name="newValue">新圖表</param>
		/// <exception cref="ArgumentException">
		/// newValue is not a ReportLib.Chart.</exception>
		protected override void OnSet( int index, object oldValue, object newValue )
		{
			// Only the incoming value is checked. oldValue is not inspected.
			if (newValue.GetType() != System.Type.GetType("ReportLib.Chart"))
				throw new ArgumentException("newValue must be of type ReportLib.Chart.", 
					"newValue");
		}

		/// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
		/// </summary>
		/// <exception cref="ArgumentException">
		/// value is not a ReportLib.Chart.
		/// </exception>
		protected override void OnValidate(object value)
		{
			// CollectionBase calls this before OnInsert, OnSet and OnRemove, so each change is
			// type-checked twice.
			if (value.GetType() != System.Type.GetType("ReportLib.Chart"))
				throw new ArgumentException("value must be of type ReportLib.Chart.");
		}

	}
}
