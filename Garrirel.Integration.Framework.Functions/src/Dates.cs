using System;

namespace Garrirel.Integration.Framework.Functions
{
    /// <summary>
    /// Date manipulation functions
    /// </summary>
	public class Dates
	{
        /// <summary>
        /// Return a DateTime object as an readable string
        /// </summary>
        /// <param name="date">Date and/or Time to format</param>
        /// <returns>string</returns>
		public static string HumanReadableDate(DateTime date)
		{
            // Any date in year 1 or year 9999 counts as a placeholder, not just the exact MinValue
            // or MaxValue, so a time-of-day on those days is blanked too.
            if (date.Year == 1 || date.Year == 9999 || date == DateTime.MinValue || date == DateTime.MaxValue)
            {
                return string.Empty;
            }
            // The long date format follows the current thread culture, so the same date reads
            // differently on differently configured machines.
            return date.ToLongDateString();
		}
	}
}
