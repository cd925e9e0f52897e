/*
 * Creates, links and updates contact records for clients, suppliers and jobs during the Excel
 * import. InsertContact and InsertContactSuppliers split a contact name into title, first, middle
 * and last name and rebuild it in a fixed form. They then find or create the matching Name row and
 * either reuse the owner's existing contact for that Name or insert a new one that copies the
 * owner's address and phone fields. Finally the contact goes into the owner's first or second
 * contact slot. The Update methods find an existing Contact row by owner ID and Name ID, overwrite
 * it, and refresh the owner's slot text through direct SQL updates. Each SQL helper opens its own
 * connection from RelateVariables.ConnectionString, while the record objects share
 * RelateVariables.Conn.
 */
using System;
using System.Windows.Forms;
using VelroZo;
using NorbeLor;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;

namespace WelreTor
{
    public partial class frmExcelImport : Form  
    {
        /// <summary>
        /// Adds or links one contact for a client. The name parts come from the split name fields,
        /// or from the free text strContact when all three split fields are empty. If the rebuilt
        /// full name equals strContactMatch, the call ends with no change. strContactPosition must
        /// be "Contact1" or "Contact2" to fill a client slot; any other value still saves a new
        /// contact but leaves both slots alone.
        /// </summary>
        private void InsertContact(int intClientID, string strContactMatch, string strContact, string strContactEmail, string strContact_Forename, string strContact_Middlename, string strContact_Surname, string strContact_Title, string strContactPosition)
        {
            int result = 0;
            // strSalutation holds the normalised title, or is empty when NameTitle does not know
            // the title; strInformalSalutation holds the first name, which also serves as the
            // informal salutation.
            string strSalutation = "";
            string strInformalSalutation = "";
            string strMiddlename = "";
            string strSurname = "";
            
            // search first holds the text still left to split, and is later reused for the rebuilt
            // full name.
            string search = "";
            int intTitleIDValue = 0;
            int intPosValue = 0;
            int intIndex = 0;
            int intMiddleNamePos = 0;
            int intLastNamePos = 0;

            // Blank or whitespace-only contact text skips the whole method, even when the separate
            // forename and surname fields hold values.
            if (strContact.Trim() != "")
            {
                // The client is loaded first because a new contact copies its address, phone, fax
                // and web fields, and because its slot fields are changed and saved later.
                Client objClient = new Client();
                objClient.Connection = RelateVariables.Conn;
                objClient.InitDatabaseFields();
                objClient.ID = intClientID;
                objClient.FetchData();
                strContact = strContact.Trim();
                Contacts objContact = new Contacts();
                objContact.Connection = RelateVariables.Conn;
                NameMaster objName = new NameMaster();
                objName.Connection = RelateVariables.Conn;
                objName.Name = strContact.Trim();
                search = strContact.Trim();
                // Any non-empty split field selects the structured path; the free-text splitting
                // below runs only when all three are empty.
                if (strContact_Forename != "" || strContact_Middlename != "" || strContact_Surname != "")
                {
                    strSalutation = strContact_Title.Trim();
                    if (strSalutation.Length > 0)
                    {
                        // Common titles without a trailing dot are normalised so they can match
                        // NameTitle descriptions, for example "Mr" becomes "Mr."; any other text
                        // is looked up unchanged.
                        switch (strSalutation)
                        {
                            case "Dr":
                                strSalutation = "Dr.";
                                break;
                            case "Dr.":
                                strSalutation = "Dr.";
                                break;
                            case "Mr":
                                strSalutation = "Mr.";
                                break;

                            case "Mrs":
                                strSalutation = "Mrs.";
                                break;

                            case "Ms":
                                strSalutation = "Ms.";
                                break;

                            case "Miss":
                                strSalutation = "Miss";
                                break;

                            case "Prof":
                                strSalutation = "Prof.";
                                break;
                        }
                        // A positive ID means the title exists in NameTitle; otherwise the title
                        // is dropped, so it appears neither in the rebuilt name nor in the formal
                        // salutation.
                        intTitleIDValue = RelateFunctions.GetID("NameTitle", "Description", strSalutation);
                        if (intTitleIDValue > 0)
                        {
                            search = search.Substring(intIndex).Trim();
                            objName.TitleID = intTitleIDValue;
                        }
                        else
                        {
                            strSalutation = "";
                        }
                    }
                    // On this path the parts are taken as given and strContact is not split; it
                    // only serves for the empty check and for FileAs.
                    strInformalSalutation = strContact_Forename;
                    strMiddlename = strContact_Middlename;
                    strSurname = strContact_Surname;
                    objName.FirstName = strContact_Forename;
                    objName.MiddleName = strContact_Middlename;
                    objName.LastName = strContact_Surname;
                }
                else
                {
                    // Until a space is found, the whole text counts as the first name, so a
                    // one-word entry such as "Smith" becomes a name with only a first name.
                    strInformalSalutation = search.Trim();
                    objName.FirstName = strInformalSalutation.Trim();
                    // The first word is tried as a title and is removed from search only when
                    // NameTitle knows it. For "Dr John Paul Smith" this gives "Dr.", and search
                    // becomes "John Paul Smith".
                    intIndex = search.IndexOf(" ");
                    if (intIndex > 0)
                    {
                        strSalutation = search.Substring(0, intIndex).Trim();
                        switch (strSalutation)
                        {
                            case "Dr":
                                strSalutation = "Dr.";
                                break;
                            case "Dr.":
                                strSalutation = "Dr.";
                                break;
                            case "Mr":
                                strSalutation = "Mr.";
                                break;

                            case "Mrs":
                                strSalutation = "Mrs.";
                                break;

                            case "Ms":
                                strSalutation = "Ms.";
                                break;

                            case "Miss":
                                strSalutation = "Miss";
                                break;

                            case "Prof":
                                strSalutation = "Prof.";
                                break;
                        }
                        intTitleIDValue = RelateFunctions.GetID("NameTitle", "Description", strSalutation);
                        if (intTitleIDValue > 0)
                        {
                            search = search.Substring(intIndex).Trim();
                            objName.TitleID = intTitleIDValue;
                        }
                        else
                        {
                            strSalutation = "";
                        }
                    }
                    // The next word becomes the first name and the rest, for now, the last name:
                    // "John Paul Smith" gives FirstName "John" and search "Paul Smith".
                    intPosValue = search.IndexOf(" ");
                    if (intPosValue > 0)
                    {
                        search = search.Trim();
                        strInformalSalutation = search.Substring(0, intPosValue).Trim();
                        search = search.Substring(intPosValue).Trim();
                        objName.FirstName = strInformalSalutation;
                        objName.LastName = search;
                    }
                    // If the rest still contains a space, everything before its last space becomes
                    // the middle name and the final word the surname. "Paul Smith" gives "Paul"
                    // and "Smith", and "Paul Mary Smith" gives the middle name "Paul Mary".
                    intLastNamePos = search.IndexOf(" ");
                    if (intLastNamePos > 0)
                    {
                        search = search.Trim();
                        strMiddlename = search.Substring(0, intLastNamePos).Trim();
                        intIndex = search.LastIndexOf(" ");
                        if (intIndex > 0)
                        {
                            search = search.Trim();
                            strMiddlename = search.Substring(0, intIndex).Trim();
                            objName.MiddleName = strMiddlename;
                            search = search.Trim();
                            strSurname = search.Substring(intIndex).Trim();
                            objName.LastName = strSurname;
                        }
                        else
                        {
                            objName.LastName = strMiddlename;
                        }
                    }
                }
                // The parts are read back from objName so both paths share the rebuild below; the
                // null checks that follow leave out any part that comes back as null.
                strInformalSalutation = objName.FirstName;
                strMiddlename = objName.MiddleName;
                strSurname = objName.LastName;
                if (intTitleIDValue > 0)
                {
                    // The formal salutation is the title plus the surname, such as "Dr. Smith"; it
                    // and Title are set only when NameTitle knew the title.
                    objName.FormalSalutation = (strSalutation + (" " + strSurname));
                    objName.Title = strSalutation.Trim();
                }
                if (strInformalSalutation != null)
                    objName.InformalSalutation = strInformalSalutation.Trim();
                objName.FirstName = strInformalSalutation;
                objName.MiddleName = strMiddlename;
                objName.LastName = strSurname;
                // The full name is rebuilt as title, first, middle and surname joined by spaces,
                // with a trim after each step so empty parts add no extra spaces. For example, "",
                // "John", "", "Smith" gives "John", then "John", then "John Smith".
                search = "";
                if (strSalutation != null)
                {
                    search = strSalutation;
                    search = search.Trim();
                }
                if (strInformalSalutation != null)
                {
                    search = (search + (" " + strInformalSalutation.Trim()));
                    search = search.Trim();
                }
                if (strMiddlename != null)
                {
                    search = (search + (" " + strMiddlename.Trim()));
                    search = search.Trim();
                }
                if (strSurname != null)
                {
                    search = (search + (" " + strSurname.Trim()));
                    search = search.Trim();
                }
                objName.Name = search.Trim();
                // A rebuilt name equal to the one the caller passed for comparison means nothing
                // is written; the comparison is exact and case-sensitive.
                if (strContactMatch.Trim() == search.Trim())
                {
                    return;
                }
                // Audit fields for a Name that may be inserted below; the user is the Staff row
                // whose Code is SYSADM.
                objName.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                objName.CreatedOn = DateTime.Now;
                objName.LastChangedOn = DateTime.Now;
                objContact.Name = search.Trim();
                // The Name is looked up first through GetNameID for this client, then by exact
                // name in the Name table; only a positive value counts as a match.
                objContact.NameID = GetNameID(intClientID, search);
                if (objContact.NameID <= 0)
                {
                    objContact.NameID = RelateFunctions.GetID("Name", "Name", search.Trim());
                }
                // A new Name is inserted only when neither lookup matched. Its ID is kept in
                // result and assigned to the contact further down, so objContact.NameID keeps the
                // lookup value until then.
                if (objContact.NameID <= 0)
                {
                    if (objName.InsertData())
                    {
                        result = objName.ID;
                    }
                }
                // For a known Name, the code looks for this client's contact of type Client and
                // ContactType Other. That contact is reused only when the record fetched by the
                // returned ID carries this same NameID; otherwise a new contact is inserted below.
                if (objContact.NameID > 0)
                {
                    int result1 = IsContactExists(intClientID, objContact.NameID, "Client");
                    // A second Contacts object holds the stored record, so the object prepared for
                    // a possible insert stays untouched if the code falls through.
                    Contacts objContact1 = new Contacts();
                    objContact1.Connection = RelateVariables.Conn;
                    objContact1.ID = result1;
                    objContact1.FetchData();
                    if (objContact1.NameID == objContact.NameID)
                    {
                        if (strContactPosition == "Contact1")
                        {
                            objClient.Contact1ID = objContact1.ID;
                            objClient.Contact1 = objContact1.Name;
                        }
                        else if (strContactPosition == "Contact2")
                        {
                            // The second slot is not given a contact that already fills the first
                            // slot, so this path never puts one contact in both slots.
                            if (objClient.Contact1ID != objContact1.ID)
                            {
                                objClient.Contact2ID = objContact1.ID;
                                objClient.Contact2 = objContact1.Name;
                            }
                        }
                        // The client is saved even when neither slot changed; a failed save shows
                        // a message and ends the call, just as success does.
                        if (objClient.UpdateData() == false)
                        {
                            MessageBox.Show("Error");
                            return;
                        }
                        return;
                    }
                }
                // Reached when the Name is new or no matching contact exists; a newly inserted
                // Name's ID replaces the unmatched lookup value.
                if (result > 0)
                    objContact.NameID = result;
                // The new contact copies the client's addresses, phones, fax and web, takes its
                // email from the import row, and is tied to the client through RefID and Type
                // "Client". FileAs keeps the text as imported, while Name holds the rebuilt form.
                objContact.ContactType = "Other";
                objContact.DisplayContactType = objContact.ContactType;
                objContact.FileAs = strContact.Trim();
                objContact.ContactTypeID = RelateFunctions.GetID("ContactType", "Description", objContact.ContactType);
                objContact.AddrID1 = objClient.AddrID1;
                objContact.AddrID2 = objClient.AddrID2;
                objContact.AddrID3 = objClient.AddrID3;
                objContact.RefID = intClientID;
                objContact.Type = "Client";
                objContact.Phone1 = objClient.Phone1;
                objContact.Phone2 = objClient.Phone2;
                objContact.Mobile1 = objClient.Mobile1;
                objContact.Mobile2 = objClient.Mobile2;
                objContact.Fax = objClient.Fax;
                objContact.Email1 = strContactEmail;
                objContact.Web = objClient.Web;
                objContact.Other1 = "";
                objContact.Other2 = "";
                // After a successful insert, the new contact's ID and name fill the chosen slot.
                // Unlike the reuse path, Contact2 is set here without comparing it to Contact1.
                if (objContact.InsertData())
                {
                    if (strContactPosition == "Contact1")
                    {
                        objClient.Contact1ID = objContact.ID;
                        objClient.Contact1 = objContact.Name;
                    }
                    else if (strContactPosition == "Contact2")
                    {
                        objClient.Contact2ID = objContact.ID;
                        objClient.Contact2 = objContact.Name;
                    }
                    if (objClient.UpdateData() == false)
                    {
                        MessageBox.Show("Error");
                    }
                }
                else
                {
                    // An insert failure is appended to the strLogData text rather than shown, so
                    // the import can continue with the next row.
                    strLogData += "Error While Insert Contact Record, Error Message : " + objContact.ErrorMsg + "\n";
                }
            }
        }

