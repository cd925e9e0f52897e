namespace VelroZo
{
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// The filing folders communications are kept in (table FolderInfo): a tree per entity type
    /// ("Client", "Supplier") through ParentFolderID, where a folder of department 0 belongs to
    /// every department and a folder of ClientID 0 to every client of that type.
    /// </summary>
    public class FolderInfo
    {
        //I/O Variables
        private string strConnStr = "";

        //Property Procedures
        public string ConnStr
        {
            get
            {
                return strConnStr;
            }
            set
            {
                strConnStr = value;
            }
        }

        /// <summary>
        /// The folders (FolderID, FolderDesc, ParentFolderID) of one client or supplier:
        /// intDeptID 0 gives every department's folders, otherwise that department's and the
        /// shared ones.
        /// </summary>
        public DataTable FetchClientFolderInfo(int intID, string strType, int intDeptID)
        {
            string strSQL = "SELECT FolderID, FolderDesc, ParentFolderID FROM FolderInfo WHERE FolderType = @FolderType "
                + "AND (ClientID = 0 OR ClientID IS NULL OR ClientID = @ID) "
                + "AND (@DeptID = 0 OR DeptID = 0 OR DeptID IS NULL OR DeptID = @DeptID) ORDER BY FolderDesc";
            DataTable dtblFolders = new DataTable();
            using (SqlConnection objConnection = new SqlConnection(strConnStr))
            {
                SqlDataAdapter objAdapter = new SqlDataAdapter(strSQL, objConnection);
                objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@FolderType", SqlDbType.NVarChar));
                objAdapter.SelectCommand.Parameters["@FolderType"].Value = strType;
                objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objAdapter.SelectCommand.Parameters["@ID"].Value = intID;
                objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@DeptID", SqlDbType.Int));
                objAdapter.SelectCommand.Parameters["@DeptID"].Value = intDeptID;
                objAdapter.Fill(dtblFolders);
            }
            return dtblFolders;
        }
    }
}
