/*
 * Stores and loads one set of mail merge settings in the MailMergeSettings table, and writes the
 * footer fields of the Settings table, all through the class's shared Connection. Failures are
 * written to ErrorMsg and signalled by a false return rather than by exceptions.
 * InsertMailMergeData clears the table through DeleteMailMergeSettings and then inserts the
 * current property values. FetchMailMergeData reads the first returned row back into the same
 * properties. The boolean flags are written as "Yes" or "No" text and turned back into bools by
 * ConvertToBool when read. Each method opens the connection when it needs to and leaves it open
 * afterwards.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
    /// This is a class that is used for access to the 
    /// MailMergeSettings and Settings database table
	/// </summary>
	public partial class clsSettings
	{
		/// <summary>
		/// Returns true once the insert has run. Returns false, with ErrorMsg set, if adding
		/// parameters or executing the command throws.
		/// </summary>
		public bool InsertMailMergeData()
		{
			// Old rows are removed first so that FetchMailMergeData, which reads only the first
			// returned row, picks up this save rather than an earlier one.
			DeleteMailMergeSettings();
			// This parses as (State == Open) == false, so the connection is opened in every state
			// except Open.
			if (Connection.State == ConnectionState.Open == false)
				Connection.Open();

			SqlCommand cmd = new SqlCommand();
			cmd.Connection   = Connection;
			
			try
			{
				cmd.CommandText  = " INSERT INTO MailMergeSettings ";
                cmd.CommandText += "(Output,ClientPos,JobPos,OfficePos,DepartmentPos,YearPos,";
                cmd.CommandText += "FolderStructure,UseClientName,ClientNameFirst,UseJobName,JobNameFirst ) ";
                cmd.CommandText += "VALUES ";
                cmd.CommandText += "(@Output,@ClientPos,@JobPos,@OfficePos,@DepartmentPos,@YearPos,";
                cmd.CommandText += "@FolderStructure,@UseClientName,@ClientNameFirst,@UseJobName,@JobNameFirst ) ";

                // These parameter names must match the placeholders in CommandText. The six
                // position values are passed as they are; the five flags are added below as text.
                cmd.Parameters.Add(new SqlParameter("@Output", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ClientPos", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JobPos", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@OfficePos", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@DepartmentPos", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@YearPos", SqlDbType.Int));
                
                cmd.Parameters["@Output"].Value = Output;
                cmd.Parameters["@ClientPos"].Value = ClientPos;
                cmd.Parameters["@JobPos"].Value = JobPos;
                cmd.Parameters["@OfficePos"].Value = OfficePos;
                cmd.Parameters["@DepartmentPos"].Value = DepartmentPos;
                cmd.Parameters["@YearPos"].Value = YearPos;

                // Each flag is stored as "Yes" or "No". ConvertToBool treats only an exact "Yes"
                // as true, so a change of spelling here would make every flag read back as false.
                if (FolderStructure == true)
                {
                   cmd.Parameters.Add(new SqlParameter("@FolderStructure", SqlDbType.VarChar));
                   cmd.Parameters["@FolderStructure"].Value = "Yes";
                }
                else
                {
                    cmd.Parameters.Add(new SqlParameter("@FolderStructure", SqlDbType.VarChar));
                    cmd.Parameters["@FolderStructure"].Value = "No";
                }
                
                if (UseClientName == true)
                {
                    cmd.Parameters.Add(new SqlParameter("@UseClientName", SqlDbType.VarChar));
                   cmd.Parameters["@UseClientName"].Value = "Yes";
                }
                else
                {
                    cmd.Parameters.Add(new SqlParameter("@UseClientName", SqlDbType.VarChar));
                    cmd.Parameters["@UseClientName"].Value = "No";
                }

                if (ClientNameFirst == true)
                {
                    cmd.Parameters.Add(new SqlParameter("@ClientNameFirst", SqlDbType.VarChar));
                   cmd.Parameters["@ClientNameFirst"].Value = "Yes";
                }
                else
                {
                    cmd.Parameters.Add(new SqlParameter("@ClientNameFirst", SqlDbType.VarChar));
                    cmd.Parameters["@ClientNameFirst"].Value = "No";
                }

                if (UseJobName == true)
                {
                    cmd.Parameters.Add(new SqlParameter("@UseJobName", SqlDbType.VarChar));
                   cmd.Parameters["@UseJobName"].Value = "Yes";
                }
                else
                {
                    cmd.Parameters.Add(new SqlParameter("@UseJobName", SqlDbType.VarChar));
                    cmd.Parameters["@UseJobName"].Value = "No";
                }

                if (JobNameFirst == true)
                {
                    cmd.Parameters.Add(new SqlParameter("@JobNameFirst", SqlDbType.VarChar));
                   cmd.Parameters["@JobNameFirst"].Value = "Yes";
                }
                else
                {
                    cmd.Parameters.Add(new SqlParameter("@JobNameFirst", SqlDbType.VarChar));
                    cmd.Parameters["@JobNameFirst"].Value = "No";
                }

                cmd.ExecuteNonQuery();

                cmd.Parameters.Clear();
				cmd.Dispose();
				return true;
			}
			catch(Exception eSql)
			{
				// ToString keeps the exception type, message and stack trace, not only the
				// message.
				ErrorMsg = eSql.ToString();
				cmd.Dispose();
				return false;
			}   			

		}
		#region DeleteMailMergeSettings
		/// <summary>
		/// Empties the whole table. The method returns nothing, so a failure is only recorded in
		/// ErrorMsg, and the caller goes on to insert regardless.
		/// </summary>
		private void DeleteMailMergeSettings()
		{
			if (Connection.State == ConnectionState.Open == false)
				Connection.Open();

			SqlCommand cmd = new SqlCommand();
			cmd.Connection   = Connection;
			
			try
			{
				cmd.CommandText     = "Delete From MailMergeSettings ";
				cmd.ExecuteNonQuery();
				cmd.Dispose();
			}
			catch(Exception eSql)
			{
				ErrorMsg = eSql.ToString();
				cmd.Dispose();
			}   
		}
		#endregion

		
        /// <summary>
        /// Fetch the last stored mail merge settings
        /// </summary>
		public bool FetchMailMergeData()
		{
			if (Connection.State == ConnectionState.Open == false)
				Connection.Open();

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = Connection;
			SqlDataReader reader = null;

			try
			{
				// There is no ORDER BY, so Read below takes whichever row the server returns
				// first.
				cmd.CommandText	    = "Select * From MailMergeSettings ";			
				reader				= cmd.ExecuteReader();

				// If the table is empty, every property keeps its current value and the method
				// still returns true.
				if (reader.Read()==true)
				{
					Output              = reader["Output"].ToString();
					// A NULL column becomes an empty string through ToString. Convert.ToInt32 then
					// throws a FormatException, which the catch turns into a false return.
					ClientPos           = Convert.ToInt32(reader["ClientPos"].ToString());
					JobPos              = Convert.ToInt32(reader["JobPos"].ToString());
					OfficePos           = Convert.ToInt32(reader["OfficePos"].ToString());
					DepartmentPos       = Convert.ToInt32(reader["DepartmentPos"].ToString());
					YearPos             = Convert.ToInt32(reader["YearPos"].ToString());
                    // For example, "Yes" gives true, while "yes", "No" or a NULL (empty string)
                    // all give false.
                    FolderStructure     = ConvertToBool(reader["FolderStructure"].ToString());
                    UseClientName       = ConvertToBool(reader["UseClientName"].ToString());
                    ClientNameFirst     = ConvertToBool(reader["ClientNameFirst"].ToString());
                    UseJobName          = ConvertToBool(reader["UseJobName"].ToString());
                    JobNameFirst        = ConvertToBool(reader["JobNameFirst"].ToString());
				}

				reader.Close();
				cmd.Dispose();

			}
			catch(Exception eSql)
			{
				ErrorMsg = eSql.ToString();
				// The reader is still null if ExecuteReader itself threw, so it is closed only
				// when it was created.
				if (reader != null)
					reader.Close();
				cmd.Dispose();
				return false;
			}

			return true;
		}
		#region ConvertToBool
        /// <summary>
        /// Convert string "yes" or "no" to equivalent bool values
        /// </summary>
		private bool ConvertToBool(string status)
		{
			// The comparison is case-sensitive and exact, so null, empty, "YES" and "yes " with a
			// trailing space all return false.
			if (status == "Yes")
				return true;			
			else
				return false;
			
		}
		#endregion
        
        /// <summary>
        /// update the footer data - global footer setting, html footer and footer
        /// </summary>
        public bool UpdateFooterData()
        {
            // The UPDATE has no WHERE clause, so the three footer columns are set on every row of
            // Settings.
            string strSql;

            // The wait cursor stays up for the whole update. The finally block puts back the
            // default cursor on both success and failure.
            Cursor.Current = Cursors.WaitCursor;

            strSql = "UPDATE SETTINGS SET ";
            strSql += "FooterText=@FooterText,FooterTextHTML=@FooterTextHTML,UseGlobalFooter=@UseGlobalFooter ";

            SqlCommand cmd = null;
            SqlTransaction transaction = null;
            try
            {
                cmd = new SqlCommand(strSql, Connection);

                // Unlike the other methods, this one opens the connection only when it is Closed.
                // Other states are passed to ExecuteNonQuery as they are.
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }

                cmd.Parameters.Add(new SqlParameter("@FooterText", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FooterTextHTML", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseGlobalFooter", SqlDbType.VarChar));

                cmd.Parameters["@FooterText"].Value = FooterText;
                cmd.Parameters["@FooterTextHTML"].Value = FooterTextHTML;
                cmd.Parameters["@UseGlobalFooter"].Value = UseGlobalFooter;

                // Only a SqlException is caught and turned into a false return. Any other
                // exception passes to the caller after the finally block has run.
                cmd.ExecuteNonQuery();
            }
            catch (SqlException eSql)
            {
                ErrorMsg = eSql.ToString();
                cmd.Dispose();
                return false;
            }
            finally
            {
                cmd.Dispose();
                Cursor.Current = Cursors.Default;
            }

            return true;
        }
	}
}
