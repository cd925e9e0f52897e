namespace Garrirel.Integration.Framework.Storage
{
	using System;
	using System.Xml;

	/// <summary>
	/// states the interface of guaranteed type safety storage of a serialized type in memory
	/// </summary>
	public interface IStorage : IDisposable
	{
		/// <summary>
		/// content of our stored object, as XML
		/// </summary>
		XmlDocument		XmlContent			{ get; }

		/// <summary>
		/// string of our stored object, as a simple string
		/// </summary>
		string			SerializedContent	{ get; set; }

		/// <summary>
		/// type of the object that is stored
		/// </summary>
		Type			Type				{ get; set; }

		/// <summary>
		/// gets the stored object, use (Type) IStorage.Get() (typecasting to the object you know it is)
		/// </summary>
		object Get();
		/// <summary>
		/// sets the the stored object by passing it in, make sure your IStorage.Type agrees (hint: use typeof( object ) )
		/// </summary>
		/// <param name="content">object to be stored</param>
		/// <returns>boolean representing pass/fail</returns>
		bool Set( object content );
		/// <summary>
		/// event raised when the stored data is changed by anything that caches the content
		/// </summary>
		event StorageEvent DataModified;
	}

	/// <summary>
	/// delegate definition for the event thrown by StorageFile when modified
	/// </summary>
	public delegate void StorageEvent( object sender, EventArgs e );
}
