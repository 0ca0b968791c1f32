/*
 * Business layer for audit records of report lines, where each method creates its own
 * ReportAuditingDA, makes one call on it and disposes it in finally. The Insert overload taking a
 * UserInfo builds a ReportAuditing entity from the user's unit level and an action type, then
 * hands it to the entity Insert overload, which is the only path that writes a record. Select by
 * line id fills an otherwise default entity with just ReportLineID and reuses the same DA Select
 * as the entity overload.
 */
using System;
using System.Data;
using Commons.Log;
using VALRETIX.ReportLib.DAL;
using VALRETIX.ReportLib.Entities;
using Commons;

namespace VALRETIX.ReportLib.BLL 
{
    public class ReportAuditingBL
    {
        public ReportAuditingBL()
        {
        }

        /// <summary>
        ///  返回DataSet
        /// </summary>
        public DataSet Select(ReportAuditing report)
        {
            DataSet ds = new DataSet();
            ReportAuditingDA ra = new ReportAuditingDA();
            try
            {
                ds = ra.Select(report);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ra.Dispose();
            }
            return ds;

        }

        /// <summary>
        /// 添加审核记录
        /// </summary>
        public bool Insert(UserInfo userInfo, int Status, int type, int reportlineid)
        {
            bool bo = false;
            ReportAuditing ra_Entity = new ReportAuditing();
            try
            {
                ra_Entity.AlterUnitID = userInfo.UnitId;
                ra_Entity.AlterUserID = userInfo.UserId.ToString();
                // AlterTime is stored as text in the server's current-culture default DateTime
                // format, not as a DateTime.
                ra_Entity.AlterTime = DateTime.Now.ToString();
                // The caller's current status becomes PreStatus, so the record holds the
                // transition from PreStatus to the Status chosen below.
                ra_Entity.PreStatus = Status;
                ra_Entity.ReportLineID = reportlineid;

                // Status is chosen by unit level and type: a city unit gives 15 for type 0 and 20
                // for type 1, a district unit gives 0 or 5. Any other level or type leaves Status,
                // Remark and Opinion at the entity's defaults, and the record is still inserted.
                if (userInfo.UnitOfUser.Level == (int)EnumUnitLevel.City)
                {
                    if (type == 0)
                    {
                        ra_Entity.Status = 15;
                        ra_Entity.Remark = "市级创建";
                    }
                    if (type == 1)
                    {
                        ra_Entity.Status = 20;
                        ra_Entity.Remark = "省级待审核";
                        ra_Entity.Opinion = "市级上报";
                    }
                }
                if (userInfo.UnitOfUser.Level == (int)EnumUnitLevel.Disctrict)
                {
                    if (type == 0)
                    {
                        ra_Entity.Status = 0;
                        ra_Entity.Remark = "区县创建";
                    }
                    if (type == 1)
                    {
                        ra_Entity.Status = 5;
                        ra_Entity.Remark = "市级待审核";
                        // Unlike the fixed opinion text of the city branch, the district opinion
                        // starts with the unit's ShortName.
                        ra_Entity.Opinion = userInfo.UnitOfUser.ShortName + "上报";
                    }
                }

                // Delegates to the entity overload, which creates and disposes the DA; this method
                // holds no DA of its own.
                bo = this.Insert(ra_Entity);
            }
            catch (Exception ex)
            {

                throw ex;
            }

            return bo;
        }
        #region 按报表行查询
        public DataSet Select(int reportlineid)
         {
             DataSet ds = new DataSet();
             ReportAuditingDA ra = new ReportAuditingDA();
             ReportAuditing report = new ReportAuditing();
             try
             {
                 // Only ReportLineID is set on the otherwise default entity, which is then passed
                 // to the same DA Select used by the entity overload.
                 report.ReportLineID = reportlineid;
                 ds = ra.Select(report);
             }
             catch (Exception ex)
             {

                 throw ex;
             }
             finally
             {
                  ra.Dispose();
             }
             return ds;
 
         }
         #endregion
         #region For New Module 用于上报批示回复时的审核信息记录
         /// <summary>
         /// 用于上报批示回复时的审核信息记录
         /// </summary>
         public bool Insert(ReportAuditing ra)
         {
              bool isSuccess = false;
             ReportAuditingDA raDA = new ReportAuditingDA();
             try 
             {
                 // The DA's success flag is returned as is; a DA exception is rethrown after the
                 // finally block disposes the DA.
                 isSuccess = raDA.Insert(ra);
            }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {

                 raDA.Dispose();
             }
              return isSuccess;
         }
         #endregion

        #region 管理员修改已经提交过的数据,自动打回原区县修改
         ///<summary>
         /// 管理员修改已经提交过的数据,自动打回原区县修改
         ///</summary> 
         public bool AdminUpdateDataBool(int lineid)
         {
             ReportAuditingDA selectDataSource;
             selectDataSource = new ReportAuditingDA();
             bool bo;
             try
             {
                 // The flag is passed through unchanged; the finally block disposes the DA before
                 // either the value or the exception leaves.
                 bo = selectDataSource.AdminUpdateDataBool(lineid);

             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {
                 selectDataSource.Dispose();
             }
             return bo;

         }
         #endregion


         #region 添加日志记录
         ///<summary>
         /// 添加日志记录
         ///</summary> 
         public int InsertAlarmLog(string reportTitle, DateTime date,int status)
         {
             ReportAuditingDA selectDataSource;
             selectDataSource = new ReportAuditingDA();
             int bo;
             try
             {
                 // reportTitle, date and status are forwarded unchanged, and the int result is
                 // whatever the DA returns.
                 bo = selectDataSource.InsertAlarmLog(reportTitle,date,status);

             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {
                 selectDataSource.Dispose();
             }
             return bo;

         }
         #endregion
    }
}
