/*
 * Static helpers on the partial RelateFunctions class cover accounting periods, database-wide
 * locking, e-mail recipient strings, temporary and text files, and filling combo boxes from
 * tables. Each period helper opens its own SqlConnection from strConnectionString and runs one
 * query against PeriodsDate. A date past RelateSettings.PracticeYearEnd maps to the text "Future
 * Period" in GetPeriod and to 9999 in GetPeriodNo, and IsPeriodLocked and GetPeriodNo(string)
 * recognise those values. The e-mail helpers split a separated list, transform each entry, and
 * rejoin the entries after cutting off the trailing separator. Most helpers catch exceptions and
 * return an empty or default value.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using Relate;


namespace NorbeLor
{
	public partial class RelateFunctions
	{
		/// <summary>
		/// Returns true only when the PeriodsDate row for PeriodNo has IsLocked equal to "Yes". A
		/// missing row, any other value, or an exception yields false.
		/// </summary>
		public static bool IsPeriodLocked(int PeriodNo)
		{
			string strSQLString;
			bool boolReturn = false;

			SqlCommand objCommand = null;
			SqlDataReader objReader = null;
			SqlConnection objConn = null;

			// 9999 is the number GetPeriodNo returns for dates after PracticeYearEnd, so such
			// future periods are reported as unlocked without a query.
			if (PeriodNo == 9999) return false;

			// This access-right check runs before any database work, so a user who holds the
			// "Access IgnorePeriodLock" right sees every period as unlocked.
			if (GetAccessRight("", "", "Access IgnorePeriodLock")) //ignore lock period
			{
				return false;
			}

			try
			{
				strSQLString = "SELECT IsLocked FROM PeriodsDate Where PeriodNo = @PeriodNo ";

				objConn = new SqlConnection(strConnectionString);
				objCommand = new SqlCommand(strSQLString, objConn);
				if (objConn.State == System.Data.ConnectionState.Closed)
				{
					objConn.Open();
				}
				objCommand.CommandText = strSQLString;
				// The period number is sent as a typed Int parameter rather than joined into the
				// SQL text.
				objCommand.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
				objCommand.Parameters["@PeriodNo"].Value = PeriodNo;

				objReader = objCommand.ExecuteReader();
				// Only the first matching row is read, so if PeriodNo appeared twice, the later
				// rows would be ignored.
				if (objReader.Read())
				{
					// The comparison is exact and case-sensitive. A DBNull converts to "", so
					// "yes", "Yes " or a null column all count as unlocked.
					if (System.Convert.ToString(objReader["IsLocked"]) == "Yes")
					{
						boolReturn = true;
					}
				}

				if (objConn.State == System.Data.ConnectionState.Open)
				{
					objConn.Close();
				}

                objConn.Dispose();
                objCommand.Dispose();
                objReader.Close();
				return boolReturn;
			}
			catch (Exception e_Exception)
			{
				// The exception text is captured but not shown, and the caller receives false,
				// which is the same result as an unlocked period.
				string strErrMsg;
				strErrMsg = e_Exception.ToString();

                if (objConn.State == System.Data.ConnectionState.Open)
				{
					objConn.Close();
				}
				
				objConn.Dispose();
				if (objReader != null) objReader.Close();
				objCommand.Dispose();
				
				return false;
			}

		}

		/// <summary>
		/// Maps a date to a period description. It scans PeriodsDate in PeriodFromDate order and
		/// takes the first unlocked period that either contains the date or starts after it, so a
		/// date in a locked period rolls forward. Example: Jan is locked and Feb is unlocked, and
		/// the date is 15 Jan. The Jan row contains the date but is locked, so the scan continues.
		/// Feb starts after 15 Jan and is open, so "Feb" is returned. The result is "" when no such
		/// period exists or on error.
		/// </summary>
		public static string GetPeriod(System.DateTime TranDate)
		{
			string strSQLString;
			string strReturn = "";
			bool boolFound = false;

			SqlCommand objCommand = null;
			SqlDataReader objReader = null;
			SqlConnection objConn = null;
			// The "Future Period" text returned here is what GetPeriodNo(string) turns back into
			// 9999.
			if (TranDate > RelateSettings.PracticeYearEnd) return "Future Period";

			try
			{
				strSQLString = "SELECT PeriodDesc, PeriodFromDate, PeriodToDate, IsLocked ";
				strSQLString += "FROM PeriodsDate Order By PeriodFromDate ";

				objConn = new SqlConnection(strConnectionString);
				objCommand = new SqlCommand(strSQLString, objConn);
				if (objConn.State == System.Data.ConnectionState.Closed)
				{
					objConn.Open();
				}

				objReader = objCommand.ExecuteReader();
				// The loop stops at the first accepted row because boolFound is tested on every
				// pass.
				while (objReader.Read() == true && boolFound == false)
				{

					// Both bounds are inclusive. Periods that end before the date match neither
					// branch and are skipped.
					if (TranDate >= System.Convert.ToDateTime(objReader["PeriodFromDate"]) &&
					TranDate <= System.Convert.ToDateTime(objReader["PeriodToDate"]))
					{
						// Only the exact text "No" makes a period selectable here, whereas
						// IsPeriodLocked treats anything other than "Yes" as open. A null or any
						// other IsLocked value is therefore skipped by this scan.
						if (System.Convert.ToString(objReader["IsLocked"]) == "No")
						{
							strReturn = System.Convert.ToString(objReader["PeriodDesc"]);
							boolFound = true;
						}
					}
					else if (System.Convert.ToDateTime(objReader["PeriodFromDate"]) > TranDate)
					{
						if (System.Convert.ToString(objReader["IsLocked"]) == "No")
						{
							strReturn = System.Convert.ToString(objReader["PeriodDesc"]);
							boolFound = true;
						}
					}
				}
				if (objConn.State == System.Data.ConnectionState.Open)
				{
					objConn.Close();
				}
                objReader.Close();
                objCommand.Dispose();
                objConn.Dispose();
				return strReturn.Trim();
			}
			catch (Exception e_Exception)
			{
				string strErrMsg;
				strErrMsg = e_Exception.ToString();
				if (objConn.State == System.Data.ConnectionState.Open)
				{
					objConn.Close();
				}
                if (objReader != null) objReader.Close();
                objCommand.Dispose();
                objConn.Dispose();
				// An error returns the same empty string as "no open period found", so callers
				// cannot tell the two apart.
				return "";
			}

		}

		/// <summary>
		/// The reverse of GetPeriod: it looks up the PeriodNo for an exact description. "Future
		/// Period" maps to 9999 without a query, and no match or an error gives 0. PeriodDesc must
		/// not be null, because Trim is called before the try block.
		/// </summary>
		public static int GetPeriodNo(string PeriodDesc)
		{
			string strSQLString;
			int intReturn = 0;

			SqlCommand objCommand = null;
			SqlDataReader objReader = null;
			SqlConnection objConn = null;

			// The trimmed text is compared here, but the untrimmed PeriodDesc is what the query
			// receives.
			if (PeriodDesc.Trim() == "Future Period") return 9999;

			try
			{
				strSQLString = "SELECT PeriodNo ";
				strSQLString += "FROM PeriodsDate Where PeriodDesc = @PeriodDesc ";

				objConn = new SqlConnection(strConnectionString);
				objCommand = new SqlCommand(strSQLString, objConn);
				objCommand.Parameters.Add(new SqlParameter("@PeriodDesc", System.Data.SqlDbType.VarChar));
				objCommand.Parameters["@PeriodDesc"].Value = PeriodDesc;
				if (objConn.State == System.Data.ConnectionState.Closed)
				{
					objConn.Open();
				}

				objReader = objCommand.ExecuteReader();
				// If several periods share a description, only the first row returned is used.
				if (objReader.Read() == true)
				{
					intReturn = System.Convert.ToInt32(objReader["PeriodNo"]);
				}
				if (objConn.State == System.Data.ConnectionState.Open)
				{
					objConn.Close();
				}
				objConn.Dispose();
				objCommand.Dispose();
				objReader.Close();
				return intReturn;
			}
			catch (Exception e_Exception)
			{
				string strErrMsg;
				strErrMsg = e_Exception.ToString();
				if (objConn.State == System.Data.ConnectionState.Open)
				{
					objConn.Close();
				}
				objConn.Dispose();
				if (objReader != null) objReader.Close();
				objCommand.Dispose();
				return 0;
			}

		}

		/// <summary>
		/// Finds the period whose inclusive date range holds TransactionDate, whatever its lock
		/// state. This differs from GetPeriod, which skips locked periods and rolls forward. A date
		/// past PracticeYearEnd gives 9999, and a date before the first period or in a gap between
		/// periods gives 0.
		/// </summary>
		public static int GetPeriodNo(System.DateTime TransactionDate)
		{

			string strSQLString;
			int intReturn = 0;

			SqlCommand objCommand = null;
			SqlDataReader objReader = null;
			SqlConnection objConn = null;

			if (TransactionDate > RelateSettings.PracticeYearEnd) return 9999;

			try
			{
				strSQLString = "SELECT PeriodNo FROM PeriodsDate ";
				// The same @PeriodDate parameter is used for both bounds, so the date must fall
				// within PeriodFromDate..PeriodToDate inclusive.
				strSQLString += "Where PeriodFromDate <= @PeriodDate  AND PeriodToDate >= @PeriodDate ";


				objConn = new SqlConnection(strConnectionString);
				objCommand = new SqlCommand(strSQLString, objConn);
				objCommand.Parameters.Add(new SqlParameter("@PeriodDate", System.Data.SqlDbType.DateTime));
				objCommand.Parameters["@PeriodDate"].Value = TransactionDate;
				if (objConn.State == System.Data.ConnectionState.Closed)
				{
					objConn.Open();
				}

				objReader = objCommand.ExecuteReader();
				// Overlapping periods would return whichever matching row the server yields first,
				// since the query has no ORDER BY.
				if (objReader.Read() == true)
				{
					intReturn = System.Convert.ToInt32(objReader["PeriodNo"]);
				}
				if (objConn.State == System.Data.ConnectionState.Open)
				{
					objConn.Close();
				}
                objConn.Dispose();
                objCommand.Dispose();
                objReader.Close();
				return intReturn;
			}
			catch (Exception e_Exception)
			{
				string strErrMsg;
				strErrMsg = e_Exception.ToString();
				if (objConn.State == System.Data.ConnectionState.Open)
				{
					objConn.Close();
				}
                objConn.Dispose();
				if (objReader != null) objReader.Close();
				objCommand.Dispose();
				return 0;
			}
		}

		/// <summary>
		/// Counts PeriodsDate rows whose YearFlag is not 'L', and returns false only when the query
		/// succeeds and the count is zero. Under SQL comparison rules, rows with a NULL YearFlag
		/// are not counted.
		/// </summary>
		public static bool isPracticeYearDateFound()
		{
			// The method starts from true, so any failure before the count is read leaves the
			// answer as "found".
			bool boolReturn = true;
			string strSQLString = "SELECT Count(ID) As Cnt FROM PeriodsDate WHERE ";
			strSQLString += "YearFlag <> 'L' ";

			int intCnt = 0;

			SqlCommand objCommand = null;
			SqlDataReader objReader = null;
			SqlConnection objConn = null;

			try
			{
				objConn = new SqlConnection(strConnectionString);
				objCommand = new SqlCommand(strSQLString, objConn);
				if (objConn.State == System.Data.ConnectionState.Closed)
				{
					objConn.Open();
				}

				objReader = objCommand.ExecuteReader();
				if (objReader.Read() == true)
				{
					intCnt = System.Convert.ToInt32(objReader["Cnt"]);
					if (intCnt <= 0)
					{
						boolReturn = false;
					}
				}
				if (objConn.State == System.Data.ConnectionState.Open)
				{
					objConn.Close();
				}
                objConn.Dispose();
                objCommand.Dispose();
                objReader.Close();
				return boolReturn;
			}
			catch (Exception e_Exception)
			{
				// On an exception, control falls through to the final return of the default true.
				string strErrMsg;
				strErrMsg = e_Exception.ToString();
			}
			return boolReturn;

		}

        #region Global Lock/Unlock
        /// <summary>
        /// Builds a VelroZo.UserLock on the shared objConnection for the current staff ID with lock
        /// code "DL", then calls LockTotalDatabase. A false result shows the lock object's ErrorMsg
        /// to the user. An exception is shown and returns false.
        /// </summary>
        public static bool SetGlobalLock()
        {
            try
            {
                bool boolRetVal;
                VelroZo.UserLock objLock = new VelroZo.UserLock();
                objLock.Connection = NorbeLor.RelateFunctions.objConnection;
                objLock.UserID = NorbeLor.RelateFunctions.intDRIVEStaffID;
                // ReleaseGlobalLock sets the same LockCode, UserID and LockUNO values before it
                // releases, so the two methods work on the same lock settings.
                objLock.LockCode = "DL";
                objLock.LockUNO = NorbeLor.RelateFunctions.intDRIVEStaffID;
                boolRetVal = objLock.LockTotalDatabase();
                if (boolRetVal == false) RelateMessage.MsgInformation(objLock.ErrorMsg);
                return boolRetVal;
            }
            catch (System.Exception ex)
            {
                RelateMessage.MsgInformation(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Releases the "DL" lock for the current staff ID. Unlike SetGlobalLock, a false result
        /// from Releaselock is returned without a message, and only exceptions are shown to the
        /// user.
        /// </summary>
        public static bool ReleaseGlobalLock()
        {
            try
            {
                bool boolRetVal;
                VelroZo.UserLock objLock = new VelroZo.UserLock();
                objLock.Connection = NorbeLor.RelateFunctions.objConnection;
                objLock.UserID = NorbeLor.RelateFunctions.intDRIVEStaffID;
                objLock.LockCode = "DL";
                objLock.LockUNO = NorbeLor.RelateFunctions.intDRIVEStaffID;
                boolRetVal = objLock.Releaselock();
                return boolRetVal;
            }
            catch (System.Exception ex)
            {
                RelateMessage.MsgInformation(ex.ToString());
                return false;
            }
        }
        #endregion Global Lock/Unlock

        /// <summary>
        /// Returns the non-empty client Code for the Name row whose Name equals strClient exactly,
        /// or "" when nothing matches or an error occurs. A null name is sent as "".
        /// </summary>
        public static string GetClientCode(string strClient)
        {
            string sReturn = "";
            // If several Name rows share the name, the subquery returns more than one value and
            // SQL Server raises an error. The catch below then yields "".
            string sql = "SELECT Code FROM Client WHERE Code <> '' and NameID = (Select ID From Name Where Name = @ClientName)";

            SqlConnection cn = new SqlConnection(strConnectionString);
            try
            {
                if (cn.State == System.Data.ConnectionState.Open) cn.Close();
                cn.Open();
                SqlCommand cmd = new SqlCommand(sql, cn);
                cmd.Parameters.AddWithValue("@ClientName", strClient ?? "");
                SqlDataReader rd = cmd.ExecuteReader();
                // Only the first client row is read when several clients point at the same name.
                if (rd.Read()) sReturn = rd["Code"].ToString();
                rd.Close();
                cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }
            catch { cn.Close(); cn.Dispose(); }
            return sReturn.Trim();
        }

        /// <summary>
        /// Selects the first item only when the form is not in "View" mode, the data source holds
        /// exactly one row and nothing has been entered yet.
        /// </summary>
        public static void SetSingleJobToDefault(Relate.Controls.RelateLookUpCombo cmbJob, string strMode)
        {
            if (strMode != "View")
            {
                if (cmbJob.Properties.GetDataSourceRowCount() == 1 && cmbJob.Text.Length == 0)
                {
                    cmbJob.ItemIndex = 0;
                }
            }
        }

        public static string ValidateEMailAddresses(string strRecipientNames)
        {
            string sReturnNames = "";
            string result = "";
            string[] names = null;
            try
            {
                if (strRecipientNames.Trim() != "")
                {
                    VelroZo.Address objAdd = new VelroZo.Address();
                    objAdd.Connection = NorbeLor.RelateFunctions.objConnection;

                    // Semicolons and commas are treated alike, and the output always uses commas.
                    names = strRecipientNames.Split(new char[] { ',', ';', });
                    foreach (object oName in names)
                    {
                        if (oName.ToString().Trim().Length > 0)
                        {
                            result = objAdd.ValidateEMailAddress(oName.ToString().Trim());
                            sReturnNames += result + ",";
                        }
                    }
                    // This removes the comma added after the last entry. If every entry was blank,
                    // as in ",;", the string is empty, Substring(0, -1) throws, and the catch
                    // leaves "" as the result.
                    sReturnNames = sReturnNames.Substring(0, sReturnNames.Length - 1);
                }
            }
            catch
            { }
            // A null input throws inside the try on Trim and also ends up as "".
            return sReturnNames.Trim();
        }

        /// <summary>
        /// Drops every recipient whose text contains the sender's address. The sender string is
        /// first cut at the first run of five spaces followed by "(", then trimmed. If nothing
        /// remains, the recipient list is returned unchanged and is not rejoined.
        /// </summary>
        public static string RemoveSelfEMailAddresses(string strSelfEMailAddresses, string strRecipientNames)
        {
            string sReturnNames = "";
            string result = "";
            string[] names = null;
            int iPos = 0;
            iPos = strSelfEMailAddresses.IndexOf("     (");
            if (iPos > -1) strSelfEMailAddresses = strSelfEMailAddresses.Substring(0, iPos);

            strSelfEMailAddresses = strSelfEMailAddresses.Trim();
            if (strSelfEMailAddresses.Length == 0) return strRecipientNames;

            try
            {
                if (strRecipientNames.Trim() != "")
                {
                    // Kept entries are trimmed and rejoined with commas, so semicolon separators
                    // become commas.
                    names = strRecipientNames.Split(new char[] { ',', ';', });
                    foreach (object oName in names)
                    {
                        result = oName.ToString().Trim();
                        iPos = oName.ToString().IndexOf(strSelfEMailAddresses);
                        // Blank entries do not contain the sender address, so they are kept.
                        // "a,,b" comes back as "a,,b".
                        if (iPos < 0) sReturnNames += result + ",";
                    }
                    // When every entry was removed, the string is empty and Substring throws, so
                    // the catch returns "".
                    sReturnNames = sReturnNames.Substring(0, sReturnNames.Length - 1);
                }
            }
            catch
            { }
            return sReturnNames.Trim();
        }

        /// <summary>
        /// Converts a comma-separated list of display names into a comma-separated list of staff
        /// IDs through VelroZo.Communication.GetStaffID. Example: "Ann Lee     (Sales),Bob Ray"
        /// looks up "Ann Lee" and "Bob Ray" and could return "12,34". Only commas separate entries
        /// here, so "a;b" is looked up as one name.
        /// </summary>
        public static string GetInternalStaffIDs(string strRecipientNames)
        {
            string sReturnNames = "";
            string sName = "";
            int iStaffID = 0;
            int iPos;

            string[] names = null;
            try
            {
                if (strRecipientNames.Trim() != "")
                {
                    VelroZo.Communication objCom = new VelroZo.Communication();
                    objCom.Connection = NorbeLor.RelateFunctions.objConnection;
                    names = strRecipientNames.Split(new char[] { ',', });
                    foreach (object oName in names)
                    {
                        if (oName.ToString().Trim().Length > 0)
                        {
                            sName = oName.ToString();
                            iPos = sName.IndexOf("     (");
                            // The text from the first five-spaces-and-parenthesis sequence onward
                            // is removed before the lookup, matching the cut made in
                            // RemoveSelfEMailAddresses.
                            if (iPos > -1) sName = sName.Substring(0, iPos);
                            iStaffID = objCom.GetStaffID(sName.Trim());
                            // This is all or nothing: one name that resolves to ID 0 makes the
                            // whole result "", even when other names resolved.
                            if (iStaffID == 0) return "";
                            sReturnNames += iStaffID.ToString() + ",";
                        }
                    }
                    sReturnNames = sReturnNames.Substring(0, sReturnNames.Length - 1);
                }

            }
            catch
            { sReturnNames = ""; }
            return sReturnNames.Trim();
        }

        public static string GetWebFromEMail(string strEMailAddress)
        {
            string sReturn = "";
            int iPos = 0;
            try
            {
                strEMailAddress = strEMailAddress.Trim();
                if (strEMailAddress != "")
                {
                    iPos = strEMailAddress.IndexOf(",");
                    if (iPos > -1) strEMailAddress = strEMailAddress.Substring(0, iPos);
                    iPos = strEMailAddress.IndexOf("@");
                    // Everything after the first "@" is used, including any trailing text such as
                    // a closing ">".
                    if (iPos > -1) sReturn = "www." + strEMailAddress.Substring(iPos + 1);
                }
            }
            catch
            { }
            return sReturn.Trim();
        }

        /// <summary>
        /// Reads a whole text file line by line and joins the lines with "\n", so CRLF endings
        /// become LF. Trailing whitespace and the final newline are then trimmed. Any I/O error
        /// returns "", which is the same as an empty file.
        /// </summary>
        public static string ReadTextFile(string strFileName)
        {
            string sReturn = "";
            try
            {
                System.IO.TextReader objReader = new System.IO.StreamReader((System.IO.Stream)System.IO.File.OpenRead(strFileName));
                while (objReader.Peek() > -1)
                {
                    sReturn += objReader.ReadLine() + "\n";
                }
                objReader.Close();
            }
            catch
            { }

            return sReturn.Trim();
        }

        /// <summary>
        /// Reads a file into one string with no separator between lines, so each line is joined
        /// directly to the next. Any error returns "".
        /// </summary>
        public static string ReadXMLFile(string strXMLFileName)
        {
            string sXML = "";
            try
            {
                System.IO.StreamReader objReader = new System.IO.StreamReader((
                System.IO.Stream)System.IO.File.OpenRead(strXMLFileName));
                objReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                while (objReader.Peek() > -1)
                {
                    // Because ReadLine drops the line break, XML text split across lines, such as
                    // an attribute value, is joined with no space between the parts.
                    sXML += objReader.ReadLine();
                }
                objReader.DiscardBufferedData();
                objReader.Close();
            }
            catch
            { }

            return sXML.Trim();
        }

        /// <summary>
        /// Writes strFileContains followed by a newline. FileMode.Create truncates an existing file
        /// or creates a new one. Errors are ignored, so the caller gets no sign of failure.
        /// </summary>
        public static void CreateXMLFile(string strXMLFileName, string strFileContains)
        {
            try
            {
                System.IO.FileStream objFS = new System.IO.FileStream(strXMLFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                System.IO.StreamWriter objStrWriter = new System.IO.StreamWriter((System.IO.Stream)objFS);
                objStrWriter.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                objStrWriter.WriteLine(strFileContains);
                objStrWriter.Flush();
                objFS.Close();
            }
            catch
            { }
        }

        /// <summary>
        /// Tests whether a folder can be written to. An empty name means no location is defined. An
        /// existing folder is probed by creating a ".tst" file named from RandomNumber.Next() and
        /// then deleting it. Messages appear only when boolShowMsg is true, and every failure path
        /// returns false.
        /// </summary>
        public static bool IsFolderWritable(string strFolderName, bool boolShowMsg)
        {
            if (strFolderName.ToString().Length > 0) //if not Default Location
            {
                if (System.IO.Directory.Exists(strFolderName))
                {
                    try
                    {
                        int i = RandomNumber.Next();
                        // The separator is added here, so strFolderName should not already end
                        // with a backslash, or the path will contain two.
                        string strTemFile = strFolderName + "\\" + i.ToString() + ".tst";
                        System.IO.FileStream outStream = new System.IO.FileStream(strTemFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                        if (outStream.CanWrite)
                        {
                            outStream.Close();
                            // Deleting the probe file leaves the folder as it was. DeleteTempFile
                            // ignores its own errors, so a failed delete does not change the true
                            // result.
                            DeleteTempFile(strTemFile);
                            return true;
                        }
                        else
                        {
                            outStream.Close();
                            DeleteTempFile(strTemFile);
                            if (boolShowMsg) RelateMessage.MsgInformation("Cannot access E-Mail Storage Location");
                            return false;
                        }
                    }
                    catch
                    {
                        if (boolShowMsg) RelateMessage.MsgInformation("Cannot access E-Mail Storage Location");
                        return false;
                    }
                }
                else
                {
                    if (boolShowMsg) RelateMessage.MsgInformation("Cannot access E-Mail Storage Location");
                    return false;
                }
            }
            else
            {
                if (boolShowMsg) RelateMessage.MsgInformation("No E-Mail Storage Location has been defined");
                return false;
            }

        }

        /// <summary>
        /// Appends strXML and a newline to SMSXML\&lt;intCommID&gt;.XML under the temp directory,
        /// creating the folder when needed. The directory text is joined to "SMSXML" directly, so
        /// GetTempDirectory's result needs a trailing separator for SMSXML to be a subfolder.
        /// </summary>
        public static bool WriteSMSXML(string strXML, int intCommID)
        {
            string strFullName;
            string strDir = GetTempDirectory();
            if (strDir.ToString().Length > 0)
            {
                strDir += "SMSXML";
                if (!System.IO.Directory.Exists(strDir))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(strDir);
                    }
                    catch (Exception ex)
                    {
                        RelateMessage.ShowException("Create SMS Temporary Directory", ex.ToString());
                        return false;
                    }
                }

                // The file name comes only from intCommID, so calls with the same ID write to the
                // same file.
                strFullName = strDir + "\\" + intCommID + ".XML";

                try
                {
                    System.IO.FileStream objFS = new System.IO.FileStream(strFullName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                    System.IO.StreamWriter objStrWriter = new System.IO.StreamWriter((System.IO.Stream)objFS);
                    // OpenOrCreate keeps existing content, and seeking to the end makes each call
                    // append. Repeated calls for one ID therefore add entries rather than replace
                    // them.
                    objStrWriter.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    objStrWriter.WriteLine(strXML);
                    objStrWriter.Flush();
                    objStrWriter.Close();
                    objFS.Close();
                    return true;
                }
                catch (Exception ex)
                {
                    RelateMessage.ShowException("Write to SMS XML file", ex.ToString());
                    return false;
                }
            }
            else
            {
                RelateMessage.MsgInformation("Could not find SMS Temporary Directory");
                return false;
            }
        }

        /// <summary>
        /// Returns the size as whole kilobytes, always rounded up by one after integer division.
        /// Examples: 0 bytes gives "1 KB", 1500 bytes gives "2 KB", and 1024 bytes gives "2 KB". A
        /// missing file makes Length throw inside the try, giving "0 KB". An invalid path throws
        /// from the FileInfo constructor to the caller.
        /// </summary>
        public static string GetFileSize(string strFileName)
        {
            long FileSize = 0;
            System.IO.FileInfo FileName = new System.IO.FileInfo(strFileName);
            try
            {
                FileSize = FileName.Length;
                FileSize = (FileSize / 1024) + 1;
            }
            catch
            { }

            return FileSize.ToString() + " KB";
        }

        /// <summary>
        /// Returns the upper-case extension when the name ends with one of the eight listed
        /// suffixes, compared case-insensitively. Any other ending, such as "report.docx", gives
        /// "". The suffixes cannot overlap, so at most one test matches.
        /// </summary>
        public static string GetFileExtention(string strFileName)
        {
            string sExt = "";

            if (strFileName.ToUpper().EndsWith(".BMP")) sExt = "BMP";
            if (strFileName.ToUpper().EndsWith(".JPEG")) sExt = "JPEG";
            if (strFileName.ToUpper().EndsWith(".TIF")) sExt = "TIF";
            if (strFileName.ToUpper().EndsWith(".PDF")) sExt = "PDF";
            if (strFileName.ToUpper().EndsWith(".PIC")) sExt = "PIC";
            if (strFileName.ToUpper().EndsWith(".DOC")) sExt = "DOC";
            if (strFileName.ToUpper().EndsWith(".XLS")) sExt = "XLS";
            if (strFileName.ToUpper().EndsWith(".TXT")) sExt = "TXT";

            return sExt.Trim();
        }

        /// <summary>
        /// FileInfo.Delete does nothing when the file does not exist, and any other error is
        /// ignored, so this never throws.
        /// </summary>
        public static void DeleteTempFile(string strFileName)
        {
            try
            {
                System.IO.FileInfo objFile = new System.IO.FileInfo(strFileName);
                objFile.Delete();
            }
            catch
            { }
        }

        /// <summary>
        /// Deletes the files directly inside the folder and leaves subfolders alone. A file that
        /// fails to delete is skipped so the rest continue. GetFiles runs outside any try, so a
        /// missing folder throws to the caller.
        /// </summary>
        public static void DeleteTempFiles(string strTempDirectory)
        {
            string[] directories = System.IO.Directory.GetFiles(strTempDirectory);
            int iFiles = directories.Length;
            if (iFiles > 0)
            {
                for (int i = 0; i < iFiles; i++)
                {
                    System.IO.FileInfo objFile = new System.IO.FileInfo(directories[i]);
                    try
                    {
                        objFile.Delete();
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// Empties a folder by deleting its top-level files and then each subfolder with its
        /// contents; the folder itself stays. As in DeleteTempFiles, listing errors reach the
        /// caller while individual delete errors are skipped.
        /// </summary>
        public static void DeleteTempFilesAndSubDir(string strTempDirectory)
        {
            string[] Fdirectories = System.IO.Directory.GetFiles(strTempDirectory);
            string[] Ddirectories = System.IO.Directory.GetDirectories(strTempDirectory);
            int iFiles = Fdirectories.Length;
            int iDirs = Ddirectories.Length;
            if (iFiles > 0)
            {
                for (int i = 0; i < iFiles; i++)
                {
                    System.IO.FileInfo objFile = new System.IO.FileInfo(Fdirectories[i]);
                    try
                    {
                        objFile.Delete();
                    }
                    catch
                    { }
                }
            }
            if (iDirs > 0)
            {
                for (int i = 0; i < iDirs; i++)
                {
                    System.IO.DirectoryInfo objDir = new System.IO.DirectoryInfo(Ddirectories[i]);
                    try
                    {
                        // Delete(true) removes the subfolder recursively. If one file inside
                        // cannot be deleted, that subfolder's delete fails and is skipped, and it
                        // may be left partly emptied.
                        objDir.Delete(true);
                    }
                    catch
                    { }
                }
            }
        }

        public static string GetEmailAddressOnly(string strEmail)
        {
            string sName = strEmail;
            try
            {
                // One is added to the index, so i is 0 when "<" is missing and at least 1 when it
                // is found anywhere. If ">" comes before "<", the negative length makes Substring
                // throw, and the original untrimmed text is returned.
                int i = sName.IndexOf("<") + 1;
                int j = sName.IndexOf(">");
                if (i > 0 && j > 0) sName = sName.Substring(i, j - i);
                i = sName.IndexOf("(");
                j = sName.IndexOf(")");
                if (i > 0 && j > 0)
                {
                    sName = sName.Substring(0, i);
                    sName = sName.Trim();
                }
                sName = sName.Trim();
            }
            catch
            { }
            return sName;
        }

        public static string GetMultiEmailAddressOnly(string strEMailAddresses)
        {
            string sReturnNames = "";
            string result = "";
            string[] addresses = null;
            int iPos = 0;
            try
            {
                if (strEMailAddresses.Trim() != "")
                {
                    addresses = strEMailAddresses.Split(new char[] { ',', ';', });
                    foreach (object oNameAdd in addresses)
                    {
                        result = oNameAdd.ToString().Trim();
                        result = GetEmailAddressOnly(result);
                        sReturnNames += result + ";";
                    }
                    // This removes the trailing semicolon. Input of only separators cannot reach
                    // this with an empty string, because every split piece, even a blank one, adds
                    // a ";".
                    sReturnNames = sReturnNames.Substring(0, sReturnNames.Length - 1);
                }
            }
            catch
            { }
            return sReturnNames.Trim();
        }


        #region Populate Combos 
        /// <summary>
        /// Fills a plain combo with one column's values from strTableName, ordered by that column.
        /// strCondition is inserted verbatim after the table name, so it must bring its own WHERE.
        /// For Client and Supplier it must be a WHERE clause, because an AND join condition is
        /// appended after it. Returns true only when at least one row was loaded.
        /// </summary>
        public static bool PopulateDesCombo(Relate.Controls.RelateComboBox objCombo,
        string strTableName, string strDescFieldName, string strCondition)
        {
            string strSQLSecClause = "";
            if (strTableName == "Staff")
            {
                string sViewRight = "";
                sViewRight = RelateFunctions.GetViewRight("Staff");
                // A Staff view right of "None" clears the combo and returns true without querying,
                // so true here does not mean rows were loaded.
                if (sViewRight == "None")
                {
                    objCombo.Items.Clear();
                    return true;
                }
                strSQLSecClause = GetStaffSQLString(sViewRight);
            }


            System.Data.DataSet objDataSet = new System.Data.DataSet();
            bool boolReturn = false;

            ///Set the Table and Description Field Name based on the Table Name
            if (strTableName == "Client" || strTableName == "Supplier")
            {

                string strTempTable = strTableName;
                strTableName += ", Name ";
                strDescFieldName = "Name." + strDescFieldName;

                // For Client and Supplier the value comes from the joined Name table, and the
                // security clause is still empty because only Staff sets it. Example: ("Client",
                // "Name", "WHERE 1=1") builds "SELECT Name.Name FROM Client, Name  WHERE 1=1 AND
                // Client.NameID = Name.ID  ORDER BY Name.Name".
                strSQLSecClause = "SELECT " + strDescFieldName + " FROM " + strTableName + " " + strCondition +
                " AND " + strTempTable + ".NameID = Name.ID " + strSQLSecClause + " ORDER BY " + strDescFieldName;
            }
            else if (strTableName == "Staff")
            {
                string strTempTable = strTableName;
                // The text from GetStaffSQLString is appended directly after strCondition with no
                // separator, so it must supply its own leading space and connective.
                strSQLSecClause = "SELECT " + strDescFieldName + " FROM " + strTableName + " " + strCondition +
                strSQLSecClause + " ORDER BY " + strDescFieldName;
            }
            else
            {
                strSQLSecClause = "SELECT " + strDescFieldName + " FROM " + strTableName + " " + strCondition +
                strSQLSecClause + " ORDER BY " + strDescFieldName;
            }

            SqlConnection objConn = new SqlConnection(strConnectionString);
            SqlDataAdapter objDataAdapter = new SqlDataAdapter();
            objDataAdapter.SelectCommand = new SqlCommand(strSQLSecClause, objConn);

            try
            {
                if (objConn.State == System.Data.ConnectionState.Open)
                {
                    objConn.Close();
                }

                objConn.Open();

                objDataAdapter.Fill(objDataSet);

                objCombo.Items.Clear();
                if (objDataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in objDataSet.Tables[0].Rows)
                    {
                        // Only the first column is read, and each value is trimmed before it is
                        // added.
                        string strRow = row[0].ToString();
                        objCombo.Items.Add(strRow.Trim());
                        boolReturn = true;
                    }
                }
                // The current text is kept only when it matches one of the newly loaded items;
                // otherwise it is cleared.
                if (objCombo.Items.IndexOf(objCombo.Text) < 0) objCombo.Text = "";
                objConn.Close();
                objConn.Dispose();
                objDataAdapter.Dispose();
                return boolReturn;
            }
            catch
            {
                objConn.Close();
                objConn.Dispose();
                objDataAdapter.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Loads every row's Code and Description into a plain combo as "Code    Description", with
        /// four spaces between them, ordered by Code and then Description. Example: "A1" and
        /// "Alpha" become "A1    Alpha". strTableName must have both columns, and the result is
        /// true only when at least one row was added.
        /// </summary>
        public static bool PopulateDescCombo(Relate.Controls.RelateComboBox objCombo, string strTableName)
        {

            System.Data.DataSet objDataSet = new System.Data.DataSet();
            string strCode = "Code";
            string strDescription = "Description";
            bool boolReturn = false;

            string strSQLSecClause = "SELECT " + strCode + "," + strDescription +
            " FROM " + strTableName + " ORDER BY " + strCode + "," + strDescription;


            SqlConnection objConn = new SqlConnection(strConnectionString);
            SqlDataAdapter objDataAdapter = new SqlDataAdapter();
            objDataAdapter.SelectCommand = new SqlCommand(strSQLSecClause, objConn);

            try
            {
                if (objConn.State == System.Data.ConnectionState.Open)
                {
                    objConn.Close();
                }

                objConn.Open();
                objDataAdapter.Fill(objDataSet);
                objCombo.Items.Clear();
                if (objDataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in objDataSet.Tables[0].Rows)
                    {
                        string strRow = row[0].ToString() + "    " + row[1].ToString(); ;
                        objCombo.Items.Add(strRow.Trim());
                        boolReturn = true;
                    }
                }
                // As in PopulateDesCombo, text that no longer matches an item is cleared.
                if (objCombo.Items.IndexOf(objCombo.Text) < 0) objCombo.Text = "";
                objConn.Close();
                objConn.Dispose();
                objDataAdapter.Dispose();
                return boolReturn;
            }
            catch
            {
                objConn.Close();
                objConn.Dispose();
                objDataAdapter.Dispose();
                return false;
            }

        }


        /// <summary>
        /// Binds a lookup combo to the Code and Description rows of strTableName. Code and
        /// Description are the popup columns, and DisplayText, built in SQL as Code plus four
        /// spaces plus Description, is what the editor shows. The existing columns and data
        /// bindings are cleared first so repeated calls do not stack them.
        /// </summary>
        public static bool PopulateDescLookUpCombo(Relate.Controls.RelateLookUpCombo objLookUpCombo, string strTableName)
        {

            System.Data.DataSet objDataSet = new System.Data.DataSet();
            string strCode = "Code";
            string strDescription = "Description";
            bool boolReturn = false;


            string strSQLSecClause = "SELECT " + strCode + "," + strDescription + "," + strCode +
            "+'    '+" + strDescription + " As DisplayText FROM " + strTableName + " ORDER BY " + strCode + "," + strDescription;


            SqlConnection objConn = new SqlConnection(strConnectionString);
            SqlDataAdapter objDataAdapter = new SqlDataAdapter();
            objDataAdapter.SelectCommand = new SqlCommand(strSQLSecClause, objConn);

            try
            {
                if (objConn.State == System.Data.ConnectionState.Open)
                {
                    objConn.Close();
                }

                objConn.Open();
                objDataAdapter.Fill(objDataSet);
                // The DataSet is a disconnected copy, so the connection can be closed before the
                // data is bound.
                objConn.Close();
                objConn.Dispose();
                objDataAdapter.Dispose();

                // Text is saved before rebinding and restored afterwards, so the value the user
                // sees survives the column and data-source reset.
                string sSave = "";
                sSave = objLookUpCombo.Text;

                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();
                objLookUpCombo.Properties.DisplayMember = "DisplayText";

                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code"));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description"));
                objLookUpCombo.Properties.Columns["Code"].Width = 10;
                ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBase)objLookUpCombo.Properties).PopupFormMinSize = new System.Drawing.Size(250, 0);
                ((DevExpress.XtraEditors.Repository.RepositoryItemLookUpEditBase)objLookUpCombo.Properties).DataSource = objDataSet.Tables[0];
                objDataSet.Dispose();
                objLookUpCombo.Text = sSave;
                return boolReturn;
            }
            catch
            {
                objConn.Close();
                objConn.Dispose();
                objDataAdapter.Dispose();
                return false;
            }

        }

        /// <summary>
        /// This overload performs the same binding for a plain DevExpress LookUpEdit instead of the
        /// RelateLookUpCombo wrapper.
        /// </summary>
        public static bool PopulateDescLookUpCombo(DevExpress.XtraEditors.LookUpEdit objLookUpCombo, string strTableName)
        {

            System.Data.DataSet objDataSet = new System.Data.DataSet();
            string strCode = "Code";
            string strDescription = "Description";
            bool boolReturn = false;


            string strSQLSecClause = "SELECT " + strCode + "," + strDescription + "," + strCode +
            "+'    '+" + strDescription + " As DisplayText FROM " + strTableName + " ORDER BY " + strCode + "," + strDescription;


            SqlConnection objConn = new SqlConnection(strConnectionString);
            SqlDataAdapter objDataAdapter = new SqlDataAdapter();
            objDataAdapter.SelectCommand = new SqlCommand(strSQLSecClause, objConn);

            try
            {
                if (objConn.State == System.Data.ConnectionState.Open)
                {
                    objConn.Close();
                }

                objConn.Open();
                objDataAdapter.Fill(objDataSet);
                objConn.Close();
                objConn.Dispose();
                objDataAdapter.Dispose();

                string sSave = "";
                sSave = objLookUpCombo.Text;

                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();
                objLookUpCombo.Properties.DisplayMember = "DisplayText";

                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code"));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description"));
                objLookUpCombo.Properties.Columns["Code"].Width = 10;
                ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBase)objLookUpCombo.Properties).PopupFormMinSize = new System.Drawing.Size(250, 0);
                ((DevExpress.XtraEditors.Repository.RepositoryItemLookUpEditBase)objLookUpCombo.Properties).DataSource = objDataSet.Tables[0];
                objDataSet.Dispose();
                objLookUpCombo.Text = sSave;
                return boolReturn;
            }
            catch
            {
                objConn.Close();
                objConn.Dispose();
                objDataAdapter.Dispose();
                return false;
            }

        }


        /// <summary>
        /// Binds a lookup combo to the banks linked to one client through ClientBankLink. It shows
        /// Code and Name columns in a popup at least 300 pixels wide and uses DisplayText,
        /// "BankCode    BankName", as the shown value. Unlike PopulateDescLookUpCombo, the current
        /// Text is not saved and restored.
        /// </summary>
        public static bool PopulateClientBankCombo(Relate.Controls.RelateLookUpCombo objLookUpCombo, int intClientID)
        {

            System.Data.DataSet objDataSet = new System.Data.DataSet();
            bool boolReturn = false;

            string strSQLSecClause = "";
            // intClientID is an int joined into the SQL text, so only a number can appear in the
            // WHERE clause. A client with no linked banks binds an empty table.
            strSQLSecClause = "select BM.BankCode as Code, BM.BankName as Name,BM.BankCode+'    '+BM.BankName as DisplayText from BankMaster BM INNER Join ClientBankLink CBL on BM.ID=CBL.BankID where ClientID=" + intClientID;

            SqlConnection objConn = new SqlConnection(strConnectionString);
            SqlDataAdapter objDataAdapter = new SqlDataAdapter();
            objDataAdapter.SelectCommand = new SqlCommand(strSQLSecClause, objConn);

            try
            {
                if (objConn.State == System.Data.ConnectionState.Open)
                {
                    objConn.Close();
                }

                objConn.Open();
                objDataAdapter.Fill(objDataSet);
                objConn.Close();
                objConn.Dispose();
                objDataAdapter.Dispose();

                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();

                objLookUpCombo.Properties.DisplayMember = "DisplayText";
                // The Code column is created with the caption "Code" and width 10, and the next
                // lines set that width again by index.
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code", 10));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name"));
                objLookUpCombo.Properties.Columns[0].Width = 10;
                ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBase)objLookUpCombo.Properties).PopupFormMinSize = new System.Drawing.Size(300, 0);
                ((DevExpress.XtraEditors.Repository.RepositoryItemLookUpEditBase)objLookUpCombo.Properties).DataSource = objDataSet.Tables[0];
                objDataSet.Dispose();
                return boolReturn;
            }
            catch
            {
                objConn.Close();
                objConn.Dispose();
                objDataAdapter.Dispose();
                return false;
            }

        }

        #endregion Poulate Combos 
    }
}
