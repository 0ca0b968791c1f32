namespace VALRETIX.ReportLib.Common
{
	/// <summary>
	/// 动物流行病学调查报告单文件头信息的摘要说明。
	/// </summary>
	public class ReportHead
	{
		/// <summary>
		/// The class has no members, so an instance carries no header data.
		/// </summary>
		public ReportHead()
		{
		}
	}
}
