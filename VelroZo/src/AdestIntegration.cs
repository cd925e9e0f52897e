#region NameSpaces

using System;
using System.Data;
using System.Data.OleDb;

#endregion

namespace VelroZo
{
	/// <summary>
	/// This would read Adest Data;
	/// </summary>
	public class AdestIntegration
	{
		#region Public Declaration

		/// <summary>
		/// Adest Data Path
		/// </summary>
		public string AdestDataPath="";

		/// <summary>
		/// Adest Table
		/// </summary>
		public string AdestTable="";

		/// <summary>
		/// To hold Adest data
		/// </summary>
		public DataTable AdestData = null;

		/// <summary>
		/// To hold Adest drives from U_Drives Table
		/// </summary>
		public DataTable DriveData = null;
		#endregion

		#region Private Declaration

		private string strConnString ="";
		#endregion

		#region Constructor

		/// <summary>
		/// To make connection to Adest Database
		/// </summary>
		public AdestIntegration()
		{
			// AdestDataPath is still empty when this runs, so this string has no data source;
			// every public method rebuilds it after the caller sets AdestDataPath.
			strConnString = "Provider=MicroSoft.Jet.OLEDB.4.0; Data Source=" + AdestDataPath + " ";

			// The column order here must match the object array built in GetAdestClientData, since
			// rows are added by position.
			AdestData = new DataTable("AdestData");
			AdestData.Columns.Add("DocMasterID",System.Type.GetType("System.Int32"));
			AdestData.Columns.Add("LocationID",System.Type.GetType("System.Int32"));
			// Date is held as text so it can carry the dd/MM/yyyy form, or an empty string when
			// the source value is null.
			AdestData.Columns.Add("Date",System.Type.GetType("System.String"));
			AdestData.Columns.Add("ReferenceNumber",System.Type.GetType("System.Int32"));
			AdestData.Columns.Add("DocumentType",System.Type.GetType("System.String"));
			AdestData.Columns.Add("FileType",System.Type.GetType("System.String"));
			AdestData.Columns.Add("Status",System.Type.GetType("System.String"));
			AdestData.Columns.Add("DocumentPath",System.Type.GetType("System.String"));
		}
		#endregion

		#region Public Methods

		/// <summary>
		///To Test connection 
		/// </summary>
		/// <returns></returns>
		public string ConnectToAdest()
		{
			int Cnt=0; 
			string strSQL="";
			OleDbConnection oConn = null;
			OleDbCommand oComm = null;
			OleDbDataReader oRead = null;
			strConnString = "Provider=MicroSoft.Jet.OLEDB.4.0; Data Source=" + AdestDataPath + " ";
			try
			{
				oConn = new OleDbConnection(strConnString);
				// Let us Count Data in AD_SchEMA , the unavailability of Table ths dont belong to Adest database
				strSQL = "SELECT COUNT(*) As RECCNT FROM AD_SCHEMA";
				oComm = new OleDbCommand();
				oComm.CommandText = strSQL; 
				oComm.Connection = oConn; 
				oComm.Connection.Open();
				oRead = oComm.ExecuteReader();
				if (oRead.Read())
				{
					Cnt = System.Convert.ToInt32(oRead["RECCNT"].ToString());
				}
				oRead.Close();
				oConn.Close();
				oConn.Dispose();
				oComm.Dispose();
				// An empty string means success; any non-empty return is a message for the user.
				if (Cnt>0)
				{
					return "";
				}
				return "Invalid Adest Database";
			}
			catch (Exception er)
			{
				return "Error in Fetching Adest Data" ;
			}
		}

		/// <summary>
		/// To test table exist or not
		/// </summary>
		/// <returns></returns>
		public string IsTableExist()
		{
			int Cnt=0; 
			string strSQL="";
			OleDbConnection oConn = null;
			OleDbCommand oComm = null;
			OleDbDataReader oRead = null;
			strConnString = "Provider=MicroSoft.Jet.OLEDB.4.0; Data Source=" + AdestDataPath + " ";
			try
			{
				oConn = new OleDbConnection(strConnString);
				// Let us Count the AD_Categories rows for the table, none means the table is not in the Adest database
				strSQL = "SELECT COUNT(*) As RECCNT FROM AD_Categories where Tablename= @Tablename";
				oComm = new OleDbCommand();
				oComm.CommandText = strSQL; 
				oComm.Parameters.Add(new OleDbParameter("@Tablename",OleDbType.VarChar));
				oComm.Parameters["@Tablename"].Value = AdestTable.Trim();
				oComm.Connection = oConn; 
				oComm.Connection.Open();
				oRead = oComm.ExecuteReader();
				if (oRead.Read())
				{
					Cnt = System.Convert.ToInt32(oRead["RECCNT"].ToString());
				}
				oRead.Close();
				oConn.Close();
				oConn.Dispose();
				oComm.Dispose();
				if (Cnt>0)
				{
					return "";
				}
				return "Invalid Adest Database";
			}
			catch (Exception er)
			{
				return "Error in Fetching Adest Data" ;
			}
		}

