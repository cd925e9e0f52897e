/*
 * Holds one holiday's description, date and country description as plain strings, all set by the
 * constructor and changeable later through the properties.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	public partial class DiaryData
	{

		//
		// Holds the details of a single holiday.
		//
		public class RecordHoliday
		{
			private string strHolidayDesc = "";
			private string strHolidayDate = "";
			private string strCountryDesc = "";


			public string 		HolidayDescription
			{
				get{ return strHolidayDesc; }
				set{ strHolidayDesc = value; }
			}

			public string 		HolidayDate
			{
				get{ return strHolidayDate; }
				set{ strHolidayDate = value; }
			}

			public string 		CountryDesc
			{
				get{ return strCountryDesc; }
				set{ strCountryDesc = value; }
			}

			/// <summary>
			/// Assigning through the setters or straight to the field gives the same result,
			/// because the setters only store the value.
			/// </summary>
			public RecordHoliday(string strHolidayDesc, string strHolidayDate, 
				string strCountryDesc)
			{
				HolidayDescription = strHolidayDesc;
				HolidayDate = strHolidayDate;
				this.strCountryDesc = strCountryDesc;
			}
		}
	}
}
