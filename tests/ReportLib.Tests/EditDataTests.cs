/*
 * Exercises EditDataBL, which is built with a Chinese category name and then inserts, lists,
 * updates and deletes rows of the matching table, and AnimalEpidemicManageBLL's read-only lists.
 * Each test creates uniquely named rows and reads their generated ids back through IdOf, so later
 * calls can use them as parents or targets. The assertions rely on seeded rows, such as 禽, 鸡, 鸭
 * and 猪 in ANIMAL and the epidemic links of animal 4, being present and ordered as expected.
 */
using System.Data;
using System.Linq;
using VALRETIX.ReportLib.BLL;
using VALRETIX.ReportLib.Entities;
using Xunit;

namespace ReportLib.Tests
{
    public class EditDataBLTests
    {
        /// <summary>
        /// Builds an entity with a fixed remark. The id defaults to 0, which the id-less update
        /// further down is expected to reject.
        /// </summary>
        private static EditDataEntities Entity(string name, string parent, int id = 0)
        {
            EditDataEntities ed = new EditDataEntities();
            ed.ID = id;
            ed.NameValue = name;
            ed.UpNameValue = parent;
            ed.RemarkValue = "备注";
            return ed;
        }

        /// <summary>
        /// Column names are formed from the table name, so IdOf("ANIMAL", x) reads ANIMALID where
        /// ANIMALNAME equals x. Convert.ToInt32 throws if the scalar cannot be converted.
        /// </summary>
        private static int IdOf(string table, string name)
        {
            return System.Convert.ToInt32(Db.Scalar("select " + table + "ID from " + table + " where " + table + "NAME = '" + name + "'"));
        }

        [Fact]
        public void Animal_InsertSelectUpdateDelete()
        {
            EditDataBL bl = new EditDataBL("动物");
            // The tick suffix keeps names apart between runs, giving 牛 followed by up to five
            // digits, so SelectCountByName can expect exactly 1.
            string name = "牛" + System.DateTime.Now.Ticks % 100000;
            Assert.True(bl.Insert(Entity(name, "")));
            int cattle = IdOf("ANIMAL", name);
            // The calf's parent value is the cattle's id, passed as a string.
            Assert.True(bl.Insert(Entity(name + "犊", cattle.ToString())));
            int calf = IdOf("ANIMAL", name + "犊");
            Assert.Equal(1, bl.SelectCountByName(name));

            int allcount;
            // allcount is expected to equal the whole table's row count, not the number of rows on
            // page 1.
            DataTable first = bl.SelectAll(1, out allcount).Tables[0];
            Assert.Equal(System.Convert.ToInt32(Db.Scalar("select count(*) from ANIMAL")), allcount);
            Assert.Equal(new object[] { "禽", "鸡", "鸭", "猪" }, first.Rows.Cast<DataRow>().Take(4).Select(r => r["NAME"]));
            Assert.Equal("禽", first.Rows[1]["UPNAME"]);

            // Without an argument, SelectParentInfo is expected to start with 无 and list top-level
            // rows only, so the new cattle appears and its calf does not.
            DataTable tops = bl.SelectParentInfo().Tables[0];
            Assert.Equal("无", tops.Rows[0]["NAME"]);
            Assert.Contains(name, tops.Rows.Cast<DataRow>().Select(r => r["NAME"]));
            Assert.DoesNotContain(name + "犊", tops.Rows.Cast<DataRow>().Select(r => r["NAME"]));
            // With the cattle id, the test expects exactly 无 followed by the calf.
            Assert.Equal(new object[] { "无", name + "犊" }, bl.SelectParentInfo(cattle).Tables[0].Rows.Cast<DataRow>().Select(r => r["NAME"]));
            Assert.Equal(cattle, System.Convert.ToInt32(bl.SelectParentParent(calf)));

            Assert.True(bl.UpdateByID(Entity(name + "仔", "", calf)));
            Assert.Equal(1, bl.SelectCountByName(name + "仔"));
            // An entity with id 0 matches no row, so the update reports false.
            Assert.False(bl.UpdateByID(Entity("x", "")));
            Assert.True(bl.DeleteByID(Entity("", "", calf)));
            Assert.Equal(0, bl.SelectCountByName(name + "仔"));
        }

        [Fact]
        public void Epidemic_InsertAndTheAnimalsEpidemics()
        {
            EditDataBL bl = new EditDataBL("疫病");
            string name = "口蹄疫" + System.DateTime.Now.Ticks % 100000;
            Assert.True(bl.Insert(Entity(name, "")));
            int fmd = IdOf("EPIDEMIC", name);
            Assert.Equal(1, bl.SelectCountByName(name));
            Assert.Contains(name, bl.SelectParentInfo().Tables[0].Rows.Cast<DataRow>().Select(r => r["NAME"]));
            int allcount;
            Assert.Equal(new object[] { "禽流感", "新城疫", "猪瘟" }, bl.SelectAll(1, out allcount).Tables[0].Rows.Cast<DataRow>().Take(3).Select(r => r["NAME"]));

            // Linking animal 4 to the new epidemic gives it two epidemic ids: the seeded 3 and the
            // new one. Deleting by animal removes both and returns 2, and the last call restores
            // the seeded link.
            Assert.Equal(1, bl.InsertEpidemicextend("4", fmd.ToString()));
            Assert.Equal(new object[] { 3, fmd }, bl.SelectEpidemicByAnimalID(4).Tables[0].Rows.Cast<DataRow>().Select(r => r["EPIDEMICID"]).OrderBy(i => (int)i));
            Assert.Equal(2, bl.DeleteEpidemicExtend("4"));
            Assert.Equal(0, bl.SelectEpidemicByAnimalID(4).Tables[0].Rows.Count);
            bl.InsertEpidemicextend("4", "3");

            // The category 其他 makes Insert and UpdateByID return false even for a valid name and
            // id.
            Assert.False(new EditDataBL("其他").Insert(Entity(name, "")));
            Assert.False(new EditDataBL("其他").UpdateByID(Entity(name, "", fmd)));
        }

        [Fact]
        public void AnimalEpidemicManageBLL_AllAnimalsAndEpidemics()
        {
            DataTable animals = new AnimalEpidemicManageBLL().GetAllAnimal();
            // Column names are compared upper-cased, so the check does not depend on the case the
            // database returns.
            Assert.Equal(new[] { "ANIMALID", "ANIMALNAME", "IMAGEPATH", "REMARK", "PARENTANIMALID" }, animals.Columns.Cast<DataColumn>().Select(c => c.ColumnName.ToUpper()));
            Assert.Contains("鸭", animals.Rows.Cast<DataRow>().Select(r => r["ANIMALNAME"]));
            DataTable epidemics = new AnimalEpidemicManageBLL().GetAllEpidemic();
            Assert.Equal(6, epidemics.Columns.Count);
            Assert.Contains("猪瘟", epidemics.Rows.Cast<DataRow>().Select(r => r["EPIDEMICNAME"]));
        }
    }
}