		/// <summary>
		/// To get Adest data for ClientCode passed
		/// </summary>
		/// <param name="ClientCode"></param>
		/// <returns></returns>
		public DataTable GetAdestClientData(string ClientCode)
		{
			// An empty code returns the shared table unchanged, with no database call; a null code
			// is not caught here and goes on to the query.
			if (ClientCode=="")
				return AdestData;
			string strSQL="";
			OleDbConnection oConn = null;
			OleDbCommand oComm = null;
			OleDbDataReader oRead = null;
			strConnString = "Provider=MicroSoft.Jet.OLEDB.4.0; Data Source=" + AdestDataPath + " ";
			try
			{
				oConn = new OleDbConnection(strConnString);
				// The table name is concatenated into the SQL because it cannot be a parameter,
				// while the client code is passed as a parameter.
				strSQL = "SELECT DocMasterID, LocationID, [Date],Reference,  DocType,FileType,Status FROM " + AdestTable + " WHERE ClientCode=@ClientCode";
				oComm = new OleDbCommand();
				oComm.CommandText = strSQL; 
				oComm.Parameters.Add(new OleDbParameter("@ClientCode",OleDbType.VarChar));
				oComm.Parameters["@ClientCode"].Value = ClientCode;
				oComm.Connection = oConn; 
				oComm.Connection.Open();

				oRead = oComm.ExecuteReader();
				DateTime dt;
				string strDate="";
				// Rows from earlier calls are cleared first, so each call lists only this client's
				// documents.
				AdestData.Rows.Clear();
				while (oRead.Read()) 
				{
					strDate="";
					// A null Date becomes an empty string; any other value must parse as a date in
					// the current culture or the method returns null.
					if (oRead["Date"] != DBNull.Value) 
					{
						dt = System.Convert.ToDateTime(oRead["Date"].ToString());
						strDate = dt.ToString("dd/MM/yyyy");
					}
					// Reference, DocMasterID and LocationID must hold whole numbers; a null or
					// non-numeric value ends the read and the method returns null.
					AdestData.Rows.Add(new object[]{
													   System.Convert.ToInt32(oRead["DocMasterID"].ToString()),
													   System.Convert.ToInt32(oRead["LocationID"].ToString()),
													   strDate,
													   System.Convert.ToInt32(oRead["Reference"].ToString()),
													   oRead["DocType"].ToString(),
													   oRead["FileType"].ToString(),
													   oRead["Status"].ToString(),
													   ""

												   });
				}
				oRead.Close();

				// The path is fetched only when there are rows, and only the first AD_PATHS row is
				// used; with no path row every document gets an empty path.
				if (AdestData.Rows.Count >0)
				{
					string strPath="";
					oComm.CommandText = "SELECT DocumentPath from AD_PATHS";
					oRead = oComm.ExecuteReader();
					if (oRead.Read())
					{
						strPath = oRead["DocumentPath"].ToString();
					}
					oRead.Close();
					// This loop sets the path on every row read above.
					foreach (DataRow dr in AdestData.Rows)
					{
						dr["DocumentPath"] = strPath;
					}
				}
				oConn.Close();
				oConn.Dispose();
				oComm.Dispose();
				return AdestData;
			}
			catch (Exception oe)
			{
				// Null here means a database or data error, unlike the empty table returned for an
				// empty client code.
				if (oRead != null) oRead.Close();
				if (oConn != null) oConn.Close();
				return null;
			}
		}

