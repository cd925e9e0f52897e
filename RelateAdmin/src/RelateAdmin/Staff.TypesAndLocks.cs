/*
 * Reads and rewrites staff records in a SQL Server database and manages the lock rows that guard
 * staff editing and user logons. Nearly every method shares the class-level connection, command,
 * reader and SQL string fields, so they run one at a time, and each usually closes and reopens the
 * connection before its query. Failures are caught and recorded in the error message and error
 * type fields instead of being thrown, so callers must check a false, empty or zero result. The
 * type-change methods run inside a single transaction. They move every reference from one staff ID
 * to another, table by table, using IsStaffExists on the same transactional command, and update
 * the staff's own type last so that everything commits or rolls back together.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace RelateAdmin
{
	public partial class Staff
	{
		#region Public methods

		/// <summary>
		/// Returns the name of the partner linked to the given staff ID, or an empty string. If no
		/// row matches, the lookup is made with partner ID 0. A NULL PartnerID gives an empty
		/// string, which Convert.ToInt32 rejects, so the catch block records the error and the
		/// empty result is returned.
		/// </summary>
		public string GetPartner(int intStaffID)
		{
			string strPartner="";
			int intPartnerID=0;
			strSQL="SELECT PartnerID from Staff where ID = @ID";

			try 
			{
				objCommand=new SqlCommand(strSQL,this.objConnection);
				if (objCommand.Connection.State!=ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
				this.AddIntParameter(this.objCommand,"@ID",intStaffID);

				objCommand.Connection.Open();
				// If more than one row came back, the last row read would win, because each row
				// overwrites intPartnerID.
				this.objReader=objCommand.ExecuteReader();
				while (this.objReader.Read())
				{
					intPartnerID=Convert.ToInt32(objReader["PartnerID"].ToString());
				}
				// The reader is closed and the command disposed before GetStaffName runs, because
				// that method replaces the shared command and reader fields and closes and reopens
				// the same connection.
				this.objReader.Close();
				this.objCommand.Dispose();
				strPartner=this.GetStaffName(intPartnerID);
			}
			catch(Exception err)
			{
				strErrMsg=err.ToString();
				strErrType="System";
			}
			return strPartner;

		}

		/// <summary>
		/// Same lookup as GetPartner, but the partner is formatted by GetStaffCodeAndName as the
		/// trimmed code and name separated by four spaces.
		/// </summary>
		public string GetPartnerCodeAndName(int intStaffID)
		{
			string strPartner="";
			int intPartnerID=0;
			strSQL="SELECT PartnerID from Staff where ID = @ID";

			try 
			{
				objCommand=new SqlCommand(strSQL,this.objConnection);
				if (objCommand.Connection.State!=ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
				this.AddIntParameter(this.objCommand,"@ID",intStaffID);

				objCommand.Connection.Open();
				this.objReader=objCommand.ExecuteReader();
				while (this.objReader.Read())
				{
					intPartnerID=Convert.ToInt32(objReader["PartnerID"].ToString());
				}
				this.objReader.Close();
				this.objCommand.Dispose();
				strPartner=this.GetStaffCodeAndName(intPartnerID);
			}
			catch(Exception err)
			{
				strErrMsg=err.ToString();
				strErrType="System";
			}
			return strPartner;

		}



		/// <summary>
		/// Counts the rows in the given table whose given column equals the staff ID, and returns
		/// true when there is at least one. The table and column names are joined into the SQL
		/// text, so only the ID is a parameter; the callers here pass fixed literals. The command
		/// passed in is reused, so the query runs on its connection and transaction. An error also
		/// returns false, and the caller then skips the related update.
		/// </summary>
		private bool IsStaffExists(string strTableName, string strFieldName, int intStfID, SqlCommand objTranCommand)
		{
			int intReccount=0;
			try
			{
				objTranCommand.CommandText="SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where " + strFieldName + " = @StaffID";
				AddIntParameter(objTranCommand,"@StaffID",intStfID);
				this.objReader=objTranCommand.ExecuteReader();
				if (objReader.Read())
				{
					intReccount=Convert.ToInt32(objReader["RECCOUNT"].ToString());
				}
				objReader.Close();
				// The parameters are cleared so the caller can add its own @StaffID and
				// @AlterStaffID to the same command without duplicate names.
				objTranCommand.Parameters.Clear();
				if (intReccount > 0) return true;
				else return false;
			}
			catch (Exception err)
			{
				strErrMsg=err.ToString();
				strErrType="System";
				return false;
			}
		}
		
		/// <summary>
		/// Moves every Partner or Manager reference from intStfID to intAlterStaffID, then sets
		/// intStfID's StaffType to strNewStaffType, all in one transaction. Both staff must
		/// currently have the same non-blank type. For example, moving Partner 5 to Partner 8
		/// rewrites every PartnerID and OrgPartnerID of 5 to 8 in Client, Staff, Job, RecurringJob
		/// and WorkSchedule, and only then changes staff 5's type. For other types, only the type
		/// itself is updated.
		/// </summary>
		public bool ChangeStaffType (int intStfID, int intAlterStaffID, string strNewStaffType)
		{
			try
			{
				string strCurStaffType="";
				string strAlterStaffType="";
				// The shared connection is closed and reopened so the transaction starts on a
				// fresh open connection.
				if (this.objConnection.State==ConnectionState.Open) this.objConnection.Close();
				this.objConnection.Open();
				this.objTransaction=this.objConnection.BeginTransaction();
				this.objCommand=new SqlCommand();
				this.objCommand.Transaction=this.objTransaction;
				this.objCommand.Connection=this.objConnection;
				this.objCommand.CommandText="SELECT StaffType from Staff Where ID = @StfID";
				this.AddIntParameter(this.objCommand,"@StfID",intStfID);
				this.objReader=this.objCommand.ExecuteReader();
				if (this.objReader.Read()) strCurStaffType=this.objReader["StaffType"].ToString();
				this.objReader.Close();
				this.objCommand.Parameters.Clear();
				// A missing staff row also leaves the type empty, so an unknown ID fails here with
				// a validation error and the transaction is rolled back.
				if (strCurStaffType.Trim().Length==0)
				{
					strErrMsg="No StaffType Found for this Staff";
					strErrType="Validation";
					this.objTransaction.Rollback();
					this.objCommand.Dispose();
					return false;
				}
				this.objCommand.CommandText="SELECT StaffType from Staff Where ID = @AlterStaffID";
				this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
				this.objReader=this.objCommand.ExecuteReader();
				if (this.objReader.Read()) strAlterStaffType=this.objReader["StaffType"].ToString();
				this.objReader.Close();
				this.objCommand.Parameters.Clear();
				// If the alternative staff ID has no row, its type stays empty and the comparison
				// fails. This blocks moving work to a nonexistent staff member.
				if (strCurStaffType!=strAlterStaffType)
				{
					strErrMsg="Alternative Staff is not of same rank";
					strErrType="Validation";
					this.objTransaction.Rollback();
					this.objCommand.Dispose();
					return false;
				}
				// Each existence check runs before its UPDATE, so statements for tables with no
				// references are skipped. Every block clears its parameters so the next check and
				// update can add the same names again.
				if (strCurStaffType=="Partner")
				{
					if (IsStaffExists("Client","PartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Client Set PartnerID = @AlterStaffID Where PartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Client","OrgPartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Client Set OrgPartnerID = @AlterStaffID Where OrgPartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Staff","PartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Staff Set PartnerID = @AlterStaffID Where PartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Job","OrgPartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Job Set OrgPartnerID = @AlterStaffID Where OrgPartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Job","PartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Job Set PartnerID = @AlterStaffID Where PartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("RecurringJob","OrgPartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE RecurringJob Set OrgPartnerID = @AlterStaffID Where OrgPartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("RecurringJob","PartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE RecurringJob Set PartnerID = @AlterStaffID Where PartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("WorkSchedule","PartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE WorkSchedule Set PartnerID = @AlterStaffID Where PartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
				}
				// The Manager branch covers ManagerID in four tables and also LeadManagerID in
				// WorkSchedule. The Partner branch has no LeadManagerID.
				if (strCurStaffType=="Manager")
				{
					if (IsStaffExists("Client","ManagerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Client Set ManagerID = @AlterStaffID Where ManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Staff","ManagerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Staff Set ManagerID = @AlterStaffID Where ManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Job","ManagerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Job Set ManagerID = @AlterStaffID Where ManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("RecurringJob","ManagerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE RecurringJob Set ManagerID = @AlterStaffID Where ManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("WorkSchedule","ManagerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE WorkSchedule Set ManagerID = @AlterStaffID Where ManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("WorkSchedule","LeadManagerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE WorkSchedule Set LeadManagerID = @AlterStaffID Where LeadManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@AlterStaffID",intAlterStaffID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
				}
				// The staff's own type changes only after all references have moved, so the commit
				// applies every change together or none at all.
				this.objCommand.CommandText="UPDATE Staff Set StaffType = @StaffType Where ID = @StaffID";
				AddCharParameter(this.objCommand,"@StaffType",strNewStaffType);
				AddIntParameter(this.objCommand,"@StaffID",intStfID);
				this.objCommand.ExecuteNonQuery();
				this.objCommand.Parameters.Clear();
				this.objTransaction.Commit();
				this.objCommand.Dispose();
				return true;
			}
			catch (Exception err)
			{
				strErrMsg=err.ToString();
				strErrType="System";
				// The rollback runs only while the transaction still has a connection.
				// SqlTransaction.Connection becomes null after a commit or rollback, so a second
				// rollback is avoided.
				if (this.objTransaction!=null && this.objTransaction.Connection!=null) this.objTransaction.Rollback();
				if (this.objCommand!=null) this.objCommand.Dispose();
				return false;
			}


		}

		/// <summary>
		/// Runs the same transactional sequence as ChangeStaffType but takes no alternative staff.
		/// In the Partner branch, Client rows of this partner also get ManagerID set from the
		/// intManagerID field. In the Manager branch, each row managed by this staff gets ManagerID
		/// (or LeadManagerID) set to 0 and PartnerID set to this staff ID. The new type is written
		/// last and then the transaction commits.
		/// </summary>
		public bool ResuffleStaffType(int intStfID, string strNewStaffType)
		{
			try
			{
				string strCurStaffType="";
				string strAlterStaffType="";
				if (this.objConnection.State==ConnectionState.Open) this.objConnection.Close();
				this.objConnection.Open();
				this.objTransaction=this.objConnection.BeginTransaction();
				this.objCommand=new SqlCommand();
				this.objCommand.Transaction=this.objTransaction;
				this.objCommand.Connection=this.objConnection;
				this.objCommand.CommandText="SELECT StaffType from Staff Where ID = @StfID";
				this.AddIntParameter(this.objCommand,"@StfID",intStfID);
				this.objReader=this.objCommand.ExecuteReader();
				if (this.objReader.Read()) strCurStaffType=this.objReader["StaffType"].ToString();
				this.objReader.Close();
				this.objCommand.Parameters.Clear();
				if (strCurStaffType.Trim().Length==0)
				{
					strErrMsg="No StaffType Found for this Staff";
					strErrType="Validation";
					this.objTransaction.Rollback();
					this.objCommand.Dispose();
					return false;
				}
				// This second read uses the same ID as the first one, so both values come from the
				// same row.
				this.objCommand.CommandText="SELECT StaffType from Staff Where ID = @StaffID";
				this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
				this.objReader=this.objCommand.ExecuteReader();
				if (this.objReader.Read()) strAlterStaffType=this.objReader["StaffType"].ToString();
				this.objReader.Close();
				this.objCommand.Parameters.Clear();
				if (strCurStaffType!=strAlterStaffType)
				{
					strErrMsg="Alternative Staff is not of same rank";
					strErrType="Validation";
					this.objTransaction.Rollback();
					this.objCommand.Dispose();
					return false;
				}
				if (strCurStaffType=="Partner")
				{
					if (IsStaffExists("Client","PartnerID",intStfID,this.objCommand))
					{
						// intManagerID is a class field, so it must be set before this call. It is
						// applied to every Client row whose PartnerID is this staff.
						this.objCommand.CommandText="UPDATE Client Set ManagerID=@ManagerID, PartnerID = @StaffID Where PartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@ManagerID",intManagerID);
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Client","OrgPartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Client Set OrgPartnerID = @StaffID Where OrgPartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Staff","PartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Staff Set PartnerID = @StaffID Where PartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Job","OrgPartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Job Set OrgPartnerID = @StaffID Where OrgPartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Job","PartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Job Set PartnerID = @StaffID Where PartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("RecurringJob","OrgPartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE RecurringJob Set OrgPartnerID = @StaffID Where OrgPartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("RecurringJob","PartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE RecurringJob Set PartnerID = @StaffID Where PartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("WorkSchedule","PartnerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE WorkSchedule Set PartnerID = @StaffID Where PartnerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
				}
				if (strCurStaffType=="Manager")
				{
					if (IsStaffExists("Client","ManagerID",intStfID,this.objCommand))
					{
						// ManagerID is cleared to 0 and the former manager becomes PartnerID on
						// these rows. For example, Job rows with ManagerID 12 end up with
						// ManagerID 0 and PartnerID 12.
						this.objCommand.CommandText="UPDATE Client Set ManagerID = 0, PartnerID=@StaffID Where ManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Staff","ManagerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Staff Set ManagerID = 0, PartnerID=@StaffID Where ManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("Job","ManagerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE Job Set ManagerID = 0, PartnerID=@StaffID Where ManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("RecurringJob","ManagerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE RecurringJob Set ManagerID = 0, PartnerID=@StaffID Where ManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("WorkSchedule","ManagerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE WorkSchedule Set ManagerID = 0, PartnerID=@StaffID Where ManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
					if (IsStaffExists("WorkSchedule","LeadManagerID",intStfID,this.objCommand))
					{
						this.objCommand.CommandText="UPDATE WorkSchedule Set LeadManagerID = 0, PartnerID=@StaffID Where LeadManagerID = @StaffID";
						this.AddIntParameter(this.objCommand,"@StaffID",intStfID);
						this.objCommand.ExecuteNonQuery();
						this.objCommand.Parameters.Clear();
					}
				}
				this.objCommand.CommandText="UPDATE Staff Set StaffType = @StaffType Where ID = @StaffID";
				AddCharParameter(this.objCommand,"@StaffType",strNewStaffType);
				AddIntParameter(this.objCommand,"@StaffID",intStfID);
				this.objCommand.ExecuteNonQuery();
				this.objCommand.Parameters.Clear();
				this.objTransaction.Commit();
				this.objCommand.Dispose();
				return true;
			}
			catch (Exception err)
			{
				strErrMsg=err.ToString();
				strErrType="System";
				if (this.objTransaction!=null && this.objTransaction.Connection!=null) this.objTransaction.Rollback();
				if (this.objCommand!=null) this.objCommand.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Returns false as soon as any listed table still refers to this staff through a partner
		/// or manager column that matches the staff type in the strStaffType field. Types other
		/// than Partner and Manager are always changeable. It calls a three-argument IsStaffExists
		/// overload without a transactional command, and uses this object's intID.
		/// </summary>
		public bool IsStaffTypeChangeable()
		{
			if (strStaffType=="Partner")
			{
				if (IsStaffExists("Client","PartnerID", this.intID)) return false;
				if (IsStaffExists("Client","OrgPartnerID", this.intID)) return false;
				if (IsStaffExists("Staff","PartnerID", this.intID)) return false;
				if (IsStaffExists("Job","OrgPartnerID", this.intID)) return false;
				if (IsStaffExists("Job","PartnerID", this.intID)) return false;
				if (IsStaffExists("RecurringJob","OrgPartnerID", this.intID)) return false;
				if (IsStaffExists("RecurringJob","PartnerID", this.intID)) return false;
				if (IsStaffExists("WorkSchedule","PartnerID", this.intID)) return false;
			}
			if (strStaffType=="Manager")
			{
				if (IsStaffExists("Client","ManagerID", this.intID)) return false;
				if (IsStaffExists("Staff","ManagerID", this.intID)) return false;
				if (IsStaffExists("Job","ManagerID", this.intID)) return false;
				if (IsStaffExists("RecurringJob","ManagerID", this.intID)) return false;
				if (IsStaffExists("WorkSchedule","ManagerID", this.intID)) return false;
				if (IsStaffExists("WorkSchedule","LeadManagerID", this.intID)) return false;
			}
			return true;
		}

		/// <summary>
		/// Looks up a staff ID by code and returns 0 when no row matches or an error occurs. Unlike
		/// its siblings, this method never opens the connection, so objConnection must already be
		/// open before the call.
		/// </summary>
		private int GetID(string strStaffCode)
		{
			int intID=0;
			strSQL="SELECT ID from Staff Where Code = @Code";
			try
			{
				objCommand=new SqlCommand(strSQL,objConnection);
				this.AddCharParameter(this.objCommand,"@Code",strStaffCode);
				objReader=objCommand.ExecuteReader();
				if (objReader.Read())
				{
					intID=Convert.ToInt32(objReader["ID"].ToString());
				}
				objReader.Close();
				objCommand.Dispose();
			}
			catch(Exception err)
			{
				strErrMsg=err.ToString();
				strErrType="System";
			}
			return intID;
		}

		private double ConvertString(string strValue)
		{
			strValue=strValue.Trim();
			double dblValue=0;
			if (strValue.Length > 0)
			{
				dblValue=Convert.ToDouble(strValue);
			}
			return dblValue;
		}



		/// <summary>
		/// Returns the Qualification description for an ID, or an empty string when there is no row
		/// or an error occurs. If several rows match, the last one read wins.
		/// </summary>
		public string GetQualification(int iID)
		{
			string strQual="";
			strSQL="SELECT Description from Qualification where ID = @ID";

			try 
			{
				objCommand=new SqlCommand(strSQL,this.objConnection);
				if (objCommand.Connection.State!=ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
				objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objCommand.Parameters["@ID"].Value=iID;

				objCommand.Connection.Open();
				this.objReader=objCommand.ExecuteReader();
				while (this.objReader.Read())
				{
					strQual=objReader["Description"].ToString();
				}
				this.objReader.Close();
				this.objCommand.Dispose();
			}
			catch(Exception err)
			{
				strErrMsg=err.ToString();
				strErrType="System";
			}
			return strQual;

		}

		/// <summary>
		/// Returns the staff name for an ID, or an empty string. Because it replaces the shared
		/// command and reader fields and closes and reopens the connection, callers must finish
		/// with their own reader before calling it.
		/// </summary>
		private string GetStaffName(int iStaffID)
		{
			string strStaffName="";
			strSQL="SELECT Name from Staff where ID = @ID";

			try 
			{
				objCommand=new SqlCommand(strSQL,this.objConnection);
				if (objCommand.Connection.State!=ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
				objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objCommand.Parameters["@ID"].Value=iStaffID;

				objCommand.Connection.Open();
				this.objReader=objCommand.ExecuteReader();
				while (this.objReader.Read())
				{
					strStaffName=objReader["Name"].ToString();
				}
				this.objReader.Close();
				this.objCommand.Dispose();
			}
			catch(Exception err)
			{
				strErrMsg=err.ToString();
				strErrType="System";
			}
			return strStaffName;

		}

		/// <summary>
		/// Builds the trimmed code and the trimmed name separated by four spaces. For example, code
		/// "S01  " and name "Name " give "S01    Name". The result is empty when no row matches.
		/// </summary>
		private string GetStaffCodeAndName(int iStaffID)
		{
			string strCodeAndName="";
			string strCode="";
			string strName="";
			strSQL="SELECT Code, Name from Staff where ID = @ID";

			try 
			{
				objCommand=new SqlCommand(strSQL,this.objConnection);
				if (objCommand.Connection.State!=ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
				objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objCommand.Parameters["@ID"].Value=iStaffID;

				objCommand.Connection.Open();
				this.objReader=objCommand.ExecuteReader();
				while (this.objReader.Read())
				{
					strCode=objReader["Code"].ToString();
					strName=objReader["Name"].ToString();
					strCodeAndName=strCode.Trim() + "    " + strName.Trim();
				}
				this.objReader.Close();
				this.objCommand.Dispose();
			}
			catch(Exception err)
			{
				strErrMsg=err.ToString();
				strErrType="System";
			}
			return strCodeAndName;

		}

		
		/// <summary>
		/// Inserts a lock row with code "ST" for this staff ID on behalf of LastChangedBy. The
		/// result of Insertlock decides the return value. On failure, ErrorMsg is set to the lock's
		/// own message followed by the staff name. ReleaseLock must use the same user, code and ID
		/// to remove the lock.
		/// </summary>
		public bool SetLock()
		{
			try
			{
				UserLock objLock = new UserLock();
				objLock.Connection = this.Connection; 
				objLock.UserID = this.LastChangedBy;
				objLock.LockCode = "ST";
				objLock.LockUNO =this.ID;
				bool blnSuccess = objLock.Insertlock();
				string strReason = "";
				// The name is looked up before the result is checked, so the lookup runs even on
				// success. On the failure path it supplies the name used in the message.
				strReason = this.GetStaffName(this.ID);
				if (!blnSuccess)
				{
					this.ErrorMsg = objLock.ErrorMsg + "Staff : " + strReason;
					return false;
				}
				else
				{
					return true;
				}
			}
			catch(Exception err)
			{
				this.ErrorMsg = err.ToString();
				return false;
			}
		}
				
		/// <summary>
		/// Builds a UserLock with the same user, code "ST" and staff ID as SetLock and returns the
		/// result of Releaselock. An exception gives false with the text in ErrorMsg.
		/// </summary>
		public bool ReleaseLock()
		{
			try
			{
				UserLock objLock = new UserLock();
				objLock.Connection = this.Connection; 
				objLock.UserID = this.LastChangedBy;
				objLock.LockCode = "ST";
				objLock.LockUNO =this.ID;
				return objLock.Releaselock();
			}
			catch(Exception err)
			{
				this.ErrorMsg = err.ToString();
				return false;
			}
		}

		/// <summary>
		/// Takes a logon lock with code "LS" for this staff ID. Before inserting, it gets the
		/// machine name from the lock object and passes it with the staff ID to
		/// RemoveUnNecessaryLock. When the insert fails, the message reports the staff name and the
		/// lock object's MachineName.
		/// </summary>
		public bool SetLogonUserLock()
		{
			try
			{
				UserLock objLock = new UserLock();
				objLock.Connection = this.Connection; 
				objLock.UserID = this.LastChangedBy;
				objLock.LockCode = "LS";
				objLock.LockUNO =this.ID;
				string strMachineName = objLock.GetMachineName();
				objLock.RemoveUnNecessaryLock(strMachineName,this.ID);
				bool blnSuccess = objLock.Insertlock();
				string strReason = "";
				strReason = this.GetStaffName(this.ID);
				if (!blnSuccess)
				{
					this.ErrorMsg =  "User : " + strReason + "\nhas already logged on\nfrom Machine : " + objLock.MachineName;
					return false;
				}
				else
				{
					return true;
				}
			}
			catch(Exception err)
			{
				this.ErrorMsg = err.ToString();
				return false;
			}
		}

		/// <summary>
		/// Writes the two version strings held in strVersion1 and strVersion2. IsExist decides
		/// between an update and an insert, so the call can be repeated. Errors go only to
		/// ErrorMsg, because the method returns nothing.
		/// </summary>
		public void SetApplicationVersion()
		{

			try
			{
				UserLock objLock = new UserLock();
				objLock.Connection = this.Connection; 
				objLock.Version       =this.strVersion1;
				objLock.Version2      = this.strVersion2;
								
				if (objLock.IsExist())
					objLock.UpdateApplicationVersion();
				else
					objLock.InsertApplicationVersion();
			}
			catch(Exception err)
			{
				this.ErrorMsg = err.ToString();
			
			}
		}


		/// <summary>
		/// Releases the "LS" logon lock using the same user, code and staff ID that
		/// SetLogonUserLock inserted.
		/// </summary>
		public bool ReleaseLogonUserLock()
		{
			try
			{
				UserLock objLock = new UserLock();
				objLock.Connection = this.Connection; 
				objLock.UserID = this.LastChangedBy;
				objLock.LockCode = "LS";
				objLock.LockUNO =this.ID;
				return objLock.Releaselock();
			}
			catch(Exception err)
			{
				this.ErrorMsg = err.ToString();
				return false;
			}
		}
		
		/// <summary>
		/// Returns, as text, the highest number that follows strPrefix in numeric staff codes. It
		/// returns "0" when no code matches, and null after an SqlException. For example, with
		/// prefix "ST" the prefix length is 2 and the digits start at position 3, so codes "ST007"
		/// and "ST012" give "12".
		/// </summary>
		public string GetUniqueNumber(string strPrefix)
		{
			string strMaxStaffNo="0";
			int lngPrefixLength=0;
			int lngSteps=0;

			lngPrefixLength=strPrefix.Length;
			lngSteps=strPrefix.Length+1;
			
			// Only the prefix is a parameter. The two positions are integers computed above and
			// formatted into the text. ISNUMERIC filters out codes whose remainder is not a number
			// before the CAST runs.
			strSQL= "SELECT distinct MAX(CAST(SUBSTRING(Code," + lngSteps.ToString() + ",10) AS int)) as MaxStaffNo" +
                " FROM Staff" +
				" WHERE LEFT(Code," + lngPrefixLength.ToString()	 +")= @Prefix" +
				" AND ISNUMERIC(SUBSTRING(Code," + lngSteps.ToString() + ",10))<>0 " ;


			try
			{
				objCommand= new SqlCommand(strSQL,this.objConnection);
				if (objCommand.Connection.State!=ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
				this.AddCharParameter(this.objCommand,"@Prefix",strPrefix);
				objCommand.Connection.Open();
				this.objReader=objCommand.ExecuteReader();
				if (this.objReader.Read())
				{
					// MAX over zero rows returns NULL, which reads as an empty string, so that
					// case is turned into "0".
					if (this.objReader["MaxStaffNo"].ToString().Trim().Length > 0)
					{
						strMaxStaffNo=this.objReader["MaxStaffNo"].ToString();
					}
					else
						strMaxStaffNo="0";
				}
				// Closing the connection also ends the open reader, so no separate reader close is
				// made.
				this.objConnection.Close();
				this.objCommand.Dispose();

			}
			catch(SqlException SQLErr)
			{
				this.objConnection.Close();
				this.objCommand.Dispose();
				this.ErrorMsg=SQLErr.Message.ToString();
				strMaxStaffNo=null;
			}
			
			return strMaxStaffNo;

		}

		/// <summary>
		/// Loads DeptID and OfficeID for this staff's intID into the class fields. Unlike most
		/// methods here, it opens the connection only when it is closed. A missing row or NULL
		/// columns leave the fields unchanged and still return true. Only an exception returns
		/// false.
		/// </summary>
		public bool FetchDeptandOfficeID()
		{
			strSQL="Select DeptID, OfficeID from Staff where ID=@ID ";
			try 
			{
				objCommand=new SqlCommand(strSQL,this.objConnection);
				if (objCommand.Connection.State==ConnectionState.Closed)
				{
					objCommand.Connection.Open();
				}
				this.AddIntParameter(this.objCommand,"@ID",intID);
				this.objReader=objCommand.ExecuteReader();
				if (objReader.Read())
				{
					if (objReader["DeptID"].ToString().Length > 0)
					{
						intDeptID=Convert.ToInt32(objReader["DeptID"].ToString());
					}
					if (objReader["OfficeID"].ToString().Length > 0)
					{
						intOfficeID=Convert.ToInt32(objReader["OfficeID"].ToString());
					}
				}
				this.objReader.Close();
				this.objCommand.Dispose();
				return true;
			}
			catch(Exception err)
			{
				this.ErrorMsg=err.ToString();
				strErrType="System";
				return false;
			}

		}

		/// <summary>
		/// Returns the matching staff IDs as one comma-separated string, such as "3,7,9", for the
		/// chosen criteria. "All" returns every staff row. "Partnerwise" and "Managerwise" return
		/// this staff's own ID plus the staff whose PartnerID or ManagerID equals the filter ID.
		/// "Staffwise", "Deptwise" and "Officewise" match ID, DeptID or OfficeID. An empty string
		/// comes back when nothing matches or an error occurs.
		/// </summary>
		public string StaffIDforAllStaffDiary(int intFilterID,string strCriteria)
		{
			string strStaffpool="";
			try
			{
				
				string strFilter="";
				// Each filter is built only for a positive filter ID. The @FilterID parameter is
				// added below under the same condition, so the text and the parameter stay in
				// step.
				if (intFilterID > 0)
				{
					if (strCriteria=="Staffwise")
						strFilter="ID = @FilterID ";
					else if (strCriteria=="Partnerwise")
						strFilter="(ID = " + this.intID.ToString() + " OR PartnerID = @FilterID) ";
					else if (strCriteria=="Managerwise")
						strFilter="(ID = " + this.intID.ToString() + " OR ManagerID = @FilterID) ";
					else if(strCriteria=="Deptwise")
						strFilter="DeptID = @FilterID ";
					else if (strCriteria=="Officewise")
						strFilter="OfficeID = @FilterID ";
				}


				// This local strSQL hides the class field, so the shared SQL string is not changed
				// by this method.
				string strSQL="";

				if (strCriteria!="All")
				{
					strSQL="select ID from staff Where " + strFilter;
					
				}
				else
				{
					strSQL="select ID from staff ";
				}
		
		
               
	
				objCommand=new SqlCommand(strSQL,this.objConnection);
				if (objCommand.Connection.State==ConnectionState.Closed)
				{
					objCommand.Connection.Open();
				}
				if (intFilterID > 0)
				{
					objCommand.Parameters.Add("@FilterID",SqlDbType.Int);
					objCommand.Parameters["@FilterID"].Value=intFilterID;

				}

			
				objReader=objCommand.ExecuteReader();
				while (objReader.Read())
				{
					// Each ID is followed by a comma, and the last comma is removed below. For
					// example, IDs 3 and 7 first build "3,7," and then become "3,7".
					strStaffpool += objReader["ID"].ToString() + ",";
				}

				//to remove the last "," in the string
				if (strStaffpool.Length > 0)
					strStaffpool=strStaffpool.Remove(strStaffpool.Length-1,1);




				objReader.Close();
				objCommand.Dispose();
				


			}
			catch (Exception err)
			{
				this.ErrorMsg=err.ToString();
			}

			return strStaffpool;
		}

		/// <summary>
		/// Counts active staff, meaning staff whose status ID points to a StaffStatus row described
		/// as 'Active', excluding the code 'SYSADM'. Any exception closes the connection and
		/// returns 0, so an error looks the same as having no active staff.
		/// </summary>
		public int ActiveStaff()
		{
			int intCount=0;
			string strSQL="SELECT COUNT(ID) AS RECCOUNT from staff where statusid in (select id from staffstatus where Description='Active')  and Code != 'SYSADM'";

			try
			{
				this.objCommand=new SqlCommand(strSQL,this.objConnection);
				if (this.objCommand.Connection.State!=ConnectionState.Closed)
				{
					this.objCommand.Connection.Close();
				}
				this.objCommand.Connection.Open();
				this.objReader=this.objCommand.ExecuteReader();
				if (this.objReader.Read())
				{
					intCount=Convert.ToInt32(this.objReader["RECCOUNT"].ToString());
				}
				this.objReader.Close();
				this.objCommand.Dispose();
				return intCount;
			}
			catch
			{
				this.objConnection.Close();
				this.objCommand.Dispose();
				return 0;
			}
		}
		#endregion
		
		

	}

	
}