        /// <summary>
        /// Returns the ID of a Contact of type strtype with ContactType Other that belongs to the
        /// given owner and Name, or 0 when none is found. When several rows match, the loop leaves
        /// the ID of the last one read. On any error a message is shown and the value found so far
        /// is returned.
        /// </summary>
        private int IsContactExists(int ClientID,int NameID,string strtype)
        {
            // Uses its own connection from the connection string rather than the shared
            // RelateVariables.Conn, and closes and disposes it after reading.
            SqlConnection connection = new SqlConnection(RelateVariables.ConnectionString);
                        connection.Close();
                        connection.Open();
            int result = 0;
            // The join with Name limits results to contacts whose NameID points at an existing
            // Name row; all values are passed as parameters.
            string strSQLCommand = "Select C.ID from Contact C,Name N where C.NameID=N.ID and C.RefID=@RefID and C.NameID=@NameID "
                                 + " and C.Type=@Type and C.ContactType='Other' ";
            SqlCommand cmdSelect = new SqlCommand(strSQLCommand, connection);
            SqlDataReader drow;
            try
            {
                drow = null;
                cmdSelect.Parameters.AddWithValue("@RefID", ClientID);
                cmdSelect.Parameters.AddWithValue("@NameID", NameID);
                cmdSelect.Parameters.AddWithValue("@Type", strtype);
                drow = cmdSelect.ExecuteReader();
                // Each row read overwrites result, and a null ID gives 0.
                while (drow.Read())
                {
                    if (drow["ID"] == System.DBNull.Value)
                        result = 0;
                    else 
                        result = Convert.ToInt32(drow["ID"].ToString());
                }
                drow.Close();
                cmdSelect.Dispose();
                connection.Close();
                connection.Dispose();
                return result;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Contact information error " + ex.Message.ToString());
                return result;
            }

        }