		/// <summary>
		/// To Add adest code coloumn in clientfiles table
		/// </summary>
		/// <returns></returns>
		public string AddCustomField()
		{
			int Cnt=0; 
			string strSQL="";
			OleDbConnection oConn = null;
			OleDbCommand oComm = null;
			OleDbDataReader oRead = null;
			int CatID=0;
			strConnString = "Provider=MicroSoft.Jet.OLEDB.4.0; Data Source=" + AdestDataPath + " ";
			try
			{

				oConn = new OleDbConnection(strConnString);
				oComm = new OleDbCommand();
				oComm.Connection = oConn; 
				oComm.Connection.Open();

				// To Create Column in AD_CLIENTFILES Table
				try
				{
					strSQL="Alter Table AD_CLIENTFILES ADD ClientCode varchar(10)";
					oComm.CommandText = strSQL; 
					oComm.ExecuteNonQuery();
				}
				catch{}

				// Let us get the CatID
				try
				{
					oComm.CommandText ="Select CatID From AD_Categories Where TableName='AD_CLIENTFILES'";
					oRead = oComm.ExecuteReader();
					if (oRead.Read()) 
					{
						CatID =System.Convert.ToInt32(oRead["CatID"].ToString());
					}
					oRead.Close();
				}
				catch{}

				// With no AD_CLIENTFILES category the schema entry is skipped and the method
				// reports an invalid database.
				if (CatID>0)
				{
					try
					{
						// Each run inserts another schema row for the same field, because failures
						// are swallowed and nothing checks for an existing entry.
						strSQL="INSERT INTO AD_SCHEMA ( CatId, FieldLabel, MinLen, MaxLen, FieldType, WindowOrder, OptionId, ColumnField, AILink, AILinkOrder, Caps, ClearOnIndex, IsUnique, ComboTable, ReadOnly, GridColumnWidth, Mask, CoolLink, IndexFocus, RetrieveFocus, CounterTable, ComboEdit, IsAppend, RetrieveReadOnly, CustomFieldClass, DefaultValue ) ";
						strSQL=strSQL +  "VALUES (" + CatID.ToString() + ", 'DRIVE Client Code', 0, 10, 1, 0, 0, 'ClientCode', 0, 0, 0, 0, 0, '', 0, 30, '', 0, 0, 0, '', 0, -1, 0, '', '') ";
						oComm.CommandText = strSQL; 
						Cnt = oComm.ExecuteNonQuery();
					}
					catch{}
				}

				oConn.Close();
				oConn.Dispose();
				oComm.Dispose();
				// Cnt is set only when the schema row is inserted, so any other path that gets this
				// far returns "Invalid Adest Database".
				if (Cnt>0)
				{
					return "";
				}
				return "Invalid Adest Database";
			}
			catch (Exception er)
			{
				return "Error in Fetching Adest Data" ;
			}
		}

