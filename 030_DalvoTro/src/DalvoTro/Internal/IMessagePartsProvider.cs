namespace DalvoTro.Internal
{
	/// <summary>
	/// Provides details of service message (mt) parts
	/// </summary>
	internal interface IMessagePartsProvider
	{
		/// <summary>
		/// Implemented by message types that carry attachments, such as MMSMessage.
		/// </summary>
		MessagePartCollection MessageParts
		{
			get;
			set;
		}
	}
}
