using System;

namespace DalvoTro.Common
{
	/// <summary>
	/// Implementation of a Tick clock which allows TCF timeouts to be aligned to the clock
	/// </summary>
	internal class TickTime
	{
		/// <summary>
		/// A default-constructed TickTime is NULL, meaning no time has been set.
		/// </summary>
		public TickTime()
		{
		}

		public TickTime(int TickCount)
		{
			m_TickCount = TickCount;
			m_bNULLTime = false;
		}

		/// <summary>
		/// Environment.TickCount wraps from int.MaxValue to int.MinValue after roughly 24.9 days.
		/// </summary>
		public static TickTime GetCurrentTime()
		{
			return new TickTime(System.Environment.TickCount);
		}

		public static TickTime NULLTime
		{
			get { return new TickTime(); }
		}

		/// <summary>
		/// Changes this instance in place and returns it, so adding to a shared instance alters it
		/// for every holder. A NULL time does not change.
		/// </summary>
		public TickTime AddMilliseconds(int nMillieseconds)
		{
			if (!m_bNULLTime)
			{
				// The addition is unchecked, so it wraps past int.MaxValue in the same way as the
				// tick counter.
				m_TickCount += nMillieseconds;
			}
			return this;
		}

		public TickTime SubtractMilliseconds(int nMillieseconds)
		{
			if (!m_bNULLTime)
			{
				m_TickCount -= nMillieseconds;
			}
			return this;
		}

        //-----------------------------------------------------------------------------
        public static bool operator>(TickTime Time, TickTime TimeIn)
        {
            if (Time.m_bNULLTime)
            {
                return false;
            }
            if (TimeIn.m_bNULLTime)
            {
                return true;
            }

            // check for wrap around and return true if the second tick time is still 
            // smaller even after accounting for wrap around
            if (Time.m_TickCount < int.MinValue)
            {
                if (Time.m_TickCount > TimeIn.m_TickCount)
                {
                    return true;
                }
                else if ((Time.m_TickCount + int.MinValue) > TimeIn.m_TickCount)
                {
                    return false;   // they could have wrapped their time on purpose, unlikely!
                }
                else
                {
                    return true;
                }
            }
            
            
            // The difference wraps in the same way as the tick counter, so its sign gives the
            // order across wrap-around.
            if (unchecked(Time.m_TickCount - TimeIn.m_TickCount) > 0)
            {
                // the left time is later, allowing for wrap-around.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A NULL time counts as earlier than every time, including another NULL time.
        /// </summary>
        public static bool operator <(TickTime Time, TickTime TimeIn)
        {
            if (Time.m_bNULLTime)
            {
                return true;
            }
            if (TimeIn.m_bNULLTime)
            {
                return false;
            }

            // check for wrap around and return true if the second tick time is still 
            // smaller even after accounting for wrap around
            if (Time.m_TickCount < int.MinValue)
            {
                if (Time.m_TickCount >= TimeIn.m_TickCount)
                {
                    return false;
                }
                else if ((Time.m_TickCount + int.MinValue) > TimeIn.m_TickCount)
                {
                    return true;
                }
                else
                {
                    return false;   // they could have wrapped their time on purpose, unlikely!
                }
            }
                        
            if (unchecked(Time.m_TickCount - TimeIn.m_TickCount) >= 0)
            {
                // the left time is not earlier, allowing for wrap-around.
                return false;
            }
            else
            {
                return true;
            }
        }

		public bool IsNULL
		{
			get { return m_bNULLTime; }
		}

		int m_TickCount;
		bool m_bNULLTime = true;
	}
}