        /// <summary>
        /// Performs the same lookup as IsContactExists, but for suppliers: the ClientID argument
        /// holds the supplier ID, Type is fixed to Supplier, and ContactType is not filtered, so a
        /// contact of any ContactType matches.
        /// </summary>
        private int IsSupContactExists(int ClientID, int NameID)
        {
            SqlConnection connection = new SqlConnection(RelateVariables.ConnectionString);
            connection.Close();
            connection.Open();
            int result = 0;
            string strSQLCommand = "Select C.ID from Contact C,Name N where C.NameID=N.ID and C.RefID=@RefID and C.NameID=@NameID "
                                 + " and C.Type='Supplier' ";
            SqlCommand cmdSelect = new SqlCommand(strSQLCommand, connection);
            SqlDataReader drow;
            try
            {
                drow = null;
                cmdSelect.Parameters.AddWithValue("@RefID", ClientID);
                cmdSelect.Parameters.AddWithValue("@NameID", NameID);
                drow = cmdSelect.ExecuteReader();
                while (drow.Read())
                {
                    if (drow["ID"] == System.DBNull.Value)
                        result = 0;
                    else
                        result = Convert.ToInt32(drow["ID"].ToString());
                }
                drow.Close();
                cmdSelect.Dispose();
                connection.Close();
                connection.Dispose();
                return result;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Contact information error " + ex.Message.ToString());
                return result;
            }
        }

