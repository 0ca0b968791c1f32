/*
 * Loads every row of the ANIMAL and EPIDEMIC lookup tables as DataTables through one DbProvider
 * per instance. Dispose closes that provider's connection. The class declares no IDisposable, so a
 * using block does not apply and callers must call Dispose themselves.
 */
using System;

using Commons.DAL;

namespace VALRETIX.ReportLib.DAL
{
	/// <summary>
	/// AnimalEpidemicManageDAL 的摘要说明。
	/// </summary>
	public class AnimalEpidemicManageDAL
	{
		private DbProvider _provider = DbProvider.CreateInstance();
		public AnimalEpidemicManageDAL()
		{
		}
		/// <summary>
		/// 返回所有的动物
		/// </summary>
		/// <returns></returns>
		internal System.Data.DataTable GetAllAnimal()
		{
			// Each call overwrites the shared CommandText before it executes.
			_provider.CommandText = "select ANIMALID,ANIMALNAME,IMAGEPATH,REMARK,PARENTANIMALID from ANIMAL ";
			return _provider.ExecuteDataTable();
		}
		/// <summary>
		/// 返回所有的疫病
		/// </summary>
		/// <returns></returns>
		internal System.Data.DataTable GetAllEpidemic()
		{
			_provider.CommandText = "select EPIDEMICID,EPIDEMICNAME,PARENTEPIDEMICID,IMAGEPATH,REMARK,INFECTED from EPIDEMIC";
			return _provider.ExecuteDataTable();
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		/// <param name="disposing"></param>
		public virtual void Dispose(bool disposing)
		{
			if (disposing)
			{

				_provider.CloseConnection();
			}
		}
	}
}
