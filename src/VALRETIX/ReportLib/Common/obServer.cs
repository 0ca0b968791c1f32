/*
 * Subjects register observers through attch; observers receive a DropDownList.
 */
using System.Web.UI.WebControls;

namespace VALRETIX.ReportLib.Common {
	public interface obServer {
	  void GetLabelBase(DropDownList ddl);
	}
	public interface subject {
	  void attch(obServer o);
	  void change();
	}
}
