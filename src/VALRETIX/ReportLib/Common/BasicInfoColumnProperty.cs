/*
 * Describes one column of a basic-information form and builds the Web Forms input control for it.
 * Callers set the code, value, type and width, then read Control. Each read of Control creates a
 * new control, picks its kind from ControlType and names it from ColumnCode.
 */
using System.Web.UI.WebControls;

namespace VALRETIX.ReportLib.Common
{
    public class BasicInfoColumnProperty
    {
        private string colcode = string.Empty;
        private string colname = string.Empty;
        private bool disable = false;
        private bool key = false;
        private string colValue = null;
        private string controlType = string.Empty;
        /// <summary>
        /// The int 90 converts implicitly to a Unit of 90 pixels. This is the width used when
        /// ControlWidth is never set.
        /// </summary>
        private Unit controlWidth = 90;

        public BasicInfoColumnProperty() { }

        /// <summary>
        /// 获取或者设置是否禁用
        /// </summary>
        public bool Disable
        {
            get { return disable; }
            set { disable = value; }
        }

        /// <summary>
        /// 获取或者设置表格列的名称
        /// </summary>
        public string ColumnName
        {
            get { return colname; }
            set { colname = value; }
        }

        /// <summary>
        /// 获取或者设置表格列的代码
        /// </summary>
        public string ColumnCode
        {
            get { return colcode; }
            set { colcode = value; }
        }

        /// <summary>
        /// 获取或者设置是否关键字段
        /// </summary>
        public bool Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// 获取或者设置当前选中的列值
        /// </summary>
        public string COL_VALUE
        {
            get { return colValue; }
            set { colValue = value; }
        }

        /// <summary>
        /// 获取或者设置控件的类型
        /// </summary>
        public string ControlType
        {
            get { return controlType; }
            set { controlType = value; }
        }

        /// <summary>
        /// 设置表格内部控件的宽度
        /// </summary>
        public Unit ControlWidth
        {
            // Write-only; the value is read back only when Control builds a control.
            set { controlWidth = value; }
        }

        /// <summary>
        /// 获取控件
        /// </summary>
        public System.Web.UI.WebControls.WebControl Control
        {
            get
            {
                // Type matching is exact and case-sensitive. Any type other than "select" or
                // "checkbox", including the empty default, yields a TextBox.
                if (controlType == "select")
                {
                    // The drop-down is returned without items.
                    DropDownList ddl = new DropDownList();
                    ddl.Width = controlWidth;
                    // The ID is a type prefix followed by the column code. Code "AGE" gives
                    // "drpAGE", "chkAGE" or "txtAGE".
                    ddl.ID = "drp" + colcode;
                    return ddl;
                }
                else if (controlType == "checkbox")
                {
                    CheckBox chk = new CheckBox();
                    chk.Width = controlWidth;
                    chk.ID = "chk" + colcode;
                    // The check box caption is the column value itself; the checked state is not
                    // set here.
                    chk.Text = COL_VALUE;
                    return chk;
                }
                else
                {
                    TextBox txt = new TextBox();
                    txt.Width = controlWidth;
                    txt.ID = "txt" + colcode;
                    // A null value becomes an empty string in the text box.
                    txt.Text = COL_VALUE == null ? string.Empty : COL_VALUE;
                    if (controlType == "textarea")
                    {
                        // "textarea" differs from the default text box only by multi-line mode.
                        txt.TextMode = TextBoxMode.MultiLine;
                    }
                    return txt;
                }
            }
        }
    }
}
