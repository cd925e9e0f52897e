using DalvoTro.Internal;

namespace DalvoTro
{
	/// <summary>
	/// Class MMSMessage
	/// </summary>
	public class MMSMessage : LanleroMessage, IMessagePartsProvider, IMessageTextProvider, ISubmissionControlInfo
	{
		#region Public Properties

		/// <summary>
		/// Subject
		/// </summary>
		public string Subject
		{
			get {return(m_Subject);}
			set {m_Subject = value;}
		}
		#endregion

		private string m_Subject = null;

		#region IMessageTextProvider Interface

		/// <summary>
		/// The text interface and Subject share one field, so setting either one changes the other.
		/// </summary>
		string IMessageTextProvider.Text
		{
			get {return(m_Subject);}
			set {m_Subject = value;}
		}
		#endregion

		#region IMessagePartsProvider Interface

		/// <summary>
		/// Parts of MMS message
		/// </summary>
		public MessagePartCollection MessageParts
		{
			get {return(m_MessageParts);}
			set {m_MessageParts = value;}
		}
		#endregion

		/// <summary>
		/// Validate MMS message for submission
		/// </summary>
		internal override sealed void ValidateForSubmssion()
		{
			// Subject is checked first, so a missing Subject is reported even when the parts are
			// also invalid.
			ValidateRequiredString(m_Subject, "Subject");

			// The parts setter accepts null, and a null collection here would throw
			// NullReferenceException instead of a client side exception.
			m_MessageParts.ValidateMessagePartCollectionForSubmssion();
		}

		private void ValidateRequiredString(string sParamValue, string sParamName)
		{
			if(IsStringEmpty(sParamValue))
			{
				throw new QuaneLioClientSideException("MMSMessage." + sParamName + " must be set");
			}
		}

		private bool IsStringEmpty(string sParamValue)
		{
			return(sParamValue == null || sParamValue.Length == 0);
		}

		// LanleroMessage Overrides
		#region Public Properties

		/// <summary>
		/// Get message type (MT)
		/// </summary>
		/// <remarks>NOTE: This is for Internal use only from within Assemblies.
		/// It is not part of the Public interface</remarks> 
		internal override int MessageType
		{
			// Fixed message type code that the gateway uses to treat this submission as MMS.
			get {return(5);}
		}
		#endregion

		#region ISubmissionControlInfo Interface

		bool DalvoTro.Internal.ISubmissionControlInfo.UseBackupGatewayOnFailure
		{
			// Always false, so an MMS submission is not retried on the backup gateway.
			get {return(false);}
		}
		#endregion

		// MMS Only variables
		#region Private Class variables

		private MessagePartCollection m_MessageParts = new MessagePartCollection();
		#endregion

	}
}
