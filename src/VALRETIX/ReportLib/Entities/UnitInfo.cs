/*
 * Plain data holder for a reporting unit: its id, name, short name, level, region and a dictionary
 * of its users. ReportInfoBL copies UnitId, UnitName and ShortName into each ReportInfo it builds.
 * It compares Level with each report's UnitLevel to choose between MyReportSet and SubReportSet.
 */
using System.Collections.Generic;
using Commons.Log;

namespace VALRETIX.ReportLib.Entities
{
    public class UnitInfo
    {
        private int unitId;
        private int level;
        private string unitName = string.Empty;
        /// <summary>
        /// Starts at -1, so an unassigned region is distinct from region 0.
        /// </summary>
        private int regionId = -1;
        private string regionName = "";

        /// <summary>
        /// Created empty with the object, so UserSet is non-null unless a caller assigns null. The
        /// setter replaces the whole dictionary rather than merging.
        /// </summary>
        private Dictionary<int, UserInfo> userSet = new Dictionary<int, UserInfo>();
        private string shortName = string.Empty;
        public UnitInfo()
        { }

        public int UnitId
        {
            get { return unitId; }
            set { unitId = value; }
        }
        public string UnitName
        {
            get { return unitName; }
            set { unitName = value; }
        }
        /// <summary>
        /// Compared by ReportInfoBL.Select against each report's UnitLevel. Equal values put the
        /// report in MyReportSet; any other value puts it in SubReportSet.
        /// </summary>
        public int Level
        {
            get { return level; }
            set { level = value; }
        }
        public int RegionId
        {
            get { return regionId; }
            set { regionId = value; }
        }
        public string RegionName
        {
            get { return regionName; }
            set { regionName = value; }
        }

        public Dictionary<int, UserInfo> UserSet
        {
            get { return userSet; }
            set { userSet = value; }
        }
        public string ShortName
        {
            get { return shortName; }
            set { shortName = value; }
        }
    }
}
