/*
 * Enumerations that classify report parameters by type, date-time role and selection mode.
 */
using System;

namespace ReportLib
{
    public enum ParameterType{Both,Code,Name};
    public enum ParameterFlag{Common,StartDate,EndDate,StartTime,EndTime};
    public enum SelectionMode{Single,Multiple};
}