        /// <summary>
        /// Adds or links one supplier contact. Unlike InsertContact, it always splits the name from
        /// free text, has no skip-on-match check, and finds the Name only by exact name.
        /// intContactIndex, 1 or 2, chooses the slot, which also receives strContactPosition as its
        /// position text; any other index changes no slot.
        /// </summary>
        private void InsertContactSuppliers(int intsupplierID, string strContact, string strContactEmail, string strContactPosition,int intContactIndex,string strtype)
        {
            int result = 0;
            string strSalutation = "";
            string strInformalSalutation = "";
            string strMiddlename = "";
            string strSurname = "";
            
            string search = "";
            int intTitleIDValue = 0;
            int intPosValue = 0;
            int intIndex = 0;
            int intMiddleNamePos = 0;
            int intLastNamePos = 0;

            if (strContact.Trim() != "")
            {
                Supplier objsup = new Supplier();
                objsup.Connection = RelateVariables.Conn;
                objsup.InitDatabaseFields();
                objsup.ID = intsupplierID;
                objsup.FetchData();
                strContact = strContact.Trim();
                Contacts objContact = new Contacts();
                objContact.Connection = RelateVariables.Conn;
                NameMaster objName = new NameMaster();
                objName.Connection = RelateVariables.Conn;
                objName.Name = strContact.Trim();
                search = strContact.Trim();
                // The splitting below follows the free-text path of InsertContact: an optional
                // known title, the first word as first name, the last word as surname, and
                // anything between as middle name.
                strInformalSalutation = search.Trim();
                objName.FirstName = strInformalSalutation.Trim();
                intIndex = search.IndexOf(" ");
                if (intIndex > 0)
                {
                    strSalutation = search.Substring(0, intIndex).Trim();
                    switch (strSalutation)
                    {
                        case "Dr":
                            strSalutation = "Dr.";
                            break;
                        case "Dr.":
                            strSalutation = "Dr.";
                            break;
                        case "Mr":
                            strSalutation = "Mr.";
                            break;

                        case "Mrs":
                            strSalutation = "Mrs.";
                            break;

                        case "Ms":
                            strSalutation = "Ms.";
                            break;

                        case "Miss":
                            strSalutation = "Miss";
                            break;

                        case "Prof":
                            strSalutation = "Prof.";
                            break;
                    }
                    intTitleIDValue = RelateFunctions.GetID("NameTitle", "Description", strSalutation);
                    if (intTitleIDValue > 0)
                    {
                        search = search.Substring(intIndex).Trim();
                        objName.TitleID = intTitleIDValue;
                    }
                    else
                    {
                        strSalutation = "";
                    }
                }
                intPosValue = search.IndexOf(" ");
                if (intPosValue > 0)
                {
                    search = search.Trim();
                    strInformalSalutation = search.Substring(0, intPosValue).Trim();
                    search = search.Substring(intPosValue).Trim();
                    objName.FirstName = strInformalSalutation;
                    objName.LastName = search;
                }
                intLastNamePos = search.IndexOf(" ");
                if (intLastNamePos > 0)
                {
                    search = search.Trim();
                    strMiddlename = search.Substring(0, intLastNamePos).Trim();
                    intIndex = search.LastIndexOf(" ");
                    if (intIndex > 0)
                    {
                        search = search.Trim();
                        strMiddlename = search.Substring(0, intIndex).Trim();
                        objName.MiddleName = strMiddlename;
                        search = search.Trim();
                        strSurname = search.Substring(intIndex).Trim();
                        objName.LastName = strSurname;
                    }
                    else
                    {
                        objName.LastName = strMiddlename;
                    }
                }
                strInformalSalutation = objName.FirstName;
                strMiddlename = objName.MiddleName;
                strSurname = objName.LastName;
                if (intTitleIDValue > 0)
                {
                    objName.FormalSalutation = (strSalutation + (" " + strSurname));
                    objName.Title = strSalutation.Trim();
                }
                if (strInformalSalutation != null)
                    objName.InformalSalutation = strInformalSalutation.Trim();
                objName.FirstName = strInformalSalutation;
                objName.MiddleName = strMiddlename;
                objName.LastName = strSurname;
                search = "";
                if (strSalutation != null)
                {
                    search = strSalutation;
                    search = search.Trim();
                }
                if (strInformalSalutation != null)
                {
                    search = (search + (" " + strInformalSalutation.Trim()));
                    search = search.Trim();
                }
                if (strMiddlename != null)
                {
                    search = (search + (" " + strMiddlename.Trim()));
                    search = search.Trim();
                }
                if (strSurname != null)
                {
                    search = (search + (" " + strSurname.Trim()));
                    search = search.Trim();
                }
                objName.Name = search.Trim();
                objName.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                objName.CreatedOn = DateTime.Now;
                objName.LastChangedOn = DateTime.Now;
                objContact.Name = search.Trim();
                
                
                // Only an exact match on the rebuilt name in the Name table counts as an existing
                // Name; with no match, a new Name is inserted and its ID is applied before the
                // contact insert.
                objContact.NameID = RelateFunctions.GetID("Name", "Name", search.Trim());
                if (objContact.NameID <= 0)
                {
                    if (objName.InsertData())
                    {
                        result = objName.ID;
                    }
                }
                if (objContact.NameID > 0)
                {
                    int result1 = 0;
                    // IsSupContactExists returns 0 when the supplier has no contact for this Name;
                    // the record fetched by the returned ID is reused only if its NameID matches.
                    result1 = IsSupContactExists(intsupplierID, objContact.NameID);
                    Contacts objContact1 = new Contacts();
                    objContact1.Connection = RelateVariables.Conn;
                    objContact1.ID = result1;
                    objContact1.FetchData();
                    if (objContact1.NameID == objContact.NameID)
                    {
                        result1 = RelateFunctions.GetID("Contact", "NameID", objContact1.NameID.ToString());
                        // An existing contact of this supplier for this Name fills the chosen slot
                        // and saves the supplier, and the method then returns without inserting a
                        // new contact.
                        if (intContactIndex == 1)
                        {
                            objsup.Contact1ID = objContact1.ID;
                            objsup.Contact1 = objContact.Name;
                            objsup.Position1 = strContactPosition;
                        }
                        else if (intContactIndex == 2)
                        {
                            objsup.Contact2ID = objContact1.ID;
                            objsup.Contact2 = objContact.Name;
                            objsup.Position2 = strContactPosition;
                        }
                        // A failed supplier save shows a message, but the method returns in either
                        // case without inserting.
                        if (objsup.UpdateData() == false)
                        {
                            MessageBox.Show("Error");
                        }
                        return;
                       
                    }
                }
                if (result > 0)
                    objContact.NameID = result;
                objContact.ContactType = "Other";
                objContact.DisplayContactType = objContact.ContactType;
                objContact.FileAs = strContact.Trim();
                objContact.ContactTypeID = RelateFunctions.GetID("ContactType", "Description", objContact.ContactType);
                objContact.AddrID1 = objsup.AddrID1;
                objContact.AddrID2 = objsup.AddrID2;
                objContact.AddrID3 = objsup.AddrID3;
                objContact.RefID = intsupplierID;
                objContact.Type = "Supplier";
                objContact.Phone1 = objsup.Phone1;
                objContact.Phone2 = objsup.Phone2;
                objContact.Mobile1 = objsup.Mobile1;
                objContact.Mobile2 = objsup.Mobile2;
                objContact.Fax = objsup.Fax;
                objContact.Email1 = strContactEmail;
                objContact.Web = objsup.Web;
                objContact.Other1 = "";
                objContact.Other2 = "";

                // A non-empty position not yet in the Position lookup table is added to it so
                // later lookups find it; the contact itself stores the position text, not the
                // lookup ID.
                int intposid = 0;
                if (strContactPosition.Trim() != "")
                {
                    intposid = RelateFunctions.GetID("Position", "Description", strContactPosition.Trim());
                    if (intposid <= 0)
                    {
                        StandardLookup objstand = new StandardLookup();
                        objstand.Connection = RelateVariables.Conn;
                        objstand.TableName = "Position";
                        objstand.FieldName = "Description";
                        objstand.Item = strContactPosition.Trim();
                        objstand.InsertData();
                        intposid = objstand.GetID();
                    }
                    objContact.Position = strContactPosition;
                }
                    // The supplier insert goes through InsertDataSup. Success fills the chosen
                    // slot with the new contact's ID, name and position and saves the supplier;
                    // failure is appended to strLogData.
                    if (objContact.InsertDataSup())
                    {
                        if (intContactIndex == 1)
                        {
                            objsup.Contact1ID = objContact.ID;
                            objsup.Contact1 = objContact.Name;
                            objsup.Position1 = strContactPosition;
                        }
                        else if (intContactIndex == 2)
                        {
                            objsup.Contact2ID = objContact.ID;
                            objsup.Contact2 = objContact.Name;
                            objsup.Position2 = strContactPosition;
                        }
                        if (objsup.UpdateData() == false)
                        {
                            MessageBox.Show("Error");
                        }
                    }
                    else
                    {
                        strLogData += "Error While Insert Contact Record from supplier, Error Message : " + objContact.ErrorMsg + "\n";
                    }
            }
        }

