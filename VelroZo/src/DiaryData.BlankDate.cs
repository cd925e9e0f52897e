using System;

namespace VelroZo
{
	public partial class DiaryData
	{
		/// <summary>
		/// True for the blank date 1 January of year 1 at midnight.
		/// </summary>
		private bool IsBlankDate(DateTime dt)
		{
			return dt == new DateTime(1, 1, 1);
		}
	}
}
