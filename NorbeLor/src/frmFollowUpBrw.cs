/*
 * Shows a staff member's communications that are due for follow-up in a two-level tree. It lets
 * the user open each one in its type-specific edit dialog, and it records snooze or dismiss
 * choices when the form closes. The connection-string constructor stores the staff id and a static
 * connection string. LoadFollowupCommunicationData then builds one group node for each
 * communication type with a positive due count from CountFollowupCommunication, and fills its
 * children through AddChildFollowupCommunicationNode. Double-click or Show Detail opens the dialog
 * through OpenDlg; a saved dialog rebuilds the tree, and focus then returns to the same item or to
 * a neighbour that GetNextFocusNode chose before the dialog opened. On closing, GetId re-queries
 * the due items and passes each one to ReminderData with the snooze text or the dismiss flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using VelroZo;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;

namespace NorbeLor
{
	public class frmFollowUpBrw:frm_Master
	{
        /// <summary>
        /// Replaced by a fresh connection on each call to LoadFollowupCommunicationData and
        /// OpenDlg, so it only ever refers to the latest one created.
        /// </summary>
        private System.Data.SqlClient.SqlConnection sqlConn;

        /// <summary>
        /// Static, so it is shared by every instance of the form and by the static GetString; the
        /// parameterised constructor overwrites it for all of them, and the parameterless
        /// constructor leaves whatever an earlier instance set.
        /// </summary>
        private static string strConnectionString;
        private Relate.Controls.RelateButton btn_ShowDetails;
        private Relate.Controls.RelateButton btn_Cancel;
        private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository4;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.Utils.ImageCollection img_setting;
        private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpCheckEdit;
		private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository2;
		private Relate.Controls.RelateCheckEdit chk_Alert;
		private Relate.Controls.RelateComboBox cmb_SnoozeDateTime;
		private System.Windows.Forms.Label lbl_Snooze;
		private System.Windows.Forms.Panel pnl_Bottom;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private System.Windows.Forms.Label lbl_Info;
		private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository3;
		/// <summary>
		/// Root nodes are "Group" rows and child nodes are "Details" rows. Values are appended in
		/// the column order ID, Description, Type, Date, CommTaskType set up in
		/// InitializeComponent, so every AppendNode array must keep that order.
		/// </summary>
		public Relate.Controls.RelateTreeList trl_PendingAlert;
		private DevExpress.XtraTreeList.Columns.TreeListColumn col_ID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn col_Description;
		private DevExpress.XtraTreeList.Columns.TreeListColumn col_Type;
		private DevExpress.XtraTreeList.Columns.TreeListColumn col_Date;
		private DevExpress.XtraTreeList.Columns.TreeListColumn col_CommTaskType;
		
		//To hold the passed in values
		int intId = 0;

		/// <summary>
		/// Filled and returned by GetId; the table FormClosing iterates is this same object.
		/// </summary>
		System.Data.DataTable dtblTemp =new System.Data.DataTable ();

        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Designer-only path: it loads no data, leaves intId at 0 and does not touch the static
		/// connection string.
		/// </summary>
		public frmFollowUpBrw()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

        public frmFollowUpBrw(string strConnString, int StaffId)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            intId = StaffId;
            // Must be assigned before the load below, because every query method in the form reads
            // this static field rather than a parameter.
            strConnectionString = strConnString;

            LoadFollowupCommunicationData(intId);

        }

        /// <summary>
        /// Rebuilds the whole tree for one staff member. For each communication type found, it
        /// counts the due items and adds a group only when the count is positive. For example, a
        /// count of 3 for Phone gives a root node "Phone - For Follow-up (3)" with three detail
        /// children. Failures outside the inner query block are shown in a message box.
        /// </summary>
        private void LoadFollowupCommunicationData(int StaffID)
        {
            try
            {
                trl_PendingAlert.BeginUpdate();

                // Deleting the node at visible index 0 until none remain empties the tree, so a
                // refresh after a saved dialog replaces the groups instead of adding a second copy
                // of them.
                if (trl_PendingAlert.Nodes.Count > 0)
                {
                    while (trl_PendingAlert.Nodes.Count > 0)
                    {
                        trl_PendingAlert.DeleteNode(trl_PendingAlert.GetNodeByVisibleIndex(0));
                    }
                }

                // A new connection object starts closed, so the state check below finds nothing to
                // close; Open is called inside the inner try.
                sqlConn = new SqlConnection(strConnectionString);
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                SqlDataReader dr = null;

                // Communications to follow up
                string strSQLSelect = "select distinct Commtype from Communication where Commtype in ('E-mail','Phone','Fax','SMS','Document','Memo','Scanned-Doc') ";

                SqlCommand sqlComm = new SqlCommand(strSQLSelect, sqlConn);
                try
                {
                    sqlConn.Open();
                    dr = sqlComm.ExecuteReader();

                    // The reader keeps sqlConn busy for the whole loop, which is why the count and
                    // child queries each open their own connection.
                    while (dr.Read())
                    {
                        int intCount = 0;
                        intCount = CountFollowupCommunication(dr["Commtype"].ToString(), StaffID);

                        // Types with no due items, and types whose count query failed and returned
                        // -1, get no group node.
                        if (intCount > 0)
                        {
                            // The group row carries ID 0, Type "Group" and an empty date;
                            // AppendNode returns the new node, which becomes the parent for that
                            // type's detail rows.
                            AddChildFollowupCommunicationNode(dr["Commtype"].ToString(), StaffID, trl_PendingAlert.AppendNode(
                                            new object[] { 0, dr["Commtype"].ToString() + " - For Follow-up (" + intCount.ToString() + ")", "Group", "" }, -1));
                        }
                    }
                }
                catch { }
                dr.Close();

                //Close Sql Connection
                sqlConn.Close();
                sqlComm.Dispose();
                // Pairs with BeginUpdate above so the tree redraws once after all groups and
                // children are in place.
                trl_PendingAlert.EndUpdate();
                Cursor.Current = Cursors.Default;
            }

            catch (System.Exception exc)
            { MessageBox.Show(exc.ToString()); }

        }

        /// <summary>
        /// Adds one "Details" child under NodeParent for each communication of type StrGroup
        /// assigned to intID that is due. An item is due when its reminder was shown and it is not
        /// completed, and either its follow-up date has passed with no snooze, or it is snoozed and
        /// the snooze time has passed. Rows go into a DataTable first and then into the tree in
        /// query order.
        /// </summary>
        private void AddChildFollowupCommunicationNode(string StrGroup, int intID, DevExpress.XtraTreeList.Nodes.TreeListNode NodeParent)
        {
            System.Data.SqlClient.SqlConnection conn = new SqlConnection(strConnectionString);
            System.Data.SqlClient.SqlDataReader dr = null;

            // The same due filter appears in CountFollowupCommunication and GetId; changing it
            // here alone would make group counts disagree with the children listed, or with the
            // items snoozed on close.
            string strSQLSelect = "SELECT ID,StartDate,FromAddress,Subject,FollowupDate,Commtype as CommTaskType FROM Communication C where Commtype = @Commtype and  AssignToID=@AssignToID and ReminderShown='Yes' and (Completed='No'or Completed is null)  and ((FollowupDate<=getdate() and FollowupDate Is not null ";
            strSQLSelect += "and (snoozestatus='No' or snoozestatus is  null)) or (SnoozeStatus='Yes' and snoozedatetime <=getdate() and snoozedatetime Is not null))";
            
            System.Data.SqlClient.SqlCommand sqlComm = new SqlCommand(strSQLSelect, conn);
            sqlComm.Parameters.Add(new SqlParameter("@Commtype", System.Data.SqlDbType.VarChar));
            sqlComm.Parameters["@Commtype"].Value = StrGroup;
            
            sqlComm.Parameters.Add(new SqlParameter("@AssignToID", System.Data.SqlDbType.Int));
            sqlComm.Parameters["@AssignToID"].Value = intID;
            try
            {
                conn.Open();
                dr = sqlComm.ExecuteReader();

                System.Data.DataTable dt = new System.Data.DataTable();

                dt.Columns.Add(new System.Data.DataColumn("ID", System.Type.GetType("System.Int32")));
                dt.Columns.Add(new System.Data.DataColumn("Description", System.Type.GetType("System.String")));
                dt.Columns.Add(new System.Data.DataColumn("Type", System.Type.GetType("System.String")));
                dt.Columns.Add(new System.Data.DataColumn("STARTDATETIME", System.Type.GetType("System.DateTime")));
                dt.Columns.Add(new System.Data.DataColumn("CommType", System.Type.GetType("System.String")));



                System.Data.DataRow dr2;

                while (dr.Read())
                {
                    
                    dr2 = dt.NewRow();
                    dr2["ID"] = System.Convert.ToInt32(dr["ID"]);

                    // A missing StartDate falls back to the year-1 minimum date, and that value is
                    // then printed at the front of the description.
                    System.DateTime startDate = new DateTime(1, 1, 1);
                    if (dr["StartDate"].ToString().Length > 0)
                        startDate = System.Convert.ToDateTime(dr["StartDate"]);

                    if (dr["Subject"].ToString() == null)
                    {
                        dr2["Description"] = startDate + " From : " + dr["FromAddress"].ToString().Trim();
                    }
                    else
                    {
                        // The description reads "<start date> From : <FromAddress> - Subject :
                        // <Subject>", and the subject part is dropped when Subject trims to an
                        // empty string.
                        if (dr["Subject"].ToString().Trim() != "")
                            dr2["Description"] = startDate + " From : " + dr["FromAddress"].ToString().Trim() + " - Subject : " + dr["Subject"].ToString().Trim();
                        else
                        {
                            dr2["Description"] = startDate + " From : " + dr["FromAddress"].ToString().Trim();
                        }
                    }

                    dr2["Type"] = "Details";
                    dr2["CommType"] = dr["CommTaskType"].ToString().Trim();

                    // FollowupDate, not StartDate, goes into STARTDATETIME, which the visible Date
                    // column shows as dd/MM/yyyy HH:mm; a missing follow-up date stays DBNull and
                    // shows blank.
                    if(dr["FollowupDate"].ToString().Length > 0)
                    {
                        dr2["STARTDATETIME"] = System.Convert.ToDateTime(dr["FollowupDate"]);
                    }
                    else
                    {
                        dr2["STARTDATETIME"] = System.DBNull.Value;
                    }

                    dt.Rows.Add(dr2);
                }

                foreach (System.Data.DataRow drd in dt.Rows)
                {

                    // Each array becomes one child row under NodeParent, in the same column order
                    // as the group row built in LoadFollowupCommunicationData.
                    trl_PendingAlert.AppendNode(new object[] { 
							 System.Convert.ToInt32(drd["ID"])
							 , drd["Description"].ToString()
							 , drd["Type"].ToString()
							 , drd["STARTDATETIME"]
							 , drd["CommType"].ToString()},NodeParent);

                }

            }

            catch
            {
                // On any failure, the children already appended stay in the tree and only the
                // cursor is reset.
                Cursor.Current = Cursors.Default;
            }


            //Close Sql Connection
            dr.Close();
            conn.Close();
            sqlComm.Dispose();
            conn.Dispose();
        }
        /// <summary>
        /// Returns the number of due items of one type for intID, using the same filter as
        /// AddChildFollowupCommunicationNode. It returns 0 when no row is read and -1 when any step
        /// throws; the caller treats both as "no group".
        /// </summary>
        private int CountFollowupCommunication(string CommType, int intID)
        {
            int intCount = 0;

            SqlConnection conn = new SqlConnection(strConnectionString);
            SqlDataReader dr = null;
            String strSQLSelect;

            strSQLSelect = "SELECT Count(C.ID) AS CCNT FROM Communication C ";
            strSQLSelect += "where Commtype = @Commtype and AssignToID=@AssignToID and (Completed='No'or Completed is null) and ReminderShown='Yes'  and ((FollowupDate<=getdate() and FollowupDate Is not null ";
            strSQLSelect += "and (snoozestatus='No' or snoozestatus is  null))  or (SnoozeStatus='Yes' and snoozedatetime <=getdate() and snoozedatetime Is not null))";

            SqlCommand sqlComm = new SqlCommand(strSQLSelect, conn);
            sqlComm.Parameters.Add(new SqlParameter("@Commtype", System.Data.SqlDbType.VarChar));
            sqlComm.Parameters["@Commtype"].Value = CommType;

            sqlComm.Parameters.Add(new SqlParameter("@Direction", System.Data.SqlDbType.VarChar));
            sqlComm.Parameters["@Direction"].Value = "In";

            sqlComm.Parameters.Add(new SqlParameter("@ReadFlag", System.Data.SqlDbType.VarChar));
            sqlComm.Parameters["@ReadFlag"].Value = 'N';

            sqlComm.Parameters.Add(new SqlParameter("@AssignToID", System.Data.SqlDbType.Int));
            sqlComm.Parameters["@AssignToID"].Value = intID;


            try
            {
                conn.Open();
                dr = sqlComm.ExecuteReader();
                if (dr.Read())
                {
                    // A COUNT query yields exactly one row, so a successful read always sets
                    // intCount.
                    intCount = System.Convert.ToInt32(dr["CCNT"]);
                }

                dr.Close();
                conn.Close();
                sqlComm.Dispose();

                Cursor.Current = Cursors.Default;
                return intCount;
            }

            catch
            { return -1; }

        }

        /// <summary>
        /// Loads every due item for intID across all types into the dtblTemp field and returns it.
        /// Errors are shown in a message box, and the table is returned in whatever state Fill left
        /// it.
        /// </summary>
        private System.Data.DataTable GetId(int intID)
        {

            dtblTemp.Columns.Add("Id", System.Type.GetType("System.Int32"));

            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(strConnectionString))
            {
                try
                {

                    string strSelect = "";

                    strSelect = "SELECT ID,StartDate,FromAddress,Subject,FollowupDate,Commtype as CommTaskType FROM Communication C where  AssignToID=@AssignToID and (Completed='No'or Completed is null) and ReminderShown='Yes' and ((FollowupDate<=getdate() and FollowupDate Is not null ";
                    strSelect += "and (snoozestatus='No' or snoozestatus is  null)) or (SnoozeStatus='Yes' and snoozedatetime <=getdate() and snoozedatetime Is not null))";

                    System.Data.SqlClient.SqlDataAdapter dadapter = new SqlDataAdapter();

                    System.Data.SqlClient.SqlCommand sqlComm = new SqlCommand(strSelect, conn);

                    sqlComm.Parameters.Add(new SqlParameter("@AssignToID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@AssignToID"].Value = intID;

                    dadapter.SelectCommand = sqlComm;

                    // Clearing the earlier rows before Fill means the returned table holds only
                    // the current due items.
                    dtblTemp.Rows.Clear();
                    dadapter.Fill(dtblTemp);

                    sqlComm.Dispose();



                }
                catch (System.Exception sqlEx)
                {
                    MessageBox.Show(sqlEx.ToString());

                }
            }

            return dtblTemp;

        }

        private void frmFollowUpBrw_Load(object sender, System.EventArgs e)
		{
		}


		/// <summary>
		/// Reads one field of one row through StandardLookup on a new connection. It returns "" for
		/// intID 0 without any query, the trimmed text on success, and null if the lookup throws.
		/// It relies on the static connection string, so a constructor must have set it first.
		/// </summary>
		public static string GetString(string strTable, string strField, int intID)
		{
			if (intID == 0) return "";
			else
			{
				string strRet;
				System.Data.SqlClient.SqlConnection conn = null;
				try 
				{
					VelroZo.StandardLookup  clsGet = new VelroZo.StandardLookup();
					conn = new System.Data.SqlClient.SqlConnection(strConnectionString);
                    clsGet.Connection = conn;
					clsGet.TableName = strTable;
					clsGet.ID = intID;
					clsGet.FieldName = strField;
					strRet = clsGet.GetString(); 
					conn.Dispose();
					return strRet.Trim();
				}
				catch
				{
					conn.Dispose();
					return null;
				}
			}
		}

        /// <summary>
        /// Acts only on a focused "Details" row. id and nextid are captured before OpenDlg because
        /// a saved dialog rebuilds the tree, and the old node objects are no longer part of it
        /// afterwards.
        /// </summary>
        private void trl_PendingAlert_DoubleClick(object sender, System.EventArgs e)
        {
            int id = 0;
            int nextid = 0;
            int i = 0, j = 0;
            string strCommType="";
            DevExpress.XtraTreeList.Nodes.TreeListNode tempNode = null;

            Boolean whileFlag = false;

            if (trl_PendingAlert.Nodes.Count > 0)
            {
                string type = trl_PendingAlert.FocusedNode.GetValue(col_Type).ToString();

                if (type == "Details")
                {
                                        
                    // nextid is worked out now, while the tree still holds the item, so a
                    // neighbour can be focused if the item drops out after saving.
                    id = System.Convert.ToInt32(trl_PendingAlert.FocusedNode.GetValue(col_ID));
                    nextid = GetNextFocusNode(id);
                    strCommType = trl_PendingAlert.FocusedNode.GetValue(col_CommTaskType).ToString();
                    tempNode = trl_PendingAlert.FocusedNode;

                    OpenDlg(strCommType);

                    for (i = 0; i < trl_PendingAlert.Nodes.Count; i++)
                    {
                        if (!whileFlag)
                        {
                            for (j = 0; j < trl_PendingAlert.Nodes[i].Nodes.Count; j++)
                            {
                                // The item is still present if it remains due after the dialog,
                                // for example when nothing was saved; its group is expanded and it
                                // regains focus.
                                if (id == System.Convert.ToInt32(trl_PendingAlert.Nodes[i].Nodes[j].GetValue(col_ID)))
                                {
                                    trl_PendingAlert.Nodes[i].Expanded = true;
                                    trl_PendingAlert.FocusedNode = trl_PendingAlert.Nodes[i].Nodes[j];
                                    whileFlag = true;
                                    break;

                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    // If the item left the list, focus moves to the neighbour chosen earlier. With
                    // no neighbour (nextid 0), only the first group is expanded.
                    if (!whileFlag)
                    {
                        if (nextid > 0)
                        {
                            if (trl_PendingAlert.Nodes.Count > 0)
                            {
                                for (i = 0; i < trl_PendingAlert.Nodes.Count; i++)
                                {
                                    if (!whileFlag)
                                    {
                                        for (j = 0; j < trl_PendingAlert.Nodes[i].Nodes.Count; j++)
                                        {
                                            if (nextid == System.Convert.ToInt32(trl_PendingAlert.Nodes[i].Nodes[j].GetValue(col_ID)))
                                            {
                                                trl_PendingAlert.Nodes[i].Expanded = true;
                                                trl_PendingAlert.FocusedNode = trl_PendingAlert.Nodes[i].Nodes[j];
                                                whileFlag = true;
                                                break;

                                            }
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }

                        }
                        else
                        {
                            if (trl_PendingAlert.Nodes.Count > 0)
                                trl_PendingAlert.Nodes[0].Expanded = true;

                        }

                    }

                }

            }
        }

        /// <summary>
        /// Finds the ID to focus if item id disappears: the child just below it in its group, or
        /// the one just above when it is the last child. For example, with children 10, 20, 30: id
        /// 20 gives 30, id 30 gives 20, id 10 gives 20, and a lone child gives 0.
        /// </summary>
        private int GetNextFocusNode(int id)
        {
            int gtid = 0;
            int nextid = 0;
            int i = 0;
            bool whileFlag = false;

            for (i = 0; i < trl_PendingAlert.Nodes.Count; i++)
            {
                if (whileFlag)
                {
                    break;
                }
                nextid = 0;
                // Walking the children from last to first means that, when row j is checked,
                // nextid already holds the ID of the row just below it.
                for (int j = trl_PendingAlert.Nodes[i].Nodes.Count - 1; j >= 0; j--)
                {
                    gtid = System.Convert.ToInt32(trl_PendingAlert.Nodes[i].Nodes[j].GetValue(col_ID));
                    if (id == gtid)
                    {
                        // nextid is still 0 only when the match is the last child, so the row
                        // above (j - 1) is used instead, provided the group has more than one
                        // child.
                        if (nextid <= 0)
                        {
                            if (trl_PendingAlert.Nodes[i].Nodes.Count > 1)
                            {
                                nextid = System.Convert.ToInt32(trl_PendingAlert.Nodes[i].Nodes[j - 1].GetValue(col_ID));
                            }
                            else
                                nextid = 0;
                        }
                        whileFlag = true;
                        break;
                    }
                    nextid = System.Convert.ToInt32(trl_PendingAlert.Nodes[i].Nodes[j].GetValue(col_ID));
                }
            }
            // If id matches no child, the value left over is the first child's ID in the last
            // group, or 0 if that group is empty.
            return nextid;

        }

        /// <summary>
        /// Opens the edit dialog matching strCommType for the focused node's communication, in
        /// "Edit" mode, with entity "Staff" and intId. Type matching is exact and case-sensitive,
        /// and a type not listed opens nothing. Each dialog that reports boolSaveClick causes a
        /// full tree reload, and exceptions inside each branch are swallowed.
        /// </summary>
        private void OpenDlg( string strCommType)
        {
            int id = System.Convert.ToInt32(trl_PendingAlert.FocusedNode.GetValue(col_ID));

            // This Communication object receives the fresh connection and is passed to every
            // dialog except the Scanned-Doc one.
            Communication dlgCommunication = new Communication();
            sqlConn = new SqlConnection(strConnectionString);

            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }


            dlgCommunication.Connection = sqlConn;

            if (strCommType == "E-Mail" || strCommType == "Fax" || strCommType == "Document" ||
                strCommType == "Phone" || strCommType == "SMS" || strCommType == "Scanned-Doc" || strCommType == "Memo" || strCommType == "Memos")
            {
                string strEntityType1 = "Staff";
                int intEntityId1 = intId;
                // The Direction field is looked up once, before any dialog opens, and is passed
                // only to the E-Mail, Fax, Phone and Document dialogs.
                string strDir1 = GetString("Communication", "Direction", id);

                if (strCommType == "E-Mail")
                {
                    try
                    {
                        frmCommunicationDlg dlg = new frmCommunicationDlg(intId, "Edit", strEntityType1, intEntityId1, id, dlgCommunication, 0, strDir1);

                        dlg.ShowDialog(this);
                        if (dlg.boolSaveClick)
                        {
                            // Refresh data
                            LoadFollowupCommunicationData(intId);
                        }
                        // A form shown with ShowDialog is not disposed when it closes, so each
                        // branch disposes it explicitly after reading boolSaveClick.
                        dlg.Dispose();

                    }
                    catch { }
                }
                

                if (strCommType == "Fax")
                {
                    try
                    {
                        frm_CommunicationFaxDlg dlg = new frm_CommunicationFaxDlg(intId, "Edit", strEntityType1, intEntityId1, id, dlgCommunication, strDir1);

                        dlg.ShowDialog(this);
                        if (dlg.boolSaveClick)
                        {
                            // Refresh data
                            LoadFollowupCommunicationData(intId);
                        }
                        dlg.Dispose();

                    }
                    catch { }
                }
                

                if (strCommType == "Phone")
                {
                    try
                    {
                        frmCommunicationPhoneDlg dlg = new frmCommunicationPhoneDlg(intId, "Edit", strEntityType1, intEntityId1, id, dlgCommunication, strDir1);

                        dlg.ShowDialog(this);
                        if (dlg.boolSaveClick)
                        {
                            // Refresh data
                            LoadFollowupCommunicationData(intId);
                        }
                        dlg.Dispose();
                    }
                    catch (System.Exception) { }

                }
                

                if (strCommType == "SMS")
                {
                    try
                    {
                        // The SMS dialog takes the communication id before the entity id, the
                        // reverse of the other dialogs, and it gets no direction.
                        frm_SMSDlg dlg = new frm_SMSDlg(intId, "Edit", strEntityType1, id, intEntityId1, dlgCommunication);

                        dlg.ShowDialog(this);
                        if (dlg.boolSaveClick)
                        {
                            // Refresh data
                            LoadFollowupCommunicationData(intId);
                        }
                        dlg.Dispose();

                    }
                    catch { }
                }
                

                if (strCommType == "Memo" || strCommType == "Memos")
                {
                    try
                    {
                        frm_CommunicationNoteDlg dlg = new frm_CommunicationNoteDlg(intId, "Edit", strEntityType1, intEntityId1, id, dlgCommunication);
                        dlg.ShowDialog(this);
                        if (dlg.boolSaveClick)
                        {
                            // Refresh data
                            LoadFollowupCommunicationData(intId);
                        }

                        dlg.Dispose();
                    }
                    catch { }

                }
                
                if (strCommType == "Document")
                {
                    try
                    {
                        frm_CommunicationDocDlg dlg = new frm_CommunicationDocDlg(intId, "Edit", strEntityType1, intEntityId1, id, dlgCommunication, strDir1);

                        dlg.ShowDialog(this);
                        if (dlg.boolSaveClick)
                        {
                            // Refresh data
                            LoadFollowupCommunicationData(intId);
                        }
                        dlg.Dispose();

                    }
                    catch { }
                }
                
                if (strCommType == "Scanned-Doc")
                {
                    try
                    {
                        // The scanned-document dialog receives the staff id twice, once as a
                        // number and once as text, together with the communication id; it gets no
                        // Communication object.
                        frm_Index dlg = new frm_Index(intId, System.Convert.ToString(intId), "Edit", id);
                        dlg.ShowDialog(this);
                        if (dlg.boolSaveClick)
                        {
                            // Refresh data
                            LoadFollowupCommunicationData(intId);
                        }
                        dlg.Dispose();
                    }
                    catch { }

                }
            }

        }

        private void trl_PendingAlert_CustomDrawNodeCell(object sender, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e)
        {
            if (e.Node.GetDisplayText(col_Type) == "Group")
            {
                if (e.Node == trl_PendingAlert.FocusedNode)
                {
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Show Detail is enabled only for detail rows, because its click handler acts only on
        /// "Details" nodes.
        /// </summary>
        private void trl_PendingAlert_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            string strCommType = "";
            string type = "";
            if (trl_PendingAlert.Nodes.Count > 0)
            {
                type = e.Node.GetValue(col_Type).ToString();
               
                if (type == "Group")
                {
                    strCommType = e.Node.GetValue(col_Description).ToString();
                    // Group descriptions always contain "(" because LoadFollowupCommunicationData
                    // appends the count in parentheses: "Phone - For Follow-up (3)" cut before "("
                    // and trimmed gives "Phone - For Follow-up".
                    int intIndexPosition = strCommType.IndexOf("(");
                    strCommType = strCommType.Substring(0, intIndexPosition).Trim();
                    btn_ShowDetails.Enabled =false ;

                }
                else
                {
                    btn_ShowDetails.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Same flow as the double-click handler: it opens the focused detail row's dialog and then
        /// restores focus to that item, or to the neighbour taken from GetNextFocusNode.
        /// </summary>
        private void btn_ShowDetails_Click(object sender, System.EventArgs e)
        {
            int id = 0;
            int nextid = 0;
            int i = 0, j = 0;
            string strCommType="";
            DevExpress.XtraTreeList.Nodes.TreeListNode tempNode = null;

            Boolean whileFlag = false;

            if (trl_PendingAlert.Nodes.Count > 0)
            {
                string type = trl_PendingAlert.FocusedNode.GetValue(col_Type).ToString();

                if (type == "Details")
                {
                                        
                    id = System.Convert.ToInt32(trl_PendingAlert.FocusedNode.GetValue(col_ID));
                    nextid = GetNextFocusNode(id);
                    strCommType = trl_PendingAlert.FocusedNode.GetValue(col_CommTaskType).ToString();
                    tempNode = trl_PendingAlert.FocusedNode;

                    OpenDlg(strCommType);

                    for (i = 0; i < trl_PendingAlert.Nodes.Count; i++)
                    {
                        if (!whileFlag)
                        {
                            for (j = 0; j < trl_PendingAlert.Nodes[i].Nodes.Count; j++)
                            {
                                if (id == System.Convert.ToInt32(trl_PendingAlert.Nodes[i].Nodes[j].GetValue(col_ID)))
                                {
                                    trl_PendingAlert.Nodes[i].Expanded = true;
                                    trl_PendingAlert.FocusedNode = trl_PendingAlert.Nodes[i].Nodes[j];
                                    whileFlag = true;
                                    break;

                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (!whileFlag)
                    {
                        if (nextid > 0)
                        {
                            if (trl_PendingAlert.Nodes.Count > 0)
                            {
                                for (i = 0; i < trl_PendingAlert.Nodes.Count; i++)
                                {
                                    if (!whileFlag)
                                    {
                                        for (j = 0; j < trl_PendingAlert.Nodes[i].Nodes.Count; j++)
                                        {
                                            if (nextid == System.Convert.ToInt32(trl_PendingAlert.Nodes[i].Nodes[j].GetValue(col_ID)))
                                            {
                                                trl_PendingAlert.Nodes[i].Expanded = true;
                                                trl_PendingAlert.FocusedNode = trl_PendingAlert.Nodes[i].Nodes[j];
                                                whileFlag = true;
                                                break;

                                            }
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }

                        }
                        else
                        {
                            if (trl_PendingAlert.Nodes.Count > 0)
                                trl_PendingAlert.Nodes[0].Expanded = true;

                        }

                    }

                }

            }
        }

        /// <summary>
        /// Checking "Do not Remind again" hides the snooze label and combo, and unchecking shows
        /// them again. Hiding does not clear the combo text, so FormClosing still sees any snooze
        /// interval chosen earlier.
        /// </summary>
        private void chk_Alert_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chk_Alert.Checked)
            {
                lbl_Snooze.Visible = false;
                cmb_SnoozeDateTime.Visible = false;
            }
            else
            {
                lbl_Snooze.Visible = true ;
                cmb_SnoozeDateTime.Visible = true ;
            }
        }

        /// <summary>
        /// Runs on every close. It re-queries the due items through GetId instead of reading the
        /// tree, so items that became due while the form was open are included. The snooze pass
        /// sends false and the dismiss pass sends true; when both a snooze interval and the
        /// checkbox are set, every item receives both calls, in that order.
        /// </summary>
        private void frmFollowUpBrw_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            string strText = cmb_SnoozeDateTime.Text.Trim();
            System.Data.SqlClient.SqlConnection conn = new SqlConnection(strConnectionString);

            VelroZo.ReminderData objReminderData = new VelroZo.ReminderData();
            objReminderData.Connection = conn;

            System.Data.DataTable dtblTemp = new System.Data.DataTable();
            dtblTemp = GetId(intId);

            

            // The combo text, such as "30 minutes", is passed as it appears; an empty text skips
            // the snooze pass entirely.
            if (strText != "")
            {
                foreach (System.Data.DataRow drow in dtblTemp.Rows)
                {
                    System.Data.DataRow dr = drow;
                    int entryid = System.Convert.ToInt32(dr["ID"]);
                    objReminderData.UpdateSnoozeDateTimeStatusForFollowUp(entryid, intId, cmb_SnoozeDateTime.Text.Trim(), false);
                }
            }

            if (chk_Alert.Checked)
            {
                foreach (System.Data.DataRow drow in dtblTemp.Rows)
                {
                    System.Data.DataRow dr = drow;
                    int entryid = System.Convert.ToInt32(dr["ID"]);
                    objReminderData.UpdateSnoozeDateTimeStatusForFollowUp(entryid, intId, cmb_SnoozeDateTime.Text.Trim(), true);
                }
            }

        }

         /// <summary>
         /// Disposes the designer container, and with it the repositories and image collection
         /// registered there, before the base form is disposed.
         /// </summary>
         protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the layout: a bottom panel with Show Detail, a Close button returning
        /// DialogResult.Cancel, the dismiss checkbox and the snooze intervals, above a read-only
        /// tree that fills the form. Of the five tree columns, only Description and Date are
        /// visible. The form is fixed-size and TopMost, and its FormClosing and tree events are
        /// wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFollowUpBrw));
            this.btn_ShowDetails = new Relate.Controls.RelateButton();
            this.btn_Cancel = new Relate.Controls.RelateButton();
            this.persistentRepository4 = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.img_setting = new DevExpress.Utils.ImageCollection(this.components);
            this.persistentRepository1 = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.rpCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.persistentRepository2 = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.pnl_Bottom = new System.Windows.Forms.Panel();
            this.chk_Alert = new Relate.Controls.RelateCheckEdit();
            this.cmb_SnoozeDateTime = new Relate.Controls.RelateComboBox();
            this.lbl_Snooze = new System.Windows.Forms.Label();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.lbl_Info = new System.Windows.Forms.Label();
            this.persistentRepository3 = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.trl_PendingAlert = new Relate.Controls.RelateTreeList();
            this.col_ID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.col_Description = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.col_Type = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.col_Date = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.col_CommTaskType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.img_setting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpCheckEdit)).BeginInit();
            this.pnl_Bottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chk_Alert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_SnoozeDateTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trl_PendingAlert)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_ShowDetails
            // 
            this.btn_ShowDetails.Location = new System.Drawing.Point(16, 6);
            this.btn_ShowDetails.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.btn_ShowDetails.Name = "btn_ShowDetails";
            this.btn_ShowDetails.Size = new System.Drawing.Size(75, 25);
            this.btn_ShowDetails.TabIndex = 2;
            this.btn_ShowDetails.Text = "&Show Detail";
            this.btn_ShowDetails.Click += new System.EventHandler(this.btn_ShowDetails_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(671, 6);
            this.btn_Cancel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 25);
            this.btn_Cancel.TabIndex = 1;
            this.btn_Cancel.Text = "&Close";
            // 
            // persistentRepository4
            // 
            this.persistentRepository4.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit2});
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AllowFocused = false;
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // img_setting
            // 
            this.img_setting.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("img_setting.ImageStream")));
            // 
            // persistentRepository1
            // 
            this.persistentRepository1.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rpCheckEdit});
            // 
            // rpCheckEdit
            // 
            this.rpCheckEdit.AllowFocused = false;
            this.rpCheckEdit.AutoHeight = false;
            this.rpCheckEdit.Name = "rpCheckEdit";
            // 
            // pnl_Bottom
            // 
            this.pnl_Bottom.Controls.Add(this.chk_Alert);
            this.pnl_Bottom.Controls.Add(this.cmb_SnoozeDateTime);
            this.pnl_Bottom.Controls.Add(this.lbl_Snooze);
            this.pnl_Bottom.Controls.Add(this.btn_ShowDetails);
            this.pnl_Bottom.Controls.Add(this.btn_Cancel);
            this.pnl_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnl_Bottom.Location = new System.Drawing.Point(0, 352);
            this.pnl_Bottom.Name = "pnl_Bottom";
            this.pnl_Bottom.Size = new System.Drawing.Size(758, 40);
            this.pnl_Bottom.TabIndex = 36;
            // 
            // chk_Alert
            // 
            this.chk_Alert.Location = new System.Drawing.Point(149, 10);
            this.chk_Alert.Name = "chk_Alert";
            this.chk_Alert.Properties.AllowFocused = false;
            this.chk_Alert.Properties.Caption = "Do not Remind again";
            this.chk_Alert.Size = new System.Drawing.Size(134, 19);
            this.chk_Alert.TabIndex = 28;
            this.chk_Alert.CheckedChanged += new System.EventHandler(this.chk_Alert_CheckedChanged);
            // 
            // cmb_SnoozeDateTime
            // 
            this.cmb_SnoozeDateTime.EnterMoveNextControl = true;
            this.cmb_SnoozeDateTime.ItemHeight = 7;
            this.cmb_SnoozeDateTime.Location = new System.Drawing.Point(427, 10);
            this.cmb_SnoozeDateTime.MaxLength = 0;
            this.cmb_SnoozeDateTime.MustBeValid = true;
            this.cmb_SnoozeDateTime.Name = "cmb_SnoozeDateTime";
            this.cmb_SnoozeDateTime.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_SnoozeDateTime.Properties.Appearance.Options.UseFont = true;
            this.cmb_SnoozeDateTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_SnoozeDateTime.Properties.Items.AddRange(new object[] {
            "5 minutes",
            "10 minutes",
            "15 minutes",
            "30 minutes",
            "1 hour",
            "2 hours",
            "4 hours",
            "8 hours",
            "1 day",
            "2 days",
            "3 days",
            "4 days",
            "1 week"});
            this.cmb_SnoozeDateTime.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_SnoozeDateTime.ReadOnly = false;
            this.cmb_SnoozeDateTime.Size = new System.Drawing.Size(208, 20);
            this.cmb_SnoozeDateTime.Sorted = false;
            this.cmb_SnoozeDateTime.TabIndex = 27;
            // 
            // lbl_Snooze
            // 
            this.lbl_Snooze.AutoSize = true;
            this.lbl_Snooze.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lbl_Snooze.Location = new System.Drawing.Point(321, 12);
            this.lbl_Snooze.Name = "lbl_Snooze";
            this.lbl_Snooze.Size = new System.Drawing.Size(99, 13);
            this.lbl_Snooze.TabIndex = 26;
            this.lbl_Snooze.Text = "Remind me again in";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AllowFocused = false;
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // lbl_Info
            // 
            this.lbl_Info.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Info.Location = new System.Drawing.Point(-2, -28);
            this.lbl_Info.Name = "lbl_Info";
            this.lbl_Info.Size = new System.Drawing.Size(680, 32);
            this.lbl_Info.TabIndex = 35;
            // 
            // persistentRepository3
            // 
            this.persistentRepository3.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            // 
            // trl_PendingAlert
            // 
            this.trl_PendingAlert.Appearance.Empty.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.Empty.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.EvenRow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.EvenRow.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.FocusedCell.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.FocusedCell.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.trl_PendingAlert.Appearance.FocusedCell.Options.UseBackColor = true;
            this.trl_PendingAlert.Appearance.FocusedCell.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.FocusedCell.Options.UseForeColor = true;
            this.trl_PendingAlert.Appearance.FooterPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.FooterPanel.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.GroupButton.BackColor = System.Drawing.SystemColors.Window;
            this.trl_PendingAlert.Appearance.GroupButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.GroupButton.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.trl_PendingAlert.Appearance.GroupButton.Options.UseBackColor = true;
            this.trl_PendingAlert.Appearance.GroupButton.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.GroupButton.Options.UseForeColor = true;
            this.trl_PendingAlert.Appearance.GroupFooter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.GroupFooter.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.HeaderPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.HeaderPanel.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.trl_PendingAlert.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.trl_PendingAlert.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(171)))), ((int)(((byte)(228)))));
            this.trl_PendingAlert.Appearance.HideSelectionRow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.trl_PendingAlert.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.trl_PendingAlert.Appearance.HideSelectionRow.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.trl_PendingAlert.Appearance.HorzLine.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.HorzLine.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.OddRow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.OddRow.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.Preview.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.Preview.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.Row.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.Row.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.SelectedRow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.SelectedRow.Options.UseBackColor = true;
            this.trl_PendingAlert.Appearance.SelectedRow.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.SelectedRow.Options.UseForeColor = true;
            this.trl_PendingAlert.Appearance.TreeLine.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.TreeLine.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.VertLine.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Appearance.VertLine.Options.UseFont = true;
            this.trl_PendingAlert.Appearance.VertLine.Options.UseTextOptions = true;
            this.trl_PendingAlert.Appearance.VertLine.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.trl_PendingAlert.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.col_ID,
            this.col_Description,
            this.col_Type,
            this.col_Date,
            this.col_CommTaskType});
            this.trl_PendingAlert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trl_PendingAlert.ExternalRepository = this.persistentRepository4;
            this.trl_PendingAlert.FileName = "GridSettings.ini";
            this.trl_PendingAlert.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trl_PendingAlert.Location = new System.Drawing.Point(0, 0);
            this.trl_PendingAlert.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.trl_PendingAlert.Name = "trl_PendingAlert";
            this.trl_PendingAlert.OptionsBehavior.Editable = false;
            this.trl_PendingAlert.OptionsMenu.EnableColumnMenu = false;
            this.trl_PendingAlert.OptionsMenu.EnableFooterMenu = false;
            this.trl_PendingAlert.OptionsView.EnableAppearanceEvenRow = true;
            this.trl_PendingAlert.OptionsView.ShowHorzLines = false;
            this.trl_PendingAlert.OptionsView.ShowIndicator = false;
            this.trl_PendingAlert.SelectImageList = this.img_setting;
            this.trl_PendingAlert.ShowColumnMenu = true;
            this.trl_PendingAlert.Size = new System.Drawing.Size(758, 352);
            this.trl_PendingAlert.TabIndex = 38;
            this.trl_PendingAlert.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.trl_PendingAlert_CustomDrawNodeCell);
            this.trl_PendingAlert.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.trl_PendingAlert_FocusedNodeChanged);
            this.trl_PendingAlert.DoubleClick += new System.EventHandler(this.trl_PendingAlert_DoubleClick);
            // 
            // col_ID
            // 
            this.col_ID.Caption = "ID";
            this.col_ID.FieldName = "ID";
            this.col_ID.Name = "col_ID";
            this.col_ID.OptionsColumn.ReadOnly = true;
            this.col_ID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // col_Description
            // 
            this.col_Description.Caption = "Description";
            this.col_Description.FieldName = "Description";
            this.col_Description.Name = "col_Description";
            this.col_Description.OptionsColumn.ReadOnly = true;
            this.col_Description.Visible = true;
            this.col_Description.VisibleIndex = 0;
            this.col_Description.Width = 400;
            // 
            // col_Type
            // 
            this.col_Type.Caption = "Type";
            this.col_Type.FieldName = "Type";
            this.col_Type.Name = "col_Type";
            this.col_Type.OptionsColumn.ReadOnly = true;
            this.col_Type.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // col_Date
            // 
            this.col_Date.Caption = "Date";
            this.col_Date.FieldName = "StartDateTime";
            this.col_Date.Format.FormatString = "dd/MM/yyyy HH:mm";
            this.col_Date.Format.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.col_Date.Name = "col_Date";
            this.col_Date.OptionsColumn.ReadOnly = true;
            this.col_Date.Visible = true;
            this.col_Date.VisibleIndex = 1;
            this.col_Date.Width = 20;
            // 
            // col_CommTaskType
            // 
            this.col_CommTaskType.Caption = "CommType";
            this.col_CommTaskType.FieldName = "CommTaskType";
            this.col_CommTaskType.Name = "col_CommTaskType";
            this.col_CommTaskType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // frmFollowUpBrw
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(758, 392);
            this.Controls.Add(this.trl_PendingAlert);
            this.Controls.Add(this.pnl_Bottom);
            this.Controls.Add(this.lbl_Info);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFollowUpBrw";
            this.Text = "FollowUp Alert";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmFollowUpBrw_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFollowUpBrw_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.img_setting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpCheckEdit)).EndInit();
            this.pnl_Bottom.ResumeLayout(false);
            this.pnl_Bottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chk_Alert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_SnoozeDateTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trl_PendingAlert)).EndInit();
            this.ResumeLayout(false);

        }
	}
}
