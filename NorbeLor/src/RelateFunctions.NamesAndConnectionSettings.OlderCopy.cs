/*
 * Checks whether a name record is already used elsewhere, copies a record's name, addresses and
 * communication details onto its Contact rows, reads a prospect count and a dated currency rate,
 * stores connection settings in the current user's registry, and checks a client's WIP limits
 * before a transaction is saved. The database methods shown here each open their own SqlConnection
 * from strConnectionString, except CheckClientWIPLimit, which reuses the shared objConnection.
 * UpdateContactNameAddress depends on GetCommunicationDetail filling the shared strPhone1 to
 * strOther2 fields first. Most SQL errors are shown through RelateMessage.ShowException and turned
 * into false, zero or empty results rather than rethrown.
 */
namespace NorbeLor
{
	#region Referred NameSpaces

	using System;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using System.Data;
	using System.Text;
	using System.Text.RegularExpressions;
	using RelateClasses;
	using RelateCollection;

	#endregion

	public partial class RelateFunctions
	{
		#region NamePosting

		/// <summary>
		/// Returns true as soon as iNameID is found on any row other than the source record. Tables
		/// are checked in this order: Client (NameID, RefByID), Supplier (NameID), then Contact,
		/// Banker, Solicitor, TaxOffice and VATOffice. Rows are left out by ID only in the table
		/// named by strSourceTable. So with source "Banker" and ID 7, Banker row 7 may hold the
		/// name, but any Contact row holding it still returns true. A query error inside
		/// IsNameExists counts as not found, so checking goes on.
		/// </summary>
		public static bool IsNameUsedByOther(string strSourceTable, int intSourceID, int iNameID)
		{
			#region if name is assigned to another client

			if (IsNameExists(strSourceTable, "Client", intSourceID, iNameID))
				return true;

			// RefByID is counted through GetRecordCount with a WHERE text built from the integers;
			// the source row is left out only when the source itself is a Client.
			if (strSourceTable != "Client")
			{
				if (RelateFunctions.GetRecordCount("Client", "Where RefByID = " + iNameID.ToString()) > 0)
					return true;
			}
			else
			{
				if (RelateFunctions.GetRecordCount("Client", "Where RefByID = " + iNameID.ToString() + " And ID <> " + intSourceID.ToString()) > 0)
					return true;
			}

			#endregion

			#region if name is assigned to another supplier

			// Supplier is checked on NameID alone; no referrer or contact columns are looked at
			// for it.
			if (IsNameExists(strSourceTable, "Supplier", intSourceID, iNameID))
				return true;

			#endregion

			#region if name is assigned to another contact

			// Contact, Banker, Solicitor, TaxOffice and VATOffice each repeat the same two steps.
			// NameID is checked through IsNameExists, then Contact1ID or Contact2ID through
			// GetRecordCount, with the source row left out by ID only in its own table.
			if (IsNameExists(strSourceTable, "Contact", intSourceID, iNameID))
				return true;

			if (strSourceTable != "Contact")
			{
				if (RelateFunctions.GetRecordCount("Contact", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
					return true;
			}
			else
			{
				if (RelateFunctions.GetRecordCount("Contact", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
					return true;
			}

			#endregion

			#region if name is assigned to another banker

			if (IsNameExists(strSourceTable, "Banker", intSourceID, iNameID))
				return true;

			if (strSourceTable != "Banker")
			{
				if (RelateFunctions.GetRecordCount("Banker", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
					return true;
			}
			else
			{
				if (RelateFunctions.GetRecordCount("Banker", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
					return true;
			}

			#endregion

			#region if name is assigned to another solicitor

			if (IsNameExists(strSourceTable, "Solicitor", intSourceID, iNameID))
				return true;

			if (strSourceTable != "Solicitor")
			{
				if (RelateFunctions.GetRecordCount("Solicitor", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
					return true;
			}
			else
			{
				if (RelateFunctions.GetRecordCount("Solicitor", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
					return true;
			}

			#endregion

			#region if name is assigned to another Tax Office

			if (IsNameExists(strSourceTable, "TaxOffice", intSourceID, iNameID))
				return true;

			if (strSourceTable != "TaxOffice")
			{
				if (RelateFunctions.GetRecordCount("TaxOffice", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
					return true;
			}
			else
			{
				if (RelateFunctions.GetRecordCount("TaxOffice", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
					return true;
			}

			#endregion

			#region if name is assigned to another VAT Office

			if (IsNameExists(strSourceTable, "VATOffice", intSourceID, iNameID))
				return true;

			if (strSourceTable != "VATOffice")
			{
				if (RelateFunctions.GetRecordCount("VATOffice", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
					return true;
			}
			else
			{
				if (RelateFunctions.GetRecordCount("VATOffice", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
					return true;
			}

			#endregion

			// Reached only when no table checked above holds the name outside the source row.
			return false;
		}

		/// <summary>
		/// Follows the same sequence as IsNameUsedByOther except for the Contact step. Instead of
		/// leaving out the source row by ID, it asks IsContactNameExists for Contact rows whose
		/// ContactType differs from the source type, matching NameID, Contact1ID or Contact2ID.
		/// Contact rows of the source's own type are therefore never counted, whatever their ID.
		/// </summary>
		public static bool IsMasterNameUsedByOther(string strSourceTable, int intSourceID, int iNameID)
		{
			#region if name is assigned to another client

			if (IsNameExists(strSourceTable, "Client", intSourceID, iNameID))
				return true;

			if (strSourceTable != "Client")
			{
				if (RelateFunctions.GetRecordCount("Client", "Where RefByID = " + iNameID.ToString()) > 0)
					return true;
			}
			else
			{
				if (RelateFunctions.GetRecordCount("Client", "Where RefByID = " + iNameID.ToString() + " And ID <> " + intSourceID.ToString()) > 0)
					return true;
			}

			#endregion

			#region if name is assigned to another supplier

			if (IsNameExists(strSourceTable, "Supplier", intSourceID, iNameID))
				return true;

			#endregion

			#region if name is assigned to another contact

			// Table names are turned into the spaced ContactType text, so "TaxOffice" becomes "Tax
			// Office" and "VATOffice" becomes "VAT Office"; any other source, such as "Client", is
			// passed unchanged.
			if (IsContactNameExists(strSourceTable == "TaxOffice" ? "Tax Office" : strSourceTable == "VATOffice" ? "VAT Office" : strSourceTable, iNameID))
				return true;

			#endregion

			#region if name is assigned to another banker

			if (IsNameExists(strSourceTable, "Banker", intSourceID, iNameID))
				return true;

			if (strSourceTable != "Banker")
			{
				if (RelateFunctions.GetRecordCount("Banker", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
					return true;
			}
			else
			{
				if (RelateFunctions.GetRecordCount("Banker", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
					return true;
			}

			#endregion

			#region if name is assigned to another solicitor

			if (IsNameExists(strSourceTable, "Solicitor", intSourceID, iNameID))
				return true;

			if (strSourceTable != "Solicitor")
			{
				if (RelateFunctions.GetRecordCount("Solicitor", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
					return true;
			}
			else
			{
				if (RelateFunctions.GetRecordCount("Solicitor", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
					return true;
			}

			#endregion

			#region if name is assigned to another Tax Office

			if (IsNameExists(strSourceTable, "TaxOffice", intSourceID, iNameID))
				return true;

			if (strSourceTable != "TaxOffice")
			{
				if (RelateFunctions.GetRecordCount("TaxOffice", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
					return true;
			}
			else
			{
				if (RelateFunctions.GetRecordCount("TaxOffice", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
					return true;
			}

			#endregion

			#region if name is assigned to another VAT Office

			if (IsNameExists(strSourceTable, "VATOffice", intSourceID, iNameID))
				return true;

			if (strSourceTable != "VATOffice")
			{
				if (RelateFunctions.GetRecordCount("VATOffice", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
					return true;
			}
			else
			{
				if (RelateFunctions.GetRecordCount("VATOffice", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
					return true;
			}

			#endregion

			return false;
		}

		/// <summary>
		/// Counts rows of strTableName whose NameID equals intNameID and returns true for a count
		/// above zero. The table name is joined into the SQL text, so it must be a real table name;
		/// the IDs go in as parameters. On a SqlException the message is shown and false is
		/// returned, which callers treat as no match.
		/// </summary>
		private static bool IsNameExists(string strSourceTable, string strTableName, int intSourceID, int intNameID)
		{
			int iRecCount = 0;
			string sSQL = "SELECT COUNT(ID) AS RECCNT from " + strTableName + " Where NameID = @NameID ";
			// The source row is left out only when the checked table is the source table. For
			// example, source "Solicitor" ID 12 checking "Solicitor" adds AND ID <> 12, while
			// checking "Banker" adds no exclusion.
			if (strSourceTable == strTableName)
				sSQL += "AND ID <> @ID";

			SqlConnection cnMaster = new SqlConnection(strConnectionString);
			SqlCommand Cmd = new SqlCommand(sSQL, cnMaster);

			try
			{
				if (Cmd.Connection.State != ConnectionState.Closed) { Cmd.Connection.Close(); }

				Cmd.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));
				Cmd.Parameters["@NameID"].Value = intNameID;

				if (strSourceTable == strTableName)
				{
					Cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
					Cmd.Parameters["@ID"].Value = intSourceID;
				}

				Cmd.Connection.Open();
				SqlDataReader myReader = Cmd.ExecuteReader();
				if (myReader.Read())
				{
					// COUNT always yields one row, so Read succeeds; the value is parsed through
					// its string form.
					iRecCount = int.Parse(myReader["RECCNT"].ToString());
				}
				myReader.Close();

				Cmd.Connection.Close();
				Cmd.Dispose();

				if (iRecCount > 0)
					return true;
				else
					return false;
			}
			catch (SqlException Err)
			{
				Cmd.Connection.Close();
				RelateMessage.ShowException("Read Name Count", Err.Message.ToString());
				return false;
			}
		}

		private static bool IsContactNameExists(string strContType, int intNameID)
		{
			int iRecCount = 0;
			string sSQL = "SELECT COUNT(ID) AS RECCNT From Contact Where ContactType <> @ContType AND (NameID = @NameID OR Contact1ID = @NameID OR Contact2ID = @NameID)";

			SqlConnection cnMaster = new SqlConnection(strConnectionString);
			SqlCommand Cmd = new SqlCommand(sSQL, cnMaster);

			try
			{
				if (Cmd.Connection.State != ConnectionState.Closed) { Cmd.Connection.Close(); }

				Cmd.Parameters.Add(new SqlParameter("@ContType", SqlDbType.VarChar));
				// A null type is sent as DBNull; under SQL Server's default null comparison
				// ContactType <> NULL is never true, so no row counts and the method returns
				// false.
				Cmd.Parameters["@ContType"].Value = (object)strContType ?? DBNull.Value;

				Cmd.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));
				Cmd.Parameters["@NameID"].Value = intNameID;

				Cmd.Connection.Open();
				SqlDataReader myReader = Cmd.ExecuteReader();
				if (myReader.Read())
				{
					iRecCount = int.Parse(myReader["RECCNT"].ToString());
				}
				myReader.Close();

				Cmd.Connection.Close();
				Cmd.Dispose();

				if (iRecCount > 0)
					return true;
				else
					return false;
			}
			catch (SqlException Err)
			{
				Cmd.Connection.Close();
				RelateMessage.ShowException("Read Name Count", Err.Message.ToString());
				return false;
			}
		}

		/// <summary>
		/// Writes intNameID, the three address IDs and the communication fields of record intRefID
		/// in table strContType onto the Contact rows of that type and ContactID. Returns false
		/// when the update fails or the source row can't be read. Otherwise it returns true, even
		/// if no Contact row matched.
		/// </summary>
		public static bool UpdateContactNameAddress(string strContType, int intRefID, int intNameID, int intAddrID1, int intAddrID2, int intAddrID3)
		{
			string strContactType = strContType.Trim();

			// The spaced display forms are mapped to table names for the read only; for example "
			// Tax Office " trims to "Tax Office" and reads table TaxOffice.
			if (strContactType == "Tax Office") strContactType = "TaxOffice";
			if (strContactType == "VAT Office") strContactType = "VATOffice";

			// Fills the shared strPhone1 to strOther2 fields used as parameters below. If no row
			// is found or the read fails, strPhone1 stays null and no update is run.
			strPhone1 = null;
			RelateFunctions.GetCommunicationDetail(strContactType, intRefID);
			if (strPhone1 == null)
				return false;

			// The WHERE clause may match more than one Contact row; all of them receive the same
			// values.
			string sSQL = "UPDATE Contact SET NameID = @NameID, AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3, ";
			sSQL = sSQL + "PHONE1 = @PHONE1, PHONE2 = @PHONE2, MOBILE1 = @MOBILE1, MOBILE2 = @MOBILE2, FAX = @FAX, ";
			sSQL = sSQL + "EMAIL1 = @EMAIL1, EMAIL2 = @EMAIL2, WEB = @WEB, OTHER1 = @OTHER1, OTHER2 = @OTHER2 ";
			sSQL = sSQL + "Where ContactType = @ContType AND ContactID = @RefID";

			SqlTransaction objTrans = null;

			SqlConnection cnMaster = new SqlConnection(strConnectionString);
			SqlCommand Cmd = new SqlCommand(sSQL, cnMaster);

			try
			{
				if (Cmd.Connection.State != ConnectionState.Closed) { Cmd.Connection.Close(); }

				Cmd.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));
				Cmd.Parameters["@NameID"].Value = intNameID;

				Cmd.Parameters.Add(new SqlParameter("@AddrID1", SqlDbType.Int));
				Cmd.Parameters["@AddrID1"].Value = intAddrID1;

				Cmd.Parameters.Add(new SqlParameter("@AddrID2", SqlDbType.Int));
				Cmd.Parameters["@AddrID2"].Value = intAddrID2;

				Cmd.Parameters.Add(new SqlParameter("@AddrID3", SqlDbType.Int));
				Cmd.Parameters["@AddrID3"].Value = intAddrID3;

				Cmd.Parameters.Add(new SqlParameter("@PHONE1", SqlDbType.VarChar));
				Cmd.Parameters["@PHONE1"].Value = strPhone1;

				Cmd.Parameters.Add(new SqlParameter("@PHONE2", SqlDbType.VarChar));
				Cmd.Parameters["@PHONE2"].Value = strPhone2;

				Cmd.Parameters.Add(new SqlParameter("@MOBILE1", SqlDbType.VarChar));
				Cmd.Parameters["@MOBILE1"].Value = strMobile1;

				Cmd.Parameters.Add(new SqlParameter("@MOBILE2", SqlDbType.VarChar));
				Cmd.Parameters["@MOBILE2"].Value = strMobile2;

				Cmd.Parameters.Add(new SqlParameter("@FAX", SqlDbType.VarChar));
				Cmd.Parameters["@FAX"].Value = strFax;

				Cmd.Parameters.Add(new SqlParameter("@EMAIL1", SqlDbType.VarChar));
				Cmd.Parameters["@EMAIL1"].Value = strEmail1;

				Cmd.Parameters.Add(new SqlParameter("@EMAIL2", SqlDbType.VarChar));
				Cmd.Parameters["@EMAIL2"].Value = strEmail2;

				Cmd.Parameters.Add(new SqlParameter("@WEB", SqlDbType.VarChar));
				Cmd.Parameters["@WEB"].Value = strWeb;

				Cmd.Parameters.Add(new SqlParameter("@OTHER1", SqlDbType.VarChar));
				Cmd.Parameters["@OTHER1"].Value = strOther1;

				Cmd.Parameters.Add(new SqlParameter("@OTHER2", SqlDbType.VarChar));
				Cmd.Parameters["@OTHER2"].Value = strOther2;

				Cmd.Parameters.Add(new SqlParameter("@ContType", SqlDbType.VarChar));
				// @ContType takes strContType exactly as passed, not the trimmed and mapped table
				// name, so Contact rows are matched on the caller's text such as "VAT Office".
				Cmd.Parameters["@ContType"].Value = strContType;

				Cmd.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int));
				Cmd.Parameters["@RefID"].Value = intRefID;

				Cmd.Connection.Open();

				// The single UPDATE runs in a transaction, so a SqlException during execution or
				// commit can be rolled back in the catch block.
				objTrans = Cmd.Connection.BeginTransaction();
				Cmd.Transaction = objTrans;

				Cmd.ExecuteNonQuery();

				objTrans.Commit();

				Cmd.Connection.Close();
				Cmd.Dispose();

				return true;
			}
			catch (SqlException Err)
			{
				#region catch

				// objTrans is still null if the failure came before BeginTransaction, for example
				// on Open, so there is nothing to roll back then.
				if (objTrans != null) objTrans.Rollback();
				Cmd.Connection.Close();
				RelateMessage.ShowException("Update Contact Name & Address ID", Err.Message.ToString());
				return false;

				#endregion
			}
		}

		#endregion

		#region NamePostingServices

		/// <summary>
		/// Gets the bytes of the input in the system default encoding, decodes them as UTF-8, then
		/// trims. Byte sequences that aren't valid UTF-8 become replacement characters rather than
		/// throwing, since UTF8Encoding is built without error detection. A null input throws from
		/// GetBytes.
		/// </summary>
		public static string ConvertUTF8String(string strUnConvertedString)
		{
			string strConvertedString = "";
			Byte[] srcBytes = Encoding.Default.GetBytes(strUnConvertedString);
			UTF8Encoding u8 = new UTF8Encoding();
			strConvertedString = u8.GetString(srcBytes);
			return strConvertedString.Trim();
		}

		/// <summary>
		/// Loads PHONE1 to OTHER2 of row intID in strTable into the shared strPhone1 to strOther2
		/// fields. The table name is joined into the SQL, so it must be a real table holding these
		/// ten columns. When no row matches, the fields keep whatever they held before; errors are
		/// shown and the method returns normally.
		/// </summary>
		private static void GetCommunicationDetail(string strTable, int intID)
		{
			string sSQL = "SELECT PHONE1,PHONE2,MOBILE1,MOBILE2,FAX,EMAIL1,EMAIL2,WEB,OTHER1,OTHER2 FROM " + strTable + " Where ID = @ID";

			SqlConnection cnMaster = new SqlConnection(strConnectionString);
			SqlCommand Cmd = new SqlCommand(sSQL, cnMaster);

			try
			{
				if (Cmd.Connection.State != ConnectionState.Closed) { Cmd.Connection.Close(); }

				Cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				Cmd.Parameters["@ID"].Value = intID;

				Cmd.Connection.Open();
				SqlDataReader myReader = Cmd.ExecuteReader();
				if (myReader.Read())
				{
					// ToString on a DBNull column gives an empty string, so a found row always
					// leaves strPhone1 non-null, which is what UpdateContactNameAddress tests.
					strPhone1 = myReader["PHONE1"].ToString();
					strPhone2 = myReader["PHONE2"].ToString();
					strMobile1 = myReader["MOBILE1"].ToString();
					strMobile2 = myReader["MOBILE2"].ToString();
					strFax = myReader["FAX"].ToString();
					strEmail1 = myReader["EMAIL1"].ToString();
					strEmail2 = myReader["EMAIL2"].ToString();
					strWeb = myReader["WEB"].ToString();
					strOther1 = myReader["OTHER1"].ToString();
					strOther2 = myReader["OTHER2"].ToString();
				}
				myReader.Close();

				Cmd.Connection.Close();
				Cmd.Dispose();
			}
			catch (SqlException Err)
			{
				Cmd.Connection.Close();
				RelateMessage.ShowException("Read " + strTable + " Communication Details", Err.Message.ToString());
			}
		}

		public static int GetProspectCountWithCode()
		{
			int iRecCount = 0;
			string sSQL = "Select Count(ID) as RecCount from Client where ClientType = 'Prospect' and Code is not null and Code !=@Code";

			SqlConnection cnConnString = new SqlConnection(strConnectionString);
			SqlCommand Cmd = new SqlCommand(sSQL, cnConnString);

			try
			{
				Cmd.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
				Cmd.Parameters["@Code"].Value = "";

				Cmd.Connection.Open();
				SqlDataReader myReader = Cmd.ExecuteReader();

				if (myReader.Read())
				{
					// A conversion failure is swallowed here, leaving the count at 0.
					try
					{
						iRecCount = Convert.ToInt32(myReader["RecCount"]);
					}
					catch { }
				}

				myReader.Close();
				myReader = null;

				Cmd.Connection.Close();
				Cmd.Dispose();
				cnConnString.Dispose();
			}
			catch (SqlException Err)
			{
				Cmd.Connection.Close();
				Cmd.Dispose();
				cnConnString.Dispose();

				RelateMessage.ShowException("Read Prospect Count with Code", Err.Message.ToString());
			}

			return iRecCount;
		}

		#endregion

		#region Currency

		/// <summary>
		/// Returns the RATE of the first CURRENCYRATE row for intCurrencyID whose STARTDATE to
		/// FINISHDATE range includes dt, both ends inclusive. It returns 0 when no row matches or
		/// the query fails. With no ORDER BY, which of several overlapping rows comes first is up
		/// to the server. A dt with a time of day falls outside a range whose FINISHDATE holds
		/// midnight of that same day.
		/// </summary>
		public static double GetCurrencyRate(int intCurrencyID, DateTime dt)
		{
			double currRate = 0;
			string sSQL = "SELECT RATE FROM CURRENCYRATE Where CURRENCYID = @CURRID AND STARTDATE <= @DT AND FINISHDATE >= @DT";

			SqlConnection cnConnString = new SqlConnection(strConnectionString);
			SqlCommand Cmd = new SqlCommand(sSQL, cnConnString);

			try
			{
				if (Cmd.Connection.State != ConnectionState.Closed) { Cmd.Connection.Close(); }

				Cmd.Parameters.Add(new SqlParameter("@CURRID", SqlDbType.Int));
				Cmd.Parameters["@CURRID"].Value = intCurrencyID;

				Cmd.Parameters.Add(new SqlParameter("@DT", SqlDbType.DateTime));
				Cmd.Parameters["@DT"].Value = dt;

				Cmd.Connection.Open();
				SqlDataReader myReader = Cmd.ExecuteReader();
				if (myReader.Read())
				{
					// The rate is parsed from its string form using the current culture.
					currRate = double.Parse(myReader["RATE"].ToString());
				}
				myReader.Close();

				Cmd.Connection.Close();
				Cmd.Dispose();

				return currRate;
			}
			catch (SqlException Err)
			{
				Cmd.Connection.Close();
				RelateMessage.ShowException("Read Currency Rate", Err.Message.ToString());
				return currRate;
			}
		}

		#endregion

		#region Settings

		/// <summary>
		/// Stores Value under HKEY_CURRENT_USER in a subkey named after key, using key again as the
		/// value name. CreateSubKey opens the subkey if it already exists, and GetFromRegistry
		/// reads it back with the same key.
		/// </summary>
		public static void SaveToRegistry(string key, string Value)
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.CreateSubKey(@"Software\Relate Software\NorbeLor\\" + key);
			rsk.SetValue(key, Value);
		}

		/// <summary>
		/// Returns the trimmed value, or an empty string when the subkey is missing or the value
		/// can't be read. A missing value makes GetValue return null, and the
		/// NullReferenceException from ToString is caught.
		/// </summary>
		public static string GetFromRegistry(string key)
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.OpenSubKey(@"Software\Relate Software\NorbeLor\\" + key);

			if (rsk != null)
			{
				try
				{
					return rsk.GetValue(key).ToString().Trim();
				}
				catch
				{
					return "";
				}
			}
			else
				return "";
		}

		/// <summary>
		/// Each connection setting lives in its own subkey under Data, holding a value of the same
		/// name, and the Set methods below write to the same places. Unlike GetFromRegistry there
		/// is no catch here, so a subkey that exists without its value makes GetValue return null
		/// and ToString throw.
		/// </summary>
		public static string GetDatabaseName()
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.OpenSubKey(@"Software\Relate Software\NorbeLor\\Data\DatabaseName");

			// An empty string means the setting has never been saved.
			if (rsk != null)
				return rsk.GetValue("DatabaseName").ToString().Trim();
			else
				return "";
		}

		public static string GetServerName()
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.OpenSubKey(@"Software\Relate Software\NorbeLor\\Data\ServerName");

			if (rsk != null)
				return rsk.GetValue("ServerName").ToString().Trim();
			else
				return "";
		}

		public static string GetDatabaseAuthenticationType()
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.OpenSubKey(@"Software\Relate Software\NorbeLor\\Data\AuthenticationType");

			if (rsk != null)
				return rsk.GetValue("AuthenticationType").ToString().Trim();
			else
				return "";
		}

		public static string GetDatabaseUserName()
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.OpenSubKey(@"Software\Relate Software\NorbeLor\\Data\UserName");

			if (rsk != null)
				return rsk.GetValue("UserName").ToString().Trim();
			else
				return "";
		}

		/// <summary>
		/// The password is read back exactly as SetDatabasePassword stored it, encrypted, under
		/// HKEY_CURRENT_USER; callers decrypt it with RelateAdmin.EncryptionHelper.
		/// </summary>
		public static string GetDatabasePassword()
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.OpenSubKey(@"Software\Relate Software\NorbeLor\\Data\Password");

			if (rsk != null)
				return rsk.GetValue("Password").ToString().Trim();
			else
				return "";
		}

		public static string GetNetworkProtocol()
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.OpenSubKey(@"Software\Relate Software\NorbeLor\\Data\NetworkProtocol");

			if (rsk != null)
				return rsk.GetValue("NetworkProtocol").ToString().Trim();
			else
				return "";
		}

		/// <summary>
		/// CreateSubKey makes the subkey if it is missing, so the first save also creates the path
		/// that GetDatabaseName reads.
		/// </summary>
		public static void SetDatabaseName(string strDatabaseName)
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.CreateSubKey(@"Software\Relate Software\NorbeLor\\Data\DatabaseName");
			rsk.SetValue("DatabaseName", strDatabaseName);
		}

		public static void SetServerName(string strServerName)
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.CreateSubKey(@"Software\Relate Software\NorbeLor\\Data\ServerName");
			rsk.SetValue("ServerName", strServerName);
		}

		public static void SetDatabaseAuthenticationType(string strDatabaseAuthenticationType)
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.CreateSubKey(@"Software\Relate Software\NorbeLor\\Data\AuthenticationType");
			rsk.SetValue("AuthenticationType", strDatabaseAuthenticationType);
		}

		public static void SetDatabaseUserName(string strDatabaseUserName)
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.CreateSubKey(@"Software\Relate Software\NorbeLor\\Data\UserName");
			rsk.SetValue("UserName", strDatabaseUserName);
		}

		public static void SetDatabasePassword(string strDatabasePassword)
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.CreateSubKey(@"Software\Relate Software\NorbeLor\\Data\Password");
			// Only the encrypted form is written to the registry.
			rsk.SetValue("Password", RelateAdmin.EncryptionHelper.Encrypt(strDatabasePassword));
		}

		public static void SetNetworkProtocol(string strNetworkProtocol)
		{
			Microsoft.Win32.RegistryKey rk, rsk;

			rk = Microsoft.Win32.Registry.CurrentUser;
			rsk = rk.CreateSubKey(@"Software\Relate Software\NorbeLor\\Data\NetworkProtocol");
			rsk.SetValue("NetworkProtocol", strNetworkProtocol);
		}

		#endregion

		#region Client WIP Limit Checking 

		/// <summary>
		/// Checks whether saving a transaction would push the client's WIP balance past its group
		/// limit, its own limit or its budget, in that order, and returns false to block the save.
		/// The projected balance is WIPBalance - PrevClientAmount + Amount, so an edited
		/// transaction's earlier amount is taken out before the new one is added. A zero limit or
		/// budget means no check, and if no client row is found, true is returned.
		/// </summary>
		public static bool CheckClientWIPLimit(int ClID, double Amount, double PrevClientAmount, string TranType)
		{
			string	strSQl;
			
            bool bChkClientWIPLimit = true;
            string strHead = "";
			
			SqlCommand objCmd=null;
			SqlDataReader myReader = null;

            double dblGrpWIPLimit = 0, dblWIPLimit = 0, dblWIPBudget = 0, dblWIPBalance = 0;

			// strHead only names the transaction in the messages; an unlisted TranType is used as
			// its own label.
			if(TranType == "Time") 
			{
				strHead = "Time Sheet";
			}
			else if(TranType == "Journal") 
			{
				strHead = "WIP Journal";
			}
			else if(TranType == "Expense") 
			{
				strHead = "Expense";
			}
			else
			{
				strHead = TranType;
			}

        	strSQl = "SELECT C.ID ClientID, N.Name ClientName, C.GroupWIPLimit, ";
			strSQl += "C.WIPLimit, C.WIPBudget, C.WIPBalance ";
			strSQl += "FROM Client C ";
			strSQl += "LEFT OUTER JOIN Name N ON  C.NameID = N.ID ";
			strSQl += "WHERE C.ID = @ID";
			
            // Runs on the shared objConnection, which is opened here if closed and left open
            // afterwards; only the reader and command are closed.
            objCmd = new SqlCommand(strSQl, objConnection);
			objCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			objCmd.Parameters["@ID"].Value = ClID;
			
			try
			{
                if (objConnection.State == ConnectionState.Closed) { objConnection.Open(); }

				myReader = objCmd.ExecuteReader();	
				
                if (myReader.Read())
                {
                    // A NULL column leaves its value at 0, which skips that check below; a client
                    // with no Name row gives an empty ClientName in the messages.
                    if (myReader["GroupWIPLimit"] != System.DBNull.Value) dblGrpWIPLimit = Convert.ToDouble(myReader["GroupWIPLimit"]);
                    if (myReader["WIPLimit"] != System.DBNull.Value) dblWIPLimit = Convert.ToDouble(myReader["WIPLimit"]);
                    if (myReader["WIPBudget"] != System.DBNull.Value) dblWIPBudget = Convert.ToDouble(myReader["WIPBudget"]);
                    if (myReader["WIPBalance"] != System.DBNull.Value) dblWIPBalance = Convert.ToDouble(myReader["WIPBalance"]);

                    if (dblGrpWIPLimit != 0)
                    {
                        // Worked example: a balance of 1000, a previous amount of 200 and a new
                        // amount of 500 give 1300. A group limit of 1200 is exceeded, while a
                        // limit of 1300 or more is not.
                        if (dblGrpWIPLimit < ((dblWIPBalance - PrevClientAmount) + Amount))
                        {
                            // With "Warn" the user may choose to continue, while "Stop" shows the
                            // message and blocks. "Ignore" or any other setting value leaves the
                            // result true.
                            if (RelateSettings.ActionOnWIPLimitExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("WIP Group Limit for Client : " + Convert.ToString(myReader["ClientName"]) + " is " + Convert.ToString(dblGrpWIPLimit) + ".\nWIP Balance will be " + Convert.ToString(dblWIPBalance - PrevClientAmount + Amount) + " after saving this " + strHead + ", \nwhich is more than the WIP Group Limit.\n\nDo you want to continue?") == DialogResult.No)
                                {
                                    bChkClientWIPLimit = false;

                                }

                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Stop")
                            {
                                RelateMessage.MsgInformation("WIP Group Limit for Client : " + Convert.ToString(myReader["ClientName"]) + " is " + Convert.ToString(dblGrpWIPLimit) + ".\nWIP Balance will be " + Convert.ToString(dblWIPBalance - PrevClientAmount + Amount) + " after saving this " + strHead + ", \nwhich is more than the WIP Group Limit");
                                bChkClientWIPLimit = false;

                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Ignore")
                            {
                                bChkClientWIPLimit = true;
                            }
                        }
                    }

                    // Later checks run only while the result is still true, so once the user
                    // declines or a stop is shown, no further messages appear.
                    if (dblWIPLimit != 0 && bChkClientWIPLimit)
                    {
                        if (dblWIPLimit < ((dblWIPBalance - PrevClientAmount) + Amount))
                        {
                            if (RelateSettings.ActionOnWIPLimitExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("WIP Limit for Client : " + Convert.ToString(myReader["ClientName"]) + " is " + Convert.ToString(dblWIPLimit) + ".\nWIP Balance will be " + Convert.ToString(dblWIPBalance - PrevClientAmount + Amount) + " after saving this " + strHead + ", \nwhich is more than the WIP Limit.\n\nDo you want to continue?") == DialogResult.No)
                                {
                                    bChkClientWIPLimit = false;

                                }

                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Stop")
                            {
                                RelateMessage.MsgInformation("WIP Limit for Client : " + Convert.ToString(myReader["ClientName"]) + " is " + Convert.ToString(dblWIPLimit) + ".\nWIP Balance will be " + Convert.ToString(dblWIPBalance - PrevClientAmount + Amount) + " after saving this " + strHead + ", \nwhich is more than the WIP Limit");
                                bChkClientWIPLimit = false;

                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Ignore")
                            {
                                bChkClientWIPLimit = true;
                            }
                        }
                    }

                    // The budget check reads ActionOnWIPBudgetExceeds for Warn and Stop; any value
                    // that is neither leaves the result true, as it was on entry.
                    if (dblWIPBudget != 0 && bChkClientWIPLimit)
                    {
                        if (dblWIPBudget < ((dblWIPBalance - PrevClientAmount) + Amount))
                        {
                            if (RelateSettings.ActionOnWIPBudgetExceeds == "Warn")
                            {

                                if (RelateMessage.MsgConfirmation("WIP Budget for Client : " + Convert.ToString(myReader["ClientName"]) + " is " + Convert.ToString(dblWIPBudget) + ".\nWIP Balance will be " + Convert.ToString(dblWIPBalance - PrevClientAmount + Amount) + " after saving this " + strHead + ", \nwhich is more than the WIP Budget.\n\nDo you want to continue?") == DialogResult.No)
                                {
                                    bChkClientWIPLimit = false;
                                }
                            }
                            else if (RelateSettings.ActionOnWIPBudgetExceeds == "Stop")
                            {
                                RelateMessage.MsgInformation("WIP Budget for Client : " + Convert.ToString(myReader["ClientName"]) + " is " + Convert.ToString(dblWIPBudget) + ".\nWIP Balance will be " + Convert.ToString(dblWIPBalance - PrevClientAmount + Amount) + " after saving this " + strHead + ", \nwhich is more than the WIP Budget");
                                bChkClientWIPLimit = false;

                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Ignore")
                            {
                                bChkClientWIPLimit = true;
                            }


                        }
                    }
				}
				
                myReader.Close();
				objCmd.Dispose();

                return bChkClientWIPLimit;
			}
			catch
			{
                // Any exception, not only SQL errors, gives false without a message, so a failed
                // check blocks the save.
                if (myReader != null) myReader.Close();
				objCmd.Dispose();
                return false;
			}
		}
		
		#endregion
	}
}
