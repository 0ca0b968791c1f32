/*
 * Carries a user's identity, unit and report sets as plain properties. Every reference field
 * starts non-null, so UserInfoBL.Select can write into UnitOfUser and callers can use the
 * dictionaries without creating them first.
 */
using System.Collections.Generic;

namespace VALRETIX.ReportLib.Entities
{
	public class UserInfo
	{
		private int userId;
		private int unitId;
		private string userName = string.Empty;
		private string nickName = string.Empty;
		private string password = string.Empty;
		private int valid = 1;
		/// <summary>
		/// Both report sets are keyed by int and start empty rather than null, so adding or looking
		/// up entries needs no null check.
		/// </summary>
		private Dictionary<int, ReportInfo> subReportInfoSet = new Dictionary<int, ReportInfo>();
		private Dictionary<int, ReportInfo> reportInfoSet = new Dictionary<int, ReportInfo>();
		/// <summary>
		/// Created up front so a fresh UserInfo always has a unit object; UserInfoBL.Select writes
		/// Level, RegionId and the other unit fields straight into it.
		/// </summary>
		private UnitInfo unitOfUser = new UnitInfo();

		public UserInfo()
		{
		}

		public string NickName
		{
			get
			{
				return this.nickName;
			}
			set
			{
				this.nickName = value;
			}
		}
		public string Password
		{
			get
			{
				return this.password;
			}
			set
			{
				this.password = value;
			}
		}
		public Dictionary<int, ReportInfo> ReportInfoSet
		{
			get
			{
				return this.reportInfoSet;
			}
			set
			{
				this.reportInfoSet = value;
			}
		}
		public Dictionary<int, ReportInfo> SubReportInfoSet
		{
			get
			{
				return this.subReportInfoSet;
			}
			set
			{
				this.subReportInfoSet = value;
			}
		}
		public int UnitId
		{
			get
			{
				return this.unitId;
			}
			set
			{
				this.unitId = value;
			}
		}
		public UnitInfo UnitOfUser
		{
			get
			{
				return this.unitOfUser;
			}
			set
			{
				this.unitOfUser = value;
			}
		}
		public int UserId
		{
			get
			{
				return this.userId;
			}
			set
			{
				this.userId = value;
			}
		}
		public string UserName
		{
			get
			{
				return this.userName;
			}
			set
			{
				this.userName = value;
			}
		}
		public int Valid
		{
			get
			{
				return this.valid;
			}
			set
			{
				this.valid = value;
			}
		}
	}
}
