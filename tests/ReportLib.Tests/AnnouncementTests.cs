/*
 * Exercises the announcement classes against the database that Db reads and writes. Each test
 * sends from unit 2 to units 3 and 4 through Send, then checks receiver lists, lookups by id and
 * title, read and remove flags, and replies. The checks go through the BLL classes and directly
 * through Db.Scalar. Titles carry DateTime.Now.Ticks so lookups by title do not match rows from
 * other tests or earlier runs. Send times are fixed strings, so ordering and date filters depend
 * on those values and not on the clock.
 */
using System.Data;
using System.Linq;
using VALRETIX.ReportLib.BLL;
using VALRETIX.ReportLib.Entities;
using Xunit;

namespace ReportLib.Tests
{
    public class AnnouncementTests
    {
        /// <summary>Unit 2 sends an announcement to units 3 and 4, as the site does: the announcement, then a read log per unit.</summary>
        private static int Send(string title, string sendTime)
        {
            ANNOUNCEMENT announcement = new ANNOUNCEMENT();
            announcement.TITLE = title;
            announcement.CONTENT = "请按时上报";
            announcement.ATTACHMENT = "notice.doc";
            announcement.SENDTIME = sendTime;
            announcement.SENDUNITID = 2;
            // The value Insert returns is used as the new announcement's id for the read logs and
            // for every later lookup.
            int id = new ANNOUNCEMENTBLL().Insert(announcement);
            foreach (int unit in new[] { 3, 4 })
            {
                ANNOUNCEMENTREADLOG log = new ANNOUNCEMENTREADLOG();
                log.ANNOUNCEMENTID = id;
                log.RECEIVERUNITID = unit;
                log.READ = 0;
                log.REMOVE = 0;
                // Each read log insert is expected to change exactly one row. READ and REMOVE
                // start at 0, which the tests expect to show as unread and not removed.
                Assert.Equal(1, new ANNOUNCEMENTREADLOGBLL().INSERT(log));
            }
            return id;
        }

        /// <summary>
        /// Builds a filter with only RECVEIVEUNITID set; callers add TITLE or ANNOUNCEMENTID to
        /// narrow it.
        /// </summary>
        private static ANNOUNCEMENT Received(int unit)
        {
            ANNOUNCEMENT filter = new ANNOUNCEMENT();
            filter.RECVEIVEUNITID = unit;
            return filter;
        }

        [Fact]
        public void ANNOUNCEMENTBLL_InsertAndSelects()
        {
            string title = "通知" + System.DateTime.Now.Ticks;
            int id = Send(title, "2026-06-01 10:00:00");
            // Expecting the new id to be the highest ANNOUNCEMENTID works only because no other
            // insert runs meanwhile; Db.cs turns off test parallelization for the assembly.
            Assert.Equal(id, System.Convert.ToInt32(Db.Scalar("select max(ANNOUNCEMENTID) from ANNOUNCEMENT")));

            int allCount;
            DataTable received = new ANNOUNCEMENTBLL().Select(Received(3), 10, 1, out allCount).Tables[0];
            // Select takes page size 10 and page 1. Single fails if the new announcement is
            // missing from that page or appears twice.
            DataRow row = received.Rows.Cast<DataRow>().Single(r => System.Convert.ToInt32(r["ANNOUNCEMENTID"]) == id);
            Assert.Equal(title, row["TITLE"]);
            // UNITNAME is expected to name the sending unit 2, and READSTATE to read as unread
            // because the log was inserted with READ = 0.
            Assert.Equal("北京市动物疫病预防控制中心", row["UNITNAME"]);
            Assert.Equal("未读", row["READSTATE"]);
            // allCount is expected to equal the rows returned, which holds only while unit 3 has
            // at most ten announcements in total.
            Assert.Equal(received.Rows.Count, allCount);

            ANNOUNCEMENT byId = new ANNOUNCEMENT();
            byId.ANNOUNCEMENTID = id;
            DataTable sent = new ANNOUNCEMENTBLL().SelectAnnouncement(byId).Tables[0];
            // Looking up by id is expected to give two rows, one for each read log written by
            // Send.
            Assert.Equal(2, sent.Rows.Count);
            Assert.Equal("notice.doc", sent.Rows[0]["ATTACHMENT"]);
            Assert.Equal(title, new ANNOUNCEMENTBLL().SelectTitle(byId));
            ANNOUNCEMENT byTitle = new ANNOUNCEMENT();
            byTitle.TITLE = title;
            Assert.Equal(id, new ANNOUNCEMENTBLL().SelectAnnouncementid(byTitle));
            ANNOUNCEMENT none = new ANNOUNCEMENT();
            none.TITLE = "无此" + title;
            // A title that matches nothing is expected to give 0 here and an empty string from
            // SelectTitle, not an exception.
            Assert.Equal(0, new ANNOUNCEMENTBLL().SelectAnnouncementid(none));
            Assert.Equal("", new ANNOUNCEMENTBLL().SelectTitle(none));
            DataTable states = new ANNOUNCEMENTBLL().SelectByTitle(byTitle).Tables[0];
            // The receiver names are sorted before comparing, so the order SelectByTitle returns
            // does not matter.
            Assert.Equal(new object[] { "朝阳区动物疫病预防控制中心", "海淀区动物疫病预防控制中心" }, states.Rows.Cast<DataRow>().Select(r => r["RECEIVEUNITNAME"]).OrderBy(n => n));

            // A page holds the newest announcements.
            Send("较新" + title, "2027-01-01 10:00:00");
            Send("最新" + title, "2027-01-02 10:00:00");
            ANNOUNCEMENT ours = Received(3);
            ours.TITLE = title;
            // The TITLE filter is expected to match all three titles, since they share the ticks
            // suffix. Page 1 of size 2 holds the two 2027 sends, newest first, so the 2026
            // announcement falls to page 2.
            DataTable firstPage = new ANNOUNCEMENTBLL().Select(ours, 2, 1, out allCount).Tables[0];
            Assert.Equal(new[] { "最新" + title, "较新" + title }, firstPage.Rows.Cast<DataRow>().Select(r => r["TITLE"]));
        }