		/// <summary>
		/// To add drive data into Adest Data base; an error is passed on to the caller, as the
		/// drives may then be partly written or deleted
		/// </summary>
		public void AddDriveData()
		{
			string strSQL="";
			OleDbConnection oConn = null;
			OleDbCommand oComm = null;
			int MaxCatID=0;
			// Without DriveData the stored drives would be deleted with nothing to put back.
			if (DriveData == null)
				throw new InvalidOperationException("DriveData is not set");
			// The option ID is read before the menu rows for that option are deleted, so the
			// delete and the new rows use the same ID.
			int OptID = GetOptionID();
			strConnString = "Provider=MicroSoft.Jet.OLEDB.4.0; Data Source=" + AdestDataPath + " ";
			try
			{

				oConn = new OleDbConnection(strConnString);
				oComm = new OleDbCommand();
				oComm.Connection = oConn; 
				oComm.Connection.Open();

				// Deletes and column changes share one try, so a failure in any step skips the
				// steps after it without notice.
				try
				{
					// Clean the Drives
					strSQL="Delete from AI_DBCat";
					oComm.CommandText = strSQL; 
					oComm.ExecuteNonQuery();
					oComm.Parameters.Clear();

					strSQL="Delete from AD_UserMenu where OptionID=" + OptID.ToString();
					oComm.CommandText = strSQL; 
					oComm.ExecuteNonQuery();
					oComm.Parameters.Clear();
					

					// Widen the Name column
					strSQL="ALTER TABLE AI_DBCat ALTER COLUMN Name Text(100)";
					oComm.CommandText = strSQL; 
					oComm.ExecuteNonQuery();
					oComm.Parameters.Clear();
					
					// Widen the Description column
					strSQL="ALTER TABLE AD_UserMenu ALTER COLUMN Description Text(100)";
					oComm.CommandText = strSQL; 
					oComm.ExecuteNonQuery();
					oComm.Parameters.Clear();
					
				}
				catch{}

				// Let us Add Data in AI_DBCat table
				if (DriveData.Rows.Count >0)
				{
					// Since we delete the previous data lets get MAX Global ID
					MaxCatID = GetMaxParentID();
					{
						foreach ( DataRow dr in DriveData.Rows)
						{
							// The counter goes up before each insert, so no new entry reuses the
							// current maximum.
							MaxCatID++;
							strSQL="INSERT INTO AI_DBCat(Code,Name)VALUES (@Code,@Name) ";
							oComm.CommandText = strSQL; 
							oComm.Parameters.Add(new OleDbParameter("@Code",System.Data.SqlDbType.VarChar));
							oComm.Parameters["@Code"].Value = dr["Code"].ToString().Trim();
							oComm.Parameters.Add(new OleDbParameter("@Name",System.Data.SqlDbType.VarChar));
							oComm.Parameters["@Name"].Value = dr["Name"].ToString().Trim();
							oComm.ExecuteNonQuery();
							oComm.Parameters.Clear();

							strSQL="INSERT INTO AD_UserMenu(OptionID,ParentID,ChildID,Description)VALUES (@OptionID,@ParentID,@ChildID,@Description) ";
							oComm.CommandText = strSQL; 
							oComm.Parameters.Add(new OleDbParameter("@OptionID",System.Data.SqlDbType.Int));
							oComm.Parameters["@OptionID"].Value = OptID;
							oComm.Parameters.Add(new OleDbParameter("@ParentID",System.Data.SqlDbType.Int));
							oComm.Parameters["@ParentID"].Value = MaxCatID;
							oComm.Parameters.Add(new OleDbParameter("@ChildID",System.Data.SqlDbType.Int));
							oComm.Parameters["@ChildID"].Value = 0;
							oComm.Parameters.Add(new OleDbParameter("@Description",System.Data.SqlDbType.VarChar));
							oComm.Parameters["@Description"].Value = dr["Name"].ToString().Trim();
							oComm.ExecuteNonQuery();
							oComm.Parameters.Clear();
						}
					}
				}
				oConn.Close();
				oConn.Dispose();
				oComm.Dispose();
			}
			catch
			{
				if (oConn != null) oConn.Close();
				throw;
			}
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// To get Max ParentID from AD_UserMenu table
		/// </summary>
		/// <returns></returns>
		private int GetMaxParentID()
		{
			string strSQL="";
			OleDbConnection oConn = null;
			OleDbCommand oComm = null;
			OleDbDataReader oRead = null;
			int MaxID=0;
			strConnString = "Provider=MicroSoft.Jet.OLEDB.4.0; Data Source=" + AdestDataPath + " ";
			try
			{
				oConn = new OleDbConnection(strConnString);
				oComm = new OleDbCommand();
				oComm.Connection = oConn; 
				oComm.Connection.Open();
				strSQL="Select Max(ParentID) as ID from AD_UserMenu";
				oComm.CommandText = strSQL; 
				oRead =  oComm.ExecuteReader();
				if (oRead.Read()) 
				{
					// Max over an empty table gives null, and converting its empty text throws, so
					// the caught error leaves 0.
					MaxID =System.Convert.ToInt32(oRead["ID"].ToString());
				}
				oRead.Close();
			}
			catch{}
			return MaxID;
		}

		/// <summary>
		/// To get the Option ID 
		/// </summary>
		/// <returns></returns>
		private int GetOptionID()
		{
			string strSQL="";
			OleDbConnection oConn = null;
			OleDbCommand oComm = null;
			OleDbDataReader oRead = null;
			int MaxID=0;
			strConnString = "Provider=MicroSoft.Jet.OLEDB.4.0; Data Source=" + AdestDataPath + " ";
			try
			{
				oConn = new OleDbConnection(strConnString);
				oComm = new OleDbCommand();
				oComm.Connection = oConn; 
				oComm.Connection.Open();
				// Only the first matching OptionID is used; with no match or an error the result
				// is 0.
				strSQL="select OptionID from AD_Schema where ColumnField='ClientName' and CatID in(Select CatID from AD_Categories where TableName=@TableName)";
				oComm.CommandText = strSQL; 
				oComm.Parameters.Add(new OleDbParameter("@TableName",OleDbType.VarChar));
				oComm.Parameters["@TableName"].Value = AdestTable;
				oRead =  oComm.ExecuteReader();
				if (oRead.Read()) 
				{
					MaxID =System.Convert.ToInt32(oRead["OptionID"].ToString());
				}
				oRead.Close();
			}
			catch{}
			return MaxID;
		}
		#endregion
	}

}