        /// <summary>
        /// Sets ContactType to Director on one Contact row by ID, using a parameterised update on a
        /// separate connection. Any error shows a generic message, and the command and connection
        /// are disposed either way.
        /// </summary>
        private void updateContacttype(int intContactID)
        {
            // Both objects are created up front, so the disposal after the catch always has an
            // instance to act on, even when opening the connection fails.
            SqlConnection objConnectionloan = new SqlConnection();
            SqlCommand objCommand1 = new SqlCommand();
            string strSQLCommand = "";
            try
            {
                objConnectionloan = new SqlConnection(RelateVariables.ConnectionString);
                objConnectionloan.Open();
                objCommand1 = new SqlCommand();
                objCommand1.Connection = objConnectionloan;
                strSQLCommand = "update Contact set contactType = 'Director' where ID=@ID";
                objCommand1.Parameters.Clear();
                objCommand1.CommandText = strSQLCommand;
                objCommand1.Parameters.AddWithValue("@ID", intContactID);
                objCommand1.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in Updation");
            }
            objCommand1.Dispose();
            objConnectionloan.Close();
            objConnectionloan.Dispose();
        }

        /// <summary>
        /// Rewrites the client's existing Contact row for the given Name with the new display name,
        /// the client's address and phone fields and, where given, a new email and position. It
        /// then refreshes the text in the client's first or second slot. A blank email or position
        /// keeps the value already stored on the contact.
        /// </summary>
        private void UpdateContact(int intClientID, int ContactNameID, string strContact, string strContactEmail, string strContactPosition,int intContactIndex)
        {
            string search = "";

            int tmpID = 0;

            if (strContact.Trim() != "")
            {
                Client objClient = new Client();
                objClient.Connection = RelateVariables.Conn;
                objClient.InitDatabaseFields();
                objClient.ID = intClientID;
                objClient.FetchData();
                strContact = strContact.Trim();
                Contacts objContact = new Contacts();
                objContact.Connection = RelateVariables.Conn;

                // The contact is found by client ID, Name ID and Type "Client" through a where
                // clause built from the values. The record is fetched before its fields are
                // overwritten, so stored values are available for the blank-field fallbacks below.
                tmpID = RelateFunctions.GetIntFieldValue("Contact", "ID", "Where RefID=" + intClientID + "and NameID=" + ContactNameID + "and Type='Client'");

                objContact.ID = tmpID;

                objContact.FetchData();


                objContact.NameID = ContactNameID;
                objContact.Name = strContact.Trim();
                // ContactType is reset to Other, so a contact marked Director by updateContacttype
                // or UpdateDirector becomes Other again when updated here.
                objContact.ContactType = "Other";
                objContact.DisplayContactType = objContact.ContactType;
                objContact.FileAs = strContact.Trim();
                objContact.ContactTypeID = RelateFunctions.GetID("ContactType", "Description", objContact.ContactType);
                objContact.AddrID1 = objClient.AddrID1;
                objContact.AddrID2 = objClient.AddrID3;
                objContact.AddrID3 = objClient.AddrID5;
                objContact.RefID = intClientID;
                objContact.Type = "Client";
                objContact.Phone1 = objClient.Phone1;
                objContact.Phone2 = objClient.Phone2;
                objContact.Mobile1 = objClient.Mobile1;
                objContact.Mobile2 = objClient.Mobile2;
                objContact.Fax = objClient.Fax;
                // A blank email in the import keeps the stored email instead of clearing it.
                if (strContactEmail.Trim() != "")
                {
                     objContact.Email1 = strContactEmail.Trim();
                }
                else
                {
                                    strContactEmail = objContact.Email1;
                    objContact.Email1 = strContactEmail.Trim();

                }
                objContact.Web = objClient.Web;
                objContact.Other1 = "";
                objContact.Other2 = "";
                int intposid = 0;
                // A new position is registered in the Position lookup if it is missing; a blank
                // one falls back to the stored position, so the position stays unchanged.
                if (strContactPosition.Trim() != "")
                {
                    intposid = RelateFunctions.GetID("Position", "Description", strContactPosition.Trim());
                    if (intposid <= 0)
                    {
                        StandardLookup objstand = new StandardLookup();
                        objstand.Connection = RelateVariables.Conn;
                        objstand.TableName = "Position";
                        objstand.FieldName = "Description";
                        objstand.Item = strContactPosition.Trim();
                        objstand.InsertData();
                        intposid = objstand.GetID();
                    }
                    objContact.Position = strContactPosition;
                }
                else
                {
                    strContactPosition = objContact.Position;
                    objContact.Position = strContactPosition;
                }
                    // The slot fields on objClient are set only in memory. The database change
                    // goes through updateClientContact, which writes the name and position only
                    // for the slot that already holds this contact ID.
                    if (objContact.UpdateDataRouting())
                    {
                        if (intContactIndex == 1)
                        {
                            objClient.Contact1ID = objContact.ID;
                            objClient.Contact1 = objContact.Name;
                            
                           // The in-memory slot position is set only when a position is known,
                           // either from the import or from the stored record.
                           if (strContactPosition != "")
                                objClient.Position1 = strContactPosition;
                        }
                        else if (intContactIndex == 2)
                        {
                            objClient.Contact2ID = objContact.ID;
                            objClient.Contact2 = objContact.Name;
                           if (strContactPosition != "")
                                objClient.Position2 = strContactPosition;
                        }
                        updateClientContact(intClientID, objContact.ID, objContact.Name, strContactPosition, intContactIndex);
                   }
            }
        }

