/*
 * Fills in the job, client and supplier IDs and the contact name of a communication record by
 * matching each address in a comma-separated list against the database. For each address it tries
 * job lookups, then client lookups, then supplier lookups, each only while the matching ID on the
 * record is still zero. Within each group it matches the exact email first and then a web address
 * built from the email's domain. Every query uses only its first row and writes straight into the
 * passed record, so later matches can overwrite a contact name set earlier. The connection,
 * command, reader, SQL text and error fields are class members shared by every query, so each
 * reader and command is closed before the next is built.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Security.Cryptography;

namespace VelroZo
{
	public partial class Communication
	{
		/// <summary>
		/// Returns the record it was given, changed in place. Addresses are handled left to right,
		/// and an ID filled from one address stays set for the next, so the first address that
		/// fills an ID decides it. Errors are not thrown: the text goes into strErrMsg and
		/// strErrType and the loop moves on to the next address.
		/// </summary>
		public Communication SetOtherIDsOLD( string strEMailAddresses, Communication objCommData )
		{
			// An empty list needs no database work, so the record goes back untouched.
			if( strEMailAddresses.Length == 0) return objCommData;
			else {
				string[] email = null;                
				email = strEMailAddresses.Split( ',' );
				
				int intPosition;
				string strWebAddr, strEmail;
				int intClientID = 0;
				int intJobID = 0;
				int intSuppID = 0;
				int intContactID = 0;
				string strRecipientName = "";
				
				foreach ( object x in email ) {
					
					intPosition = 0;
					strWebAddr = "";
					
					// Blank entries are skipped. Once job, client and supplier IDs are all
					// nonzero, every remaining entry is skipped too, since nothing is left to
					// fill.
					if ((x.ToString().Trim().Length == 0) || (objCommData.JobID != 0 && objCommData.ClientID !=0 && objCommData.SupplierID !=0 )) {}
					else {
						strEmail = RemoveBracket(x.ToString());

						// derive web domain
						intPosition = strEmail.IndexOf("@");
						if (intPosition > 0)
						{
							strWebAddr = strEmail.Substring(intPosition + 1);
							strWebAddr = "www." + strWebAddr;
						}

						#region -- find association IDs from w/ BASED ON EMAIL ADDRESS
						
						try {
							// Closing an open connection before opening it again means each
							// address starts from the same fresh connection state.
							if ( objConnection.State  == ConnectionState.Open ) objConnection.Close( );
							objConnection.Open( );
							
							strEmail = GetEmailAddressOnly( strEmail.Trim() );
							// An address with no usable address part is skipped, and the next one
							// is looked at.
							if ( strEmail.Length == 0 ) continue;
							// *** GET EMAIL FOR -- JOB'S EMAIL
							if ( objCommData.JobID == 0 ) {
								#region -- GET JOB
								// The query matches the address against either email column of a
								// job.
								strSQL = "SELECT ID, ClientID from Job Where EMail1 = @EMail1 or EMail2 = @EMail2";

								objCommand = new SqlCommand( strSQL, objConnection);
								
								AddCharParameter(objCommand, "@EMail1", strEmail );
								AddCharParameter(objCommand, "@EMail2", strEmail );
								objReader = objCommand.ExecuteReader( );
								
								intContactID = 0;
								
								while ( objReader.Read( ) ) {
									intJobID = System.Convert.ToInt32( objReader["ID"].ToString( ) );
									intClientID = System.Convert.ToInt32( objReader["ClientID"].ToString( ) );

									// A job is taken only if it belongs to the client already on
									// the record. With no client yet, the job's client is adopted
									// along with the job. A job under a different client leaves
									// both IDs unchanged, and the later lookups still get a
									// chance.
									if ( objCommData.ClientID == intClientID ) {
										objCommData.JobID = intJobID;
									}

									if ( objCommData.ClientID == 0 ) {
										objCommData.ClientID = intClientID;
										objCommData.JobID = intJobID;
									}
									
									// Only the first row is read, so if several jobs share the
									// address, whichever row the database returns first wins; the
									// query has no ORDER BY.
									break;
								}
								objReader.Close( );
								objCommand.Dispose( );
								#endregion


								#region -- GET CONTACT where Client
								// JobID > 0 here can only come from the query just above, because
								// this whole block runs only when the record had no job.
								if ( objCommData.JobID > 0 ) {
									// -- May not have valid client id -ie when recipients like to,cc,bcc or anyone in the list is from the client
									strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";

									objCommand = new SqlCommand( strSQL, objConnection);
									AddCharParameter(objCommand, "@EMail1", strEmail );
									AddCharParameter(objCommand, "@EMail2", strEmail );
									AddIntParameter(objCommand, "@RefID", objCommData.ClientID);
									objReader = objCommand.ExecuteReader( );
									
									intContactID = 0;
									while ( objReader.Read( ) ) {
										strRecipientName = objReader["Name"].ToString( ).Trim( );
										
										objCommData.EmailContactName = strRecipientName;
										objCommData.Contact = strRecipientName;

										break;
									}
									objReader.Close( );
									objCommand.Dispose( );
								}
								#endregion


								#region -----  GET CONTACT from Association
								// Second try for a job: a contact attached to a job, with the left
								// join supplying that job's ClientID. The same accept rules apply
								// as above, but the contact name is stored even when the job is
								// rejected.
								if ( objCommData.JobID == 0 ) {
									strSQL = "SELECT J.ClientID, C.REFID,Name.Name as Name,C.CPosition as Position,DisplayText=Name.Name from Contact C Inner Join Name on Name.ID=C.NameID Left Join Job J on C.REFID = J.ID Where C.Type = 'Job' and (C.EMail1 = @EMail1 or C.EMail2 = @EMail2)";

									objCommand = new SqlCommand( strSQL, objConnection);
									AddCharParameter(objCommand, "@EMail1", strEmail );
									AddCharParameter(objCommand, "@EMail2", strEmail );
									objReader = objCommand.ExecuteReader( );
									
									intContactID = 0;
									while ( objReader.Read( ) ) {

										intClientID = System.Convert.ToInt32( objReader["ClientID"].ToString( ) );
										intJobID = System.Convert.ToInt32( objReader["REFID"].ToString( ) );
										strRecipientName = objReader["Name"].ToString( ).Trim( );

										if ( objCommData.ClientID == intClientID ) {
											objCommData.JobID = intJobID;
										}

										if ( objCommData.ClientID == 0 ) {
											objCommData.ClientID = intClientID;
											objCommData.JobID = intJobID;
										}

										objCommData.EmailContactName = strRecipientName;
										objCommData.Contact = strRecipientName;

										break;
									}
									objReader.Close( );
									objCommand.Dispose( );
								}
								#endregion

								#region ----  GET JOB from Web Address
								// Last try for a job is matching the derived www domain against
								// the job's WEB value, followed by a client-contact name lookup as
								// above.
								if ( objCommData.JobID == 0 && strWebAddr.Length > 0) {
									// -- Web Address
									strSQL = "SELECT ID, ClientID FROM JOB WHERE WEB = @WEB";

									objCommand = new SqlCommand( strSQL, objConnection);
									
									AddCharParameter(objCommand, "@WEB", strWebAddr );
									objReader = objCommand.ExecuteReader( );
									
									intContactID = 0;
									
									while ( objReader.Read( ) ) {
										
										intClientID = System.Convert.ToInt32( objReader["ClientID"].ToString( ) );
										intJobID = System.Convert.ToInt32( objReader["ID"].ToString( ) );

										if ( objCommData.ClientID == intClientID ) {
											objCommData.JobID = intJobID;
										}

										if ( objCommData.ClientID == 0 ) {
											objCommData.ClientID = intClientID;
											objCommData.JobID = intJobID;
										}

										break;
									}
									objReader.Close( );
									objCommand.Dispose( );
									#endregion

									#region -- GET CONTACT where Client from Web Address
									if ( objCommData.JobID > 0 ) {
										strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
										objCommand = new SqlCommand( strSQL, objConnection);
										AddCharParameter(objCommand, "@EMail1", strEmail );
										AddCharParameter(objCommand, "@EMail2", strEmail );
										AddIntParameter(objCommand, "@RefID", objCommData.ClientID);
										objReader = objCommand.ExecuteReader( );
										intContactID = 0;
										while ( objReader.Read( ) ) {
											strRecipientName = objReader["Name"].ToString( ).Trim( );
											objCommData.EmailContactName = strRecipientName;
											objCommData.Contact = strRecipientName;
											break;
										}
										objReader.Close( );
										objCommand.Dispose( );
									}
									#endregion
								}
								
							}

							// *** GET EMAIL FOR -- CLIENT'S EMAIL
							if ( objCommData.ClientID == 0 ) {
								#region -----  GET CONTACT from Association for CLIENT
								// The client lookups run in the order contact, client email,
								// client web, and each one runs only while ClientID is still zero.
								strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2)";

								objCommand = new SqlCommand( strSQL, objConnection);
								AddCharParameter(objCommand, "@EMail1", strEmail );
								AddCharParameter(objCommand, "@EMail2", strEmail );
								objReader = objCommand.ExecuteReader( );
								intContactID = 0;
								while ( objReader.Read( ) ) {
									intClientID = System.Convert.ToInt32( objReader["REFID"].ToString( ) );
									strRecipientName = objReader["Name"].ToString( ).Trim( );

									objCommData.ClientID = intClientID;
									// Taking a client here always clears JobID. For example, a
									// record that came in with JobID 5 and ClientID 0 leaves with
									// JobID 0.
									objCommData.JobID = 0;

									objCommData.EmailContactName = strRecipientName;
									objCommData.Contact = strRecipientName;
									break;
								}
								objReader.Close( );
								objCommand.Dispose( );
								#endregion

								#region -- GET CLIENT

								// This runs only if no client contact matched; it compares the
								// address with the Client table's own email columns.
								if ( objCommData.ClientID == 0 ) {
									strSQL = "SELECT ID from Client Where EMail1 = @EMail1 or EMail2 = @EMail2";

									objCommand = new SqlCommand( strSQL, objConnection);
									
									AddCharParameter(objCommand, "@EMail1", strEmail );
									AddCharParameter(objCommand, "@EMail2", strEmail );
									objReader = objCommand.ExecuteReader( );
									
									intContactID = 0;
									
									while ( objReader.Read( ) ) {
										intClientID = System.Convert.ToInt32( objReader["ID"].ToString( ) );
										objCommData.ClientID = intClientID;
										objCommData.JobID = 0;
										break;
									}
									objReader.Close( );
									objCommand.Dispose( );
								}
								#endregion
								#region ----  GET CLIENT from Web Address
								if ( objCommData.ClientID == 0 && strWebAddr.Length > 0) {
									// -- Web Address
									strSQL = "SELECT ID FROM CLIENT WHERE WEB = @WEB";

									objCommand = new SqlCommand( strSQL, objConnection);
									
									AddCharParameter(objCommand, "@WEB", strWebAddr );
									objReader = objCommand.ExecuteReader( );
									
									intContactID = 0;
									
									while ( objReader.Read( ) ) {
										
										intClientID = System.Convert.ToInt32( objReader["ID"].ToString( ) );
										objCommData.ClientID = intClientID;
										objCommData.JobID = 0;
										break;
									}
									objReader.Close( );
									objCommand.Dispose( );
								}
								#endregion

								#region ----  GET Contact from Web Address
								// This runs whenever ClientID is nonzero at this point, whichever
								// of the three lookups above set it. It can therefore overwrite a
								// name stored by the contact query at the top of this group.
								if ( objCommData.ClientID > 0 ) {
									strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Client' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
									objCommand = new SqlCommand( strSQL, objConnection);
									AddCharParameter(objCommand, "@EMail1", strEmail );
									AddCharParameter(objCommand, "@EMail2", strEmail );
									AddIntParameter(objCommand, "@RefID", objCommData.ClientID);
									objReader = objCommand.ExecuteReader( );
									intContactID = 0;
									while ( objReader.Read( ) ) {
										strRecipientName = objReader["Name"].ToString( ).Trim( );
										
										objCommData.EmailContactName = strRecipientName;
										objCommData.Contact = strRecipientName;
										break;
									}
									objReader.Close( );
									objCommand.Dispose( );
									
								}
								#endregion
							}

							
							// *** GET EMAIL FOR -- SUPPLIER'S EMAIL
							if ( objCommData.SupplierID == 0 ) {
								#region -----  GET CONTACT from Association for SUPPLIER
                                // The supplier lookups follow the client ones, but they only set
                                // SupplierID and the contact name; JobID and ClientID are never
                                // touched.
                                strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name,Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Supplier' and (EMail1 = @EMail1 or EMail2 = @EMail2)";

								objCommand = new SqlCommand( strSQL, objConnection);
								AddCharParameter(objCommand, "@EMail1", strEmail );
								AddCharParameter(objCommand, "@EMail2", strEmail );
								objReader = objCommand.ExecuteReader( );
								intContactID = 0;
								while ( objReader.Read( ) ) {
									intSuppID = System.Convert.ToInt32( objReader["REFID"].ToString( ) );
									strRecipientName = objReader["Name"].ToString( ).Trim( );

									objCommData.SupplierID = intSuppID;
									objCommData.EmailContactName = strRecipientName;
									objCommData.Contact = strRecipientName;
									break;
								}
								objReader.Close( );
								objCommand.Dispose( );
								#endregion
                                #region -- GET SUPPLIER
								// This runs only if no supplier contact matched the address.
								if ( objCommData.SupplierID == 0) {
									strSQL = "SELECT ID from Supplier Where EMail1 = @EMail1 or EMail2 = @EMail2";

									objCommand = new SqlCommand( strSQL, objConnection);
									
									AddCharParameter(objCommand, "@EMail1", strEmail );
									AddCharParameter(objCommand, "@EMail2", strEmail );
									objReader = objCommand.ExecuteReader( );
									
									intContactID = 0;
									
									while ( objReader.Read( ) ) {
										intSuppID = System.Convert.ToInt32( objReader["ID"].ToString( ) );
										objCommData.SupplierID = intSuppID;
										break;
									}
									objReader.Close( );
									objCommand.Dispose( );
								}
								#endregion

								#region ----  GET SUPPLIER from Web Address
								if ( objCommData.SupplierID == 0 && strWebAddr.Length > 0) {
									// -- Web Address
									strSQL = "SELECT ID FROM SUPPLIER WHERE WEB = @WEB";

									objCommand = new SqlCommand( strSQL, objConnection);
									
									AddCharParameter(objCommand, "@WEB", strWebAddr );
									objReader = objCommand.ExecuteReader( );
									
									intContactID = 0;
									
									while ( objReader.Read( ) ) {
										
										intSuppID = System.Convert.ToInt32( objReader["ID"].ToString( ) );
										objCommData.SupplierID = intSuppID;
										break;
									}
									objReader.Close( );
									objCommand.Dispose( );
									#endregion
								
									#region ----  GET Contact from Web Address for SUPPLIER
									// Unlike the client path, the supplier contact-name lookup by
									// RefID sits inside the web block. It runs only after a web
									// match has supplied the SupplierID.
									if ( objCommData.SupplierID > 0 ) {
										strSQL = "SELECT Name.Name as Name,Contact.CPosition as Position,DisplayText=Name.Name, Contact.REFID from Contact Inner Join Name On Contact.NameID = Name.ID Where Type = 'Supplier' and (EMail1 = @EMail1 or EMail2 = @EMail2) And Contact.RefID=@RefID";
										objCommand = new SqlCommand( strSQL, objConnection);
										AddCharParameter(objCommand, "@EMail1", strEmail );
										AddCharParameter(objCommand, "@EMail2", strEmail );
										AddIntParameter(objCommand, "@RefID", objCommData.SupplierID);
										objReader = objCommand.ExecuteReader( );
										intContactID = 0;
										while ( objReader.Read( ) ) {
											strRecipientName = objReader["Name"].ToString( ).Trim( );
											
											objCommData.EmailContactName = strRecipientName;
											objCommData.Contact = strRecipientName;
											break;
										}
										objReader.Close( );
										objCommand.Dispose( );
									}
									#endregion
								}
							}
						
						} catch( Exception ex ) {
							// Any failure ends the lookups for the current address only; IDs
							// already written to the record stay. A NULL column reads as an empty
							// string, which Convert.ToInt32 cannot parse, so that case also lands
							// here.
							strErrMsg = ex.ToString( );
							strErrType = "System";
							objCommand.Dispose( );
						}
						#endregion
					}
				}// end of the loop
				// The object returned is the same instance that was passed in, carrying every ID
				// and name filled across all addresses.
				return objCommData;
			}
		}
	}
}
