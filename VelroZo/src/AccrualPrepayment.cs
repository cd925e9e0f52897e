/*
 * Keeps one accrual or prepayment transaction in fields and reads and writes it as rows of the
 * Journal table over a SqlConnection that the caller supplies. A caller sets Connection and the
 * properties, then calls InsertData, UpdateData, DeleteData or FetchData, while FetchGridData
 * lists one summary row per transaction. Each transaction is a set of Journal rows that share
 * TranID and TranType: two 'Original' rows post Amount to the two accounts on opposite sides, and,
 * unless PracticeYrEnd is true, two 'Reversal' rows dated one day later post it again with the
 * sides swapped. The write methods run inside one SqlTransaction and pass the same command to
 * Functions.UpdateNomAnalBalance, skipping the amount postings when PeriodNo is 9999. SetLock and
 * ReleaseLock hand TranType, TranID and LastChangedBy to UserLock.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo 
{
    public class AccrualPrepayment
    {
        /// <summary>
        /// The reader, connection, SQL text, command and transaction are shared by every method,
        /// and each data method replaces objCommand and objReader with new objects, so two calls
        /// running on one instance at the same time would overwrite each other's command and
        /// reader.
        /// </summary>
        System.Data.SqlClient.SqlDataReader objReader;
		/// <summary>
		/// Supplied through the Connection property. The data methods close it if it is open, open
		/// it again, and leave it open when they return.
		/// </summary>
		System.Data.SqlClient.SqlConnection objConnection;
		string strSQL;
		System.Data.SqlClient.SqlCommand objCommand;
		System.Data.SqlClient.SqlTransaction objTransaction;
		/// <summary>
		/// Marks "no date". The constructor sets it to day 1 of year 1 and InitDatabaseFields
		/// copies it into every date field. AddDateParameter sends any date in year 1 as NULL, so a
		/// date that was never set is stored as NULL.
		/// </summary>
		DateTime dtNull;
		// getter/setter attributes
		bool boolPracticeYrEnd;	// for reversal booking if Practice Year is End, No Accrual reversal 
		/// <summary>
		/// The Journal row ID that FetchData looks up. InitDatabaseFields does not reset it, so it
		/// survives the reset that FetchData starts with.
		/// </summary>
		int intID;	// (auto increment ID)								
		/// <summary>
		/// Shared by all Journal rows of one transaction. Together with TranType it selects the
		/// rows that UpdateData and DeleteData work on, and SetLock and ReleaseLock use it as the
		/// lock number.
		/// </summary>
		int intTranID; // trans ID 						
		/// <summary>
		/// Every write method tests this against "Accrual" to choose debit or credit, so any other
		/// value is booked the prepayment way. DeleteData accepts only "Accrual" or "Prepayment".
		/// </summary>
		string strTranType;	//Accrual/Prepayment					
		string strDocNO;	//Document No					
		string strRefNO;	//Refer NO					
		DateTime dtTranDate;	//Trans Date								
		/// <summary>
		/// When the row's YearFlag is 'C', period 9999 is shown as "Future Period". Rows saved with
		/// 9999 skip each Functions.UpdateNomAnalBalance call that posts an amount.
		/// </summary>
		int intPeriodNo;	//Period No					
		string strPeriodDesc;	//Period Description  	
		/// <summary>
		/// Written to the AnalysisID column of rows one and three and to the NominalID column of
		/// rows two and four, so each row records the other account of the pair as its analysis
		/// account.
		/// </summary>
		int intNominalID1;	//Nominal 1		
		string strNominalCode1; // Nominal for Description					
		string strNominalDesc1; // Nominal for Description	
		/// <summary>
		/// The NominalID of rows one and three, whose amounts are posted to this account. In the
		/// original row of an Accrual this account takes the debit.
		/// </summary>
		int intNominalID2;  //Nominal 2				
		string strNominalCode2; // Nominal for Description					
		string strNominalDesc2; // Nominal for Description	
		/// <summary>
		/// Posted whole to one side of each row while the other side gets 0, so reading Debit +
		/// Credit back gives this amount again.
		/// </summary>
		double dblAmount;	//Accrual! Amount						
		string strNarration;	//-						
		string strHeaderNarration;	//Accrual or Prepayment Header Narration				
		int intCreatedBy;	//-						
		DateTime dtCreatedOn;	//-								
		int intLastChangedBy;	//-						
		DateTime dtLastChangedOn;	//-								
		/// <summary>
		/// Holds the exception text, or DeleteData's validation message, after a failure. Only
		/// InitDatabaseFields clears it, so a call that succeeds can leave an older message in
		/// place.
		/// </summary>
		string strErrMsg;// Message returned from Data Object						
		/// <summary>
		/// Set to "System" for caught exceptions and to "Validation" for the TranType check in
		/// DeleteData. SetLock and ReleaseLock set only ErrorMsg.
		/// </summary>
		string strErrType;// Error Type returned from Data Object;					
    /// <summary>
    /// 0 means no cost centre: FetchGridData uses 0 for rows without one, and AddIntParameter
    /// writes 0 rather than NULL.
    /// </summary>
    int intCostCentreID;      //cost centres id
		string strCostCentreCode; // cost centre Code for Description					
		string strCostCentreDesc; // cost centre Description	
        // init db
        public void InitDatabaseFields()
        {
            // Sets every transaction field to zero, an empty string or the dtNull date, including
            // TranType, TranID and the error fields. ID, Connection and the ADO objects are left
            // alone. FetchData calls this first, so a fetch that finds no row leaves these
            // defaults in place.
            int zero = 0;
            // Relies on dtNull already holding its value, which is why the constructor assigns
            // dtNull before it calls this method.
            DateTime nulltime = dtNull;
            string Nulls = "";
            double zeros = 0.00;
            
            boolPracticeYrEnd = false; // this must be false when there is accural or prepayment booking
            intTranID=zero; // trans ID 						
            strTranType=Nulls;	//Accrual/Prepayment					
            strDocNO=Nulls;	//Document No					
            strRefNO=Nulls;	//Refer NO					
            dtTranDate=nulltime;	//Trans Date								
            intPeriodNo=zero;	//Period No					
            strPeriodDesc=Nulls;	//Period Description  	
            intNominalID1=zero;	//Nominal 1		
            strNominalCode1 = Nulls; // Nominal for Description					
            strNominalDesc1=Nulls; // Nominal for Description	
            intNominalID2=zero;  //Nominal 2				
            strNominalCode2 = Nulls; // Nominal for Description					
            strNominalDesc2=Nulls; // Nominal for Description	
            dblAmount=zeros;	//Accrual! Amount						
            strNarration=Nulls;
            strHeaderNarration=Nulls;	//Accrual or Prepayment Header Narration				
            intCreatedBy=zero;	//-						
            dtCreatedOn=nulltime;	//-								
            intLastChangedBy=zero;	//-						
            dtLastChangedOn=nulltime;
            strErrMsg=Nulls ;// Message returned from Data Object						
            strErrType=Nulls ;// Error Type returned from Data Object;	
            intCostCentreID=zero ;      //cost centres id
            strCostCentreCode=Nulls ; // cost centre Code for Description					
            strCostCentreDesc=Nulls ; // cost centre Description	 								
        }
        // Sets and gets property data for PracticeYrEnd
		public bool PracticeYrEnd
		{
			// When true, InsertData writes only the two original rows, and UpdateData deletes rows
			// three and four instead of rewriting them. When false, UpdateData adds a reversal
			// pair to a transaction that has only two rows.
			get
			{
				return boolPracticeYrEnd;
			}
			set
			{
				boolPracticeYrEnd = value;
			}
		}
		// Sets and gets property data for ID
		public int ID
		{
			get
			{
				return intID;
			}
			set
			{
				intID = value;
			}
		}
		// Sets and gets property data for TranID
		public int TranID
		{
			get
			{
				return intTranID;
			}
			set
			{
				intTranID = value;
			}
		}
		// Sets and gets property data for TranType
		public string TranType
		{
			get
			{
				return strTranType;
			}
			set
			{
				strTranType = value;
			}
		}
		// Sets and gets property data for DocNo
		public string DocNO
		{
			// Trimmed by AddCharParameter before saving. A blank value is stored as NULL, and
			// FetchData then reads it back as an empty string.
			get
			{
				return strDocNO;
			}
			set
			{
				strDocNO = value;
			}
		}
		// Sets and gets property data for RefNo
		public string RefNO
		{
			get
			{
				return strRefNO;
			}
			set
			{
				strRefNO = value;
			}
		}
		// Sets and gets property data for TranDate
		public DateTime TranDate
		{
			get
			{
				return dtTranDate;
			}
			set
			{
				dtTranDate = value;
			}
		}
		// Sets and gets property data for PeriodNo
		public int PeriodNo
		{
			get
			{
				return intPeriodNo;
			}
			set
			{
				intPeriodNo = value;
			}
		}
		// Sets and gets property data for PeriodDesc
		public string PeriodDesc
		{
			get
			{
				return strPeriodDesc;
			}
			set
			{
				strPeriodDesc = value;
			}
		}

		// Sets and gets property data for NominalID1
		public int NominalID1
		{
			get
			{
				return intNominalID1;
			}
			set
			{
				intNominalID1 = value;
			}
		}
		// Sets and gets property data for NominalCode1
		public string  NominalCode1
		{
			get
			{
				return strNominalCode1;
			}
			set
			{
				strNominalCode1 = value;
			}
		}
		// Sets and gets property data for NominalDesc1
		public string  NominalDesc1
		{
			get
			{
				return strNominalDesc1;
			}
			set
			{
				strNominalDesc1 = value;
			}
		}
		// Sets and gets property data for NominalID2
		public int  NominalID2
		{
			get
			{
				return intNominalID2 ;
			}
			set
			{
				intNominalID2  = value;
			}
		}
		// Sets and gets property data for NominalCode2
		public string  NominalCode2
		{
			get
			{
				return strNominalCode2;
			}
			set
			{
				strNominalCode2 = value;
			}
		}
		// Sets and gets property data for NominalDesc2
		public string  NominalDesc2
		{
			get
			{
				return strNominalDesc2;
			}
			set
			{
				strNominalDesc2 = value;
			}
		}
		// Sets and gets property data for Amount
		public double  Amount
		{
			// Used unchanged as the debit or credit of every row. Nothing here checks its sign or
			// whether it is zero.
			get
			{
				return dblAmount;
			}
			set
			{
				dblAmount = value;
			}
		}
		// Sets and gets property data for Narration
		public string Narration
		{
			get
			{
				return strNarration;
			}
			set
			{
				strNarration = value;
			}
		}
		// Sets and gets property data for Header Narration
		public string HeaderNarration
		{
			get
			{
				return strHeaderNarration;
			}
			set
			{
				strHeaderNarration = value;
			}
		}
		// Sets and gets property data for CreatedBy
		public int CreatedBy
		{
			get
			{
				return intCreatedBy;
			}
			set
			{
				intCreatedBy = value;
			}
		}
		// Sets and gets property data for CreatedOn
		public DateTime CreatedOn
		{
			// A value left at year 1 is written as NULL by AddDateParameter, because the date has
			// not been set.
			get
			{
				return dtCreatedOn;
			}
			set
			{
				dtCreatedOn = value;
			}
		}
		// Sets and gets property data for LastChangedBy
		public int LastChangedBy
		{
			// Also passed as the user ID in SetLock and ReleaseLock, so it must be set before a
			// lock call as well as before a save.
			get
			{
				return intLastChangedBy;
			}
			set
			{
				intLastChangedBy = value;
			}
		}
		// Sets and gets property data for LastChangedOn
		public DateTime LastChangedOn
		{
			get
			{
				return dtLastChangedOn;
			}
			set
			{
				dtLastChangedOn = value;
			}
		}
		// Sets and gets property data for ErrorMsg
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
		// Sets and gets property data for ErrorType
		public string ErrorType
		{
			get
			{
				return strErrType;
			}
			set
			{
				strErrType = value;
			}
		}
	    // Sets and gets property data for CostCentreID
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
		// Sets and gets property data for CostCentreCode
		public string  CostCentreCode
		{
			get
			{
				return strCostCentreCode;
			}
			set
			{
				strCostCentreCode = value;
			}
		}
		// Sets and gets property data for CostCentreDesc
		public string  CostCentreDesc
		{
			get
			{
				return strCostCentreDesc;
			}
			set
			{
				strCostCentreDesc = value;
			}
		}
		// Sets and gets property data for Connection
		public SqlConnection Connection
		{
			// Must be set before any data or lock method is called. SetLock and ReleaseLock hand
			// this same connection to UserLock.
			get
			{
				return objConnection;
			}
			set
			{
				objConnection = value;
			}
		}
        /// <summary>
        /// dtNull is assigned before InitDatabaseFields because that method copies dtNull into
        /// every date field. InitDatabaseFields resets TranID again.
        /// </summary>
        public AccrualPrepayment()
        {
            objTransaction = null;
            dtNull = new System.DateTime(1,1,1);
            intTranID = 0;
            InitDatabaseFields();
        }
        /*
         *  Adding the parameters to the Command object
            AddParameter the parameters
         */
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			// Example: dtNull's date, day 1 of year 1, fails the Year > 1 test and becomes DBNull.
			// Any date in year 2 or later is sent unchanged.
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.DateTime));
			objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1)? dtValue: System.Convert.DBNull;
		}
		/*
     * Adding a Char parameter to the Command object		 *
     */
		private void AddCharParameter(SqlCommand objCmd, string strParameterName,  string strValue)
		{
            // Trim throws if the value is null. The string fields start as empty strings from
            // InitDatabaseFields, so this happens only when a property has been set to null.
            strValue = strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Char)) ;
			// A blank or whitespace-only value, such as "   ", trims to "" and goes to the
			// database as NULL, not as an empty string.
			objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 )? strValue: System.Convert.DBNull ;
		}
		/*
     * Adding a Integer parameter to the Command object
     */
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			// No NULL mapping here: zero is sent as 0, so unset IDs such as CostCentreID or
			// NominalID2 are stored as 0.
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}
		/*
        *  Adding a Double parameter to the Command object
        *  		
        */
		private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
			// SqlDbType.Float carries the double as is. FetchGridData later converts Debit +
			// Credit to decimal for display.
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Float)) ;
			objCmd.Parameters[strParameterName].Value =dblValue;
		}
        //----------------------------------------------------------------------------------
		// FetchGridData() - Fetching all the data from the 
		//                   Database for the GridView Display
		//----------------------------------------------------------------------------------

		public DataTable FetchGridData(string TransactionYear)
		{
			// Both account labels are rebuilt for each row as the nominal code, four spaces and
			// the description.
			string strDebitAccount, strCreditAccount;
			DataTable strDataTable = new DataTable();   

			// Lists one row per transaction. The subquery keeps the lowest ID among the 'Original'
			// rows of each TranID for this TranType. With increasing IDs that is the first row
			// InsertData writes, whose NominalID is NominalID2 and whose AnalysisID is NominalID1.
			strSQL = "SELECT J.ID, J.TranID, J.DocNO, J.NominalID, J.AnalysisID, ";
			strSQL = strSQL + "J.RefNo, J.TranDate, J.TranType, J.Narration, J.HeaderNarration, ";
			// On rows written by this class one of Debit and Credit is 0, so their sum is the
			// transaction amount. For example, Debit 500 plus Credit 0 gives 500.
			strSQL = strSQL + "J.Debit + J.Credit Amount, J.PeriodNo, PD.PeriodDesc, ";
            strSQL = strSQL + "J.CostCentreID, CC.Code as CostCentreCode, ";
            strSQL = strSQL + "CC.Description as CostCentreDesc, J.YearFlag, ";
            strSQL = strSQL + "NA1.Code NominalCode1, NA1.Description NominalDesc1, ";
            strSQL = strSQL + "NA2.Code NominalCode2, NA2.Description NominalDesc2 ";
            strSQL = strSQL + "FROM Journal J ";
            // The LEFT JOINs keep a journal row even when its period, cost centre or account is
            // missing. NA1 is the AnalysisID account (NominalID1) and NA2 is the NominalID account
            // (NominalID2).
            strSQL = strSQL + "LEFT JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
            strSQL = strSQL + "LEFT JOIN CostCentre CC ON J.CostCentreID = CC.ID ";
            strSQL = strSQL + "LEFT JOIN NominalAnalysis NA1 ON J.AnalysisID = NA1.ID ";
            strSQL = strSQL + "LEFT JOIN NominalAnalysis NA2 ON J.NominalID = NA2.ID ";
            strSQL = strSQL + "WHERE J.ID IN (SELECT min(ID) from Journal WHERE TranType = @TranType ";
            strSQL = strSQL + "AND TranSubType = 'Original' GROUP BY TranID)";
			// Any other text, including an empty string, adds no YearFlag filter, so rows flagged
			// 'C' and rows flagged 'L' both come back.
			if (TransactionYear == "Current Year Transactions") strSQL = strSQL + "AND J.YearFlag = 'C' ";
			else if (TransactionYear == "Previous Year Transactions") strSQL = strSQL + "AND J.YearFlag = 'L' ";

			try
			{
				objCommand = new SqlCommand(strSQL, objConnection);
				// A connection that is not closed is closed first, because SqlConnection.Open
				// throws on a connection that is already open.
				if (objCommand.Connection.State != ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
                objCommand.Connection.Open();
				// Reads the TranType field, so it must be set before the call. An empty TranType
				// is sent as NULL, which compares equal to nothing, so the result has no rows.
				AddCharParameter(objCommand, "@TranType", (this.strTranType));
				objReader = objCommand.ExecuteReader();

				// The columns are added in the same order as the object array built for each row
				// below. Adding, removing or moving a column needs the same change in that array.
				strDataTable.Columns.Add(new DataColumn("ID", System.Type.GetType("System.Int32")));
				strDataTable.Columns.Add(new DataColumn("TranID", System.Type.GetType("System.Int32")));
				strDataTable.Columns.Add(new DataColumn("DocNO", System.Type.GetType("System.String")));
				strDataTable.Columns.Add(new DataColumn("RefNO", System.Type.GetType("System.String")));
				strDataTable.Columns.Add(new DataColumn("TranDate", System.Type.GetType("System.DateTime")));
				strDataTable.Columns.Add(new DataColumn("PeriodNo", System.Type.GetType("System.Int32")));
				strDataTable.Columns.Add(new DataColumn("PeriodDesc", System.Type.GetType("System.String")));
				strDataTable.Columns.Add(new DataColumn("TranType", System.Type.GetType("System.String")));
				strDataTable.Columns.Add(new DataColumn("Amount", System.Type.GetType("System.Decimal")));
				strDataTable.Columns.Add(new DataColumn("Narration", System.Type.GetType("System.String")));
				strDataTable.Columns.Add(new DataColumn("HeaderNarration", System.Type.GetType("System.String")));
				strDataTable.Columns.Add(new DataColumn("CostCentreID", System.Type.GetType("System.Int32")));
				strDataTable.Columns.Add(new DataColumn("CostCentre", System.Type.GetType("System.String")));
				strDataTable.Columns.Add(new DataColumn("DebitAccount", System.Type.GetType("System.String")));
				strDataTable.Columns.Add(new DataColumn("CreditAccount", System.Type.GetType("System.String")));
				strDataTable.Columns.Add(new DataColumn("YearFlag", System.Type.GetType("System.String")));

				while (objReader.Read())
				{
					// Rows flagged 'C' show their period name, or "Future Period" for period 9999.
					// Rows with any other flag, such as 'L', show "Previous Year".
					if (Convert.ToString(objReader["YearFlag"]) == "C")
					{
						if (Convert.ToInt32(objReader["PeriodNo"]) == 9999) strPeriodDesc = "Future Period";
						else strPeriodDesc = Convert.ToString(objReader["PeriodDesc"]);
					}
					else
					{
						strPeriodDesc = "Previous Year";
					}
					// A row without a cost centre gets ID 0 and a CostCentre label made only of
					// the four separating spaces.
					if (objReader["CostCentreID"] != DBNull.Value)
					{
						intCostCentreID = Convert.ToInt32(objReader["CostCentreID"]);
						strCostCentreCode = Convert.ToString(objReader["CostCentreCode"]);
						strCostCentreDesc = Convert.ToString(objReader["CostCentreDesc"]);
					}
					else
					{
						intCostCentreID = 0;
						strCostCentreCode = "";
						strCostCentreDesc = "";
					}
					// The listed row is the first original row, and for an Accrual that row debits
					// its NominalID account (NominalCode2). So NominalCode2 is shown as the debit
					// account and the AnalysisID account as the credit; a Prepayment is the other
					// way round.
					if (strTranType == "Accrual")
					{
						strCreditAccount = Convert.ToString(objReader["NominalCode1"]) + "    " + Convert.ToString(objReader["NominalDesc1"]);
						strDebitAccount = Convert.ToString(objReader["NominalCode2"]) + "    " + Convert.ToString(objReader["NominalDesc2"]);
					}
					else
					{
						strDebitAccount = Convert.ToString(objReader["NominalCode1"]) + "    " + Convert.ToString(objReader["NominalDesc1"]);
						strCreditAccount = Convert.ToString(objReader["NominalCode2"]) + "    " + Convert.ToString(objReader["NominalDesc2"]);
					}

					// The period, cost-centre and account values come from the fields set above,
					// not straight from the reader. After the loop those fields therefore hold the
					// last row's values.
					strDataTable.Rows.Add(new object[] {Convert.ToInt32(objReader["ID"]), 
													Convert.ToInt32(objReader["TranID"]),  
													Convert.ToString(objReader["DocNO"]), 
													Convert.ToString(objReader["RefNO"]), 
													Convert.ToDateTime(objReader["TranDate"]), 
													Convert.ToInt32(objReader["PeriodNo"]), 
													strPeriodDesc, 
													Convert.ToString(objReader["TranType"]), 
													Convert.ToDecimal(objReader["Amount"]), 
													Convert.ToString(objReader["Narration"]), 
													Convert.ToString(objReader["HeaderNarration"]), 													
													intCostCentreID, 
													strCostCentreCode + "    " + strCostCentreDesc, 
													strDebitAccount, 
													strCreditAccount,
													Convert.ToString(objReader["YearFlag"]) 
					});
				}
				objReader.Close();
				objCommand.Dispose();
			}
			catch (Exception e)
			{
				// The table is still returned on failure and may already hold some columns and
				// rows. Only ErrorMsg and ErrorType show that the read did not finish.
				strErrMsg = e.ToString();
				strErrType = "System";
			}
			return strDataTable;
		}
		/*
     * FetchData() : Fetch individual Row based on given ID
     *  11 Feb 08 Change in normal account selecion (multiple expand columns in nominal ledger)
     */
		public bool FetchData()
		{

			// Clears every field except ID, so a missing row leaves the defaults and the method
			// still returns true. The query does not return TranID or TranType, so both stay at
			// their reset values after the call.
			InitDatabaseFields();

			// Reads one Journal row by ID with the same joins as FetchGridData. NominalID is
			// loaded into NominalID2 and AnalysisID into NominalID1, which is the layout of the
			// first row InsertData writes for a transaction.
			strSQL = "SELECT J.DocNO, J.RefNo, J.TranDate, J.PeriodNo, PD.PeriodDesc, J.NominalID, ";
			strSQL = strSQL + "J.AnalysisID, J.Debit + J.Credit Amount, J.Narration, J.HeaderNarration, J.CostCentreID, ";
			strSQL = strSQL + "NA1.Code NominalCode1, NA1.Description NominalDesc1, ";
			strSQL = strSQL + "NA2.Code NominalCode2, NA2.Description NominalDesc2, ";
			strSQL = strSQL + "CC.Code as CostCentreCode, CC.Description as CostCentreDesc, J.YearFlag ";
			strSQL = strSQL + "FROM Journal J ";
			strSQL = strSQL + "LEFT JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
			strSQL = strSQL + "LEFT JOIN NominalAnalysis NA1 ON J.AnalysisID = NA1.ID ";
			strSQL = strSQL + "LEFT JOIN NominalAnalysis NA2 ON J.NominalID = NA2.ID ";
			strSQL = strSQL + "LEFT JOIN CostCentre CC ON J.CostCentreID = CC.ID ";
            strSQL = strSQL + "WHERE J.ID = @ID ";

			try
			{
				objCommand = new SqlCommand(strSQL, objConnection);
				if (objCommand.Connection.State != ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
				AddIntParameter(objCommand, "@ID", intID);
				objCommand.Connection.Open();
				objReader = objCommand.ExecuteReader();

				if (objReader.Read())
				{
					strDocNO = ((objReader["DocNO"]).ToString());
					strRefNO = ((objReader["RefNO"]).ToString());
					strNarration = ((objReader["Narration"]).ToString());
					strHeaderNarration = ((objReader["HeaderNarration"]).ToString());
					// Each value is copied only when its text is not empty. A NULL column converts
					// to an empty string, so NULLs leave the reset default of 0, "" or dtNull.
					if ((objReader["TranDate"]).ToString().Length > 0) dtTranDate = Convert.ToDateTime((objReader["TranDate"]).ToString());
					if ((objReader["PeriodNo"]).ToString().Length > 0) intPeriodNo = (Convert.ToInt32(objReader["PeriodNo"]));
					// Same rule as FetchGridData: a 'C' row shows its period name, or "Future
					// Period" for 9999, and any other flag shows "Previous Year".
					if (Convert.ToString(objReader["YearFlag"]) == "C")
					{
						if (intPeriodNo == 9999) strPeriodDesc = "Future Period";
						else strPeriodDesc = Convert.ToString(objReader["PeriodDesc"]);
					}
					else
					{
						strPeriodDesc = "Previous Year";
					}
					if ((objReader["NominalID"]).ToString().Length > 0) intNominalID2 = (Convert.ToInt32(objReader["NominalID"]));
					if ((objReader["NominalCode2"]).ToString().Length > 0) strNominalCode2 = Convert.ToString(objReader["NominalCode2"]);
					if ((objReader["NominalDesc2"]).ToString().Length > 0) strNominalDesc2 = Convert.ToString(objReader["NominalDesc2"]);
					if ((objReader["AnalysisID"]).ToString().Length > 0) intNominalID1 = Convert.ToInt32(objReader["AnalysisID"].ToString());
					if ((objReader["NominalCode1"]).ToString().Length > 0) strNominalCode1 = Convert.ToString(objReader["NominalCode1"]);
					if ((objReader["NominalDesc1"]).ToString().Length > 0) strNominalDesc1 = Convert.ToString(objReader["NominalDesc1"]);
					if ((objReader["Amount"]).ToString().Length > 0) dblAmount = Convert.ToDouble(objReader["Amount"]);
					if ((objReader["CostCentreID"]).ToString().Length > 0) intCostCentreID = Convert.ToInt32(objReader["CostCentreID"]);
					if ((objReader["CostCentreCode"]).ToString().Length > 0) strCostCentreCode = Convert.ToString(objReader["CostCentreCode"]);
					if ((objReader["CostCentreDesc"]).ToString().Length > 0) strCostCentreDesc = Convert.ToString(objReader["CostCentreDesc"]);
				}
				objReader.Close();
				objCommand.Dispose();
				// True means the query ran, not that a row was found.
				return true;
			}
			catch (Exception e)
			{
				ErrorMsg = e.ToString();
				strErrType = "System";
				return false;
			}
		}
		/*
		 * InsertData() : Insert the data to the Database
		 *  11 Feb 08 Change in normal account selecion (multiple expand columns in nominal ledger)
		 */
		public bool InsertData()
		{
			// Writes the transaction as two 'Original' rows, and as two more 'Reversal' rows
			// unless PracticeYrEnd is true. All of them go through one transaction, so a failure
			// in any insert or balance call rolls back every row written so far.
			double debit = 0.00; double credit = 0.00;
			objTransaction = null;
			try
			{
				// Closing first keeps Open from throwing on a connection that is already open.
				// BeginTransaction then needs the connection to be open.
				if (objConnection.State == ConnectionState.Open) objConnection.Close();
				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				// The transaction must be attached to the command, because a SqlCommand on a
				// connection with a pending local transaction throws when it executes without its
				// Transaction set.
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;

				// for original entry - file id 0
				strSQL = "INSERT INTO Journal(TranID, DocNO, RefNo, TranDate, PeriodNo, CostCentreID,";
                strSQL = strSQL + "TranType, TranSubtype, NominalID, AnalysisID, Debit, Credit, ";
                strSQL = strSQL + "Narration, HeaderNarration, YearFlag, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
				strSQL = strSQL + "VALUES (@TranID, @DocNO, @RefNo, @TranDate, @PeriodNo, @CostCentreID,";
				strSQL = strSQL + "@TranType, @TranSubtype, @NominalID, @AnalysisID, @Debit, @Credit, ";
				strSQL = strSQL + "@Narration, @HeaderNarration, @YearFlag, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) ";
				// strSQL keeps this INSERT text so each later row can reset CommandText to it
				// after the balance calls.
				objCommand.CommandText = strSQL;
				// First original row: NominalID is NominalID2 and AnalysisID is NominalID1. An
				// Accrual debits Amount here and a Prepayment credits it; an Accrual of 500 writes
				// Debit 500 and Credit 0.
				if (strTranType == "Accrual")
				{
					debit = dblAmount;
					credit = 0.00;
				}
				else
				{
					debit = 0.00;
					credit = dblAmount;
				}

				// TranID must already be set, for example from GetTranID. It ties the four rows
				// together for UpdateData, DeleteData and FetchGridData.
				AddIntParameter(objCommand, "@TranID", intTranID);
				AddCharParameter(objCommand, "@DocNO", strDocNO);
				AddCharParameter(objCommand, "@RefNO", strRefNO);
				AddDateParameter(objCommand, "@TranDate", dtTranDate);
				AddIntParameter(objCommand, "@PeriodNo", intPeriodNo);
				AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
				AddCharParameter(objCommand, "@TranType", strTranType);
				AddCharParameter(objCommand, "@TranSubType", "Original");
				AddIntParameter(objCommand, "@NominalID", intNominalID2);
				AddIntParameter(objCommand, "@AnalysisID", intNominalID1);
				AddDblParameter(objCommand, "@Debit", debit);
				AddDblParameter(objCommand, "@Credit", credit);
				AddCharParameter(objCommand, "@Narration", strNarration);
				AddCharParameter(objCommand, "@HeaderNarration", strHeaderNarration);
                // Every row this method writes is flagged 'C', which FetchGridData and FetchData
                // read as current year.
                AddCharParameter(objCommand, "@YearFlag", "C");
				AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
				AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
				AddIntParameter(objCommand, "@CreatedBy", intCreatedBy);
				AddDateParameter(objCommand, "@CreatedOn", dtCreatedOn);
				objCommand.ExecuteNonQuery();

				// Functions.UpdateNomAnalBalance takes the credit before the debit. Rows in period
				// 9999 are not posted.
				if (intPeriodNo != 9999) Functions.UpdateNomAnalBalance(objCommand, intNominalID2, credit, debit);

				// for normal account side 
				objCommand.CommandText = strSQL;
				// The command was just passed to Functions.UpdateNomAnalBalance, so its text and
				// parameters are set again from scratch for the next row.
				objCommand.Parameters.Clear();
				// The second original row swaps both the accounts and the sides. An Accrual of 500
				// now credits 500 to NominalID1, which balances the 500 debit on the first row.
				if (strTranType == "Accrual")
				{
					debit = 0.00;
					credit = dblAmount;
				}
				else
				{
					debit = dblAmount;
					credit = 0.00;
				}
				AddIntParameter(objCommand, "@TranID", intTranID);
				AddCharParameter(objCommand, "@DocNO", strDocNO);
				AddCharParameter(objCommand, "@RefNO", strRefNO);
				AddDateParameter(objCommand, "@TranDate", dtTranDate);
				AddIntParameter(objCommand, "@PeriodNo", intPeriodNo);
				AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
				AddCharParameter(objCommand, "@TranType", strTranType);
				AddCharParameter(objCommand, "@TranSubType", "Original");
				AddIntParameter(objCommand, "@NominalID", intNominalID1);
				AddIntParameter(objCommand, "@AnalysisID", intNominalID2);
				AddDblParameter(objCommand, "@Debit", debit);
				AddDblParameter(objCommand, "@Credit", credit);
				AddCharParameter(objCommand, "@Narration", strNarration);
				AddCharParameter(objCommand, "@HeaderNarration", strHeaderNarration);
                AddCharParameter(objCommand, "@YearFlag", "C");
				AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
				AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
				AddIntParameter(objCommand, "@CreatedBy", intCreatedBy);
				AddDateParameter(objCommand, "@CreatedOn", dtCreatedOn);
				objCommand.ExecuteNonQuery();

				if (intPeriodNo != 9999) Functions.UpdateNomAnalBalance(objCommand, intNominalID1, credit, debit);

				// for reverse at begining of the next year - file id 1 (suppose to auto reversal)
				if (!PracticeYrEnd)
				{
					// The reversal rows reuse the original account layout with the sides swapped.
					// They are dated one day after TranDate, which crosses into the next month or
					// year when TranDate is the last day, and they keep the same PeriodNo.
					objCommand.CommandText = strSQL;
					objCommand.Parameters.Clear();
					if (strTranType == "Accrual")
					{
						debit = 0.00;
						credit = dblAmount;
					}
					else
					{
						debit = dblAmount;
						credit = 0.00;
					}
					AddIntParameter(objCommand, "@TranID", intTranID);
					AddCharParameter(objCommand, "@DocNO", strDocNO);
					AddCharParameter(objCommand, "@RefNO", strRefNO);
					AddDateParameter(objCommand, "@TranDate", dtTranDate.AddDays(1));
					AddIntParameter(objCommand, "@PeriodNo", intPeriodNo);
					AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
					AddCharParameter(objCommand, "@TranType", strTranType);
					// TranSubType 'Reversal' keeps these rows out of FetchGridData, which lists
					// only 'Original' rows.
					AddCharParameter(objCommand, "@TranSubType", "Reversal");
					AddIntParameter(objCommand, "@NominalID", intNominalID2);
					AddIntParameter(objCommand, "@AnalysisID", intNominalID1);
					AddDblParameter(objCommand, "@Debit", debit);
					AddDblParameter(objCommand, "@Credit", credit);
					AddCharParameter(objCommand, "@Narration", strNarration);
					AddCharParameter(objCommand, "@HeaderNarration", strHeaderNarration);
					AddCharParameter(objCommand, "@YearFlag", "C");
					AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
					AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
					AddIntParameter(objCommand, "@CreatedBy", intCreatedBy);
					AddDateParameter(objCommand, "@CreatedOn", dtCreatedOn);
					objCommand.ExecuteNonQuery();

					if (intPeriodNo != 9999) Functions.UpdateNomAnalBalance(objCommand, intNominalID2, credit, debit);

					// The fourth row mirrors the second original row with its sides swapped back:
					// an Accrual of 500 debits 500 to NominalID1 here. After all four rows each
					// account nets to zero.
					objCommand.CommandText = strSQL;
					objCommand.Parameters.Clear();
					if (strTranType == "Accrual")
					{
						debit = dblAmount;
						credit = 0.00;
					}
					else
					{
						debit = 0.00;
						credit = dblAmount;
					}
					AddIntParameter(objCommand, "@TranID", intTranID);
					AddCharParameter(objCommand, "@DocNO", strDocNO);
					AddCharParameter(objCommand, "@RefNO", strRefNO);
					AddDateParameter(objCommand, "@TranDate", dtTranDate.AddDays(1));
					AddIntParameter(objCommand, "@PeriodNo", intPeriodNo);
					AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
					AddCharParameter(objCommand, "@TranType", strTranType);
					AddCharParameter(objCommand, "@TranSubType", "Reversal");
					AddIntParameter(objCommand, "@NominalID", intNominalID1);
					AddIntParameter(objCommand, "@AnalysisID", intNominalID2);
					AddDblParameter(objCommand, "@Debit", debit);
					AddDblParameter(objCommand, "@Credit", credit);
					AddCharParameter(objCommand, "@Narration", strNarration);
					AddCharParameter(objCommand, "@HeaderNarration", strHeaderNarration);
					AddCharParameter(objCommand, "@YearFlag", "C");
					AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
					AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
					AddIntParameter(objCommand, "@CreatedBy", intCreatedBy);
					AddDateParameter(objCommand, "@CreatedOn", dtCreatedOn);
					objCommand.ExecuteNonQuery();

					if (intPeriodNo != 9999) Functions.UpdateNomAnalBalance(objCommand, intNominalID1, credit, debit);
					objCommand.Parameters.Clear();
				}
				// Commit runs only after every insert and balance call has succeeded.
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				strErrType = "System";
				// objTransaction is assigned before any statement can fail inside this try, except
				// when Open or BeginTransaction themselves throw, and then it is still null.
				if (objTransaction != null) objTransaction.Rollback();
				if (objCommand != null) objCommand.Dispose();
				return false;
			}
		}
		/*
		 * UpdateData() : Update the data to the Database
		 *  11 Feb 08 Change in normal account selecion (multiple expand columns in nominal ledger)
		 */
		public bool UpdateData()
		{
			// Rewrites a saved transaction in two phases. It first lists the Journal IDs for this
			// TranID and TranType. It then rewrites those rows by position inside one transaction,
			// deletes or adds the reversal pair to follow PracticeYrEnd, and commits.
			double debit = 0.00; double credit = 0.00;
			// There is no TranSubType filter, so original and reversal rows both come back.
			// Ordering by ID makes positions 1 and 2 the originals and positions 3 and 4 the
			// reversals, in the order InsertData wrote them.
			strSQL = "SELECT ID from Journal where TranType = @TranType and TranID = @TranID Order By ID";
			DataTable strDataTable = new DataTable();
			int intRecNo = 0;
			// This local variable hides the ID field, so this method leaves the ID property
			// unchanged.
			int intID = 0;
			int intTotalRow;

			// first fetching the specified row ids
			try
			{
				objCommand = new SqlCommand(strSQL, objConnection);
				if (objCommand.Connection.State != ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
				objCommand.Connection.Open();
				AddIntParameter(objCommand, "@TranID", intTranID);
				AddCharParameter(objCommand, "@TranType", strTranType);
				objReader = objCommand.ExecuteReader();

				strDataTable.Columns.Add(new DataColumn("RecNo", System.Type.GetType("System.Int32")));
				strDataTable.Columns.Add(new DataColumn("ID", System.Type.GetType("System.Int32")));

				// Positions start at 1. The loop below acts only on positions 1 to 4, and any
				// later rows are left as they are.
				intRecNo = 1;

				while (objReader.Read())
				{
					strDataTable.Rows.Add(new object[] {intRecNo, 
													Convert.ToInt32(objReader["ID"].ToString()) 
					});
					intRecNo = intRecNo + 1;
				}
				objReader.Close();
				objCommand.Dispose();
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				strErrType = "System";
				return false;
			}
			// update the data
			if (objConnection.State == ConnectionState.Open) objConnection.Close();
			// Open and BeginTransaction are outside any try block, so a failure here reaches the
			// caller as an exception rather than as a false result.
			objConnection.Open();
			objTransaction = objConnection.BeginTransaction();
			objCommand = new SqlCommand();
			objCommand.Transaction = objTransaction;
			objCommand.Connection = objConnection;

			// Two rows means the reversals are missing and may be added below, and four means they
			// are rewritten or deleted. With zero rows nothing is changed and the method still
			// commits and returns true.
			intTotalRow = strDataTable.Rows.Count;

			for (int i = 0; i < intTotalRow; i++)
			{
				intRecNo = Convert.ToInt32(strDataTable.Rows[i]["RecNo"].ToString());
				intID = Convert.ToInt32(strDataTable.Rows[i]["ID"].ToString());
				try
				{
					// normal side account
					if (intRecNo == 1)
					{
						// Before a row is overwritten, Functions.UpdateNomAnalBalance is called
						// with the row's ID and true. The new amounts are posted after the UPDATE.
						Functions.UpdateNomAnalBalance(objCommand, intID, true);
						objCommand.Parameters.Clear();
						// TranSubType, TranID, YearFlag and the Created fields are not in the SET
						// list, so they keep their stored values.
						objCommand.CommandText = "UPDATE Journal Set DocNO = @DocNO, RefNO = @RefNO, TranDate = @TranDate, " +
					   		"PeriodNo = @PeriodNo, CostCentreID = @CostCentreID, TranType = @TranType, NominalID = @NominalID, AnalysisID = @AnalysisID," +
							"Debit = @Debit, Credit = @Credit, Narration = @Narration, HeaderNarration = @HeaderNarration, " +
							"LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn Where ID = @ID";
						if (strTranType == "Accrual")
						{
							debit = dblAmount;
							credit = 0.00;
						}
						else
						{
							debit = 0.00;
							credit = dblAmount;
						}
						AddCharParameter(objCommand, "@DocNO", strDocNO);
						AddCharParameter(objCommand, "@RefNO", strRefNO);
						AddDateParameter(objCommand, "@TranDate", dtTranDate);
						AddIntParameter(objCommand, "@PeriodNo", intPeriodNo);
						AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
						AddCharParameter(objCommand, "@TranType", strTranType);
						AddIntParameter(objCommand, "@NominalID", intNominalID2);
						AddIntParameter(objCommand, "@AnalysisID", intNominalID1);
						AddDblParameter(objCommand, "@Debit", debit);
						AddDblParameter(objCommand, "@Credit", credit);
						AddCharParameter(objCommand, "@Narration", strNarration);
						AddCharParameter(objCommand, "@HeaderNarration", strHeaderNarration);
						AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
						AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
						AddIntParameter(objCommand, "@ID", intID);
						objCommand.ExecuteNonQuery();

						// Like InsertData, this posts the new row to NominalID2 with credit before
						// debit, and skips period 9999.
						if (intPeriodNo != 9999) Functions.UpdateNomAnalBalance(objCommand, intNominalID2, credit, debit);
						objCommand.Parameters.Clear();
					}
					// Analysis Account
					if (intRecNo == 2)
					{
						Functions.UpdateNomAnalBalance(objCommand, intID, true);
						objCommand.Parameters.Clear();
						objCommand.CommandText = "UPDATE Journal Set DocNO = @DocNO, RefNO = @RefNO, TranDate = @TranDate, " +
					   		"PeriodNo = @PeriodNo, CostCentreID = @CostCentreID, TranType = @TranType, NominalID = @NominalID, AnalysisID = @AnalysisID," +
							"Debit = @Debit, Credit = @Credit, Narration = @Narration, HeaderNarration = @HeaderNarration, " +
							"LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn Where ID = @ID";
						// Matches the second original row of InsertData: the accounts swap, and an
						// Accrual credits Amount to NominalID1.
						if (strTranType == "Accrual")
						{
							debit = 0.00;
							credit = dblAmount;
						}
						else
						{
							debit = dblAmount;
							credit = 0.00;
						}
						AddCharParameter(objCommand, "@DocNO", strDocNO);
						AddCharParameter(objCommand, "@RefNO", strRefNO);
						AddDateParameter(objCommand, "@TranDate", dtTranDate);
						AddIntParameter(objCommand, "@PeriodNo", intPeriodNo);
						AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
						AddCharParameter(objCommand, "@TranType", strTranType);
						AddIntParameter(objCommand, "@NominalID", intNominalID1);
						AddIntParameter(objCommand, "@AnalysisID", intNominalID2);
						AddDblParameter(objCommand, "@Debit", debit);
						AddDblParameter(objCommand, "@Credit", credit);
						AddCharParameter(objCommand, "@Narration", strNarration);
						AddCharParameter(objCommand, "@HeaderNarration", strHeaderNarration);
						AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
						AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
						AddIntParameter(objCommand, "@ID", intID);
						objCommand.ExecuteNonQuery();

						if (intPeriodNo != 9999) Functions.UpdateNomAnalBalance(objCommand, intNominalID1, credit, debit);
						objCommand.Parameters.Clear();
					}
					// 1st reversal
					if (intRecNo == 3)
					{
						Functions.UpdateNomAnalBalance(objCommand, intID, true);
						// When PracticeYrEnd is now true, the stored reversal row is deleted
						// instead of rewritten. Its balance call has already run just above.
						if (!PracticeYrEnd)
						{
							objCommand.Parameters.Clear();
							objCommand.CommandText = "UPDATE Journal Set DocNO = @DocNO, RefNo = @RefNo, TranDate = @TranDate, " +
								"PeriodNo = @PeriodNo, CostCentreID = @CostCentreID, TranType = @TranType, NominalID = @NominalID, AnalysisID = @AnalysisID," +
								"Debit = @Debit, Credit = @Credit, Narration = @Narration, HeaderNarration = @HeaderNarration," +
								"LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn Where ID = @ID";
							if (strTranType == "Accrual")
							{
								debit = 0.00;
								credit = dblAmount;
							}
							else
							{
								debit = dblAmount;
								credit = 0.00;
							}
							AddCharParameter(objCommand, "@DocNO", strDocNO);
							AddCharParameter(objCommand, "@RefNO", strRefNO);
							// The reversal date is worked out again from the new TranDate, so it
							// stays one day later.
							AddDateParameter(objCommand, "@TranDate", dtTranDate.AddDays(1));
							AddIntParameter(objCommand, "@PeriodNo", intPeriodNo);
							AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
							AddCharParameter(objCommand, "@TranType", strTranType);
							AddIntParameter(objCommand, "@NominalID", intNominalID2);
							AddIntParameter(objCommand, "@AnalysisID", intNominalID1);
							AddDblParameter(objCommand, "@Debit", debit);
							AddDblParameter(objCommand, "@Credit", credit);
							AddCharParameter(objCommand, "@Narration", strNarration);
							AddCharParameter(objCommand, "@HeaderNarration", strHeaderNarration);
							AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
							AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
							AddIntParameter(objCommand, "@ID", intID);
							objCommand.ExecuteNonQuery();

							if (intPeriodNo != 9999) Functions.UpdateNomAnalBalance(objCommand, intNominalID2, credit, debit);
							objCommand.Parameters.Clear();
						}
						else
						{
							objCommand.Parameters.Clear();
							objCommand.CommandText = "DELETE FROM Journal Where ID = @ID ";
							AddIntParameter(objCommand, "@ID", intID);
							objCommand.ExecuteNonQuery();
							objCommand.Parameters.Clear();
						}
					}
					// 2nd reversal
					if (intRecNo == 4)
					{
						Functions.UpdateNomAnalBalance(objCommand, intID, true);
						if (!PracticeYrEnd)
						{
							objCommand.Parameters.Clear();
							objCommand.CommandText = "UPDATE Journal Set DocNO = @DocNO, RefNo = @RefNo, TranDate = @TranDate, " +
								   "PeriodNo = @PeriodNo, CostCentreID = @CostCentreID, TranType = @TranType, NominalID = @NominalID, AnalysisID = @AnalysisID," +
								   "Debit = @Debit, Credit = @Credit, Narration = @Narration, HeaderNarration = @HeaderNarration," +
								   "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn Where ID = @ID";
							if (strTranType == "Accrual")
							{
								debit = dblAmount;
								credit = 0.00;
							}
							else
							{
								debit = 0.00;
								credit = dblAmount;
							}
							AddCharParameter(objCommand, "@DocNO", strDocNO);
							AddCharParameter(objCommand, "@RefNO", strRefNO);
							AddDateParameter(objCommand, "@TranDate", dtTranDate.AddDays(1));
							AddIntParameter(objCommand, "@PeriodNo", intPeriodNo);
							AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
							AddCharParameter(objCommand, "@TranType", strTranType);
							AddIntParameter(objCommand, "@NominalID", intNominalID1);
							AddIntParameter(objCommand, "@AnalysisID", intNominalID2);
							AddDblParameter(objCommand, "@Debit", debit);
							AddDblParameter(objCommand, "@Credit", credit);
							AddCharParameter(objCommand, "@Narration", strNarration);
							AddCharParameter(objCommand, "@HeaderNarration", strHeaderNarration);
							AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
							AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
							AddIntParameter(objCommand, "@ID", intID);
							objCommand.ExecuteNonQuery();

							if (intPeriodNo != 9999) Functions.UpdateNomAnalBalance(objCommand, intNominalID1, credit, debit);
							objCommand.Parameters.Clear();
						}
						else
						{
							objCommand.Parameters.Clear();
							objCommand.CommandText = "DELETE FROM Journal Where ID = @ID ";
							AddIntParameter(objCommand, "@ID", intID);
							objCommand.ExecuteNonQuery();
							objCommand.Parameters.Clear();
						}
					}
				}
						
				catch (Exception e)
				{
					strErrMsg = e.ToString();
					strErrType = "System";
					objTransaction.Rollback();
					objCommand.Dispose();
					return false;
				}
			}
			// when a new reversal need to be added
			if (intTotalRow == 2 && !PracticeYrEnd)
			{
				// A transaction saved with PracticeYrEnd true has only two rows. When the flag is
				// now false, the missing reversal pair is inserted with the same layout as
				// InsertData's third and fourth rows.
				try
				{
					// objCommand is the one used in the loop above and still belongs to the open
					// transaction, so these inserts commit or roll back with the rewrites.
					objCommand.Parameters.Clear();
					strSQL = "INSERT INTO Journal (TranID, DocNO, RefNo, TranDate, PeriodNo, CostCentreID, TranType, TranSubType, NominalID, AnalysisID, Debit, Credit, Narration, HeaderNarration," +
								"CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) " +
								"VALUES (@TranID, @DocNO, @RefNo, @TranDate, @PeriodNo, @CostCentreID, @TranType, @TranSubType," +
								"@NominalID, @AnalysisID, @Debit, @Credit, @Narration, @HeaderNarration," +
								"@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";

					// insert new 1st reversal
					objCommand.CommandText = strSQL;
					if (strTranType == "Accrual")
					{
						debit = 0.00;
						credit = dblAmount;
					}
					else
					{
						debit = dblAmount;
						credit = 0.00;
					}
					AddIntParameter(objCommand, "@TranID", intTranID);
					AddCharParameter(objCommand, "@DocNO", strDocNO);
					AddCharParameter(objCommand, "@RefNO", strRefNO);
					AddDateParameter(objCommand, "@TranDate", dtTranDate.AddDays(1));
					AddIntParameter(objCommand, "@PeriodNo", intPeriodNo);
					AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
					AddCharParameter(objCommand, "@TranType", strTranType);
					AddCharParameter(objCommand, "@TranSubType", "Reversal");
					AddIntParameter(objCommand, "@NominalID", intNominalID2);
					AddIntParameter(objCommand, "@AnalysisID", intNominalID1);
					AddDblParameter(objCommand, "@Debit", debit);
					AddDblParameter(objCommand, "@Credit", credit);
					AddCharParameter(objCommand, "@Narration", strNarration);
					AddCharParameter(objCommand, "@HeaderNarration", strHeaderNarration);
					AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
					AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
					AddIntParameter(objCommand, "@CreatedBy", intCreatedBy);
					AddDateParameter(objCommand, "@CreatedOn", dtCreatedOn);
					objCommand.ExecuteNonQuery();

					if (intPeriodNo != 9999) Functions.UpdateNomAnalBalance(objCommand, intNominalID2, credit, debit);

					// for normal side amount
					objCommand.Parameters.Clear();
					// Reset because the command was passed to Functions.UpdateNomAnalBalance after
					// the previous insert.
					objCommand.CommandText = strSQL;
					if (strTranType == "Accrual")
					{
						debit = dblAmount;
						credit = 0.00;
					}
					else
					{
						debit = 0.00;
						credit = dblAmount;
					}
					AddIntParameter(objCommand, "@TranID", intTranID);
					AddCharParameter(objCommand, "@DocNO", strDocNO);
					AddCharParameter(objCommand, "@RefNO", strRefNO);
					AddDateParameter(objCommand, "@TranDate", dtTranDate.AddDays(1));
					AddIntParameter(objCommand, "@PeriodNo", intPeriodNo);
					AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
					AddCharParameter(objCommand, "@TranType", strTranType);
					AddCharParameter(objCommand, "@TranSubType", "Reversal");
					AddIntParameter(objCommand, "@NominalID", intNominalID1);
					AddIntParameter(objCommand, "@AnalysisID", intNominalID2);
					AddDblParameter(objCommand, "@Debit", debit);
					AddDblParameter(objCommand, "@Credit", credit);
					AddCharParameter(objCommand, "@Narration", strNarration);
					AddCharParameter(objCommand, "@HeaderNarration", strHeaderNarration);
					AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
					AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
					AddIntParameter(objCommand, "@CreatedBy", intCreatedBy);
					AddDateParameter(objCommand, "@CreatedOn", dtCreatedOn);
					objCommand.ExecuteNonQuery();

					if (intPeriodNo != 9999) Functions.UpdateNomAnalBalance(objCommand, intNominalID1, credit, debit);
					objCommand.Parameters.Clear();
				}
				catch (Exception e)
				{
					strErrMsg = e.ToString();
					strErrType = "System";
					objTransaction.Rollback();
					objCommand.Dispose();
					return false;
				}
			}
			// The positional rewrites, any deletions and any new reversals are committed together.
			objTransaction.Commit();
			objCommand.Dispose();
			return true;
		}	
		/*
		 * DeleteData() : Delete the data from the Database
		 * 		   : Deletion can be only made for "Accrual" and "Prepayment" type
		 */		
		public bool DeleteData()
		{
			// Any TranType other than these two exact strings is refused before the database is
			// touched, including case variants and an empty value.
			if (strTranType != "Accrual" && strTranType != "Prepayment")
			{
				strErrMsg = "Plese specify TranType Accrual or Prepayment";
				strErrType = "Validation";
				return false;
			}
			// Collects every row ID of the transaction, originals and reversals alike, before the
			// transaction is opened.
			strSQL = "SELECT ID from Journal where TranType = @TranType and TranID = @TranID Order By ID";
			DataTable strDataTable = new DataTable();
			int intID = 0;
			int intTotalRow;

			// fetch the row id
			try
			{
				objCommand = new SqlCommand(strSQL, objConnection);
				if (objCommand.Connection.State == ConnectionState.Open)
				{
					objCommand.Connection.Close();
				}
				objCommand.Connection.Open();
				AddIntParameter(objCommand, "@TranID", intTranID);
				AddCharParameter(objCommand, "@TranType", strTranType);
				objReader = objCommand.ExecuteReader();

				strDataTable.Columns.Add(new DataColumn("ID", System.Type.GetType("System.Int32")));

				while (objReader.Read()) strDataTable.Rows.Add(new object[] {Convert.ToInt32(objReader["ID"].ToString())});
				
				objReader.Close();
				objCommand.Dispose();
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				strErrType = "System";
				return false;
			}
			// Deleting the row from the Database
			if (objConnection.State == ConnectionState.Open) objConnection.Close();
			objConnection.Open();
			objTransaction = objConnection.BeginTransaction();
			objCommand = new SqlCommand();
			objCommand.Transaction = objTransaction;
			objCommand.Connection = objConnection;
			intTotalRow = strDataTable.Rows.Count;

			try
			{
				// When no rows are found nothing is deleted, and the method still commits and
				// returns true.
				for (int i = 0; i < intTotalRow; i++)
				{
					intID = Convert.ToInt32(strDataTable.Rows[i]["ID"].ToString());
					// Each row's balance call runs before its DELETE through the same command and
					// transaction. A failure partway rolls back the transaction, which undoes the
					// deletes made so far.
					Functions.UpdateNomAnalBalance(objCommand, intID, true);
					objCommand.Parameters.Clear();
					objCommand.CommandText = "DELETE FROM Journal Where ID = @ID ";
					AddIntParameter(objCommand, "@ID", intID);
					objCommand.ExecuteNonQuery();
				}
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				strErrType = "System";
				objTransaction.Rollback();
				objCommand.Dispose();
				return false;
			}
		}
		/*
		 * GetTranID() Get Max TranID from the table
		 */
		public int GetTranID()
		{
			int intMaxID = 0;
			// The next TranID is one more than the highest used for this TranType. Numbering is
			// per type, so an Accrual and a Prepayment can have the same TranID.
			string strSQL = "SELECT MAX(TRANID) AS MAXID FROM JOURNAL WHERE TranType = @TranType";
			try
			{
				objCommand = new SqlCommand(strSQL, objConnection);
				if (objCommand.Connection.State != ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
				AddCharParameter(objCommand, "@TranType", (strTranType));
				objCommand.Connection.Open();
				objReader = objCommand.ExecuteReader();
				if (objReader.Read())
				{
					// MAX over no rows returns one row holding NULL, read here as 0. The first
					// transaction of a type therefore gets 1.
					if (objReader["MAXID"] == DBNull.Value) intMaxID = 0;
					else intMaxID = int.Parse(objReader["MAXID"].ToString());
				}
				objReader.Close();
			
				// Example: when the highest stored TranID is 41, the method returns 42. Nothing
				// reserves the number, so it is used only when a later InsertData writes it.
				intMaxID = intMaxID + 1;
				return intMaxID;
			}
			catch (Exception e) 
			{
				ErrorMsg = e.ToString();
				strErrType = "System";
				// 0 signals failure, because a successful call returns at least 1.
				return 0;
			}
		}
		/*
		 * SetLock() : Insert the row in the Userlock table so that it doesn't get opened by others while editing
		 */
		public bool SetLock()
		{
			bool blnRetValue;
			string strMessage;
			try
			{
                // create instance of the UserLock Class to call it's method
                UserLock objUserLock = new UserLock();
                // The lock uses the same connection as this object, so Connection must be set
                // first.
                objUserLock.Connection = this.Connection;
                objUserLock.UserID = this.LastChangedBy;
                // Any TranType other than "Accrual", including an empty string, is locked under
                // "PR".
                if (TranType == "Accrual") objUserLock.LockCode = "AC";
                else objUserLock.LockCode = "PR";
                // The lock number is TranID, so TranID and TranType must be set before locking,
                // for example after GetTranID or after the caller sets them for a fetched row.
                objUserLock.LockUNO = this.TranID;
                blnRetValue = objUserLock.Insertlock();
                if (blnRetValue == false)
                {
                    // The message passed back is UserLock's ErrorMsg followed by "this " and the
                    // TranType. ErrorType is left unchanged.
                    strMessage = objUserLock.ErrorMsg + "this " + TranType;
                    ErrorMsg = strMessage;
                }
                return blnRetValue;
			}
			catch (Exception ex)
			{
				ErrorMsg = ex.ToString();
				return false;
			}
		}
		/*
		 * ReleaseLock() : Release the locked row from the Userlock table so that it can be opened by others
		 */
		public bool ReleaseLock()
		{
			try
			{
				// create instance of the UserLock Class to call it's method
                UserLock objUserLock = new UserLock();
                objUserLock.Connection = this.Connection;
                objUserLock.UserID = this.LastChangedBy;
                // Builds the lock details from the same properties, in the same way as SetLock.
                // TranType, TranID and LastChangedBy therefore need the values they had when the
                // lock was set.
                if (TranType == "Accrual") objUserLock.LockCode = "AC";
                else objUserLock.LockCode = "PR";
                objUserLock.LockUNO = this.TranID;
                return objUserLock.Releaselock();
			}
			catch (Exception ex)
			{
				ErrorMsg = ex.ToString();
				return false;
			}
		}
    }
	
}