        /// <summary>
        /// Works like UpdateContact, but marks the client's contact for this Name as a Director and
        /// takes its fallback email and position from a separately fetched copy of the stored
        /// record. It leaves the client's slots untouched and does not check the update result.
        /// </summary>
        private void UpdateDirector(int intClientID, int ContactNameID, string strContact, string strContactEmail, string strContactPosition, int intContactIndex)
        {
            string search = "";

            int tmpID = 0;

            if (strContact.Trim() != "")
            {
                Client objClient = new Client();
                objClient.Connection = RelateVariables.Conn;
                objClient.InitDatabaseFields();
                objClient.ID = intClientID;
                objClient.FetchData();
                strContact = strContact.Trim();
                Contacts objContact = new Contacts();
                objContact.Connection = RelateVariables.Conn;

                NameMaster objName = new NameMaster();
                objName.Connection = RelateVariables.Conn;
                objName.Name = strContact.Trim();

                search = strContact.Trim();
                objContact.NameID = ContactNameID;
         
                 
                // The stored contact is found by client ID, Name ID and Type Client;
                // GetIntFieldValue receives a where clause built by string concatenation.
                tmpID = RelateFunctions.GetIntFieldValue("Contact", "ID", "Where RefID="+ intClientID + "and NameID="+ ContactNameID + "and Type='Client'");


                Contacts objContact1 = new Contacts();
                objContact1.Connection = RelateVariables.Conn;
                objContact1.ID = tmpID;
                objContact1.FetchData();

                objContact.Name = strContact.Trim(); 

                // objContact starts empty and takes only the ID from the stored copy, while
                // objContact1 supplies the old email and position when the import leaves them
                // blank.
                objContact.ID = objContact1.ID;


                // Both the stored type text and the display type become Director, and the matching
                // ContactType ID is looked up by that description.
                objContact.ContactType = "Director";
                objContact.DisplayContactType = "Director";
                objContact.FileAs = strContact.Trim();
                objContact.ContactTypeID = RelateFunctions.GetID("ContactType", "Description", objContact.ContactType);
                objContact.AddrID1 = objClient.AddrID1;
                objContact.AddrID2 = objClient.AddrID3;
                objContact.AddrID3 = objClient.AddrID5;
                objContact.RefID = intClientID;
                objContact.Type = "Client";
                objContact.Phone1 = objClient.Phone1;
                objContact.Phone2 = objClient.Phone2;
                objContact.Mobile1 = objClient.Mobile1;
                objContact.Mobile2 = objClient.Mobile2;
                objContact.Fax = objClient.Fax;
                if (strContactEmail.Trim() != "")
                {
                    objContact.Email1 = strContactEmail.Trim();
                }
                else
                {
                    strContactEmail = objContact1.Email1;
                    objContact.Email1 = strContactEmail.Trim();

                }
                objContact.Web = objClient.Web;
                objContact.Other1 = "";
                objContact.Other2 = "";

                int intposid = 0;
                // Position handling matches UpdateContact: a missing position is registered in the
                // lookup, and a blank one keeps the stored value.
                if (strContactPosition.Trim() != "")
                {
                    intposid = RelateFunctions.GetID("Position", "Description", strContactPosition.Trim());
                    if (intposid <= 0)
                    {
                        StandardLookup objstand = new StandardLookup();
                        objstand.Connection = RelateVariables.Conn;
                        objstand.TableName = "Position";
                        objstand.FieldName = "Description";
                        objstand.Item = strContactPosition.Trim();
                        objstand.InsertData();
                        intposid = objstand.GetID();
                    }
                    objContact.Position = strContactPosition;
                }
                else
                {
                    strContactPosition = objContact1.Position;
                    objContact.Position = strContactPosition;
                }
                objContact.UpdateDataRouting();
            }
        }



