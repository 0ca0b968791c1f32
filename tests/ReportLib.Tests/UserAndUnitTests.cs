/*
 * Exercises user, unit and region lookups against seeded data. One test changes stored rows and
 * then writes the seeded values back, so later logins as "chaoyang" still work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Commons.Security;
using VALRETIX.ReportLib.BLL;
using VALRETIX.ReportLib.Common;
using VALRETIX.ReportLib.DAL;
using VALRETIX.ReportLib.Entities;
using Xunit;

namespace ReportLib.Tests
{
    public class UserAndUnitTests
    {
        [Fact]
        public void UserInfoBLSelect_ReadsUserUnitAndRegion()
        {
            UserInfo user = Db.User("haidian");
            Assert.Equal(3, user.UserId);
            Assert.Equal(3, user.UnitOfUser.Level);
            Assert.Equal("海淀", user.UnitOfUser.ShortName);
            Assert.Equal("海淀区", user.UnitOfUser.RegionName);
            // UserId 0 shows that Select found no user for the plain-text password, while Db.User
            // above yields id 3.
            Assert.Equal(0, new UserInfoBL().Select("haidian", "haidian123").UserId);
        }

        [Fact]
        public void UnitInfoBLLSelect_LeavesOutTheUnitsAndTheirLevels()
        {
            // For "1" the rows hold units 2, 3 and 4. For "3" they hold 1 and 2, so the given unit
            // and unit 4 are left out.
            Assert.Equal(new object[] { 2, 3, 4 }, new UnitInfoBLL().Select("1").Rows.Cast<DataRow>().Select(r => r["UNITID"]));
            Assert.Equal(new object[] { 1, 2 }, new UnitInfoBLL().Select("3").Rows.Cast<DataRow>().Select(r => r["UNITID"]));
        }

        [Fact]
        public void UserInfoDA_LoginPasswordAndInfoUpdates()
        {
            UserInfoDA da = new UserInfoDA();
            UserInfo user = new UserInfo();
            user.UserName = "chaoyang";
            user.Password = "chaoyang123";
            Assert.True(da.UserLogin(user));
            user.Password = "新密码";
            // After the update the new password logs in and the old one fails, and SelectUser
            // returns the stored password encrypted.
            Assert.True(da.UpdatePassWord(user));
            Assert.True(da.UserLogin(user));
            Assert.Equal(Encrypt.EnCrypt("新密码"), da.SelectUser("chaoyang").Password);
            user.Password = "chaoyang123";
            Assert.False(da.UserLogin(user));
            // Writes the seeded password back.
            da.UpdatePassWord(user);
            // An unknown name makes SelectUser throw rather than return null.
            Assert.Throws<Exception>(() => da.SelectUser("nobody"));

            Assert.Equal(1, da.UpdateUnit("4", "朝阳区疫控中心", "朝阳区"));
            Assert.Equal(1, da.UpdateUserInfo("chaoyang", "朝阳管理员"));
            DataRow row = da.GetUserInfo("chaoyang").Rows[0];
            Assert.Equal("朝阳区疫控中心", row["UNITNAME"]);
            Assert.Equal("朝阳区", row["SHORTNAME"]);
            Assert.Equal("朝阳管理员", row["NICKNAME"]);
            // Restores the seeded unit name and short name.
            da.UpdateUnit("4", "朝阳区动物疫病预防控制中心", "朝阳");
        }

        [Fact]
        public void Utility_RegionTree()
        {
            // Keys are sorted on both sides, so only the set {1, 2, 3, 4} is compared.
            Assert.Equal(new[] { "2", "3", "4" }.Concat(new[] { "1" }).OrderBy(s => s), Utility.GetDowntownsOfRegion(1).Keys.OrderBy(s => s));
            Dictionary<string, string> street = Utility.GetDowntownsOfRegion(4);
            // Region 4 yields its own id and then its parent 2 in that order, and getParRegionId
            // agrees below.
            Assert.Equal(new[] { "4", "2" }, street.Keys);
            Assert.Equal("海淀区", street["2"]);
            Assert.Equal(2, Utility.getParRegionId(4));
        }
    }
}
