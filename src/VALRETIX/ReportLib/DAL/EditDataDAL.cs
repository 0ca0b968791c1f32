/*
 * Edits two similar lookup tables, Animal and Epidemic, plus the epidemicextend links between
 * them, with the table chosen from the name passed to the constructor. Update and insert write the
 * column names into the caller's EditDataEntities before building their SQL. Update, delete and
 * insert return false without touching the database when no table was chosen; update and delete
 * also do so when the ID is 0. The list query pages ten rows at a time in an order built from the
 * parent ID columns, and one DbProvider serves every call until Dispose closes it.
 */
using System;
using Commons.DAL;
using System.Data;

namespace VALRETIX.ReportLib.DAL
{
    public class EditDataDAL
    {
        private Commons.DAL.DbProvider _provider = Commons.DAL.DbProvider.CreateInstance();
        /// <summary>
        /// Stays empty unless the constructor recognises the name, and the edit methods test for
        /// the empty value to refuse work.
        /// </summary>
        private string UpdateTableName = "";

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="UpdateName"></param>
        public EditDataDAL(string UpdateName)
        { 
            //增加表的类型
            if (UpdateName == "动物")
            {
                // The table name also forms column names elsewhere: Animal gives AnimalID and
                // AnimalName, and Epidemic gives EpidemicID and EpidemicName. Any other UpdateName
                // leaves the table name empty.
                UpdateTableName = "Animal";
            }
            if (UpdateName == "疫病")
            {
                UpdateTableName = "Epidemic";
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="ed"></param>
        /// <returns></returns>
        public bool UpdateByID(Entities.EditDataEntities ed)
        {
            string commandText = "";
            //更新的sql语句
            commandText = "Update " + UpdateTableName + " Set ";

            if (UpdateTableName == "")
            {
                return false;
            }

            if (ed.ID == 0)
            { 
                return false;
            }
            #region 判断表的类型

            // Overwrites the field names on the caller's entity, so any values set there
            // beforehand are replaced.
            switch (UpdateTableName)
            {
                case "Animal":
                    {
                        ed.NameField = "AnimalName";
                        ed.UpNameField = "ParentAnimalID";
                        ed.RemarkField = "Remark";
                    }
                    break;
                case "Epidemic":
                    {
                        ed.NameField = "EpidemicName";
                        ed.UpNameField = "ParentEpidemicID";
                        ed.RemarkField = "Remark";
                    }
                    break;
            }

            #endregion

            // Name and parent are set only when non-empty, but Remark is always written, so a null
            // or empty RemarkValue stores an empty literal and the SET list is never empty.
            if (ed.NameValue != "")
            {
                commandText = commandText + ed.NameField + "='" + EscapeSql(ed.NameValue) + "',";
            }
            if (ed.UpNameValue != "")
            {
                commandText = commandText + ed.UpNameField + "='" + EscapeSql(ed.UpNameValue) + "',";
            }
            commandText = commandText + ed.RemarkField + "='" + EscapeSql(ed.RemarkValue) + "',";
          
            // Drops the comma left by the last clause. For Animal with NameValue x, an empty
            // UpNameValue, RemarkValue r and ID 5, this gives Update Animal Set
            // AnimalName='x',Remark='r' WHERE AnimalID = 5.
            commandText = commandText.Substring(0, commandText.Length - 1);

            commandText = commandText + " WHERE " + UpdateTableName + "ID = " + ed.ID;

            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;
               
                // True only if at least one row changed; an ID that matches no row gives false
                // rather than an exception.
                if (this._provider.ExecuteNonQuery() > 0)
                {

                    return true;
                }

                return false;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ed"></param>
        /// <returns></returns>
        public bool DeleteByID(Entities.EditDataEntities ed)
        {

            if (UpdateTableName == "")
            {
                return false;
            }

            if (ed.ID == 0)
            {
                return false;
            }
            //删除的sql语句
            string commandText = "Delete " + UpdateTableName + " Where " + UpdateTableName + "ID = " + ed.ID.ToString();
            // For ID 5 on Animal the statement is Delete Animal Where AnimalID = 5; linked
            // epidemicextend rows are not removed by this method.
            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;

                if (this._provider.ExecuteNonQuery() > 0)
                {

                    return true;
                }

                return false;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="ed"></param>
        /// <returns></returns>
        public bool Insert(Entities.EditDataEntities ed)
        {
            string commandText = "";
            commandText = "INSERT INTO " + UpdateTableName + "( ";

            // Unlike update and delete there is no ID check, and the key column is not part of the
            // insert list.
            if (UpdateTableName == "")
            {
                return false;
            }

            #region 判断表的类型

            switch (UpdateTableName)
            {
                case "Animal":
                    {
                        ed.NameField = "AnimalName";
                        ed.UpNameField = "ParentAnimalID";
                        ed.RemarkField = "Remark";
                    }
                    break;
                case "Epidemic":
                    {
                        ed.NameField = "EpidemicName";
                        ed.UpNameField = "ParentEpidemicID";
                        ed.RemarkField = "Remark";
                    }
                    break;
            }

            #endregion

            //插入的sql语句
            commandText = commandText + ed.NameField
                                 + "," + ed.UpNameField + "," + ed.RemarkField + ") Values('"
                                 + EscapeSql(ed.NameValue) + "','" + EscapeSql(ed.UpNameValue) + "','" + EscapeSql(ed.RemarkValue) + "')";

            // All three values go in as quoted text, including the parent ID, and an empty
            // UpNameValue is inserted as an empty literal rather than left out.
            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;

                if (this._provider.ExecuteNonQuery() > 0)
                {

                    return true;
                }

                return false;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }

        }

        /// <summary>
        /// 查找
        /// </summary>
        /// <param name="pageindex"></param>
        /// <param name="allcount"></param>
        /// <returns></returns>
        public DataSet SelectALL(int pageindex, out int allcount)
        {
            string commandText = "";


            // The inner query sorts by NVL(parent, own ID) and then by ID, so a row with a null
            // parent groups with its children: parent 3 with children 7 and 9 share key 3 and come
            // out as 3, 7, 9. The outer rownum numbers rows in that order, and UpName comes from a
            // subquery that looks up the parent's name. Any table name other than Animal takes the
            // Epidemic form.
            if (UpdateTableName == "Animal")
            {
                commandText = "select rownum as r, id,name,parentid,upname,remark from (select rownum as r,AnimalID as ID, AnimalName as Name,ParentAnimalID as ParentID,(select AnimalName from Animal where AnimalID = t.ParentAnimalID) as UpName,Remark as Remark from " + UpdateTableName + " t Order by NVL(parentanimalid,animalid),animalid)";
            }
            else
            {
                commandText = "select rownum as r, id,name,parentid,upname,remark from (select EpidemicID as ID, EpidemicName as Name,ParentEpidemicID as ParentID,(select EpidemicName from Epidemic where EpidemicID = t.ParentEpidemicID)  as UpName,Remark as Remark from " + UpdateTableName + " t Order By NVL(ParentEpidemicid,Epidemicid),Epidemicid )";
            }



            // Counts all rows of the ordered query before paging, so the caller gets the total
            // number of rows.
            this._provider.CommandText = "select count(*) from (" + commandText + ") t";
            this._provider.CommandType = System.Data.CommandType.Text;

            allcount = Convert.ToInt32(this._provider.ExecuteScalar());

            // Page size is fixed at ten: pageindex 2 keeps r 11 to 20, and a pageindex of 0 or
            // below selects nothing.
            int maxnum = pageindex * 10;
            int minnum = (pageindex - 1) * 10;
            commandText = "select * from (" + commandText + ") t where r > " + minnum.ToString() + " and r <= " + maxnum.ToString();


            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;

                return this._provider.ExecuteDataset();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }

        }

        /// <summary>
        /// 查找上级
        /// </summary>
        /// <returns></returns>
        public DataSet SelectParentInfo()
        {
            string commandText = "";

            if (UpdateTableName == "Animal")
            {
                // For Animal, a placeholder row with ID 0 is built from one existing row through
                // rownum=1, so an empty table gets no placeholder. It is unioned with the
                // top-level animals, whose parent is null or 0, and the sort by ID puts 0 ahead of
                // positive IDs. Epidemic returns all of its rows with no placeholder.
                commandText = "select AnimalName as Name,AnimalID as ID from (select '无' as AnimalName,0 as AnimalID from animal where rownum=1 union select animalName,animalID from " + UpdateTableName + "  where ParentAnimalID is NULL or ParentAnimalID=0 ) t order by Animalid";
            }
            else
            {
                commandText = "select EpidemicName as Name,EpidemicID as ID from  " + UpdateTableName + "  order by Epidemicid";
            }

            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;
                return this._provider.ExecuteDataset();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }


        /// <summary>
        /// 查找上级分项
        /// </summary>
        /// <returns></returns>
        public DataSet SelectParentInfo(int ParentID)
        {
            string commandText = "";

            if (UpdateTableName == "Animal")
            {
                // Same placeholder row as the parameterless overload, unioned here with the direct
                // children of ParentID.
                commandText = "select AnimalName as Name,AnimalID as ID from (select '无' as AnimalName,0 as AnimalID from animal where rownum=1 union select animalName,animalID from " + UpdateTableName + "  where ParentAnimalID = " + ParentID + " ) t order by Animalid";
            }
           
            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;
                return this._provider.ExecuteDataset();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// 查找上级节点ID
        /// </summary>
        /// <returns></returns>
        public object SelectParentParent(int id)
        {
            string commandText = "";

            if (UpdateTableName == "Animal")
            {
                // Returns the raw scalar, so the caller decides how to handle a missing row or a
                // null parent.
                commandText = "select parentanimalid from " + UpdateTableName + "  where Animalid = " + id + " ";
            }
            else
            {
                commandText = "select ParentEpidemicID from " + UpdateTableName + "  where Epidemicid = " + id + " ";
            }

            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;

                return this._provider.ExecuteScalar();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }


        /// <summary>
        /// 动物得疫病表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataSet SelectEpidemicByAnimalID(int id)
        {
            string commandText = "";

            // Reads the epidemicextend link table, one row for each epidemic linked to the animal.
            commandText = "select epidemicID from epidemicextend where Animalid = " +id +" ";

            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;
                return this._provider.ExecuteDataset();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        public int Deleteepidemicextend(string animalid)
        {
            string commandText = "";

            // Removes every link of the animal and returns how many rows were deleted; the ID is
            // compared as quoted text.
            commandText = "delete epidemicextend where Animalid = '" + EscapeSql(animalid) + "'";

            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;
                return this._provider.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public int InsertEpidemicExtend(string animalid, string epidemicid)
        {
            string commandText = "";

            // Adds one animal-to-epidemic link; nothing here checks whether the same pair already
            // exists.
            commandText = "insert into epidemicextend(animalid,epidemicid) values('" + EscapeSql(animalid) + "','" + EscapeSql(epidemicid) + "')";

            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;
                return this._provider.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        /// <summary>
        /// 查找是否同名
        /// </summary>
        /// <param name="strname"></param>
        /// <returns></returns>
        public int SelectCountByName(string strname)
        {

            string commandText = "";

            // The column is the table name plus Name, so Animal checks AnimalName; the count goes
            // through Convert.ToInt16, which throws above 32767.
            commandText = "select count(*) from " + UpdateTableName + " where " + UpdateTableName + "Name = '" + EscapeSql(strname) + "'";

            try
            {
                this._provider.CommandText = commandText;
                this._provider.CommandType = System.Data.CommandType.Text;

                return Convert.ToInt16(this._provider.ExecuteScalar());
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        #region IDisposable 成员

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        /// <param name="disposing"></param>
        public virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path closes the provider connection.
            if (!disposing)
            {
                return;
            }
            this._provider.CloseConnection();

        }

        #endregion
    }
}
