/*
 * Carries one report audit record as get/set properties over private fields, with no validation or
 * logic in any accessor. All defaults are set when the object is created: IDs and both status
 * codes are 0, FullTitle is a single space, AlterUserID is the string "0", Opinion and Remark are
 * empty, and AlterTime is the creation time as text.
 */
using System;
using VALRETIX.ReportLib.Common;

namespace VALRETIX.ReportLib.Entities
{
    /// <summary>
    /// 报表审核
    /// </summary>
    public class ReportAuditing 
    {
        #region 变量声明

        private int _logid = 0;
        private int _reportid = 0;
        /// <summary>
        /// A single space rather than empty, so a check against "" treats FullTitle as already set.
        /// </summary>
        private string _fulltitle= " ";
        private int _reportlineid = 0;
        private int _prestatus = 0;
        private int _status = 0;
        /// <summary>
        /// The user ID is held as a string, so its default is the text "0", not a number.
        /// </summary>
        private string _alteruserid = "0";
        /// <summary>
        /// Captured once at construction with DateTime.ToString(), so the text follows the current
        /// culture's format and keeps the construction time unless AlterTime is set.
        /// </summary>
        private string _altertime = DateTime.Now.ToString();
        private string _opinion = string.Empty;
        private int _alterunitid = 0;
        private string _remark = "";

        #endregion
        public ReportAuditing()
        { }

        #region 属性

        public int LogID
        {
            get { return _logid; }
            set
            {
                _logid = value;
            }
        }
        public int ReportID
        {
            get { return _reportid; }
            set
            {
                _reportid = value;
            }
        }
        public string FullTitle
        {
            get { return _fulltitle; }
            set
            {
                _fulltitle = value;
            }
        }
        public int ReportLineID
        {
            get { return _reportlineid; }
            set
            {
                _reportlineid = value;
            }
        }
        /// <summary>
        /// Holds the status before the change, alongside Status; neither property checks its
        /// value's range.
        /// </summary>
        public int PreStatus
        {
            get { return _prestatus; }
            set
            {
                _prestatus = value;
            }
        }

        public int Status
        {
            get { return _status; }
            set
            {
                _status = value;
            }
        }
        public string AlterUserID
        {
            get { return _alteruserid; }
            set
            {
                _alteruserid = value;
            }
        }
        public string AlterTime
        {
            get { return _altertime; }
            set
            {
                _altertime = value;
            }
        }

        public string Opinion
        {
            get { return _opinion; }
            set
            {
                _opinion = value;
            }
        }
        public int AlterUnitID
        {
            get { return _alterunitid; }
            set
            {
                _alterunitid = value;
            }
        }

        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
            }
        }

        #endregion
    }
}
