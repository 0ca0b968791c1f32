/*
 * Collects report link definitions, each an ID and a linked column name, in insertion order;
 * ReportLink.SetValue fills a link from a name/value pair.
 */
using System;
using System.Collections.Generic;

namespace VALRETIX.ReportLib.Common
{
    public class ReportLinkage
    {
        public ReportLinkage()
        {
        }
        private List<ReportLink> AllLink = new List<ReportLink>();
        public void Addlink(ReportLink link)
        {
            this.AllLink.Add(link);
        }

        public List<ReportLink> Links()
        {
            // Returns the internal list itself, so changes a caller makes to it change this
            // collection.
            return AllLink;
    }
    }

    public class ReportLink
    {
        public ReportLink()
        {
      }
        private string linkcol;
        private string id;
        

        public string ID
        {
            set
            {
                this.id = value;
            }
            get {
                return this.id;
            }
        }

        public string Linkcol
        {
            set
            {
                this.linkcol = value;
            }
            get {
                return this.linkcol;
            }
    }

        public void SetValue(string name, string value)
        {
            // Names match regardless of case. Any name other than id or linkcol is ignored, and a
            // null name throws NullReferenceException.
            switch (name.ToLower())
            {
                case "id": this.ID = value;
                    break;
                case "linkcol": this.Linkcol = value;
                    break;
            }
        }
    }

    
}
