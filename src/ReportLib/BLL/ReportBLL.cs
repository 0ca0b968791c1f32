/*
 * Builds a report navigation tree in an ASP.NET TreeView for one user. makeTree looks up the user
 * and calls AddCategoryNode once for each category number from 0 to 4, passing the level of the
 * user's unit. AddCategoryNode filters the report table by category and unit. It adds a category
 * node only when matching reports exist and hangs one child node per report beneath it. When
 * reports of that category with a matching owner also exist, it adds a further "下级报表" branch that
 * holds them.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;

namespace ReportLib.BLL
{
    public class ReportBLL
    {

        /// <summary>
        /// The unitid argument feeds both the UNITLEVEL filter and the OWNERID filter. categoryid
        /// is pasted unquoted into RowFilter, so it has to be a numeric string.
        /// </summary>
        private void AddCategoryNode(TreeView tv, DataTable table, string unitid, string categoryid)
        {
            string ownerid = unitid;
            string unitlevelid = unitid;

            DataView dv=new DataView(table);
            //添加某单位填报的报表所在的节点
            dv.RowFilter = "CATEGORY=" + categoryid + "and UNITLEVEL=" + unitlevelid;

            // A category number outside 0 to 4 leaves the name empty and sets no image, but the
            // node is still added if rows match.
            string categoryname = "";
            if (categoryid == "0")
                categoryname = "综合";
            if (categoryid == "1")
                categoryname = "抗体";
            if (categoryid == "2")
                categoryname = "病原学";
            if (categoryid == "3")
                categoryname = "防疫信息";
            if (categoryid == "4")
                categoryname = "监督信息";
            // The TreeNode(text, value) constructor gives the node empty text and the Chinese name
            // as its value, so the node shows on the page only through its image.
            TreeNode tn = new TreeNode("", categoryname);
            if (categoryname =="综合")
            {
                tn.ImageUrl = "~/images/zh.png";
            }
            if (categoryname == "抗体")
            {
                tn.ImageUrl = "~/images/kt.png";
            }
            if (categoryname == "病原学")
            {
                tn.ImageUrl = "~/images/byx.png";
            }
            if (categoryname == "防疫信息")
            {
                tn.ImageUrl = "~/images/fy.png";
            }
            if (categoryname == "监督信息")
            {
                tn.ImageUrl = "~/images/jdxx.png";
            }
            // A category with no report for this unit level is skipped entirely, including its
            // lower-level branch, because the owner query runs only inside this block.
            if (dv.Count > 0)
            {
                tv.Nodes.Add(tn);
                for (int i = 0; i < dv.Count; i++)
                {
                    // Titles of 14 characters or more are cut to their first 13. A 20-character
                    // title shows 13 characters, while a 13-character title shows whole; the
                    // tooltip always holds the full title.
                    string tnname = dv[i]["REPORTTITLE"].ToString().Length >= 14 ? dv[i]["REPORTTITLE"].ToString().Substring(0, 13) : dv[i]["REPORTTITLE"].ToString();
                    // The node value carries the report id, while the text is only the shortened
                    // title.
                    string tncommand = dv[i]["REPORTID"].ToString();
                    TreeNode firstnode = new TreeNode(tnname, tncommand);
                    firstnode.ToolTip = dv[i]["REPORTTITLE"].ToString();
                    tn.ChildNodes.Add(firstnode);
                }
                DataView dv1 = new DataView(table);
                // This second view matches rows whose OWNERID equals the same unit value passed
                // in, with no UNITLEVEL condition.
                dv1.RowFilter = "CATEGORY=" + categoryid + " and OWNERID=" + ownerid;
                if (dv1.Count > 0)
                {
                    // Like the category node, this branch has empty text and is labelled only by
                    // its image.
                    TreeNode xjnode = new TreeNode("", "下级报表");
                    //添加下级报表的三角图片
                    xjnode.ImageUrl = "~/images/xj.png";


                    tn.ChildNodes.Add(xjnode);
                    for (int i = 0; i < dv1.Count; i++)
                    {
                        string tnname = dv1[i]["REPORTTITLE"].ToString().Length >= 14 ? dv1[i]["REPORTTITLE"].ToString().Substring(0, 13) : dv1[i]["REPORTTITLE"].ToString();
                        string tncommand = dv1[i]["REPORTID"].ToString();
                        TreeNode secondnode = new TreeNode(tnname, tncommand);
                        secondnode.ToolTip = dv1[i]["REPORTTITLE"].ToString();
                        xjnode.ChildNodes.Add(secondnode);
                    }
                }
            }
        }


        /// <summary>
        /// New category nodes are appended after any nodes the tree already holds, because tv is
        /// not cleared first.
        /// </summary>
        public void makeTree(TreeView tv, string userName)
        {
            // The user lookup sits outside the try, so any failure here reaches the caller without
            // the wrapping below.
            VALRETIX.ReportLib.DAL.UserInfoDA u = new VALRETIX.ReportLib.DAL.UserInfoDA();
            VALRETIX.ReportLib.Entities.UserInfo ui = u.SelectUser(userName);
            
            try
            {
                ReportLib.DAL.TreeDateSet tds = new ReportLib.DAL.TreeDateSet();

                // The loop limit 5 matches the five category names known to AddCategoryNode.
                for (int i = 0; i < 5; i++)
                {
                    // Reloads the data on every pass.
                    AddCategoryNode(tv, tds.DataSetForTree(userName), ui.UnitOfUser.Level.ToString(), i.ToString());
                }
            }
            catch (Exception ex)
            {
                // The new exception's message is the original's full ToString text, stack trace
                // included. The original type is not kept, and it is not attached as an inner
                // exception.
                throw new Exception(ex.ToString());
            }
        }
    }
}
