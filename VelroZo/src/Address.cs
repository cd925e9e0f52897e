/*
 * Keeps one address in memory, moves it to and from the Address table of a SQL Server database,
 * and answers the questions callers ask about it: does it exist, is it a duplicate, and may it be
 * deleted. The same class also builds the e-mail and mobile-number pick lists for mailings and
 * text groups, and turns recipient names into e-mail addresses. Database methods use the
 * connection supplied through Connection, and most build their command in the shared objSQlComm
 * field. Most of them close the connection if it is open, open it, run one command and close it
 * again, so calls on one instance run one after another. Inserts, updates and deletes each run in
 * their own transaction, kept in sqlTran and rolled back on a SqlException. Handled failures come
 * back as false, 0, -1 or an empty table, with the text in ErrorMsg; to delete an address, a
 * caller sets ID, calls IsAddressDeletable, then DeleteData.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections;

namespace VelroZo
{
	/// <summary>
	/// objSQlComm and sqlTran are single fields that each call overwrites, so one instance should
	/// run one database call at a time. A second call started before the first returns would
	/// replace the first call's command and transaction references, and the first call's cleanup
	/// would then close or dispose objects that now belong to the second.
	/// </summary>
	public class Address
	{
		/// <summary>
		/// Identity key of the row in Address. 0 means "no stored row". It is the start value, the
		/// value InsertData leaves for an all-blank address, and the value GetDuplicateAddressID
		/// returns when nothing matches. GetDuplicateAddressIDNew can also leave -1 here.
		/// </summary>
		private int intID;
		/// <summary>
		/// Random number drawn by GenerateID during an insert and written to the RefID column.
		/// GetID uses it to find the ID of the row this object just inserted. FetchData reads it
		/// back and treats a NULL column as 0.
		/// </summary>
		private int intRefID;
		/// <summary>
		/// The three ID fields sit beside the name fields City1, County1 and Country1 and go to
		/// separate columns. The blank-address tests in InsertData and both GetDuplicateAddressID
		/// methods look only at these IDs, while every duplicate WHERE clause compares the names.
		/// The caller must keep the IDs and names in agreement, or the two kinds of test give
		/// different answers.
		/// </summary>
		private int intCityID1;
		private int intCountyID1;
		private int intCountryID1;
		/// <summary>
		/// The four address lines are stored in columns Addr11 to Addr14; the column names differ
		/// from the property names Address11 to Address14. Both GetDuplicateAddressID methods
		/// compare these lines byte for byte with binary_checksum, while the IsDuplicate methods
		/// use plain equality.
		/// </summary>
		private string strAddress11;
		private string strAddress12;
		private string strAddress13;
		private string strAddress14;
		private string strCity1;
		private string strCounty1;
		/// <summary>
		/// Stored in the PostCode1 column. It is compared by both GetDuplicateAddressID methods and
		/// tested for blanks by GetBlankAddressID; IsDuplicateNameAddress and IsDuplicateAddress
		/// leave it out of their match.
		/// </summary>
		private string strPostCode1;
		private string strCountry1;
        /// <summary>
        /// Written to the Assigned column on every insert and update. FetchData reads it back
        /// trimmed, and a NULL column loads as "" rather than the "Yes" default.
        /// </summary>
        private string strAssigned;

        /// <summary>
        /// Set elsewhere by the application. They decide whether the PTax, CTax and RAP tables are
        /// checked before deletion.
        /// </summary>
        public static bool PTaxUser = false;
        public static bool RAPUser = false;
        public static bool CTaxUser = false;
        /// <summary>
        /// Nine flags for the optional tables named in IsAddressDeletable, one per index from 0 to
        /// 8.
        /// </summary>
        public static bool[] tablesExist = new bool[9];

		/// <summary>
		/// Written to CreatedBy and LastChangedBy. InitializeFieldValue resets it to 0, and so does
		/// FetchData, which calls InitializeFieldValue. After loading a row, UserID must be set
		/// again before UpdateData, or the change is recorded against user 0.
		/// </summary>
		private int intUserID;
		/// <summary>
		/// Never created or disposed here: it comes from the Connection setter. Every database
		/// method reads it without a null check, so the setter must run before the first call. On
		/// their normal path, methods close it before returning.
		/// </summary>
		private SqlConnection sqlConn;
		/// <summary>
		/// Command reference shared by most methods. Each call replaces it with a new SqlCommand,
		/// so parameters never carry over from one call to the next. On most exit paths it is
		/// disposed before the method returns.
		/// </summary>
		private SqlCommand objSQlComm ;
        /// <summary>
        /// Holds the last transaction begun by an insert, update or delete. It stays set after
        /// Commit, which is why every catch block tests its Connection before rolling back.
        /// </summary>
        private SqlTransaction sqlTran;
        /// <summary>
        /// Holds the last error text. Methods set it on failure, but only InitializeFieldValue and
        /// the public setter clear it, so a message from an earlier call can still be here after a
        /// later call succeeds.
        /// </summary>
        private string strErrMsg;

		/// <summary>
		/// Starts with ID 0 and no connection or command, then resets every other field. Connection
		/// must be assigned before any database method runs.
		/// </summary>
		public Address()
		{
			intID=0;
			sqlConn = null;
			objSQlComm = null ;
			InitializeFieldValue();
		}
		
		/// <summary>
		/// Resets every field except ID and the connection. Assigned defaults to "Yes".
		/// </summary>
		public void InitializeFieldValue()
		{
			// Every text field becomes "" rather than null. The duplicate searches depend on this:
			// they test == "" to choose the IS NULL/'' clause, and a null field would take the
			// parameter branch instead.
			intRefID = 0 ;
			strAddress11 = "" ;
			strAddress12 = "" ;
			strAddress13 = "" ;
			strAddress14 = "" ;
			intCityID1 = 0;
			strCity1 = "" ;
			intCountyID1 = 0 ;
			strCounty1 = "" ;
			strPostCode1 = "" ;
			intCountryID1 = 0 ;
			strCountry1 = "" ;
			strAssigned = "Yes";
			// UserID and the error text are cleared as well, so a reload through FetchData drops
			// any user set earlier and any message from the HasData check it runs first.
			intUserID = 0 ;
			strErrMsg = "";
		}

		/// <summary>
		/// The caller sets this before FetchData, UpdateData, DeleteData and the deletability
		/// checks, which read intID directly. InsertData and the duplicate lookups write it.
		/// </summary>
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
		public int RefID
		{
			get
			{
				return intRefID;
			}
			set	
			{
				intRefID = value;
			}
		}
		public string Address11
		{
			get
			{
				return strAddress11;
			}
			set	
			{
				strAddress11 = value;
			}
		}
		public string Address12
		{
			get
			{
				return strAddress12;
			}
			set	
			{
				strAddress12 = value;
			}
		}
		public string Address13
		{
			get
			{
				return strAddress13;
			}
			set	
			{
				strAddress13 = value;
			}
		}
		public string Address14
		{
			get
			{
				return strAddress14;
			}
			set	
			{
				strAddress14 = value;
			}
		}
		public int CityID1
		{
			get
			{
				return intCityID1;
			}
			set	
			{
				intCityID1 = value;
			}
		}
		public string City1
		{
			get
			{
				return strCity1;
			}
			set	
			{
				strCity1 = value;
			}
		}
		public int CountyID1
		{
			get
			{
				return intCountyID1;
			}
			set	
			{
				intCountyID1 = value;
			}
		}
		public string County1
		{
			get
			{
				return strCounty1;
			}
			set	
			{
				strCounty1 = value;
			}
		}
		public string PostCode1
		{
			get
			{
				return strPostCode1;
			}
			set	
			{
				strPostCode1 = value;
			}
		}
		public int CountryID1
		{
			get
			{
				return intCountryID1;
			}
			set	
			{
				intCountryID1 = value;
			}
		}
		public string Country1
		{
			get
			{
				return strCountry1;
			}
			set	
			{
				strCountry1 = value;
			}
		}

        public string Assigned
        {
            get
            {
                return strAssigned;
            }
            set
            {
                strAssigned = value;
            }
        }

		public int UserID
		{
			get
			{
				return intUserID;
			}
			set	
			{
				intUserID = value;
			}
		}	

		/// <summary>
		/// Shared by every query here. Each method closes it before returning, so callers must not
		/// rely on it staying open.
		/// </summary>
		public SqlConnection Connection
		{
			// Write-only: the object keeps the reference but never closes it for good or disposes
			// it, so the code that created the connection remains responsible for its lifetime.
			set
			{ sqlConn = value;}
		}

        /// <summary>
        /// The public setter lets a caller clear the text before a call. That is the only way to
        /// tell a new error from an old one in methods that return the same 0 or false for "not
        /// found" and for "failed".
        /// </summary>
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

		private bool ValidateData()
		{
			return true;
		}

        /// <summary>
        /// Draws a new RefID from 1 to 99999998 and stores it through the property. The bool result
        /// only reports whether that number is nonzero.
        /// </summary>
        public bool GenerateID()
        {
            int iRandomNumber = 0;
            Random rdNum = new Random();
            iRandomNumber = rdNum.Next(1, 99999999);
            RefID = iRandomNumber;
            if (RefID == 0) return false;
            else return true;            
        }

		/// <summary>
		/// True when a row with the current ID exists. Returns false on a database error as well as
		/// when there is none, with ErrorMsg set only for the error.
		/// </summary>
		public bool HasData()
		{
			// The wait cursor is set before the query and set back to the default on both the
			// success path and the SqlException path.
			Cursor.Current = Cursors.WaitCursor;
			string strSQLSelect ;
			bool blnReturnValue = false ;
            SqlDataReader objSQlDataReader = null;
			
			try
			{
				//To make sure the state of connection is closed before it being assigned again
				if (sqlConn.State !=ConnectionState.Closed)
				{
					// Open below throws on a connection that is already open, so any open state
					// left by an earlier call is ended here first.
					sqlConn.Close ();
				}
				
				// COUNT(*) returns one row even when no address matches, so the read below always
				// has a row to test.
				strSQLSelect ="SELECT COUNT(*) AS CNT FROM ADDRESS WHERE ID = @ID";

				objSQlComm = new SqlCommand (strSQLSelect, sqlConn); 
				// ID goes in as a typed Int parameter, not as SQL text, so any integer, including
				// 0 or a negative value, is valid input and gives a count of 0 when no row has
				// that key.
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = ID;
				objSQlComm.Connection.Open();
		
				objSQlDataReader = objSQlComm.ExecuteReader();  
				if (objSQlDataReader != null)  
				{
					// Because COUNT(*) yields exactly one row, the loop body runs once. For
					// example, CNT 1 gives true and CNT 0 gives false.
					while (objSQlDataReader.Read())			
						blnReturnValue = int.Parse(objSQlDataReader["CNT"].ToString()) > 0;
					
					objSQlDataReader.Close();
				} 
	
				Cursor.Current = Cursors.Default;
				sqlConn.Close();
				objSQlComm.Dispose();
				return blnReturnValue; 
			}
			catch (SqlException sqlexception)
			{
				Cursor.Current = Cursors.Default;
				ErrorMsg = sqlexception.Message;
				sqlConn.Close();
				objSQlComm.Dispose();
				return blnReturnValue; 
			}
		}	
					
		/// <summary>
		/// True when another address has the same four lines, city, county and country. PostCode1
		/// is not compared. An empty field matches NULL or ''.
		/// </summary>
		public bool IsDuplicateNameAddress()
    	{
			Cursor.Current = Cursors.WaitCursor;
			string strSQLSelect;
			bool blnReturnValue = false; 
            SqlDataReader objSQlDataReader = null;
			
			try
			{
				// To make sure the state of connection is closed before it being assigned again
				if(sqlConn.State !=ConnectionState.Closed)
				{
					sqlConn.Close();
				}

                // The WHERE clause is built one field at a time. Addr11 always comes first, so its
                // test has no leading "and", and every later test starts with "and ".
                strSQLSelect = "SELECT COUNT(*) AS CNT FROM ADDRESS ";
                strSQLSelect += "WHERE  ";
				// Example: Address11 "1 High St" and Address12 "" produce "Addr11 = @Addr11 and
				// (Addr12 Is Null OR Addr12 = '') ...", so a stored NULL and a stored '' both
				// count as a blank second line.
				if (Address11=="")
				{
					strSQLSelect +="(Addr11 Is Null OR Addr11 = '') ";
				}
				else
				{
					strSQLSelect +="Addr11 = @Addr11 ";
				}	
				if (Address12=="")
				{
					strSQLSelect +="and (Addr12 Is Null OR Addr12 = '') ";
				}
				else
				{
					strSQLSelect +="and Addr12 = @Addr12 ";
				}	
				if (Address13=="")
				{
					strSQLSelect +="and (Addr13 Is Null OR Addr13 = '') ";
				}
				else
				{
					strSQLSelect +="and Addr13 = @Addr13 ";
				}	
				if (Address14=="")
				{
					strSQLSelect +="and (Addr14 Is Null OR Addr14 = '') ";
				}
				else
				{
					strSQLSelect +="and Addr14 = @Addr14 ";
				}	
				if (City1=="")
				{
					strSQLSelect +="and (City1 Is Null OR City1 = '') ";
				}
				else
				{
					strSQLSelect +="and City1 = @City1 ";
				}	
				if (County1=="")
				{
					strSQLSelect +="and (County1 Is Null OR County1 = '') ";
				}
				else
				{
					strSQLSelect +="and County1 = @County1 ";
				}	
				if (Country1=="")
				{
					strSQLSelect +="and (Country1 Is Null OR Country1 = '') ";
				}
				else
				{
					strSQLSelect +="and Country1 = @Country1 ";
				}			
				// Excludes the record being edited, so it is not reported as a duplicate of
				// itself. When ID is 0 (a new address), every row counts.
				if (ID>0)
				{
					// This clause is always appended last, so it needs no trailing space. Any
					// clause added after it would need a leading space.
					strSQLSelect +="and ID != @ID";
				}

				objSQlComm = new SqlCommand (strSQLSelect, sqlConn); 
				// A parameter is added only for a non-empty field, matching the WHERE text built
				// above. Those fields use IS NULL/'' tests with no placeholder.
				if(Address11 !="") AddCharParameter(objSQlComm,"@Addr11",Address11);
				if(Address12 !="") AddCharParameter(objSQlComm,"@Addr12",Address12);
				if(Address13 !="") AddCharParameter(objSQlComm,"@Addr13",Address13);
				if(Address14 !="") AddCharParameter(objSQlComm,"@Addr14",Address14);
				if(City1 !="") AddCharParameter(objSQlComm,"@City1",City1);
				if(County1 !="") AddCharParameter(objSQlComm,"@County1",County1);
				if(Country1 !="") AddCharParameter(objSQlComm,"@Country1",Country1);
				if (ID>0)
				{
					AddIntParameter(objSQlComm, "@ID", ID);
				}
 
				objSQlComm.Connection.Open();
		
				objSQlDataReader = objSQlComm.ExecuteReader();  

				if (objSQlDataReader != null)  
					{
						// Same single-row COUNT read as in HasData. A count of 1 or more means a
						// duplicate; for example, CNT 2 gives true.
						while (objSQlDataReader.Read())			
							blnReturnValue = int.Parse(objSQlDataReader["CNT"].ToString())>=1;						
						objSQlDataReader.Close();
					} 
				
				Cursor.Current = Cursors.Default;
				sqlConn.Close();
				objSQlComm.Dispose();
				return blnReturnValue; 
			}
			catch (SqlException sqlexception)
			{
				Cursor.Current = Cursors.Default;
				// After a SqlException the result stays false, so the caller sees "not a
				// duplicate" and must check ErrorMsg to tell a failed query from a clean one.
				ErrorMsg = sqlexception.Message;
				sqlConn.Close();
				objSQlComm.Dispose();
				return blnReturnValue; 
			}
		}

		/// <summary>
		/// Same test as IsDuplicateNameAddress: the four lines, city, county and country, with the
		/// current ID excluded when it is above zero.
		/// </summary>
		public bool IsDuplicateAddress()
		{
			// Built from the same clauses as IsDuplicateNameAddress. A change to one WHERE builder
			// has to be repeated in the other for the two methods to keep giving the same answer.
			Cursor.Current = Cursors.WaitCursor;
			string strSQLSelect ;
			bool blnReturnValue = false ; 
            SqlDataReader objSQlDataReader = null;
			
			try
			{
				// To make sure the state of connection is closed before it being assigned again
				if (sqlConn.State !=ConnectionState.Closed)
				{
					sqlConn.Close ();
				}

				strSQLSelect ="SELECT COUNT(*) AS CNT FROM ADDRESS ";
				strSQLSelect +="WHERE ";
				if (Address11=="")
				{
					strSQLSelect +="(Addr11 Is Null OR Addr11 = '') ";
				}
				else
				{
					strSQLSelect +="Addr11 = @Addr11 ";
				}	
				if (Address12=="")
				{
					strSQLSelect +="and (Addr12 Is Null OR Addr12 = '') ";
				}
				else
				{
					strSQLSelect +="and Addr12 = @Addr12 ";
				}	
				if (Address13=="")
				{
					strSQLSelect +="and (Addr13 Is Null OR Addr13 = '') ";
				}
				else
				{
					strSQLSelect +="and Addr13 = @Addr13 ";
				}	
				if (Address14=="")
				{
					strSQLSelect +="and (Addr14 Is Null OR Addr14 = '') ";
				}
				else
				{
					strSQLSelect +="and Addr14 = @Addr14 ";
				}	
				if (City1=="")
				{
					strSQLSelect +="and (City1 Is Null OR City1 = '') ";
				}
				else
				{
					strSQLSelect +="and City1 = @City1 ";
				}	
				if (County1=="")
				{
					strSQLSelect +="and (County1 Is Null OR County1 = '') ";
				}
				else
				{
					strSQLSelect +="and County1 = @County1 ";
				}	
				if (Country1=="")
				{
					strSQLSelect +="and (Country1 Is Null OR Country1 = '') ";
				}
				else
				{
					strSQLSelect +="and Country1 = @Country1 ";
				}			
				if (ID>0)
				{
					strSQLSelect +="and ID != @ID";
				}

				objSQlComm = new SqlCommand (strSQLSelect, sqlConn); 
				if(Address11 !="") AddCharParameter(objSQlComm,"@Addr11",Address11);
				if(Address12 !="") AddCharParameter(objSQlComm,"@Addr12",Address12);
				if(Address13 !="") AddCharParameter(objSQlComm,"@Addr13",Address13);
				if(Address14 !="") AddCharParameter(objSQlComm,"@Addr14",Address14);
				if(City1 !="") AddCharParameter(objSQlComm,"@City1",City1);
				if(County1 !="") AddCharParameter(objSQlComm,"@County1",County1);
				if(Country1 !="") AddCharParameter(objSQlComm,"@Country1",Country1);
				if (ID>0)
				{
					AddIntParameter(objSQlComm, "@ID", ID);
				}
 
				objSQlComm.Connection.Open();
		
				objSQlDataReader = objSQlComm.ExecuteReader();  

				if (objSQlDataReader != null)  
					{
						while (objSQlDataReader.Read())			
							blnReturnValue = int.Parse(objSQlDataReader["CNT"].ToString())>=1;						
						objSQlDataReader.Close();
					} 
				
				Cursor.Current = Cursors.Default;
				sqlConn.Close();
				objSQlComm.Dispose();
				return blnReturnValue; 
			}
			catch (SqlException sqlexception)
			{
				Cursor.Current = Cursors.Default;
				ErrorMsg = sqlexception.Message;
				sqlConn.Close();
				objSQlComm.Dispose();
				return blnReturnValue; 
			}
		}

        /// <summary>
        /// Returns the ID of the first existing address whose lines, city, county, postcode and
        /// country equal this one's, or 0 if none. Unlike IsDuplicateAddress, PostCode1 is compared
        /// too and the current ID is not excluded.
        /// </summary>
        public int GetDuplicateAddressID()
        {
            // Reset first, so 0 means "no match" both for an all-blank address and for a search
            // that finds nothing.
            ID = 0;
            // The blank test uses the City, County and Country IDs, but the query below uses their
            // names. An address with IDs of 0 and names filled in is still searched.
            if (Address11.Trim() == "" && Address12.Trim() == "" && Address13.Trim() == "" && Address14.Trim() == "" &&
                CityID1 == 0 && CountyID1 == 0 && PostCode1.Trim() == "" && CountryID1 == 0)
            {
                ID = 0;
            }
            else
            {
                // The wait cursor appears only in the search branch. The all-blank branch above
                // returns without touching the database.
                Cursor.Current = Cursors.WaitCursor;
                string strSQLSelect;
                SqlDataReader objSQlDataReader = null;

                try
                {
                    // To make sure the state of connection is closed before it being assigned again
                    if (sqlConn.State != ConnectionState.Closed)
                    {
                        sqlConn.Close();
                    }

                    // There is no ORDER BY, so when several rows match, which ID comes back is not
                    // fixed by the query.
                    strSQLSelect = "SELECT ID FROM ADDRESS ";
                    strSQLSelect += "WHERE ";
                    // An empty property matches both NULL and '' in the table. A blank field
                    // therefore never fails to match a stored blank.
                    if (Address11 == "")
                    {
                        strSQLSelect += "(Addr11 Is Null OR Addr11 = '') ";
                    }
                    else
                    {
                        // binary_checksum compares the exact bytes, so letter case and trailing
                        // spaces count. "High St" and "HIGH ST" are different here, while City,
                        // County, PostCode and Country follow the column collation.
                        strSQLSelect += "binary_checksum(Addr11) = binary_checksum(@Addr11) ";
                    }
                    if (Address12 == "")
                    {
                        strSQLSelect += "and (Addr12 Is Null OR Addr12 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and binary_checksum(Addr12) = binary_checksum(@Addr12) ";
                    }
                    if (Address13 == "")
                    {
                        strSQLSelect += "and (Addr13 Is Null OR Addr13 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and binary_checksum(Addr13) = binary_checksum(@Addr13) ";
                    }
                    if (Address14 == "")
                    {
                        strSQLSelect += "and (Addr14 Is Null OR Addr14 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and binary_checksum(Addr14) = binary_checksum(@Addr14) ";
                    }
                    if (City1 == "")
                    {
                        strSQLSelect += "and (City1 Is Null OR City1 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and City1 = @City1 ";
                    }
                    if (County1 == "")
                    {
                        strSQLSelect += "and (County1 Is Null OR County1 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and County1 = @County1 ";
                    }
                    if (PostCode1 == "")
                    {
                        strSQLSelect += "and (PostCode1 Is Null OR PostCode1 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and PostCode1 = @PostCode1 ";
                    }
                    if (Country1 == "")
                    {
                        strSQLSelect += "and (Country1 Is Null OR Country1 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and Country1 = @Country1 ";
                    }

                    // The parameters below follow the non-empty branches of the WHERE text one for
                    // one. A placeholder in the text without a matching parameter makes the
                    // command fail, so a new field needs both parts.
                    objSQlComm = new SqlCommand(strSQLSelect, sqlConn);
                    if (Address11 != "") AddCharParameter(objSQlComm, "@Addr11", Address11);
                    if (Address12 != "") AddCharParameter(objSQlComm, "@Addr12", Address12);
                    if (Address13 != "") AddCharParameter(objSQlComm, "@Addr13", Address13);
                    if (Address14 != "") AddCharParameter(objSQlComm, "@Addr14", Address14);
                    if (City1 != "") AddCharParameter(objSQlComm, "@City1", City1);
                    if (County1 != "") AddCharParameter(objSQlComm, "@County1", County1);
                    if (PostCode1 != "") AddCharParameter(objSQlComm, "@PostCode1", PostCode1);
                    if (Country1 != "") AddCharParameter(objSQlComm, "@Country1", Country1);
                    objSQlComm.Connection.Open();

                    objSQlDataReader = objSQlComm.ExecuteReader();
                    if (objSQlDataReader != null)
                    {
                        // Only the first row is read. The reader is closed without looking at any
                        // further matches.
                        if (objSQlDataReader.Read())
                            ID = int.Parse(objSQlDataReader["ID"].ToString());
                        objSQlDataReader.Close();
                    }
                    Cursor.Current = Cursors.Default;
                    sqlConn.Close();
                    objSQlComm.Dispose();
            }
            catch (SqlException sqlexception)
            {
                Cursor.Current = Cursors.Default;
                // ID is still 0 from the reset at the top, so an error returns the same value as
                // "no match". Only ErrorMsg tells them apart.
                ErrorMsg = sqlexception.Message;
                sqlConn.Close();
                objSQlComm.Dispose();
            }

            }
            // The result is also left in the ID property, so a FetchData or UpdateData that
            // follows works on the row that was found.
            return ID;
        }

        /// <summary>
        /// Returns the ID of an existing address with the same fields, 0 when every field is blank,
        /// or -1 when nothing matches.
        /// </summary>
        public int GetDuplicateAddressIDNew()
        {
            // Unlike GetDuplicateAddressID, ID is not reset first. The all-blank case sets it to 0
            // here, and the search branch sets it from the query result.
            if (Address11.Trim() == "" && Address12.Trim() == "" && Address13.Trim() == "" && Address14.Trim() == "" &&
                CityID1 == 0 && CountyID1 == 0 && PostCode1.Trim() == "" && CountryID1 == 0)
            {
                ID = 0;
            }
            else
            {
                Cursor.Current = Cursors.WaitCursor;
                string strSQLSelect;
                SqlDataReader objSQlDataReader = null;

                try
                {
                    // To make sure the state of connection is closed before it being assigned again
                    if (sqlConn.State != ConnectionState.Closed)
                    {
                        sqlConn.Close();
                    }

                    // The WHERE text is built exactly as in GetDuplicateAddressID: binary_checksum
                    // on the four lines and plain equality on city, county, postcode and country.
                    strSQLSelect = "SELECT ID FROM ADDRESS ";
                    strSQLSelect += "WHERE ";
                    if (Address11 == "")
                    {
                        strSQLSelect += "(Addr11 Is Null OR Addr11 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "binary_checksum(Addr11) = binary_checksum(@Addr11) ";
                    }
                    if (Address12 == "")
                    {
                        strSQLSelect += "and (Addr12 Is Null OR Addr12 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and binary_checksum(Addr12) = binary_checksum(@Addr12) ";
                    }
                    if (Address13 == "")
                    {
                        strSQLSelect += "and (Addr13 Is Null OR Addr13 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and binary_checksum(Addr13) = binary_checksum(@Addr13) ";
                    }
                    if (Address14 == "")
                    {
                        strSQLSelect += "and (Addr14 Is Null OR Addr14 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and binary_checksum(Addr14) = binary_checksum(@Addr14) ";
                    }
                    if (City1 == "")
                    {
                        strSQLSelect += "and (City1 Is Null OR City1 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and City1 = @City1 ";
                    }
                    if (County1 == "")
                    {
                        strSQLSelect += "and (County1 Is Null OR County1 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and County1 = @County1 ";
                    }
                    if (PostCode1 == "")
                    {
                        strSQLSelect += "and (PostCode1 Is Null OR PostCode1 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and PostCode1 = @PostCode1 ";
                    }
                    if (Country1 == "")
                    {
                        strSQLSelect += "and (Country1 Is Null OR Country1 = '') ";
                    }
                    else
                    {
                        strSQLSelect += "and Country1 = @Country1 ";
                    }

                    objSQlComm = new SqlCommand(strSQLSelect, sqlConn);
                    if (Address11 != "") AddCharParameter(objSQlComm, "@Addr11", Address11);
                    if (Address12 != "") AddCharParameter(objSQlComm, "@Addr12", Address12);
                    if (Address13 != "") AddCharParameter(objSQlComm, "@Addr13", Address13);
                    if (Address14 != "") AddCharParameter(objSQlComm, "@Addr14", Address14);
                    if (City1 != "") AddCharParameter(objSQlComm, "@City1", City1);
                    if (County1 != "") AddCharParameter(objSQlComm, "@County1", County1);
                    if (PostCode1 != "") AddCharParameter(objSQlComm, "@PostCode1", PostCode1);
                    if (Country1 != "") AddCharParameter(objSQlComm, "@Country1", Country1);
                    objSQlComm.Connection.Open();

                    objSQlDataReader = objSQlComm.ExecuteReader();
                    if (objSQlDataReader != null)
                    {
                        // Unlike GetDuplicateAddressID, no match gives -1. This separates
                        // "searched, none found" (-1) from "all fields blank, no search" (0).
                        // After a SqlException, ID keeps whatever it held before the call.
                        if (objSQlDataReader.Read())
                            ID = int.Parse(objSQlDataReader["ID"].ToString());
                        else
                            ID = -1;
                        objSQlDataReader.Close();
                    }
                    Cursor.Current = Cursors.Default;
                    sqlConn.Close();
                    objSQlComm.Dispose();
                }
                catch (SqlException sqlexception)
                {
                    Cursor.Current = Cursors.Default;
                    ErrorMsg = sqlexception.Message;
                    sqlConn.Close();
                    objSQlComm.Dispose();
                }

            }
            // Returns the ID property, so the same value is left on the object. A -1 left there
            // matches no row in a later FetchData, UpdateData or DeleteData.
            return ID;
        }

		/// <summary>
		/// Stores the current fields as a new row and returns true with the new key in ID. On a
		/// SqlException it returns false with ErrorMsg set and the transaction rolled back.
		/// </summary>
		public bool InsertData()
		{
            if (!ValidateData())
            {
                return false;
            }

            // An address with no lines, no postcode and City, County and Country IDs of 0 is not
            // stored. The call reports success with ID 0, and callers must treat 0 as "no
            // address".
            if (Address11.Trim()=="" && Address12.Trim()=="" && Address13.Trim()=="" && Address14.Trim()=="" && 
                CityID1 == 0 && CountyID1 == 0 && PostCode1.Trim()=="" && CountryID1 == 0) 
            {
                ID = 0;
                return true;
            }

			SqlDataReader objSQlDataReader = null ;
			try
			{
				// Gives the row a RefID from 1 to 99999998 (the upper bound of Random.Next is
				// exclusive). It is never 0, so GenerateID's false branch cannot be reached from
				// here. Values are not checked against existing rows, and GetID looks rows up by
				// this value.
				GenerateID();
				// Unlike InsertBlankData, an already open connection is closed and reopened here,
				// so the transaction always starts on a freshly opened connection.
				if(sqlConn.State == ConnectionState.Open) sqlConn.Close();  
				sqlConn.Open();
			
				// The INSERT and the identity read run inside one transaction. A SqlException
				// before Commit rolls both back and leaves no new row.
				sqlTran = sqlConn.BeginTransaction();
				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				objSQlComm.Transaction = sqlTran;
						
				//Build the command text...
				string strCommand = "INSERT INTO Address (RefID, Addr11, Addr12, Addr13, Addr14, ";
                // The column list and the VALUES list name the same seventeen items in the same
                // order. RefID is the only key value sent, because the ID column is filled by the
                // database and read back through @@IDENTITY.
                strCommand += "CityID1, City1, CountyID1, County1, PostCode1, CountryID1, Country1, ";
                strCommand += "Assigned, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
				strCommand += "VALUES (@RefID, @Addr11, @Addr12, @Addr13, @Addr14, @CityID1, @City1,";
                strCommand += "@CountyID1, @County1, @PostCode1, @CountryID1, @Country1, ";
				strCommand += "@Assigned, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) ";
                // Runs in the same batch as the INSERT, so the reader's first row is the new row's
                // identity value.
                strCommand += "SELECT @@IDENTITY AS ID";
                objSQlComm.CommandText = strCommand;
 
				// SqlClient binds these parameters by name, so the order of the Add calls does not
				// have to follow the column list, but every placeholder in the text needs one.
				AddIntParameter(objSQlComm, "@RefID", RefID);
				AddCharParameter(objSQlComm, "@Addr11", Address11);
				AddCharParameter(objSQlComm, "@Addr12", Address12);
				AddCharParameter(objSQlComm, "@Addr13", Address13);
				AddCharParameter(objSQlComm, "@Addr14", Address14);
				AddIntParameter(objSQlComm, "@CityID1", CityID1);
				AddCharParameter(objSQlComm, "@City1", City1);
				AddIntParameter(objSQlComm, "@CountyID1", CountyID1);
				AddCharParameter(objSQlComm, "@County1", County1);
				AddCharParameter(objSQlComm, "@PostCode1", PostCode1);
				AddIntParameter(objSQlComm, "@CountryID1", CountryID1);
				AddCharParameter(objSQlComm, "@Country1", Country1);
                AddCharParameter(objSQlComm, "@Assigned", Assigned);
				// CreatedBy and LastChangedBy both take UserID. CreatedOn and LastChangedOn each
				// read DateTime.Now separately, so the two stored times can differ by the instant
				// between the calls.
				AddIntParameter(objSQlComm, "@CreatedBy", UserID);
				AddDateParameter(objSQlComm, "@CreatedOn", DateTime.Now);
				AddIntParameter(objSQlComm, "@LastChangedBy", UserID);
				AddDateParameter(objSQlComm, "@LastChangedOn", DateTime.Now);

                // The INSERT returns no result set, so the first result set the reader sees is the
                // one from the SELECT.
                objSQlDataReader = objSQlComm.ExecuteReader();

                // Get the id of the record inserted above
                if (objSQlDataReader.Read())
                {
                    // If no row is read, ID keeps its value from before the call while the method
                    // still returns true.
                    ID = Convert.ToInt32(objSQlDataReader["ID"]);
                }
                objSQlDataReader.Close();

				// The reader is closed before Commit, because a transaction on this connection
				// cannot be committed while a reader is still open on it.
				sqlTran.Commit();
				sqlConn.Close();
				objSQlComm.Dispose();
				return true;
			}

			catch (SqlException sqlexception)
			{
				ErrorMsg = sqlexception.Message.ToString();
				// After a Commit, or when sqlTran still holds a transaction from an earlier call,
				// Connection is null, so this test skips rolling back a finished transaction. For
				// example, if Open fails, sqlTran still refers to the previous call's committed
				// transaction.
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if (objSQlComm != null) objSQlComm.Dispose();
				sqlConn.Close();
				return false;
			}
		}

        /// <summary>
        /// Inserts the current field values with no blank-address check. InsertData would skip an
        /// all-blank address, but this call stores it.
        /// </summary>
        public bool InsertBlankData()
        {
            // Apart from the blank check and the connection handling, this is the same insert as
            // InsertData, down to the parameter list.
            SqlDataReader objSQlDataReader = null ;
            try
            {
                // A fresh RefID is drawn for every stored row, just as in InsertData.
                GenerateID();
                // Opens only when the connection is closed. An already open connection is reused
                // and gets the transaction.
                if(sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
			
                sqlTran = sqlConn.BeginTransaction();
                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                objSQlComm.Transaction = sqlTran;
						
                //Build the command text...
                string strCommand = "INSERT INTO Address (RefID, Addr11, Addr12, Addr13, Addr14, ";
                strCommand += "CityID1, City1, CountyID1, County1, PostCode1, CountryID1, Country1, ";
                strCommand += "Assigned, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
                strCommand += "VALUES (@RefID, @Addr11, @Addr12, @Addr13, @Addr14, @CityID1, @City1,";
                strCommand += "@CountyID1, @County1, @PostCode1, @CountryID1, @Country1, ";
                strCommand += "@Assigned, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) ";
                strCommand += "SELECT @@IDENTITY AS ID";
                objSQlComm.CommandText = strCommand;
 
                AddIntParameter(objSQlComm, "@RefID", RefID);
                AddCharParameter(objSQlComm, "@Addr11", Address11);
                AddCharParameter(objSQlComm, "@Addr12", Address12);
                AddCharParameter(objSQlComm, "@Addr13", Address13);
                AddCharParameter(objSQlComm, "@Addr14", Address14);
                AddIntParameter(objSQlComm, "@CityID1", CityID1);
                AddCharParameter(objSQlComm, "@City1", City1);
                AddIntParameter(objSQlComm, "@CountyID1", CountyID1);
                AddCharParameter(objSQlComm, "@County1", County1);
                AddCharParameter(objSQlComm, "@PostCode1", PostCode1);
                AddIntParameter(objSQlComm, "@CountryID1", CountryID1);
                AddCharParameter(objSQlComm, "@Country1", Country1);
                AddCharParameter(objSQlComm, "@Assigned", Assigned);
                AddIntParameter(objSQlComm, "@CreatedBy", UserID);
                AddDateParameter(objSQlComm, "@CreatedOn", DateTime.Now);
                AddIntParameter(objSQlComm, "@LastChangedBy", UserID);
                AddDateParameter(objSQlComm, "@LastChangedOn", DateTime.Now);

                // Reads the new identity exactly as InsertData does; if no row comes back, ID
                // keeps its earlier value.
                objSQlDataReader = objSQlComm.ExecuteReader();

                // Get the id of the record inserted above
                if (objSQlDataReader.Read())
                {
                    ID = Convert.ToInt32(objSQlDataReader["ID"]);
                }
                objSQlDataReader.Close();

                sqlTran.Commit();
                // The connection is closed on success even if it was already open on entry, so a
                // caller's open connection does not stay open after this call.
                sqlConn.Close();
                objSQlComm.Dispose();
                return true;
            }

            catch (SqlException sqlexception)
            {
                ErrorMsg = sqlexception.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (objSQlComm != null) objSQlComm.Dispose();
                sqlConn.Close();
                return false;
            }
        }

        /// <summary>
        /// Removes every EMailGroup row with this group name in one transaction.
        /// </summary>
        public bool DeleteGroup(string strGroupName)
        {
            // Works on the EMailGroup table only and uses none of the address fields; ID and the
            // other properties are left as they were.
            try
            {
                if(sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }

                sqlTran = sqlConn.BeginTransaction();
                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                objSQlComm.Transaction = sqlTran;
						
                //Build the command text...
                string strCommand = "DELETE FROM EMailGroup WHERE GroupName = @GroupName";

                objSQlComm.CommandText = strCommand;
                objSQlComm.Parameters.Add(new SqlParameter("@GroupName", SqlDbType.VarChar));
                objSQlComm.Parameters["@GroupName"].Value = strGroupName;
                // Every row with that name is deleted. Zero matching rows is not an error, so the
                // call still commits and returns true.
                objSQlComm.ExecuteNonQuery();      

                sqlTran.Commit();
                sqlConn.Close();
                objSQlComm.Dispose();
                return true;
            }

            catch (SqlException sqlexception)
            {
                ErrorMsg = sqlexception.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                sqlConn.Close();
                if (objSQlComm != null) objSQlComm.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Same steps as DeleteGroup, run against the SMSGroup table, whose group names
        /// FetchMobileNos lists.
        /// </summary>
        public bool DeleteSMSGroup(string strGroupName)
        {
            try
            {
                if(sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }

                sqlTran = sqlConn.BeginTransaction();
                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                objSQlComm.Transaction = sqlTran;
						
                //Build the command text...
                string strCommand = "DELETE FROM SMSGroup WHERE GroupName = @GroupName";

                objSQlComm.CommandText = strCommand;
                objSQlComm.Parameters.Add(new SqlParameter("@GroupName", SqlDbType.VarChar));
                objSQlComm.Parameters["@GroupName"].Value = strGroupName;
                objSQlComm.ExecuteNonQuery();      

                sqlTran.Commit();
                sqlConn.Close();
                objSQlComm.Dispose();
                return true;
            }

            catch (SqlException sqlexception)
            {
                ErrorMsg = sqlexception.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                sqlConn.Close();
                if (objSQlComm != null) objSQlComm.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Same list as FetchGridData without groups, filtered so that either the name or the
        /// e-mail contains strName. For example, "smi" matches "%smi%".
        /// </summary>
        public DataTable FetchGridDataNew(string strName)
        {
            // Starts with no columns. Columns are added only after the reader opens, so an error
            // before that returns a table with no columns at all.
            DataTable objDataTable = new DataTable();

            // UNION pairs columns by position, so any new arm must list Name, FileAs, the e-mail,
            // Type, Source and ID in this order and with compatible types.
            string strSQLCommand ="SELECT DISTINCT N.Name, N.Name as FileAs, N.Email1, 'Ind' as Type, 'Staff' as Source, N.ID FROM Staff N ";
            // The parentheses keep the OR inside, so the non-empty e-mail test applies whichever
            // of name or e-mail matched the pattern.
            strSQLCommand += "Where N.Email1 <> '' and (N.Name like @Name or N.EMail1 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Client' as Source, C.ID FROM Client C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and (N.Name like @Name or C.EMail1 like @Email) ";
            strSQLCommand += "union ";
            // Job rows carry the client name and the job name. For example, client "Smith" and job
            // "Audit" give "Smith (Audit) " with a trailing space, which the Trim in the loop
            // removes. Under SQL Server's default setting a NULL job name makes the whole +
            // expression NULL, and that empty name then drops the row in the loop.
            strSQLCommand +="SELECT DISTINCT CN.Name +' (' +J.Name+') ' as Name, CN.Name +' (' +J.Name+') ' as FileAs, ";
            strSQLCommand +="J.Email1, 'Ind' as Type, 'Job' as Source, J.ID FROM Job J ";
            strSQLCommand +="inner join Client Cl on J.ClientID=Cl.ID ";
            strSQLCommand +="inner join Name CN on Cl.NameID=CN.ID ";
            strSQLCommand += "Where J.Email1 <> '' and (CN.Name like @Name or J.EMail1 like @Email) ";
            strSQLCommand += "and J.Email1 <> Cl.Email1 and J.Email1 <> Cl.Email2 ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Supplier' as Source, C.ID FROM Supplier C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and (N.Name like @Name or C.EMail1 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type,  ";
            strSQLCommand +="Source  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.Type) ELSE 'Contact' END, ";
            strSQLCommand += "ID  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.RefID) ELSE 0 END ";
            strSQLCommand +="FROM Contact C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and (N.Name like @Name or C.EMail1 like @Email) ";
            strSQLCommand += "and C.ContactType not in ('Banker','Solicitor','Tax Office', 'VAT Office' ) ";
            strSQLCommand += "Group by N.Name, C.FileAs, C.Email1 ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Solicitor' as Source, C.ID FROM Solicitor C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and (N.Name like @Name or C.EMail1 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Banker' as Source, C.ID FROM Banker C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and (N.Name like @Name or C.EMail1 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT C.Description as Name, C.Description as FileAs, C.Email1, 'Ind' as Type, 'Office' as Source, C.ID FROM Office C ";
            strSQLCommand += "Where C.Email1 <> '' and (C.Description  like @Name or C.EMail1 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'VATOffice' as Source, C.ID FROM VATOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and (N.Name like @Name or C.EMail1 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'TaxOffice' as Source, C.ID FROM TaxOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and (N.Name like @Name or C.EMail1 like @Email) ";
            
            strSQLCommand += "union ";
            // The second half repeats every source for Email2, so a record with two different
            // addresses yields two rows, one for each.
            strSQLCommand +="SELECT DISTINCT N.Name, N.Name as FileAs, N.Email2, 'Ind' as Type, 'Staff' as Source, N.ID FROM Staff N ";
            strSQLCommand += "Where N.Email2 <> '' and (N.Name like @Name or N.EMail2 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Client' as Source, C.ID FROM Client C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and (N.Name like @Name or C.EMail2 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT CN.Name +' (' +J.Name+') ' as Name, CN.Name +' (' +J.Name+') ' as FileAs, ";
            strSQLCommand +="J.Email2, 'Ind' as Type, 'Job' as Source, J.ID FROM Job J ";
            strSQLCommand +="inner join Client Cl on J.ClientID=Cl.ID ";
            strSQLCommand +="inner join Name CN on Cl.NameID=CN.ID ";
            strSQLCommand += "Where J.Email2 <> '' and (CN.Name like @Name or J.EMail2 like @Email) ";
            strSQLCommand += "and J.Email2 <> Cl.Email1 and J.Email2 <> Cl.Email2 ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Supplier' as Source, C.ID FROM Supplier C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and (N.Name like @Name or C.EMail2 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type,  ";
            strSQLCommand +="Source  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.Type) ELSE 'Contact' END, ";
            strSQLCommand += "ID  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.RefID) ELSE 0 END ";
            strSQLCommand +="FROM Contact C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and (N.Name like @Name or C.EMail2 like @Email) ";
            strSQLCommand += "and C.ContactType not in ('Banker','Solicitor','Tax Office', 'VAT Office' ) ";
            strSQLCommand += "Group by N.Name, C.FileAs, C.Email2 ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Solicitor' as Source, C.ID FROM Solicitor C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and (N.Name like @Name or C.EMail2 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Banker' as Source, C.ID FROM Banker C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and (N.Name like @Name or C.EMail2 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT C.Description as Name, C.Description as FileAs, C.Email2, 'Ind' as Type, 'Office' as Source, C.ID FROM Office C ";
            strSQLCommand += "Where C.Email2 <> '' and (C.Description like @Name or C.EMail2 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'VATOffice' as Source, C.ID FROM VATOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and (N.Name like @Name or C.EMail2 like @Email) ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'TaxOffice' as Source, C.ID FROM TaxOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and (N.Name like @Name or C.EMail2 like @Email) ";

            strSQLCommand += "union ";
            // MailSettings addresses are listed with Source "Staff" through StaffID, so a staff
            // member's mail-settings address appears beside their Email1 and Email2.
            strSQLCommand +="SELECT DISTINCT S.Name, S.Name as FileAs, M.EMail, 'Ind' as Type, 'Staff' as Source, S.ID FROM MailSettings M ";
            strSQLCommand +="inner join Staff S on M.StaffID=S.ID ";
            strSQLCommand += "Where M.EMail <> '' and (S.Name like @Name or M.EMail like @Email) ";
            strSQLCommand += " ORDER BY N.Name ";


            string strName1 = "";
            string strFileAs = "";
            string strEMail = "";
            string strType = "";
            string strSource = "";
            Int32 iIDKey = 0;

            try
            {
                //To make sure the state of connection is closed before it being 
                //assigned again
                if(sqlConn.State == ConnectionState.Open) sqlConn.Close();  
                sqlConn.Open();

                objSQlComm = new SqlCommand (strSQLCommand, sqlConn); 
                // @Name and @Email carry the same pattern, so a single search box covers both
                // columns.
                objSQlComm.Parameters.AddWithValue("@Name","%"+ strName +"%");
                // strName is wrapped in % on both sides. A null strName gives "%%", which matches
                // every non-null value, and any % or _ inside strName acts as a LIKE wildcard
                // rather than a literal character.
                objSQlComm.Parameters.AddWithValue("@Email","%"+ strName +"%");
                // The reader's columns carry the first arm's names, so every e-mail arrives under
                // Email1, even from the Email2 and MailSettings arms.
                SqlDataReader objSQlDataReader = objSQlComm.ExecuteReader();  

                objDataTable.Columns.Add("Name", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("FileAs", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("Email1", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("Type", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("Source", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("ID", System.Type.GetType("System.Int32"));

                while (objSQlDataReader.Read())
                {
                    strName1 = objSQlDataReader["Name"].ToString().Trim();
                    strFileAs = objSQlDataReader["FileAs"].ToString().Trim();
                    strEMail = objSQlDataReader["Email1"].ToString().Trim();
                    strType = objSQlDataReader["Type"].ToString().Trim();
                    strSource = objSQlDataReader["Source"].ToString().Trim();
                    iIDKey = Convert.ToInt32(objSQlDataReader["ID"].ToString().Trim());
                    if (strType == "Group")
                    {
                        if (strName1.Length > 0)
                        {
                            objDataTable.Rows.Add(strName1, strFileAs, strEMail, strType,strSource,iIDKey);
                        }
                    }
                    else
                    {
                        if (strName1.Length > 0 && strEMail.Length > 0)
                        {
                            objDataTable.Rows.Add(strName1, strFileAs, strEMail, strType,strSource,iIDKey);
                        }
                    }
                }
                objSQlDataReader.Close();
                // The reader and the connection are closed only on this success path. Most methods
                // here close the connection before opening it, which ends any open state left
                // after an exception.
                sqlConn.Close();
                objSQlComm.Dispose();
            }

            catch (Exception Ex)
            {
                // The full exception text, stack trace included, goes into the error message, not
                // just the message line.
                strErrMsg = Ex.ToString();
            }

            return objDataTable;
        }

        /// <summary>
        /// Lists everyone with an e-mail address for the mailing picker. Email1 and Email2 for each
        /// source are separate union arms, and the bare UNION removes identical rows.
        /// </summary>
        public DataTable FetchGridData(bool boolGroupAlso)
        {
            DataTable objDataTable = new DataTable();

            // Staff arms read Name from the Staff table itself and repeat it as FileAs; the other
            // sources join the Name table through NameID.
            string strSQLCommand ="SELECT DISTINCT N.Name, N.Name as FileAs, N.Email1, 'Ind' as Type, 'Staff' as Source, N.ID FROM Staff N ";
            strSQLCommand += "Where N.Email1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Client' as Source, C.ID FROM Client C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT CN.Name +' (' +J.Name+') ' as Name, CN.Name +' (' +J.Name+') ' as FileAs, ";
            strSQLCommand +="J.Email1, 'Ind' as Type, 'Job' as Source, J.ID FROM Job J ";
            strSQLCommand +="inner join Client Cl on J.ClientID=Cl.ID ";
            strSQLCommand +="inner join Name CN on Cl.NameID=CN.ID ";
            strSQLCommand += "Where J.Email1 <> '' ";
            // A job's address is listed only when it differs from both of its client's addresses,
            // so the same mailbox is not offered twice.
            strSQLCommand += "and J.Email1 <> Cl.Email1 and J.Email1 <> Cl.Email2 ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Supplier' as Source, C.ID FROM Supplier C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type,  ";
            // Contacts are grouped by name, file-as and e-mail. When one contact row owns the
            // address, its Type and RefID are used. When several do, the source becomes "Contact"
            // with ID 0.
            strSQLCommand +="Source  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.Type) ELSE 'Contact' END, ";
            strSQLCommand += "ID  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.RefID) ELSE 0 END ";
            strSQLCommand +="FROM Contact C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' ";
            // These contact types are left out because the Banker, Solicitor, TaxOffice and
            // VATOffice arms already list them from their own tables.
            strSQLCommand += "and C.ContactType not in ('Banker','Solicitor','Tax Office', 'VAT Office' ) ";
            strSQLCommand += "Group by N.Name, C.FileAs, C.Email1 ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Solicitor' as Source, C.ID FROM Solicitor C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Banker' as Source, C.ID FROM Banker C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' ";
            strSQLCommand += "union ";
            // Offices have no Name row, so Description supplies both Name and FileAs, and it is
            // also the text that FindEMailAddress matches for offices.
            strSQLCommand +="SELECT DISTINCT C.Description as Name, C.Description as FileAs, C.Email1, 'Ind' as Type, 'Office' as Source, C.ID FROM Office C ";
            strSQLCommand += "Where C.Email1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'VATOffice' as Source, C.ID FROM VATOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'TaxOffice' as Source, C.ID FROM TaxOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' ";
            
            // From here the same sources are repeated for Email2, so each second address becomes
            // its own row with the same Name, Source and ID as the first.
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, N.Name as FileAs, N.Email2, 'Ind' as Type, 'Staff' as Source, N.ID FROM Staff N ";
            strSQLCommand += "Where N.Email2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Client' as Source, C.ID FROM Client C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT CN.Name +' (' +J.Name+') ' as Name, CN.Name +' (' +J.Name+') ' as FileAs, ";
            strSQLCommand +="J.Email2, 'Ind' as Type, 'Job' as Source, J.ID FROM Job J ";
            strSQLCommand +="inner join Client Cl on J.ClientID=Cl.ID ";
            strSQLCommand +="inner join Name CN on Cl.NameID=CN.ID ";
            strSQLCommand += "Where J.Email2 <> '' ";
            strSQLCommand += "and J.Email2 <> Cl.Email1 and J.Email2 <> Cl.Email2 ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Supplier' as Source, C.ID FROM Supplier C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type,  ";
            strSQLCommand +="Source  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.Type) ELSE 'Contact' END, ";
            strSQLCommand += "ID  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.RefID) ELSE 0 END ";
            strSQLCommand +="FROM Contact C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' ";
            strSQLCommand += "and C.ContactType not in ('Banker','Solicitor','Tax Office', 'VAT Office' ) ";
            strSQLCommand += "Group by N.Name, C.FileAs, C.Email2 ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Solicitor' as Source, C.ID FROM Solicitor C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Banker' as Source, C.ID FROM Banker C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT C.Description as Name, C.Description as FileAs, C.Email2, 'Ind' as Type, 'Office' as Source, C.ID FROM Office C ";
            strSQLCommand += "Where C.Email2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'VATOffice' as Source, C.ID FROM VATOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'TaxOffice' as Source, C.ID FROM TaxOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' ";

            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT S.Name, S.Name as FileAs, M.EMail, 'Ind' as Type, 'Staff' as Source, S.ID FROM MailSettings M ";
            strSQLCommand +="inner join Staff S on M.StaffID=S.ID ";
            strSQLCommand += "Where M.EMail <> '' ";

            // When boolGroupAlso is true, EMailGroup names are added as Group rows after all the
            // individual arms, still inside the one UNION.
            if (boolGroupAlso)
            {
                strSQLCommand += "union ";
                // Group rows carry an empty e-mail and ID 0. The loop below keeps them even though
                // the e-mail is blank.
                strSQLCommand += "Select DISTINCT GroupName as Name, GroupName as FileAs, '' as EMail, ";
                strSQLCommand += "'Group' as Type, 'EMailGroup' as Source, 0 as ID From EMailGroup ";
            }
            // In a UNION, ORDER BY resolves against the first arm's column, which is Name, so the
            // whole list sorts by name.
            strSQLCommand += " ORDER BY N.Name ";


            string strName = "";
            string strFileAs = "";
            string strEMail = "";
            string strType = "";
            string strSource = "";
            Int32 iIDKey = 0;

            try
            {
                //To make sure the state of connection is closed before it being 
                //assigned again
                if(sqlConn.State == ConnectionState.Open) sqlConn.Close();  
                sqlConn.Open();

                // The SQL text has no placeholders, so the command runs without parameters.
                objSQlComm = new SqlCommand (strSQLCommand, sqlConn);  
                // Reader columns take the first arm's names, so the e-mail column is read as
                // Email1, and the group rows' '' AS EMail also arrives under Email1.
                SqlDataReader objSQlDataReader = objSQlComm.ExecuteReader();  

                objDataTable.Columns.Add("Name", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("FileAs", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("Email1", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("Type", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("Source", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("ID", System.Type.GetType("System.Int32"));

                while (objSQlDataReader.Read())
                {
                    strName = objSQlDataReader["Name"].ToString().Trim();
                    strFileAs = objSQlDataReader["FileAs"].ToString().Trim();
                    strEMail = objSQlDataReader["Email1"].ToString().Trim();
                    strType = objSQlDataReader["Type"].ToString().Trim();
                    strSource = objSQlDataReader["Source"].ToString().Trim();
                    // ID is parsed from its text form. Group rows and contact addresses shared by
                    // several contact rows both carry 0, so a 0 here does not identify a single
                    // record.
                    iIDKey = Convert.ToInt32(objSQlDataReader["ID"].ToString().Trim());
                    if (strType == "Group")
                    {
                        if (strName.Length > 0)
                        {
                            objDataTable.Rows.Add(strName, strFileAs, strEMail, strType,strSource,iIDKey);
                        }
                    }
                    else
                    {
                        // Individual rows need both a name and an e-mail. Group rows need only a
                        // name.
                        if (strName.Length > 0 && strEMail.Length > 0)
                        {
                            objDataTable.Rows.Add(strName, strFileAs, strEMail, strType,strSource,iIDKey);
                        }
                    }
                }
                objSQlDataReader.Close();
                sqlConn.Close();
                objSQlComm.Dispose();
            }

            catch (Exception Ex)
            {
                // On error, the table comes back with whatever rows were read before the failure,
                // possibly with no columns, and the message is in ErrorMsg.
                strErrMsg = Ex.ToString();
            }

            return objDataTable;
        }

        /// <summary>
        /// strType "All" gives the full list, "Staff" gives staff and mail-settings addresses, and
        /// any other value gives every non-staff source.
        /// </summary>
        public DataTable FetchGridData(bool boolGroupAlso, string strType)
        {
            DataTable objDataTable = new DataTable();

            string strSQLCommand;

            // A plain C# string comparison, which is case-sensitive, so "all" or "ALL" falls
            // through to the non-staff list. A null strType does too.
            if (strType == "All")
            {
                // The "All" branch builds the same text as FetchGridData(bool), group arm
                // included.
                strSQLCommand = "SELECT DISTINCT N.Name, N.Name as FileAs, N.Email1, 'Ind' as Type, 'Staff' as Source, N.ID FROM Staff N ";
                strSQLCommand += "Where N.Email1 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Client' as Source, C.ID FROM Client C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email1 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT CN.Name +' (' +J.Name+') ' as Name, CN.Name +' (' +J.Name+') ' as FileAs, ";
                strSQLCommand += "J.Email1, 'Ind' as Type, 'Job' as Source, J.ID FROM Job J ";
                strSQLCommand += "inner join Client Cl on J.ClientID=Cl.ID ";
                strSQLCommand += "inner join Name CN on Cl.NameID=CN.ID ";
                strSQLCommand += "Where J.Email1 <> '' ";
                strSQLCommand += "and J.Email1 <> Cl.Email1 and J.Email1 <> Cl.Email2 ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Supplier' as Source, C.ID FROM Supplier C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email1 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type,  ";
                strSQLCommand += "Source  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.Type) ELSE 'Contact' END, ";
                strSQLCommand += "ID  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.RefID) ELSE 0 END ";
                strSQLCommand += "FROM Contact C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email1 <> '' ";
                strSQLCommand += "and C.ContactType not in ('Banker','Solicitor','Tax Office', 'VAT Office' ) ";
                strSQLCommand += "Group by N.Name, C.FileAs, C.Email1 ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Solicitor' as Source, C.ID FROM Solicitor C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email1 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Banker' as Source, C.ID FROM Banker C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email1 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT C.Description as Name, C.Description as FileAs, C.Email1, 'Ind' as Type, 'Office' as Source, C.ID FROM Office C ";
                strSQLCommand += "Where C.Email1 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'VATOffice' as Source, C.ID FROM VATOffice C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email1 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'TaxOffice' as Source, C.ID FROM TaxOffice C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email1 <> '' ";

                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, N.Name as FileAs, N.Email2, 'Ind' as Type, 'Staff' as Source, N.ID FROM Staff N ";
                strSQLCommand += "Where N.Email2 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Client' as Source, C.ID FROM Client C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email2 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT CN.Name +' (' +J.Name+') ' as Name, CN.Name +' (' +J.Name+') ' as FileAs, ";
                strSQLCommand += "J.Email2, 'Ind' as Type, 'Job' as Source, J.ID FROM Job J ";
                strSQLCommand += "inner join Client Cl on J.ClientID=Cl.ID ";
                strSQLCommand += "inner join Name CN on Cl.NameID=CN.ID ";
                strSQLCommand += "Where J.Email2 <> '' ";
                strSQLCommand += "and J.Email2 <> Cl.Email1 and J.Email2 <> Cl.Email2 ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Supplier' as Source, C.ID FROM Supplier C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email2 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type,  ";
                strSQLCommand += "Source  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.Type) ELSE 'Contact' END, ";
                strSQLCommand += "ID  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.RefID) ELSE 0 END ";
                strSQLCommand += "FROM Contact C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email2 <> '' ";
                strSQLCommand += "and C.ContactType not in ('Banker','Solicitor','Tax Office', 'VAT Office' ) ";
                strSQLCommand += "Group by N.Name, C.FileAs, C.Email2 ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Solicitor' as Source, C.ID FROM Solicitor C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email2 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Banker' as Source, C.ID FROM Banker C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email2 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT C.Description as Name, C.Description as FileAs, C.Email2, 'Ind' as Type, 'Office' as Source, C.ID FROM Office C ";
                strSQLCommand += "Where C.Email2 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'VATOffice' as Source, C.ID FROM VATOffice C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email2 <> '' ";
                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'TaxOffice' as Source, C.ID FROM TaxOffice C ";
                strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                strSQLCommand += "Where C.Email2 <> '' ";

                strSQLCommand += "union ";
                strSQLCommand += "SELECT DISTINCT S.Name, S.Name as FileAs, M.EMail, 'Ind' as Type, 'Staff' as Source, S.ID FROM MailSettings M ";
                strSQLCommand += "inner join Staff S on M.StaffID=S.ID ";
                strSQLCommand += "Where M.EMail <> '' ";

                if (boolGroupAlso)
                {
                    strSQLCommand += "union ";
                    strSQLCommand += "Select DISTINCT GroupName as Name, GroupName as FileAs, '' as EMail, ";
                    strSQLCommand += "'Group' as Type, 'EMailGroup' as Source, 0 as ID From EMailGroup ";
                }
                strSQLCommand += " ORDER BY N.Name ";
            }
            else
            {
                // "Staff" is checked only after "All" has failed. Any other value, null included,
                // takes the else branch and gets the non-staff list.
                if (strType == "Staff")
                {
                    // This arm has no Email1 <> '' filter. Staff with a blank address are dropped
                    // by the loop's length test instead.
                    strSQLCommand = "SELECT DISTINCT N.Name, N.Name as FileAs, N.Email1, 'Ind' as Type, 'Staff' as Source, N.ID FROM Staff N ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT S.Name, S.Name as FileAs, M.EMail, 'Ind' as Type, 'Staff' as Source, S.ID FROM MailSettings M ";
                    strSQLCommand += "inner join Staff S on M.StaffID=S.ID ";
                    strSQLCommand += "Where M.EMail <> '' ";

                    if (boolGroupAlso)
                    {
                        strSQLCommand += "union ";
                        strSQLCommand += "Select DISTINCT GroupName as Name, GroupName as FileAs, '' as EMail, ";
                        strSQLCommand += "'Group' as Type, 'EMailGroup' as Source, 0 as ID From EMailGroup ";
                    }
                    strSQLCommand += " ORDER BY N.Name ";
                }
                else
                {
                    // The non-staff list starts with Client, so this arm names the reader's
                    // columns: Name, FileAs, Email1, Type, Source and ID.
                    strSQLCommand = "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Client' as Source, C.ID FROM Client C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email1 <> '' ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT CN.Name +' (' +J.Name+') ' as Name, CN.Name +' (' +J.Name+') ' as FileAs, ";
                    strSQLCommand += "J.Email1, 'Ind' as Type, 'Job' as Source, J.ID FROM Job J ";
                    strSQLCommand += "inner join Client Cl on J.ClientID=Cl.ID ";
                    strSQLCommand += "inner join Name CN on Cl.NameID=CN.ID ";
                    strSQLCommand += "Where J.Email1 <> '' ";
                    strSQLCommand += "and J.Email1 <> Cl.Email1 and J.Email1 <> Cl.Email2 ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Supplier' as Source, C.ID FROM Supplier C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email1 <> '' ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type,  ";
                    strSQLCommand += "Source  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.Type) ELSE 'Contact' END, ";
                    strSQLCommand += "ID  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.RefID) ELSE 0 END ";
                    strSQLCommand += "FROM Contact C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email1 <> '' ";
                    strSQLCommand += "and C.ContactType not in ('Banker','Solicitor','Tax Office', 'VAT Office' ) ";
                    strSQLCommand += "Group by N.Name, C.FileAs, C.Email1 ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Solicitor' as Source, C.ID FROM Solicitor C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email1 <> '' ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'Banker' as Source, C.ID FROM Banker C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email1 <> '' ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT C.Description as Name, C.Description as FileAs, C.Email1, 'Ind' as Type, 'Office' as Source, C.ID FROM Office C ";
                    strSQLCommand += "Where C.Email1 <> '' ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'VATOffice' as Source, C.ID FROM VATOffice C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email1 <> '' ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email1, 'Ind' as Type, 'TaxOffice' as Source, C.ID FROM TaxOffice C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email1 <> '' ";

                    // The non-staff list has no Client Email2 arm, so a client's second address
                    // appears only if it also belongs to another source.
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT CN.Name +' (' +J.Name+') ' as Name, CN.Name +' (' +J.Name+') ' as FileAs, ";
                    strSQLCommand += "J.Email2, 'Ind' as Type, 'Job' as Source, J.ID FROM Job J ";
                    strSQLCommand += "inner join Client Cl on J.ClientID=Cl.ID ";
                    strSQLCommand += "inner join Name CN on Cl.NameID=CN.ID ";
                    strSQLCommand += "Where J.Email2 <> '' ";
                    strSQLCommand += "and J.Email2 <> Cl.Email1 and J.Email2 <> Cl.Email2 ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Supplier' as Source, C.ID FROM Supplier C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email2 <> '' ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type,  ";
                    strSQLCommand += "Source  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.Type) ELSE 'Contact' END, ";
                    strSQLCommand += "ID  = CASE WHEN Count(C.RefID) = 1 THEN Min(C.RefID) ELSE 0 END ";
                    strSQLCommand += "FROM Contact C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email2 <> '' ";
                    strSQLCommand += "and C.ContactType not in ('Banker','Solicitor','Tax Office', 'VAT Office' ) ";
                    strSQLCommand += "Group by N.Name, C.FileAs, C.Email2 ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Solicitor' as Source, C.ID FROM Solicitor C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email2 <> '' ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'Banker' as Source, C.ID FROM Banker C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email2 <> '' ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT C.Description as Name, C.Description as FileAs, C.Email2, 'Ind' as Type, 'Office' as Source, C.ID FROM Office C ";
                    strSQLCommand += "Where C.Email2 <> '' ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'VATOffice' as Source, C.ID FROM VATOffice C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email2 <> '' ";
                    strSQLCommand += "union ";
                    strSQLCommand += "SELECT DISTINCT N.Name, C.FileAs, C.Email2, 'Ind' as Type, 'TaxOffice' as Source, C.ID FROM TaxOffice C ";
                    strSQLCommand += "inner join Name N on C.NameID=N.ID ";
                    strSQLCommand += "Where C.Email2 <> '' ";

                    if (boolGroupAlso)
                    {
                        strSQLCommand += "union ";
                        strSQLCommand += "Select DISTINCT GroupName as Name, GroupName as FileAs, '' as EMail, ";
                        strSQLCommand += "'Group' as Type, 'EMailGroup' as Source, 0 as ID From EMailGroup ";
                    }
                    strSQLCommand += " ORDER BY N.Name ";
                }
            }

            string strName = "";
            string strFileAs = "";
            string strEMail = "";
            // A separate name is used here because strType is the parameter that chose the query
            // above.
            string strTypeDistinct = "";
            string strSource = "";
            Int32 iIDKey = 0;

            try
            {
                //To make sure the state of connection is closed before it being 
                //assigned again
                if(sqlConn.State == ConnectionState.Open) sqlConn.Close();  
                sqlConn.Open();

                objSQlComm = new SqlCommand (strSQLCommand, sqlConn);  
                SqlDataReader objSQlDataReader = objSQlComm.ExecuteReader();  

                objDataTable.Columns.Add("Name", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("FileAs", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("Email1", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("Type", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("Source", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("ID", System.Type.GetType("System.Int32"));

                while (objSQlDataReader.Read())
                {
                    strName = objSQlDataReader["Name"].ToString().Trim();
                    strFileAs = objSQlDataReader["FileAs"].ToString().Trim();
                    strEMail = objSQlDataReader["Email1"].ToString().Trim();
                    strTypeDistinct = objSQlDataReader["Type"].ToString().Trim();
                    strSource = objSQlDataReader["Source"].ToString().Trim();
                    iIDKey = Convert.ToInt32(objSQlDataReader["ID"].ToString().Trim());
                    if (strTypeDistinct == "Group")
                    {
                        if (strName.Length > 0)
                        {
                            objDataTable.Rows.Add(strName, strFileAs, strEMail, strTypeDistinct,strSource,iIDKey);
                        }
                    }
                    else
                    {
                        if (strName.Length > 0 && strEMail.Length > 0)
                        {
                            objDataTable.Rows.Add(strName, strFileAs, strEMail, strTypeDistinct,strSource,iIDKey);
                        }
                    }
                }
                objSQlDataReader.Close();
                sqlConn.Close();
                objSQlComm.Dispose();
            }

            catch (Exception Ex)
            {
                strErrMsg = Ex.ToString();
            }

            return objDataTable;
        }

        /// <summary>
        /// Lists names with mobile numbers for text groups, one row per name and number. Groups
        /// come with an empty number.
        /// </summary>
        public DataTable FetchMobileNos(bool boolGroupAlso)
        {
            // Returns three columns only: Name, Mobile1 and Type. There is no Source or ID, so a
            // chosen row is identified by its name and number alone.
            DataTable objDataTable = new DataTable();

            // Staff is read by its own Name. Every other source except Office joins Name on
            // NameID, and Office uses Description.
            string strSQLCommand ="SELECT DISTINCT S.Name,S.Mobile1, 'Ind' as Type FROM Staff S ";
            strSQLCommand += "Where S.Mobile1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile1, 'Ind' as Type FROM Client C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile1 <> '' ";
            strSQLCommand += "union ";
            // Job numbers are listed under the client's name, and the job arm has no test against
            // the client's own numbers. UNION still drops a job row identical to the client's,
            // since both are name, number and 'Ind'.
            strSQLCommand +="SELECT DISTINCT N.Name,J.Mobile1, 'Ind' as Type FROM Job J ";
            strSQLCommand +="inner join Client C on J.ClientID=C.ID ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where J.Mobile1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile1, 'Ind' as Type FROM Supplier C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile1 <> '' ";
            strSQLCommand += "union ";
            // Contact rows of every ContactType are included here, with none of the grouping or
            // ContactType filter used in the e-mail lists.
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile1, 'Ind' as Type FROM Contact C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile1, 'Ind' as Type FROM Solicitor C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile1, 'Ind' as Type FROM Banker C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile1 <> '' ";

            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile1, 'Ind' as Type FROM VATOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile1, 'Ind' as Type FROM TaxOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile1 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT S.Name,S.Mobile2, 'Ind' as Type FROM Staff S ";
            strSQLCommand += "Where S.Mobile2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile2, 'Ind' as Type FROM Client C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,J.Mobile2, 'Ind' as Type FROM Job J ";
            strSQLCommand +="inner join Client C on J.ClientID=C.ID ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where J.Mobile2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile2, 'Ind' as Type FROM Supplier C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile2, 'Ind' as Type FROM Contact C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile2, 'Ind' as Type FROM Solicitor C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile2, 'Ind' as Type FROM Banker C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile2 <> '' ";
            strSQLCommand += "union ";
            // Office has a Mobile2 arm but no Mobile1 arm here.
            strSQLCommand +="SELECT DISTINCT C.Description as Name,C.Mobile2, 'Ind' as Type FROM Office C ";
            strSQLCommand += "Where C.Mobile2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile2, 'Ind' as Type FROM VATOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile2 <> '' ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT N.Name,C.Mobile2, 'Ind' as Type FROM TaxOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Mobile2 <> '' ";

            if (boolGroupAlso)
            {
                strSQLCommand += "union ";
                // Group rows get an empty Mobile so they line up with the three-column arms, and
                // the loop keeps them on name alone.
                strSQLCommand += "Select DISTINCT GroupName as Name, '' as Mobile, ";
                strSQLCommand += "'Group' as Type From SMSGroup ";
            }
            // Sorts by the Name alias shared by all arms.
            strSQLCommand += "ORDER BY Name ";

            string strName = "";
            string strMobile = "";
            string strType = "";

            try
            {
                //To make sure the state of connection is closed before it being 
                //assigned again
                if(sqlConn.State == ConnectionState.Open) sqlConn.Close();  
                sqlConn.Open();

                objSQlComm = new SqlCommand (strSQLCommand, sqlConn);  
                // The number column is read as Mobile1, the first arm's name, whichever arm
                // supplied the value.
                SqlDataReader objSQlDataReader = objSQlComm.ExecuteReader();  

                objDataTable.Columns.Add("Name", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("Mobile1", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("Type", System.Type.GetType("System.String"));

                while (objSQlDataReader.Read())
                {
                    strName = objSQlDataReader["Name"].ToString().Trim();
                    strMobile = objSQlDataReader["Mobile1"].ToString().Trim();
                    strType = objSQlDataReader["Type"].ToString().Trim();
                    if (strType == "Group")
                    {
                        if (strName.Length > 0)
                        {
                            objDataTable.Rows.Add(strName, strMobile, strType);
                        }
                    }
                    else
                    {
                        if (strName.Length > 0 && strMobile.Length > 0)
                        {
                            objDataTable.Rows.Add(strName, strMobile , strType);
                        }
                    }
                }
                objSQlDataReader.Close();
                sqlConn.Close();
                objSQlComm.Dispose();
            }

            catch (Exception Ex)
            {
                strErrMsg = Ex.ToString();
            }

            return objDataTable;
        }


        /// <summary>
        /// Turns a recipient name into its first matching e-mail address. When none is found, the
        /// input is returned unchanged, so a typed address passes through.
        /// </summary>
        public string ValidateEMailAddress(string strEMailAddress)
        {
            // FindEMailAddress returns an empty table on error as well as on no match, so in both
            // cases the input comes back unchanged.
            DataTable objDataTable = FindEMailAddress(strEMailAddress);
            int iResult = objDataTable.Rows.Count;
            // When a name has several stored addresses, the one returned is whichever the server
            // lists first, because FindEMailAddress sets no ORDER BY.
            if (iResult > 0)
                return objDataTable.Rows[0]["Email1"].ToString();
            else
                return strEMailAddress;
        }        

        /// <summary>
        /// Finds every Email1 and Email2 stored for a record whose name matches exactly. Offices
        /// match on Description.
        /// </summary>
        public DataTable FindEMailAddress(string strRecipientName)
		{
			DataTable objDataTable = new DataTable();
            // Every arm selects a single e-mail column. UNION names the result after the first
            // arm, Email1, and removes repeats, so one address held by two records appears once.
            string strSQLCommand ="SELECT DISTINCT S.Email1 FROM Staff S ";
            strSQLCommand += "Where S.Email1 <> '' and S.Name = @pName ";
            strSQLCommand += "union ";

            strSQLCommand += "SELECT DISTINCT C.Email1 FROM Client C ";
            strSQLCommand += "inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";

            strSQLCommand += "SELECT DISTINCT C.Email1 FROM Supplier C ";
            strSQLCommand += "inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";

            // Contact rows of any ContactType are searched here, unlike in the grid lists, which
            // leave out banker, solicitor and office contact types.
            strSQLCommand += "SELECT DISTINCT C.Email1 FROM Contact C ";
            strSQLCommand += "inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";

            strSQLCommand += "SELECT DISTINCT C.Email1 FROM Solicitor C ";
            strSQLCommand += "inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";

            strSQLCommand += "SELECT DISTINCT C.Email1 FROM Banker C ";
            strSQLCommand += "inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email1 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";

            // Offices are matched on Description, the same text the grid lists show as an office's
            // name, so a name picked from those lists finds its address here.
            strSQLCommand += "SELECT DISTINCT C.Email1 FROM Office C ";
            strSQLCommand += "Where C.Email1 <> '' and C.Description = @pName ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT C.Email1 FROM VATOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand +="Where C.Email1 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT C.Email1 FROM TaxOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand +="Where C.Email1 <> '' and N.Name = @pName ";

            strSQLCommand += "union ";
            strSQLCommand += "SELECT DISTINCT S.Email2 FROM Staff S ";
            strSQLCommand += "Where S.Email2 <> '' and S.Name = @pName ";
            strSQLCommand += "union ";

            strSQLCommand += "SELECT DISTINCT C.Email2 FROM Client C ";
            strSQLCommand += "inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";

            strSQLCommand += "SELECT DISTINCT C.Email2 FROM Supplier C ";
            strSQLCommand += "inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";

            strSQLCommand += "SELECT DISTINCT C.Email2 FROM Contact C ";
            strSQLCommand += "inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";

            strSQLCommand += "SELECT DISTINCT C.Email2 FROM Solicitor C ";
            strSQLCommand += "inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";

            strSQLCommand += "SELECT DISTINCT C.Email2 FROM Banker C ";
            strSQLCommand += "inner join Name N on C.NameID=N.ID ";
            strSQLCommand += "Where C.Email2 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";

            strSQLCommand += "SELECT DISTINCT C.Email2 FROM Office C ";
            strSQLCommand += "Where C.Email2 <> '' and C.Description = @pName ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT C.Email2 FROM VATOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand +="Where C.Email2 <> '' and N.Name = @pName ";
            strSQLCommand += "union ";
            strSQLCommand +="SELECT DISTINCT C.Email2 FROM TaxOffice C ";
            strSQLCommand +="inner join Name N on C.NameID=N.ID ";
            strSQLCommand +="Where C.Email2 <> '' and N.Name = @pName ";

			try
			{
				//To make sure the state of connection is closed before it being 
				//assigned again
				if(sqlConn.State == ConnectionState.Open) sqlConn.Close();  
				sqlConn.Open();

				objSQlComm = new SqlCommand (strSQLCommand, sqlConn);  
                // The name is sent as Char, so SQL Server compares it with trailing spaces
                // ignored.
                AddCharParameter(objSQlComm, "@pName", strRecipientName);
				SqlDataReader objSQlDataReader = objSQlComm.ExecuteReader();  

				// The table's one column is named Email1 to match both the reader's column and the
				// name ValidateEMailAddress reads.
				objDataTable.Columns.Add("Email1", System.Type.GetType("System.String"));

				while (objSQlDataReader.Read())
				{
					string strEmail1 = objSQlDataReader["Email1"].ToString().Trim();
						
					if (strEmail1.Length > 0)
						objDataTable.Rows.Add(strEmail1);				
				}
				objSQlDataReader.Close();
				sqlConn.Close();
				objSQlComm.Dispose();
			}

			catch (Exception Ex)
			{
				// On error the method returns whatever rows were added before the failure, and an
				// error before the reader opened gives a table with no columns.
				strErrMsg = Ex.ToString();
			}
			
			return objDataTable;
		}

		/// <summary>
		/// Loads the row for ID into the properties. Returns false if ID is above zero and no such
		/// row exists. With ID of 0 or below, the fields are reset, nothing is read, and the result
		/// is true.
		/// </summary>
		public bool FetchData()
		{
			// HasData runs before the ID test, so even an ID of 0 costs one query. A SqlException
			// inside HasData makes it return false, which with ID above 0 returns false here.
			if (!HasData() && ID > 0) return false;
				// Clears all fields, UserID and ErrorMsg, so any message HasData just set is lost,
				// and a load that reads no row leaves every field blank.
				InitializeFieldValue();

			string strSQLSelect ;
            SqlDataReader objSQlDataReader = null;
			
			try
			{
				//To make sure the state of connection is closed before it being assigned again
				if (sqlConn.State !=ConnectionState.Closed)
				{
					sqlConn.Close ();
				}
				
				// SELECT * is read by column name below, so extra columns in the table are simply
				// ignored.
				strSQLSelect ="SELECT * FROM Address WHERE ID = @AddrID";
						
				objSQlComm = new SqlCommand (strSQLSelect, sqlConn); 		
				objSQlComm.Parameters.Add(new SqlParameter("@AddrID", SqlDbType.Int));
				objSQlComm.Parameters["@AddrID"].Value = intID;
				objSQlComm.Connection.Open();
		
				objSQlDataReader = objSQlComm.ExecuteReader();  
			
				if (objSQlDataReader != null)  
				{
					while (objSQlDataReader.Read())
					{
						// A NULL numeric column gives an empty string from ToString, which is read
						// as 0.
						if (objSQlDataReader["RefID"].ToString().Length > 0)
							RefID = System.Convert.ToInt32(objSQlDataReader["RefID"].ToString());
						else RefID = 0;

                        // ToString on a NULL column gives "", and StripSpaces then trims. For
                        // example, a padded Char value "High St   " loads as "High St".
                        Address11 = StripSpaces(objSQlDataReader["Addr11"].ToString());
                        Address12 = StripSpaces(objSQlDataReader["Addr12"].ToString());
                        Address13 = StripSpaces(objSQlDataReader["Addr13"].ToString());
                        Address14 = StripSpaces(objSQlDataReader["Addr14"].ToString());

						// Same empty-text test as RefID: a NULL ID column becomes 0 rather than
						// making Convert.ToInt32 fail on "".
						if (objSQlDataReader["CityID1"].ToString().Length > 0)
							CityID1 = System.Convert.ToInt32(objSQlDataReader["CityID1"].ToString());
						else
							CityID1 = 0;
                       
                        City1 = StripSpaces(objSQlDataReader["City1"].ToString());

						if (objSQlDataReader["CountyID1"].ToString().Length > 0)
							CountyID1 = System.Convert.ToInt32(objSQlDataReader["CountyID1"].ToString());
						else
							CountyID1 = 0;
                       
                        County1 = StripSpaces(objSQlDataReader["County1"].ToString());
                        PostCode1 = StripSpaces(objSQlDataReader["PostCode1"].ToString());

						if (objSQlDataReader["CountryID1"].ToString().Length > 0)
							CountryID1 = System.Convert.ToInt32(objSQlDataReader["CountryID1"].ToString());
						else
							CountryID1 = 0;

                        Country1 = StripSpaces(objSQlDataReader["Country1"].ToString());
                        Assigned = StripSpaces(objSQlDataReader["Assigned"].ToString());
					}
					objSQlDataReader.Close();
					sqlConn.Close();
					objSQlComm.Dispose();
					return true;
				}

				sqlConn.Close();
				objSQlComm.Dispose();
				return false;
			}

			catch (SqlException sqlexception)
			{
				ErrorMsg = sqlexception.Message.ToString();
				sqlConn.Close();
				objSQlComm.Dispose();
				return false;
			}
		}

        /// <summary>
        /// Trims a value and returns "" for null, so loaded fields are never null.
        /// </summary>
        private string StripSpaces(string strValue)
        {
            string strStriped;
            try
            {
                strStriped = strValue.Trim();
            }
            catch
            {
                strStriped = "";
            }
            return strStriped;
        }

        /// <summary>
        /// Looks up the row ID by RefID. Returns 0 when not found and -1 on a database error.
        /// </summary>
        public Int32 GetID()
        {
            Int32 iNameID = 0;

            string strSQLSelect ;
            SqlDataReader objSQlDataReader = null;

            try
            {
                //To make sure the state of connection is closed before it being assigned again
                if (sqlConn.State !=ConnectionState.Closed)
                {
                    sqlConn.Close ();
                }

                // When several rows share the RefID, the ID of the first row read is returned.
                strSQLSelect ="SELECT ID FROM Address WHERE RefID = @RefID";

                objSQlComm = new SqlCommand (strSQLSelect, sqlConn); 		
                objSQlComm.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int));
                // Reads intRefID, which GenerateID sets during InsertData, so GetID called
                // afterwards on the same object looks up the row that insert stored.
                objSQlComm.Parameters["@RefID"].Value = intRefID;
                objSQlComm.Connection.Open();

                objSQlDataReader = objSQlComm.ExecuteReader();  

                if (objSQlDataReader != null)  
                {
                    if (objSQlDataReader.Read())
                        iNameID = Convert.ToInt32(objSQlDataReader["ID"].ToString());
                    objSQlDataReader.Close();
                }

                sqlConn.Close();
                objSQlComm.Dispose();
                return iNameID;
            }

            catch (SqlException sqlexception)
            {
                ErrorMsg = sqlexception.Message.ToString();
                sqlConn.Close();
                objSQlComm.Dispose();
                return -1;
            }
        }

		/// <summary>
		/// Writes every field back to the row with the current ID. CreatedBy and CreatedOn are not
		/// in the SET list, so they keep their stored values.
		/// </summary>
		public bool UpdateData()
		{
			if (!ValidateData())
				return false;
			try
			{
				if(sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}

				// Opens only when closed, then runs the update in its own transaction. Rollback on
				// SqlException leaves the row unchanged.
				sqlTran = sqlConn.BeginTransaction();
				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				objSQlComm.Transaction = sqlTran;
						
				//Build the command text...
				string strCommand = "UPDATE Address SET ";
				// Every listed column is overwritten with the current property value, so a
				// property left blank also blanks its stored column. To change only some fields,
				// load them with FetchData first.
				strCommand += "Addr11 = @Addr11, Addr12 = @Addr12, Addr13 = @Addr13, Addr14 = @Addr14, ";
                strCommand += "CityID1 = @CityID1, City1 = @City1, CountyID1 = @CountyID1, County1 = @County1, ";
                strCommand += "PostCode1 = @PostCode1, CountryID1 = @CountryID1, Country1 = @Country1, ";
				strCommand += "Assigned = @Assigned, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				// Uses the ID property. With ID of 0 no row matches, and the call still returns
				// true.
				strCommand += "WHERE ID = @AddrKey";
 
                objSQlComm.CommandText = strCommand;
				AddCharParameter(objSQlComm, "@Addr11", Address11);
				AddCharParameter(objSQlComm, "@Addr12", Address12);
				AddCharParameter(objSQlComm, "@Addr13", Address13);
				AddCharParameter(objSQlComm, "@Addr14", Address14);
				AddIntParameter(objSQlComm, "@CityID1", CityID1);
				AddCharParameter(objSQlComm, "@City1", City1);
				AddIntParameter(objSQlComm, "@CountyID1", CountyID1);
				AddCharParameter(objSQlComm, "@County1", County1);
				AddCharParameter(objSQlComm, "@PostCode1", PostCode1);
				AddIntParameter(objSQlComm, "@CountryID1", CountryID1);
				AddCharParameter(objSQlComm, "@Country1", Country1);
                AddCharParameter(objSQlComm, "@Assigned", Assigned);
				AddIntParameter(objSQlComm, "@LastChangedBy", UserID);
				AddDateParameter(objSQlComm, "@LastChangedOn", DateTime.Now);
                AddIntParameter(objSQlComm, "@AddrKey", ID);
				objSQlComm.ExecuteNonQuery();      

				sqlTran.Commit();
				sqlConn.Close();
				objSQlComm.Dispose();
				return true;
			}

			catch (SqlException sqlexception)
			{
				ErrorMsg = sqlexception.Message.ToString();
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				sqlConn.Close();
				if (objSQlComm != null) objSQlComm.Dispose();
				return false;
			}
		}

		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue) 
		{
			objCmd.Parameters.Add (new SqlParameter(strParameterName, SqlDbType.DateTime));
			// A DateTime with Year 1, such as DateTime.MinValue, is stored as NULL because SQL
			// datetime cannot hold it.
			objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1) ? dtValue : Convert.DBNull;
		}

		/// <summary>
		/// A null value is sent as "", so stored columns get '' rather than NULL and the ''/IS NULL
		/// tests above match both.
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue) 
		{
            if (strValue == null)
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
                objCmd.Parameters[strParameterName].Value = "";
            }
            else
            {
                strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
                objCmd.Parameters[strParameterName].Value = (strValue.Length > 0) ? strValue : "";
            }
		}

		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue) 
		{
			// Zero is sent as 0, never as NULL, so an unset CityID1, CountyID1 or CountryID1 is
			// stored as 0. That is the value GetBlankAddressID's CITYID1=0 tests look for.
			objCmd.Parameters.Add (new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = iValue;
		}

        /// <summary>
        /// Wraps a name in square brackets and doubles any ']' so it stays one identifier. For
        /// example, "a]b" becomes "[a]]b]", and null becomes "[]".
        /// </summary>
        private static string QuoteIdentifier(string strName)
        {
            return "[" + (strName ?? "").Replace("]", "]]") + "]";
        }

		/// <summary>
		/// Deletes without checking references. Call IsAddressDeletable first, or rows that point
		/// at this ID are left behind.
		/// </summary>
		public bool DeleteData()
		{
			try
			{
				if(sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}

				sqlTran = sqlConn.BeginTransaction();
				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				objSQlComm.Transaction = sqlTran;
						
				//Build the command text...
				string strCommand = "DELETE FROM Address WHERE ID = @AddressKey";

				objSQlComm.CommandText = strCommand;
				objSQlComm.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
				// Uses intID. With ID 0 nothing matches, and the call still commits and returns
				// true.
				objSQlComm.Parameters["@AddressKey"].Value = intID;
				objSQlComm.ExecuteNonQuery();      

				sqlTran.Commit();
				sqlConn.Close();
				objSQlComm.Dispose();
				return true;
			}

			catch (SqlException sqlexception)
			{
				ErrorMsg = sqlexception.Message.ToString();
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				sqlConn.Close();
				if (objSQlComm != null) objSQlComm.Dispose();
				return false;
			}
		}

        /// <summary>
        /// Same as IsAddressDeletable, except that any AddressLink row for the address blocks
        /// deletion.
        /// </summary>
        public bool OLDIsAddressDeletable(string strOption)
        {
            // Like IsAddressDeletable, each block asks IsAddressExists first and calls
            // GetAddressCount only for the caller's own table, so at most one extra count query
            // runs per table.
            if (IsAddressExists("Client"))
            {
                if (strOption == "Client")
                {
                    if (GetAddressCount("Client") > 1)
                    { ErrorMsg = "Address already exists for other Clients, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Client, cannot delete"; return false; }
            }

            if (IsAddressExists("Staff"))
            {
                if (strOption == "Staff")
                {
                    if (GetAddressCount("Staff") > 1)
                    { ErrorMsg = "Address already exists for other Staff, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Staff, cannot delete"; return false; }
            }

            if (IsAddressExists("Supplier"))
            {
                if (strOption == "Supplier")
                {
                    if (GetAddressCount("Supplier") > 1)
                    { ErrorMsg = "Address already exists for other Suppliers, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Supplier, cannot delete"; return false; }
            }

            if (IsAddressExists("Job"))
            {
                if (strOption == "Job")
                {
                    if (GetAddressCount("Job") > 1)
                    { ErrorMsg = "Address already exists for other Jobs, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Job, cannot delete"; return false; }
            }

            if (IsAddressExists("RecurringJob"))
            {
                if (strOption == "RecurringJob")
                {
                    if (GetAddressCount("RecurringJob") > 1)
                    { ErrorMsg = "Address already exists for other RecurringJobs, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for RecurringJob, cannot delete"; return false; }
            }

            if (IsAddressExists("Banker"))
            {
                if (strOption == "Banker")
                {
                    if (GetAddressCount("Banker") > 1)
                    { ErrorMsg = "Address already exists for other Bankers, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Banker, cannot delete"; return false; }
            }

            if (IsAddressExists("Solicitor"))
            {
                if (strOption == "Solicitor")
                {
                    if (GetAddressCount("Solicitor") > 1)
                    { ErrorMsg = "Address already exists for other Solicitors, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Solicitor, cannot delete"; return false; }
            }

            if (IsAddressExists("Office"))
            {
                if (strOption == "Office")
                {
                    if (GetAddressCount("Office") > 1)
                    { ErrorMsg = "Address already exists for other Offices, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Office, cannot delete"; return false; }
            }

            if (IsAddressExists("TaxOffice"))
            {
                if (strOption == "TaxOffice")
                {
                    if (GetAddressCount("TaxOffice") > 1)
                    { ErrorMsg = "Address already exists for other Tax Offices, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Tax Office, cannot delete"; return false; }
            }

            if (IsAddressExists("VATOffice"))
            {
                if (strOption == "VATOffice")
                {
                    if (GetAddressCount("VATOffice") > 1)
                    { ErrorMsg = "Address already exists for other VAT Offices, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for VAT Office, cannot delete"; return false; }
            }

            if (IsAddressExists("Contact"))
            {
                if (strOption == "Contact")
                {
                    if (GetAddressCount("Contact") > 1)
                    { ErrorMsg = "Address already exists for other Contacts, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Contact, cannot delete"; return false; }
            }

            if (IsAddressExists("Settings"))
            {
                if (strOption == "Settings")
                {
                    if (GetAddressCount("Settings") > 1)
                    { ErrorMsg = "Address already exists for other Settings, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Settings, cannot delete"; return false; }
            }

            if (PTaxUser)
            {
                if (tablesExist[0])
                    if (IsAddressExistsPCTax("PTaxPersonalInfo"))
                    { ErrorMsg = "Address already exists for PTaxPersonalInfo, cannot delete"; return false; }
            }

            if (CTaxUser)
            {
                if (tablesExist[1])
                    if (IsAddressExistsPCTax("CTaxPersonalInfo"))
                    { ErrorMsg = "Address already exists for CTaxPersonalInfo, cannot delete"; return false; }
            }

            if (RAPUser)
            {
                if (tablesExist[2])
                {
                    if (IsAddressExistsRAP("Customer_SupplierMaster"))
                    { ErrorMsg = "Address already exists for Customer_SupplierMaster, cannot delete"; return false; }
                }
                if (tablesExist[3])
                {
                    if (IsAddressExistsRAP("AddressLink"))
                    { ErrorMsg = "Address already exists for AddressLink, cannot delete"; return false; }
                }
                if (tablesExist[4])
                {
                    if (IsAddressExistsRAP("RAPSuppliers"))
                    { ErrorMsg = "Address already exists for RAPSuppliers, cannot delete"; return false; }
                }
                if (tablesExist[5])
                {
                    if (IsAddressExistsRAP("RAPCustomers"))
                    { ErrorMsg = "Address already exists for RAPCustomers, cannot delete"; return false; }
                }
                if (tablesExist[6])
                {
                    if (IsAddressExistsRAP("RAPOfficers"))
                    { ErrorMsg = "Address already exists for RAPOfficers, cannot delete"; return false; }
                }
                if (tablesExist[7])
                {
                    if (IsAddressExistsRAP("RAPShareholders"))
                    { ErrorMsg = "Address already exists for RAPShareholders, cannot delete"; return false; }
                }
                if (IsAddressExistsRAP("RAPAccountingYear"))
                { ErrorMsg = "Address already exists for RAPAccountingYear, cannot delete"; return false; }
                if (tablesExist[8])
                {
                    if (IsAddressExistsRAP("RAPSettings"))
                    { ErrorMsg = "Address already exists for RAPSettings, cannot delete"; return false; }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false with ErrorMsg set as soon as any table still uses this address. The table
        /// named by strOption may hold one reference, the record being edited. A second reference
        /// there, or any reference in another table, blocks deletion.
        /// </summary>
        public bool IsAddressDeletable(string strOption)
        {
            // Check order decides which message the user sees when several tables use the address.
            if (IsAddressExists("Client"))
            {
                // Example: with strOption "Client" and one client using the address, this block
                // passes and the checks go on. With strOption "Staff" and the same data, the
                // method stops here with the Client message.
                if (strOption == "Client")
                {
                    // More than one record of the caller's own type uses the address. The caller's
                    // record accounts for one.
                    if (GetAddressCount("Client") > 1)
                    { ErrorMsg = "Address already exists for other Clients, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Client, cannot delete"; return false; }
            }

            if (IsAddressExists("Staff"))
            {
                // For Staff, both the existence test and the count look at AddrID1 and AddrID2
                // only.
                if (strOption == "Staff")
                {
                    if (GetAddressCount("Staff") > 1)
                    { ErrorMsg = "Address already exists for other Staff, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Staff, cannot delete"; return false; }
            }

            if (IsAddressExists("Supplier"))
            {
                if (strOption == "Supplier")
                {
                    if (GetAddressCount("Supplier") > 1)
                    { ErrorMsg = "Address already exists for other Suppliers, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Supplier, cannot delete"; return false; }
            }

            if (IsAddressExists("Job"))
            {
                if (strOption == "Job")
                {
                    // A job that holds the address in two of its columns is still one row, so
                    // GetAddressCount gives 1 and the caller's own job passes.
                    if (GetAddressCount("Job") > 1)
                    { ErrorMsg = "Address already exists for other Jobs, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Job, cannot delete"; return false; }
            }

            if (IsAddressExists("RecurringJob"))
            {
                if (strOption == "RecurringJob")
                {
                    if (GetAddressCount("RecurringJob") > 1)
                    { ErrorMsg = "Address already exists for other RecurringJobs, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for RecurringJob, cannot delete"; return false; }
            }

            if (IsAddressExists("Banker"))
            {
                if (strOption == "Banker")
                {
                    if (GetAddressCount("Banker") > 1)
                    { ErrorMsg = "Address already exists for other Bankers, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Banker, cannot delete"; return false; }
            }

            if (IsAddressExists("Solicitor"))
            {
                if (strOption == "Solicitor")
                {
                    if (GetAddressCount("Solicitor") > 1)
                    { ErrorMsg = "Address already exists for other Solicitors, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Solicitor, cannot delete"; return false; }
            }

            if (IsAddressExists("Office"))
            {
                if (strOption == "Office")
                {
                    if (GetAddressCount("Office") > 1)
                    { ErrorMsg = "Address already exists for other Offices, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Office, cannot delete"; return false; }
            }

            if (IsAddressExists("TaxOffice"))
            {
                if (strOption == "TaxOffice")
                {
                    if (GetAddressCount("TaxOffice") > 1)
                    { ErrorMsg = "Address already exists for other Tax Offices, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Tax Office, cannot delete"; return false; }
            }

            if (IsAddressExists("VATOffice"))
            {
                if (strOption == "VATOffice")
                {
                    if (GetAddressCount("VATOffice") > 1)
                    { ErrorMsg = "Address already exists for other VAT Offices, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for VAT Office, cannot delete"; return false; }
            }

            if (IsAddressExists("Contact"))
            {
                if (strOption == "Contact")
                {
                    if (GetAddressCount("Contact") > 1)
                    { ErrorMsg = "Address already exists for other Contacts, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Contact, cannot delete"; return false; }
            }

            if (IsAddressExists("Settings"))
            {
                if (strOption == "Settings")
                {
                    if (GetAddressCount("Settings") > 1)
                    { ErrorMsg = "Address already exists for other Settings, cannot delete"; return false; }
                }
                else { ErrorMsg = "Address already exists for Settings, cannot delete"; return false; }
            }

            // The PTax, CTax and RAP checks run only when the matching static flag is set.
            // tablesExist then guards each table: 0 is PTaxPersonalInfo, 1 CTaxPersonalInfo, 2
            // Customer_SupplierMaster, 3 AddressLink, 4 RAPSuppliers, 5 RAPCustomers, 6
            // RAPOfficers, 7 RAPShareholders, 8 RAPSettings.
            if (PTaxUser)
            {
                // The flags are static, so setting PTaxUser, CTaxUser, RAPUser or a tablesExist
                // slot on one Address changes these checks for every instance.
                if (tablesExist[0])
                    if (IsAddressExistsPCTax("PTaxPersonalInfo"))
                    { ErrorMsg = "Address already exists for PTaxPersonalInfo, cannot delete"; return false; }
            }

            if (CTaxUser)
            {
                if (tablesExist[1])
                    if (IsAddressExistsPCTax("CTaxPersonalInfo"))
                    { ErrorMsg = "Address already exists for CTaxPersonalInfo, cannot delete"; return false; }
            }

            if (RAPUser)
            {
                if (tablesExist[2])
                {
                    if (IsAddressExistsRAP("Customer_SupplierMaster"))
                    { ErrorMsg = "Address already exists for Customer_SupplierMaster, cannot delete"; return false; }
                }
                if (tablesExist[3])
                {
                    // Uses the per-RefType link check instead of a plain AddressLink count, so
                    // links whose record already holds the address do not block.
                    if (IsAddressExistsRAPForADDRESSLink())
                    { ErrorMsg = "Address already exists for AddressLink, cannot delete"; return false; }
                }
                if (tablesExist[4])
                {
                    if (IsAddressExistsRAP("RAPSuppliers"))
                    { ErrorMsg = "Address already exists for RAPSuppliers, cannot delete"; return false; }
                }
                if (tablesExist[5])
                {
                    if (IsAddressExistsRAP("RAPCustomers"))
                    { ErrorMsg = "Address already exists for RAPCustomers, cannot delete"; return false; }
                }
                if (tablesExist[6])
                {
                    if (IsAddressExistsRAP("RAPOfficers"))
                    { ErrorMsg = "Address already exists for RAPOfficers, cannot delete"; return false; }
                }
                if (tablesExist[7])
                {
                    if (IsAddressExistsRAP("RAPShareholders"))
                    { ErrorMsg = "Address already exists for RAPShareholders, cannot delete"; return false; }
                }
                // RAPAccountingYear has no tablesExist slot and is checked whenever RAPUser is
                // set.
                if (IsAddressExistsRAP("RAPAccountingYear"))
                { ErrorMsg = "Address already exists for RAPAccountingYear, cannot delete"; return false; }
                if (tablesExist[8])
                {
                    if (IsAddressExistsRAP("RAPSettings"))
                    { ErrorMsg = "Address already exists for RAPSettings, cannot delete"; return false; }
                }
            }
            // Reached only when no enabled check found another user of the address, so DeleteData
            // may follow.
            return true;
        }

        /// <summary>
        /// Reads the RefType of the first AddressLink row only. Any value other than Banker,
        /// Solicitor or Client becomes "Contact", and an error returns "".
        /// </summary>
        private string OLDCheckRefType()
        {
            SqlDataReader objSQlDataReader = null ;
            int intCount = 0;
            string strSQLSelect;

            string strRefType = "";
            // select * reads every AddressLink column, though only RefType is used, and only the
            // first row read decides the result.
            strSQLSelect = "select * from Addresslink where " + "  AddrID = @AddressKey";
            try
            {
                objSQlComm = new SqlCommand(strSQLSelect, sqlConn);

                if (objSQlComm.Connection.State != ConnectionState.Closed)
                {
                    objSQlComm.Connection.Close();
                }

                objSQlComm.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objSQlComm.Parameters["@AddressKey"].Value = this.intID;
                objSQlComm.Connection.Open();

                objSQlDataReader = objSQlComm.ExecuteReader();

                if (objSQlDataReader.Read())
                {
                    strRefType = objSQlDataReader["RefType"].ToString();
                }
                objSQlDataReader.Close();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                // The chain keeps Banker, Solicitor and Client as read and maps every other value
                // to "Contact". That includes "" when the address has no link row, so "no link"
                // also yields "Contact".
                if (strRefType == "Banker")
                {
                    strRefType = "Banker";
                }
                else if (strRefType == "Solicitor")
                {
                    strRefType = "Solicitor";
                }
                else
                    if (strRefType == "Client")
                        strRefType = "Client";
                    else
                        strRefType = "Contact";
            }
            catch (Exception)
            {
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
            }
            return strRefType;
        }

        /// <summary>
        /// Returns true when an AddressLink row for this address points at a record that does not
        /// also hold the address in its own address columns.
        /// </summary>
        private bool IsAddressExistsRAPForADDRESSLink()
        {
            SqlDataReader objSQlDataReader = null;
            int intCount = 0;
            string strSQLSelect;
            string strRefType = "";
            string strTableName = "";
            System.Collections.ArrayList strRefTypeValues = new System.Collections.ArrayList();
            // One entry per AddressLink row for this address. Duplicates are kept, so a RefType
            // may be queried more than once. An empty list means nothing blocks.
            strRefTypeValues = CheckRefType();
            for (int i = 0; i < strRefTypeValues.Count; i++)
            {
                // Each stored RefType, as text, is both the @RefType value and, after the Officers
                // mapping below, the table name.
                strRefType = System.Convert.ToString(strRefTypeValues[i]);
                strTableName = strRefType;
                // Officer links are looked up in the Contact table, since no separate officer
                // table is queried here.
                if (strRefType == "Officers")
                {
                    strTableName = "Contact";
                }
                // Counts links of this RefType to this address whose linked record does not
                // already hold the address in AddrID1, AddrID2 or AddrID3. A record that stores
                // the address directly is caught by the table checks above, so only links beyond
                // those block deletion here.
                strSQLSelect = "select COUNT(*) AS RECCOUNT from Addresslink where Reftype = @RefType and RefID " +
                               " in (select ID from " + QuoteIdentifier(strTableName) + " c where (c.AddrID1!=@AddressKey or c.AddrID1 is null)" +
                               " and (c.AddrID2!=@AddressKey or c.AddrID2 is null) " +
                               " and (c.AddrID3!=@AddressKey or c.AddrID3 is null)) and " +
                              "  AddrID = @AddressKey ";
                try
                {
                    // The table name comes from AddressLink data. QuoteIdentifier keeps it a
                    // single bracketed name; for example, RefType "Client" queries [Client].
                    objSQlComm = new SqlCommand(strSQLSelect, sqlConn);

                    if (objSQlComm.Connection.State != ConnectionState.Closed)
                    {
                        objSQlComm.Connection.Close();
                    }

                    objSQlComm.Parameters.Add(new SqlParameter("@RefType", SqlDbType.VarChar));
                    // @RefType keeps the original value, so Officers links are still matched as
                    // Officers while their records are looked up in Contact.
                    objSQlComm.Parameters["@RefType"].Value = strRefType;
                    objSQlComm.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                    objSQlComm.Parameters["@AddressKey"].Value = this.intID;
                    objSQlComm.Connection.Open();

                    objSQlDataReader = objSQlComm.ExecuteReader();

                    if (objSQlDataReader.Read())
                    {
                        // COUNT(*) always returns a row, so intCount is overwritten on every pass.
                        // Without a break, the loop ends with the last RefType's count, which is
                        // 0, and an empty list never enters the loop, so both give false.
                        intCount = Convert.ToInt32(objSQlDataReader["RECCOUNT"].ToString());
                    }
                    objSQlDataReader.Close();
                    objSQlComm.Connection.Close();
                    objSQlComm.Dispose();
                    // Stops at the first RefType with a blocking link. intCount then keeps that
                    // nonzero value for the result below.
                    if (intCount > 0)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    objSQlComm.Connection.Close();
                    objSQlComm.Dispose();
                    // A failed query counts as "in use", so an error never lets the address be
                    // deleted.
                    return true;
                }
            }
            if (intCount > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Reads the RefType of every AddressLink row for this address. On error, returns whatever
        /// was read before the failure.
        /// </summary>
        private System.Collections.ArrayList CheckRefType()
        {
            SqlDataReader objSQlDataReader = null;
            int intCount = 0;
            string strSQLSelect;
            string strRefType = "";
            System.Collections.ArrayList strRefTypeValues = new System.Collections.ArrayList();
            // Each AddressLink row for this address adds one list entry, in the order the server
            // returns them.
            strSQLSelect = "select * from Addresslink where " + "  AddrID = @AddressKey";
            try
            {
                objSQlComm = new SqlCommand(strSQLSelect, sqlConn);

                if (objSQlComm.Connection.State != ConnectionState.Closed)
                {
                    objSQlComm.Connection.Close();
                }

                objSQlComm.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objSQlComm.Parameters["@AddressKey"].Value = this.intID;
                objSQlComm.Connection.Open();

                objSQlDataReader = objSQlComm.ExecuteReader();

                while (objSQlDataReader.Read())
                {
                    // A NULL RefType is added as "". The caller then queries the empty name "[]",
                    // that query fails, and the failure counts as in use.
                    strRefTypeValues.Add(objSQlDataReader["RefType"].ToString());
                }
                objSQlDataReader.Close();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
            }
            catch (Exception)
            {
                // On error the connection is closed and the list read so far is returned; ErrorMsg
                // is left as it was.
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
            }
            return strRefTypeValues;
        }

        /// <summary>
        /// Returns false when a Client link on this address points at a client that no longer
        /// exists. Otherwise returns whether any AddressLink row uses the address.
        /// </summary>
        private bool CheckForClient()
        {
            SqlDataReader objSQlDataReader = null;
            int intCount = 0;
            string strSQLSelect;

            // Counts Client links on this address whose RefID has no matching Client row.
            strSQLSelect = "select COUNT(*) AS RECCOUNT from Addresslink where Reftype = 'Client' and RefID " +
                            "not in (select ID from Client) and " +
                          "  AddrID = @AddressKey";
            try
            {
                objSQlComm = new SqlCommand(strSQLSelect, sqlConn);

                if (objSQlComm.Connection.State != ConnectionState.Closed)
                {
                    objSQlComm.Connection.Close();
                }

                objSQlComm.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objSQlComm.Parameters["@AddressKey"].Value = intID;
                objSQlComm.Connection.Open();

                objSQlDataReader = objSQlComm.ExecuteReader();

                if (objSQlDataReader.Read())
                {
                    intCount = Convert.ToInt32(objSQlDataReader["RECCOUNT"].ToString());
                }
                objSQlDataReader.Close();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                // Example: one such Client link gives a count of 1 and returns false. When there
                // are none, the answer is a plain check for any AddressLink row on the address.
                if (intCount > 0) return false;

                // IsAddressExistsRAP returns true on its own errors, so a failure in this second
                // step reports the address as linked.
                return IsAddressExistsRAP("AddressLink");
            }
            catch (Exception Ex)
            {
                ErrorMsg = Ex.ToString();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                // An error in the first query returns false and stores the full exception text.
                return false;
            }

        }
        /// <summary>
        /// Counts rows in strTableName that use the address. Staff is searched in AddrID1 and
        /// AddrID2 only, Client in AddrID1 to AddrID6, and every other table in AddrID1 to AddrID3.
        /// </summary>
        private bool IsAddressExists(string strTableName)
        {
            SqlDataReader objSQlDataReader = null;
            int intCount = 0;
            string strSQLSelect;

            // strTableName goes into the SQL text as given. The callers in this class pass fixed
            // names only.
            strSQLSelect = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where " +
                           "AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
            if (strTableName != "Staff") strSQLSelect += " or AddrID3 = @AddressKey";
            if (strTableName == "Client") strSQLSelect += " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";

            try
            {
                objSQlComm = new SqlCommand(strSQLSelect, sqlConn);

                if (objSQlComm.Connection.State != ConnectionState.Closed)
                {
                    objSQlComm.Connection.Close();
                }

                objSQlComm.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                // Uses intID, so ID must hold the address being deleted before any deletability
                // check runs.
                objSQlComm.Parameters["@AddressKey"].Value = intID;
                objSQlComm.Connection.Open();

                objSQlDataReader = objSQlComm.ExecuteReader();

                if (objSQlDataReader.Read())
                {
                    intCount = Convert.ToInt32(objSQlDataReader["RECCOUNT"].ToString());
                }
                objSQlDataReader.Close();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                // Any positive count, such as 1 or 5, reports the address as in use; the count
                // itself is not returned.
                if (intCount > 0) return true;
                
                return false;
            }
            catch (Exception Ex)
            {
                ErrorMsg = Ex.ToString();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                // Reports "in use" on any error, so a failed check blocks deletion rather than
                // allowing it.
                return true;
            }

        }
        /// <summary>
        /// Each RAP table keeps the address in its own column. RAPAccountingYear has four such
        /// columns, and any of them counts.
        /// </summary>
        private bool IsAddressExistsRAP(string strTableName)
        {
            SqlDataReader objSQlDataReader = null;
            int intCount = 0;
            string strSQLSelect;


            // A table name that matches none of the branches below leaves the text ending in
            // "Where ". The query then fails, and the catch reports the address as in use.
            strSQLSelect = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where ";
            // Customer_SupplierMaster, AddressLink, RAPSuppliers and RAPCustomers share one AddrID
            // column. Officers and shareholders use AddressID1, and settings use PracAddrID.
            if (strTableName == "Customer_SupplierMaster" || strTableName == "AddressLink" ||
                strTableName == "RAPSuppliers" || strTableName == "RAPCustomers")
            {
                strSQLSelect += "  AddrID = @AddressKey";
            }
            else
                if (strTableName == "RAPOfficers" || strTableName == "RAPShareholders")
                {
                    strSQLSelect += "  AddressID1 = @AddressKey";
                }
                else
                    if (strTableName == "RAPAccountingYear")
                    {
                        strSQLSelect += "  AuditorAddrID1 = @AddressKey or Auditor2AddrID1=@AddressKey or ReviewerAddrID=@AddressKey or CompilerAddrID=@AddressKey ";
                    }
                    else
                        if (strTableName == "RAPSettings")
                        {
                            strSQLSelect += "  PracAddrID = @AddressKey";
                        }


            try
            {
                objSQlComm = new SqlCommand(strSQLSelect, sqlConn);

                if (objSQlComm.Connection.State != ConnectionState.Closed)
                {
                    objSQlComm.Connection.Close();
                }

                objSQlComm.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objSQlComm.Parameters["@AddressKey"].Value = intID;
                objSQlComm.Connection.Open();

                objSQlDataReader = objSQlComm.ExecuteReader();

                if (objSQlDataReader.Read())
                {
                    intCount = Convert.ToInt32(objSQlDataReader["RECCOUNT"].ToString());
                }
                objSQlDataReader.Close();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                if (intCount > 0) return true;
                return false;
            }
            catch (Exception Ex)
            {
                ErrorMsg = Ex.ToString();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                return true;
            }

        }

        /// <summary>
        /// PTax and CTax personal info hold the address in AddrID1 or AddrID2 only. On error,
        /// returns true.
        /// </summary>
        private bool IsAddressExistsPCTax(string strTableName)
        {
            SqlDataReader objSQlDataReader = null;
            int intCount = 0;
            string strSQLSelect;

            // strTableName goes into the text unquoted. IsAddressDeletable passes only
            // PTaxPersonalInfo and CTaxPersonalInfo.
            strSQLSelect = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where " +
                           "AddrID1 = @AddressKey or AddrID2 = @AddressKey ";

            try
            {
                objSQlComm = new SqlCommand(strSQLSelect, sqlConn);

                if (objSQlComm.Connection.State != ConnectionState.Closed)
                {
                    objSQlComm.Connection.Close();
                }

                objSQlComm.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objSQlComm.Parameters["@AddressKey"].Value = intID;
                objSQlComm.Connection.Open();

                objSQlDataReader = objSQlComm.ExecuteReader();

                if (objSQlDataReader.Read())
                {
                    intCount = Convert.ToInt32(objSQlDataReader["RECCOUNT"].ToString());
                }
                objSQlDataReader.Close();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                if (intCount > 0) return true;
                return false;
            }
            catch (Exception Ex)
            {
                ErrorMsg = Ex.ToString();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                return true;
            }

        }
        /// <summary>
        /// Counts the records of one table that use this address in AddrID1 to AddrID3 (AddrID1 and
        /// AddrID2 for Staff, AddrID1 to AddrID6 for Client). Returns 0 on error.
        /// </summary>
        private int GetAddressCount(string strTableName)
        {
            SqlDataReader objSQlDataReader = null;
            int intCount = 0;
            string strSQLSelect;

            // COUNT(ID) counts rows, so a record that holds the address in several columns counts
            // once. For example, a client with it in AddrID1 and AddrID4 adds 1.
            strSQLSelect = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where " +
                           "AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
            // This "or" has no leading space and relies on the trailing space after "AddrID2 =
            // @AddressKey ".
            if (strTableName != "Staff") strSQLSelect += "or AddrID3 = @AddressKey";
            if (strTableName == "Client") strSQLSelect += " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";

            try
            {
                objSQlComm = new SqlCommand(strSQLSelect, sqlConn);

                if (objSQlComm.Connection.State != ConnectionState.Closed)
                {
                    objSQlComm.Connection.Close();
                }

                objSQlComm.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objSQlComm.Parameters["@AddressKey"].Value = intID;
                objSQlComm.Connection.Open();

                objSQlDataReader = objSQlComm.ExecuteReader();

                if (objSQlDataReader.Read())
                {
                    intCount = Convert.ToInt32(objSQlDataReader["RECCOUNT"].ToString());
                }
                objSQlDataReader.Close();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                return intCount;
            }
            catch (Exception Ex)
            {
                ErrorMsg = Ex.ToString();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                // A failed count returns 0, which IsAddressDeletable reads as "no other record of
                // this type", so an error here does not block deletion, while a failed
                // IsAddressExists does.
                return 0;
            }

        }

        /// <summary>
        /// Takes the user lock through UserLock on this connection. On failure, ErrorMsg holds the
        /// holder's details with a note appended, and any exception gives false.
        /// </summary>
        public bool SetLock()
        {
            try
            {
                bool blnReturn;
                // A new UserLock is created on every call and given this object's connection;
                // nothing from it is kept between SetLock and ReleaseLock.
                UserLock objLock = new UserLock();
                objLock.Connection = sqlConn;
                blnReturn = objLock.Insertlock();
                if (!blnReturn)
                    ErrorMsg = objLock.ErrorMsg + "\nis already working on Other Information";
                return blnReturn;
            }
            catch
            {
                // Any exception, not only SqlException, is caught and reported as false, leaving
                // ErrorMsg as it was.
                return false;
            }
        }

        /// <summary>
        /// Returns the Releaselock result, or false if anything throws; ErrorMsg is not set on
        /// either path.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                UserLock objLock = new UserLock();
                objLock.Connection = sqlConn;
                return objLock.Releaselock();
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Always returns one row. When the city is not found, every field is 0 or "".
        /// </summary>
        public DataTable ValidateCity(string strCityName)
        {
            DataTable objDataTable = new DataTable();
            // The columns are added before the query, so the table has this shape even when the
            // query fails.
            objDataTable.Columns.Add("CityID", System.Type.GetType("System.Int32"));
            objDataTable.Columns.Add("CityName", System.Type.GetType("System.String"));
            objDataTable.Columns.Add("CountyID", System.Type.GetType("System.Int32"));
            objDataTable.Columns.Add("CountyName", System.Type.GetType("System.String"));
            objDataTable.Columns.Add("CountryID", System.Type.GetType("System.Int32"));
            objDataTable.Columns.Add("CountryName", System.Type.GetType("System.String"));
            // The left joins keep the city when its county or country row is missing.
            string strSQLSelect = "SELECT A.ID, A.Description, A.CountyID, B.Description as CountyName, A.CountryID, C.Description as CountryName FROM CITY A Left Join County B on A.CountyID = B.ID Left Join Country C on A.CountryID = C.ID WHERE A.Description = @Description";
            // This local variable hides the shared objSQlComm field, so this method leaves the
            // field untouched.
            SqlCommand objSQlComm = null;

            try
            {
                objSQlComm = new SqlCommand(strSQLSelect, sqlConn);
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                // The name is matched exactly against Description, sent as Char.
                objSQlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.Char));
                objSQlComm.Parameters["@Description"].Value = strCityName;

                SqlDataReader objSQlDataReader = objSQlComm.ExecuteReader();
                if (objSQlDataReader != null)
                {
                    // Only the first matching city is used; with two cities of the same name, the
                    // server's first row wins.
                    if (objSQlDataReader.Read())
                    {
                        objDataTable.Rows.Add(Convert.ToInt32(objSQlDataReader["ID"].ToString()), objSQlDataReader["Description"].ToString(), Convert.ToInt32(objSQlDataReader["CountyID"].ToString()), objSQlDataReader["CountyName"].ToString(), Convert.ToInt32(objSQlDataReader["CountryID"].ToString()), objSQlDataReader["CountryName"].ToString());
                    }
                    else
                    {
                        objDataTable.Rows.Add(0,"",0,"",0,"");
                    }
                }
                objSQlDataReader.Close();
            }
            catch (SqlException exc)
            {
                // If the SqlException comes from opening or executing, no row is added and the
                // table comes back with its columns only.
                ErrorMsg = exc.Message.ToString();
            }
            finally
            {
                // finally closes the connection and disposes the command on every path, including
                // exceptions that are not SqlException, which then still propagate.
                sqlConn.Close();
                objSQlComm.Dispose();
            }
            return objDataTable;
        }

        public DataTable ValidateCounty(string strCountyName)
        {
            DataTable objDataTable = new DataTable();
            objDataTable.Columns.Add("CityID", System.Type.GetType("System.Int32"));
            objDataTable.Columns.Add("CityName", System.Type.GetType("System.String"));
            objDataTable.Columns.Add("CountyID", System.Type.GetType("System.Int32"));
            objDataTable.Columns.Add("CountyName", System.Type.GetType("System.String"));
            objDataTable.Columns.Add("CountryID", System.Type.GetType("System.Int32"));
            objDataTable.Columns.Add("CountryName", System.Type.GetType("System.String"));
            // Looks up a county by exact name and its country through a left join, returning the
            // same six-column layout as ValidateCity.
            string strSQLSelect = "SELECT A.ID, A.Description, A.CountryID, B.Description as CountryName FROM COUNTY A Left Join Country B on A.CountryID = B.ID WHERE A.Description = @Description";
            SqlCommand objSQlComm = null;

            try
            {
                objSQlComm = new SqlCommand(strSQLSelect, sqlConn);
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                objSQlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.Char));
                objSQlComm.Parameters["@Description"].Value = strCountyName;

                SqlDataReader objSQlDataReader = objSQlComm.ExecuteReader();
                if (objSQlDataReader != null)
                {
                    if (objSQlDataReader.Read())
                    {
                        // CityID and CityName stay 0 and "" because only the county is looked up.
                        objDataTable.Rows.Add(0,"",Convert.ToInt32(objSQlDataReader["ID"].ToString()), objSQlDataReader["Description"].ToString(), Convert.ToInt32(objSQlDataReader["CountryID"].ToString()), objSQlDataReader["CountryName"].ToString());
                    }
                    else
                    {
                        objDataTable.Rows.Add(0, "", 0, "", 0, "");
                    }
                }
                objSQlDataReader.Close();
            }
            catch (SqlException exc)
            {
                ErrorMsg = exc.Message.ToString();
            }
            finally
            {
                sqlConn.Close();
                objSQlComm.Dispose();
            }
            return objDataTable;
        }

        public int ValidateCountry(string strCountryName)
        {
            return 0;
        }

        /// <summary>
        /// True when another record uses intAddrID. When the source and target tables match
        /// (Settings excepted), the source record intSourceTableID is excluded. For a Banker,
        /// Solicitor, TaxOffice or VATOffice source, Contact rows of that same ContactType are
        /// skipped too.
        /// </summary>
        public bool IsAddressExists(string strSourceTableName, string strObjectTableName, int intSourceTableID, int intAddrID)
        {
            int intCount = 0;

            // Unlike the private overload, the table name is bracketed with QuoteIdentifier, and
            // only AddrID1 to AddrID3 are searched, for Client as well.
            string strSQLSelect = "SELECT COUNT(*) AS RECCNT from " + QuoteIdentifier(strObjectTableName) + " Where " +
                           "(AddrID1 = @AddrID or AddrID2 = @AddrID ";
            // Staff has no AddrID3. The closing parenthesis keeps the OR group apart from the AND
            // clauses added below.
            if (strObjectTableName != "Staff") strSQLSelect += "or AddrID3 = @AddrID) ";
            else strSQLSelect += ") ";
            // Example: source "Client", object "Client" and ID 5 give "... or AddrID3 = @AddrID)
            // AND ID <> @ID". Client 5 sharing the address with no other client therefore returns
            // false.
            if (strSourceTableName != "Settings" && strSourceTableName == strObjectTableName)
                strSQLSelect += "AND ID <> @ID";
            if ((strSourceTableName == "Banker" || strSourceTableName == "Solicitor" || strSourceTableName == "TaxOffice" || strSourceTableName == "VATOffice") && strObjectTableName == "Contact")
            {
                // strSourceTableName can only be one of the four fixed names tested just above, so
                // the literal put into the text is always one of them, as ContactType stores it.
                strSQLSelect = strSQLSelect + "AND ContactType <> '" + (strSourceTableName == "TaxOffice" ? "Tax Office" : strSourceTableName == "VATOffice" ? "VAT Office" : strSourceTableName) + "' ";
            }

            try
            {
                objSQlComm = new SqlCommand(strSQLSelect, sqlConn);

                if (objSQlComm.Connection.State != ConnectionState.Closed)
                {
                    objSQlComm.Connection.Close();
                }

                objSQlComm.Parameters.Add(new SqlParameter("@AddrID", SqlDbType.Int));
                objSQlComm.Parameters["@AddrID"].Value = intAddrID;
                // The @ID parameter is added under the same condition that put AND ID <> @ID into
                // the text, so the text and the parameters stay in step.
                if (strSourceTableName != "Settings" && strSourceTableName == strObjectTableName)
                {
                    objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objSQlComm.Parameters["@ID"].Value = intSourceTableID;
                }
                objSQlComm.Connection.Open();

                SqlDataReader objSQlDataReader = objSQlComm.ExecuteReader();

                if (objSQlDataReader.Read())
                {
                    intCount = Convert.ToInt32(objSQlDataReader["RECCNT"].ToString());
                }
                objSQlDataReader.Close();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                if (intCount > 0) return true; 
                else return false;
            }
            catch (SqlException sqlexception)
            {
                objSQlComm.Connection.Close();
                ErrorMsg = sqlexception.Message.ToString();
                // Unlike the private checks, an error here reports "not in use".
                return false;
            }
        }

        /// <summary>
        /// Returns the ID of any address whose lines and postcode are blank or NULL and whose City,
        /// County and Country IDs are 0, or 0 if none exists.
        /// </summary>
        public int GetBlankAddressID()
        {
            int intID=0;
            // ltrim(rtrim()) makes whitespace-only lines count as blank. The ID columns must be
            // exactly 0, so a NULL CityID1 does not match. TOP 1 with no ORDER BY returns any one
            // of several blank rows.
            string strSQLSelect = "SELECT TOP 1 ID FROM ADDRESS WHERE (ltrim(rtrim(ADDR11))='' OR ADDR11 is Null) AND (ltrim(rtrim(ADDR12))='' OR ADDR12 is Null) AND (ltrim(rtrim(ADDR13))='' OR ADDR13 is Null) AND (ltrim(rtrim(ADDR14))='' OR ADDR14 is Null) AND (ltrim(rtrim(PostCode1))='' OR PostCode1 is Null) AND CITYID1=0 AND COUNTYID1=0 AND COUNTRYID1=0 ";

            try
            {
                objSQlComm = new SqlCommand(strSQLSelect, sqlConn);

                if (objSQlComm.Connection.State != ConnectionState.Closed)
                {
                    objSQlComm.Connection.Close();
                }

                objSQlComm.Connection.Open();

                SqlDataReader objSQlDataReader = objSQlComm.ExecuteReader();

                if (objSQlDataReader.Read()) intID = Convert.ToInt32(objSQlDataReader["ID"].ToString());
                objSQlDataReader.Close();
                objSQlComm.Connection.Close();
                objSQlComm.Dispose();
                return intID;
            }
            catch (SqlException sqlexception)
            {
                // A SqlException gives 0, the same as "no blank row"; only ErrorMsg tells them
                // apart.
                objSQlComm.Connection.Close();
                ErrorMsg = sqlexception.Message.ToString();
                return 0;
            }
        }
    }
}