        /// <summary>
        /// Copies the client's contact IDs, names and positions into one job row. The join requires
        /// the job's ClientID to be this client, so a job of another client is left unchanged.
        /// Errors show a generic message, and resources are disposed either way.
        /// </summary>
        private void updateDefaultJobContact( int intClienttID, int jobid)
        {
            SqlConnection objConnectionloan = new SqlConnection();
            SqlCommand objCommand1 = new SqlCommand();
            string strSQLCommand = "";
            try
            {
                objConnectionloan = new SqlConnection(RelateVariables.ConnectionString);
                objConnectionloan.Open();
                objCommand1 = new SqlCommand();
                objCommand1.Connection = objConnectionloan;
                // The UPDATE with FROM joins Job and Client, so one statement copies all six
                // columns from the client row into the job row.
                strSQLCommand = "update j set j.Contact1ID =c.Contact1ID, j.Contact2ID =c.Contact2ID,j.Contact1 =c.Contact1,j.Contact2 =c.Contact2,"
                                + "j.Position1 =c.Position1,j.Position2 =c.Position2 from Job j,Client c where j.ClientID=c.id and c.ID=@ClientID and j.Id=@JobID";
                objCommand1.Parameters.Clear();
                objCommand1.CommandText = strSQLCommand;
                objCommand1.Parameters.AddWithValue("@ClientID", intClienttID);
                objCommand1.Parameters.AddWithValue("@JobID", jobid);
                objCommand1.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in Updation");
            }
            objCommand1.Dispose();
            objConnectionloan.Close();
            objConnectionloan.Dispose();
        }

