/*
 * Keeps one shared column-type object, created on the first read of Install, that holds a link
 * flag, a linked column id, text and value strings and a DropDownList. Setting HasLink notifies
 * the single registered observer by calling its GetLabelBase with the DropDownList stored through
 * DDL. This notification happens before the new flag value is stored.
 */
using System.Collections.Generic;
using Commons.Log;
using System.Web.UI.WebControls;

namespace VALRETIX.ReportLib.Common
{
    public class ColType:subject
    {
        /// <summary>
        /// Static, so every caller that goes through Install shares these same fields.
        /// </summary>
        private static ColType install;
        private ColType() { }
        public static ColType Install
        {
            get {
                if (install == null)
                {
                    install = new ColType();
                }
                return install;
            }
        }
        /// <summary>
        /// Public, so assigning this field directly skips the observer notification that the
        /// HasLink setter performs.
        /// </summary>
        public bool haslink=false;
        private List<object> list = new List<object>();
        /// <summary>
        /// Clears the list before adding, so only the most recently attached observer is notified.
        /// </summary>
        public void attch(obServer o) {
            list.Clear(); 
            list.Add(o);
        }
        private List<DropDownList> listd = new List<DropDownList>();
        /// <summary>
        /// Also replaces rather than appends, keeping at most one list.
        /// </summary>
        public void addlist(DropDownList ddl)
        {
            listd.Clear();
            listd.Add(ddl);
        }
        public void change()
        {
            // Passes the ddl field set through DDL, not the list filled by addlist. Each element
            // is cast to obServer as it is read.
            foreach (obServer o in list)
            {
                o.GetLabelBase(ddl);
            } 
        }
        private bool linkbool;
        public bool LinkBool
        {
            set
            {
                linkbool = value;
            }
            get
            {
                return linkbool;
            }
        
        }
        private string linkboolcolumnid;
        public string LinkBoolColumnID
        {
            set
            {
                linkboolcolumnid = value;
            }
            get
            {
                return linkboolcolumnid;
            }
 
        }
        private string text;
        private string values;
        private DropDownList ddl;

         

        public string Text {
            set {
              
                this.text = value;
            }
            get {
                
                    return this.text;
                 
            }
        }

        public string Values
        {
            set
            {
                this.values = value;
            }
            get
            {
                return this.values;
            }
        }
        


        public DropDownList DDL {
            set { 
                this.ddl=value;
            }
            get {
                return this.ddl;
                
                
            }
        }

        public bool HasLink
        {
            get {
                return this.haslink;
            }
            set {
                // change runs before haslink is updated, so an observer that reads HasLink during
                // the call sees the previous value.
                this.change();
                
                this.haslink = value;
            }
        }
    }  
}
