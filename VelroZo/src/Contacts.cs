/*
 * Maps one row of the Contact table to properties and back. InsertData writes a new row and reads
 * its identity into ID. UpdateDataRouting rewrites the row keyed by ID, and FetchData loads that
 * row together with the joined Name text. The strColumns list drives both the INSERT and the
 * UPDATE text, while AddParameters binds one parameter per column from the properties, so the two
 * must stay in step. Every method closes any open connection, opens it again and closes it before
 * returning, so Connection must be assigned first. Failures are caught, their message goes to
 * ErrorMsg, and the method returns false.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

namespace VelroZo
{
	/// <summary>
	/// A contact person of a client or supplier (table Contact): the Name row it is for (NameID),
	/// the owner (Type and RefID), its position, phones, e-mail and addresses.
	/// </summary>
	public class Contacts
	{
		#region ( DECALARATIONS )

		private SqlConnection sqlConn;
		private SqlCommand objSQlComm;

		/// <summary>
		/// Column names are joined by a comma and exactly one space. Both the INSERT value list and
		/// the UPDATE SET list are built by rewriting or splitting on that separator, so different
		/// spacing would break the parameter names. Every name here needs a matching parameter in
		/// AddParameters.
		/// </summary>
		private const string strColumns = "CPosition, RefID, NameID, Type, EMail1, Phone1, Phone2, Mobile1, Mobile2, Fax, Web, Other1, Other2, AddrID1, AddrID2, AddrID3, ContactType, FileAs";

		#endregion

		#region ( INSERT )

		/// <summary>
		/// Inserts the contact and reads its new ID back into ID.
		/// </summary>
		public bool InsertData()
		{
			try
			{
				if ( sqlConn.State == ConnectionState.Open ) sqlConn.Close();
				sqlConn.Open();

				// Replacing ", " with ", @" and putting "@" in front turns the column list into
				// the parameter list; for example "CPosition, RefID" becomes "@CPosition, @RefID".
				// The trailing SELECT @@IDENTITY returns the identity value last created in this
				// session, and ExecuteScalar hands it back as the first column of the first row.
				objSQlComm = new SqlCommand( "INSERT INTO Contact (" + strColumns + ") VALUES (@" + strColumns.Replace(", ", ", @") + ") SELECT @@IDENTITY AS ID", sqlConn );
				AddParameters();
				// When the statement throws, ID is not assigned and keeps its previous value.
				ID = Convert.ToInt32( objSQlComm.ExecuteScalar() );

				objSQlComm.Dispose();
				sqlConn.Close();
				return true;
			}
			catch (Exception err)
			{
				ErrorMsg = err.Message;
				sqlConn.Close();
				return false;
			}
		}

		/// <summary>
		/// A supplier's contact: inserted as a contact of Type "Supplier".
		/// </summary>
		public bool InsertDataSup()
		{
			// This overwrites whatever Type held before, so any value the caller set is replaced.
			Type = "Supplier";
			return InsertData();
		}

		#endregion

		#region ( UPDATE )

		/// <summary>
		/// Rewrites the contact row with this ID.
		/// </summary>
		public bool UpdateDataRouting()
		{
			try
			{
				if ( sqlConn.State == ConnectionState.Open ) sqlConn.Close();
				sqlConn.Open();

				string strSet = "";
				// For each column the loop appends "Col = @Col", adding the separator only after
				// the first pair, which gives "CPosition = @CPosition, RefID = @RefID, ...".
				foreach (string strColumn in strColumns.Split(new string[] { ", " }, StringSplitOptions.None))
				{
					strSet += (strSet == "" ? "" : ", ") + strColumn + " = @" + strColumn;
				}
				objSQlComm = new SqlCommand( "UPDATE Contact SET " + strSet + " WHERE ID = @ID", sqlConn );
				AddParameters();
				// @ID is bound after the column parameters because only the WHERE clause uses it.
				// When no row has this ID, nothing changes and the method still returns true.
				objSQlComm.Parameters.Add ( new SqlParameter ("@ID", SqlDbType.Int) ).Value = ID;
				objSQlComm.ExecuteNonQuery();

				objSQlComm.Dispose();
				sqlConn.Close();
				return true;
			}
			catch (Exception err)
			{
				ErrorMsg = err.Message;
				sqlConn.Close();
				return false;
			}
		}

		/// <summary>
		/// Binds one parameter for each name in strColumns from the current properties; the
		/// Position property feeds the CPosition column. Insert and update both use it, so it must
		/// be called after objSQlComm has been created.
		/// </summary>
		private void AddParameters()
		{
			objSQlComm.Parameters.Add ( new SqlParameter ("@CPosition", SqlDbType.VarChar) ).Value = Position;
			objSQlComm.Parameters.Add ( new SqlParameter ("@RefID", SqlDbType.Int) ).Value = RefID;
			objSQlComm.Parameters.Add ( new SqlParameter ("@NameID", SqlDbType.Int) ).Value = NameID;
			objSQlComm.Parameters.Add ( new SqlParameter ("@Type", SqlDbType.VarChar) ).Value = Type;
			objSQlComm.Parameters.Add ( new SqlParameter ("@EMail1", SqlDbType.VarChar) ).Value = Email1;
			objSQlComm.Parameters.Add ( new SqlParameter ("@Phone1", SqlDbType.VarChar) ).Value = Phone1;
			objSQlComm.Parameters.Add ( new SqlParameter ("@Phone2", SqlDbType.VarChar) ).Value = Phone2;
			objSQlComm.Parameters.Add ( new SqlParameter ("@Mobile1", SqlDbType.VarChar) ).Value = Mobile1;
			objSQlComm.Parameters.Add ( new SqlParameter ("@Mobile2", SqlDbType.VarChar) ).Value = Mobile2;
			objSQlComm.Parameters.Add ( new SqlParameter ("@Fax", SqlDbType.VarChar) ).Value = Fax;
			objSQlComm.Parameters.Add ( new SqlParameter ("@Web", SqlDbType.VarChar) ).Value = Web;
			objSQlComm.Parameters.Add ( new SqlParameter ("@Other1", SqlDbType.VarChar) ).Value = Other1;
			objSQlComm.Parameters.Add ( new SqlParameter ("@Other2", SqlDbType.VarChar) ).Value = Other2;
			objSQlComm.Parameters.Add ( new SqlParameter ("@AddrID1", SqlDbType.Int) ).Value = AddrID1;
			objSQlComm.Parameters.Add ( new SqlParameter ("@AddrID2", SqlDbType.Int) ).Value = AddrID2;
			objSQlComm.Parameters.Add ( new SqlParameter ("@AddrID3", SqlDbType.Int) ).Value = AddrID3;
			objSQlComm.Parameters.Add ( new SqlParameter ("@ContactType", SqlDbType.VarChar) ).Value = ContactType;
			objSQlComm.Parameters.Add ( new SqlParameter ("@FileAs", SqlDbType.VarChar) ).Value = FileAs;
		}

		#endregion

		#region ( FETCH RECORDS )

		/// <summary>
		/// Loads the contact with this ID and the text of its Name row; false when there is none.
		/// </summary>
		public bool FetchData()
		{
			SqlDataReader reader = null;
			try
			{
				if ( sqlConn.State == ConnectionState.Open ) sqlConn.Close();
				sqlConn.Open();

				// The LEFT JOIN keeps a contact whose NameID matches no Name row. ContactName is
				// then DBNull, and its ToString gives an empty Name.
				objSQlComm = new SqlCommand( "SELECT C.*, N.Name AS ContactName FROM Contact C LEFT JOIN Name N ON N.ID = C.NameID WHERE C.ID = @ID", sqlConn );
				objSQlComm.Parameters.Add ( new SqlParameter ("@ID", SqlDbType.Int) ).Value = ID;
				reader = objSQlComm.ExecuteReader();
				// Only the first matching row is read. When none matches, every property keeps its
				// previous value and the method returns false.
				bool boolFound = reader.Read();
				if ( boolFound )
				{
					Name = reader["ContactName"].ToString();
					// NULL integer columns load as 0, and NULL text columns load as empty strings
					// through ToString.
					NameID = reader["NameID"] == DBNull.Value ? 0 : Convert.ToInt32( reader["NameID"] );
					RefID = reader["RefID"] == DBNull.Value ? 0 : Convert.ToInt32( reader["RefID"] );
					Type = reader["Type"].ToString();
					Position = reader["CPosition"].ToString();
					Email1 = reader["EMail1"].ToString();
					Phone1 = reader["Phone1"].ToString();
					Phone2 = reader["Phone2"].ToString();
					Mobile1 = reader["Mobile1"].ToString();
					Mobile2 = reader["Mobile2"].ToString();
					Fax = reader["Fax"].ToString();
					Web = reader["Web"].ToString();
					Other1 = reader["Other1"].ToString();
					Other2 = reader["Other2"].ToString();
					AddrID1 = reader["AddrID1"] == DBNull.Value ? 0 : Convert.ToInt32( reader["AddrID1"] );
					AddrID2 = reader["AddrID2"] == DBNull.Value ? 0 : Convert.ToInt32( reader["AddrID2"] );
					AddrID3 = reader["AddrID3"] == DBNull.Value ? 0 : Convert.ToInt32( reader["AddrID3"] );
					ContactType = reader["ContactType"].ToString();
					// DisplayContactType starts as a copy of the stored ContactType; ContactTypeID
					// is not set here.
					DisplayContactType = ContactType;
					FileAs = reader["FileAs"].ToString();
				}
				reader.Close();
				objSQlComm.Dispose();
				sqlConn.Close();
				return boolFound;
			}
			catch (Exception err)
			{
				ErrorMsg = err.Message;
				sqlConn.Close();
				return false;
			}
		}

		#endregion

		#region ( PROPERTIES )

		/// <summary>
		/// ID is the key for FetchData and UpdateDataRouting, and it receives the new identity
		/// after InsertData.
		/// </summary>
		public int ID { get; set; }
		public int NameID { get; set; }
		public string Name { get; set; } = "";
		public int RefID { get; set; }
		public string Type { get; set; } = "";
		public string Position { get; set; } = "";
		public string Email1 { get; set; } = "";
		public string Phone1 { get; set; } = "";
		public string Phone2 { get; set; } = "";
		public string Mobile1 { get; set; } = "";
		public string Mobile2 { get; set; } = "";
		public string Fax { get; set; } = "";
		public string Web { get; set; } = "";
		public string Other1 { get; set; } = "";
		public string Other2 { get; set; } = "";
		public int AddrID1 { get; set; }
		public int AddrID2 { get; set; }
		public int AddrID3 { get; set; }
		public string ContactType { get; set; } = "";
		public int ContactTypeID { get; set; }
		public string DisplayContactType { get; set; } = "";
		public string FileAs { get; set; } = "";

		/// <summary>
		/// This is write-only. Every data method uses this connection and opens and closes it
		/// itself.
		/// </summary>
		public SqlConnection Connection
		{
			set{ sqlConn = value; }
		}

		public string ErrorMsg { get; set; } = "";

		#endregion
	}
}
