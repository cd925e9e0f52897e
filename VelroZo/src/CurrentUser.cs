namespace VelroZo
{
    /// <summary>
    /// The staff member signed in to the program, read once at the start from the Staff table.
    /// </summary>
    public class CurrentUser
    {
        //Data Variables
        private int intStaffID;
        private string strStaffCode;
        private string strStaffType;
        private string strStaffName;

        public CurrentUser(int intStaffID, string strStaffCode, string strStaffType, string strStaffName)
        {
            this.strStaffName = strStaffName;
            this.intStaffID = intStaffID;
            this.strStaffCode = strStaffCode;
            this.strStaffType = strStaffType;
        }

        //Property Procedures
        public int StaffID
        {
            get
            {
                return intStaffID;
            }
        }

        public string StaffCode
        {
            get
            {
                return strStaffCode;
            }
        }

        public string StaffName
        {
            get
            {
                return strStaffName;
            }
        }

        /// <summary>
        /// "Partner", "Manager" or "Other", as stored in Staff.StaffType.
        /// </summary>
        public string StaffType
        {
            get
            {
                return strStaffType;
            }
        }
    }
}
