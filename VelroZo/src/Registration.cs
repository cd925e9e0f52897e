namespace VelroZo
{
    /// <summary>
    /// The registered limits of this installation: how many active staff and clients may be
    /// kept, and whether it runs on demo data. A new object has no licence: no staff, no
    /// clients, not unlimited.
    /// </summary>
    public class Registration
    {
        //Data Variables
        private int intNoStaffs = 0;
        private int intNoClients = 0;
        private bool boolUnlimitedClient = false;
        private string strDemoData = "";

        //Property Procedures
        public int NoStaffs
        {
            get
            {
                return intNoStaffs;
            }
            set
            {
                intNoStaffs = value;
            }
        }

        public int NoClients
        {
            get
            {
                return intNoClients;
            }
            set
            {
                intNoClients = value;
            }
        }

        public bool UnlimitedClient
        {
            get
            {
                return boolUnlimitedClient;
            }
            set
            {
                boolUnlimitedClient = value;
            }
        }

        /// <summary>
        /// "Yes" when the installation runs on demo data.
        /// </summary>
        public string DemoData
        {
            get
            {
                return strDemoData;
            }
            set
            {
                strDemoData = value;
            }
        }
    }
}
