namespace Garrirel.Integration.Framework.Storage
{
	using System;
	using System.IO;
	using System.Timers;
	using System.Xml;

	using Garrirel.Integration.Framework.Functions;

	/// <summary>
	/// Stores an object with state in cache. Keeps file content synchronized with cache.
	/// </summary>
	public class StorageFile : IStorage
	{
		/// <summary>
		/// Debugging
		/// </summary>
		protected static string DebugCategory = "Storage File";

		/// <summary>
		/// Data structure
		/// </summary>
		protected string _name;

		/// <summary>
		/// Physical location of the file
		/// </summary>
		protected string _filepath;

		/// <summary>
		/// Cache of the content
		/// </summary>
		protected string _cache;

		/// <summary>
		/// Content of the file at any time, this is how we determined if it got modified
		/// </summary>
		protected string _original;

		/// <summary>
		/// Constructed version of the class
		/// </summary>
		protected object _constructed;

		/// <summary>
		/// Watches for Changes to file
		/// </summary>
		protected FileSystemWatcher _watcher;

		/// <summary>
		/// Raised when the content in the cache is modified
		/// </summary>
		public event StorageEvent DataModified;

		/// <summary>
		/// What the file last told us was wrong (and how to solve them)
		/// </summary>
		protected string _lastError;

		/// <summary>
		/// Type of the serialized class
		/// </summary>
		protected Type _type;

		/// <summary>
		/// When modified, we wait before updating, since very often, multiple changes will be issued
		/// </summary>
		protected Timer _modifiedTimer;

		/// <summary>
		/// Wait for file operations before reading
		/// </summary>
		protected Timer _ignoreEventsTimer;

		/// <summary>
		/// Should we ignore events caused by our own modifications?
		/// </summary>
		protected bool _ignoreEvents;

		/// <summary>
		/// Makes threads wait for access to the file
		/// </summary>
		protected static readonly object ACCESSLOCK = new object();

		/// <summary>
		/// The file location
		/// </summary>
		public string FilePath
		{
			// ACCESSLOCK is static, so every StorageFile instance waits on the same lock, not just
			// this one.
			get
			{
				lock( ACCESSLOCK )
				{
					return this._filepath;
				}
			}
			set
			{
				lock( ACCESSLOCK )
				{
					// Events are turned off before the path changes, so the old file stops
					// reporting while the new one is loaded.
					if( this._filepath != null )
					{
						this._watcher.EnableRaisingEvents = false;
					}

					// An empty path counts as no path; the watcher then stays off and the cache
					// keeps its previous content.
					if( value == string.Empty)
					{
						value = null;
					}

					this._filepath = value;
					
					if( this._filepath != null )
					{
						this._cacheFile();
					}
				}
			}
		}

		/// <summary>
		/// Is there a file at the location?
		/// </summary>
		public bool Exists
		{
			get
			{
				lock( ACCESSLOCK )
				{
					if( this._filepath != null )
					{
						return File.Exists( this._filepath );
					}
					else
					{
						return false;
					}
				}
			}
		}

		/// <summary>
		/// The content as an xml document
		/// </summary>
		public XmlDocument XmlContent
		{
			get
			{
				lock( ACCESSLOCK )
				{
					try
					{
						XmlDocument doc = new XmlDocument();
						doc.LoadXml( this._cache );
						return doc;
					}
					catch( Exception exception )
					{
						this._lastError = exception.Message;
						return null;
					}
				}
			}
		}

		/// <summary>
		/// The string of the serialized content
		/// </summary>
		public string SerializedContent
		{
			get
			{
				lock( ACCESSLOCK )
				{
					return this._cache;
				}
			}
			set
			{
				lock( ACCESSLOCK )
				{
					this._cache = value;
					this._write();
				}
			}
		}

		/// <summary>
		/// The class of the serialized component
		/// </summary>
		public Type Type
		{
			get
			{
				lock( ACCESSLOCK )
				{
					return this._type;
				}
			}
			set
			{
				lock( ACCESSLOCK )
				{
					this._type = value;
					// Dropping the built object makes the next Get deserialize the cache as the
					// new type.
					this._constructed = null;
				}
			}
		}

		/// <summary>
		/// A string detailing the last error found, and how to recover (when possible)
		/// </summary>
		public string LastError
		{
			get
			{
				lock( ACCESSLOCK )
				{
					// Reading the error also clears it, so each message is reported once.
					string error = this._lastError;
					this._lastError = null;
					return error;
				}
			}
		}

		/// <summary>
		/// Constructs a file holding object
		/// </summary>
		public StorageFile()
		{
			this._watcher = new FileSystemWatcher();
			this._watcher.NotifyFilter = NotifyFilters.LastWrite;
			this._watcher.Changed += new FileSystemEventHandler( this._fileModified );
		}

		/// <summary>
		/// Constructs a file holding object from a path
		/// </summary>
		public StorageFile( string filepath ) :
			this()
		{
			this.FilePath = filepath;
		}

