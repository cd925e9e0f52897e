/*
 * Checks whether a name record is still referenced by any row other than a given source row. It
 * also updates contact rows from a source table, looks up a prospect count and a currency rate,
 * and reads and writes per-user settings in the registry. The two usage checks walk a fixed series
 * of tables, run one COUNT query per step through IsNameExists, IsContactNameExists or
 * GetRecordCount, and stop at the first hit. UpdateContactNameAddress must call
 * GetCommunicationDetail first, because that call fills the class's shared phone, email, web and
 * other fields that its UPDATE then writes. Each database method opens its own connection from
 * RelateVariables.ConnectionString and reports a SqlException through RelateMessage.ShowException
 * instead of rethrowing it. The registry methods keep one value per subkey under the current
 * user's NorbeLor key, each value named after its subkey.
 */
using System;
using System.Data;

namespace NorbeLor
{
    public partial class RelateFunctions
    {
        #region MERGE

        /// <summary>
        /// Returns true as soon as any table holds a row, other than the source row itself, that
        /// points at iNameID. The order is Client on NameID and RefByID, then Supplier on NameID,
        /// then Contact, Banker, Solicitor, TaxOffice and VATOffice on NameID, Contact1ID and
        /// Contact2ID. Only the table equal to strSourceTable gets the ID &lt;&gt; intSourceID
        /// exclusion, so strSourceTable must match a table name exactly. Example: with source
        /// "Banker", ID 7 and name 42, Banker row 7 having NameID 42 is ignored, but Banker row 9
        /// with Contact1ID 42, or any Client with RefByID 42, gives true.
        /// </summary>
        public static bool IsNameUsedByOther(string strSourceTable, int intSourceID, int iNameID)
        {
            // IsNameExists adds the ID exclusion itself when strSourceTable equals the table it is
            // checking, so the NameID steps need no branch here.
            if (IsNameExists(strSourceTable, "Client", intSourceID, iNameID))
                return true;

            // GetRecordCount takes a raw WHERE clause, so the exclusion of the source row has to
            // be written into the text by hand for the source table only.
            if (strSourceTable != "Client")
            {
                if (GetRecordCount("Client", "Where RefByID = " + iNameID.ToString()) > 0)
                    return true;
            }
            else
            {
                if (GetRecordCount("Client", "Where RefByID = " + iNameID.ToString() + " And ID <> " + intSourceID.ToString()) > 0)
                    return true;
            }

            // Supplier is checked on NameID alone; no Contact1ID or Contact2ID query follows for
            // it.
            if (IsNameExists(strSourceTable, "Supplier", intSourceID, iNameID))
                return true;

            if (IsNameExists(strSourceTable, "Contact", intSourceID, iNameID))
                return true;

            if (strSourceTable != "Contact")
            {
                if (GetRecordCount("Contact", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
                    return true;
            }
            else
            {
                // The two ID tests are bracketed because AND binds tighter than OR. Without the
                // brackets, "Contact1ID = 42 OR Contact2ID = 42 And ID <> 7" would let row 7 with
                // Contact1ID 42 still count as another user of name 42.
                if (GetRecordCount("Contact", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
                    return true;
            }

            if (IsNameExists(strSourceTable, "Banker", intSourceID, iNameID))
                return true;

            if (strSourceTable != "Banker")
            {
                if (GetRecordCount("Banker", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
                    return true;
            }
            else
            {
                if (GetRecordCount("Banker", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
                    return true;
            }

            if (IsNameExists(strSourceTable, "Solicitor", intSourceID, iNameID))
                return true;

            if (strSourceTable != "Solicitor")
            {
                if (GetRecordCount("Solicitor", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
                    return true;
            }
            else
            {
                if (GetRecordCount("Solicitor", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
                    return true;
            }

            if (IsNameExists(strSourceTable, "TaxOffice", intSourceID, iNameID))
                return true;

            if (strSourceTable != "TaxOffice")
            {
                if (GetRecordCount("TaxOffice", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
                    return true;
            }
            else
            {
                if (GetRecordCount("TaxOffice", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
                    return true;
            }

            if (IsNameExists(strSourceTable, "VATOffice", intSourceID, iNameID))
                return true;

            if (strSourceTable != "VATOffice")
            {
                if (GetRecordCount("VATOffice", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
                    return true;
            }
            else
            {
                if (GetRecordCount("VATOffice", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
                    return true;
            }

            // False also comes back when the IsNameExists queries failed, since that helper
            // reports the error and returns false. A database error in those steps therefore reads
            // as the name not being in use.
            return false;
        }

        /// <summary>
        /// Runs the same sequence as IsNameUsedByOther except at the Contact step, which filters by
        /// contact type instead of by row ID. intSourceID plays no part there, and Contact1ID and
        /// Contact2ID are covered by the same single query.
        /// </summary>
        public static bool IsMasterNameUsedByOther(string strSourceTable, int intSourceID, int iNameID)
        {
            if (IsNameExists(strSourceTable, "Client", intSourceID, iNameID))
                return true;

            if (strSourceTable != "Client")
            {
                if (GetRecordCount("Client", "Where RefByID = " + iNameID.ToString()) > 0)
                    return true;
            }
            else
            {
                if (GetRecordCount("Client", "Where RefByID = " + iNameID.ToString() + " And ID <> " + intSourceID.ToString()) > 0)
                    return true;
            }

            if (IsNameExists(strSourceTable, "Supplier", intSourceID, iNameID))
                return true;

            // The source table is passed as the contact type here, with TaxOffice and VATOffice
            // mapped to the stored types "Tax Office" and "VAT Office". Contact rows of that type
            // are ignored whatever their ID, and all other contact rows count if NameID,
            // Contact1ID or Contact2ID matches.
            if (IsContactNameExists(strSourceTable == "TaxOffice" ? "Tax Office" : strSourceTable == "VATOffice" ? "VAT Office" : strSourceTable, iNameID))
                return true;

            if (IsNameExists(strSourceTable, "Banker", intSourceID, iNameID))
                return true;

            if (strSourceTable != "Banker")
            {
                if (GetRecordCount("Banker", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
                    return true;
            }
            else
            {
                if (GetRecordCount("Banker", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
                    return true;
            }

            if (IsNameExists(strSourceTable, "Solicitor", intSourceID, iNameID))
                return true;

            if (strSourceTable != "Solicitor")
            {
                if (GetRecordCount("Solicitor", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
                    return true;
            }
            else
            {
                if (GetRecordCount("Solicitor", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
                    return true;
            }

            if (IsNameExists(strSourceTable, "TaxOffice", intSourceID, iNameID))
                return true;

            if (strSourceTable != "TaxOffice")
            {
                if (GetRecordCount("TaxOffice", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
                    return true;
            }
            else
            {
                if (GetRecordCount("TaxOffice", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
                    return true;
            }

            if (IsNameExists(strSourceTable, "VATOffice", intSourceID, iNameID))
                return true;

            if (strSourceTable != "VATOffice")
            {
                if (GetRecordCount("VATOffice", "Where Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString()) > 0)
                    return true;
            }
            else
            {
                if (GetRecordCount("VATOffice", "Where (Contact1ID = " + iNameID.ToString() + " OR Contact2ID = " + iNameID.ToString() + ") And ID <> " + intSourceID.ToString()) > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Counts rows in strTableName whose NameID equals intNameID, leaving out row intSourceID
        /// when strTableName is the source table, and returns true for a count above zero. The
        /// table name is joined into the SQL text while both IDs go in as Int parameters, so
        /// strTableName must be an existing table name. On a SqlException the message is shown and
        /// false is returned.
        /// </summary>
        private static bool IsNameExists(string strSourceTable, string strTableName, int intSourceID, int intNameID)
        {
            int intRecCnt = 0;
            string strSQL = "SELECT COUNT(ID) AS RECCNT from " + strTableName + " Where NameID = @NameID ";

            // The @ID clause and the @ID parameter below are guarded by the same test, so the two
            // must stay in step or the command fails for a missing parameter.
            if (strSourceTable == strTableName)
                strSQL = strSQL + "AND ID <> @ID";

            System.Data.SqlClient.SqlConnection cnnCount = new System.Data.SqlClient.SqlConnection(RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlCommand cmdCount = new System.Data.SqlClient.SqlCommand(strSQL, cnnCount);

            try
            {
                // This parses as (State == Closed) == false, so it closes the connection when it
                // is in any state but Closed. A newly built SqlConnection starts Closed, so
                // nothing happens here.
                if (cmdCount.Connection.State == System.Data.ConnectionState.Closed == false)
                    cmdCount.Connection.Close();

                cmdCount.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NameID", System.Data.SqlDbType.Int));
                cmdCount.Parameters["@NameID"].Value = intNameID;

                if (strSourceTable == strTableName)
                {
                    cmdCount.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int));
                    cmdCount.Parameters["@ID"].Value = intSourceID;
                }

                cmdCount.Connection.Open();

                System.Data.SqlClient.SqlDataReader dtrCount = cmdCount.ExecuteReader();

                // COUNT without GROUP BY returns exactly one row, so Read succeeds whenever the
                // query runs. The count is turned into text before Convert.ToInt32 parses it.
                if (dtrCount.Read())
                {
                    intRecCnt = Convert.ToInt32(dtrCount["RECCNT"].ToString());
                }

                dtrCount.Close();

                cmdCount.Connection.Close();
                cmdCount.Dispose();

                if (intRecCnt > 0) return true; else return false;
            }
            catch (System.Data.SqlClient.SqlException SQLexc)
            {
                // The message is shown and false is returned, so the calling usage check moves on
                // to its next table as if nothing matched.
                cmdCount.Connection.Close();
                RelateMessage.ShowException("Read Name Count", SQLexc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Counts Contact rows of any type other than strContType in which intNameID appears as
        /// NameID, Contact1ID or Contact2ID. Because the test is &lt;&gt;, rows whose ContactType
        /// is NULL never match. A null strContType is sent as DBNull, which makes the condition
        /// unknown for every row under SQL Server's default ANSI null handling, so the count is 0
        /// and the result is false.
        /// </summary>
        private static bool IsContactNameExists(string strContType, int intNameID)
        {
            int intRecCnt = 0;
            // @NameID appears three times in the text but is bound once, and every use gets the
            // same value.
            string strSQL = "SELECT COUNT(ID) AS RECCNT From Contact Where ContactType <> @ContType" +
                            " AND (NameID = @NameID OR Contact1ID = @NameID OR Contact2ID = @NameID)";

            System.Data.SqlClient.SqlConnection cnnCount = new System.Data.SqlClient.SqlConnection(RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlCommand cmdCount = new System.Data.SqlClient.SqlCommand(strSQL, cnnCount);

            try
            {
                if (cmdCount.Connection.State == System.Data.ConnectionState.Closed == false)
                    cmdCount.Connection.Close();

                cmdCount.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ContType", System.Data.SqlDbType.VarChar));
                cmdCount.Parameters["@ContType"].Value = (object)strContType ?? DBNull.Value;
                cmdCount.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NameID", System.Data.SqlDbType.Int));
                cmdCount.Parameters["@NameID"].Value = intNameID;
                cmdCount.Connection.Open();

                System.Data.SqlClient.SqlDataReader dtrCount = cmdCount.ExecuteReader();

                if (dtrCount.Read())
                {
                    intRecCnt = Convert.ToInt32(dtrCount["RECCNT"].ToString());
                }

                dtrCount.Close();

                cmdCount.Connection.Close();
                cmdCount.Dispose();

                if (intRecCnt > 0) return true; else return false;
            }
            catch (System.Data.SqlClient.SqlException SQLexc)
            {
                cmdCount.Connection.Close();
                RelateMessage.ShowException("Read Name Count", SQLexc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Points the Contact rows of type strContType and ContactID intRefID at intNameID and the
        /// three address IDs, and copies the ten communication fields of row intRefID in the
        /// matching source table onto them. Returns true once the UPDATE commits, even if no
        /// Contact row matched. Returns false when the source row is missing or a SqlException
        /// occurs. strContType must not be null, since Trim is called on it.
        /// </summary>
        public static bool UpdateContactNameAddress(string strContType, int intRefID, int intNameID, int intAddrID1, int intAddrID2, int intAddrID3)
        {
            string strTable = strContType.Trim();

            // Only these two stored types contain a space that the table name lacks; every other
            // type must already equal its table name after trimming. Example: " Tax Office " trims
            // to "Tax Office" and maps to TaxOffice, while "Banker" stays Banker.
            if (strTable == "Tax Office")
                strTable = "TaxOffice";
            if (strTable == "VAT Office")
                strTable = "VATOffice";

            // Must run before the parameters are built. It fills the shared strPhone1 to strOther2
            // fields that the UPDATE writes. If it finds no row or hits an error, strPhone1 stays
            // null and no update is run.
            strPhone1 = null;
            GetCommunicationDetail(strTable, intRefID);
            if (strPhone1 == null)
                return false;

            // All Contact rows matching both ContactType and ContactID receive the same name,
            // address and communication values in one statement.
            string strSQL = "UPDATE Contact SET NameID = @NameID, AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3, " +
                            "PHONE1 = @PHONE1, PHONE2 = @PHONE2, MOBILE1 = @MOBILE1, MOBILE2 = @MOBILE2, FAX = @FAX, EMAIL1 = @EMAIL1, EMAIL2 = @EMAIL2, " +
                            "WEB = @WEB, OTHER1 = @OTHER1, OTHER2 = @OTHER2 " +
                            "Where ContactType = @ContType AND ContactID = @RefID";

            System.Data.SqlClient.SqlTransaction myTransaction = null;
            System.Data.SqlClient.SqlConnection cnnConnection = new System.Data.SqlClient.SqlConnection(RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlCommand cmdMerge = new System.Data.SqlClient.SqlCommand(strSQL, cnnConnection);

            try
            {
                if (cmdMerge.Connection.State == System.Data.ConnectionState.Closed == false)
                    cmdMerge.Connection.Close();

                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NameID", System.Data.SqlDbType.Int));
                cmdMerge.Parameters["@NameID"].Value = intNameID;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@AddrID1", System.Data.SqlDbType.Int));
                cmdMerge.Parameters["@AddrID1"].Value = intAddrID1;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@AddrID2", System.Data.SqlDbType.Int));
                cmdMerge.Parameters["@AddrID2"].Value = intAddrID2;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@AddrID3", System.Data.SqlDbType.Int));
                cmdMerge.Parameters["@AddrID3"].Value = intAddrID3;

                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PHONE1", System.Data.SqlDbType.VarChar));
                // These values come from the shared fields filled by GetCommunicationDetail. A
                // database NULL there was read as an empty string, so it is written back as an
                // empty string, not as NULL.
                cmdMerge.Parameters["@PHONE1"].Value = strPhone1;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PHONE2", System.Data.SqlDbType.VarChar));
                cmdMerge.Parameters["@PHONE2"].Value = strPhone2;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MOBILE1", System.Data.SqlDbType.VarChar));
                cmdMerge.Parameters["@MOBILE1"].Value = strMobile1;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MOBILE2", System.Data.SqlDbType.VarChar));
                cmdMerge.Parameters["@MOBILE2"].Value = strMobile2;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@FAX", System.Data.SqlDbType.VarChar));
                cmdMerge.Parameters["@FAX"].Value = strFax;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EMAIL1", System.Data.SqlDbType.VarChar));
                cmdMerge.Parameters["@EMAIL1"].Value = strEmail1;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EMAIL2", System.Data.SqlDbType.VarChar));
                cmdMerge.Parameters["@EMAIL2"].Value = strEmail2;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@WEB", System.Data.SqlDbType.VarChar));
                cmdMerge.Parameters["@WEB"].Value = strWeb;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@OTHER1", System.Data.SqlDbType.VarChar));
                cmdMerge.Parameters["@OTHER1"].Value = strOther1;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@OTHER2", System.Data.SqlDbType.VarChar));
                cmdMerge.Parameters["@OTHER2"].Value = strOther2;

                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ContType", System.Data.SqlDbType.VarChar));
                // The WHERE uses strContType as passed, not the trimmed and mapped strTable. "Tax
                // Office" is therefore matched with its space, as the type is stored in Contact.
                cmdMerge.Parameters["@ContType"].Value = strContType;
                cmdMerge.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RefID", System.Data.SqlDbType.Int));
                cmdMerge.Parameters["@RefID"].Value = intRefID;

                cmdMerge.Connection.Open();
                // The transaction wraps a single statement, so the catch block has something to
                // roll back if ExecuteNonQuery fails after the connection opened.
                myTransaction = cmdMerge.Connection.BeginTransaction();
                cmdMerge.Transaction = myTransaction;

                cmdMerge.ExecuteNonQuery();
                myTransaction.Commit();

                cmdMerge.Connection.Close();
                cmdMerge.Dispose();

                return true;
            }
            catch (System.Data.SqlClient.SqlException SQLexc)
            {
                // myTransaction is still null when the failure came before BeginTransaction, for
                // example while opening the connection, and then there is nothing to roll back.
                if (myTransaction != null)
                    myTransaction.Rollback();
                cmdMerge.Connection.Close();
                RelateMessage.ShowException("Update Contact Name & Address ID", SQLexc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Re-reads text as UTF-8 by getting its bytes with Encoding.Default, decoding those bytes
        /// as UTF-8 and trimming the result. Where Encoding.Default is Windows-1252, the two
        /// characters "Ã©" become bytes C3 A9, which decode to "é". Where Encoding.Default is UTF-8
        /// itself, valid text comes back unchanged apart from the trim. Bytes that are not valid
        /// UTF-8 become the U+FFFD replacement character, and a null argument makes GetBytes throw.
        /// </summary>
        public static string ConvertUTF8String(string strUnConvertedString)
        {
            // Store Unconverted String to Byte Array
            string strConvertedString = "";
            Byte[] bytUnConvertedString = System.Text.Encoding.Default.GetBytes(strUnConvertedString);
            System.Text.UTF8Encoding utf8Encode = new System.Text.UTF8Encoding();

            strConvertedString = utf8Encode.GetString(bytUnConvertedString);

            return strConvertedString.Trim();
        }

        /// <summary>
        /// Loads the ten communication columns of row intID in strTable into the class's shared
        /// string fields. The table name is wrapped in brackets with any ] doubled so it reads as
        /// one identifier, and the ID is an Int parameter. When no row has that ID or a
        /// SqlException occurs, the fields keep whatever they held before, which is why
        /// UpdateContactNameAddress clears strPhone1 first.
        /// </summary>
        private static void GetCommunicationDetail(string strTable, int intID)
        {
            string strSQL = "SELECT PHONE1,PHONE2,MOBILE1,MOBILE2,FAX,EMAIL1,EMAIL2,WEB,OTHER1,OTHER2 FROM [" + strTable.Replace("]", "]]") + "] Where ID = @ID";

            System.Data.SqlClient.SqlConnection cnnRead = new System.Data.SqlClient.SqlConnection(RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlCommand cmdRead = new System.Data.SqlClient.SqlCommand(strSQL, cnnRead);

            try
            {
                if (cmdRead.Connection.State == System.Data.ConnectionState.Closed == false)
                    cmdRead.Connection.Close();

                cmdRead.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int));
                cmdRead.Parameters["@ID"].Value = intID;

                cmdRead.Connection.Open();

                System.Data.SqlClient.SqlDataReader dtrRead = cmdRead.ExecuteReader();

                if (dtrRead.Read())
                {
                    // ToString on a DBNull column gives an empty string, so once a row is found,
                    // strPhone1 is never null, even when the column is NULL.
                    strPhone1 = dtrRead["PHONE1"].ToString();
                    strPhone2 = dtrRead["PHONE2"].ToString();
                    strMobile1 = dtrRead["MOBILE1"].ToString();
                    strMobile2 = dtrRead["MOBILE2"].ToString();
                    strFax = dtrRead["FAX"].ToString();
                    strEmail1 = dtrRead["EMAIL1"].ToString();
                    strEmail2 = dtrRead["EMAIL2"].ToString();
                    strWeb = dtrRead["WEB"].ToString();
                    strOther1 = dtrRead["OTHER1"].ToString();
                    strOther2 = dtrRead["OTHER2"].ToString();
                }

                dtrRead.Close();

                cmdRead.Connection.Close();
                cmdRead.Dispose();
            }
            catch (System.Data.SqlClient.SqlException SQLexc)
            {
                cmdRead.Connection.Close();
                // The error is only reported; the caller learns of it through the fields it checks
                // afterwards, not through a return value.
                RelateMessage.ShowException("Read " + strTable + " Communication Details", SQLexc.Message.ToString());
            }
        }
        #endregion

        #region Get Other Value

        public static int GetProspectCountWithCode()
        {
            int intRecCount = 0;
            string strSQL = "Select Count(ID) as RecCount from Client where ClientType = 'Prospect' and Code is not null and Code !=@Code";

            System.Data.SqlClient.SqlConnection cnnRead = new System.Data.SqlClient.SqlConnection(RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlCommand cmdRead = new System.Data.SqlClient.SqlCommand(strSQL, cnnRead);

            try
            {
                cmdRead.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Code", System.Data.SqlDbType.VarChar));
                cmdRead.Parameters["@Code"].Value = "";

                cmdRead.Connection.Open();

                System.Data.SqlClient.SqlDataReader dtrRead = cmdRead.ExecuteReader();

                if (dtrRead.Read())
                {
                    // A count that cannot be converted is ignored and leaves the result at 0.
                    try
                    {
                        intRecCount = Convert.ToInt32(dtrRead["RecCount"]);
                    }
                    catch { }
                }

                dtrRead.Close();
                dtrRead = null;

                cmdRead.Connection.Close();
                cmdRead.Dispose();
                cnnRead.Dispose();
            }
            catch (System.Data.SqlClient.SqlException SQLexc)
            {
                cmdRead.Connection.Close();
                cmdRead.Dispose();
                cnnRead.Dispose();
                RelateMessage.ShowException("Read Prospect Count with Code", SQLexc.Message.ToString());
            }

            return intRecCount;
        }

        /// <summary>
        /// Returns RATE from the CURRENCYRATE row for intCurrencyID whose STARTDATE to FINISHDATE
        /// range contains dt, with both ends inclusive, or 0 when no row matches or a SqlException
        /// occurs. The comparison includes the time part: if FINISHDATE holds midnight of a day, a
        /// dt later that same day no longer matches. With no ORDER BY, overlapping ranges yield
        /// whichever matching row the server returns first.
        /// </summary>
        public static double GetCurrencyRate(int intCurrencyID, DateTime dt)
        {
            double dblRate = 0;
            
            string strSQL = "SELECT RATE FROM CURRENCYRATE Where CURRENCYID = @CURRID AND STARTDATE <= @DT AND FINISHDATE >= @DT";

            System.Data.SqlClient.SqlConnection cnnConnection = new System.Data.SqlClient.SqlConnection(RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlCommand cmdRead = new System.Data.SqlClient.SqlCommand(strSQL, cnnConnection);

            try
            {
                if (cmdRead.Connection.State == System.Data.ConnectionState.Closed == false)
                    cmdRead.Connection.Close();

                cmdRead.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CURRID", System.Data.SqlDbType.Int));
                cmdRead.Parameters["@CURRID"].Value = intCurrencyID;

                // @DT is used for both bounds but bound once, as SQL DateTime.
                cmdRead.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DT", System.Data.SqlDbType.DateTime));
                cmdRead.Parameters["@DT"].Value = dt;

                cmdRead.Connection.Open();

                System.Data.SqlClient.SqlDataReader dtrRead = cmdRead.ExecuteReader();

                if (dtrRead.Read())
                {
                    dblRate = Convert.ToDouble(dtrRead["RATE"].ToString());
                }

                dtrRead.Close();

                cmdRead.Connection.Close();
                cmdRead.Dispose();

                return dblRate;
            }
            catch (System.Data.SqlClient.SqlException SQLexc)
            {
                cmdRead.Connection.Close();
                RelateMessage.ShowException("Read Currency Rate", SQLexc.Message.ToString());
                return dblRate;
            }
        }

        /// <summary>
        /// Writes Value under the current user's NorbeLor key, using key both as the subkey name
        /// and as the value name, and creates the subkey when it is absent. The literal ends in an
        /// escaped pair that adds two backslash characters before key. GetFromRegistry and the
        /// settings methods build the same prefix, so reads and writes agree. Registry errors and a
        /// null Value are not caught here.
        /// </summary>
        public static void SaveToRegistry(string key, string Value)
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;
            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\" + key);
            key1.SetValue(key, Value);
        }

        /// <summary>
        /// Reads back, trimmed, the value SaveToRegistry stored for the same key. A missing subkey
        /// gives an empty string. A missing value makes GetValue return null and ToString throw,
        /// and the catch turns that into an empty string too.
        /// </summary>
        public static string GetFromRegistry(string key)
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;
            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\" + key);

            if (key1 != null)
            {
                try
                {
                    return key1.GetValue(key).ToString().Trim();
                }
                catch
                {
                    return "";
                }
            }
            else
                return "";
        }

        #region Database Connection

        /// <summary>
        /// Each connection setting lives in its own subkey under Data, holding one value of the
        /// same name, and a missing subkey yields an empty string. If the subkey exists without its
        /// value, GetValue returns null and ToString throws, because nothing catches it here. The
        /// same holds for every getter in this region.
        /// </summary>
        public static string GetDatabaseName()
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\DatabaseName");

            if (key1 != null)
            {
                return key1.GetValue("DatabaseName").ToString().Trim();
            }
            else
                return "";
        }

        public static string GetServerName()
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\ServerName");

            if (key1 != null)
            {
                return key1.GetValue("ServerName").ToString().Trim();
            }
            else
                return "";
        }

        /// <summary>
        /// Returns the authentication type as SetDatabaseAuthenticationType stored it, apart from
        /// trimming; no set of allowed values is checked here.
        /// </summary>
        public static string GetDatabaseAuthenticationType()
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\AuthenticationType");

            if (key1 != null)
            {
                return key1.GetValue("AuthenticationType").ToString().Trim();
            }
            else
                return "";
        }

        public static string GetDatabaseUserName()
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\UserName");

            if (key1 != null)
            {
                return key1.GetValue("UserName").ToString().Trim();
            }
            else
                return "";
        }

        /// <summary>
        /// The password is read back as it was stored in the per-user registry by
        /// SetDatabasePassword, encrypted; callers decrypt it with RelateAdmin.EncryptionHelper.
        /// </summary>
        public static string GetDatabasePassword()
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\Password");

            if (key1 != null)
            {
                return key1.GetValue("Password").ToString().Trim();
            }
            else
                return "";
        }

        public static string GetNetworkProtocol()
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\NetworkProtocol");

            if (key1 != null)
            {
                return key1.GetValue("NetworkProtocol").ToString().Trim();
            }
            else
                return "";
        }

        /// <summary>
        /// CreateSubKey opens the subkey or creates it, and SetValue overwrites any earlier value.
        /// Values are stored untrimmed while the getters trim on read. A null name or a registry
        /// access failure reaches the caller, since nothing is caught.
        /// </summary>
        public static void SetDatabaseName(string strDatabaseName)
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\DatabaseName");
            key1.SetValue("DatabaseName", strDatabaseName);
        }

        public static void SetServerName(string strServerName)
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\ServerName");
            key1.SetValue("ServerName", strServerName);
        }

        public static void SetDatabaseAuthenticationType(string strDatabaseAuthenticationType)
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\AuthenticationType");
            key1.SetValue("AuthenticationType", strDatabaseAuthenticationType);
        }

        public static void SetDatabaseUserName(string strDatabaseUserName)
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\UserName");
            key1.SetValue("UserName", strDatabaseUserName);
        }

        public static void SetDatabasePassword(string strDatabasePassword)
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\Password");
            // Only this setting passes through RelateAdmin.EncryptionHelper.Encrypt before
            // storage; every other setting is written as given.
            key1.SetValue("Password", RelateAdmin.EncryptionHelper.Encrypt(strDatabasePassword));
        }

        public static void SetNetworkProtocol(string strNetworkProtocol)
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\Data\\NetworkProtocol");
            key1.SetValue("NetworkProtocol", strNetworkProtocol);
        }

        #endregion

        #region TAPI

        /// <summary>
        /// Unlike the database settings, a missing subkey here defaults to "No" instead of an empty
        /// string. An existing subkey without the value still throws on ToString, as in the other
        /// getters.
        /// </summary>
        public static string GetTAPIEnabled()
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\TAPIIntegration\\TAPIEnabled");

            if (key1 != null)
            {
                return key1.GetValue("TAPIEnabled").ToString().Trim();
            }
            else
                return "No";
        }

        /// <summary>
        /// Stores strYesNo as given, with no check of its contents. Any exception, including a
        /// registry access error, is swallowed, so a failed write leaves the earlier value in place
        /// and the caller is not told.
        /// </summary>
        public static void SetTAPIEnabled(string strYesNo)
        {
            try
            {
                Microsoft.Win32.RegistryKey MyReg;
                Microsoft.Win32.RegistryKey key1;
                MyReg = Microsoft.Win32.Registry.CurrentUser;
                key1 = MyReg.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\TAPIIntegration\\TAPIEnabled");
                key1.SetValue("TAPIEnabled", strYesNo);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns an empty string when no device name has been stored.
        /// </summary>
        public static string GetTAPIDeviceName()
        {
            Microsoft.Win32.RegistryKey MyReg;
            Microsoft.Win32.RegistryKey key1;

            MyReg = Microsoft.Win32.Registry.CurrentUser;
            key1 = MyReg.OpenSubKey("Software\\Relate Software\\NorbeLor\\\\TAPIIntegration\\TAPIDeviceName");

            if (key1 != null)
            {
                return key1.GetValue("TAPIDeviceName").ToString().Trim();
            }
            else
                return "";
        }

        /// <summary>
        /// Errors are swallowed as in SetTAPIEnabled, so an unwritable key leaves the previous
        /// device name in place.
        /// </summary>
        public static void SetTAPIDeviceName(string strTAPIDeviceName)
        {
            try
            {
                Microsoft.Win32.RegistryKey MyReg;
                Microsoft.Win32.RegistryKey key1;
                MyReg = Microsoft.Win32.Registry.CurrentUser;
                key1 = MyReg.CreateSubKey("Software\\Relate Software\\NorbeLor\\\\TAPIIntegration\\TAPIDeviceName");
                key1.SetValue("TAPIDeviceName", strTAPIDeviceName);
            }
            catch
            {
            }
        }

        #endregion

        #endregion
    }
}
