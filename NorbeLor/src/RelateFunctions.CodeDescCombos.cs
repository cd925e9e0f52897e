/*
 * Fills combo and look-up editors with "code    description" items built from a table's Code and
 * Description columns, or from the Name table for clients and suppliers. It also turns such text
 * back into codes, descriptions and row IDs. The four-space separator written by the populate and
 * text methods is the one the parsing methods search for, so text written by one side can be split
 * by the other. Each database method opens its own connection from
 * RelateVariables.ConnectionString and closes it before returning. Failure comes back as false, an
 * empty string or zero rather than an exception. Small text, number and date checks and two COUNT
 * queries sit alongside.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DevExpress.XtraEditors.Repository;

namespace NorbeLor
{
	public partial class RelateFunctions
	{
		/// <summary>
		/// Returns true only when at least one database row became an item. Client and Supplier are
		/// joined to Name, and Staff is filtered by the user's view right. For those three tables
		/// strCondition follows an AND, so it must be a non-empty predicate. For any other table
		/// strCondition is not used and the whole table is listed.
		/// </summary>
		public static bool PopulateDesCombo(RepositoryItemComboBox objCombo, String strTableName, String strCodeFieldName, String strDescFieldName, String strCondition)
		{

			String strStaffSQLString = "";

			if (strTableName == "Staff")
			{
				String strViewRight;
				strViewRight = "";
				// A view right of "None" clears the combo and returns true without querying. The
				// combo then holds no items, not even the blank one added below.
				strViewRight = RelateFunctions.GetViewRight("Staff");
				if (strViewRight == "None")
				{
					objCombo.Properties.Items.Clear();
					return true;
				}

				// The returned string is appended straight after the FROM and WHERE text built
				// below, ahead of ORDER BY.
				strStaffSQLString = RelateFunctions.GetStaffSQLString(strViewRight);
			}

			DataSet dsComboData = new System.Data.DataSet();

			String strSQL;
			bool blnComboItemExist = false;

			if (strTableName == "Client" || strTableName == "Supplier")
			{
				// The table name is turned into a FROM list plus WHERE clause. Example: "Client"
				// with fields Code and Name and condition "1=1" gives "SELECT S.Code,N.Name FROM
				// Client S, Name N WHERE S.NameID = N.ID AND  1=1 ORDER BY S.Code,N.Name".
				strTableName = strTableName + " S, Name N WHERE S.NameID = N.ID AND  " + strCondition;
                strCodeFieldName = "S." + strCodeFieldName;
                strDescFieldName = "N." + strDescFieldName;
			}
			else if (strTableName == "Staff")
			{
                // Rows whose ID is zero or negative are never listed.
                strTableName = strTableName + " WHERE ID > 0 AND " + strCondition;
			}

			strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName +
														" FROM " + strTableName + strStaffSQLString +
														" ORDER BY " + strCodeFieldName + "," + strDescFieldName;
			SqlConnection  cnnCustomer =new SqlConnection(RelateVariables.ConnectionString);
			SqlDataAdapter cmdAdapter = new SqlDataAdapter();			
			
			cmdAdapter.SelectCommand = new SqlCommand(strSQL,cnnCustomer);
        
			try
			{
				if(cnnCustomer.State == ConnectionState.Open)
				{
					cnnCustomer.Close();
				}
				cnnCustomer.Open();
				cmdAdapter.Fill(dsComboData);

				string strComboText;
				objCombo.Properties.Items.Clear();
				// The leading blank item lets the user choose no value. It is added even when the
				// query returns no rows, so a successful call always leaves at least one item.
				objCombo.Properties.Items.Add("");
				if(dsComboData.Tables[0].Rows.Count > 0)
				{	
					foreach(DataRow dtrCombo in dsComboData.Tables[0].Rows)
					{			
						// Each item is the code, four spaces, then the description, for example
						// "AB" and "Widget" give "AB    Widget". Trim only removes outer spaces,
						// so the separator survives. A null description reads as an empty string,
						// so "AB    " trims to "AB", which has no separator for the parsing
						// methods to find.
						strComboText = dtrCombo[0].ToString() + "    " + dtrCombo[1].ToString();
						objCombo.Properties.Items.Add(strComboText.Trim());
						blnComboItemExist = true;
					}
				}

                if (objCombo.Properties.Items.IndexOf(objCombo.Properties.Items.ToString()) < 0)
                    objCombo.Properties.Items.IndexOf("");
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				cmdAdapter.Dispose();
				return blnComboItemExist;
			}
			catch
			{	
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				cmdAdapter.Dispose();
				return false;
			}
		}

        /// <summary>
        /// strCondition is placed straight after the table name, so it must carry its own WHERE, or
        /// be empty to list every row. The query always reads columns named Code and Description.
        /// Unlike PopulateDesCombo, items are not trimmed. Returns true only if at least one row
        /// was read.
        /// </summary>
        public static bool PopulateDescCombo(RepositoryItemComboBox objCombo, String strTableName, String strCondition, bool boolSettings)
        {

            String strCodeFieldName = "Code";
            String strDescFieldName = "Description";
            bool blnComboItemExist = false;

            String strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " " + strCondition +
               " ORDER BY " + strCodeFieldName + "," + strDescFieldName;

            SqlConnection cnnCustomer = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);

            try
            {
                if (cnnCustomer.State == ConnectionState.Closed)
                {
                    cnnCustomer.Open();
                }

                SqlDataReader myReader = null;
                myReader = cmdSQL.ExecuteReader();

                objCombo.Properties.Items.Clear();
                // A true boolSettings puts a blank first item in the list so the user can clear
                // the value.
                if (boolSettings)
                {
                    objCombo.Properties.Items.Add("");
                }

                while (myReader.Read())
                {
                    // Columns are read by name, so the table must expose Code and Description
                    // under exactly those names.
                    objCombo.Properties.Items.Add(myReader[strCodeFieldName].ToString() + "    " + myReader[strDescFieldName].ToString());
                    blnComboItemExist = true;
                }

                if (objCombo.Properties.Items.IndexOf(objCombo.Properties.Items.ToString()) < 0)
                    objCombo.Properties.Items.IndexOf("");

                myReader.Close();
                cmdSQL.Dispose();
                cnnCustomer.Close();
                cnnCustomer.Dispose();
                return blnComboItemExist;
            }
            catch
            {
                cmdSQL.Dispose();
                cnnCustomer.Close();
                cnnCustomer.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Same query and item format as the overload above, for a RelateComboBox and with no blank
        /// item. After the refill, text that no longer matches an item is cleared, so the box
        /// cannot show a value missing from its list.
        /// </summary>
        public static bool PopulateDescCombo(Relate.Controls.RelateComboBox objCombo, String strTableName, String strCondition)
		{

			String strCodeFieldName = "Code";
			String strDescFieldName = "Description";
			bool blnComboItemExist = false;

			String strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " " + strCondition +
								" ORDER BY " + strCodeFieldName + "," + strDescFieldName;

			SqlConnection  cnnCustomer =new SqlConnection(RelateVariables.ConnectionString);
			SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);

			try
			{
				if(cnnCustomer.State == ConnectionState.Closed)
				{
					cnnCustomer.Open();
				}

				SqlDataReader myReader = null;
				myReader = cmdSQL.ExecuteReader();
				
				objCombo.Items.Clear();
				while(myReader.Read())
				{
					objCombo.Items.Add(myReader[strCodeFieldName].ToString() + "    " + myReader[strDescFieldName].ToString());
					blnComboItemExist = true;
				}

                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                objCombo.Text = "";

				myReader.Close();
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				return blnComboItemExist;
			}
			catch
			{	
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Binds a look-up editor to a disconnected table of Code, Description and a DisplayText
		/// column. DisplayText is built in SQL as Code + four spaces + Description, so the shown
		/// text has the same form the combo methods produce and the parsing methods split. Returns
		/// true when the table has rows.
		/// </summary>
		public static bool PopulateDescLookUpCombo(Relate.Controls.RelateLookUpCombo objLookUpCombo, String strTableName, String strCondition)
		{
			String strCodeFieldName = "Code";
			String strDescFieldName = "Description";

			bool blnComboItemExist = false;

			String strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + "," + 
								strCodeFieldName + "+'    '+" + strDescFieldName + " As DisplayText FROM " + 
								strTableName + " " + strCondition + 
								" ORDER BY " + strCodeFieldName + "," + strDescFieldName; 

			DataSet dsComboData = new System.Data.DataSet();
			SqlConnection  cnnCustomer =new SqlConnection(RelateVariables.ConnectionString);
			SqlDataAdapter cmdAdapter = new SqlDataAdapter();	
			
			cmdAdapter.SelectCommand = new SqlCommand(strSQL,cnnCustomer);
        
			try
			{
				if(cnnCustomer.State == ConnectionState.Open)
				{
					cnnCustomer.Close();
				}
				cnnCustomer.Open();
				cmdAdapter.Fill(dsComboData);
				// The adapter has already copied the rows into dsComboData, so the connection is
				// released before any editor work.
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				cmdAdapter.Dispose();

				String strTmpText = "";  
				// The current text is saved here and written back after the columns and data
				// source are replaced, so the user's value is shown again.
				strTmpText = objLookUpCombo.Text;

				objLookUpCombo.Properties.Columns.Clear();
				// Any data bindings the caller had on the control are removed and not restored.
				objLookUpCombo.DataBindings.Clear();
				objLookUpCombo.Properties.DisplayMember = "DisplayText";

				objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(strCodeFieldName));
				objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(strDescFieldName));

				// Only the Code column gets a width. The popup gets a minimum size while the
				// Description column keeps its default.
				objLookUpCombo.Properties.Columns[strCodeFieldName].Width = 10;
				objLookUpCombo.Properties.PopupFormMinSize = new System.Drawing.Size(250, 0);
				objLookUpCombo.Properties.DataSource = dsComboData.Tables[0];
				blnComboItemExist = dsComboData.Tables[0].Rows.Count > 0;
				dsComboData.Dispose();

				objLookUpCombo.Text = strTmpText;

				return blnComboItemExist;
			}
			catch
			{	
				cnnCustomer.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Builds one "code    description" string for the row with the given ID, trimmed. For
		/// Client and Supplier, the field names passed in are replaced by Code and the Name table's
		/// Name. No row gives an empty string. If several rows match, the loop keeps the last one.
		/// </summary>
		public static String GetDescComboText(string strTableName, String strCodeFieldName, String strDescFieldName, int intID)
		{
            String strItemText = "";
            String strSQL;

            if (strTableName == "Client" || strTableName == "Supplier")
            {
                strSQL = "SELECT C.Code, N.Name FROM " + strTableName + " C, Name N WHERE C.NameID = N.ID AND C.ID = @ID";
                strCodeFieldName = "Code";
                strDescFieldName = "Name";
            }
            else
            {
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName +
											 " FROM " + strTableName + " WHERE ID = @ID";
            }

			SqlConnection cnnCustomer = new SqlConnection(RelateVariables.ConnectionString);
			SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);

			cmdSQL.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			// The ID is sent as an Int parameter rather than written into the SQL text.
			cmdSQL.Parameters["@ID"].Value = intID;
			
			try
			{
				if(cnnCustomer.State == ConnectionState.Closed)
				{
					cnnCustomer.Open();
				}
				SqlDataReader myReader = null;
				myReader = cmdSQL.ExecuteReader();
				while(myReader.Read())
				{
					strItemText = myReader[strCodeFieldName].ToString() + "    " + myReader[strDescFieldName].ToString();
				}

				myReader.Close();
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				return strItemText.Trim();
			}
			catch
			{
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				return strItemText.Trim();
			}
		}

        /// <summary>
        /// Same as the overload above but always reads Code and Description and has no Client or
        /// Supplier join.
        /// </summary>
        public static String GetDescComboText(string strTableName, int intID)
        {
            String strCodeFieldName = "Code";
            String strDescFieldName = "Description";
            String strItemText = "";
            String strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " WHERE ID = @ID";

            SqlConnection cnnCustomer = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);

            cmdSQL.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            cmdSQL.Parameters["@ID"].Value = intID;

            try
            {
                if (cnnCustomer.State == ConnectionState.Closed)
                {
                    cnnCustomer.Open();
                }
                SqlDataReader myReader = null;
                myReader = cmdSQL.ExecuteReader();
                while (myReader.Read())
                {
                    strItemText = myReader[strCodeFieldName].ToString() + "    " + myReader[strDescFieldName].ToString();
                }

                myReader.Close();
                cmdSQL.Dispose();
                cnnCustomer.Close();
                cnnCustomer.Dispose();
                return strItemText.Trim();
            }
            catch
            {
                cmdSQL.Dispose();
                cnnCustomer.Close();
                cnnCustomer.Dispose();
                return strItemText.Trim();
            }
        }

		/// <summary>
		/// Looks the row up by its code value. For Client and Supplier the Name table is joined
		/// only when the description field is "Name"; otherwise both columns come from the table
		/// itself. On success the text is returned untrimmed, so an empty description leaves four
		/// trailing spaces after the code.
		/// </summary>
		public static String GetDescComboText(String strTableName, String strCodeFieldName, String strDescFieldName, String strCodeValue)
		{
			String strItemText = "" ;
            String strSQL;

            if (strTableName == "Client" || strTableName == "Supplier")
            {
                if (strDescFieldName == "Name")
                {
                    // The S. and N. prefixes appear only in the SQL. The result columns carry the
                    // bare field names, which is why the reader below can look them up without
                    // prefixes.
                    strSQL = "SELECT S." + strCodeFieldName + ",N." + strDescFieldName + " FROM " + strTableName + " S, Name N " +
                               " WHERE S.CODE = @CODE AND N.ID = S.NameID";
                }
                else
                {
                    strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName +
                             " WHERE CODE = @CODE";
                }
            }
            else
            {
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName +
                            " WHERE CODE = @CODE";
            }

            SqlConnection cnnCustomer = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);
			
			cmdSQL.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
			cmdSQL.Parameters["@CODE"].Value = strCodeValue;
			
			try
			{
				if(cnnCustomer.State == ConnectionState.Closed)
				{
					cnnCustomer.Open();
				}
				SqlDataReader myReader = null;
				myReader = cmdSQL.ExecuteReader();
				while(myReader.Read())
				{
					strItemText = myReader[strCodeFieldName].ToString() + "    " + myReader[strDescFieldName].ToString();
				}

				myReader.Close();
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				return strItemText;
			}
			catch
			{
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				return strItemText.Trim();
			}
		}

        /// <summary>
        /// Fixed Code and Description columns, matched by code value. The result is trimmed, and it
        /// is empty when no row matches.
        /// </summary>
        public static String GetDescComboText(string strTableName, String strCodeValue)
        {
            String strCodeFieldName = "Code";
            String strDescFieldName = "Description";
            String strItemText = "";
            String strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName +
                        " WHERE CODE = @CODE";

            SqlConnection cnnCustomer = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);

            cmdSQL.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
            cmdSQL.Parameters["@CODE"].Value = strCodeValue;

            try
            {
                if (cnnCustomer.State == ConnectionState.Closed)
                {
                    cnnCustomer.Open();
                }
                SqlDataReader myReader = null;
                myReader = cmdSQL.ExecuteReader();
                while (myReader.Read())
                {
                    strItemText = myReader[strCodeFieldName].ToString() + "    " + myReader[strDescFieldName].ToString();
                }

                myReader.Close();
                cmdSQL.Dispose();
                cnnCustomer.Close();
                cnnCustomer.Dispose();
                return strItemText.Trim();
            }
            catch
            {
                cmdSQL.Dispose();
                cnnCustomer.Close();
                cnnCustomer.Dispose();
                return strItemText.Trim();
            }
        }

		/// <summary>
		/// Splits the text at its first four-space run and returns the ID of the row whose Code and
		/// Description both match exactly. Example: "AB    Blue Widget" gives code "AB" and
		/// description "Blue Widget". Blank text, or text with no separator, returns 0 without
		/// querying. No match or any error also returns 0, and several matches return the last ID
		/// read.
		/// </summary>
		public static int GetCodeDescID(String strTableName, String strCodeDescValue)
		{
			if(strCodeDescValue.Trim()=="") return 0;

			int intPos=strCodeDescValue.IndexOf("    ");
			if(intPos<0) return 0;

			string strCode = "";
			string strDesc = "";

			try
			{
				strCode = strCodeDescValue.Substring(0, intPos);
				// Takes everything after the four separator spaces. With six spaces, "AB      X"
				// gives the description "  X", so any extra spaces stay in the value being
				// matched.
				strDesc = strCodeDescValue.Substring(intPos + 4, strCodeDescValue.Length - (intPos + 4));
			}
			catch
			{
				return 0;
			}

			int intID = 0;

			string strSQL;

			strSQL = "SELECT ID FROM " + strTableName + " WHERE CODE = @CODE AND DESCRIPTION = @DESCRIPTION";
							
			SqlConnection cnnCustomer = new SqlConnection(RelateVariables.ConnectionString);
			SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);

			cmdSQL.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
			cmdSQL.Parameters["@CODE"].Value = strCode;
			cmdSQL.Parameters.Add(new SqlParameter("@DESCRIPTION", SqlDbType.VarChar));
			cmdSQL.Parameters["@DESCRIPTION"].Value = strDesc;

			try
			{
				if(cnnCustomer.State == ConnectionState.Closed)
				{
					cnnCustomer.Open();
				}
				SqlDataReader myReader = null;
				myReader = cmdSQL.ExecuteReader();
				while(myReader.Read())
				{
					intID = Convert.ToInt32(myReader["ID"].ToString());
				}
				myReader.Close();
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();

				return intID;
			}
			catch
			{
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				return intID;
			}
		}

		/// <summary>
		/// Only the row's strCodeFieldName column is used in the filter, so this returns the ID for
		/// a code whatever the description says. Text without a separator is treated as a bare
		/// description, with an empty code.
		/// </summary>
		public static int GetCodeID(string strTableName, String strCodeFieldName, String strDescFieldName, String strCodeDescValue)
		{
			if(strCodeDescValue.Trim() == "") return 0;

			string strCode = "";
			string strDesc = "";

			int intPos=strCodeDescValue.IndexOf("    ");
			if(intPos < 0)
			{
				strDesc = strCodeDescValue.Trim();
			}
			else
			{
				try
				{
					strCode = strCodeDescValue.Substring(0, intPos);
					strDesc = strCodeDescValue.Substring(intPos + 4, strCodeDescValue.Length - (intPos + 4));
				}
				catch
				{
					return 0;
				}
			}
			
			int intID = 0;
			
			string strSQL;

			strSQL = "SELECT ID FROM " + strTableName + " ";
            strSQL = strSQL + "WHERE " + strCodeFieldName + " = @CODE";
									
			SqlConnection cnnCustomer = new SqlConnection(RelateVariables.ConnectionString);
			SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);

            if (strCode != "")
            {
                cmdSQL.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
                cmdSQL.Parameters["@CODE"].Value = strCode;
            }

            if (strTableName != "Client" && strTableName != "Supplier")
            {
                cmdSQL.Parameters.Add(new SqlParameter("@DESCRIPTION", SqlDbType.VarChar));
                cmdSQL.Parameters["@DESCRIPTION"].Value = strDesc;
            }

			try
			{
				if(cnnCustomer.State == ConnectionState.Closed)
				{
					cnnCustomer.Open();
				}
				SqlDataReader myReader = null;
				myReader = cmdSQL.ExecuteReader();
				while(myReader.Read())
				{
					intID = Convert.ToInt32(myReader["ID"].ToString());
				}
				myReader.Close();
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				
				return intID;
			}
			catch
			{
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				return intID;
			}
		}

		/// <summary>
		/// Resolves "code    description" text to an ID in whatever way each table supports. For
		/// Supplier the code alone is used when present; otherwise the description is turned into a
		/// Name ID through GetID. For Client the code and that Name ID must both match. For other
		/// tables the code and description columns must both match. Text without a separator is
		/// treated as a bare description.
		/// </summary>
		public static int GetCodeDescID(string strTableName, String strCodeFieldName, String strDescFieldName, String strCodeDescValue)
		{
			if(strCodeDescValue.Trim()=="") return 0;


			string strCode = "";
			string strDesc = "";

			int intPos = strCodeDescValue.IndexOf("    ");
			if(intPos >= 0)
			{
				try
				{
					strCode = strCodeDescValue.Substring(0, intPos);
					strDesc = strCodeDescValue.Substring(intPos + 4, strCodeDescValue.Length - (intPos + 4));
				}
				catch
				{
					return 0;
				}
			}
			else
			{
				strDesc = strCodeDescValue.Trim();
			}
			
			int intID = 0;
			
			string strSQL;

			if (strTableName == "Client" || strTableName == "Supplier")
			{
				strSQL = "SELECT ID FROM " + strTableName;

				if (strTableName == "Supplier")
				{
					if (strCode != "")
						strSQL = strSQL + " WHERE " + strCodeFieldName + " = @CODE ";
					else
						strSQL = strSQL + " WHERE NAMEID = " + RelateFunctions.GetID("Name", "Name", strDesc).ToString();
				}
				else
				{
					if (strCode != "")
						strSQL = strSQL + " WHERE " + strCodeFieldName + " = @CODE AND NAMEID = " + RelateFunctions.GetID("Name", "Name", strDesc).ToString();
					else
						strSQL = strSQL + " WHERE NAMEID = " + RelateFunctions.GetID("Name", "Name", strDesc).ToString();
				}
			}
			else
			{
				// Here both parts must match exactly, including any extra spaces left after the
				// separator.
				strSQL = "SELECT ID FROM " + strTableName + " WHERE " + strCodeFieldName + " = @CODE AND " + strDescFieldName + " = @DESCRIPTION";
			}

			SqlConnection cnnCustomer = new SqlConnection(RelateVariables.ConnectionString);
			SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);

            if (strCode != "")
            {
                cmdSQL.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
                cmdSQL.Parameters["@CODE"].Value = strCode;
            }

			if(strTableName != "Client" && strTableName != "Supplier")
			{
				cmdSQL.Parameters.Add(new SqlParameter("@DESCRIPTION", SqlDbType.VarChar));
				cmdSQL.Parameters["@DESCRIPTION"].Value = strDesc;
			}

			try
			{
				if(cnnCustomer.State == ConnectionState.Closed)
				{
					cnnCustomer.Open();
				}
				SqlDataReader myReader = null;
				myReader = cmdSQL.ExecuteReader();
				while(myReader.Read())
				{
					intID = Convert.ToInt32(myReader["ID"].ToString());
				}
				myReader.Close();
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				
				return intID;
			}
			catch
			{
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				return intID;
			}
		}

		/// <summary>
		/// Finds a Job by its code, its NAME column and the owning client. The same code and name
		/// under another client does not match. Input without a separator returns 0 without
		/// querying.
		/// </summary>
		public static int GetJobCodeDescID(String strCodeDescValue, int intClientID)
		{
			if(strCodeDescValue.Trim()=="") return 0;

			int intPos=strCodeDescValue.IndexOf("    ");
			if(intPos<0) return 0;

			string strCode = "";
			string strDesc = "";

			try
			{
				strCode = strCodeDescValue.Substring(0, intPos);
				strDesc = strCodeDescValue.Substring(intPos + 4, strCodeDescValue.Length - (intPos + 4));
			}
			catch
			{
				return 0;
			}
			
			int intID = 0;
			
			string strSQL;

			strSQL = "SELECT ID FROM Job ";
			strSQL = strSQL + " WHERE CODE = @CODE AND NAME = @DESCRIPTION ";
			// intClientID is an int, so it is written into the SQL as plain digits.
			strSQL = strSQL + " AND CLIENTID = " + intClientID.ToString() + " ";
									
			SqlConnection cnnCustomer = new SqlConnection(RelateVariables.ConnectionString);
			SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);

			cmdSQL.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
			cmdSQL.Parameters["@CODE"].Value = strCode;
			cmdSQL.Parameters.Add(new SqlParameter("@DESCRIPTION", SqlDbType.VarChar));
			cmdSQL.Parameters["@DESCRIPTION"].Value = strDesc;

			try
			{
				if(cnnCustomer.State == ConnectionState.Closed)
				{
					cnnCustomer.Open();
				}
				SqlDataReader myReader = null;
				myReader = cmdSQL.ExecuteReader();
				while(myReader.Read())
				{
					intID = Convert.ToInt32(myReader["ID"].ToString());
				}
				myReader.Close();
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				
				return intID;
			}
			catch
			{
				cmdSQL.Dispose();
				cnnCustomer.Close();
				cnnCustomer.Dispose();
				return intID;
			}
		}

		/// <summary>
		/// Returns the text before the first four-space run. With no separator, IndexOf gives -1
		/// and Substring throws. With null input the call also throws. In both cases the catch
		/// returns an empty string.
		/// </summary>
		public static String GetCodeFromCodeDescCombo(string strCodeDescValue)
		{
			try
			{
				int intPos=strCodeDescValue.IndexOf("    ");
				return strCodeDescValue.Substring(0, intPos);
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Returns the trimmed text after the first four-space run. Text with no separator is
		/// returned whole and trimmed, so a plain description passes straight through. For example,
		/// "AB    Widget " gives "Widget".
		/// </summary>
		public static String GetDescFromCodeDescCombo(string strCodeDescValue)
		{
			if(strCodeDescValue.Trim() == "") return "";


			string strCode = "";
			string strDesc = "";

			int intPos = strCodeDescValue.IndexOf("    ");
			if(intPos >= 0)
			{
				try
				{
					strCode = strCodeDescValue.Substring(0, intPos);
					strDesc = strCodeDescValue.Substring(intPos + 4, strCodeDescValue.Length - (intPos + 4));
					return strDesc.Trim();
				}
				catch
				{
					return "";
				}
			}
			else
			{
				strDesc = strCodeDescValue.Trim();
				return strDesc;
			}
		}

		/// <summary>
		/// The text is trimmed first, so position 0 can never be a space. The result is therefore
		/// true only for a space inside the text: "A B" is true, " AB " is false. Tabs are not
		/// counted, and null gives false through the catch.
		/// </summary>
		public static bool IsSpaceExist(string strText)
		{
			try
			{
				int intCheckNo=0;
				intCheckNo=strText.Trim().IndexOf(' ');
				
				if(intCheckNo > 0)
				{	
					return true;
				}

				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Parsing follows the current culture's number format. An empty or non-numeric string
		/// throws and counts as false. A null string converts to 0, so it counts as numeric.
		/// </summary>
		public static bool IsNumeric(String strText)
		{
			try
			{
				double result = Convert.ToDouble(strText);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Only whole numbers within the Int32 range can be negative here. "-1.5", out-of-range
		/// values and non-numbers all return false, and null converts to 0 and returns false.
		/// </summary>
		public static bool IsNegative(String strText)
		{
			try
			{
				int intNo = Convert.ToInt32(strText);
				if(intNo < 0)
				{
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Both bounds are inclusive. The comparison includes the time of day, so a date later than
		/// the exact RelateSettings.PracticeYearEnd value counts as outside the year.
		/// </summary>
		public static bool IsInPracticeYear(DateTime dtDate)
		{
			DateTime dtPracticeStart = GetPracticeStartDate(RelateSettings.PracticeYearEnd);
			if (dtDate < dtPracticeStart || dtDate > RelateSettings.PracticeYearEnd)
				return false;

			return true;
		}

		/// <summary>
		/// Keeps only the text before the first line feed or carriage return and adds one space.
		/// For example, "Line1\r\nLine2" becomes "Line1 ", which is not trimmed. Text with no line
		/// break is returned trimmed.
		/// </summary>
		public static string RemoveCarriageReturn(string strInput)
		{
			int intLngth = strInput.Length;
			char[] chrData;
			char chrCount;

			bool CR = false;
			int posCR = intLngth;

			chrData = strInput.ToCharArray(0, intLngth);

			for (int intLoop = 0; intLoop < intLngth; intLoop++)
			{
				chrCount = chrData[intLoop];
				if (chrCount == '\n'  || chrCount =='\r')
				{
					CR = true;
					posCR = intLoop;
					break;
				}
			}

			if (CR)
				return strInput.Substring(0, posCR) + " ";

			return strInput.Trim();
		}

        /// <summary>
        /// strCondition is appended as-is, so it must start with WHERE when given. Any failure
        /// returns 0, the same result as an empty table.
        /// </summary>
        public static int GetRecordCount(string strTableName, string strCondition)
        {
            int intCount = 0;
            string strSQL = "SELECT COUNT(*) AS RECCOUNT from " + strTableName.Trim() + " ";
            if (strCondition.Trim() != "")
            {
                strSQL += strCondition.Trim();
            }

            SqlConnection cnnCustomer = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);

            try
            {
                if (cnnCustomer.State == ConnectionState.Open)
                {
                    cnnCustomer.Close();
                }
                cnnCustomer.Open();

                SqlDataReader myReader = null;
                myReader = cmdSQL.ExecuteReader();

                if(myReader.Read())
                {
                    intCount = Convert.ToInt32(myReader["RECCOUNT"].ToString());
                }
                myReader.Close();
                cnnCustomer.Close();
                cnnCustomer.Dispose();
                cmdSQL.Dispose();

                return intCount;
            }
            catch
            {
                cnnCustomer.Close();
                cnnCustomer.Dispose();
                cmdSQL.Dispose();
                return 0;
            }
        }

        #region GetUserLockRecordCount
        /// <summary>
        /// Counts the distinct user names in userlock. Rows with a null UserName are not counted,
        /// and any failure returns 0.
        /// </summary>
        public static int GetUserLockRecordCount()
        {
            int intCount = 0;
            string strSQL = "select Count(Distinct UserName)AS RECCOUNT from userlock";
            

            SqlConnection cnnCustomer = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand cmdSQL = new SqlCommand(strSQL, cnnCustomer);

            try
            {
                if (cnnCustomer.State == ConnectionState.Open)
                {
                    cnnCustomer.Close();
                }
                cnnCustomer.Open();

                SqlDataReader myReader = null;
                myReader = cmdSQL.ExecuteReader();

                if (myReader.Read())
                {
                    intCount = Convert.ToInt32(myReader["RECCOUNT"].ToString());
                }
                myReader.Close();
                cnnCustomer.Close();
                cnnCustomer.Dispose();
                cmdSQL.Dispose();

                return intCount;
            }
            catch
            {
                cnnCustomer.Close();
                cnnCustomer.Dispose();
                cmdSQL.Dispose();
                return 0;
            }
        }
        #endregion GetUserLockRecordCount
    }
};
