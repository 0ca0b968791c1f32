// Stand-in for the maker's Commons.Common.CommUtil: date helpers.
using System;

namespace Commons.Common
{
    public static class CommUtil
    {
        /// <summary>The Monday of the week (Monday to Sunday) that holds the date.</summary>
        public static DateTime GetDateOfMonday(DateTime date)
        {
            int offset = ((int)date.DayOfWeek + 6) % 7;
            return date.Date.AddDays(-offset);
        }
    }
}
