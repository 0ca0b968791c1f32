using System;
using System.Collections;

namespace ReportLib
{
	/// <summary>
	/// 此類處理ChartSeries類
	/// </summary>
	public class ChartSeriesCollection:CollectionBase
	{
        /// <summary>
        /// 索引器
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>所需的圖列</returns>
		public ChartSeries this[int index]
		{
			// The cast in the getter holds because every add, insert and set passes the type
			// checks below.
			get { return ((ChartSeries)List[index]); }
			set { List[index] = value; }
		}	

        /// <summary>
        /// 增加一個圖列
        /// </summary>
        /// <param name="value">圖列</param>
        /// <returns>索引</returns>
		public int Add(ChartSeries value)
		{
			return(List.Add(value));
		}

        /// <summary>
        /// 返回圖列的索引
        /// </summary>
        /// <param name="value">圖列</param>
        /// <returns>索引</returns>
		public int IndexOf(ChartSeries value)
		{
			return(List.IndexOf(value));
		}

        /// <summary>
        /// 在給定位置插入一個圖列
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="value">圖列</param>
		public void Insert(int index, ChartSeries value)
		{
			List.Insert(index, value);
		}

        /// <summary>
        /// 移除給定圖列
        /// </summary>
        /// <param name="value">圖列</param>
		public void Remove(ChartSeries value)
		{
			List.Remove(value);
		}

        /// <summary>
        /// 是否存在圖列
        /// </summary>
        /// <param name="value">圖列</param>
        /// <returns>判斷結果</returns>
		public bool Contains(ChartSeries value)
		{
			return(List.Contains(value));
		}

        /// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="value">圖列</param>
		protected override void OnInsert(int index, object value)
		{
			// The check compares the exact runtime type, so a subclass of ChartSeries is rejected.
			// Type.GetType with this name only finds the type while it lives in this assembly. A
			// null value throws NullReferenceException here.
			if (value.GetType() != System.Type.GetType("ReportLib.ChartSeries"))
				throw new ArgumentException("value must be of type ReportLib.ChartSeries.", "value");
		}

        /// <summary>
        /// Override that validates the type of an object being Removed from the Collection.
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="value">圖列</param>
		protected override void OnRemove(int index, object value)
		{
			// Remove also checks the type, so a value of another type fails before the list is
			// searched.
			if (value.GetType() != System.Type.GetType("ReportLib.ChartSeries"))
				throw new ArgumentException("value must be of type ReportLib.ChartSeries.",
					"value");
		}

		/// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
		/// </summary>
		/// <param name="index">索引</param>
		/// <param name="oldValue">舊圖列</param>
        /// <param name="newValue">新圖列</param>
		/// <exception cref="ArgumentException">
		/// newValue is not a ReportLib.ChartSeries.</exception>
		protected override void OnSet( int index, object oldValue, object newValue )
		{
			// Only the incoming value is checked. oldValue is not inspected.
			if (newValue.GetType() != System.Type.GetType("ReportLib.ChartSeries"))
				throw new ArgumentException("newValue must be of type ReportLib.ChartSeries.", 
					"newValue");
		}

		/// <summary>
        /// Override that validates the type of an object being inserted into the Collection.
		/// </summary>
		/// <exception cref="ArgumentException">
		/// value is not a ReportLib.ChartSeries.
		/// </exception>
		protected override void OnValidate(object value)
		{
			// CollectionBase calls this before OnInsert, OnSet and OnRemove, so each change is
			// type-checked twice.
			if (value.GetType() != System.Type.GetType("ReportLib.ChartSeries"))
				throw new ArgumentException("value must be of type ReportLib.ChartSeries.");
		}

	}
}
