/*
 * Fills the supplier, client or job IDs and the contact name on a Communication object by matching
 * a comma-separated list of email addresses against contact, supplier, client and job rows.
 * strIndexOn picks which lookup chain runs; "Prospect" goes to the contact-style chain or to the
 * job chain depending on boolPostProspectWIP. Each address is tried in turn, and each step inside
 * a chain runs only while its target ID is still zero, so the first match wins. The steps fall
 * back from contact emails, to the entity's own email columns, to a web address built from the
 * email domain. The connection, command, reader and SQL string are members shared with the rest of
 * the class, and the same object passed in is changed and returned.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	public partial class Communication
	{	
		/// <summary>
		/// Changes objCommData in place and returns that same instance. IDs that are already
		/// non-zero on entry are not searched again. A null strEMailAddresses throws at the length
		/// check.
		/// </summary>
		public Communication SetOtherIDsForIndexChange(string strEMailAddresses, Communication objCommData,string strIndexOn, bool boolPostProspectWIP)
		{
			// An empty list returns the object untouched, with no database access.
			if (strEMailAddresses.Length == 0)
				return objCommData;

			string[] strSplitAddresses = null;

			strSplitAddresses = strEMailAddresses.Split(',');

			int intAt=0;
			string strWEB="";
			string strEMailAddress;
			int intI=0;
			int intJ=0;
			int intK=0;
			string strName="";

			// Loop-wide state (intAt, strWEB, the current address) is reset at the top of each
			// pass, so values from an earlier address never leak into the next one.
			foreach (object obj in strSplitAddresses)
			{
				intAt=0;
				strWEB="";
				strEMailAddress=RemoveBracket(obj.ToString());
				// IndexOf returns -1 when there is no "@", and 0 when the address starts with "@".
				// Neither is greater than zero, so strWEB stays empty and every web-based lookup
				// below is skipped.
				intAt=strEMailAddress.IndexOf("@");
				if(intAt>0)
				{
					strWEB=strEMailAddress.Substring(intAt+1);
					strWEB="www."+strWEB;
				}

				if (strIndexOn == "Supplier")
				{
					// The emptiness test uses the raw entry, not the trimmed address. Once
					// SupplierID is set, no later address in the list queries suppliers again.
					if (obj.ToString().Trim().Length > 0 && objCommData.SupplierID == 0)
					{
						try
						{
							// Closing the connection first lets it be reopened even when a
							// previous pass left it open, for example after the continue below or
							// after an exception.
							if (objConnection.State == ConnectionState.Open) objConnection.Close();
							objConnection.Open();

							strEMailAddress = GetEmailAddressOnly(strEMailAddress.Trim());
							
							// An address that reduces to nothing is skipped, and the next address in
							// the list is tried.
							if (strEMailAddress.Length == 0) 
								continue;

							//by supplier-2
							if (objCommData.SupplierID == 0)
							{
								// First supplier step: a supplier-type contact whose EMail1 or
								// EMail2 equals the address. The contact's REFID becomes
								// SupplierID, and its name fills both EmailContactName and
								// Contact.
								strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name,Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Supplier' and (EMail1 = @EMail1 or EMail2 = @EMail2)";
								objCommand = new SqlCommand(strSQL, objConnection);

								AddCharParameter(objCommand, "@EMail1", strEMailAddress);
								AddCharParameter(objCommand, "@EMail2", strEMailAddress);

								objReader = objCommand.ExecuteReader();
								intI = 0;
								// Only the first row is used; the break means any further matching
								// contacts are ignored.
								while (objReader.Read())
								{
									intJ = Convert.ToInt32(objReader["REFID"].ToString());
									strName = objReader["Name"].ToString().Trim();
									objCommData.SupplierID = intJ;
									objCommData.EmailContactName = strName;
									objCommData.Contact = strName;
									break;
								}
								objReader.Close();
								objCommand.Dispose();

								//by supplier-3									
								if (objCommData.SupplierID == 0)
								{
									// Second step, used only if no contact matched: the supplier's
									// own email columns. This gives an ID but no contact name.
									strSQL = "SELECT ID from Supplier Where EMail1 = @EMail1 or EMail2 = @EMail2";
									objCommand = new SqlCommand(strSQL, objConnection);

									AddCharParameter(objCommand, "@EMail1", strEMailAddress);
									AddCharParameter(objCommand, "@EMail2", strEMailAddress);

									objReader = objCommand.ExecuteReader();
									intI = 0;
									while (objReader.Read())
									{
										intJ = Convert.ToInt32(objReader["ID"].ToString());
										objCommData.SupplierID = intJ;
										break;
									}
									objReader.Close();
									objCommand.Dispose();
								}


								//by supplier-4
								if (objCommData.SupplierID == 0 && strWEB.Length > 0)
								{
									strSQL = "SELECT ID FROM SUPPLIER WHERE WEB = @WEB";
									objCommand = new SqlCommand(strSQL, objConnection);
									AddCharParameter(objCommand, "@WEB", strWEB);
									
									objReader = objCommand.ExecuteReader();
									intI = 0;
									while (objReader.Read())
									{
										intJ = Convert.ToInt32(objReader["ID"].ToString());											
										objCommData.SupplierID = intJ;
										break;
									}
									objReader.Close();
									objCommand.Dispose();

									// When the domain gave a supplier, a contact name is looked up
									// only among that supplier's contacts, through RefID. If there
									// is no such contact, the name fields keep their previous
									// values.
									if (objCommData.SupplierID > 0)
									{
										strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Supplier' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
										objCommand = new SqlCommand(strSQL, objConnection);

										AddCharParameter(objCommand, "@EMail1", strEMailAddress);
										AddCharParameter(objCommand, "@EMail2", strEMailAddress);
										AddIntParameter(objCommand, "@RefID", objCommData.SupplierID);

										objReader = objCommand.ExecuteReader();
										intI = 0;
										while (objReader.Read())
										{
											strName = objReader["Name"].ToString().Trim();
											objCommData.EmailContactName = strName;
											objCommData.Contact = strName;
											break;
										}
										objReader.Close();
										objCommand.Dispose();
									}
								}								
							}
						}
						catch
						{ 
						}
					}
				}

				// The "Prospect" branch is chosen by the flag. When boolPostProspectWIP is false,
				// the prospect is matched like a contact at client level. When it is true, the
				// job-based block below handles it instead.
				if (strIndexOn == "Contact" || (strIndexOn == "Prospect" && boolPostProspectWIP==false))
				{
					// Once ClientID is found, later addresses skip this whole block.
					if (obj.ToString().Trim().Length > 0 && objCommData.ClientID == 0)
					{
						try
						{
							if (objConnection.State == ConnectionState.Open) objConnection.Close();
							objConnection.Open();

							strEMailAddress = GetEmailAddressOnly(strEMailAddress.Trim());
							
							// A blank address skips to the next entry in the list and leaves the
							// connection open. The close-before-open step above deals with that.
							if (strEMailAddress.Length == 0) 
								continue;

							//by client-2
							if (objCommData.ClientID == 0)
							{								
								// The join clause ends with "and ", so one ClientType condition
								// must follow it. This block is entered only for "Contact" or
								// "Prospect", so exactly one of the two suffixes is always
								// appended.
								strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Inner Join Client on Client.ID=Contact.RefID and ";
								if (strIndexOn == "Contact")
									strSQL = strSQL + "Client.ClientType='Contact' ";
								if (strIndexOn == "Prospect")
									strSQL = strSQL + "Client.ClientType='Prospect' ";
								strSQL = strSQL + "Where Contact.Type = 'Client' and (Contact.EMail1 = @EMail1 or Contact.EMail2 = @EMail2)";
								objCommand = new SqlCommand(strSQL, objConnection);

								AddCharParameter(objCommand, "@EMail1", strEMailAddress);
								AddCharParameter(objCommand, "@EMail2", strEMailAddress);
								objReader = objCommand.ExecuteReader();
								intI = 0;
								while (objReader.Read())
								{
									intJ = Convert.ToInt32(objReader["REFID"].ToString());
									strName = objReader["Name"].ToString().Trim();
									objCommData.ClientID = intJ;
									// Matching at client level clears JobID, so a job ID from
									// earlier is not paired with a different client.
									objCommData.JobID = 0;
									objCommData.EmailContactName = strName;
									objCommData.Contact = strName;
									break;
								}
								objReader.Close();
								objCommand.Dispose();

								//by client-3
								if (objCommData.ClientID == 0)
								{
									// Second client step: the client row's own email columns,
									// limited to the same ClientType. No contact name is set here.
									strSQL = "SELECT ID from Client Where (EMail1 = @EMail1 or EMail2 = @EMail2) And ";
									if (strIndexOn == "Contact")
										strSQL = strSQL + "ClientType='Contact' ";
									if (strIndexOn == "Prospect")
										strSQL = strSQL + "ClientType='Prospect' ";
									objCommand = new SqlCommand(strSQL, objConnection);

									AddCharParameter(objCommand, "@EMail1", strEMailAddress);
									AddCharParameter(objCommand, "@EMail2", strEMailAddress);

									objReader = objCommand.ExecuteReader();
									intI = 0;
									while (objReader.Read())
									{
										intJ = Convert.ToInt32(objReader["ID"].ToString());
										objCommData.ClientID = intJ;
										objCommData.JobID = 0;
										break;
									}
									objReader.Close();
									objCommand.Dispose();
								}


								//by client-4
								if (objCommData.ClientID == 0 && strWEB.Length > 0)
								{
									// Third client step: the domain compared with the client's WEB
									// column, again limited by ClientType.
									strSQL = "SELECT ID FROM CLIENT WHERE WEB = @WEB And ";
									if (strIndexOn == "Contact")
										strSQL = strSQL + "ClientType='Contact' ";
									if (strIndexOn == "Prospect")
										strSQL = strSQL + "ClientType='Prospect' ";
									objCommand = new SqlCommand(strSQL, objConnection);
									AddCharParameter(objCommand, "@WEB", strWEB);

									objReader = objCommand.ExecuteReader();
									intI = 0;
									while (objReader.Read())
									{
										intJ = Convert.ToInt32(objReader["ID"].ToString());											
										objCommData.ClientID = intJ;
										objCommData.JobID = 0;
										break;
									}
									objReader.Close();
									objCommand.Dispose();

									// A name is filled only from a client-type contact that
									// belongs to the client found by domain.
									if (objCommData.ClientID > 0)
									{
										strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
										objCommand = new SqlCommand(strSQL, objConnection);

										AddCharParameter(objCommand, "@EMail1", strEMailAddress);
										AddCharParameter(objCommand, "@EMail2", strEMailAddress);
										AddIntParameter(objCommand, "@RefID", objCommData.ClientID);

										objReader = objCommand.ExecuteReader();
										intI = 0;
										while (objReader.Read())
										{
											strName = objReader["Name"].ToString().Trim();
											objCommData.EmailContactName = strName;
											objCommData.Contact = strName;
											break;
										}
										objReader.Close();
										objCommand.Dispose();
									}
								}
							}
						}
						catch
						{ 
						}
					}
				}

				// This block uses the non-short-circuit &. Both operands are plain comparisons, so
				// the result is the same as with &&.
				if (strIndexOn == "Client" || (strIndexOn == "Prospect" & boolPostProspectWIP==true))
				{
					// The block still runs when ClientID is already known but JobID is zero, so a
					// job can be attached to a client chosen by an earlier address.
					if (obj.ToString().Trim().Length > 0 && (objCommData.JobID == 0 || objCommData.ClientID == 0))
					{
						try
						{
							if (objConnection.State == ConnectionState.Open) objConnection.Close();
							objConnection.Open();

							strEMailAddress = GetEmailAddressOnly(strEMailAddress.Trim());
							
							if (strEMailAddress.Length == 0) 
								continue;

							
							//by job-1
							if (objCommData.JobID == 0)
							{
								// First job step: the job's own email columns, limited to jobs
								// whose client has the ClientType that matches strIndexOn.
								strSQL = "SELECT Job.ID, Job.ClientID from Job inner join Client on Client.ID=Job.ClientID And ";
								if (strIndexOn == "Client")
									strSQL = strSQL + "Client.ClientType='Client' ";
								if (strIndexOn == "Prospect")
									strSQL = strSQL + "Client.ClientType='Prospect' ";
								strSQL = strSQL + "Where (Job.EMail1 = @EMail1 or Job.EMail2 = @EMail2) ";

								objCommand = new SqlCommand(strSQL, objConnection);

								AddCharParameter(objCommand, "@EMail1", strEMailAddress);
								AddCharParameter(objCommand, "@EMail2", strEMailAddress);

								objReader = objCommand.ExecuteReader();
								intI = 0;
								while (objReader.Read())
								{
									intK = Convert.ToInt32(objReader["ID"].ToString());
									intJ = Convert.ToInt32(objReader["ClientID"].ToString());

									// The job row is taken only if it agrees with the client
									// already held. Example: with ClientID 12, a row with Job 40
									// and Client 12 sets JobID 40. A row with Job 40 and Client 7
									// changes nothing. With ClientID 0, both IDs come from the
									// row.
									if (objCommData.ClientID == intJ)
									{
										objCommData.JobID = intK;
									}
									if (objCommData.ClientID == 0)
									{
										objCommData.ClientID = intJ;
										objCommData.JobID = intK;
									}
									break;
								}
								objReader.Close();
								objCommand.Dispose();

								// The contact name comes from client-type contacts under ClientID,
								// not from contacts attached to the job.
								if (objCommData.JobID > 0)
								{
									strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
									objCommand = new SqlCommand(strSQL, objConnection);

									AddCharParameter(objCommand, "@EMail1", strEMailAddress);
									AddCharParameter(objCommand, "@EMail2", strEMailAddress);
									AddIntParameter(objCommand, "@RefID", objCommData.ClientID);

									objReader = objCommand.ExecuteReader();
									intI = 0;
									while (objReader.Read())
									{
										strName = objReader["Name"].ToString().Trim();
										objCommData.EmailContactName = strName;
										objCommData.Contact = strName;
										break;
									}
									objReader.Close();
									objCommand.Dispose();
								}


								//by job contact
								if (objCommData.JobID == 0)
								{
									// Second job step: a contact of type "Job", whose REFID is the
									// job ID. The job's ClientID is read through the join.
									strSQL = "SELECT J.ClientID, C.REFID,Name.Name as Name,C.CPosition as Position,DisplayText=Name.Name from Contact C Inner Join Name on Name.ID=C.NameID Left Join Job J on C.REFID = J.ID Inner Join Client Cl on J.ClientID=Cl.ID And ";
									if (strIndexOn == "Client")
										strSQL = strSQL + "Cl.ClientType='Client' ";
									if (strIndexOn == "Prospect")
										strSQL = strSQL + "Cl.ClientType='Prospect' ";
									strSQL = strSQL + "Where C.Type = 'Job' and (C.EMail1 = @EMail1 or C.EMail2 = @EMail2)";
									objCommand = new SqlCommand(strSQL, objConnection);

									AddCharParameter(objCommand, "@EMail1", strEMailAddress);
									AddCharParameter(objCommand, "@EMail2", strEMailAddress);
									objReader = objCommand.ExecuteReader();
									intI = 0;
									while (objReader.Read())
									{
										intJ = Convert.ToInt32(objReader["ClientID"].ToString());
										intK = Convert.ToInt32(objReader["REFID"].ToString());
										strName = objReader["Name"].ToString().Trim();

										// The rule for agreeing with the client is the same as in
										// the first job step. Only the first row is considered.
										if (objCommData.ClientID == intJ)
										{
											objCommData.JobID = intK;
										}
										if (objCommData.ClientID == 0)
										{
											objCommData.ClientID = intJ;
											objCommData.JobID = intK;
										}

										// The name is assigned from that first row whichever ID
										// branch applied, including when neither ID changed.
										objCommData.EmailContactName = strName;
										objCommData.Contact = strName;
										break;
									}
									objReader.Close();
									objCommand.Dispose();
								}


								//by job-4
								if (objCommData.JobID == 0 && strWEB.Length > 0)
								{
									// Third job step: the domain compared with the job's WEB
									// column, under the same ClientType filter and the same rule
									// for agreeing with the client.
									strSQL = "SELECT Job.ID, Job.ClientID FROM JOB Inner Join Client on Client.ID=Job.ClientID and ";
									if (strIndexOn == "Client")
										strSQL = strSQL + "Client.ClientType='Client' ";
									if (strIndexOn == "Prospect")
										strSQL = strSQL + "Client.ClientType='Prospect' ";
									strSQL = strSQL + "WHERE Job.WEB = @WEB ";
									objCommand = new SqlCommand(strSQL, objConnection);
									AddCharParameter(objCommand, "@WEB", strWEB);

									objReader = objCommand.ExecuteReader();
									intI = 0;
									while (objReader.Read())
									{
										intJ = Convert.ToInt32(objReader["ClientID"].ToString());
										intK = Convert.ToInt32(objReader["ID"].ToString());											
										if (objCommData.ClientID == intJ)
										{
											objCommData.JobID = intK;
										}
										if (objCommData.ClientID == 0)
										{
											objCommData.ClientID = intJ;
											objCommData.JobID = intK;
										}
										break;
									}
									objReader.Close();
									objCommand.Dispose();

									// A name lookup is tried only when a job is known, and it
									// searches contacts of the job's client.
									if (objCommData.JobID > 0)
									{
										strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
										objCommand = new SqlCommand(strSQL, objConnection);

										AddCharParameter(objCommand, "@EMail1", strEMailAddress);
										AddCharParameter(objCommand, "@EMail2", strEMailAddress);
										AddIntParameter(objCommand, "@RefID", objCommData.ClientID);

										objReader = objCommand.ExecuteReader();
										intI = 0;
										while (objReader.Read())
										{
											strName = objReader["Name"].ToString().Trim();
											objCommData.EmailContactName = strName;
											objCommData.Contact = strName;
											break;
										}
										objReader.Close();
										objCommand.Dispose();
									}
								}
							}

							// by client
							if (objCommData.ClientID == 0)
							{
								strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Inner Join Client on Client.ID=Contact.RefID and ";
								if (strIndexOn == "Client")
									strSQL = strSQL + "Client.ClientType='Client' ";
								if (strIndexOn == "Prospect")
									strSQL = strSQL + "Client.ClientType='Prospect' ";
								strSQL = strSQL + "Where Contact.Type = 'Client' and (Contact.EMail1 = @EMail1 or Contact.EMail2 = @EMail2)";
								objCommand = new SqlCommand(strSQL, objConnection);

								AddCharParameter(objCommand, "@EMail1", strEMailAddress);
								AddCharParameter(objCommand, "@EMail2", strEMailAddress);
								objReader = objCommand.ExecuteReader();
								intI = 0;
								while (objReader.Read())
								{
									intJ = Convert.ToInt32(objReader["REFID"].ToString());
									strName = objReader["Name"].ToString().Trim();
									objCommData.ClientID = intJ;
									objCommData.JobID = 0;
									objCommData.EmailContactName = strName;
									objCommData.Contact = strName;
									break;
								}
								objReader.Close();
								objCommand.Dispose();

								if (objCommData.ClientID == 0)
								{
									// Fallback to the client row's own email columns. The
									// ClientType condition is the only text after the trailing
									// "And ", and one of the two suffixes always applies in this
									// block.
									strSQL = "SELECT ID from Client Where (EMail1 = @EMail1 or EMail2 = @EMail2) And ";
									if (strIndexOn == "Client")
										strSQL = strSQL + "Client.ClientType='Client' ";
									if (strIndexOn == "Prospect")
										strSQL = strSQL + "Client.ClientType='Prospect' ";
									objCommand = new SqlCommand(strSQL, objConnection);

									AddCharParameter(objCommand, "@EMail1", strEMailAddress);
									AddCharParameter(objCommand, "@EMail2", strEMailAddress);
									objReader = objCommand.ExecuteReader();
									intI = 0;
									while (objReader.Read())
									{
										intJ = Convert.ToInt32(objReader["ID"].ToString());
										objCommData.ClientID = intJ;
										objCommData.JobID = 0;
										break;
									}
									objReader.Close();
									objCommand.Dispose();
								}


								//by client-4
								if (objCommData.ClientID == 0 && strWEB.Length > 0)
								{
									strSQL = "SELECT ID FROM CLIENT WHERE WEB = @WEB And ";
									if (strIndexOn == "Client")
										strSQL = strSQL + "Client.ClientType='Client' ";
									if (strIndexOn == "Prospect")
										strSQL = strSQL + "Client.ClientType='Prospect' ";
									objCommand = new SqlCommand(strSQL, objConnection);
									AddCharParameter(objCommand, "@WEB", strWEB);

									objReader = objCommand.ExecuteReader();
									intI = 0;
									while (objReader.Read())
									{
										intJ = Convert.ToInt32(objReader["ID"].ToString());											
										objCommData.ClientID = intJ;
										objCommData.JobID = 0;
										break;
									}
									objReader.Close();
									objCommand.Dispose();

									// As in the other domain steps, a contact name is filled only
									// if a client-type contact under that client has this exact
									// email.
									if (objCommData.ClientID > 0)
									{
										strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
										objCommand = new SqlCommand(strSQL, objConnection);

										AddCharParameter(objCommand, "@EMail1", strEMailAddress);
										AddCharParameter(objCommand, "@EMail2", strEMailAddress);
										AddIntParameter(objCommand, "@RefID", objCommData.ClientID);

										objReader = objCommand.ExecuteReader();
										intI = 0;
										while (objReader.Read())
										{
											strName = objReader["Name"].ToString().Trim();
											objCommData.EmailContactName = strName;
											objCommData.Contact = strName;
											break;
										}
										objReader.Close();
										objCommand.Dispose();
									}
								}
							}
						}
						catch
						{ 
						}
					}
				}
			}
			// Exceptions inside each address's block are caught and dropped. Fields set before a
			// failure stay set, and the loop carries on with the next address.
			return objCommData;
		}
	}
}