        /// <summary>
        /// Writes a contact's display name and position into the client's first slot when indexp is
        /// 1, and into the second slot for any other value.
        /// </summary>
        private void updateClientContact(int Clientid,int intContactID,string Contact,string Position,int indexp)
        {
            SqlConnection objConnectionloan = new SqlConnection();
            SqlCommand objCommand1 = new SqlCommand();
            string strSQLCommand = "";
            try
            {
                // Nothing runs when either text is blank, and the row changes only if the slot
                // already holds intContactID, so this refreshes slot text but never assigns a
                // contact to a slot.
                if (Contact.Trim() != "" && Position.Trim() != "")
                {
                    objConnectionloan = new SqlConnection(RelateVariables.ConnectionString);
                    objConnectionloan.Open();
                    objCommand1 = new SqlCommand();
                    objCommand1.Connection = objConnectionloan;
                    if (indexp == 1)
                        strSQLCommand = "update c set c.Contact1 =@Contact,c.Position1 =@Position from Client c where c.Contact1ID=@ContactID and c.Id=@ClientID";
                    else
                        strSQLCommand = "update c set c.Contact2 =@Contact,c.Position2 =@Position from Client c where c.Contact2ID=@ContactID and c.Id=@ClientID";
                    objCommand1.Parameters.Clear();
                    objCommand1.CommandText = strSQLCommand;
                    // Name and position are passed as VarChar parameters, while AddWithValue types
                    // the two IDs from their int values.
                    objCommand1.Parameters.Add(new SqlParameter("@Contact", System.Data.SqlDbType.VarChar));
                    objCommand1.Parameters["@Contact"].Value = Contact;

                    objCommand1.Parameters.Add(new SqlParameter("@Position", System.Data.SqlDbType.VarChar));
                    objCommand1.Parameters["@Position"].Value = Position;
                    objCommand1.Parameters.AddWithValue("@ContactID", intContactID);
                    objCommand1.Parameters.AddWithValue("@ClientID", Clientid);
                    objCommand1.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in Updation " + ex.Message);
            }
            // These calls run after the try and catch, so the command and connection are disposed
            // when nothing was executed, after success and after an error.
            objCommand1.Dispose();
            objConnectionloan.Close();
            objConnectionloan.Dispose();
        }

        /// <summary>
        /// Amends the contact of Type "Job" whose RefId equals the client ID and whose NameID is
        /// the given one, keeping its stored ContactType and copying the client's address and phone
        /// fields. The stored email and position are used when the import leaves them blank. The
        /// method then copies the client's slot values into the job given by refid.
        /// </summary>
        private void UpdateContactforDefaultjob(int intClientID, int ContactNameid,int refid, string strContact, string strContactEmail, string strContactPosition, int intContactIndex)
        {
            int tmpID = 0;
            string search = "";
            if (strContact.Trim() != "")
            {
                Client objClient = new Client();
                objClient.Connection = RelateVariables.Conn;
                objClient.InitDatabaseFields();
                objClient.ID = intClientID;
                objClient.FetchData();
                strContact = strContact.Trim();
                Contacts objContact = new Contacts();
                objContact.Connection = RelateVariables.Conn;

                NameMaster objName = new NameMaster();
                objName.Connection = RelateVariables.Conn;
                objName.Name = strContact.Trim();
                search = strContact.Trim();
                // The job is loaded so its slot fields can be set and its ID passed to the final
                // SQL copy.
                Job objjob = new Job();
                objjob.Connection = RelateVariables.Conn;
                objjob.InitDatabaseFields();
                objjob.ID = refid;
                objjob.FetchData();

                objContact.NameID = ContactNameid;
                // Unlike UpdateContact, this lookup matches Type Job while still comparing RefId
                // with the client ID.
                tmpID = RelateFunctions.GetIntFieldValue("Contact", "ID", "Where RefId=" + intClientID + " and NameID=" + ContactNameid + " and Type='Job'");


               objContact.ID = tmpID;
                objContact.FetchData();

                objContact.Name = strContact.Trim(); // here change one record only to amend the contact
                objContact.FileAs = strContact.Trim();
                // ContactType is not changed here; its current value, loaded by FetchData, is used
                // to look up the type ID.
                objContact.ContactTypeID = RelateFunctions.GetID("ContactType", "Description", objContact.ContactType);
                // The client is fetched again before its address and phone fields are copied onto
                // the contact.
                objClient.ID = intClientID;
                objClient.FetchData();
                objContact.AddrID1 = objClient.AddrID1;
                objContact.AddrID2 = objClient.AddrID3;
                objContact.AddrID3 = objClient.AddrID5;
                objContact.Phone1 = objClient.Phone1;
                objContact.Phone2 = objClient.Phone2;
                objContact.Mobile1 = objClient.Mobile1;
                objContact.Mobile2 = objClient.Mobile2;
                objContact.Fax = objClient.Fax;


                // A blank email keeps the stored one, as in UpdateContact.
                if (strContactEmail.Trim() != "")
                {
                    objContact.Email1 = strContactEmail.Trim();
                }
                else
                {
                    strContactEmail = objContact.Email1;
                    objContact.Email1 = strContactEmail.Trim();
                }
                objContact.Web = objClient.Web;
                objContact.Other1 = "";
                objContact.Other2 = "";

                int intposid = 0;
                // A missing position is added to the Position lookup; a blank position keeps the
                // stored value.
                if (strContactPosition.Trim() != "")
                {
                    intposid = RelateFunctions.GetID("Position", "Description", strContactPosition.Trim());
                    if (intposid <= 0)
                    {
                        StandardLookup objstand = new StandardLookup();
                        objstand.Connection = RelateVariables.Conn;
                        objstand.TableName = "Position";
                        objstand.FieldName = "Description";
                        objstand.Item = strContactPosition.Trim();
                        objstand.InsertData();
                        intposid = objstand.GetID();
                    }
                    objContact.Position = strContactPosition;
                }
                else
                {
                    strContactPosition = objContact.Position;
                    objContact.Position = strContactPosition;
                }
                // The job slot fields are set on objjob only, and Contact1ID and Contact2ID
                // receive the Name ID passed in.
                if (objContact.UpdateDataRouting())
                {
                    if (intContactIndex == 1)
                    {
                        objjob.Contact1ID = ContactNameid;
                        objjob.Contact1 = objContact.Name;
                        if (strContactPosition != "")
                            objjob.Position1 = strContactPosition;
                    }
                    else if (intContactIndex == 2)
                    {
                        objjob.Contact2ID = ContactNameid;
                        objjob.Contact2 = objContact.Name;
                        if (strContactPosition != "")
                            objjob.Position2 = strContactPosition;
                    }
                }
                // This runs whether or not the contact update succeeded, and sets the job's slot
                // columns from the client row as it stands in the database.
                updateDefaultJobContact(objClient.ID, objjob.ID);
            }
        }
    }
}
