using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public class InvoiceGen
    {
        /// <summary>
        /// The connection, command, reader and SQL text are shared by every query method and
        /// replaced on each call, so calls on one instance must not overlap.
        /// </summary>
        private SqlDataReader objReader;
        private SqlConnection objConnection;
        private string strSQL;
        private SqlCommand objCommand;
        /// <summary>
        /// Holds the transaction of the most recent UpdateData call and is not cleared afterwards.
        /// </summary>
        private SqlTransaction objTransaction;

        /// <summary>
        /// Scratch key filled by CheckClient, CheckJob and ProcessTable. In ProcessTable it becomes
        /// the row key for the numbering table and for UpdateData.
        /// </summary>
        private int intID;
        private int intCostCentreID;
        private int intClientID;
        private bool boolAutoInvoice;
        /// <summary>
        /// Document kind for the current generation, set by GenerateInvoiceNumber and read by
        /// ProcessTable: invoice or credit note, standard or proforma.
        /// </summary>
        private bool boolIsInvoice;
        private bool boolIsStandard;
        private bool boolUseSameSequence;
        private bool boolUseInvoiceGenSuffix;


        private string strInvoiceType;
        private string strInvPrefix;
        private string strPInvPrefix;
        private string strSCrPrefix;
        private string strPCrPrefix;


        /// <summary>
        /// Start numbers, first loaded from Settings by FetchData. ProcessTable then overwrites
        /// each one from the chosen table's row when that column is not null. Each acts as a lower
        /// bound for the generated number, except when an existing number is kept.
        /// </summary>
        private int intSStandInvNo;
        private int intSProfInvNo;
        private int intSStandCrNo;
        private int intSProfCrNo;

        /// <summary>
        /// Last-stored counters that ProcessTable reads from the chosen row. In separate-sequence
        /// mode, UpdateData stores the issued number plus one in the matching column.
        /// </summary>
        private int intLSStandInvNo;
        private int intLSProfInvNo;
        private int intLSStandCrNo;
        private int intLSProfCrNo;


        private string strInvoiceNumber;
        private string strOldInvoiceNumber;
        /// <summary>
        /// Padding width as text. Init does not reset it, so it stays null until FetchData or the
        /// property sets it. ProcessTable reads null or non-numeric text as width 0.
        /// </summary>
        private string strPrefixDigit;

        /// <summary>
        /// Only Init clears this, so a message from an earlier call can still be present after a
        /// later call returns true.
        /// </summary>
        private string strErrMsg;

        /// <summary>
        /// Resets every flag, prefix, counter and number to false, empty or zero. The connection,
        /// command, reader, transaction and strPrefixDigit are left untouched.
        /// </summary>
        private void Init()
        {
            intID = 0;
            intCostCentreID = 0;
            intClientID = 0;
            boolAutoInvoice = false;
            boolIsInvoice = false;
            boolIsStandard = false;
            boolUseSameSequence = false;
            boolUseInvoiceGenSuffix = false;
            strInvoiceType = "";
            strInvPrefix = "";
            strPInvPrefix = "";
            strSCrPrefix = "";
            strPCrPrefix = "";
            intSStandInvNo = 0;
            intSProfInvNo = 0;
            intSStandCrNo = 0;
            intSProfCrNo = 0;
            intLSStandInvNo = 0;
            intLSProfInvNo = 0;
            intLSStandCrNo = 0;
            intLSProfCrNo = 0;
            strInvoiceNumber = "";
            strOldInvoiceNumber = "";
            strErrMsg = "";
        }

        /// <summary>
        /// Unless this is true, GenerateInvoiceNumber fails, and ValidateClient and ValidateJob
        /// accept any id.
        /// </summary>
        public bool AutoInvoice
        {
            get
            {
                return boolAutoInvoice;
            }

            set
            {
                boolAutoInvoice = value;
            }
        }
        /// <summary>
        /// When true, ProcessTable takes one sequence per prefix from the journal, counting sales
        /// invoices and credit notes together. It writes no counter back.
        /// </summary>
        public bool UseSameSequence
        {
            get
            {
                return boolUseSameSequence;
            }

            set
            {
                boolUseSameSequence = value;
            }
        }
        /// <summary>
        /// Puts the digits before the prefix instead of after it, both when numbers are built and
        /// when journal numbers are parsed, as in 0042INV rather than INV0042.
        /// </summary>
        public bool UseInvoiceGenSuffix
        {
            get
            {
                return boolUseInvoiceGenSuffix;
            }

            set
            {
                boolUseInvoiceGenSuffix = value;
            }
        }

        /// <summary>
        /// Compared exactly with Overall, Department, Partner, Office and CostCentre. Any other
        /// value makes GenerateInvoiceNumber fail with the AutoInvoice mode message.
        /// </summary>
        public string InvoiceType
        {
            get
            {
                return strInvoiceType;
            }

            set
            {
                strInvoiceType = value;
            }
        }

        /// <summary>
        /// Row key for CostCentre numbering. ProcessTable uses it as given and does not look it up
        /// from a job.
        /// </summary>
        public int CostCentreID
        {
            get
            {
                return intCostCentreID;
            }

            set
            {
                intCostCentreID = value;
            }
        }

        /// <summary>
        /// ProcessTable overwrites this with the prefix it chose for the document from the
        /// numbering table. After a generation it may therefore hold a proforma or credit prefix.
        /// </summary>
        public string InvPrefix
        {
            get
            {
                return strInvPrefix;
            }

            set
            {
                strInvPrefix = value;
            }
        }

        public string PInvPrefix
        {
            get
            {
                return strPInvPrefix;
            }

            set
            {
                strPInvPrefix = value;
            }
        }

        public string SCrPrefix
        {
            get
            {
                return strSCrPrefix;
            }

            set
            {
                strSCrPrefix = value;
            }
        }


        public string PCrPrefix
        {
            get
            {
                return strPCrPrefix;
            }

            set
            {
                strPCrPrefix = value;
            }
        }


        public int SStandInvNo
        {
            get
            {
                return intSStandInvNo;
            }

            set
            {
                intSStandInvNo = value;
            }
        }


        public int SProfInvNo
        {
            get
            {
                return intSProfInvNo;
            }

            set
            {
                intSProfInvNo = value;
            }
        }

        public int SStandCrNo
        {
            get
            {
                return intSStandCrNo;
            }

            set
            {
                intSStandCrNo = value;
            }
        }

        public int SProfCrNo
        {
            get
            {
                return intSProfCrNo;
            }

            set
            {
                intSProfCrNo = value;
            }
        }



        /// <summary>
        /// Key of the CLIENT row whose department, partner or office id selects the numbering row.
        /// ValidateClient takes its id as a parameter instead.
        /// </summary>
        public int ClientID
        {
            get
            {
                return intClientID;
            }

            set
            {
                intClientID = value;
            }
        }

        /// <summary>
        /// Result of the last generation. The not-in-AutoInvoice path empties it, while other
        /// failures do not clear it.
        /// </summary>
        public string InvoiceNumber
        {
            get
            {
                return strInvoiceNumber;
            }

            set
            {
                strInvoiceNumber = value;
            }
        }


        /// <summary>
        /// Set to the existing document number by the three-argument GenerateInvoiceNumber and
        /// emptied by the two-argument one. In same-sequence mode it is kept when it equals the
        /// last number in the journal.
        /// </summary>
        public string OldInvoiceNumber
        {
            get
            {
                return strOldInvoiceNumber;
            }

            set
            {
                strOldInvoiceNumber = value;
            }
        }

        public string PrefixDigit
        {
            get
            {
                return strPrefixDigit;
            }

            set
            {
                strPrefixDigit = value;
            }
        }

        public string ErrorMsg
        {
            get
            {
                return strErrMsg;
            }

            set
            {
                strErrMsg = value;
            }
        }

        /// <summary>
        /// Existing document number for the current generation; empty means there is none. A
        /// non-empty value lets ProcessTable return it unchanged.
        /// </summary>
        string strTempExitingDocNo = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public InvoiceGen()
        {
            objTransaction = null;
            Init();
        }

        /// <summary>
        /// Set Connection
        /// </summary>
        public SqlConnection Connection
        {
            // Must be set before any query method runs. Each method closes it if open, reopens it
            // and leaves it open. A null value makes the method fail inside its try, with the
            // exception in ErrorMsg.
            set
            {
                objConnection = value;
            }

            get
            {
                return objConnection;
            }
        }


        /// <summary>
        /// Adds a VarChar parameter. Null or a zero-length string becomes database NULL, and any
        /// other string, including whitespace-only text, is sent as passed.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue == null)
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = Convert.DBNull;
            }
            else
            {
                strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : Convert.DBNull;
            }
        }

        /// <summary>
        /// The integer is always sent as a value, so zero is stored as 0, not NULL.
        /// </summary>
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = intValue;
        }

        /// <summary>
        /// Loads the first Settings row into the fields. With no row it still returns true and the
        /// fields keep their values. Any exception, such as a counter column that does not convert
        /// to int, returns false with the exception text in ErrorMsg.
        /// </summary>
        public bool FetchData()
        {
            strSQL = "SELECT AutoInvoice, InvoiceType, SInvPrefix, PInvPrefix, SCrNoPrefix, PCrNoPrefix, SStandInvNo, SProfInvNo, SStandCrNo, SProfCrNo, PrefixDigit,SameSequenceForBillCRN,UseInvoiceGenSuffix FROM Settings";
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new SqlCommand(strSQL, objConnection);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // Flag columns are matched against the exact text Yes, so any other value,
                    // including null (which reads as empty text), means false.
                    if (objReader["AutoInvoice"].ToString() == "Yes")
                        boolAutoInvoice = true;
                    else
                        boolAutoInvoice = false;

                    strInvoiceType = objReader["InvoiceType"].ToString();
                    strInvPrefix = objReader["SInvPrefix"].ToString();
                    strPInvPrefix = objReader["PInvPrefix"].ToString();
                    strSCrPrefix = objReader["SCrNoPrefix"].ToString();
                    strPCrPrefix = objReader["PCrNoPrefix"].ToString();
                    strPrefixDigit = objReader["PrefixDigit"].ToString();

                    // An empty or null PrefixDigit becomes 0, which ProcessTable reads as no
                    // padding.
                    if (strPrefixDigit == "")
                        strPrefixDigit = "0";

                    // A null counter column reads as empty text and leaves the current value: 0
                    // after Init, or whatever an earlier read set.
                    if (objReader["SStandInvNo"].ToString().Length > 0)
                        intSStandInvNo = Convert.ToInt32(objReader["SStandInvNo"].ToString());

                    if (objReader["SProfInvNo"].ToString().Length > 0)
                        intSProfInvNo = Convert.ToInt32(objReader["SProfInvNo"].ToString());

                    if (objReader["SStandCrNo"].ToString().Length > 0)
                        intSStandCrNo = Convert.ToInt32(objReader["SStandCrNo"].ToString());

                    if (objReader["SProfCrNo"].ToString().Length > 0)
                        intSProfCrNo = Convert.ToInt32(objReader["SProfCrNo"].ToString());

                    if (objReader["SameSequenceForBillCRN"].ToString() == "Yes")
                        boolUseSameSequence = true;
                    else
                        boolUseSameSequence = false;


                    if (objReader["UseInvoiceGenSuffix"].ToString() == "Yes")
                        boolUseInvoiceGenSuffix = true;
                    else
                        boolUseInvoiceGenSuffix = false;
                    objReader.Close();
                }
                objCommand.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Checks that the client has the department, partner or office the numbering type needs.
        /// Outside AutoInvoice mode, and for Overall, CostCentre or any other type, it returns true
        /// without a query.
        /// </summary>
        public bool ValidateClient(int intClient)
        {
            if (boolAutoInvoice == true)
            {
                if (strInvoiceType == "Overall")
                {
                    return true;
                }

                else if (strInvoiceType == "Department")
                {
                    if (CheckClient("DeptID", intClient) == true)
                        return true;
                    else
                        return false;
                }
                else if (strInvoiceType == "Partner")
                {
                    if (CheckClient("PartnerID", intClient) == true)
                        return true;
                    else
                        return false;
                }
                else if (strInvoiceType == "Office")
                {
                    if (CheckClient("OfficeID", intClient) == true)
                        return true;
                    else
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only the CostCentre type checks the job, via the JOB row's CostCentreID. Every other
        /// case returns true.
        /// </summary>
        public bool ValidateJob(int intJob)
        {
            if (boolAutoInvoice == true)
            {
                if (strInvoiceType == "Overall")
                {
                    return true;
                }

                else if (strInvoiceType == "CostCentre")
                {
                    if (CheckJob("CostCentreID", intJob) == true)
                        return true;
                    else
                        return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Reads one id column of a CLIENT row and returns true for a positive id. The column name
        /// is concatenated into the SQL, and ValidateClient passes only its three literal names.
        /// </summary>
        private bool CheckClient(string strFieldName, int intClntID)
        {

            try
            {
                intID = 0;
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                strSQL = "SELECT " + strFieldName + " FROM CLIENT Where ID = @ID";
                objCommand = new SqlCommand(strSQL, objConnection);
                AddIntParameter(objCommand, "@ID", intClntID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {

                    try
                    {
                        // A null or non-numeric value counts as 0 and so fails the check below.
                        intID = Convert.ToInt32(objReader[strFieldName].ToString());
                    }
                    catch
                    {
                        intID = 0;
                    }

                    // Zero or a negative id means no link. The message names the missing kind, and
                    // ValidateClient passes the false return on.
                    if (intID < 1)
                    {
                        if (strFieldName == "DeptID")
                            strErrMsg = "No Department has been define for this Client";

                        if (strFieldName == "PartnerID")
                            strErrMsg = "No Partner has been define for this Client";

                        if (strFieldName == "OfficeID")
                            strErrMsg = "No Office has been define for this Client";

                        objReader.Close();
                        objCommand.Dispose();
                        return false;
                    }
                    return true;
                }
                else
                {
                    // A missing CLIENT row also fails, with its own message.
                    strErrMsg = "No record found for this Client";
                    objReader.Close();
                    objCommand.Dispose();
                    return false;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                return false;
            }

        }

        /// <summary>
        /// Same shape as CheckClient, but for a JOB row; ValidateJob reaches it with CostCentreID.
        /// </summary>
        private bool CheckJob(string strFieldName, int intJlntID)
        {

            try
            {
                intID = 0;
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                // The JOB row is keyed by the job id passed in, not by ClientID or CostCentreID.
                strSQL = "SELECT " + strFieldName + " FROM JOB Where ID = @ID";
                objCommand = new SqlCommand(strSQL, objConnection);
                AddIntParameter(objCommand, "@ID", intJlntID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {

                    try
                    {
                        intID = Convert.ToInt32(objReader[strFieldName].ToString());
                    }
                    catch
                    {
                        intID = 0;
                    }

                    if (intID < 1)
                    {
                        if (strFieldName == "CostCentreID")
                            strErrMsg = "No Cost Centre has been define for this Client";

                        objReader.Close();
                        objCommand.Dispose();
                        return false;
                    }
                    return true;
                }
                else
                {
                    strErrMsg = "No record found for this Job";
                    objReader.Close();
                    objCommand.Dispose();
                    return false;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                return false;
            }

        }

        /// <summary>
        /// Builds a new number when there is no existing document. InvoiceType picks the numbering
        /// table and the CLIENT column that keys it: Partner numbering lives in Staff, and Overall
        /// uses Settings with no key.
        /// </summary>
        public bool GenerateInvoiceNumber(bool IsInvoice, bool IsStandard)
        {
            boolIsInvoice = IsInvoice;
            boolIsStandard = IsStandard;
            // Emptying both means ProcessTable cannot keep an earlier number on this path.
            strTempExitingDocNo = "";
            strOldInvoiceNumber = "";
            if (boolAutoInvoice == true)
            {
                if (strInvoiceType == "Overall")
                {
                    if (ProcessTable("Settings", "") == true)
                        return true;
                    else
                        return false;

                }
                else if (strInvoiceType == "Department")
                {
                    if (ProcessTable("Department", "DeptID") == true)
                        return true;
                    else
                        return false;
                }
                else if (strInvoiceType == "Partner")
                {
                    if (ProcessTable("Staff", "PartnerID") == true)
                        return true;
                    else
                        return false;
                }
                else if (strInvoiceType == "Office")
                {
                    if (ProcessTable("Office", "OfficeID") == true)
                        return true;
                    else
                        return false;
                }

                else if (strInvoiceType == "CostCentre")
                {
                    if (ProcessTable("CostCentre", "CostCentreID") == true)
                        return true;
                    else
                        return false;
                }
            }
            // Reached when AutoInvoice is off or InvoiceType matches none of the five names; both
            // cases give the same message.
            strInvoiceNumber = "";
            strErrMsg = "System is not in AutoInvoice Mode";
            return false;
        }

        /// <summary>
        /// Same dispatch as the two-argument overload, but the existing document number is passed
        /// on. ProcessTable may return it unchanged, or keep it when it is the latest journal
        /// number.
        /// </summary>
        public bool GenerateInvoiceNumber(bool IsInvoice, bool IsStandard, string strExitingDocNo)
        {
            boolIsInvoice = IsInvoice;
            boolIsStandard = IsStandard;
            // The temporary field drives the early return in ProcessTable, and the old number
            // drives the same-sequence comparison.
            strTempExitingDocNo = strExitingDocNo;
            strOldInvoiceNumber = strExitingDocNo;
            if (boolAutoInvoice == true)
            {
                if (strInvoiceType == "Overall")
                {
                    if (ProcessTable("Settings", "") == true)
                        return true;
                    else
                        return false;
                }
                else if (strInvoiceType == "Department")
                {
                    if (ProcessTable("Department", "DeptID") == true)
                        return true;
                    else
                        return false;
                }
                else if (strInvoiceType == "Partner")
                {
                    if (ProcessTable("Staff", "PartnerID") == true)
                        return true;
                    else
                        return false;
                }
                else if (strInvoiceType == "Office")
                {
                    if (ProcessTable("Office", "OfficeID") == true)
                        return true;
                    else
                        return false;
                }
                else if (strInvoiceType == "CostCentre")
                {
                    if (ProcessTable("CostCentre", "CostCentreID") == true)
                        return true;
                    else
                        return false;
                }
            }
            strInvoiceNumber = "";
            strErrMsg = "System is not in AutoInvoice Mode";
            return false;
        }

        /// <summary>
        /// Draft bills use the fixed prefix "DRAFT/" (6 characters), so the number starts at
        /// character 7. The padding width is always 4, whatever PrefixDigit says. Example: top
        /// draft "DRAFT/0012" gives "DRAFT/0013". Drafts with a non-numeric tail are skipped, and
        /// with no other drafts the result is "DRAFT/0001". No counter is stored, so the journal
        /// alone decides the next draft number.
        /// </summary>
        public bool GenerateDraftBillNumber()
        {
            int intTemp = 0;

            // The digits are cast to int for ordering, so DRAFT/10 ranks above DRAFT/9, which a
            // text sort would reverse. Only sales invoices and credit notes count.
            strSQL = "SELECT top 1 CAST(SUBSTRING(DocNo,7,20) AS int) as MaxDocNo " +
                " FROM Journal WHERE LEFT(DocNo, 6)= @InvPrefix " +
                " AND ISNUMERIC(SUBSTRING(DocNo,7,20))<>0 " +
                " and (TranType = 'Sales Invoice' or TranType = 'Sales Credit Note') " +
                " Order By CAST(SUBSTRING(DocNo,7,20) AS int) Desc ";
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new SqlCommand(strSQL, objConnection);

                objCommand.Parameters.Add(new SqlParameter("@InvPrefix", SqlDbType.VarChar));
                objCommand.Parameters["@InvPrefix"].Value = "DRAFT/";

                objReader = objCommand.ExecuteReader();

                // A top value that does not convert to int also becomes 0, so it restarts drafts
                // at 1.
                if (objReader.Read())
                {
                    try
                    {
                        intTemp = Convert.ToInt32(objReader["MaxDocNo"].ToString());
                    }
                    catch
                    {
                        intTemp = 0;
                    }
                }

                objReader.Close();
                objCommand.Dispose();

                intTemp++;

            }
            catch (Exception ex)
            {
                // On failure, InvoiceNumber keeps its previous value.
                strErrMsg = ex.ToString();
                return false;
            }

            // PadLeft only widens the text, so 12345 stays five digits.
            strInvoiceNumber = "DRAFT/" + intTemp.ToString().PadLeft(4, '0');
            return true;
        }

        /// <summary>
        /// Does the work for GenerateInvoiceNumber. It finds the row key, reads prefix and counters
        /// from the numbering table, may return an existing number, and then builds a new one in
        /// same-sequence or separate-sequence mode. It returns false when the key is missing or an
        /// exception occurs. In separate-sequence mode the result is that of the counter write.
        /// </summary>
        private bool ProcessTable(string strTableName, string strFieldName)
        {
            try
            {
                intID = 0;
                int intLen = 0;

                // A missing or non-numeric PrefixDigit leaves width 0, and PadLeft(0) adds no
                // zeros, so 7 becomes INV7.
                try
                {
                    intLen = Convert.ToInt32(strPrefixDigit);
                }
                catch
                { }

                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                // CostCentre numbering takes CostCentreID as the key without a lookup. Overall
                // passes an empty field name, skips the lookup and leaves intID at 0 for the
                // unkeyed Settings query.
                if (strTableName != "CostCentre")
                {
                    if (strFieldName.Length > 0)
                    {
                        if (strTableName == "CostCentre")
                            strSQL = "SELECT " + strFieldName + " FROM JOB Where ID = @ID";
                        else
                            strSQL = "SELECT " + strFieldName + " FROM CLIENT Where ID = @ID";

                        objCommand = new SqlCommand(strSQL, objConnection);
                        // With the shown callers, this block runs only for Department, Partner and
                        // Office, so the key always comes from ClientID's CLIENT row.
                        AddIntParameter(objCommand, "@ID", intClientID);
                        objReader = objCommand.ExecuteReader();
                        if (objReader.Read())
                        {
                            try
                            {
                                intID = Convert.ToInt32(objReader[strFieldName].ToString());
                            }
                            catch
                            {
                                intID = 0;
                            }
                        }

                        // A missing client row, or a null or non-numeric client field, leaves 0
                        // and stops generation here. That way the number is never built from a
                        // row with id 0.
                        if (intID < 1)
                        {
                            if (strTableName == "CostCentre")
                                strErrMsg = "There is no " + strFieldName + " for this Job";
                            else
                                strErrMsg = "There is no " + strFieldName + " for this Client";

                            objReader.Close();
                            objCommand.Dispose();
                            return false;
                        }
                        objReader.Close();
                        objCommand.Dispose();
                    }
                }
                else
                    intID = intCostCentreID;

                // Settings is read without a WHERE and only its first returned row is used. Every
                // other table is read by the key found above.
                if (strTableName != "Settings")
                    strSQL = "SELECT SInvPrefix, PInvPrefix, SCrNoPrefix, PCrNoPrefix, SStandInvNo, SProfInvNo, SStandCrNo, SProfCrNo, LSStandInvNo, LSProfInvNo, LSStandCrNo, LSProfCrNo FROM " + strTableName + " Where ID = @ID";
                else
                    strSQL = "SELECT SInvPrefix, PInvPrefix, SCrNoPrefix, PCrNoPrefix, SStandInvNo, SProfInvNo, SStandCrNo, SProfCrNo, LSStandInvNo, LSProfInvNo, LSStandCrNo, LSProfCrNo FROM " + strTableName;

                objCommand = new SqlCommand(strSQL, objConnection);
                if (strTableName != "Settings")
                    AddIntParameter(objCommand, "@ID", intID);
                objReader = objCommand.ExecuteReader();
                // If no row is read, both old prefixes stay empty, which makes them equal in the
                // existing-number check below.
                string strOldInvPrefix = "";
                string strOldPInvPrefix = "";
                if (objReader.Read())
                {
                    // The document kind picks the prefix column: standard invoice SInvPrefix,
                    // proforma invoice PInvPrefix, standard credit SCrNoPrefix, proforma credit
                    // PCrNoPrefix. With no row, strInvPrefix keeps its earlier value.
                    if (boolIsInvoice == true && boolIsStandard == true)
                    {
                        strInvPrefix = objReader["SInvPrefix"].ToString();
                    }
                    if (boolIsInvoice == true && boolIsStandard == false)
                    {
                        strInvPrefix = objReader["PInvPrefix"].ToString();
                    }
                    if (boolIsInvoice == false && boolIsStandard == true)
                    {
                        strInvPrefix = objReader["SCrNoPrefix"].ToString();
                    }
                    if (boolIsInvoice == false && boolIsStandard == false)
                    {
                        strInvPrefix = objReader["PCrNoPrefix"].ToString();
                    }

                    // A null counter column leaves the earlier value in place, for example the
                    // Settings start number from FetchData when a department row has none.
                    if (objReader["SStandInvNo"].ToString().Length > 0)
                        intSStandInvNo = Convert.ToInt32(objReader["SStandInvNo"].ToString());

                    if (objReader["SProfInvNo"].ToString().Length > 0)
                        intSProfInvNo = Convert.ToInt32(objReader["SProfInvNo"].ToString());

                    if (objReader["SStandCrNo"].ToString().Length > 0)
                        intSStandCrNo = Convert.ToInt32(objReader["SStandCrNo"].ToString());

                    if (objReader["SProfCrNo"].ToString().Length > 0)
                        intSProfCrNo = Convert.ToInt32(objReader["SProfCrNo"].ToString());

                    if (objReader["LSStandInvNo"].ToString().Length > 0)
                        intLSStandInvNo = Convert.ToInt32(objReader["LSStandInvNo"].ToString());

                    if (objReader["LSProfInvNo"].ToString().Length > 0)
                        intLSProfInvNo = Convert.ToInt32(objReader["LSProfInvNo"].ToString());

                    if (objReader["LSStandCrNo"].ToString().Length > 0)
                        intLSStandCrNo = Convert.ToInt32(objReader["LSStandCrNo"].ToString());

                    if (objReader["LSProfCrNo"].ToString().Length > 0)
                        intLSProfCrNo = Convert.ToInt32(objReader["LSProfCrNo"].ToString());

                    // The standard and proforma prefixes for this document kind, compared below.
                    if (boolIsInvoice == true)
                    {
                        strOldInvPrefix = objReader["SInvPrefix"].ToString();
                        strOldPInvPrefix = objReader["PInvPrefix"].ToString();
                    }
                    else
                    {
                        strOldInvPrefix = objReader["SCrNoPrefix"].ToString();
                        strOldPInvPrefix = objReader["PCrNoPrefix"].ToString();
                    }
                }

                objReader.Close();
                objCommand.Dispose();


                // An existing non-draft number is returned as is when the standard and proforma
                // prefixes match after trimming; no journal search or counter write happens.
                // Example: SInvPrefix and PInvPrefix both INV/ and an existing INV/0042 give
                // INV/0042.
                if (strTempExitingDocNo != "")
                {
                    if (strOldInvPrefix.Trim() == strOldPInvPrefix.Trim())
                    {
                        // Any number containing DRAFT/ goes on to get a fresh number.
                        if (strTempExitingDocNo.IndexOf("DRAFT/") < 0)
                        {
                            InvoiceNumber = strTempExitingDocNo;
                            return true;
                        }
                    }
                }

                int intSNextNo = 0;
                int intTemp = 0;
                string strTmpInvPrefix = "";
                // All five tables that GenerateInvoiceNumber passes are listed, so with those
                // callers only UseSameSequence selects this branch.
                if (boolUseSameSequence == true &&
                        (strTableName == "Settings" ||
                        strTableName == "CostCentre" ||
                        strTableName == "Office" ||
                        strTableName == "Department" ||
                        strTableName == "Staff")
                    )
                {
                    // Worked example, no suffix, width 4, prefix INV: journal top INV0041 gives
                    // intTemp 42. If OldInvoiceNumber is INV0041 it is kept; otherwise the larger
                    // of 42 and SStandInvNo is used, giving INV0042 when SStandInvNo is 10.
                    if (boolIsInvoice == true && boolIsStandard == true)
                    {
                        strTmpInvPrefix = strInvPrefix;
                        // This overload returns the highest number plus one, or 1 when nothing
                        // matches, so intTemp above 1 means a used number exists.
                        intTemp = SearchJournalForMaxNumber(strTmpInvPrefix);
                        if (intTemp > 1)
                        {
                            // Rebuilds the last used number with the current width and prefix
                            // position. A number written in another format therefore does not
                            // match and gets the next number.
                            if (strOldInvoiceNumber.Trim() == (boolUseInvoiceGenSuffix == true ? (intTemp - 1).ToString().PadLeft(intLen, '0') + strTmpInvPrefix : strTmpInvPrefix + (intTemp - 1).ToString().PadLeft(intLen, '0')))
                            {
                                strInvoiceNumber = strOldInvoiceNumber.Trim();
                            }
                            else
                            {
                                intTemp = Math.Max(intTemp, intSStandInvNo);
                                if (boolUseInvoiceGenSuffix == true)
                                    strInvoiceNumber = intTemp.ToString().PadLeft(intLen, '0') + strTmpInvPrefix;
                                else
                                    strInvoiceNumber = strTmpInvPrefix + intTemp.ToString().PadLeft(intLen, '0');
                            }
                        }
                        else
                        {
                            // With no used number intTemp is 1, so the stored start number wins
                            // whenever it is above 1.
                            intTemp = Math.Max(intTemp, intSStandInvNo);
                            if (boolUseInvoiceGenSuffix == true)
                                strInvoiceNumber = intTemp.ToString().PadLeft(intLen, '0') + strTmpInvPrefix;
                            else
                                strInvoiceNumber = strTmpInvPrefix + intTemp.ToString().PadLeft(intLen, '0');
                        }
                    }

                    // Proforma invoices skip the keep-the-last-number check and take the larger of
                    // the journal's next number and SProfInvNo.
                    if (boolIsInvoice == true && boolIsStandard == false)
                    {
                        strTmpInvPrefix = strInvPrefix;
                        intTemp = SearchJournalForMaxNumber(strTmpInvPrefix);
                        intTemp = Math.Max(intTemp, intSProfInvNo);
                        if (boolUseInvoiceGenSuffix == true)
                            strInvoiceNumber = intTemp.ToString().PadLeft(intLen, '0') + strTmpInvPrefix;
                        else
                            strInvoiceNumber = strTmpInvPrefix + intTemp.ToString().PadLeft(intLen, '0');
                    }

                    // Standard credit notes follow the standard invoice rules, with SStandCrNo as
                    // the lower bound.
                    if (boolIsInvoice == false && boolIsStandard == true)
                    {
                        strTmpInvPrefix = strInvPrefix;
                        intTemp = SearchJournalForMaxNumber(strTmpInvPrefix);
                        if (intTemp > 1)
                        {
                            if (strOldInvoiceNumber.Trim() == (boolUseInvoiceGenSuffix == true ? (intTemp - 1).ToString().PadLeft(intLen, '0') + strTmpInvPrefix : strTmpInvPrefix + (intTemp - 1).ToString().PadLeft(intLen, '0')))
                            {
                                strInvoiceNumber = strOldInvoiceNumber.Trim();
                            }
                            else
                            {
                                intTemp = Math.Max(intTemp, intSStandCrNo);
                                if (boolUseInvoiceGenSuffix == true)
                                    strInvoiceNumber = intTemp.ToString().PadLeft(intLen, '0') + strTmpInvPrefix;
                                else
                                    strInvoiceNumber = strTmpInvPrefix + intTemp.ToString().PadLeft(intLen, '0');
                            }
                        }
                        else
                        {
                            intTemp = Math.Max(intTemp, intSStandCrNo);
                            if (boolUseInvoiceGenSuffix == true)
                                strInvoiceNumber = intTemp.ToString().PadLeft(intLen, '0') + strTmpInvPrefix;
                            else
                                strInvoiceNumber = strTmpInvPrefix + intTemp.ToString().PadLeft(intLen, '0');
                        }

                    }
                    // Proforma credit notes mirror proforma invoices, with SProfCrNo as the lower
                    // bound.
                    if (boolIsInvoice == false && boolIsStandard == false)
                    {
                        strTmpInvPrefix = strInvPrefix;
                        intTemp = SearchJournalForMaxNumber(strTmpInvPrefix);
                        intTemp = Math.Max(intTemp, intSProfCrNo);
                        if (boolUseInvoiceGenSuffix == true)
                            strInvoiceNumber = intTemp.ToString().PadLeft(intLen, '0') + strTmpInvPrefix;
                        else
                            strInvoiceNumber = strTmpInvPrefix + intTemp.ToString().PadLeft(intLen, '0');
                    }
                    // Nothing is stored in this mode, so the next number only moves once a
                    // document with this number is in Journal.
                    return true;
                }
                else
                {
                    // Separate-sequence mode uses the largest of the start number, the stored
                    // counter and the journal's next number for this transaction type. Example:
                    // SStandInvNo 1, LSStandInvNo 50 and journal top INV0047 give max(1, 50, 48) =
                    // 50, so INV0050 is issued and LSStandInvNo becomes 51.
                    if (boolIsInvoice == true && boolIsStandard == true)
                    {
                        intTemp = Math.Max(intSStandInvNo, intLSStandInvNo);
                        strTmpInvPrefix = strInvPrefix;
                        // This overload returns 0, not 1, when nothing matches. With all counters
                        // at 0, width 4 and prefix INV, the number is INV0000.
                        intSNextNo = SearchJournalForMaxNumber(strTmpInvPrefix, "Sales Invoice");
                        intTemp = Math.Max(intTemp, intSNextNo);
                        if (boolUseInvoiceGenSuffix == true)
                            strInvoiceNumber = intTemp.ToString().PadLeft(intLen, '0') + strTmpInvPrefix;
                        else
                            strInvoiceNumber = strTmpInvPrefix + intTemp.ToString().PadLeft(intLen, '0');
                        // The method's result is this write's result. If it fails, InvoiceNumber
                        // already holds the new number but false is returned.
                        return UpdateData(strTableName, "LSStandInvNo", intTemp + 1, intID);
                    }
                    // Proforma invoices use the same steps on SProfInvNo and LSProfInvNo, also
                    // counting only Sales Invoice rows.
                    if (boolIsInvoice == true && boolIsStandard == false)
                    {
                        intTemp = Math.Max(intSProfInvNo, intLSProfInvNo);
                        strTmpInvPrefix = strInvPrefix;
                        intSNextNo = SearchJournalForMaxNumber(strTmpInvPrefix, "Sales Invoice");
                        intTemp = Math.Max(intTemp, intSNextNo);
                        if (boolUseInvoiceGenSuffix == true)
                            strInvoiceNumber = intTemp.ToString().PadLeft(intLen, '0') + strTmpInvPrefix;
                        else
                            strInvoiceNumber = strTmpInvPrefix + intTemp.ToString().PadLeft(intLen, '0');
                        return UpdateData(strTableName, "LSProfInvNo", intTemp + 1, intID);
                    }
                    // Standard credit notes count only Sales Credit Note rows and advance
                    // LSStandCrNo.
                    if (boolIsInvoice == false && boolIsStandard == true)
                    {
                        intTemp = Math.Max(intSStandCrNo, intLSStandCrNo);
                        strTmpInvPrefix = strInvPrefix;
                        intSNextNo = SearchJournalForMaxNumber(strTmpInvPrefix, "Sales Credit Note");
                        intTemp = Math.Max(intTemp, intSNextNo);
                        if (boolUseInvoiceGenSuffix == true)
                            strInvoiceNumber = intTemp.ToString().PadLeft(intLen, '0') + strTmpInvPrefix;
                        else
                            strInvoiceNumber = strTmpInvPrefix + intTemp.ToString().PadLeft(intLen, '0');
                        return UpdateData(strTableName, "LSStandCrNo", intTemp + 1, intID);
                    }
                    // Proforma credit notes count only Sales Credit Note rows and advance
                    // LSProfCrNo.
                    if (boolIsInvoice == false && boolIsStandard == false)
                    {
                        intTemp = Math.Max(intSProfCrNo, intLSProfCrNo);
                        strTmpInvPrefix = strInvPrefix;
                        intSNextNo = SearchJournalForMaxNumber(strTmpInvPrefix, "Sales Credit Note");
                        intTemp = Math.Max(intTemp, intSNextNo);
                        if (boolUseInvoiceGenSuffix == true)
                            strInvoiceNumber = intTemp.ToString().PadLeft(intLen, '0') + strTmpInvPrefix;
                        else
                            strInvoiceNumber = strTmpInvPrefix + intTemp.ToString().PadLeft(intLen, '0');
                        return UpdateData(strTableName, "LSProfCrNo", intTemp + 1, intID);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Returns the highest number used with this prefix for one transaction type, plus one, or
        /// 0 when none is found. The prefix length sets where the digits are cut from DocNo.
        /// </summary>
        private int SearchJournalForMaxNumber(string strInvPrefix, string strTranType)
        {
            int intLen = strInvPrefix.Length;
            int intValue = 0;

            // Suffix mode: the prefix must be the last characters, and the digits are everything
            // before it. Prefix /S (length 2) with DocNo 0107/S gives SUBSTRING(DocNo,1,4) = 0107,
            // so 107 and a return of 108.
            if (boolUseInvoiceGenSuffix == true)
            {
                strSQL = "SELECT top 1 CAST(SUBSTRING(DocNo,1,len(DocNo)-" + intLen.ToString() + ") AS int) as MaxDocNo ";
                strSQL = strSQL + "FROM Journal WHERE right(DocNo, " + intLen.ToString() + ")= @InvPrefix ";
                strSQL = strSQL + "AND ISNUMERIC(SUBSTRING(DocNo,1,len(DocNo)-" + intLen.ToString() + "))<>0 ";
                strSQL += " and TranType = @TranType ";
                strSQL = strSQL + "Order By CAST(SUBSTRING(DocNo,1,len(DocNo)-" + intLen.ToString() + ") AS int) Desc ";
            }
            else
            {
                // Prefix mode: the prefix must be the first characters, and up to 20 characters
                // after it are the digits. Prefix CN/ (length 3) with DocNo CN/0107 gives
                // SUBSTRING(DocNo,4,20) = 0107, so 107 and a return of 108.
                strSQL = "SELECT top 1 CAST(SUBSTRING(DocNo," + (intLen + 1).ToString() + ",20) AS int) as MaxDocNo ";
                strSQL = strSQL + " FROM Journal WHERE LEFT(DocNo, " + intLen.ToString() + ")= @InvPrefix ";
                strSQL = strSQL + " AND ISNUMERIC(SUBSTRING(DocNo," + (intLen + 1).ToString() + ",20))<>0 ";
                strSQL += " and TranType = @TranType ";
                strSQL = strSQL + " Order By CAST(SUBSTRING(DocNo," + (intLen + 1).ToString() + ",20) AS int) Desc ";
            }
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new SqlCommand(strSQL, objConnection);

                // The prefix is sent as a parameter; only its length is written into the SQL text.
                objCommand.Parameters.Add(new SqlParameter("@InvPrefix", SqlDbType.VarChar));
                objCommand.Parameters["@InvPrefix"].Value = strInvPrefix;
                AddCharParameter(objCommand, "@TranType", strTranType);

                objReader = objCommand.ExecuteReader();

                if (objReader.Read())
                {
                    try
                    {
                        intValue = Convert.ToInt32(objReader["MaxDocNo"].ToString());
                    }
                    catch
                    {
                        intValue = 0;
                    }
                    objReader.Close();
                }

                objCommand.Dispose();

                // Only a positive top number is incremented, so no match, an unconvertible value
                // or a top number of 0 all return 0.
                if (intValue > 0)
                    intValue = intValue + 1;
                return intValue;

            }
            catch (Exception ex)
            {
                // On an exception the value as it stood, usually 0, is returned, and the error is
                // recorded in ErrorMsg.
                strErrMsg = ex.ToString();
                return intValue;
            }
        }

        /// <summary>
        /// Same search over Sales Invoice and Sales Credit Note rows together, used by
        /// same-sequence mode.
        /// </summary>
        private int SearchJournalForMaxNumber(string strInvPrefix)
        {
            int intLen = strInvPrefix.Length;
            int intValue = 0;

            if (boolUseInvoiceGenSuffix == true)
            {
                strSQL = "SELECT top 1 CAST(SUBSTRING(DocNo,1,len(DocNo)-" + intLen.ToString() + ") AS int) as MaxDocNo ";
                strSQL = strSQL + "FROM Journal WHERE right(DocNo, " + intLen.ToString() + ")= @InvPrefix ";
                strSQL = strSQL + "AND ISNUMERIC(SUBSTRING(DocNo,1,len(DocNo)-" + intLen.ToString() + "))<>0 and (TranType = 'Sales Invoice' or TranType = 'Sales Credit Note') ";
                strSQL = strSQL + "Order By CAST(SUBSTRING(DocNo,1,len(DocNo)-" + intLen.ToString() + ") AS int) Desc ";
            }
            else
            {
                strSQL = "SELECT top 1 CAST(SUBSTRING(DocNo," + (intLen + 1).ToString() + ",20) AS int) as MaxDocNo ";
                strSQL = strSQL + "FROM Journal WHERE LEFT(DocNo, " + intLen.ToString() + ")= @InvPrefix ";
                strSQL = strSQL + "AND ISNUMERIC(SUBSTRING(DocNo," + (intLen + 1).ToString() + ",20))<>0 ";
                strSQL += "and (TranType = 'Sales Invoice' or TranType = 'Sales Credit Note') ";
                strSQL = strSQL + "Order By CAST(SUBSTRING(DocNo," + (intLen + 1).ToString() + ",20) AS int) Desc ";
            }
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new SqlCommand(strSQL, objConnection);

                objCommand.Parameters.Add(new SqlParameter("@InvPrefix", SqlDbType.VarChar));
                objCommand.Parameters["@InvPrefix"].Value = strInvPrefix;

                objReader = objCommand.ExecuteReader();

                if (objReader.Read())
                {
                    try
                    {
                        intValue = Convert.ToInt32(objReader["MaxDocNo"].ToString());
                    }
                    catch
                    {
                        intValue = 0;
                    }
                    objReader.Close();
                }

                objCommand.Dispose();

                // Zero is incremented too, so no match gives 1 and a top number of 41 gives 42.
                if (intValue >= 0)
                    intValue = intValue + 1;
                return intValue;

            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                return intValue;
            }
        }

        /// <summary>
        /// Writes one integer counter column inside its own transaction, which covers only this
        /// UPDATE. The intID parameter hides the field of the same name; ProcessTable passes the
        /// key it found, and the table and column names come from its literals.
        /// </summary>
        private bool UpdateData(string strTableName, string strFieldName, int intFieldValue, int intID)
        {
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                // Settings has no key here, so the UPDATE changes every row of that table.
                if (strTableName != "Settings")
                    objCommand.CommandText = "UPDATE " + strTableName + " Set " + strFieldName + " = @FieldName Where ID = @ID";
                else
                    objCommand.CommandText = "UPDATE Settings Set " + strFieldName + " = @FieldName";

                if (strTableName != "Settings")
                    AddIntParameter(objCommand, "@ID", intID);
                AddIntParameter(objCommand, "@FieldName", intFieldValue);

                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                // SqlTransaction.Connection is null once the transaction is committed or rolled
                // back, so Rollback runs only for a transaction still open.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Writes the four prefixes and four start numbers to every Settings row. ProcessTable
        /// replaces InvPrefix and the start numbers with values from the table it read, so after a
        /// generation those values would be written into Settings.
        /// </summary>
        public bool UpdateData()
        {
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                objCommand.CommandText = "UPDATE Settings Set SInvPrefix = @SInvPrefix,PInvPrefix = @PInvPrefix,SCrNoPrefix = @SCrNoPrefix,PCrNoPrefix = @PCrNoPrefix, SStandInvNo = @SStandInvNo, SProfInvNo = @SProfInvNo, SStandCrNo = @SStandCrNo, SProfCrNo = @SProfCrNo ";

                // Empty prefixes are stored as NULL, which FetchData reads back as empty text.
                AddCharParameter(objCommand, "@SInvPrefix", strInvPrefix);
                AddCharParameter(objCommand, "@PInvPrefix", strPInvPrefix);
                AddCharParameter(objCommand, "@SCrNoPrefix", strSCrPrefix);
                AddCharParameter(objCommand, "@PCrNoPrefix", strPCrPrefix);
                AddIntParameter(objCommand, "@SStandInvNo", intSStandInvNo);
                AddIntParameter(objCommand, "@SProfInvNo", intSProfInvNo);
                AddIntParameter(objCommand, "@SStandCrNo", intSStandCrNo);
                AddIntParameter(objCommand, "@SProfCrNo", intSProfCrNo);

                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                // Same rollback guard as the single-counter UpdateData.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }
    }
}
