namespace DalvoTro.Internal
{
	/// <summary>
	/// Provides details of text transmitted in service message (mt)
	/// </summary>
	internal interface IMessageTextProvider
	{
		/// <summary>
		/// For MMSMessage this value is backed by the Subject field.
		/// </summary>
		string Text
		{
			get;
			set;
		}
	}
}
