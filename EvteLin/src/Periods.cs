/*
 * Holds a period's start and end dates as text and converts a year-month-day string into a
 * DateTime.
 */
using System;

namespace EvteLin
{
    public class Periods
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        public Periods()
        {
            StartDate = "";
            EndDate = "";
        }

        public static DateTime ConvertToDate(string date)
        {
            string[] parts = date.Split(new char[] { '-' });
            // Parts are read as year, month, day, so "2019-04-06" gives 6 April 2019; fewer than
            // three parts throws.
            return new DateTime(Convert.ToInt16(parts[0]), Convert.ToInt16(parts[1]), Convert.ToInt16(parts[2]));
        }
    }
}