        [Fact]
        public void ANNOUNCEMENTBLL_SelectAnnouncementState_WithAndWithoutFilters()
        {
            int id = Send("状态" + System.DateTime.Now.Ticks, "2026-07-02 09:30:00");
            // The 2027-12-01 send is later than the other sends in this class, so a one-row page
            // is expected to hold it.
            int newest = Send("最新状态" + System.DateTime.Now.Ticks, "2027-12-01 09:30:00");
            UserInfo city = Db.User("city");
            int allCount;
            // The city user is expected to see what Send sent, and allCount to equal the rows
            // returned for a page of 100. The haidian user sees none.
            DataTable all = new ANNOUNCEMENTBLL().SelectAnnouncementState(city, 100, 1, out allCount).Tables[0];
            Assert.Contains(id, all.Rows.Cast<DataRow>().Select(r => System.Convert.ToInt32(r["ANNOUNCEMENTID"])));
            Assert.Equal(all.Rows.Count, allCount);
            Assert.Equal(newest, System.Convert.ToInt32(new ANNOUNCEMENTBLL().SelectAnnouncementState(city, 1, 1, out allCount).Tables[0].Rows[0]["ANNOUNCEMENTID"]));
            Assert.Equal(0, new ANNOUNCEMENTBLL().SelectAnnouncementState(Db.User("haidian"), 100, 1, out allCount).Tables[0].Rows.Count);

            // The overload with a state text and a day narrows the list. Unread on the send day
            // finds only id, read on that day finds none, and 全部 on the next day finds none, so
            // the day is matched on its own.
            DataTable unreadThatDay = new ANNOUNCEMENTBLL().SelectAnnouncementState(city, "未读", "2026-07-02", 100, 1, out allCount).Tables[0];
            Assert.Equal(id, System.Convert.ToInt32(unreadThatDay.Rows.Cast<DataRow>().Single()["ANNOUNCEMENTID"]));
            Assert.Equal(0, new ANNOUNCEMENTBLL().SelectAnnouncementState(city, "已读", "2026-07-02", 100, 1, out allCount).Tables[0].Rows.Count);
            Assert.Equal(0, new ANNOUNCEMENTBLL().SelectAnnouncementState(city, "全部", "2026-07-03", 100, 1, out allCount).Tables[0].Rows.Count);
        }

