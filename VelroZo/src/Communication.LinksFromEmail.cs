using System;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace VelroZo
{
    public partial class Communication
    {
        public Communication SetOtherIDs(string strEMailAddresses, Communication objCommData)
        {
            // An empty list returns the object untouched, before the connection is touched or any
            // query runs.
            if (strEMailAddresses.Length == 0) return objCommData;
            string[] arrEmail = null;
            string strEmail, strErrMsgTemp;
            arrEmail = strEMailAddresses.Split(',');
            int intPosition;
            string strDomain;
            int intCID = 0;
            int intJID = 0;
            int intSID = 0;
            // Holds the client ID read by the most recent query. It is reused by every step,
            // including the candidate choice in the active-client search, rather than being reset
            // per address.
            int intCIDTemp = 0;
            // Scratch holder for the trimmed Name column read from whichever contact row matched
            // last.
            string contactName = "";
            foreach (var item in arrEmail)
            {
                intPosition = 0;
                strDomain = "";
                // An address is processed unless JobID and ClientID are both non-zero and
                // SupplierID is also non-zero. Trace: JobID 5, ClientID 3, SupplierID 0 gives
                // !(true) || true, which is true, so the remaining addresses are still examined;
                // only when all three IDs are set does the loop stop doing work.
                if (item.ToString().Trim().Length > 0 && (!(objCommData.JobID != 0 && objCommData.ClientID != 0) || objCommData.SupplierID == 0))
                {
                    // The domain below is cut from this RemoveBracket result, before
                    // GetEmailAddressOnly and Trim are applied, so it can differ from the address
                    // used in the queries.
                    strEmail = RemoveBracket(item.ToString());
                    intPosition = strEmail.IndexOf("@");
                    // Requires '@' after at least one character, so an address starting with '@'
                    // or lacking one leaves strDomain empty, and every WEB-column search below is
                    // then skipped for it.
                    if (intPosition > 0)
                    {
                        strDomain = strEmail.Substring(intPosition + 1);
                        strDomain = "www." + strDomain;
                    }
                    // One try block per address: any exception abandons the rest of this address's
                    // steps but keeps the IDs already written, and the foreach moves on.
                    try
                    {
                        //------------------------Check for IDs from from EMail addresses
                        if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                        // The connection is closed first when already open because
                        // SqlConnection.Open throws on an open connection, and the same connection
                        // is reused for every address.
                        objConnection.Open();
                        strEmail = GetEmailAddressOnly(strEmail.Trim());
                        // If the cleaned address is empty, this address is skipped and the
                        // next one in the list is examined.
                        if (strEmail.Length == 0) continue;
                        // 1. Check Existing Job IDs from EMail Address in Communication record
                        if (objCommData.JobID == 0)
                        {
                            // 1.1. Get JobID from JobBase
                            strSQL = @"SELECT ID, ClientID from Job Where EMail1 = @EMail1 or EMail2 = @EMail2";
                            // Step 1 runs only while JobID is 0. It looks for a Job whose EMail1
                            // or EMail2 equals the address, and the break below means only the
                            // first returned row counts; with no ORDER BY, the database decides
                            // which row that is.
                            objCommand = new SqlCommand(strSQL, objConnection);
                            AddCharParameter(objCommand, "@EMail1", strEmail);
                            AddCharParameter(objCommand, "@EMail2", strEmail);
                            // The reader must be closed before the next ExecuteReader on the
                            // shared connection, which is why every query in this method closes it
                            // right after its loop.
                            objReader = objCommand.ExecuteReader();
                            intCID = 0;
                            while (objReader.Read())
                            {
                                // Convert.ToInt32 on ToString() of a NULL column receives an empty
                                // string and throws FormatException, which lands in the outer
                                // catch and ends this address.
                                intJID = Convert.ToInt32(objReader["ID"].ToString());
                                intCIDTemp = Convert.ToInt32(objReader["ClientID"].ToString());
                                // With a client already set, the job is accepted only if it
                                // belongs to that client. Trace: ClientID 7 and a row (ID 12,
                                // ClientID 9) leaves JobID at 0 and ClientID at 7.
                                if (objCommData.ClientID == intCIDTemp)
                                {
                                    objCommData.JobID = intJID;
                                }
                                // 1.2. if no job ID exists in communication - then save client ID
                                if (objCommData.ClientID == 0)
                                {
                                    objCommData.ClientID = intCIDTemp;
                                    objCommData.JobID = intJID;
                                }
                                break;
                            }
                            objReader.Close();
                            objCommand.Dispose();

                            // Reaching here with JobID above 0 means step 1.1 just set it, since
                            // this block is entered only with JobID 0. The name is then taken from
                            // a client-type contact with the same e-mail and RefID equal to
                            // ClientID.
                            if (objCommData.JobID > 0)
                            {
                                // [ 1.3 ] - Client Name
                                strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@EMail1", strEmail);
                                AddCharParameter(objCommand, "@EMail2", strEmail);
                                AddIntParameter(objCommand, "@RefID", objCommData.ClientID);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    // The first matching contact's name fills both
                                    // EmailContactName and Contact. With no row, both keep their
                                    // previous values.
                                    contactName = objReader["Name"].ToString().Trim();
                                    objCommData.EmailContactName = contactName;
                                    objCommData.Contact = contactName;
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }
                            // 1.3. Get JobID from Contact

                            if (objCommData.JobID == 0)
                            {
                                // Step 1.3 searches job-type contacts with this e-mail, joining
                                // Job through the contact's REFID to learn the job's client. The
                                // left join leaves ClientID NULL when REFID matches no job.
                                strSQL = "SELECT J.ClientID, C.REFID,Name.Name as Name,C.CPosition as Position,DisplayText=Name.Name from Contact C Inner Join Name on Name.ID=C.NameID Left Join Job J on C.REFID = J.ID Where C.Type = 'Job' and (C.EMail1 = @EMail1 or C.EMail2 = @EMail2)";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@EMail1", strEmail);
                                AddCharParameter(objCommand, "@EMail2", strEmail);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    // A NULL ClientID from the left join makes this conversion
                                    // throw, which ends this address in the outer catch.
                                    intCIDTemp = Convert.ToInt32(objReader["ClientID"].ToString());
                                    intJID = Convert.ToInt32(objReader["REFID"].ToString());
                                    contactName = objReader["Name"].ToString().Trim();
                                    // Same client-matching rule as step 1.1: a job belonging to
                                    // another client is not linked.
                                    if (objCommData.ClientID == intCIDTemp)
                                    {
                                        objCommData.JobID = intJID;
                                    }
                                    // 1.4. if no job ID exists in communication - then save client ID
                                    if (objCommData.ClientID == 0)
                                    {
                                        objCommData.ClientID = intCIDTemp;
                                        objCommData.JobID = intJID;
                                    }
                                    // The name is written even when the job was rejected for
                                    // belonging to another client. Trace: ClientID 7 and a job of
                                    // client 9 leaves JobID 0 but still sets both name fields from
                                    // this contact.
                                    objCommData.EmailContactName = contactName;
                                    objCommData.Contact = contactName;
                                    break;

                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }
                        }

                        // 2. If Job Not yet found in Communication table - but client has. Find job alloc and also overwrite client allocation to correct ClientID o JobBase
                        // 2.1 Check from Client Table
                        if (objCommData.ClientID == 0)
                        {
                            // Remembers the first client-type contact whose client is not Active.
                            // It is used as a last resort at the end of this step when no Active
                            // or direct client match is found.
                            int intFirstAvlClientId = 0;
                            string strFirstAvlClientIdName = "";
                            // Searching first...
                            strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID,CS.Description as Status ";
                            strSQL += "from Contact Inner Join Name On Contact.NameID = Name.ID ";
                            strSQL += "left join Client C on Contact.RefID=C.ID ";
                            strSQL += "Left Join ClientStatus CS on CS.ID=C.StatusID ";
                            strSQL += "Where Type = 'Client' and (Contact.EMail1 = @EMail1 or Contact.EMail2 = @EMail2)";
                            objCommand = new SqlCommand(strSQL, objConnection);
                            AddCharParameter(objCommand, "@EMail1", strEmail);
                            AddCharParameter(objCommand, "@EMail2", strEmail);
                            objReader = objCommand.ExecuteReader();
                            intCID = 0;
                            while (objReader.Read())
                            {
                                // Any status other than exactly 'Active', including the empty
                                // string from a missing join, is only a fallback candidate. Trace:
                                // rows (REFID 3, 'Closed') then (REFID 8, 'Active') give fallback
                                // 3 and then set ClientID 8 and stop.
                                if (objReader["Status"].ToString() != "Active")
                                {
                                    if (intFirstAvlClientId == 0)
                                    {
                                        intFirstAvlClientId = Convert.ToInt32(objReader["REFID"].ToString());
                                        strFirstAvlClientIdName = objReader["Name"].ToString().Trim();
                                    }
                                }
                                else
                                {
                                    // The first Active match wins immediately: ClientID is set,
                                    // JobID is cleared because no job for this client is known
                                    // here, and the name fields take this contact's name.
                                    intCIDTemp = Convert.ToInt32(objReader["REFID"].ToString());
                                    contactName = objReader["Name"].ToString().Trim();
                                    objCommData.ClientID = intCIDTemp;
                                    objCommData.JobID = 0;
                                    objCommData.EmailContactName = contactName;
                                    objCommData.Contact = contactName;
                                    break;
                                }

                            }
                            objReader.Close();
                            objCommand.Dispose();

                            // Reached only when no Active client contact matched. The Client table
                            // itself is searched next, first for Active clients and then for any
                            // status.
                            if (objCommData.ClientID == 0)
                            {
                                bool clientIDFound = false;
                                // Failures in the Active-client query are swallowed by the empty
                                // catch. clientIDFound then stays false unless it was already set,
                                // so control falls through to the any-status query below.
                                try
                                {
                                    // [ 2.2.2 ] - Add filter to get Active clients first
                                    strSQL = "SELECT C.ID as ID,C.ClientType from Client C Left Join ClientStatus CS on CS.ID=C.StatusID Where (C.EMail1 = @EMail1 or C.EMail2 = @EMail2) and CS.Description='Active' Order By C.ClientType,C.ID desc ";
                                    objCommand = new SqlCommand(strSQL, objConnection);
                                    AddCharParameter(objCommand, "@EMail1", strEmail);
                                    AddCharParameter(objCommand, "@EMail2", strEmail);
                                    objReader = objCommand.ExecuteReader();
                                    intCID = 0;
                                    int intclient = 0;
                                    int intprospect = 0;
                                    int intcontact = 0;
                                    while (objReader.Read())
                                    {
                                        intCIDTemp = Convert.ToInt32(objReader["ID"].ToString());
                                        // The first 'Client' row is taken and the loop stops,
                                        // giving the highest-ID Active client. For the other types
                                        // the loop keeps overwriting, so with ID descending the
                                        // last one kept is the lowest ID of that type.
                                        if (objReader["ClientType"].ToString() == "Client")
                                        {
                                            intclient = intCIDTemp;
                                            break;
                                        }
                                        else if (objReader["ClientType"].ToString() == "Prospect")
                                        {
                                            intprospect = intCIDTemp;
                                        }
                                        else if (objReader["ClientType"].ToString() == "Contact")
                                        {
                                            intcontact = intCIDTemp;
                                        }
                                    }
                                    // Priority is Client, then Prospect, then Contact. Trace:
                                    // Active rows (Prospect 20), (Prospect 11), (Contact 30) give
                                    // intprospect 11 and intcontact 30, so 11 is chosen.
                                    if (intclient > 0) { intCIDTemp = intclient; }
                                    else if (intprospect > 0) { intCIDTemp = intprospect; }
                                    else if (intcontact > 0) { intCIDTemp = intcontact; }

                                    // A positive candidate becomes the client, clears JobID and
                                    // marks the search as successful, which skips the any-status
                                    // query.
                                    if (intCIDTemp > 0)
                                    {
                                        objCommData.ClientID = intCIDTemp;
                                        objCommData.JobID = 0;
                                        clientIDFound = true;
                                    }
                                    objReader.Close();
                                    objCommand.Dispose();
                                }
                                catch { }

                                if (!clientIDFound)
                                {
                                    // Fallback with no status filter: the first Client row on this
                                    // e-mail sets ClientID and clears JobID, whatever its status.
                                    strSQL = "SELECT ID from Client Where EMail1 = @EMail1 or EMail2 = @EMail2";
                                    objCommand = new SqlCommand(strSQL, objConnection);
                                    AddCharParameter(objCommand, "@EMail1", strEmail);
                                    AddCharParameter(objCommand, "@EMail2", strEmail);
                                    objReader = objCommand.ExecuteReader();
                                    intCID = 0;
                                    while (objReader.Read())
                                    {
                                        intCIDTemp = Convert.ToInt32(objReader["ID"].ToString());
                                        objCommData.ClientID = intCIDTemp;
                                        objCommData.JobID = 0;
                                        break;
                                    }
                                    objReader.Close();
                                    objCommand.Dispose();
                                }
                            }

                            // Whichever query produced the client, its display name comes from a
                            // client-type contact with this e-mail and a matching RefID. When no
                            // such contact exists, the name fields keep their earlier values.
                            if (objCommData.ClientID > 0)
                            {
                                // [ 1.3 ] - Client Name
                                strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@EMail1", strEmail);
                                AddCharParameter(objCommand, "@EMail2", strEmail);
                                AddIntParameter(objCommand, "@RefID", objCommData.ClientID);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    contactName = objReader["Name"].ToString().Trim();
                                    objCommData.EmailContactName = contactName;
                                    objCommData.Contact = contactName;
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }
                            // No client from any route: the first non-Active contact's client
                            // recorded earlier is used. If there was none, ClientID stays 0 and
                            // both name fields become empty strings, replacing any name set in
                            // step 1.
                            if (objCommData.ClientID == 0)
                            {
                                objCommData.ClientID = intFirstAvlClientId;
                                objCommData.JobID = 0;
                                objCommData.EmailContactName = strFirstAvlClientIdName;
                                objCommData.Contact = strFirstAvlClientIdName;
                            }
                        }
                        // 3. get Supplier. Also double check Contact done above in same catch section
                        // ------------------------ SUPPLIER SECTION BEGINS ------------------------------

                        if (objCommData.SupplierID == 0 && objCommData.ClientID == 0)
                        {
                            strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name,Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Supplier' and (EMail1 = @EMail1 or EMail2 = @EMail2)";
                            objCommand = new SqlCommand(strSQL, objConnection);
                            AddCharParameter(objCommand, "@EMail1", strEmail);
                            AddCharParameter(objCommand, "@EMail2", strEmail);
                            objReader = objCommand.ExecuteReader();
                            intCID = 0;
                            while (objReader.Read())
                            {
                                intSID = Convert.ToInt32(objReader["REFID"].ToString());
                                contactName = objReader["Name"].ToString().Trim();
                                objCommData.SupplierID = intSID;
                                objCommData.EmailContactName = contactName;
                                objCommData.Contact = contactName;
                                break;
                            }
                            objReader.Close();
                            objCommand.Dispose();

                            // Without a supplier contact, the Supplier table's own EMail1 and
                            // EMail2 columns are tried; this sets only SupplierID and leaves the
                            // name fields as they were.
                            if (objCommData.SupplierID == 0)
                            {
                                // 3.2 - use supplier Email Address
                                strSQL = "SELECT ID from Supplier Where EMail1 = @EMail1 or EMail2 = @EMail2";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@EMail1", strEmail);
                                AddCharParameter(objCommand, "@EMail2", strEmail);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    intSID = Convert.ToInt32(objReader["ID"].ToString());
                                    objCommData.SupplierID = intSID;
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }

                        }

                        /*-------------------------NEW ADVANCED SEARCH ON COLLECTED RECORD - ONLY IF NOT ALLOCATED YET -   08/10/2017-----------------------*/
                        if (objCommData.ClientID == 0 && objCommData.SupplierID == 0)
                        {
                            // Because the enclosing block requires ClientID 0, the client-match
                            // test inside only succeeds for a job whose ClientID is also 0, and
                            // otherwise the job's client and the job are both adopted.
                            if (objCommData.JobID == 0 && strDomain.Length > 0)
                            {// 1.2 - Try searching with website URL 
                                strSQL = "SELECT ID, ClientID FROM JOB WHERE WEB = @WEB";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@WEB", strDomain);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    intCIDTemp = Convert.ToInt32(objReader["ClientID"].ToString());
                                    intJID = Convert.ToInt32(objReader["ID"].ToString());
                                    if (objCommData.ClientID == intCIDTemp)
                                    {
                                        objCommData.JobID = intJID;
                                    }
                                    // 1.4. if no job ID exists in communication - then save client ID
                                    if (objCommData.ClientID == 0)
                                    {
                                        objCommData.ClientID = intCIDTemp;
                                        objCommData.JobID = intJID;
                                    }
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }
                            // Runs only if the Job WEB search found nothing. It takes the first
                            // Client row with this WEB value and clears JobID, and sets no name
                            // because no name lookup follows.
                            if (objCommData.ClientID == 0 && strDomain.Length > 0)
                            {// 1.2 - Try searching with website URL 
                                strSQL = "SELECT ID FROM CLIENT WHERE WEB = @WEB";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@WEB", strDomain);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    intCIDTemp = Convert.ToInt32(objReader["ID"].ToString());
                                    objCommData.ClientID = intCIDTemp;
                                    objCommData.JobID = 0;
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }
                            // Runs only while the client is still unknown, so a WEB match on Job
                            // or Client prevents a supplier being set from the same domain.
                            if (objCommData.SupplierID == 0 && strDomain.Length > 0 && objCommData.ClientID == 0)
                            {// 1.2 - Try searching with website URL 
                                strSQL = "SELECT ID FROM SUPPLIER WHERE WEB = @WEB";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@WEB", strDomain);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    intSID = Convert.ToInt32(objReader["ID"].ToString());
                                    objCommData.SupplierID = intSID;
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Keeps the full exception text and marks it as a system error. A later
                        // failing address overwrites both, so after the loop they describe the
                        // most recent failure.
                        strErrMsg = ex.ToString();
                        strErrType = "System";
                        objCommand.Dispose();

                    }
                }
            }
            // Returns the same instance that was passed in, now carrying whatever IDs and names
            // the lookups wrote.
            return objCommData;
        }


        //=========================OLD FUNCTION TO LOAD FROM EMAIL ADDRESSES - WIll CHANGE EMAIL ADDRESS IN CONTACT IF ADDED WITH SOMEONE ELSE BUT STILL A RELEVANT EMAIL

        public Communication OLDSetOtherIDs(string strEMailAddresses, Communication objCommData)
        {
            // Follows the same per-address cascade as SetOtherIDs, but the steps are guarded
            // differently. The Job WEB search sits inside the JobID-0 block, the Client WEB search
            // sits inside the ClientID-0 block before the client-name lookup, and the supplier
            // step runs whenever SupplierID is 0, so one address can set both a client and a
            // supplier.
            if (strEMailAddresses.Length == 0) return objCommData;
            string[] arrEmail = null;
            string strEmail, strErrMsgTemp;
            // Same comma split as SetOtherIDs, with blank entries skipped by the test below.
            arrEmail = strEMailAddresses.Split(',');
            int intPosition;
            string strDomain;
            int intCID = 0;
            int intJID = 0;
            int intSID = 0;
            int intCIDTemp = 0;
            string contactName = "";
            foreach (var item in arrEmail)
            {
                intPosition = 0;
                strDomain = "";
                // Unlike in SetOtherIDs, SupplierID can be filled here even after a client is
                // found. The loop therefore stops doing work once job, client and supplier are all
                // non-zero.
                if (item.ToString().Trim().Length > 0 && (!(objCommData.JobID != 0 && objCommData.ClientID != 0) || objCommData.SupplierID == 0))
                {
                    strEmail = RemoveBracket(item.ToString());
                    intPosition = strEmail.IndexOf("@");
                    if (intPosition > 0)
                    {
                        strDomain = strEmail.Substring(intPosition + 1);
                        strDomain = "www." + strDomain;
                    }
                    try
                    {
                        //------------------------Check for IDs from from EMail addresses
                        if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                        // The connection is closed when already open and then reopened for each
                        // address, as Open throws on an open SqlConnection.
                        objConnection.Open();
                        strEmail = GetEmailAddressOnly(strEmail.Trim());
                        // An empty cleaned address skips only this address.
                        if (strEmail.Length == 0) continue;
                        // 1. Check Existing Job IDs from EMail Address in Communication record
                        if (objCommData.JobID == 0)
                        {
                            // 1.1. Get JobID from JobBase
                            strSQL = @"SELECT ID, ClientID from Job Where EMail1 = @EMail1 or EMail2 = @EMail2";
                            // Step 1.1 is identical to SetOtherIDs: only the first Job row on this
                            // e-mail counts, and a job of a different client is ignored.
                            objCommand = new SqlCommand(strSQL, objConnection);
                            AddCharParameter(objCommand, "@EMail1", strEmail);
                            AddCharParameter(objCommand, "@EMail2", strEmail);
                            objReader = objCommand.ExecuteReader();
                            intCID = 0;
                            while (objReader.Read())
                            {
                                intJID = Convert.ToInt32(objReader["ID"].ToString());
                                intCIDTemp = Convert.ToInt32(objReader["ClientID"].ToString());
                                if (objCommData.ClientID == intCIDTemp)
                                {
                                    objCommData.JobID = intJID;
                                }
                                // 1.2. if no job ID exists in communication - then save client ID
                                if (objCommData.ClientID == 0)
                                {
                                    objCommData.ClientID = intCIDTemp;
                                    objCommData.JobID = intJID;
                                }
                                break;
                            }
                            objReader.Close();
                            objCommand.Dispose();

                            if (objCommData.JobID > 0)
                            {
                                // [ 1.3 ] - Client Name
                                strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@EMail1", strEmail);
                                AddCharParameter(objCommand, "@EMail2", strEmail);
                                AddIntParameter(objCommand, "@RefID", objCommData.ClientID);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    contactName = objReader["Name"].ToString().Trim();
                                    objCommData.EmailContactName = contactName;
                                    objCommData.Contact = contactName;
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }
                            // 1.3. Get JobID from Contact

                            if (objCommData.JobID == 0)
                            {
                                // Job-type contact search as in SetOtherIDs. A NULL ClientID from
                                // the left join throws on conversion and ends this address in the
                                // outer catch.
                                strSQL = "SELECT J.ClientID, C.REFID,Name.Name as Name,C.CPosition as Position,DisplayText=Name.Name from Contact C Inner Join Name on Name.ID=C.NameID Left Join Job J on C.REFID = J.ID Where C.Type = 'Job' and (C.EMail1 = @EMail1 or C.EMail2 = @EMail2)";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@EMail1", strEmail);
                                AddCharParameter(objCommand, "@EMail2", strEmail);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    intCIDTemp = Convert.ToInt32(objReader["ClientID"].ToString());
                                    intJID = Convert.ToInt32(objReader["REFID"].ToString());
                                    contactName = objReader["Name"].ToString().Trim();
                                    if (objCommData.ClientID == intCIDTemp)
                                    {
                                        objCommData.JobID = intJID;
                                    }
                                    // 1.4. if no job ID exists in communication - then save client ID
                                    if (objCommData.ClientID == 0)
                                    {
                                        objCommData.ClientID = intCIDTemp;
                                        objCommData.JobID = intJID;
                                    }
                                    // Name fields are set from this job contact even when its job
                                    // belongs to a different client and was not linked.
                                    objCommData.EmailContactName = contactName;
                                    objCommData.Contact = contactName;
                                    break;

                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }
                            /*-------------------------NEW ADVANCED SEARCH ON COLLECTED RECORD - ONLY IF NOT ALLOCATED YET -   08/10/2017-----------------------*/
                            if (objCommData.JobID == 0 && strDomain.Length > 0 )
                            {// 1.2 - Try searching with website URL 
                                strSQL = "SELECT ID, ClientID FROM JOB WHERE WEB = @WEB";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@WEB", strDomain);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    intCIDTemp = Convert.ToInt32(objReader["ClientID"].ToString());
                                    intJID = Convert.ToInt32(objReader["ID"].ToString());
                                    if (objCommData.ClientID == intCIDTemp)
                                    {
                                        objCommData.JobID = intJID;
                                    }
                                    // 1.4. if no job ID exists in communication - then save client ID
                                    if (objCommData.ClientID == 0)
                                    {
                                        objCommData.ClientID = intCIDTemp;
                                        objCommData.JobID = intJID;
                                    }
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                                // A job found through the website gets its client's contact name
                                // only when a client-type contact also has this exact e-mail.
                                if (objCommData.JobID > 0)
                                {
                                    // [ 1.3 ] - Client Name
                                    strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
                                    objCommand = new SqlCommand(strSQL, objConnection);
                                    AddCharParameter(objCommand, "@EMail1", strEmail);
                                    AddCharParameter(objCommand, "@EMail2", strEmail);
                                    AddIntParameter(objCommand, "@RefID", objCommData.ClientID);
                                    objReader = objCommand.ExecuteReader();
                                    intCID = 0;
                                    while (objReader.Read())
                                    {
                                        contactName = objReader["Name"].ToString().Trim();
                                        objCommData.EmailContactName = contactName;
                                        objCommData.Contact = contactName;
                                        break;
                                    }
                                    objReader.Close();
                                    objCommand.Dispose();
                                }
                            }
                            /*-------------------------END OF NEW ADVANCED SEARCH ON COLLECTED RECORD - ONLY IF NOT ALLOCATED YET -   08/10/2017-----------------------*/
                        }

                        // 2. If Job Not yet found in Communication table - but client has. Find job alloc and also overwrite client allocation to correct ClientID o JobBase
                        // 2.1 Check from Client Table
                        if (objCommData.ClientID == 0)
                        {
                            // Same fallback holder as in SetOtherIDs: the first non-Active client
                            // contact, applied only if every other client route fails.
                            int intFirstAvlClientId = 0;
                            string strFirstAvlClientIdName = "";
                            // Searching first...
                            strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID,CS.Description as Status ";
                            strSQL += "from Contact Inner Join Name On Contact.NameID = Name.ID ";
                            strSQL += "left join Client C on Contact.RefID=C.ID ";
                            strSQL += "Left Join ClientStatus CS on CS.ID=C.StatusID ";
                            strSQL += "Where Type = 'Client' and (Contact.EMail1 = @EMail1 or Contact.EMail2 = @EMail2)";
                            objCommand = new SqlCommand(strSQL, objConnection);
                            AddCharParameter(objCommand, "@EMail1", strEmail);
                            AddCharParameter(objCommand, "@EMail2", strEmail);
                            objReader = objCommand.ExecuteReader();
                            intCID = 0;
                            while (objReader.Read())
                            {
                                if (objReader["Status"].ToString() != "Active")
                                {
                                    if (intFirstAvlClientId == 0)
                                    {
                                        intFirstAvlClientId = Convert.ToInt32(objReader["REFID"].ToString());
                                        strFirstAvlClientIdName = objReader["Name"].ToString().Trim();
                                    }
                                }
                                else
                                {
                                    intCIDTemp = Convert.ToInt32(objReader["REFID"].ToString());
                                    contactName = objReader["Name"].ToString().Trim();
                                    objCommData.ClientID = intCIDTemp;
                                    objCommData.JobID = 0;
                                    objCommData.EmailContactName = contactName;
                                    objCommData.Contact = contactName;
                                    break;
                                }

                            }
                            objReader.Close();
                            objCommand.Dispose();

                            if (objCommData.ClientID == 0)
                            {
                                bool clientIDFound = false;
                                try
                                {
                                    // [ 2.2.2 ] - Add filter to get Active clients first
                                    strSQL = "SELECT C.ID as ID,C.ClientType from Client C Left Join ClientStatus CS on CS.ID=C.StatusID Where (C.EMail1 = @EMail1 or C.EMail2 = @EMail2) and CS.Description='Active' Order By C.ClientType,C.ID desc ";
                                    objCommand = new SqlCommand(strSQL, objConnection);
                                    AddCharParameter(objCommand, "@EMail1", strEmail);
                                    AddCharParameter(objCommand, "@EMail2", strEmail);
                                    objReader = objCommand.ExecuteReader();
                                    intCID = 0;
                                    int intclient = 0;
                                    int intprospect = 0;
                                    int intcontact = 0;
                                    while (objReader.Read())
                                    {
                                        intCIDTemp = Convert.ToInt32(objReader["ID"].ToString());
                                        // The first 'Client' row stops the loop. Prospect and
                                        // Contact keep the last row seen, which is the lowest ID
                                        // under the descending sort.
                                        if (objReader["ClientType"].ToString() == "Client")
                                        {
                                            intclient = intCIDTemp;
                                            break;
                                        }
                                        else if (objReader["ClientType"].ToString() == "Prospect")
                                        {
                                            intprospect = intCIDTemp;
                                        }
                                        else if (objReader["ClientType"].ToString() == "Contact")
                                        {
                                            intcontact = intCIDTemp;
                                        }
                                    }
                                    // Trace: Active rows (Client 40), (Client 35) stop at 40, so
                                    // intclient 40 becomes the client and JobID is cleared.
                                    if (intclient > 0) { intCIDTemp = intclient; }
                                    else if (intprospect > 0) { intCIDTemp = intprospect; }
                                    else if (intcontact > 0) { intCIDTemp = intcontact; }

                                    if (intCIDTemp > 0)
                                    {
                                        objCommData.ClientID = intCIDTemp;
                                        objCommData.JobID = 0;
                                        clientIDFound = true;
                                    }
                                    objReader.Close();
                                    objCommand.Dispose();
                                }
                                catch { }

                                if (!clientIDFound)
                                {
                                    // Any-status fallback on the Client table's own e-mail
                                    // columns. The first row wins and clears JobID.
                                    strSQL = "SELECT ID from Client Where EMail1 = @EMail1 or EMail2 = @EMail2";
                                    objCommand = new SqlCommand(strSQL, objConnection);
                                    AddCharParameter(objCommand, "@EMail1", strEmail);
                                    AddCharParameter(objCommand, "@EMail2", strEmail);
                                    objReader = objCommand.ExecuteReader();
                                    intCID = 0;
                                    while (objReader.Read())
                                    {
                                        intCIDTemp = Convert.ToInt32(objReader["ID"].ToString());
                                        objCommData.ClientID = intCIDTemp;
                                        objCommData.JobID = 0;
                                        break;
                                    }
                                    objReader.Close();
                                    objCommand.Dispose();
                                }
                            }
                            /*-------------------------NEW ADVANCED SEARCH ON COLLECTED RECORD - ONLY IF NOT ALLOCATED YET -   08/10/2017-----------------------*/

                            if (objCommData.ClientID == 0 && strDomain.Length > 0 )
                            {// 1.2 - Try searching with website URL 
                                strSQL = "SELECT ID FROM CLIENT WHERE WEB = @WEB";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@WEB", strDomain);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    intCIDTemp = Convert.ToInt32(objReader["ID"].ToString());
                                    objCommData.ClientID = intCIDTemp;
                                    objCommData.JobID = 0;
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }

                            /*-------------------------END OF NEW ADVANCED SEARCH ON COLLECTED RECORD - ONLY IF NOT ALLOCATED YET -   08/10/2017-----------------------*/

                            if (objCommData.ClientID > 0)
                            {
                                // [ 1.3 ] - Client Name
                                strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@EMail1", strEmail);
                                AddCharParameter(objCommand, "@EMail2", strEmail);
                                AddIntParameter(objCommand, "@RefID", objCommData.ClientID);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    contactName = objReader["Name"].ToString().Trim();
                                    objCommData.EmailContactName = contactName;
                                    objCommData.Contact = contactName;
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }
                            // With ClientID still 0, the first non-Active contact's client is
                            // used. If none was recorded, ClientID stays 0 and both name fields
                            // become empty strings.
                            if (objCommData.ClientID == 0)
                            {
                                objCommData.ClientID = intFirstAvlClientId;
                                objCommData.JobID = 0;
                                objCommData.EmailContactName = strFirstAvlClientIdName;
                                objCommData.Contact = strFirstAvlClientIdName;
                            }

                        }
                        // 3. get Supplier. Also double check Contact done above in same catch section
                        // ------------------------ SUPPLIER SECTION BEGINS ------------------------------

                        if (objCommData.SupplierID == 0 )
                        {
                            strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name,Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Supplier' and (EMail1 = @EMail1 or EMail2 = @EMail2)";
                            objCommand = new SqlCommand(strSQL, objConnection);
                            AddCharParameter(objCommand, "@EMail1", strEmail);
                            AddCharParameter(objCommand, "@EMail2", strEmail);
                            objReader = objCommand.ExecuteReader();
                            intCID = 0;
                            while (objReader.Read())
                            {
                                intSID = Convert.ToInt32(objReader["REFID"].ToString());
                                contactName = objReader["Name"].ToString().Trim();
                                objCommData.SupplierID = intSID;
                                objCommData.EmailContactName = contactName;
                                objCommData.Contact = contactName;
                                break;
                            }
                            objReader.Close();
                            objCommand.Dispose();

                            // The Supplier table's own e-mail columns are the fallback. A match
                            // here sets only SupplierID and leaves the names unchanged.
                            if (objCommData.SupplierID == 0)
                            {
                                // 3.2 - use supplier Email Address
                                strSQL = "SELECT ID from Supplier Where EMail1 = @EMail1 or EMail2 = @EMail2";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@EMail1", strEmail);
                                AddCharParameter(objCommand, "@EMail2", strEmail);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    intSID = Convert.ToInt32(objReader["ID"].ToString());
                                    objCommData.SupplierID = intSID;
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                            }
                            /*-------------------------NEW ADVANCED SEARCH ON COLLECTED RECORD - ONLY IF NOT ALLOCATED YET -   08/10/2017-----------------------*/
                            if (objCommData.SupplierID == 0 && strDomain.Length > 0)
                            {// 1.2 - Try searching with website URL 
                                strSQL = "SELECT ID FROM SUPPLIER WHERE WEB = @WEB";
                                objCommand = new SqlCommand(strSQL, objConnection);
                                AddCharParameter(objCommand, "@WEB", strDomain);
                                objReader = objCommand.ExecuteReader();
                                intCID = 0;
                                while (objReader.Read())
                                {
                                    intSID = Convert.ToInt32(objReader["ID"].ToString());
                                    objCommData.SupplierID = intSID;
                                    break;
                                }
                                objReader.Close();
                                objCommand.Dispose();
                                // For a supplier found by website, the name comes from a
                                // supplier-type contact with this e-mail and RefID equal to the
                                // new SupplierID. Without one, the names stay as they were.
                                if (objCommData.SupplierID > 0)
                                {
                                    // [ 1.3 ] - Supplier Name
                                    strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Supplier' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
                                    objCommand = new SqlCommand(strSQL, objConnection);
                                    AddCharParameter(objCommand, "@EMail1", strEmail);
                                    AddCharParameter(objCommand, "@EMail2", strEmail);
                                    AddIntParameter(objCommand, "@RefID", objCommData.SupplierID);
                                    objReader = objCommand.ExecuteReader();
                                    intCID = 0;
                                    while (objReader.Read())
                                    {
                                        contactName = objReader["Name"].ToString().Trim();
                                        objCommData.EmailContactName = contactName;
                                        objCommData.Contact = contactName;
                                        break;
                                    }
                                    objReader.Close();
                                    objCommand.Dispose();
                                }
                            }
                            /*-------------------------END OF NEW ADVANCED SEARCH ON COLLECTED RECORD - ONLY IF NOT ALLOCATED YET -   08/10/2017-----------------------*/
                        }

                    }
                    catch (Exception ex)
                    {
                        // Stores the exception text and the 'System' error type for the caller.
                        // Later failures overwrite them, and the IDs set before the failure remain
                        // on the object.
                        strErrMsg = ex.ToString();
                        strErrType = "System";
                        objCommand.Dispose();

                    }
                }
            }
            // The passed instance is returned with its fields updated in place by the steps above.
            return objCommData;
        }

    }
}
