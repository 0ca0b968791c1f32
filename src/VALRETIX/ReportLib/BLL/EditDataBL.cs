/*
 * Business layer for a generic editable table whose name is fixed when the object is constructed.
 * Each method builds an EditDataDAL for that table, forwards one call, and disposes the DAL in
 * finally, so one instance can serve many calls. Column names and values travel in an
 * EditDataEntities object. The two epidemic-extend methods build their DAL with an empty table
 * name, so they do not depend on the constructor argument. Exceptions are passed on to the caller.
 */
using System;
using VALRETIX.ReportLib.DAL;
using Commons.Log;
using System.Data;
using VALRETIX.ReportLib.Entities;
namespace VALRETIX.ReportLib.BLL
{
    public class EditDataBL
    {
        /// <summary>
        /// Table name given to every EditDataDAL except the ones built by the epidemic-extend
        /// methods. It is set once in the constructor and not changed afterwards.
        /// </summary>
        private string tableName="";
        public EditDataBL(string UpdateName)
        {
            tableName=UpdateName;
        }

        /// <summary>
        /// 根据Id更新
        /// </summary>
        /// <param name="ed"></param>
        /// <returns></returns>
        public bool UpdateByID(EditDataEntities ed)
        {
            bool isTrue = false;
            // Each call gets its own DAL bound to tableName. The DAL is disposed in finally
            // whether or not the update throws.
            EditDataDAL eddDAL = new EditDataDAL(tableName);
            try
            {

              
                // The initial false is never returned on failure, because any exception is
                // rethrown after finally runs; the result is the DAL's own answer.
                isTrue = eddDAL.UpdateByID(ed);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                eddDAL.Dispose();
            }
            return isTrue;
        }
        /// <summary>
        /// 插入方法
        /// </summary>
        /// <param name="ed"></param>
        /// <returns></returns>
        public bool Insert(EditDataEntities ed)
        {
            bool isTrue = false;
            EditDataDAL eddDAL = new EditDataDAL(tableName);
            try
            {

              isTrue = eddDAL.Insert(ed);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                eddDAL.Dispose();
            }
            return isTrue;
        }
        /// <summary>
        /// 删除方法
        /// </summary>
        /// <param name="ed"></param>
        /// <returns></returns>
        public bool DeleteByID(EditDataEntities ed)
        {
            bool isTrue = false;
            EditDataDAL eddDAL = new EditDataDAL(tableName);
            try
            {

                isTrue = eddDAL.DeleteByID(ed);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                eddDAL.Dispose();
            }
            return isTrue;
        }
        /// <summary>
        /// 查询方法
        /// </summary>
        /// <param name="pageindex"></param>
        /// <returns></returns>
        public DataSet SelectAll(int pageindex, out int allcount)
        {
            // This empty DataSet is only an initial value. The DAL's result replaces it, and an
            // exception returns nothing.
            DataSet dataset = new DataSet();
            EditDataDAL eddDAL = new EditDataDAL(tableName);
            try
            {

                // pageindex and allcount pass straight through. Because allcount is an out
                // parameter, SelectALL must assign it before control comes back here.
                dataset = eddDAL.SelectALL(pageindex, out allcount);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                eddDAL.Dispose();
            }
            return dataset;
        }
        /// <summary>
        /// 查询方法
        /// </summary>
        /// <returns></returns>
        public DataSet SelectParentInfo()
        {
            DataSet dataset = new DataSet();
            EditDataDAL eddDAL = new EditDataDAL(tableName);
            try
            {
                dataset = eddDAL.SelectParentInfo();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                eddDAL.Dispose();
            }
            return dataset;
        }
        /// <summary>
        /// 查询方法
        /// </summary>
        /// <returns></returns>
        public DataSet SelectParentInfo(int parentid)
        {
            DataSet dataset = new DataSet();
            EditDataDAL eddDAL = new EditDataDAL(tableName);
            try
            {
                // Overload of the parameterless SelectParentInfo; it passes parentid to the DAL's
                // matching overload on the same table.
                dataset = eddDAL.SelectParentInfo(parentid);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                eddDAL.Dispose();
            }
            return dataset;
        }
        /// <summary>
        /// 查询方法
        /// </summary>
        /// <returns></returns>
        public DataSet SelectEpidemicByAnimalID(int anid)
        {
            DataSet dataset = new DataSet();
            EditDataDAL eddDAL = new EditDataDAL(tableName);
            try
            {

                dataset = eddDAL.SelectEpidemicByAnimalID(anid);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                eddDAL.Dispose();
            }
            return dataset;
        }
        /// <summary>
        /// 查询方法
        /// </summary>
        /// <returns></returns>
        public object SelectParentParent(int anid)
        {
            // The result type is object, so callers must cast it. The new object() placeholder is
            // overwritten by whatever the DAL returns.
            object dataset = new object();
            EditDataDAL eddDAL = new EditDataDAL(tableName);
            try
            {

                dataset = eddDAL.SelectParentParent(anid);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                eddDAL.Dispose();
            }
            return dataset;
        }
       
      
        public int DeleteEpidemicExtend(string animalid)
        {
            int dataset =0;
            // Built with an empty table name, so this call does not use the table chosen in the
            // constructor.
            EditDataDAL eddDAL = new EditDataDAL("");
            try
            {

                dataset = eddDAL.Deleteepidemicextend(animalid);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                eddDAL.Dispose();
            }
            return dataset;
        }
        /// <summary>
        /// Takes both ids as strings and returns the DAL's integer result unchanged. Like
        /// DeleteEpidemicExtend, it ignores tableName.
        /// </summary>
        public int InsertEpidemicextend(string animalid,string epidemicid)
        {
            int dataset = 0;
            EditDataDAL eddDAL = new EditDataDAL("");
            try
            {

                dataset = eddDAL.InsertEpidemicExtend(animalid,epidemicid);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                eddDAL.Dispose();
            }
            return dataset;
        }
        /// <summary>
        /// 检测是否存在改名称
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public int SelectCountByName(string strName)
        {
            int dataset = 0;
            EditDataDAL eddDAL = new EditDataDAL(tableName);
            try
            {
                // strName is passed as given. The quote replacement that EditDataEntities applies
                // to NameValue does not happen on this path.
                dataset = eddDAL.SelectCountByName(strName);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                eddDAL.Dispose();
            }
            return dataset;
        }
    }
}