        [Fact]
        public void ANNOUNCEMENTREADLOGBLL_ReadAndRemove()
        {
            // The count is taken before Send so the test holds whatever unread announcements unit
            // 4 already has; Send adds one unread log for unit 4.
            int unread = new ANNOUNCEMENTREADLOGBLL().UnReadCount(4);
            int id = Send("已读" + System.DateTime.Now.Ticks, "2026-08-03 08:00:00");
            Assert.Equal(unread + 1, new ANNOUNCEMENTREADLOGBLL().UnReadCount(4));

            ANNOUNCEMENTREADLOG log = new ANNOUNCEMENTREADLOG();
            log.ANNOUNCEMENTID = id;
            log.RECEIVERUNITID = 4;
            // With only ANNOUNCEMENTID and RECEIVERUNITID set, UpdateRead is expected to change
            // one row. It should drop the unread count back and fill READTIME.
            Assert.Equal(1, new ANNOUNCEMENTREADLOGBLL().UpdateRead(log));
            Assert.Equal(unread, new ANNOUNCEMENTREADLOGBLL().UnReadCount(4));
            Assert.NotNull(Db.Scalar("select READTIME from ANNOUNCEMENTREADLOG where ANNOUNCEMENTID = " + id + " and RECEIVERUNITID = 4"));

            int allCount;
            ANNOUNCEMENT mine = Received(4);
            mine.ANNOUNCEMENTID = id;
            Assert.Equal(1, new ANNOUNCEMENTBLL().Select(mine, 10, 1, out allCount).Tables[0].Rows.Count);
            // After UpdateRemove the same filter is expected to find nothing with allCount 0,
            // while the read but unremoved announcement was still listed just before.
            Assert.Equal(1, new ANNOUNCEMENTREADLOGBLL().UpdateRemove(log));
            Assert.Equal(0, new ANNOUNCEMENTBLL().Select(mine, 10, 1, out allCount).Tables[0].Rows.Count);
            Assert.Equal(0, allCount);
        }

        [Fact]
        public void ANNOUNCEMENTREPLYBLL_InsertSelectCount()
        {
            string title = "回复" + System.DateTime.Now.Ticks;
            int id = Send(title, "2026-09-04 08:00:00");
            // Two replies from unit 3 a day apart let a page of size 1 show the order.
            foreach (string time in new[] { "2026-09-05 08:00:00", "2026-09-06 08:00:00" })
            {
                ANNOUNCEMENTREPLY reply = new ANNOUNCEMENTREPLY();
                reply.ANNOUNCEMENTID = id;
                reply.TITLE = "回复：" + title;
                reply.CONTENT = "已收到";
                reply.REPLYTIME = time;
                reply.REPLYUNITID = 3;
                Assert.Equal(1, new ANNOUNCEMENTREPLYBLL().INSERT(reply));
            }
            ANNOUNCEMENTREPLY filter = new ANNOUNCEMENTREPLY();
            filter.ANNOUNCEMENTID = id;
            Assert.Equal(2, new ANNOUNCEMENTREPLYBLL().SelectCount(filter));
            int allCount;
            // Page 2 of size 1 is expected to hold the earlier reply, so replies come newest
            // first, and allCount still counts both.
            DataTable page = new ANNOUNCEMENTREPLYBLL().Select(filter, 1, 2, out allCount).Tables[0];
            Assert.Equal(2, allCount);
            Assert.Equal("海淀区动物疫病预防控制中心", page.Rows.Cast<DataRow>().Single()["UNITNAME"]);
            Assert.Equal(new System.DateTime(2026, 9, 5, 8, 0, 0), page.Rows[0]["REPLYTIME"]);
            ANNOUNCEMENTREPLY byPartTitle = new ANNOUNCEMENTREPLY();
            // Substring(2) drops the leading 回复, leaving the ticks. Select on TITLE is therefore
            // expected to match part of the reply titles.
            byPartTitle.TITLE = title.Substring(2);
            Assert.Equal(2, new ANNOUNCEMENTREPLYBLL().Select(byPartTitle, 10, 1, out allCount).Tables[0].Rows.Count);
            // The view is expected to count both replies for receiving unit 3, and the scalar
            // comes back as a long, hence 2L.
            Assert.Equal(2L, Db.Scalar("select REPLYCOUNT from ANNOUNCEMENTRECEIVEINFOVIEW where ANNOUNCEMENTID = " + id + " and RECEIVEUNITID = 3"));
        }
    }
}
