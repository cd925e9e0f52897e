/*
 * Base for submissions, adding a sender string and an internal message-type code.
 */
namespace DalvoTro
{
	public abstract class IntelliMessage : IntelliSubmission
	{
		private string m_From;

		internal abstract int MessageType { get; }

		public string From
		{
			get
			{
				return m_From;
			}
			set
			{
				m_From = value;
			}
		}
	}
}
