/*
 * Loads, lists, inserts, updates and deletes rows of the RecurringJournal table through one object
 * whose fields mirror a single row, and takes or releases a user lock on that row. Callers set
 * Connection and the key fields (ID, TranType), then call a method; each database method closes
 * the shared connection if it is open, reopens it, and reports failure by returning false or a
 * default value with ErrorMsg and ErrorType filled in. FetchData fills the fields from one row,
 * and InsertData and UpdateData write them back, so an edit normally runs FetchData, property
 * changes, then UpdateData. Empty strings, zero ints and year-1 dates are the in-memory "no value"
 * markers, and the parameter helpers turn the string and date markers into database NULLs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
  /// <summary>
  /// Holds one recurring journal row as fields plus the SQL to move it to and from the database; a
  /// single instance is not meant for concurrent calls, since every method reuses the same command,
  /// reader and SQL fields.
  /// </summary>
  public class RecurringAccPrepay
  {
    /// <summary>
    /// Shared ADO.NET objects reused by every database method; each method replaces objCommand and
    /// objReader, so values left here from one call are not meaningful in the next.
    /// </summary>
    private SqlDataReader        objReader;
    private SqlConnection        objConnection;
    private String               strSQL;
    private SqlCommand           objCommand;
    private SqlTransaction       objTransaction;
    /// <summary>
    /// Sentinel for "no date": year 1, month 1, day 1, which AddDateParameter sends as NULL and
    /// which the fetch methods use when a date column is NULL.
    /// </summary>
    private DateTime             dtNull;
    //========================================
    //  INITIALISE RECURRING_ACC_PREPAY TABLE VARIABLES
    //========================================
    private void InitDatabaseFields()
    {
      // Sets every row field to its empty marker but leaves intID and intTranID alone, so
      // FetchData can clear old values while keeping the ID it is about to load.
      int intValue     = 0;
      DateTime dtValue = dtNull;
      String strValue  = "";
      Double dblValue  = 0;
      strDocNO         = strValue;
      strRefNO         = strValue;
      dtTranDate       = dtValue;
      strTranType      = strValue;
      strTranSubType   = strValue;
      intNominalID     = intValue;
      strNominalCode   = strValue;
      strNominalDesc   = strValue;
      intAnalysisID    = intValue;
      strAnalysisCode  = strValue;
      strAnalysisDesc  = strValue;
      dblDebit         = dblValue;
      dblCredit        = dblValue;
      strReconciled    = strValue;
      dtReconcileDate  = dtValue;
      strNarration     = strValue;
      strHeaderNarration = strValue;
      strProcessFlag   = strValue;
      dtFirstEntry     = dtValue;
      intNoOfEntries   = intValue;
      strFrequency     = strValue;
      strPutOnHold     = strValue;
      dtLastEntry      = dtValue;
      intEntriesPosted = intValue;
      intCreatedBy     = intValue;
      dtCreatedOn      = dtValue;
      intLastChangedBy = intValue;
      dtLastChangedOn  = dtValue;
      // Error text is cleared only here, which runs in the constructor and at the start of
      // FetchData; the other methods leave an earlier message in place when they succeed.
      strErrMsg        = strValue;
      strErrType       = strValue;
      intCostCentreID  = intValue;
      strCostCentreCode= strValue;
      strCostCentreDesc= strValue;
    }

    /// <summary>
    /// Primary key of the row: the key for FetchData, UpdateData, DeleteData and the lock methods,
    /// and set by InsertData from the new identity value.
    /// </summary>
    private int                  intID;
    public int ID 
    { 
      get{return intID;}
      set{intID = value;}
    }
    /// <summary>
    /// Transaction number within a TranType; InsertData assigns MAX+1 for that type when this is
    /// zero or negative.
    /// </summary>
    private int                  intTranID;
    public int TranID  
    { 
      get{return intTranID;}
      set{intTranID = value;} 
    }
    private String               strDocNO;
    public String DocNO 
    { 
      get{return strDocNO;}
      set{strDocNO = value;}
    }
    private String               strRefNO;
    public String RefNO 
    { 
      get{return strRefNO;}
      set{strRefNO = value;}
    }
    private DateTime             dtTranDate;
    public DateTime TranDate 
    { 
      get{return dtTranDate;}
      set{dtTranDate = value;}
    }
    private String               strTranType;
    public String TranType 
    { 
      get{return strTranType;}
      set{strTranType = value;}
    }
    private String               strTranSubType;
    public String TranSubType 
    { 
      get{return strTranSubType;}
      set{strTranSubType = value;}
    }
    private int                  intNominalID;
    public int NominalID  
    { 
      get{return intNominalID;}
      set{intNominalID = value;}
    }
    private String               strNominalCode;
    public String NominalCode 
    { 
      get{return strNominalCode;}
      set{strNominalCode = value;}
    }
    private String               strNominalDesc;
    public String NominalDesc 
    { 
      get{return strNominalDesc;}
      set{strNominalDesc = value;}
    }
    private int                  intAnalysisID;
    public int AnalysisID  
    { 
      get{return intAnalysisID;}
      set{intAnalysisID = value;}
    }
    private String               strAnalysisCode;
    public String AnalysisCode 
    { 
      get{return strAnalysisCode;}
      set{strAnalysisCode = value;}
    }
    private String               strAnalysisDesc;
    public String AnalysisDesc 
    { 
      get{return strAnalysisDesc;}
      set{strAnalysisDesc = value;}
    }
    private double               dblDebit;
    public double Debit 
    { 
      get{return dblDebit;}
      set{dblDebit = value;}
    }
    private double               dblCredit;
    public double Credit 
    { 
      get{return dblCredit;}
      set{dblCredit = value;}
    }
    private String               strReconciled;
    public String Reconciled 
    { 
      get{return strReconciled;}
      set{strReconciled = value;}
    }
    private DateTime             dtReconcileDate;
    public DateTime ReconcileDate 
    { 
      get{return dtReconcileDate;}
      set{dtReconcileDate = value;}
    }
    private String               strNarration;
    public String Narration 
    { 
      get{return strNarration;}
      set{strNarration = value;}
    }
    private String               strHeaderNarration;
    public String HeaderNarration 
    { 
      get{return strHeaderNarration;}
      set{strHeaderNarration = value;}
    }
    private String               strProcessFlag;
    public String ProcessFlag 
    { 
      get{return strProcessFlag;}
      set{strProcessFlag = value;}
    }
    private DateTime             dtFirstEntry;
    public DateTime FirstEntry 
    { 
      get{return dtFirstEntry;}
      set{dtFirstEntry = value;}
    }
    private int                  intNoOfEntries;
    public int NoOfEntries  
    { 
      get{return intNoOfEntries;}
      set{intNoOfEntries = value;}
    }
    private String               strFrequency;
    public String Frequency 
    { 
      get{return strFrequency;}
      set{strFrequency = value;}
    }
    private String               strPutOnHold;
    public String PutOnHold 
    { 
      get{return strPutOnHold;}
      set{strPutOnHold = value;}
    }
    private DateTime             dtLastEntry;
    public DateTime LastEntry 
    { 
      get{return dtLastEntry;}
      set{dtLastEntry = value;}
    }
    private int                  intEntriesPosted;
    public int EntriesPosted  
    { 
      get{return intEntriesPosted;}
      set{intEntriesPosted = value;}
    }
    private int                  intCreatedBy;
    public int CreatedBy  
    { 
      get{return intCreatedBy;}
      set{intCreatedBy = value;}
    }
    private DateTime             dtCreatedOn;
    public DateTime CreatedOn 
    { 
      get{return dtCreatedOn;}
      set{dtCreatedOn = value;}
    }
    private int                  intLastChangedBy;
    public int LastChangedBy  
    { 
      get{return intLastChangedBy;}
      set{intLastChangedBy = value;}
    }
    private DateTime             dtLastChangedOn;
    public DateTime LastChangedOn 
    { 
      get{return dtLastChangedOn;}
      set{dtLastChangedOn = value;}
    }
    /// <summary>
    /// Filled with the full exception text (type, message, stack) by any method that catches an
    /// exception; SetLock may also put the lock's own message here.
    /// </summary>
    private String               strErrMsg;
    public String ErrorMsg 
    { 
      get{return strErrMsg;}
      set{strErrMsg = value;}
    }
    private String               strErrType;
    public String ErrorType 
    { 
      get{return strErrType;}
      set{strErrType = value;}
    }
    private int                  intCostCentreID;
    public int CostCentreID  
    { 
      get{return intCostCentreID;}
      set{intCostCentreID = value;}
    }
    private String               strCostCentreCode;
    public String CostCentreCode 
    { 
      get{return strCostCentreCode;}
      set{strCostCentreCode = value;}
    }
    private String               strCostCentreDesc;
    public String CostCentreDesc 
    { 
      get{return strCostCentreDesc;}
      set{strCostCentreDesc = value;}
    }
    /// <summary>
    /// Must be assigned before any database method runs; every method uses it directly and opens
    /// and closes it itself.
    /// </summary>
    public SqlConnection Connection
    {
      get {return objConnection;}
      set {objConnection = value;}
    }
    /// <summary>
    /// dtNull is set before InitDatabaseFields runs, because that method copies dtNull into every
    /// date field.
    /// </summary>
    public RecurringAccPrepay()
    {
      objTransaction          = null;
      dtNull                  = new DateTime(1,1,1);
      intID                   = 0;
      intTranID               = 0;
      InitDatabaseFields();
    }
    /// <summary>
    /// A date whose year is above 1 is sent as is; the year-1 sentinel becomes NULL, so unset dates
    /// are stored as NULL rather than as the minimum date.
    /// </summary>
    private void AddDateParameter(SqlCommand objCmd, String strParameterName, DateTime dtValue)
    {
      objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
      objCmd.Parameters[strParameterName].Value = dtValue.Year>1 ? dtValue:Convert.DBNull;
    }

    /// <summary>
    /// An empty string is sent as NULL, so a field left at "" writes NULL into its column.
    /// </summary>
    private void AddCharParameter(SqlCommand objCmd, String strParameterName, String strValue)
    {
      strValue.Trim();
      objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
      objCmd.Parameters[strParameterName].Value = strValue.Length>0 ? strValue:Convert.DBNull;
    }

    /// <summary>
    /// Zero is sent as the number zero, not NULL, so unset ints such as CostCentreID or AnalysisID
    /// are stored as 0.
    /// </summary>
    private void AddIntParameter(SqlCommand objCmd, String strParameterName, int intValue)
    {
      objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
      objCmd.Parameters[strParameterName].Value = intValue;
    }

    private void AddDblParameter(SqlCommand objCmd, String strParameterName, double dblValue)
    {
      objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
      objCmd.Parameters[strParameterName].Value = dblValue;
    }

    /// <summary>
    /// Returns every RecurringJournal row whose TranType equals the TranType property, shaped for a
    /// grid; on an exception it returns the rows read so far and sets ErrorMsg, so callers should
    /// check ErrorMsg rather than an empty table.
    /// </summary>
    public DataTable FetchGridData()
    {
      DataTable dtbl = new DataTable();
      strSQL = "SELECT RJ.ID, RJ.DocNO, RJ.RefNO, RJ.CostCentreID, RJ.TranDate, RJ.TranType, ";
      strSQL+= "RJ.TranSubType, RJ.NominalID, RJ.AnalysisID, RJ.Debit, RJ.Credit, ";
      strSQL+= "RJ.Reconciled, RJ.ReconcileDate, RJ.Narration, RJ.HeaderNarration, RJ.ProcessFlag, ";
      strSQL+= "RJ.FirstEntry, RJ.NoOfEntries, RJ.Frequency, RJ.PutOnHold, ";
      strSQL+= "RJ.LastEntry, RJ.EntriesPosted, N.Code as NominalCode, ";
      strSQL+= "N.Description as NominalDesc, A.Code as AnalysisCode, ";
      strSQL+= "A.Description as AnalysisDesc ";
      strSQL+= "FROM RecurringJournal RJ ";
      strSQL+= "Left Join NominalAnalysis N on RJ.NominalID = N.ID ";
      strSQL+= "Left Join NominalAnalysis A on RJ.AnalysisID = A.ID ";
      // TranType must be set first; if it is empty the parameter is NULL, and under the default
      // NULL comparison rules the filter then matches no rows.
      strSQL+= "WHERE TranType = @TranType ";

      try
      {
        objCommand             = new SqlCommand(strSQL, objConnection);
        // Closing and reopening ensures the command starts from a freshly opened connection
        // whatever state an earlier call left it in.
        if (objCommand.Connection.State != ConnectionState.Closed) 
        {
          objCommand.Connection.Close();
        }
        objCommand.Connection.Open();
        AddCharParameter(objCommand, "@TranType", strTranType);
        objReader              = objCommand.ExecuteReader();
        // Column order here must match the order of the object array passed to Rows.Add below,
        // because Rows.Add assigns values by position.
        dtbl.Columns.Add("ID", System.Type.GetType("System.Int32"));
        dtbl.Columns.Add("DocNO", System.Type.GetType("System.String"));
        dtbl.Columns.Add("RefNO", System.Type.GetType("System.String"));
        dtbl.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
        dtbl.Columns.Add("TranType", System.Type.GetType("System.String"));
        dtbl.Columns.Add("TranSubType", System.Type.GetType("System.String"));
        dtbl.Columns.Add("Debit", System.Type.GetType("System.Decimal"));
        dtbl.Columns.Add("Credit", System.Type.GetType("System.Decimal"));
        dtbl.Columns.Add("Reconciled", System.Type.GetType("System.String"));
        dtbl.Columns.Add("ReconcileDate", System.Type.GetType("System.DateTime"));
        dtbl.Columns.Add("Narration", System.Type.GetType("System.String"));
        dtbl.Columns.Add("HeaderNarration", System.Type.GetType("System.String"));
        dtbl.Columns.Add("ProcessFlag", System.Type.GetType("System.String"));
        dtbl.Columns.Add("FirstEntry", System.Type.GetType("System.DateTime"));
        dtbl.Columns.Add("NoOfEntries", System.Type.GetType("System.Int32"));
        dtbl.Columns.Add("Frequency", System.Type.GetType("System.String"));
        dtbl.Columns.Add("PutOnHold", System.Type.GetType("System.String"));
        dtbl.Columns.Add("LastEntry", System.Type.GetType("System.DateTime"));
        dtbl.Columns.Add("EntriesPosted", System.Type.GetType("System.Int32"));
        // NominalDesc and AnalysisDesc in the table hold code and description joined together, not
        // the description alone; the ID columns for nominal and analysis are not included.
        dtbl.Columns.Add("NominalDesc", System.Type.GetType("System.String"));
        dtbl.Columns.Add("AnalysisDesc", System.Type.GetType("System.String"));
        dtbl.Columns.Add("CostCentreID", System.Type.GetType("System.Int32"));
        while (objReader.Read())
        {
          // A NULL CostCentreID makes Convert.ToInt32 throw, which is caught and turned into 0;
          // this writes the instance field, so after the loop CostCentreID holds the last row's
          // value.
          try
          {
            intCostCentreID   = Convert.ToInt32(objReader["CostCentreID"]);
          }
          catch
          {
            intCostCentreID   = 0;
          }
          // Local date variables shadow the fields of the same name, so reading the grid does not
          // change the object's TranDate or ReconcileDate, unlike CostCentreID above.
          DateTime dtTranDate;
          // DBNull converts to an empty string, so a NULL date fails the length test and becomes
          // the year-1 sentinel instead of being parsed.
          if (objReader["TranDate"].ToString().Length>0) dtTranDate = Convert.ToDateTime(objReader["TranDate"].ToString()); else dtTranDate = dtNull;
          DateTime dtReconcileDate;
          if (objReader["ReconcileDate"].ToString().Length>0) dtReconcileDate = Convert.ToDateTime(objReader["ReconcileDate"].ToString()); else dtReconcileDate = dtNull;
          DateTime dtFrstEntry;
          if (objReader["FirstEntry"].ToString().Length>0) dtFrstEntry = Convert.ToDateTime(objReader["FirstEntry"].ToString()); else dtFrstEntry = dtNull;
          DateTime dtLstEntr;
          if (objReader["LastEntry"].ToString().Length>0) dtLstEntr = Convert.ToDateTime(objReader["LastEntry"].ToString()); else dtLstEntr = dtNull;

          // For a nominal code of "4000" with description "Sales" the NominalDesc cell becomes
          // "4000    Sales" with four spaces; when the left join finds no match both parts are
          // empty and only the four spaces remain.
          dtbl.Rows.Add(new object[] {Convert.ToInt32(objReader["ID"]), 
                                        Convert.ToString(objReader["DocNO"]), 
                                        Convert.ToString(objReader["RefNO"]), 
                                        dtTranDate, 
                                        Convert.ToString(objReader["TranType"]), 
                                        Convert.ToString(objReader["TranSubType"]), 
                                        Convert.ToDecimal(objReader["Debit"]), 
                                        Convert.ToDecimal(objReader["Credit"]), 
                                        Convert.ToString(objReader["Reconciled"]), 
                                        dtReconcileDate, 
                                        Convert.ToString(objReader["Narration"]), 
                                        Convert.ToString(objReader["HeaderNarration"]), 
                                        Convert.ToString(objReader["ProcessFlag"]), 
                                        dtFrstEntry, 
                                        Convert.ToInt32(objReader["NoOfEntries"]), 
                                        Convert.ToString(objReader["Frequency"]), 
                                        Convert.ToString(objReader["PutOnHold"]),
                                        dtLstEntr, 
                                        Convert.ToInt32(objReader["EntriesPosted"]), 
                                        Convert.ToString(objReader["NominalCode"])+"    "+Convert.ToString(objReader["NominalDesc"]),
                                        Convert.ToString(objReader["AnalysisCode"])+"    "+Convert.ToString(objReader["AnalysisDesc"]),
                                        intCostCentreID});
        }
        objReader.Close();
        objCommand.Dispose();
      }
      catch (Exception er)
      {
        strErrMsg = er.ToString();
        strErrType = "System";
      }
      return dtbl;
    }

    /// <summary>
    /// Clears the fields and loads the row whose ID equals the ID property; returns true even when
    /// no row matches, leaving the fields at their empty markers, and false only on an exception.
    /// </summary>
    public bool FetchData()
    {
      InitDatabaseFields();

      strSQL = "SELECT RJ.TranID, RJ.DocNO, RJ.RefNO, RJ.CostCentreID, RJ.TranDate, RJ.TranType, ";
      strSQL+= "RJ.TranSubType, RJ.NominalID, RJ.AnalysisID, RJ.Debit, RJ.Credit, RJ.Reconciled, ";
      strSQL+= "RJ.ReconcileDate, RJ.Narration, RJ.HeaderNarration, RJ.ProcessFlag, RJ.FirstEntry, RJ.NoOfEntries, ";
      strSQL+= "RJ.Frequency, RJ.PutOnHold, RJ.LastEntry, RJ.EntriesPosted, RJ.CreatedBy, ";
      strSQL+= "RJ.CreatedOn, RJ.LastChangedBy, RJ.LastChangedOn, N.Code as NominalCode, ";
      strSQL+= "N.Description as NominalDesc, A.Code as AnalysisCode, A.Description as AnalysisDesc, ";
      strSQL+= "CC.Code CostCentreCode, CC.Description as CostCentreDesc ";
      strSQL+= "FROM RecurringJournal RJ ";
      strSQL+= "Left Join NominalAnalysis N on RJ.NominalID = N.ID ";
      strSQL+= "Left Join NominalAnalysis A on RJ.AnalysisID = A.ID ";
      strSQL+= "Left Join CostCentre CC on RJ.CostCentreID = CC.ID ";
      strSQL+= "Where RJ.ID = @ID";

      try
      {
        objCommand             = new SqlCommand(strSQL, objConnection);
        if (objCommand.Connection.State != ConnectionState.Closed) 
        {
          objCommand.Connection.Close();
        }
        // Only the ID parameter is needed; the joins fill in codes and descriptions for nominal,
        // analysis and cost centre.
        AddIntParameter(objCommand, "@ID", intID);
        objCommand.Connection.Open();
        objReader              = objCommand.ExecuteReader();
        // Only the first row is read, which is enough because ID is the key.
        if(objReader.Read())
        {
          // Convert.ToString turns a NULL column into an empty string, so these string fields need
          // no NULL test.
          strDocNO             = Convert.ToString(objReader["DocNO"]);        
          strRefNO             = Convert.ToString(objReader["RefNO"]);        
          strTranType          = Convert.ToString(objReader["TranType"]);        
          strTranSubType       = Convert.ToString(objReader["TranSubType"]);        
          strReconciled        = Convert.ToString(objReader["Reconciled"]);        
          strNarration         = Convert.ToString(objReader["Narration"]);      
          strHeaderNarration   = Convert.ToString(objReader["HeaderNarration"]);      
          strProcessFlag       = Convert.ToString(objReader["ProcessFlag"]);      
          strFrequency         = Convert.ToString(objReader["Frequency"]);      
          strPutOnHold         = Convert.ToString(objReader["PutOnHold"]);        
          strNominalCode       = Convert.ToString(objReader["NominalCode"]);        
          strNominalDesc       = Convert.ToString(objReader["NominalDesc"]);        
          strAnalysisCode      = Convert.ToString(objReader["AnalysisCode"]);        
          strAnalysisDesc      = Convert.ToString(objReader["AnalysisDesc"]);        

          // Each NULL column fails its length test and is skipped, leaving the value set by
          // InitDatabaseFields: the year-1 sentinel for dates and 0 for numbers.
          if(objReader["TranDate"].ToString().Length>0        ) dtTranDate         = Convert.ToDateTime(objReader["TranDate"].ToString());
          if(objReader["ReconcileDate"].ToString().Length>0   ) dtReconcileDate    = Convert.ToDateTime(objReader["ReconcileDate"].ToString());
          if(objReader["FirstEntry"].ToString().Length>0      ) dtFirstEntry       = Convert.ToDateTime(objReader["FirstEntry"].ToString());
          if(objReader["LastEntry"].ToString().Length>0       ) dtLastEntry        = Convert.ToDateTime(objReader["LastEntry"].ToString());
          if(objReader["CreatedOn"].ToString().Length>0       ) dtCreatedOn        = Convert.ToDateTime(objReader["CreatedOn"].ToString());
          if(objReader["LastChangedOn"].ToString().Length>0   ) dtLastChangedOn    = Convert.ToDateTime(objReader["LastChangedOn"].ToString());
          // TranID is set only when the column has a value; otherwise the value already in
          // intTranID is kept, since InitDatabaseFields does not reset it.
          if(objReader["TranID"].ToString().Length>0          ) intTranID          = Convert.ToInt32(objReader["TranID"].ToString());
          if(objReader["NominalID"].ToString().Length>0       ) intNominalID       = Convert.ToInt32(objReader["NominalID"].ToString());
          if(objReader["AnalysisID"].ToString().Length>0      ) intAnalysisID      = Convert.ToInt32(objReader["AnalysisID"].ToString());
          if(objReader["NoOfEntries"].ToString().Length>0     ) intNoOfEntries     = Convert.ToInt32(objReader["NoOfEntries"].ToString());
          if(objReader["EntriesPosted"].ToString().Length>0   ) intEntriesPosted   = Convert.ToInt32(objReader["EntriesPosted"].ToString());
          if(objReader["CreatedBy"].ToString().Length>0       ) intCreatedBy       = Convert.ToInt32(objReader["CreatedBy"].ToString());
          if(objReader["LastChangedBy"].ToString().Length>0   ) intLastChangedBy   = Convert.ToInt32(objReader["LastChangedBy"].ToString());
          if(objReader["CostCentreID"].ToString().Length>0    ) intCostCentreID    = Convert.ToInt32(objReader["CostCentreID"]);
          if(objReader["CostCentreCode"].ToString().Length>0  ) strCostCentreCode  = Convert.ToString(objReader["CostCentreCode"]);
          if(objReader["CostCentreDesc"].ToString().Length>0  ) strCostCentreDesc  = Convert.ToString(objReader["CostCentreDesc"]);
          if(objReader["Debit"].ToString().Length>0           ) dblDebit           = Convert.ToDouble(objReader["Debit"]);
          if(objReader["Credit"].ToString().Length>0          ) dblCredit          = Convert.ToDouble(objReader["Credit"]);
        }
        objReader.Close();
        objCommand.Dispose();
        return true;
      }
      catch(Exception er)
      {
        ErrorMsg = er.ToString();
        strErrType = "System";
        return false;
      }
    }

    /// <summary>
    /// Returns the next free transaction number for the current TranType without storing it:
    /// MAX(TranID) for that type plus one, or 0 if the query fails.
    /// </summary>
    public int GetTranID()
    {
      // This local intID shadows the ID field, so the method never changes the object's ID.
      int intID=0;
      String strSQL;

      strSQL  = "SELECT MAX(TRANID) AS MAXID FROM RecurringJournal WHERE TranType = @TranType";
      try
      {
        objCommand             = new SqlCommand(strSQL, objConnection);
        if (objCommand.Connection.State != ConnectionState.Closed) 
        {
          objCommand.Connection.Close();
        }
        AddCharParameter(objCommand, "@TranType", strTranType);
        objCommand.Connection.Open();
        objReader              = objCommand.ExecuteReader();
        // The aggregate query always yields one row; MAX is NULL when no row has this TranType,
        // which gives 0 here and 1 after the increment.
        while (objReader.Read())
        {
          if (objReader["MAXID"] == System.DBNull.Value) intID = 0; else intID = int.Parse(objReader["MAXID"].ToString());
        }
        objReader.Close();
        // Traced: a maximum of 7 returns 8; no rows returns 1; a maximum of -3 becomes -2 here and
        // -1 after the next line.
        if (intID<0) intID++;
        intID++;
        return intID;
      }
      catch (Exception er)
      {
        ErrorMsg = er.ToString();
        strErrType = "System";
        return 0;
      }
    }

    /// <summary>
    /// Inserts the fields as a new row inside a transaction, assigns TranID first if it is not set,
    /// and stores the new identity value in ID; returns false with ErrorMsg set on any exception.
    /// </summary>
    public bool InsertData()
    {
      objReader                 = null;
      try
      {
        // The connection is closed if open so that BeginTransaction starts on a fresh connection
        // with no earlier reader or transaction attached.
        if(objConnection.State == ConnectionState.Open) objConnection.Close();
        objConnection.Open();
        objTransaction          = objConnection.BeginTransaction();
        objCommand              = new SqlCommand();
        // Every command on a connection with an open transaction must be enlisted in it, so this
        // command carries the transaction for both the MAX query and the insert.
        objCommand.Transaction  = objTransaction;
        objCommand.Connection   = objConnection;
        String strSQL;

        //===========================================
        // GET NEXT TRAN ID FOR NEW TRANSACTION
        //===========================================
        if (intTranID <= 0)
        {
          // Only runs when intTranID is zero or negative; a caller that sets TranID keeps it. The
          // lookup runs inside the insert's transaction on the same connection.
          strSQL                  = "SELECT MAX(TRANID) AS MAXID FROM RecurringJournal ";
          strSQL                 += "WHERE TranType = @TranType ";
          objCommand.Parameters.Clear();
          objCommand.CommandText  = strSQL;
          AddCharParameter(objCommand, "@TranType",           strTranType);
          objReader               = objCommand.ExecuteReader();
          // Starts at 1 for a TranType with no rows; otherwise a MAX of 12 gives 13.
          intTranID               = 1;
          if (objReader.Read()) if (objReader["MAXID"] != System.DBNull.Value) intTranID = Convert.ToInt32(objReader["MAXID"])+1;    
          // The reader must be closed before the same command runs again, since the connection
          // allows one open reader at a time.
          objReader.Close();
        }

        //========================================
        //  INSERT RECURRING JOURNAL TABLE 
        //========================================
        strSQL                   = "INSERT INTO RecurringJournal (";
        strSQL                  += "TranID, DocNO, RefNo, CostCentreID, TranDate, ";
        strSQL                  += "TranType, ";
        strSQL                  += "TranSubType, NominalID, AnalysisID, Debit, Credit, Reconciled, ReconcileDate, ";
        strSQL                  += "Narration, ";
        strSQL                  += "HeaderNarration, ";
        strSQL                  += "ProcessFlag, FirstEntry, NoOfEntries, Frequency, PutOnHold, ";
        strSQL                  += "LastEntry, EntriesPosted, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
        strSQL                  += "VALUES ";
        strSQL                  += "(@TranID, @DocNO, @RefNo, @CostCentreID, @TranDate, ";
        strSQL                  += "@TranType, ";
        strSQL                  += "@TranSubType, @NominalID, @AnalysisID, @Debit, @Credit, @Reconciled, @ReconcileDate, ";
        strSQL                  += "@Narration, ";
        strSQL                  += "@HeaderNarration, ";
        strSQL                  += "@ProcessFlag, @FirstEntry, @NoOfEntries, @Frequency, @PutOnHold, ";
        strSQL                  += "@LastEntry, @EntriesPosted, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) ";
        // The trailing SELECT returns the identity value generated by the insert in the same
        // batch, which is why the command is run with ExecuteReader below.
        strSQL                  += "SELECT @@IDENTITY AS ID";
        objCommand.Parameters.Clear();
        objCommand.CommandText  = strSQL;
        // Parameters bind by name, so their order need not follow the column list in the SQL.
        AddIntParameter(objCommand, "@TranID",              intTranID);
        AddCharParameter(objCommand, "@DocNO",              strDocNO);
        AddCharParameter(objCommand, "@RefNO",              strRefNO);
        AddIntParameter(objCommand, "@CostCentreID",        intCostCentreID);
        AddDateParameter(objCommand, "@TranDate",           dtTranDate);
        AddCharParameter(objCommand, "@TranType",           strTranType);
        AddCharParameter(objCommand, "@TranSubType",        strTranSubType);
        AddIntParameter(objCommand, "@NominalID",           intNominalID);
        AddIntParameter(objCommand, "@AnalysisID",          intAnalysisID);
        AddDblParameter(objCommand, "@Debit",               dblDebit);
        AddDblParameter(objCommand, "@Credit",              dblCredit);
        AddCharParameter(objCommand, "@Reconciled",         strReconciled);
        AddDateParameter(objCommand, "@ReconcileDate",      dtReconcileDate);
        AddCharParameter(objCommand, "@Narration",          strNarration);
        AddCharParameter(objCommand, "@HeaderNarration",    strHeaderNarration);
        AddCharParameter(objCommand, "@ProcessFlag",        strProcessFlag);
        AddDateParameter(objCommand, "@FirstEntry",         dtFirstEntry);
        AddIntParameter(objCommand, "@NoOfEntries",         intNoOfEntries);
        AddCharParameter(objCommand, "@Frequency",          strFrequency);
        AddCharParameter(objCommand, "@PutOnHold",          strPutOnHold);
        AddDateParameter(objCommand, "@LastEntry",          dtLastEntry);
        AddIntParameter(objCommand, "@EntriesPosted",       intEntriesPosted);
        AddIntParameter(objCommand, "@LastChangedBy",          intLastChangedBy);
        AddDateParameter(objCommand, "@LastChangedOn",       dtLastChangedOn);
        AddIntParameter(objCommand, "@CreatedBy",       intCreatedBy);
        AddDateParameter(objCommand, "@CreatedOn",       dtCreatedOn);
        objReader               = objCommand.ExecuteReader();
        // The new row's identity value becomes this object's ID, so UpdateData, DeleteData and the
        // locks can follow straight after an insert.
        if (objReader.Read()) intID = Convert.ToInt32(objReader["ID"]);
        objReader.Close();
        objCommand.Parameters.Clear();
        // Commit comes after the reader is closed, because the connection cannot commit while a
        // reader is still open on it.
        objTransaction.Commit();
        objCommand.Dispose();
        return true;
      }
      catch (Exception er)
      {
        strErrMsg   = er.ToString();
        strErrType  = "System";
        if (objCommand != null) objCommand.Dispose();
        return false;
      }
    }

    /// <summary>
    /// Overwrites every column except CreatedBy and CreatedOn from the current fields for the row
    /// with this ID, so load the row with FetchData first or unset fields will write NULLs and
    /// zeros.
    /// </summary>
    public bool UpdateData()
    {
      try
      {
        if(objConnection.State == ConnectionState.Open) objConnection.Close();
        objConnection.Open();
        objTransaction            = objConnection.BeginTransaction();
        objCommand                = new SqlCommand();
        objCommand.Transaction    = objTransaction;
        objCommand.Connection     = objConnection;

        objCommand.CommandText  = "UPDATE RecurringJournal "; 
        objCommand.CommandText += "Set ";
        objCommand.CommandText += "TranID = @TranID, ";
        objCommand.CommandText += "DocNO = @DocNO, ";
        objCommand.CommandText += "RefNO = @RefNO, ";
        objCommand.CommandText += "CostCentreID = @CostCentreID, ";
        objCommand.CommandText += "TranDate = @TranDate, ";
        objCommand.CommandText += "TranType = @TranType, ";
        objCommand.CommandText += "TranSubType = @TranSubType, ";
        objCommand.CommandText += "NominalID = @NominalID, ";
        objCommand.CommandText += "AnalysisID = @AnalysisID, ";
        objCommand.CommandText += "Debit = @Debit, ";
        objCommand.CommandText += "Credit = @Credit, ";
        objCommand.CommandText += "Reconciled = @Reconciled, ";
        objCommand.CommandText += "ReconcileDate = @ReconcileDate, ";
        objCommand.CommandText += "Narration = @Narration, ";
        objCommand.CommandText += "HeaderNarration = @HeaderNarration, ";
        objCommand.CommandText += "ProcessFlag = @ProcessFlag, ";
        objCommand.CommandText += "FirstEntry = @FirstEntry, ";
        objCommand.CommandText += "NoOfEntries = @NoOfEntries, ";
        objCommand.CommandText += "Frequency = @Frequency, ";
        objCommand.CommandText += "PutOnHold = @PutOnHold, ";
        objCommand.CommandText += "LastEntry = @LastEntry, ";
        objCommand.CommandText += "EntriesPosted = @EntriesPosted, ";
        objCommand.CommandText += "LastChangedBy = @LastChangedBy, ";
        objCommand.CommandText += "LastChangedOn = @LastChangedOn ";
        // If no row has this ID nothing changes and the method still returns true, because the
        // affected-row count from ExecuteNonQuery is not checked.
        objCommand.CommandText += "Where ID = @ID" ;

        AddIntParameter(objCommand, "@ID",                  intID);
        AddIntParameter(objCommand, "@TranID",              intTranID);
        AddCharParameter(objCommand, "@DocNO",              strDocNO);
        AddCharParameter(objCommand, "@RefNO",              strRefNO);
        AddIntParameter(objCommand, "@CostCentreID",        intCostCentreID);
        AddDateParameter(objCommand, "@TranDate",           dtTranDate);
        AddCharParameter(objCommand, "@TranType",           strTranType);
        AddCharParameter(objCommand, "@TranSubType",        strTranSubType);
        AddIntParameter(objCommand, "@NominalID",           intNominalID);
        AddIntParameter(objCommand, "@AnalysisID",          intAnalysisID);
        AddDblParameter(objCommand, "@Debit",               dblDebit);
        AddDblParameter(objCommand, "@Credit",              dblCredit);
        AddCharParameter(objCommand, "@Reconciled",         strReconciled);
        AddDateParameter(objCommand, "@ReconcileDate",      dtReconcileDate);
        AddCharParameter(objCommand, "@Narration",          strNarration);
        AddCharParameter(objCommand, "@HeaderNarration",    strHeaderNarration);
        AddCharParameter(objCommand, "@ProcessFlag",        strProcessFlag);
        AddDateParameter(objCommand, "@FirstEntry",         dtFirstEntry);
        AddIntParameter(objCommand, "@NoOfEntries",         intNoOfEntries);
        AddCharParameter(objCommand, "@Frequency",          strFrequency);
        AddCharParameter(objCommand, "@PutOnHold",          strPutOnHold);
        AddDateParameter(objCommand, "@LastEntry",          dtLastEntry);
        AddIntParameter(objCommand, "@EntriesPosted",       intEntriesPosted);
        AddIntParameter(objCommand, "@LastChangedBy",          intLastChangedBy);
        AddDateParameter(objCommand, "@LastChangedOn",       dtLastChangedOn);
        objCommand.ExecuteNonQuery();
        objCommand.Parameters.Clear();
        objTransaction.Commit();
        objCommand.Dispose();
        return true;
      }
      catch(Exception er)
      {
        strErrMsg   = er.ToString();
        strErrType  = "System";
        if (objCommand != null) objCommand.Dispose();
        return false;
      }
    }

    /// <summary>
    /// Deletes the row whose ID equals the ID property inside its own transaction; returns true
    /// even when no row matched.
    /// </summary>
    public bool DeleteData()
    {
      try
      {
        if(objConnection.State == ConnectionState.Open) objConnection.Close();
        objConnection.Open();
        objTransaction           = objConnection.BeginTransaction();
        objCommand               = new SqlCommand();
        objCommand.Transaction   = objTransaction;
        objCommand.Connection    = objConnection;
        objCommand.CommandText   = "DELETE FROM RecurringJournal WHERE ID = @ID";
        AddIntParameter(objCommand,"@ID",intID);
        objCommand.ExecuteNonQuery();
        objCommand.Parameters.Clear();
        objTransaction.Commit();
        objCommand.Dispose();
        return true;
      }
      catch(Exception er)
      {
        strErrMsg   = er.ToString();
        strErrType  = "System";
        if (objCommand != null) objCommand.Dispose();
        return false;
      }
    }

    /// <summary>
    /// Takes an edit lock on this row through UserLock with lock code "RJ", the row ID and
    /// LastChangedBy as the user; returns false with ErrorMsg set if the lock is refused or an
    /// exception occurs.
    /// </summary>
    public bool SetLock()
    {
      try
      {
        bool bResult;
        UserLock clsLock = new UserLock();
        clsLock.Connection = objConnection;
        // LastChangedBy stands for the current user here, so it must be set before calling, as
        // must ID.
        clsLock.UserID = LastChangedBy;
        clsLock.LockCode = "RJ"; 
        clsLock.LockUNO = ID;

        bResult = clsLock.Insertlock();
        if (bResult==false)
        {
          // The lock's own message comes first, followed by the text about the Recurring Journal,
          // to form the message shown to the user.
          ErrorMsg = clsLock.ErrorMsg + "\nis already working on Recurring Journal"   ;
        }
        return bResult;
      }
      catch(Exception er)
      {
        ErrorMsg = er.ToString();
        return false;
      }
    }

    /// <summary>
    /// Releases the lock using the same code "RJ", ID and LastChangedBy values that SetLock passes,
    /// so ID and LastChangedBy must still hold the values used when the lock was taken.
    /// </summary>
    public bool ReleaseLock()
    {
      try
      {
        UserLock clsLock = new UserLock();
        clsLock.Connection = objConnection;
        clsLock.UserID = LastChangedBy;
        clsLock.LockCode = "RJ"; 
        clsLock.LockUNO = ID;

        return clsLock.Releaselock();
      }
      catch(Exception er)
      {
        ErrorMsg = er.ToString();
        return false;
      }
    }

  }
}
