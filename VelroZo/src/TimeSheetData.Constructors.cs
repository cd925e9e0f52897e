namespace VelroZo
{
	/// <summary>
	/// The constructors NorbeLor calls: the timesheet alert makes its TimeSheetData with a flag.
	/// </summary>
	public partial class TimeSheetData
	{
		public TimeSheetData()
		{
		}

		/// <summary>
		/// boolNew: a time sheet object for new entries, which starts as the parameterless one.
		/// </summary>
		public TimeSheetData(bool boolNew) : this()
		{
		}
	}
}
