/*
 * Holds an MMS submission: a subject plus an ordered collection of parts, exposed both publicly
 * and through internal provider interfaces. Validation checks the subject first and then hands off
 * to the part collection, which checks each part and rejects duplicate filenames.
 * QuaneLio.SendMMSMessage runs this validation before opening any gateway connection, so a bad
 * message fails without network traffic.
 */
namespace DalvoTro
{
	public class MMSMessage : IntelliMessage, Internal.IMessagePartsProvider, Internal.IMessageTextProvider, Internal.ISubmissionControlInfo
	{
		private MessagePartCollection m_MessageParts = new MessagePartCollection();
		private string m_Subject;

		internal override int MessageType
		{
			get{ return 5; }
		}

		bool Internal.ISubmissionControlInfo.UseBackupGatewayOnFailure
		{
			get
			{
				return false;
			}
		}

		public string Subject
		{
			get
			{
				return m_Subject;
			}
			set
			{
				m_Subject = value;
			}
		}

		/// <summary>
		/// The internal text view reads and writes the same field as Subject, so setting either one
		/// changes both.
		/// </summary>
		string Internal.IMessageTextProvider.Text
		{
			set	
			{	
				m_Subject = value;	
			}

			get
			{ 
				return m_Subject;
			}
		}

		public MessagePartCollection MessageParts
		{
			get
			{
				return m_MessageParts;
			}
			set
			{
				m_MessageParts = value;
			}
		}

		internal sealed override void ValidateForSubmssion()
		{
			ValidateRequiredString (m_Subject, "Subject");
			m_MessageParts.ValidateMessagePartCollectionForSubmssion();
		}

		private void ValidateRequiredString(string sParamValue, string sParamName)
		{
			if (IsStringEmpty(sParamValue))
			{
				throw new QuaneLioClientSideException ("MMSMessage." + sParamName + " must be set");
			}
		}

		private bool IsStringEmpty(string sParamValue)
		{
			return ((sParamValue == null) || (sParamValue.Length == 0));
		}
	}
}
