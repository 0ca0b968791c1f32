/*
 * Holds a named SQL fragment with one parameter and substitutes the parameter's value into it as
 * plain text. SetValue lets callers set any of the four properties by a case-insensitive key, and
 * SelectValue returns the SQL with each @name occurrence replaced.
 */
using System;

namespace VALRETIX.ReportLib.Common
{
    public class ReportSelect
    {
        private string name = "";
        private string parametername = "";
        private string parametervalue = "";
        private string sql = "";

        public ReportSelect()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ParameterName
        {
            get { return parametername; }
            set { parametername = value; }
        }

        public string ParameterValue
        {
            get { return parametervalue; }
            set { parametervalue = value; }
        }

        public string SQL
        {
            get { return sql; }
            set { sql = value; }
        }

        public string SelectValue()
        {
            if (parametervalue == "" & parametername == "" & parametername == "0" & sql == "")
            {
                return "";
            }
            else
            {
                // Plain text replacement of every "@" plus ParameterName: SQL "where id=@id" with
                // ParameterName "id" and ParameterValue "5" gives "where id=5", and an "@idx" in
                // the same SQL would become "5x".
                return sql.Replace("@" + parametername, parametervalue);
            }
        }

        public void SetValue(string name, string value)
        {
            // Keys are lower-cased first, so "SQL" and "sql" both match; unknown keys are ignored,
            // and a null name throws NullReferenceException.
            switch (name.ToLower())
            {
                case "name":
                    Name = value;
                    break;
                case "parametername":
                    ParameterName = value;
                    break;
                case "parametervalue":
                    ParameterValue = value;
                    break;
                case "sql":
                    SQL = value;
                    break;
            }
        }
    }
}
