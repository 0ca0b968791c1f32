/*
 * Hashes the password with Encrypt.EnCrypt before the user lookup and exits with code 1 when the
 * lookup gives no positive user id. Otherwise it fills a TreeView through ReportBLL and walks it
 * recursively. It then gathers report sets over five categories into one ReportInfoBL and prints
 * them.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Commons.Security;
using ReportLib.BLL;
using VALRETIX.ReportLib.BLL;
using VALRETIX.ReportLib.Entities;

// Signs a user in, prints the user's report tree and the user's own and lower-level reports.
// Usage: Example.exe [user name] [password]   (a seed user: city / city123)
class Program
{
    static int Main(string[] args)
    {
        Console.OutputEncoding = new System.Text.UTF8Encoding(false);
        string userName = args.Length > 0 ? args[0] : "city";
        string password = args.Length > 1 ? args[1] : "city123";
        // The lookup takes the hashed password, not the plain one, and a failed sign-in is
        // recognised only by UserId <= 0 below.
        UserInfo user = new UserInfoBL().Select(userName, Encrypt.EnCrypt(password));
        if (user.UserId <= 0)
        {
            Console.WriteLine("用户名或密码错误");
            return 1;
        }
        Console.WriteLine("{0}（{1}，{2}级单位）", user.NickName, user.UnitOfUser.UnitName, user.UnitOfUser.Level);

        TreeView tree = new TreeView();
        new ReportBLL().makeTree(tree, userName);
        Console.WriteLine("报表树：");
        foreach (TreeNode node in tree.Nodes)
            Print(node, 1);

        ReportInfoBL reports = new ReportInfoBL();
        // Select runs once for each category from 0 to 4 on the same ReportInfoBL. MyReportSet and
        // SubReportSet are read only after all five calls.
        for (int category = 0; category < 5; category++)
            reports.Select(user.UnitOfUser, category);
        PrintReports("本级报表：", reports.MyReportSet);
        PrintReports("下级报表：", reports.SubReportSet);
        return 0;
    }

    static void Print(TreeNode node, int depth)
    {
        // A node with empty Text shows its Value instead, and each level adds two spaces. For
        // example, depth 2 gives four spaces.
        Console.WriteLine(new string(' ', depth * 2) + (node.Text == "" ? node.Value : node.Text));
        foreach (TreeNode child in node.ChildNodes)
            Print(child, depth + 1);
    }

    static void PrintReports(string caption, Dictionary<int, ReportInfo> set)
    {
        Console.WriteLine(caption);
        foreach (ReportInfo info in set.Values)
            Console.WriteLine("  {0} {1}", info.ReportId, info.ReportTitle);
    }
}
