/*
 * Abstract submission base holding a sender string, null until assigned, plus a subclass-supplied
 * integer message type.
 */
using DalvoTro;

namespace DalvoTro
{
	public abstract class IntelliMessage : IntelliSubmission
	{
		public string From 
		{ 
			get
			{
				return m_From ;
			}
			set
			{
				m_From = value ;
			}
		}
		private string m_From = null ;

		internal abstract int MessageType
		{
			get;
		}
	}
}
