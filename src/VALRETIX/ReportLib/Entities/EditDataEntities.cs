/*
 * Carries column names and values for one edit on a generic table. The Field properties hold
 * column names and the Value properties hold data. Each Value setter replaces every single quote
 * with "!", so stored values never contain a quote. UpNameValue also maps "0" to an empty string.
 */
using System;

namespace VALRETIX.ReportLib.Entities
{
    public class EditDataEntities
    {
        private int _id = 0;
        private string _NameField = "";
        private string _UpNameField = "";
        private string _RemarkField = "";
        private string _NameValue = "";
        /// <summary>
        /// Starts as "0", but the setter turns an assigned "0" into "". The getter therefore
        /// returns "0" only if UpNameValue was never set.
        /// </summary>
        private string _UpNameValue = "0";
        private string _RemarkValue = "";
        public EditDataEntities()
        { }
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 名称字段域
        /// </summary>
        public string NameField
        {
            get { return _NameField; }
            set { _NameField = value; }
        }
        /// <summary>
        /// 父节点字段域
        /// </summary>
        public string UpNameField
        {
            get { return _UpNameField; }
            set { _UpNameField = value; }
        }
        /// <summary>
        /// 备注字段域
        /// </summary>
        public string RemarkField
        {
            get { return _RemarkField; }
            set { _RemarkField = value; }
        }


        /// <summary>
        /// 名称值
        /// </summary>
        public string NameValue
        {
            get { return _NameValue; }
            // A null value throws NullReferenceException in Replace. Example: "O'Neil" is stored
            // as "O!Neil".
            set { _NameValue = value.Replace("'", "!"); }
        }
        /// <summary>
        /// 父节点值
        /// </summary>
        public string UpNameValue
        {
            get { return _UpNameValue; }
            // Example: "0" becomes "", "12" stays "12", and "a'b" becomes "a!b". A null value
            // throws, as in NameValue.
            set { if (value == "0") _UpNameValue = ""; else _UpNameValue = value.Replace("'", "!"); }
        }
        /// <summary>
        /// 备注值
        /// </summary>
        public string RemarkValue
        {
            get { return _RemarkValue; }
            // Uses the same quote replacement as NameValue, and a null value throws the same way.
            set { _RemarkValue = value.Replace("'", "!"); }
        }
    }
}
