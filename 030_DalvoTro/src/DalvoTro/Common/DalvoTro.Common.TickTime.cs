using System;

namespace DalvoTro.Common
{
	/// <summary>
	/// Wrapper class allowing API timer functions to easily be compared
	/// to each other.
	/// </summary>
	internal class TickTime
	{
		private int m_TickCount = 0;
		/// <summary>
		/// A default-constructed TickTime is NULL and stands for infinity: it is greater than any
		/// set time.
		/// </summary>
		private bool m_bNULLTime = true;
		
		// Public constructor
		public TickTime()
		{
		}
		public TickTime(int TickCount)
		{
			m_TickCount = TickCount;
			m_bNULLTime = false;
		}

		/// <summary>
		/// Obtains a TickTime structure containing the current system time.
		/// </summary>
		/// <returns>System Time</returns>
		public static TickTime GetCurrentTime()
		{
			return(new TickTime(System.Environment.TickCount));
		}

		/// <summary>
		/// Returns a NULL TickTime, representing "infinity."
		/// </summary>
		public static TickTime NULLTime
		{
			get
			{
				return(new TickTime());
			}
		}

		/// <summary>
		/// Adds the specified number of milliseconds to the specified time.
		/// Returns reference to this after the addition is performed.
		/// </summary>
		/// <param name="nMillieseconds">Number of milliseconds to add</param>
		/// <returns>TickTime with addition performed</returns>
		public TickTime AddMilliseconds(int nMillieseconds)
		{
			// Arithmetic on a NULL time is ignored, so infinity stays infinity; int overflow wraps
			// silently here.
			if (!m_bNULLTime)
				m_TickCount += nMillieseconds;

			return(this);
		}

		/// <summary>
		/// Subtract the specified number of milliseconds from the specified time.
		/// Returns reference to this after the addition is performed.
		/// </summary>
		/// <param name="nMillieseconds">Number of milliseconds to subtract</param>
		/// <returns>TickTime with subtraction performed</returns>
		public TickTime SubtractMilliseconds(int nMillieseconds)
		{
			if (!m_bNULLTime)
				m_TickCount -= nMillieseconds;

			return(this);
		}

		/// <summary>
		/// Check if Time is greater than TimeIn (is Time > TimeIn)
		/// </summary>
		public static bool operator>(TickTime Time, TickTime TimeIn)
		{
			if (Time.m_bNULLTime)
				return(!TimeIn.m_bNULLTime);
			if (TimeIn.m_bNULLTime)
				return(false);

			// Comparisons treat the tick counter as circular. A time is later if it lies less than
			// half the int range ahead. For example, 100 counts as later than int.MaxValue - 50
			// after the counter wraps.
			if (Time.m_TickCount < 0)	// Time.m_TickCount is negative
			{
				if (Time.m_TickCount > TimeIn.m_TickCount)
					return(true);
				// Adding int.MinValue wraps the value around by half the range, and gives the
				// lower bound of the window that counts as "before".
				if ((Time.m_TickCount + int.MinValue) > TimeIn.m_TickCount)
					return(false);
				return(true);
			}
			else		// Time.m_TickCount is 0 or positive
			{
				// Subtracting int.MinValue wraps the value around by half the range. TimeIn must
				// lie between that point and Time for Time to count as later.
				if ((Time.m_TickCount - int.MinValue) < TimeIn.m_TickCount)
				{
					if (Time.m_TickCount > TimeIn.m_TickCount)
						return(true);
					return(false);
				}
				return(false);
			}
		}

		/// <summary>
		/// Check if Time is less than TimeIn (is Time < TimeIn)
		/// </summary>
		public static bool operator<(TickTime Time, TickTime TimeIn)
		{

			// A NULL (infinite) time is never less than anything, and any set time is less
			// than it, mirroring how operator> handles it.
			if (Time.m_bNULLTime)
				return(false);
			if (TimeIn.m_bNULLTime)
				return(true);

			if (Time.m_TickCount < 0)	// Time.m_TickCount is negative
			{
				// Equal ticks are not less-than, but in the non-negative branch equal ticks return
				// true.
				if (Time.m_TickCount >= TimeIn.m_TickCount)
					return(false);
				if ((Time.m_TickCount + int.MinValue) > TimeIn.m_TickCount)
					return(true);
				return(false);
			}
			else		// Time.m_TickCount is 0 or positive
			{
				if ((Time.m_TickCount - int.MinValue) < TimeIn.m_TickCount)
				{
					if (Time.m_TickCount < TimeIn.m_TickCount)
						return(true);
					return(false);
				}
				return(true);
			}
		}

		public bool IsNULL
		{
			get
			{
				return m_bNULLTime;
			}
		}
	}
}
