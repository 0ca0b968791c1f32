/*
 * Builds the controls for each cell of a GridView template column and fills them from the row
 * being bound. InstantiateIn picks a text box, label or drop-down from the type string given to
 * the constructor. It sizes the control from the ReportColumn and attaches client-side onclick,
 * onblur and onchange script calls. Edit boxes and labels then copy their column's value in
 * OnDataBinding. A drop-down built with haslink posts back on change, and drr_SelectedIndexChanged
 * hands the chosen list to ColType.Install.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using VALRETIX.ReportLib.BLL;

namespace VALRETIX.ReportLib.Common  {
	/// <summary>
	/// Each instance holds one column's type string and name, which are read both when controls are
	/// created and when they are data-bound.
	/// </summary>
	public class GridViewTemplate : ITemplate {
		private DataControlRowType templateType;
		private string temptype;
		private string columnName;
		private int width;
		private string valifyRule;
		/// <summary>
		/// Starts as an empty DataSet with no tables, so the dropdownlist case needs a constructor
		/// that supplies a DataSet with at least one table, or a null one.
		/// </summary>
		private DataSet datasource = new DataSet();
		/// <summary>
		/// Set to false after the first drop-down is built, so only the first container this
		/// instance fills gets the postback wiring and placeholder item.
		/// </summary>
		private bool haslink=false;
		private string strColType = "";
		/// <summary>
		/// The two-argument constructor keeps this default ReportColumn, whose Width, colType,
		/// valifyRule and SUM then drive InstantiateIn.
		/// </summary>
		private ReportColumn rc=new ReportColumn();
		public GridViewTemplate(string type, string colname, ReportColumn rc) {
			temptype = type;
			columnName = colname;
			this.rc = rc;
		}
		public GridViewTemplate(string type,string colname)  {
			temptype = type;
			columnName = colname;
		}
		public GridViewTemplate(string type, string colname,DataSet ds, ReportColumn rc) {
			temptype = type;
			columnName = colname;
			datasource = ds;
			this.rc = rc;
		}
		public GridViewTemplate(string type,string colname,DataSet ds,bool haslink,ReportColumn rc) {
			temptype = type;
			columnName = colname;
			datasource = ds;
			this.haslink = haslink;
			this.rc = rc;
		}
		/// <summary>
		/// Called for each cell the column renders; the lowercased type selects the control, and an
		/// unknown type adds nothing. Each control ID is a type prefix plus columnName, and that ID
		/// is what the rule function receives on blur.
		/// </summary>
		public void InstantiateIn(System.Web.UI.Control container) {
			switch(temptype.ToLower()) {
				case "textboxadd":
					TextBox c=new TextBox();
					// colType "2" marks a fixed row, which only shows up as a tooltip.
					if(rc.colType=="2")
						c.ToolTip = "固定行";				
					c.ID = "textboxadd" + columnName;
					c.Width = Convert.ToInt32(rc.Width);
					// A rule of "MD" opens the calendar on click; because it is not empty, it is
					// also called by name on blur below.
					if (rc.valifyRule == "MD")
					{
						c.Attributes.Add("onclick", "calendar.show(this)");
					}
					// SUM holds an operand, one of the operators >, $, < or =, and a second
					// operand. For "a>b", IndexOf returns 1, so restrict receives 'a', '>' and
					// 'b'. An operator at position 0, or one that is absent, fails the > 0 test
					// and adds nothing.
					if (rc.SUM != null) {
						if (rc.SUM.IndexOf(">") > 0) {
							// With a rule set, the rule function runs on blur first and restrict
							// runs after it.
							if (rc.valifyRule != "")
							{
								c.Attributes.Add("onblur", rc.valifyRule + "('" + c.ID + "');restrict(this,'textboxaddcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf(">")) + "','>','" + rc.SUM.Substring(rc.SUM.IndexOf(">") + 1) + "');");
							}
							else
							{
								c.Attributes.Add("onblur", "restrict(this,'textboxaddcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf(">")) + "','>','" + rc.SUM.Substring(rc.SUM.IndexOf(">") + 1) + "');");
							}
						}
						if (rc.SUM.IndexOf("$") > 0) {
							if (rc.valifyRule != "")
							{
								c.Attributes.Add("onblur", rc.valifyRule + "('" + c.ID + "');restrict(this,'textboxaddcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("$")) + "','$','" + rc.SUM.Substring(rc.SUM.IndexOf("$") + 1) + "');");
							}
							else
							{
								c.Attributes.Add("onblur", "restrict(this,'textboxaddcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("$")) + "','$','" + rc.SUM.Substring(rc.SUM.IndexOf("$") + 1) + "');");
							}
						}
						if (rc.SUM.IndexOf("<") > 0) {
							if (rc.valifyRule != "")
							{
								c.Attributes.Add("onblur", rc.valifyRule + "('" + c.ID + "');restrict(this,'textboxaddcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("<")) + "','<','" + rc.SUM.Substring(rc.SUM.IndexOf("<") + 1) + "');");
							}
							else
							{
								c.Attributes.Add("onblur", "restrict(this,'textboxaddcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("<")) + "','<','" + rc.SUM.Substring(rc.SUM.IndexOf("<") + 1) + "');");
							}
						}
						if (rc.SUM.IndexOf("=") > 0) {
							if (rc.valifyRule != "")
							{
								c.Attributes.Add("onblur", rc.valifyRule + "('" + c.ID + "');restrict(this,'textboxaddcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("=")) + "','=','" + rc.SUM.Substring(rc.SUM.IndexOf("=") + 1) + "');");
							}
							else
							{
								c.Attributes.Add("onblur", "restrict(this,'textboxaddcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("=")) + "','=','" + rc.SUM.Substring(rc.SUM.IndexOf("=") + 1) + "');");
							}
						}
					}
					else {
						// Without SUM, only the rule function, if there is one, runs on blur.
						if(rc.valifyRule!="")
							c.Attributes.Add("onblur", rc.valifyRule + "('" + c.ID + "')");
					}						 
					// No DataBinding handler is attached here, so the add box starts empty, unlike
					// the edit box.
					container.Controls.Add(c);
					break;
				// Same wiring as the add box, but with the textboxedit prefix and 'textboxeditcol'
				// passed to restrict, plus data binding to show the row's current value.
				case "textboxedit":
					TextBox d=new TextBox();
					if(rc.colType=="2")
						d.ToolTip="固定行";
					d.ID = "textboxedit" + columnName;
					d.Width=Convert.ToInt32(rc.Width);
					if (rc.valifyRule == "MD")
					{
						d.Attributes.Add("onclick", "calendar.show(this)");
					}
					if (rc.SUM != null) {
						if (rc.SUM.IndexOf(">") > 0) {
							if (rc.valifyRule != "")
							{
								d.Attributes.Add("onblur", rc.valifyRule + "('" + d.ID + "');restrict(this,'textboxeditcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf(">")) + "','>','" + rc.SUM.Substring(rc.SUM.IndexOf(">") + 1) + "');");
							}
							else
							{
								d.Attributes.Add("onblur", "restrict(this,'textboxeditcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf(">")) + "','>','" + rc.SUM.Substring(rc.SUM.IndexOf(">") + 1) + "');");
							}
						}
						if (rc.SUM.IndexOf("$") > 0) {
							if (rc.valifyRule != "")
							{
								d.Attributes.Add("onblur", rc.valifyRule + "('" + d.ID + "');restrict(this,'textboxeditcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("$")) + "','$','" + rc.SUM.Substring(rc.SUM.IndexOf("$") + 1) + "');");
							}
							else
							{
								d.Attributes.Add("onblur", "restrict(this,'textboxeditcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("$")) + "','$','" + rc.SUM.Substring(rc.SUM.IndexOf("$") + 1) + "');");
							}
						}
						if (rc.SUM.IndexOf("<") > 0) {
							if (rc.valifyRule != "")
							{
								d.Attributes.Add("onblur", rc.valifyRule + "('" + d.ID + "');restrict(this,'textboxeditcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("<")) + "','<','" + rc.SUM.Substring(rc.SUM.IndexOf("<") + 1) + "');");
							}
							else
							{
								d.Attributes.Add("onblur", "restrict(this,'textboxeditcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("<")) + "','<','" + rc.SUM.Substring(rc.SUM.IndexOf("<") + 1) + "');");
							}
						}
						if (rc.SUM.IndexOf("=") > 0) {
							if (rc.valifyRule != "")
							{
								d.Attributes.Add("onblur", rc.valifyRule + "('" + d.ID + "');restrict(this,'textboxeditcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("=")) + "','=','" + rc.SUM.Substring(rc.SUM.IndexOf("=") + 1) + "');");
							}
							else
							{
								d.Attributes.Add("onblur", "restrict(this,'textboxeditcol','" + rc.SUM.Substring(0, rc.SUM.IndexOf("=")) + "','=','" + rc.SUM.Substring(rc.SUM.IndexOf("=") + 1) + "');");
							}
						}
					}
					else {
						if(rc.valifyRule!="")
							d.Attributes.Add("onblur", rc.valifyRule + "('" + d.ID + "')");
					}					 
					 d.DataBinding+=new EventHandler(OnDataBinding);
					 container.Controls.Add(d);
					 break;
				case "label":
					Label e=new Label();
					e.ID= "label"+columnName;
					e.Width=Convert.ToInt32(rc.Width);
					// Text is set for each row in OnDataBinding.
					e.DataBinding += new EventHandler(OnDataBinding);
					container.Controls.Add(e);
					break;
				case "dropdownlist":
					DropDownList f=new DropDownList();
					if(rc.colType=="2")
						f.ToolTip="固定行";
					f.ID="dropdown"+columnName;					  
				    // Keeps items added before binding, so the placeholder added below stays first
				    // once the table's rows are appended.
				    f.AppendDataBoundItems=true;
					f.Width=Convert.ToInt32(rc.Width);
					// The list binds to the first table's name and id columns; a null DataSet
					// leaves it without a data source.
					f.DataSource=datasource==null?null:datasource.Tables[0];
					f.DataTextField="name";
					f.DataValueField="id";
					if(haslink) {
					   f.AutoPostBack=true;
				       f.SelectedIndexChanged+=new EventHandler(drr_SelectedIndexChanged);
					   // Reset so that later containers built from this template get a plain list.
					   haslink=false;
					   f.Items.Add(new ListItem("-----请选择------",""));
					}
                   container.Controls.Add(f);					
				   // Added after the control joins the container so that ClientID carries the
				   // container's naming prefix.
				   f.Attributes.Add("onchange","writetxtTempInfo('"+f.ClientID+"')");
                   break;
			}
		  }
		  public void drr_TextChanged(object sender,EventArgs e)
		  {
		  }
		  /// <summary>
		  /// Runs on the postback from a linked list. Choosing the placeholder text does nothing;
		  /// any other item sets HasLink and passes the list to addlist. The test compares text, so
		  /// a data item with the same text as the placeholder is treated as no choice.
		  /// </summary>
		  public void drr_SelectedIndexChanged(object sender, EventArgs e) {
				ColType.Install.DDL = (DropDownList)sender;
				if (ColType.Install.DDL.SelectedItem.Text != "-----请选择------") {
					ColType.Install.HasLink = true;
					ColType.Install.addlist((DropDownList)sender);
				}
		  }
		  /// <summary>
		  /// The sender's NamingContainer is the GridViewRow being bound, and its DataItem supplies
		  /// the value of columnName; a database null becomes an empty string through ToString.
		  /// Only labels and edit boxes subscribe, and only they are handled here.
		  /// </summary>
		  public void OnDataBinding(object sender,EventArgs e) {
			  switch(temptype.ToLower()) {
				  case "label":
					 Label l=(Label)sender;
					 GridViewRow row1=(GridViewRow) l.NamingContainer;
					 l.Text=DataBinder.Eval(row1.DataItem,columnName).ToString();
					 break;
				  case "textboxedit":
					 TextBox tb=(TextBox)sender;
					 GridViewRow row2=(GridViewRow)tb.NamingContainer;
					 tb.Text=DataBinder.Eval(row2.DataItem,columnName).ToString();
					 break;
			  }
		  }
	  }
}