		/// <summary>
		/// Constructs a file holding object of a given type from a path
		/// </summary>
		public StorageFile( string filepath, Type type ) :
			this( filepath )
		{
			this.Type = type;
		}

		/// <summary>
		/// caches the sepcified path
		/// </summary>
		/// <remarks>Note how it even creates the directories of the file</remarks>
		protected virtual void _cacheFile()
		{
			// The directory must exist before the watcher's Path is set and before a missing file
			// can be created.
			if( !Directory.Exists( Path.GetDirectoryName( Path.GetFullPath( this.FilePath ) ) ) )
			{
				Directory.CreateDirectory( Path.GetDirectoryName( Path.GetFullPath( this.FilePath ) ) );
			}

			this._cache = this._read();
			this._original = this._cache;
			this._watcher.Path = Path.GetDirectoryName( Path.GetFullPath( this._filepath ) );
			this._watcher.Filter = Path.GetFileName( this._filepath );
			
			this._watcher.EnableRaisingEvents = true;
		}

		/// <summary>
		/// Reads in the content from the file (in the given encoding)
		/// </summary>
		protected virtual string _read()
		{
			// a missing file is recreated empty, so operation is not disrupted
			if( !this.Exists )
			{
				// Set(null) writes an empty cache, so a missing file comes back as an empty file.
				this.Set( null );
			}

			// Retries every 10 ms until the file opens; LastError keeps the reason while it waits.
			while( true )
			{
				try
				{
					using( StreamReader sr = File.OpenText( this._filepath ) )
					{
						return sr.ReadToEnd();
					}
				}
				catch( IOException )
				{
					this._lastError = "File being used by another process";
					System.Threading.Thread.Sleep( 10 );
				}
				catch( Exception exception )
				{
					this._lastError = exception.Message;
					return null;
				}
			}
		}

		/// <summary>
		/// Writes the file back to disk
		/// </summary>
		protected virtual bool _write()
		{
			while( true )
			{
				// Runs before every attempt, so our own write starts or extends the quiet window
				// that the watcher handler checks.
				this._IgnoreChanges();

				try
				{
					// Index 30 is where the encoding value starts in the declaration <?xml
					// version="1.0" encoding="utf-16"?>, which is 39 characters long.
					if( this._cache != null &&
						this._cache != string.Empty &&
						this._cache.Length > 40 &&
						this._cache.Substring( 30, 6 ) == "utf-16" )
					{
						// File.CreateText writes UTF-8, so the declaration is changed to match the
						// bytes actually written.
						string tmpXmlContent = this._cache.Replace( "=\"utf-16\"", "=\"utf-8\"" );

						// "utf-16" becomes "utf-8", one character shorter, so any other length
						// change means some other text was replaced too.
						if( tmpXmlContent.Length != ( this._cache.Length - 1 ) )
						{
							this._lastError = "Failed to correctly identify encoding";
						}

						this._cache = tmpXmlContent;
					}

					using( StreamWriter sw = File.CreateText( this._filepath ) )
					{
						sw.Write( this._cache );
						return true;
					}
				}
				catch( IOException )
				{
					this._lastError = "File being used by another process";
					System.Threading.Thread.Sleep( 10 );
				}
				catch( Exception exception )
				{
					this._lastError = exception.Message;
					return false;
				}
			}
		}

