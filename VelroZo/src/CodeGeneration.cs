#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace VelroZo
{
	/// <summary>
	/// Builds the stem of an automatic code from the parts that the code settings choose: for
	/// staff the surname, forename, office, partner, department and manager; for clients the
	/// client name, office, partner, department and manager. Each part gives its first NoChars
	/// letters (upper case, spaces left out) and the parts are joined in Position order; a part
	/// with no characters set is left out. The caller adds the unique number.
	/// </summary>
	public class CodeGeneration
	{
		#region ( GENERATE )

		public string Generate()
		{
			SortedList<int, string> lstParts = new SortedList<int, string>();
			if (DefaultType == "Staff")
			{
				AddPart(lstParts, SurName, SurNameNoChars, SurNamePosition);
				AddPart(lstParts, ClientName, ForeNameNoChars, ForeNamePosition);
			}
			else
			{
				AddPart(lstParts, ClientName, ClientNoChars, ClientPosition);
			}
			AddPart(lstParts, OfficeName, OfficeNoChars, OfficePosition);
			AddPart(lstParts, PartnerName, PartnerNoChars, PartnerPosition);
			AddPart(lstParts, DepartmentName, DepartmentNoChars, DepartmentPosition);
			AddPart(lstParts, ManagerName, ManagerNoChars, ManagerPosition);
			return string.Concat(lstParts.Values);
		}

		private static void AddPart(SortedList<int, string> lstParts, string strValue, int intNoChars, int intPosition)
		{
			if (intNoChars <= 0) return;
			string strPart = (strValue ?? "").Replace(" ", "").ToUpper();
			if (strPart.Length > intNoChars) strPart = strPart.Substring(0, intNoChars);
			int intKey = intPosition * 10;
			while (lstParts.ContainsKey(intKey)) intKey++;
			lstParts.Add(intKey, strPart);
		}

		#endregion

		#region ( PROPERTIES )

		public string DefaultType { get; set; } = "Client";
		public string ClientName { get; set; } = "";
		public string SurName { get; set; } = "";
		public string OfficeName { get; set; } = "";
		public string PartnerName { get; set; } = "";
		public string DepartmentName { get; set; } = "";
		public string ManagerName { get; set; } = "";

		public int ClientNoChars { get; set; }
		public int ClientPosition { get; set; }
		public int SurNameNoChars { get; set; }
		public int SurNamePosition { get; set; }
		public int ForeNameNoChars { get; set; }
		public int ForeNamePosition { get; set; }
		public int OfficeNoChars { get; set; }
		public int OfficePosition { get; set; }
		public int PartnerNoChars { get; set; }
		public int PartnerPosition { get; set; }
		public int DepartmentNoChars { get; set; }
		public int DepartmentPosition { get; set; }
		public int ManagerNoChars { get; set; }
		public int ManagerPosition { get; set; }

		#endregion
	}
}
