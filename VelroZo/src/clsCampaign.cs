/*
 * Keeps one campaign's fields, plus the fields for one attendee or one document, and moves them to
 * and from the Campaign, CampaignAttendees and CampaignDoc tables through a SqlConnection the
 * caller supplies. Every database method follows the same pattern: close the shared connection if
 * it is not already closed, open it again, and run one parameterized command, mostly inside a
 * local transaction. Each method reports failure through a bool, a zero, -1 or an empty result,
 * and writes the error text to ErrorMsg. A new campaign is tied together through RefID: GenerateID
 * sets a random RefID and InsertData stores it. GetCampID or GetCampaignID then reads the
 * campaign's database ID into intDetailCampId, and UpdateCampainID moves CampaignDoc rows from
 * that RefID to the real ID. Set Connection before calling any database method.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms; //for Cursor.Current
using System.Configuration; //for ConfigurationManager....


namespace VelroZo
{
	/// <summary>
	/// Summary description for clsCampaign.
	/// </summary>
	public class clsCampaign
	{
       
		#region Private Variables

		/// <summary>
		/// Row ID the object works on. It is the Campaign ID for campaign reads, writes and
		/// deletes. It is the CampaignID written into new attendee and document rows. In attendee
		/// and document updates it is that row's own ID.
		/// </summary>
		private int intID;
        private int intDocID;
		private string strCampName;
        /// <summary>
        /// Random reference from GenerateID that is stored with a new Campaign row. GetCampID and
        /// GetCampaignID use it to find that row's database ID afterwards, and UpdateCampainID uses
        /// it to find the CampaignDoc rows to re-point.
        /// </summary>
        private int intRefID;
        private string strRefNo;
		/// <summary>
		/// Held as an int, but bound as a VarChar parameter on write. On read it comes back through
		/// a string conversion, and an empty value becomes 0.
		/// </summary>
		private int intCampType;
		private string strDescription;
		private string strServices;
		private int intOfficeID;
		private int intPartnerID;
		private int intDeptID;
		private int intManagerID;
		/// <summary>
		/// The default DateTime (year 1) means no date. Inserts and updates write NULL in that
		/// case, and the single-row FetchData leaves the field unchanged when the column is NULL.
		/// </summary>
		private DateTime dtStartDate;
		private DateTime dtFinishDate;
		private double dblTargetVal;
		private int intTargetNo;
		private double dblCosts;
        private string strDocument;
        private string strDocumentFile;
        /// <summary>
        /// Shared connection set through Connection. Every database method closes it if it is not
        /// closed and then reopens it, so a reader returned by FetchData stops working once another
        /// database method on this object runs. Several methods return with the connection still
        /// open.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Text of the last caught exception. Methods set it only on failure and never clear it, so
        /// check the return value before trusting it.
        /// </summary>
        private string strErrMsg;
        /// <summary>
        /// Campaign database ID found from RefID by GetCampID or GetCampaignID. UpdateCampainID
        /// writes it into CampaignDoc, so one of those must run first. No property exposes it.
        /// </summary>
        private int intDetailCampId;
        /// <summary>
        /// Written to CreatedBy on inserts and to LastChangedBy on both inserts and updates.
        /// </summary>
        private int intUserID;
        /// <summary>
        /// Set only by IsTransactionExist when a reference is found. It is left as it was when none
        /// is found.
        /// </summary>
        private string strValidMsg;

        private int intAttendeeNameID;
        /// <summary>
        /// Client of an attendee row. GetIDFromContactName also uses it as the Contact.RefID filter
        /// when it turns AttendeeName into a contact ID.
        /// </summary>
        private int intClientID;
       
        private string strAttendeeNotes;
        private string strAttendeeStatus;
        /// <summary>
        /// Contact name that InsertData and UpdateData resolve to a ContactID for
        /// CampaignAttendees. A name with no match gives ContactID 0.
        /// </summary>
        private string strAttendeeName;

        #endregion


        #region Public Variables

        /// <summary>
        /// Set this before UpdateData, any delete method, the two-argument FetchData or
        /// IsTransactionExist, because all of them filter by it.
        /// </summary>
        public int ID
        {
            get { return intID;  }
            set { intID = value; }
        }


        public int DocID
        {
            get { return intDocID; }
            set { intDocID = value; }
        }



        public string CampName
        {
            get { return strCampName; }
            set { strCampName = value; }
        }


        /// <summary>
        /// UpdateData never writes RefID, so a campaign keeps the RefID it was inserted with.
        /// </summary>
        public int RefID 
        {
            get { return intRefID; }
            set { intRefID = value; }

        }

        public int CampType
        {
            get { return intCampType; }
            set { intCampType = value; }
        }



        public string Description
        {
            get { return strDescription;}
            set { strDescription= value; } 
        }


        public string Services
        {
            get { return strServices; }
            set { strServices = value;}

        }

        public int Office
        {
            get { return intOfficeID; }
            set { intOfficeID = value; }
        }

        public int Partner
        {
            get { return intPartnerID; }
            set { intPartnerID = value; }
        }

        public int Dept
        {
            get { return intDeptID; }
            set { intDeptID = value; }
        }

        public int Manager
        {
            get { return intManagerID; }
            set { intManagerID = value; }
        }

        public DateTime StartDate
        {
            get { return dtStartDate; }
            set { dtStartDate = value; }
        }

        public DateTime FinishDate
        {
            get { return dtFinishDate; }
            set { dtFinishDate = value; }
        }

        public double TargetVal
        {
            get { return dblTargetVal; }
            set { dblTargetVal = value;}
        }


        public int TargetNo
        {
            get { return intTargetNo; }
            set { intTargetNo = value; }
        }

        public double Costs
        {
            get { return dblCosts; }
            set { dblCosts = value;}
            
        }

        public string Document
        {
            get { return strDocument; }
            set { strDocument = value;}

        }

        public string DocumentFile
        {
            get { return strDocumentFile; }
            set { strDocumentFile = value;}
            
        }

        public string RefNo
        {
            get { return strRefNo;}
            set { strRefNo = value;}

        }

        /// <summary>
        /// Write-only. Every database method reads this connection's State first, so calling one
        /// before the connection is set throws a NullReferenceException.
        /// </summary>
        public SqlConnection Connection
        {
            set { sqlConn = value;}
        }

        /// <summary>
        /// Insert, update, delete and fetch store SqlException.ToString() here. GetCampID,
        /// GetCampaignID, IsCampaignExists and GetMaxID store only the Message. The staff and ID
        /// lookups store the ToString() of any Exception.
        /// </summary>
        public string ErrorMsg
        {
            get { return strErrMsg;}
            set { strErrMsg = value;}
        }


        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }

        /// <summary>
        /// Message shown to the user when IsTransactionExist returns true.
        /// </summary>
        public string ValidationMessage
        {
            get { return strValidMsg; }
            set { strValidMsg = value; }
        }


            public int AttendeeNameID
        {
            get { return intAttendeeNameID; }
            set { intAttendeeNameID = value; }
        }

        /// <summary>
        /// Set this before an attendee insert or update, because both the contact lookup and the
        /// ClientID column read it.
        /// </summary>
        public int ClientID
        {
            get { return intClientID; }
            set { intClientID = value; }
        }



        public string AttendeeNotes
        {
            get { return strAttendeeNotes; }
            set { strAttendeeNotes = value;}
        }


         public string AttendeeStatus
        {
            get { return strAttendeeStatus; }
            set { strAttendeeStatus = value; }
        }


        public string AttendeeName
        {
            get { return strAttendeeName; }
            set { strAttendeeName = value;}

        }


        #endregion

        #region Member Functions

        /// <summary>
        /// Random.Next(1, 99999999) returns a value from 1 to 99999998. RefID is therefore never 0
        /// here, and the method returns true.
        /// </summary>
        public bool GenerateID()
        {
            int intNum = 0;
            Random objRandom = new Random();
            intNum = objRandom.Next(1, 99999999);
            RefID = intNum;

            if (RefID == 0) { return false; }
            else { return true; }

        }

        /// <summary>
        /// Inserts one row built from the properties into the table chosen by strTable. It returns
        /// true on success, or false with ErrorMsg set on a SqlException. "Campaign" must match
        /// exactly, while "CampaignAttendees" matches in any case. Any other string, such as
        /// "campaign" or "CampaignDoc", inserts into CampaignDoc.
        /// </summary>
        public bool InsertData(string strTable)
        {
            //Set the Cursor to Hourglass
            Cursor.Current = Cursors.WaitCursor;

            int intContactID = 0;
            // The contact lookup runs before this method opens the connection.
            // GetIDFromContactName closes and reopens the same shared connection and leaves it
            // open, and the close just below then resets it.
            if (strTable.ToUpper() == "CAMPAIGNATTENDEES")
            {
                intContactID = this.GetIDFromContactName(strAttendeeName);
            }

            // ConnectionState.Closed is 0, so any other state, including a connection left open by
            // an earlier call, is closed here. Opening an already open SqlConnection would throw
            // InvalidOperationException.
            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSQL;
            // The SQL branch and the parameter branch below use the same three tests in the same
            // order. The placeholders and the bound parameters therefore always come from the same
            // table's branch.
            if (strTable == "Campaign")
            {
                strSQL = "INSERT INTO Campaign(CampName,RefID,RefNo,CampTypeID,Description,Services, ";
                strSQL = strSQL + "OfficeID,PartnerID,DeptID,ManagerID,StartDate,FinishDate,TargetVal,TargetNo,Costs,";

                strSQL = strSQL + "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn)";
                //make sure that the generated new Ref Id is the point that is saved to link the client to the documents
                strSQL = strSQL + "VALUES (@CampName,@RefID,@RefNo,@CampTypeID,@Description,@Services, ";
                strSQL = strSQL + "@OfficeID,@PartnerID,@DeptID,@ManagerID,@StartDate,@FinishDate,@TargetVal,@TargetNo,@Costs,";
                    
                strSQL = strSQL + "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
            }
            else if (strTable.ToUpper() == "CAMPAIGNATTENDEES")
            {
                strSQL = "INSERT INTO CampaignAttendees(CampaignID,ContactID,ClientID,Notes,Status,";

                strSQL = strSQL + "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn)";
                strSQL = strSQL + "VALUES (@CampaignID,@ContactID,@ClientID,@Notes,@Status,";
                
                strSQL = strSQL + "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
            }
            else
            {
                strSQL = "INSERT INTO CampaignDoc(CampaignID,DocType,Description,DocumentFile,";
                
                strSQL = strSQL + "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn)";
                
                strSQL = strSQL + "VALUES (@CampaignID,@DocType,@Description,@DocumentFile,";
               
                strSQL = strSQL + "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
            }

            SqlCommand objInsertCommand = new SqlCommand();
            objInsertCommand.CommandText = strSQL;
            objInsertCommand.Connection = sqlConn;
            SqlTransaction objTrans = null;

            try
            {
                // Opening the connection is inside the try, so a SqlException from Open also
                // reaches the catch. At that point objTrans is still null and nothing is rolled
                // back.
                objInsertCommand.Connection.Open();
                objTrans = objInsertCommand.Connection.BeginTransaction();
                objInsertCommand.Transaction = objTrans;

                if (strTable == "Campaign")
                {
                    // Parameters are created with a type only and given values afterwards by name.
                    // Each name must match a placeholder in strSQL exactly, or that placeholder
                    // stays unbound and the insert fails.
                    objInsertCommand.Parameters.Add(new SqlParameter("@CampName", System.Data.SqlDbType.VarChar));
                    objInsertCommand.Parameters.Add(new SqlParameter("@RefID", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
                    objInsertCommand.Parameters.Add(new SqlParameter("@CampTypeID", System.Data.SqlDbType.VarChar));
                    objInsertCommand.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                    objInsertCommand.Parameters.Add(new SqlParameter("@Services", System.Data.SqlDbType.NText));
                    objInsertCommand.Parameters.Add(new SqlParameter("@OfficeID", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@PartnerID", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@DeptID", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@ManagerID", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@StartDate", System.Data.SqlDbType.DateTime));
                    objInsertCommand.Parameters.Add(new SqlParameter("@FinishDate", System.Data.SqlDbType.DateTime));
                    objInsertCommand.Parameters.Add(new SqlParameter("@TargetVal", System.Data.SqlDbType.Decimal));
                    objInsertCommand.Parameters.Add(new SqlParameter("@TargetNo", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@Costs", System.Data.SqlDbType.Decimal));

                    objInsertCommand.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
                    objInsertCommand.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
                                        
                    objInsertCommand.Parameters["@CampName"].Value = CampName;
                    objInsertCommand.Parameters["@RefID"].Value = RefID;
                    objInsertCommand.Parameters["@RefNo"].Value = RefNo;
                    objInsertCommand.Parameters["@CampTypeID"].Value = CampType;
                    objInsertCommand.Parameters["@Description"].Value = Description;
                    objInsertCommand.Parameters["@Services"].Value = Services;
                    objInsertCommand.Parameters["@OfficeID"].Value = Office;
                    objInsertCommand.Parameters["@PartnerID"].Value = Partner;
                    objInsertCommand.Parameters["@DeptID"].Value = Dept;
                    objInsertCommand.Parameters["@ManagerID"].Value = Manager;

                    // An unset DateTime has Year 1 (0001-01-01), which SQL Server's datetime type
                    // cannot hold, so it is sent as DBNull. For example, default(DateTime) becomes
                    // NULL, while any date from year 2 onward is sent as it is.
                    objInsertCommand.Parameters["@StartDate"].Value = StartDate.Year > 1 ? StartDate : System.Convert.DBNull;
                    objInsertCommand.Parameters["@FinishDate"].Value = FinishDate.Year > 1 ? FinishDate : System.Convert.DBNull;

                    objInsertCommand.Parameters["@TargetVal"].Value = TargetVal;
                    objInsertCommand.Parameters["@TargetNo"].Value = TargetNo;
                    objInsertCommand.Parameters["@Costs"].Value = Costs;

                    objInsertCommand.Parameters["@CreatedBy"].Value = UserID;
                    // CreatedOn and LastChangedOn each read the clock separately, so the two
                    // stamps can differ by a few milliseconds.
                    objInsertCommand.Parameters["@CreatedOn"].Value = System.DateTime.Now;
                    objInsertCommand.Parameters["@LastChangedBy"].Value = UserID;
                    objInsertCommand.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                }
                else if (strTable.ToUpper() == "CAMPAIGNATTENDEES")
                {
                    objInsertCommand.Parameters.Add(new SqlParameter("@CampaignID", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@ContactID", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@ClientID", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@Notes", System.Data.SqlDbType.VarChar));
                    objInsertCommand.Parameters.Add(new SqlParameter("@Status", System.Data.SqlDbType.VarChar));
                    objInsertCommand.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
                    objInsertCommand.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
                    
                    // CampaignID takes ID, so for attendee and document inserts ID must hold the
                    // parent campaign's ID, not a row ID of the child table.
                    objInsertCommand.Parameters["@CampaignID"].Value = ID;
                    // This is 0 when AttendeeName matched no contact for ClientID. The row is
                    // still inserted with that value.
                    objInsertCommand.Parameters["@ContactID"].Value = intContactID;
                    objInsertCommand.Parameters["@ClientID"].Value = intClientID;

                    objInsertCommand.Parameters["@Notes"].Value = AttendeeNotes;
                    objInsertCommand.Parameters["@Status"].Value = AttendeeStatus;
                    
                    objInsertCommand.Parameters["@CreatedBy"].Value = UserID;
                    objInsertCommand.Parameters["@CreatedOn"].Value = System.DateTime.Now;
                    objInsertCommand.Parameters["@LastChangedBy"].Value = UserID;
                    objInsertCommand.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                }
                else
                {
                    objInsertCommand.Parameters.Add(new SqlParameter("@CampaignID", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@DocType", System.Data.SqlDbType.VarChar));
                    objInsertCommand.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                    objInsertCommand.Parameters.Add(new SqlParameter("@DocumentFile", System.Data.SqlDbType.VarChar));

                    objInsertCommand.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
                    objInsertCommand.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
                    objInsertCommand.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
                    
                    objInsertCommand.Parameters["@CampaignID"].Value = ID;
                    // Document supplies the DocType column, and Description is the same field the
                    // campaign uses. Set both for the document before inserting.
                    objInsertCommand.Parameters["@DocType"].Value = Document;
                    objInsertCommand.Parameters["@Description"].Value = Description;
                    objInsertCommand.Parameters["@DocumentFile"].Value = DocumentFile;

                    objInsertCommand.Parameters["@CreatedBy"].Value = UserID;
                    objInsertCommand.Parameters["@CreatedOn"].Value = System.DateTime.Now;
                    objInsertCommand.Parameters["@LastChangedBy"].Value = UserID;
                    objInsertCommand.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                }
                // Only one statement runs in the transaction, and Commit makes it permanent.
                objInsertCommand.ExecuteNonQuery();
                objTrans.Commit();
            }
            catch (SqlException sqlError)
            {
                // Rollback is tried only when the transaction began and is still live. A
                // transaction's Connection becomes null once it has committed or rolled back.
                if (objTrans != null && objTrans.Connection != null) objTrans.Rollback();
                this.ErrorMsg = sqlError.ToString();
                // Dispose tolerates repeated calls, so disposing here and again in finally is
                // fine. The finally block still runs after this return false.
                objInsertCommand.Dispose();
                if (objTrans != null) objTrans.Dispose();
                return false;
            }
            finally
            {                 
                objInsertCommand.Dispose();
                if (objTrans != null) objTrans.Dispose();
                // The cursor is reset in finally, so both paths restore it. Only SqlException is
                // caught, so any other exception propagates after this block. On success the
                // connection stays open until the next method closes it.
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        public bool UpdateData(string strTable)
        {
            //Set the Cursor to Hourglass
            Cursor.Current = Cursors.WaitCursor;
            int intContactID = 0;

            // The contact is resolved before the connection is opened, for the same reason as in
            // InsertData.
            if (strTable.ToUpper() == "CAMPAIGNATTENDEES")
            {
                intContactID = this.GetIDFromContactName(strAttendeeName);
            }


            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSQL;
            if (strTable == "Campaign")
            {
                strSQL = "UPDATE Campaign SET CampName=@CampName,RefNo=@RefNo,CampTypeID=@CampTypeID,Description=@Description,Services=@Services, ";
                strSQL = strSQL + "OfficeID=@OfficeID,PartnerID=@PartnerID,DeptID=@DeptID,ManagerID=@ManagerID,StartDate=@StartDate,FinishDate=@FinishDate,TargetVal=@TargetVal,TargetNo=@TargetNo,Costs=@Costs,";
                strSQL = strSQL + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                strSQL = strSQL + "WHERE ID=@ID";
            }
            else if (strTable.ToUpper() == "CAMPAIGNATTENDEES")
            {
                // ContactID and ClientID are rewritten on every attendee update. An AttendeeName
                // that no longer matches a contact of ClientID sets ContactID to 0.
                strSQL = "UPDATE CampaignAttendees SET Notes=@Notes,Status=@Status, ";
                strSQL = strSQL + "ContactID = @ContactID,ClientID = @ClientID, ";
                strSQL = strSQL + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                strSQL = strSQL + "WHERE ID=@ID";
            }
            else
            {
                strSQL = "UPDATE CampaignDoc SET DocType=@DocType,Description=@Description,DocumentFile=@DocumentFile,";
                strSQL = strSQL + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";             
                strSQL = strSQL + "WHERE ID=@ID";
            }


            SqlCommand objUpdateCommand = new SqlCommand();
            objUpdateCommand.CommandText = strSQL;
            objUpdateCommand.Connection = sqlConn;
            SqlTransaction objTrans = null;

            try
            {
                objUpdateCommand.Connection.Open();
                objTrans = objUpdateCommand.Connection.BeginTransaction();
                objUpdateCommand.Transaction = objTrans;

                if (strTable == "Campaign")
                {
                    objUpdateCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@CampName", System.Data.SqlDbType.VarChar));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@CampTypeID", System.Data.SqlDbType.VarChar));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@Services", System.Data.SqlDbType.NText));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@OfficeID", System.Data.SqlDbType.Int));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@PartnerID", System.Data.SqlDbType.Int));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@DeptID", System.Data.SqlDbType.Int));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@ManagerID", System.Data.SqlDbType.Int));

                    objUpdateCommand.Parameters.Add(new SqlParameter("@StartDate", System.Data.SqlDbType.DateTime));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@FinishDate", System.Data.SqlDbType.DateTime));

                    objUpdateCommand.Parameters.Add(new SqlParameter("@TargetVal", System.Data.SqlDbType.Decimal));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@TargetNo", System.Data.SqlDbType.Int));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@Costs", System.Data.SqlDbType.Decimal));
                   
                    objUpdateCommand.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));

                    objUpdateCommand.Parameters["@ID"].Value = ID;
                    objUpdateCommand.Parameters["@CampName"].Value = CampName;
                    objUpdateCommand.Parameters["@RefNo"].Value = RefNo;
                    objUpdateCommand.Parameters["@CampTypeID"].Value = CampType;
                    objUpdateCommand.Parameters["@Description"].Value = Description;
                    objUpdateCommand.Parameters["@Services"].Value = Services;
                    objUpdateCommand.Parameters["@OfficeID"].Value = Office;
                    objUpdateCommand.Parameters["@PartnerID"].Value = Partner;
                    objUpdateCommand.Parameters["@DeptID"].Value = Dept;
                    objUpdateCommand.Parameters["@ManagerID"].Value = Manager;
                    // Uses the same year-1-to-NULL rule as the insert, so clearing a date on an
                    // existing campaign means setting the property back to default(DateTime).
                    objUpdateCommand.Parameters["@StartDate"].Value = StartDate.Year > 1 ? StartDate : System.Convert.DBNull;
                    objUpdateCommand.Parameters["@FinishDate"].Value = FinishDate.Year > 1 ? FinishDate : System.Convert.DBNull;
                    objUpdateCommand.Parameters["@TargetVal"].Value = TargetVal;
                    objUpdateCommand.Parameters["@TargetNo"].Value = TargetNo;
                    objUpdateCommand.Parameters["@Costs"].Value = Costs;
                    
                    objUpdateCommand.Parameters["@LastChangedBy"].Value = UserID;
                    objUpdateCommand.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                }
                else if (strTable.ToUpper() == "CAMPAIGNATTENDEES")
                {
                    objUpdateCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@Notes", System.Data.SqlDbType.VarChar));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@Status", System.Data.SqlDbType.VarChar));
                    
                    objUpdateCommand.Parameters.Add(new SqlParameter("@ContactID", System.Data.SqlDbType.Int));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@ClientID", System.Data.SqlDbType.Int));
                    
                    objUpdateCommand.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
                    
                    objUpdateCommand.Parameters["@ID"].Value = ID;
                    objUpdateCommand.Parameters["@Notes"].Value = AttendeeNotes;
                    objUpdateCommand.Parameters["@Status"].Value =AttendeeStatus;
                    
                    objUpdateCommand.Parameters["@ContactID"].Value = intContactID;
                    objUpdateCommand.Parameters["@ClientID"].Value = intClientID;

                    objUpdateCommand.Parameters["@LastChangedBy"].Value = UserID;
                    objUpdateCommand.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                }
                else
                {
                    objUpdateCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@DocType", System.Data.SqlDbType.VarChar));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@DocumentFile", System.Data.SqlDbType.VarChar));

                    objUpdateCommand.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
                    objUpdateCommand.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
                    
                    objUpdateCommand.Parameters["@ID"].Value = ID;
                    objUpdateCommand.Parameters["@DocType"].Value = Document;
                    objUpdateCommand.Parameters["@Description"].Value = Description;
                    objUpdateCommand.Parameters["@DocumentFile"].Value = DocumentFile;

                    objUpdateCommand.Parameters["@LastChangedBy"].Value = UserID;
                    objUpdateCommand.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                }
                // An ID that matches no row updates nothing, still commits and returns true,
                // because the affected-row count is not read.
                objUpdateCommand.ExecuteNonQuery();
                objTrans.Commit();
            }
            catch (SqlException sqlError)
            {
                if (objTrans != null && objTrans.Connection != null) objTrans.Rollback();
                this.ErrorMsg = sqlError.ToString();
                objUpdateCommand.Dispose();
                if (objTrans != null) objTrans.Dispose();
                return false;
            }
            finally
            {                
                objUpdateCommand.Dispose();
                if (objTrans != null) objTrans.Dispose();
                Cursor.Current = Cursors.Default;
            }          
            return true;
        }


        /// <summary>
        /// Deletes every CampaignDoc row whose CampaignID equals ID in one transaction. It returns
        /// true on success, including when nothing matched, or false with ErrorMsg set on a
        /// SqlException.
        /// </summary>
        public bool DeleteCampaignDocData()
        {

             if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSql = "DELETE FROM CampaignDoc WHERE CampaignID = @CampaignID";
             SqlCommand objCommand = new SqlCommand();
            SqlTransaction objTrans = null;
            objCommand.CommandText = strSql;
            objCommand.Connection = sqlConn;
            objCommand.Parameters.Add(new SqlParameter("@CampaignID", System.Data.SqlDbType.Int));
            objCommand.Parameters["@CampaignID"].Value = ID;
            try
            {
                objCommand.Connection.Open();
                objTrans = objCommand.Connection.BeginTransaction();
                objCommand.Transaction = objTrans;
                // With no finally block, the success path closes the connection and disposes the
                // command and transaction inside the try. The catch does its own cleanup.
                objCommand.ExecuteNonQuery();
                objTrans.Commit();
                sqlConn.Close();
                objCommand.Dispose();
                objTrans.Dispose();
                // This method never sets the wait cursor, but it resets the cursor to Default on
                // both paths.
                Cursor.Current = Cursors.Default;
            }
            catch (SqlException sqlError)
            {
                if (objTrans != null && objTrans.Connection != null) objTrans.Rollback();
                Cursor.Current = Cursors.Default;
                this.ErrorMsg = sqlError.ToString();
                objCommand.Dispose();
                if (objTrans != null) objTrans.Dispose();
                return false;
            }
            return true;
        }


        /// <summary>
        /// Works the same way as DeleteCampaignDocData, but removes the CampaignAttendees rows of
        /// campaign ID.
        /// </summary>
        public bool DeleteCampaignAttendeesData()
        {

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSql = "DELETE FROM CampaignAttendees WHERE CampaignID = @CampaignID";
            SqlCommand objCommand = new SqlCommand();
            SqlTransaction objTrans = null;
            objCommand.CommandText = strSql;
            objCommand.Connection = sqlConn;
            objCommand.Parameters.Add(new SqlParameter("@CampaignID", System.Data.SqlDbType.Int));
            objCommand.Parameters["@CampaignID"].Value = ID;
            try
            {
                objCommand.Connection.Open();
                objTrans = objCommand.Connection.BeginTransaction();
                objCommand.Transaction = objTrans;
                objCommand.ExecuteNonQuery();
                objTrans.Commit();
                // The connection is closed right after commit, unlike the insert and update
                // methods, which leave it open.
                sqlConn.Close();
                objCommand.Dispose();
                objTrans.Dispose();
                Cursor.Current = Cursors.Default;
            }
            catch (SqlException sqlError)
            {
                if (objTrans != null && objTrans.Connection != null) objTrans.Rollback();
                Cursor.Current = Cursors.Default;
                this.ErrorMsg = sqlError.ToString();
                objCommand.Dispose();
                if (objTrans != null) objTrans.Dispose();
                return false;
            }
            return true;
        }

   

        /// <summary>
        /// Deletes the Campaign row with ID, then its CampaignDoc rows, then its CampaignAttendees
        /// rows, as three separate statements in that order. It returns true when all three run, or
        /// false with ErrorMsg set on a SqlException.
        /// </summary>
        public bool DeleteData()
        {

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSql = "DELETE FROM Campaign WHERE ID = @ID";
            // All three commands are built before the try so the catch and finally blocks can
            // reach them. They share sqlConn, so only one can run at a time.
            SqlCommand objDeleteCommand = new SqlCommand();
            objDeleteCommand.CommandText = strSql;
            objDeleteCommand.Connection = sqlConn;
            SqlTransaction objTrans = null;
            objDeleteCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
            objDeleteCommand.Parameters["@ID"].Value = ID;

            string strSql2 = "DELETE FROM CampaignDoc WHERE CampaignID = @CampaignID";
            SqlCommand objDeleteCommand2 = new SqlCommand();
            SqlTransaction objTrans2 = null;
            objDeleteCommand2.CommandText = strSql2;
            objDeleteCommand2.Connection = sqlConn;
            objDeleteCommand2.Parameters.Add(new SqlParameter("@CampaignID", System.Data.SqlDbType.Int));
            objDeleteCommand2.Parameters["@CampaignID"].Value = ID;

            string strSql3 = "DELETE FROM CampaignAttendees WHERE CampaignID = @CampaignID";
            SqlCommand objDeleteCommand3 = new SqlCommand();
            objDeleteCommand3.CommandText = strSql3;
            objDeleteCommand3.Connection = sqlConn;
            objDeleteCommand3.Parameters.Add(new SqlParameter("@CampaignID", System.Data.SqlDbType.Int));
            objDeleteCommand3.Parameters["@CampaignID"].Value = ID;

            try
            {
                objDeleteCommand.Connection.Open();
                objTrans = objDeleteCommand.Connection.BeginTransaction();
                objDeleteCommand.Transaction = objTrans;
                objDeleteCommand.ExecuteNonQuery();
                // The first step commits before the next starts. A failure in a later step leaves
                // the Campaign row deleted, because the catch rolls back only a transaction whose
                // Connection is still set.
                objTrans.Commit();

                // The connection is closed between steps so that Open on the next command, which
                // uses the same connection, does not throw.
                if (sqlConn.State != 0)
                {
                    sqlConn.Close();
                }


                objDeleteCommand2.Connection.Open();
                objTrans2 = objDeleteCommand2.Connection.BeginTransaction();
                objDeleteCommand2.Transaction = objTrans2;
                objDeleteCommand2.ExecuteNonQuery();
                objTrans2.Commit();

                if (sqlConn.State != 0)
                {
                    sqlConn.Close();
                }


                // The attendee delete runs without a transaction and commits on its own. The
                // connection is left open afterwards.
                objDeleteCommand3.Connection.Open();
                objDeleteCommand3.ExecuteNonQuery();
               
                Cursor.Current = Cursors.Default;
            }
            catch (SqlException sqlError)
            {
                // Each rollback applies only to a transaction that was still active when the error
                // occurred.
                if (objTrans != null && objTrans.Connection != null) objTrans.Rollback();
                if (objTrans2 != null && objTrans2.Connection != null) objTrans2.Rollback();
                Cursor.Current = Cursors.Default;
                this.ErrorMsg = sqlError.ToString();
                objDeleteCommand.Dispose();
                if (objTrans != null) objTrans.Dispose();
                objDeleteCommand2.Dispose();
                if (objTrans2 != null) objTrans2.Dispose();
                return false;
            }
            finally
            {
                objDeleteCommand.Dispose();
                if (objTrans != null) objTrans.Dispose();
                objDeleteCommand2.Dispose();
                if (objTrans2 != null) objTrans2.Dispose();
               
            }
            return true;
        }




        /// <summary>
        /// Caller Application should call this method to get the data	
        /// </summary>
        /// <param name="strTable"> Table Name</param>
        /// <returns>returns the datareader consisting the results</returns>
        public SqlDataReader FetchData(string strTable)
        {
            //Set the Cursor to Hourglass 
            Cursor.Current = Cursors.WaitCursor;

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            // A table name cannot be a parameter, so strTable is joined into the SQL text as
            // given.
            string strSql = "SELECT * FROM " + strTable;

            SqlCommand objSqlCommand = new SqlCommand();
            objSqlCommand.CommandText = strSql;
            objSqlCommand.Connection = sqlConn;
            try
            {
                objSqlCommand.Connection.Open();//open the connection 
                SqlDataReader mySqlReader = null;
                mySqlReader = objSqlCommand.ExecuteReader();
                //Reset the Cursor 
                Cursor.Current = Cursors.Default;
                // Disposing the command leaves the reader on the still-open connection, which the
                // caller then reads from.
                objSqlCommand.Dispose();
                return mySqlReader;
            }
            catch (SqlException sqlError)
            {
                Cursor.Current = Cursors.Default;
                this.ErrorMsg = sqlError.ToString();
                objSqlCommand.Dispose();
                return null;
            }

        }



        /// <summary>
        /// Loads the row with ID from strTable into the campaign properties, so the table must have
        /// the Campaign columns read below. When no row matches, the properties keep their earlier
        /// values. The reader is not closed here; the next database call ends it by closing the
        /// connection.
        /// </summary>
        public void FetchData(string strTable, string strCode)
        {

            //Set the Cursor to Hourglass 
            Cursor.Current = Cursors.WaitCursor;

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSql = "SELECT * FROM " + strTable + " WHERE ID = @ID ";

            SqlCommand objSqlCommand = new SqlCommand();
            objSqlCommand.CommandText = strSql;
            objSqlCommand.Connection = sqlConn;
            objSqlCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
            objSqlCommand.Parameters["@ID"].Value = ID;
            try
            {
                objSqlCommand.Connection.Open();//open the connection 
                SqlDataReader objSqlReader = null;//poputale the retrived data in datareader
                objSqlReader = objSqlCommand.ExecuteReader();

                if (objSqlReader == null) { return; }

                // Each row read overwrites the properties, so if several rows came back, the last
                // one's values would remain.
                while (objSqlReader.Read())
                {
                    CampName = objSqlReader["CampName"].ToString();
                    RefNo = objSqlReader["RefNo"].ToString();

                    // A NULL CampTypeID reads as an empty string and becomes 0. Any other value
                    // must parse as an int.
                    if (objSqlReader["CampTypeID"].ToString().Trim() != "") { CampType = System.Convert.ToInt32(objSqlReader["CampTypeID"].ToString()); }
                    else { CampType = 0; }

                    Description = objSqlReader["Description"].ToString();
                    Services = objSqlReader["Services"].ToString();
                    Office = System.Convert.ToInt32(objSqlReader["OfficeID"].ToString());
                    Partner = System.Convert.ToInt32(objSqlReader["PartnerID"].ToString());
                    Dept = System.Convert.ToInt32(objSqlReader["DeptID"].ToString());
                    Manager = System.Convert.ToInt32(objSqlReader["ManagerID"].ToString());

                    // A NULL date leaves StartDate or FinishDate as it was, so an object reused
                    // across records can keep a date from the previous one unless it is reset
                    // first.
                    if (objSqlReader["StartDate"].ToString().Trim() != "") { StartDate = objSqlReader.GetDateTime(objSqlReader.GetOrdinal("StartDate")); }
                    if (objSqlReader["FinishDate"].ToString().Trim() != "") { FinishDate = objSqlReader.GetDateTime(objSqlReader.GetOrdinal("FinishDate")); }

                    // TargetVal and Costs go through ToString and back to double, so both the
                    // formatting and the parsing use the current culture.
                    TargetVal = System.Convert.ToDouble(objSqlReader["TargetVal"].ToString());
                    TargetNo = System.Convert.ToInt32(objSqlReader["TargetNo"].ToString());
                    Costs = System.Convert.ToDouble(objSqlReader["Costs"].ToString());

                }
                Cursor.Current = Cursors.Default;
                objSqlCommand.Dispose();
            }
            catch (SqlException sqlError)
            {
                Cursor.Current = Cursors.Default;
                this.ErrorMsg = sqlError.ToString();
                objSqlCommand.Dispose();
            }

        }


        /// <summary>
        /// Sets CampaignID to intDetailCampId on every CampaignDoc row whose CampaignID currently
        /// equals RefID, in one transaction. For example, RefID 4821 with intDetailCampId 57 turns
        /// rows with CampaignID 4821 into 57. It returns true even when no rows match.
        /// </summary>
        public bool UpdateCampainID()
        {
            //Set the Cursor to Hourglass
            Cursor.Current = Cursors.WaitCursor;

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSQLInc;
            strSQLInc = "UPDATE CampaignDoc SET CampaignID=@CampaignID ";
            strSQLInc = strSQLInc + "WHERE CampaignID=@RefID";

            SqlCommand objCommandInc = new SqlCommand();
            objCommandInc.CommandText = strSQLInc;
            objCommandInc.Connection = sqlConn;
            SqlTransaction objTrans = null;

            try
            {
                objCommandInc.Connection.Open();
                objTrans = objCommandInc.Connection.BeginTransaction();
                objCommandInc.Transaction = objTrans;
  

                // Parameters are bound by name, so the order they are added in does not matter.
                // They are added after the transaction begins and before the command executes.
                objCommandInc.Parameters.Add(new SqlParameter("@RefID", System.Data.SqlDbType.Int));
                objCommandInc.Parameters.Add(new SqlParameter("@CampaignID", System.Data.SqlDbType.Int));

                // This holds whatever GetCampID or GetCampaignID last stored, or 0 if neither has
                // run on this object.
                objCommandInc.Parameters["@CampaignID"].Value = intDetailCampId;
                objCommandInc.Parameters["@RefID"].Value = RefID;


                objCommandInc.ExecuteNonQuery();
                objTrans.Commit();
            }
            catch (SqlException sqlError)
            {
                if (objTrans != null && objTrans.Connection != null) objTrans.Rollback();
                this.ErrorMsg = sqlError.ToString();
                objCommandInc.Dispose();
                if (objTrans != null) objTrans.Dispose();
                return false;
            }
            finally
            {
                objCommandInc.Dispose();
                if (objTrans != null) objTrans.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Looks up Campaign.ID for the row whose RefId equals RefID, stores it in intDetailCampId
        /// and returns it. For example, RefID 4821 on a row with ID 57 returns 57. It returns 0
        /// with ErrorMsg set when opening the connection throws a SqlException.
        /// </summary>
        public int GetCampID()
        {
            //Set the Cursor to Hourglass
            Cursor.Current = Cursors.WaitCursor;

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSQLInc;
            // The ID column is aliased CNT, which the reading code below looks up by that name.
            strSQLInc = "SELECT ID AS CNT FROM Campaign WHERE RefId= @RefId";

            SqlCommand objCommandInc = new SqlCommand();
            objCommandInc.CommandText = strSQLInc;
            objCommandInc.Connection = sqlConn;

            // Reset first, so a failed open returns 0 rather than the result of an earlier lookup.
            intDetailCampId =0;
            
             
            SqlDataReader objSqlReaderInc;
 
            try
            {
                objCommandInc.Connection.Open();
                // Only the open and the parameter setup sit inside the try. Exceptions from
                // ExecuteReader or from reading below propagate to the caller.
                objCommandInc.Parameters.Add(new SqlParameter("@RefId", System.Data.SqlDbType.Int));
                objCommandInc.Parameters["@RefId"].Value = RefID;
            }
            catch (SqlException sqlError)
            {
                Cursor.Current = Cursors.Default;
                this.ErrorMsg = sqlError.Message;
                objCommandInc.Dispose();
                return intDetailCampId;
            }
            
            objSqlReaderInc = null;
            objSqlReaderInc = objCommandInc.ExecuteReader();
            // The result of Read is not checked. When no row matches, the indexer below throws
            // InvalidOperationException, and when several rows match, only the first is used.
            objSqlReaderInc.Read();
            // A NULL ID reads as an empty string and yields 1. Otherwise the value is parsed as an
            // int.
            if (objSqlReaderInc["CNT"].ToString().Trim() == "") { intDetailCampId = 1; }
            else { intDetailCampId = System.Convert.ToInt32(objSqlReaderInc["CNT"].ToString()); }
            // The reader is closed, but the connection stays open until the next database method
            // closes it.
            objSqlReaderInc.Close();
            objCommandInc.Dispose();

            Cursor.Current = Cursors.Default;

            return intDetailCampId;
        }


        /// <summary>
        /// Runs the same lookup as GetCampID but only stores the result in intDetailCampId without
        /// returning it. A failed open leaves intDetailCampId at 0.
        /// </summary>
        public void GetCampaignID()
        {
            //Set the Cursor to Hourglass
            Cursor.Current = Cursors.WaitCursor;

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSQLInc;
            strSQLInc = "SELECT ID AS CNT FROM Campaign WHERE RefId= @RefId";

            SqlCommand objCommandInc = new SqlCommand();
            objCommandInc.CommandText = strSQLInc;
            objCommandInc.Connection = sqlConn;

            intDetailCampId = 0;


            SqlDataReader objSqlReaderInc;

            try
            {
                objCommandInc.Connection.Open();
                objCommandInc.Parameters.Add(new SqlParameter("@RefId", System.Data.SqlDbType.Int));
                objCommandInc.Parameters["@RefId"].Value = RefID;
            }
            catch (SqlException sqlError)
            {
                Cursor.Current = Cursors.Default;
                this.ErrorMsg = sqlError.Message;
                objCommandInc.Dispose();
                return;
            }

            objSqlReaderInc = null;
            objSqlReaderInc = objCommandInc.ExecuteReader();
            objSqlReaderInc.Read();
            if (objSqlReaderInc["CNT"].ToString().Trim() == "") { intDetailCampId = 1; }
            else { intDetailCampId = System.Convert.ToInt32(objSqlReaderInc["CNT"].ToString()); }
            objSqlReaderInc.Close();
            objCommandInc.Dispose();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Validation Function.
        /// </summary>
        public bool IsTransactionExist()
        {

            //function to check whether the Campaign is referenced in other transaction tables
            //Clients, Communications

            //here check whether the campaign is used in the client table
            if (IsCampaignExists("Client", "CampaignId", ID))
            {
                // Client is checked before Communication, so when both reference the campaign only
                // the Client message is set. A query error in IsCampaignExists returns false and
                // so counts as no reference.
                ValidationMessage = "This Campaign Name has reference in Clients, cannot delete";
                return true;
            }


            //here check whether the campaign is used in the communication table
            else if (IsCampaignExists("Communication", "CampaignId", ID))
            {
                // ValidationMessage is not cleared when the method returns false, so a message
                // from an earlier call can still be there.
                ValidationMessage = "This Campaign Name has reference in Communications, cannot delete";
                return true;
            }

            else return false;//all the transaction are ok validated
        }

        /// <summary>
        /// Checks Whether any tables using the Campaign@param strTableName Code for the checking, i.e CampaignID  @param intID Actual Campaign ID.       
        /// </summary>
        private bool IsCampaignExists(string strTableName, string strFieldName, int intID)
        {
            // Table and field names are joined into the SQL text, and only the value is a
            // parameter. The value bound is the ID property. For example, three Client rows with
            // CampaignId 57 give CNT 3 and true.
            int count = 0;
            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSQL = "";
            strSQL = "SELECT COUNT(ID) AS CNT from " + strTableName;
            strSQL = strSQL + " Where " + strFieldName + " = @ID";

            SqlCommand objCommand = new SqlCommand();
            objCommand.CommandText = strSQL;
            objCommand.Connection = sqlConn;
            objCommand.Parameters.Add(new SqlParameter("@Id", System.Data.SqlDbType.Int));
            objCommand.Parameters["@Id"].Value = ID;
            try
            {
                objCommand.Connection.Open();
                SqlDataReader objSqlReader = null;
                objSqlReader = objCommand.ExecuteReader();
                if (objSqlReader != null)
                {
                    while (objSqlReader.Read())
                    {
                        count = System.Convert.ToInt32(objSqlReader["CNT"].ToString());
                    }
                    objSqlReader.Close();
                    objCommand.Dispose();
                    // These returns happen inside the try, so the finally block disposes the
                    // command again afterwards.
                    if (count > 0) return true;
                    else return false;
                }
            }
            catch (SqlException sqlError)
            {
                // A SqlException returns false, which callers cannot tell apart from a count of
                // zero.
                Cursor.Current = Cursors.Default;
                this.ErrorMsg = sqlError.Message;
                objCommand.Dispose();
                return false;
            }
            finally
            {
                objCommand.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Returns the Desired Code Number 
        /// </summary>
        /// <returns></returns>
        public int GetMaxID()
        {
            // Returns the highest Campaign.ID, for example 57 when the IDs are 3, 12 and 57. It
            // returns -1 when the table is empty, since MAX gives NULL, which reads as "" and
            // leaves count at 0. It also returns -1 on a SqlException.
            int count = 0;
            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }


            string strSQL = "";


            strSQL = "SELECT Max(ID) AS CNT from Campaign ";


            SqlCommand objCommand = new SqlCommand();
            objCommand.CommandText = strSQL;
            objCommand.Connection = sqlConn;
            try
            {
                objCommand.Connection.Open();
                SqlDataReader objSqlReader = null;
                objSqlReader = objCommand.ExecuteReader();
                if (objSqlReader != null)
                {
                    while (objSqlReader.Read())
                    {
                        if (objSqlReader["CNT"].ToString().Trim() != "") { count = System.Convert.ToInt32(objSqlReader["CNT"].ToString()); }
                    }
                    objSqlReader.Close();
                    objCommand.Dispose();
                    // A maximum of 0 or less also returns -1.
                    if (count > 0) return count;
                    else return -1;
                }
            }
            catch (SqlException sqlError)
            {
                Cursor.Current = Cursors.Default;
                this.ErrorMsg = sqlError.Message;
                objCommand.Dispose();
                return -1;
            }
            finally
            {
                objCommand.Dispose();
            }
            return count;
        }


        /// <summary>
        /// Makes two lookups: the PartnerID of the Staff row intStaffID, then the Name of the Staff
        /// row with that ID through GetStaffName. Any exception is caught, its text goes to
        /// ErrorMsg, and the result stays "".
        /// </summary>
        public string GetPartner(int intStaffID)
        {

            string strPartner = "";
            int intID = 0;

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSQL = "";

            strSQL = "SELECT PartnerID from Staff where ID = @ID ";

            SqlCommand objCommand = new SqlCommand();
            objCommand.CommandText = strSQL;
            objCommand.Connection = sqlConn;

            objCommand.Parameters.Add(new SqlParameter("@Id", System.Data.SqlDbType.Int));
            objCommand.Parameters["@Id"].Value = intStaffID; //Staff ID

            try
            {
                objCommand.Connection.Open();
                SqlDataReader objSqlReader = null;
                objSqlReader = objCommand.ExecuteReader();
                if (objSqlReader != null)
                {
                    while (objSqlReader.Read())
                    {
                        // A NULL PartnerID reads as "" and makes Convert.ToInt32 throw a
                        // FormatException, which is caught below and leaves the result "".
                        intID = System.Convert.ToInt32(objSqlReader["PartnerID"].ToString());
                    }
                }
                // The reader is closed before GetStaffName runs, because that method closes the
                // shared connection and reopens it for its own query.
                objSqlReader.Close();
                objCommand.Dispose();

                // If no Staff row matched, intID stays 0 and the name lookup runs for ID 0.
                strPartner = GetStaffName(intID);
            }
            catch (Exception sqlError)
            {
                this.ErrorMsg = sqlError.ToString();
            }
            return strPartner;
        }



        /// <summary>
        /// Returns the Name of the Staff row with iStaffID: the last row's Name if several match,
        /// or "" when none match or an exception occurs (ErrorMsg is set).
        /// </summary>
        private string GetStaffName(int iStaffID)
        {
            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }


            string strSQL = "";
            string strStaff = "";

            strSQL = "SELECT Name from Staff where ID = @ID";

            SqlCommand objCommand = new SqlCommand();
            objCommand.CommandText = strSQL;
            objCommand.Connection = sqlConn;

            objCommand.Parameters.Add(new SqlParameter("@Id", System.Data.SqlDbType.Int));
            objCommand.Parameters["@Id"].Value = iStaffID;

            try
            {
                objCommand.Connection.Open();
                SqlDataReader objSqlReader = null;
                objSqlReader = objCommand.ExecuteReader();
                if (objSqlReader != null)
                {
                    while (objSqlReader.Read())
                    {
                        strStaff = objSqlReader["Name"].ToString();
                    }
                }
                objSqlReader.Close();
                objCommand.Dispose();
            }
            catch (Exception sqlError)
            {
                this.ErrorMsg = sqlError.ToString();
            }
            return strStaff;
        }



        /// <summary>
        /// Runs the same two-step lookup as GetPartner, but formats the partner through
        /// GetStaffCodeAndName.
        /// </summary>
        public string GetPartnerCodeAndName(int intStaffID)
        {

            string strPartner = "";
            int intID = 0;

            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSQL = "";

            strSQL = "SELECT PartnerID from Staff where ID = @ID ";

            SqlCommand objCommand = new SqlCommand();
            objCommand.CommandText = strSQL;
            objCommand.Connection = sqlConn;

            objCommand.Parameters.Add(new SqlParameter("@Id", System.Data.SqlDbType.Int));
            objCommand.Parameters["@Id"].Value = intStaffID; //Staff ID

            try
            {
                objCommand.Connection.Open();
                SqlDataReader objSqlReader = null;
                objSqlReader = objCommand.ExecuteReader();
                if (objSqlReader != null)
                {
                    while (objSqlReader.Read())
                    {
                        intID = System.Convert.ToInt32(objSqlReader["PartnerID"].ToString());
                    }
                }
                objSqlReader.Close();
                objCommand.Dispose();
                // The reader is closed first, because GetStaffCodeAndName closes and reopens the
                // shared connection.
                strPartner = GetStaffCodeAndName(intID);
            }
            catch (Exception sqlError)
            {
                this.ErrorMsg = sqlError.ToString();
            }
            return strPartner;
        }


        /// <summary>
        /// Returns Code and Name of the Staff row with iStaffID, joined with four spaces, or ""
        /// when no row matches or an exception occurs.
        /// </summary>
        private string GetStaffCodeAndName(int iStaffID)
        {
            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }
            string strSQL = "";
            string strCode = "";
            string strStaff = "";
            string strStaffName="";

            strSQL = "SELECT Code,Name from Staff where ID = @ID";
            SqlCommand objCommand = new SqlCommand();
            objCommand.CommandText = strSQL;
            objCommand.Connection = sqlConn;

            objCommand.Parameters.Add(new SqlParameter("@Id", System.Data.SqlDbType.Int));
            objCommand.Parameters["@Id"].Value = iStaffID;

            try
            {
                objCommand.Connection.Open();
                SqlDataReader objSqlReader = null;
                objSqlReader = objCommand.ExecuteReader();
                if (objSqlReader != null)
                {
                    while (objSqlReader.Read())
                    {
                        strCode = objSqlReader["Code"].ToString();
                        strStaff = objSqlReader["Name"].ToString();

                        // Each part is trimmed before joining, so Code "X1 " and Name " Y" give
                        // "X1    Y". When several rows match, the last one wins.
                        strStaffName = strCode.Trim() + "    "  + strStaff.Trim();
                         
                    }
                }
                objSqlReader.Close();
                objCommand.Dispose();
            }
            catch (Exception sqlError)
            {
                this.ErrorMsg = sqlError.ToString();
            }
            return strStaffName;
        }



        /// <summary>
        /// Returns the ID from strTableName whose strFiledName column equals strFieldValue,
        /// compared as VarChar, for example GetID("Staff", "Code", "X1"). The last matching row
        /// wins, and the result is 0 when nothing matches. The table and column names are joined
        /// into the SQL text as given.
        /// </summary>
        public int GetID(string strTableName, string strFiledName, string strFieldValue)
        {
            int intID = 0;
            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSQL = "";
            

            strSQL = "SELECT ID From " + strTableName + " where " + strFiledName + " = @FieldValue ";

            SqlCommand objCommand = new SqlCommand();
            objCommand.CommandText = strSQL;
            objCommand.Connection = sqlConn;

            objCommand.Parameters.Add(new SqlParameter("@FieldValue", System.Data.SqlDbType.VarChar));
            objCommand.Parameters["@FieldValue"].Value = strFieldValue;
            try
            {
                objCommand.Connection.Open();
                SqlDataReader objSqlReader = null;
                objSqlReader = objCommand.ExecuteReader();
                if (objSqlReader != null)
                {
                    while (objSqlReader.Read())
                    {
                        // A NULL ID makes Convert.ToInt32 throw a FormatException. The general
                        // catch below handles it and returns whatever intID held at that point.
                        intID = System.Convert.ToInt32(objSqlReader["ID"].ToString());
                    }
                }
                objSqlReader.Close();
                objCommand.Dispose();
            }
            catch (Exception sqlError)
            {
                this.ErrorMsg = sqlError.ToString();
            }
            return intID;

        }


        /// <summary>
        /// Joins Client to Name on NameID and returns the Client.ID whose Name.Name equals strName.
        /// The last matching row wins, and the result is 0 when nothing matches or an exception
        /// occurs.
        /// </summary>
        public int GetIDFromClientName(string strName)
        {
            int intID = 0;
            if (sqlConn.State != 0)
            {
                sqlConn.Close();
            }

            string strSQL = "";


            strSQL = "SELECT C.ID From Client C,Name N where C.NameID=N.ID and N.Name=@Name ";

            SqlCommand objCommand = new SqlCommand();
            objCommand.CommandText = strSQL;
            objCommand.Connection = sqlConn;

            objCommand.Parameters.Add(new SqlParameter("@Name", System.Data.SqlDbType.VarChar));
            objCommand.Parameters["@Name"].Value = strName;
            try
            {
                objCommand.Connection.Open();
                SqlDataReader objSqlReader = null;
                objSqlReader = objCommand.ExecuteReader();
                if (objSqlReader != null)
                {
                    while (objSqlReader.Read())
                    {
                        intID = System.Convert.ToInt32(objSqlReader["ID"].ToString());
                    }
                }
                objSqlReader.Close();
                objCommand.Dispose();
            }
            catch (Exception sqlError)
            {
                this.ErrorMsg = sqlError.ToString();
            }
            return intID;
        }


    /// <summary>
    /// Works like GetIDFromClientName but for Contact, and it also requires Contact.RefID to equal
    /// ClientID, so set ClientID first. InsertData and UpdateData call it for attendee rows, and it
    /// leaves the shared connection open.
    /// </summary>
    public int GetIDFromContactName(string strName)
    {
        int intID = 0;
        if (sqlConn.State != 0)
        {
            sqlConn.Close();
        }

        string strSQL = "";


        strSQL = "SELECT C.ID From Contact C,Name N where C.NameID=N.ID and N.Name=@Name and C.RefID=@RefID ";

        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = strSQL;
        objCommand.Connection = sqlConn;

        objCommand.Parameters.Add(new SqlParameter("@Name", System.Data.SqlDbType.VarChar));
        objCommand.Parameters["@Name"].Value = strName;

        objCommand.Parameters.Add(new SqlParameter("@RefID", System.Data.SqlDbType.Int));
        // The ClientID property's backing field is the RefID filter here. A ClientID of 0 only
        // matches contacts whose RefID is 0.
        objCommand.Parameters["@RefID"].Value =intClientID;
        try
        {
            objCommand.Connection.Open();
            SqlDataReader objSqlReader = null;
            objSqlReader = objCommand.ExecuteReader();
            if (objSqlReader != null)
            {
                while (objSqlReader.Read())
                {
                    intID = System.Convert.ToInt32(objSqlReader["ID"].ToString());
                }
            }
            objSqlReader.Close();
            objCommand.Dispose();
        }
        catch (Exception sqlError)
        {
            this.ErrorMsg = sqlError.ToString();
        }
        return intID;
    }


    #endregion


}
}