		/// <summary>
		/// When the file is changed, we ignore the file for a few miliseconds
		/// </summary>
		/// <remarks>This is so we don't get caught in our own notification</remarks>
		protected virtual void _IgnoreChanges()
		{
			lock( ACCESSLOCK )
			{
				// The first call opens a 250 ms window; later calls restart it by toggling
				// Enabled, so the window ends 250 ms after the last write.
				if( this._ignoreEventsTimer == null )
				{
					this._ignoreEvents = true;
					this._ignoreEventsTimer = new Timer( 250 );
					this._ignoreEventsTimer.Elapsed += new ElapsedEventHandler( _ignoreEventsTimer_Elapsed );
					this._ignoreEventsTimer.Enabled = true;
				}
				else
				{
					this._ignoreEventsTimer.Enabled = false;
					this._ignoreEventsTimer.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Starts a timer for when the watched file is modified, so we don't have to re-read for every modified event
		/// </summary>
		protected virtual void _fileModified( object sender, FileSystemEventArgs e )
		{
			lock( ACCESSLOCK )
			{
				// Only one 100 ms timer runs at a time, so a burst of change events leads to one
				// re-read; events inside the quiet window are dropped.
				if( this._modifiedTimer == null &&
					!this._ignoreEvents )
				{
					this._modifiedTimer = new Timer( 100 );
					this._modifiedTimer.Enabled = true;
					this._modifiedTimer.Elapsed += new ElapsedEventHandler( _modifiedTimer_Elapsed );
				}
			}
		}

		/// <summary>
		/// After the wait gets up, we raise the event (and tell anyone who cares we have changed)
		/// </summary>
		protected virtual void _modifiedTimer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
		{
			lock( ACCESSLOCK )
			{
				if( this._modifiedTimer != null )
				{
					// The timer repeats, so it is disposed on its first tick to make the re-read
					// run once per burst.
					this._modifiedTimer.Dispose();
					this._modifiedTimer = null;
				}

				this._cache = this._read();
				// Clearing the built object forces Get to deserialize the new content.
				this._constructed = null;

				if( this.DataModified != null )
				{
					// Raised while the lock is held, so handlers run before any other instance can
					// touch its file.
					this.DataModified( this, new EventArgs() );
				}
			}
		}

		/// <summary>
		/// Used to make sure an operation can use the file
		/// </summary>
		protected virtual void _ignoreEventsTimer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
		{
			lock( ACCESSLOCK )
			{
				this._ignoreEvents = false;

				if( this._ignoreEventsTimer != null )
				{
					this._ignoreEventsTimer.Dispose();
					this._ignoreEventsTimer = null;
				}
			}
		}

		/// <summary>
		/// Gets the content of this, as its serialized type or whatever was last set
		/// </summary>
		public object Get()
		{
			lock( StorageFile.ACCESSLOCK )
			{
				if( this._constructed == null )
				{
					// note, care is taken not to deserialize every time a GET is requested
					//  only when the cache changes...this is a very important part of ensuring performance
					if( this._cache != null &&
						this._cache != string.Empty )
					{
						// A deserialization failure leaves this null and records LastError, so the
						// next Get tries again.
						this._constructed = this._deserialize( this._type, this._cache );
					}
					else
					{
						// try to set it to a default content
						try
						{
							// An empty cache gets a default value, which Set also writes to the
							// file. The lock can be taken again here because Monitor locks are
							// reentrant.
							if( this._type == typeof( string[] ) )
							{
								this.Set( new string[0] );
							}
							else if( this._type == typeof( int[] ) )
							{
								this.Set( new int[0] );
							}
							else if( !this._type.IsValueType )
							{
								// Value types other than these arrays get no default, and a type
								// with no parameterless constructor throws and is ignored; either
								// way Get returns null.
								this.Set( Activator.CreateInstance( this._type ) );
							}
						}
						catch
						{
						}
					}
				}

				return this._constructed;
			}
		}

		/// <summary>
		/// Sets the content of the specified object
		/// </summary>
		public bool Set( object content )
		{
			lock( StorageFile.ACCESSLOCK )
			{
				string serialized = content != null ? this._serialize( content ) : null;

				if( serialized != null )
				{
					this._constructed = content;
					this.SerializedContent = serialized;
					return true;
				}
				else
				{
					// A null object or a serialization failure empties both the cache and the
					// file; LastError gives the reason.
					this._constructed = null;
					this.SerializedContent = null;
					return false;
				}
			}
		}

		/// <summary>
		/// Converts an object to a serialized string
		/// </summary>
		protected string _serialize( object obj )
		{
			if( obj != null )
			{
				try
				{
					return Serialization.Serialize( obj );
				}
				catch( Exception exception )
				{
					this._lastError = exception.Message;
					return null;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Converts a string to an object of a specified type
		/// </summary>
		protected object _deserialize( Type type, string xmlString )
		{
			if( xmlString != null )
			{
				try
				{
					return Serialization.Deserialize( type, xmlString );
				}
				catch( Exception exception)
				{
					this._lastError = exception.Message;
					return null;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// self destruct method
		/// </summary>
		/// <remarks>
		/// In the method we destruct our watcher and stop listening for events on it, 
		/// this allows the reference count to get to zero and the watcher to be collected by the GC.
		/// </remarks>
		public void Dispose()
		{
			FileSystemWatcher deadWatcher = null;
			// The watcher field is set to null under the lock, and Dispose is called on it after
			// the lock is released.
			lock(ACCESSLOCK)
			{
				// stop listening for and events
				if (this._watcher != null)
				{
					// null out the watcher but keep a ref so we can call dispose
					deadWatcher = this._watcher;
					this._watcher = null;
				}

				// get rid of any pending operations
				if( this._ignoreEventsTimer != null )
				{
					this._ignoreEventsTimer.Dispose();
					this._ignoreEventsTimer = null;
				}	

				if( this._modifiedTimer != null )
				{
					this._modifiedTimer.Dispose();
					this._modifiedTimer = null;
				}
			}

			// call dispose on the watcher outside the lock to prevent deadlock
			if (deadWatcher != null)
			{
				deadWatcher.Dispose();
			}

			// tell the GC not to run the finalize code
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// garbage collector will call this after deference us if Dispose wasn't called
		/// </summary>
		~StorageFile()
		{
			// call dispose to do the real cleanup
			this.Dispose();
		}
	}
}
