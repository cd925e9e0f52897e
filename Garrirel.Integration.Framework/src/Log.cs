/*
 * Records application log entries in a list that is saved through a storage file and reloaded when
 * that storage reports a change. The public static methods Exception, CatastrophicException,
 * Warning and Information build an Entry and add it to the shared LogFile. Each entry is stamped
 * with the time, product name, originating object, exception text and argument descriptions. The
 * first read of Entries or the first add loads the list from storage and subscribes to the list's
 * update event and the storage's modification event. Each change made through LogFile's own
 * methods writes the whole list back to storage and raises LogEntryAdded, while a storage
 * modification reloads the list and raises LogFileModified.
 */
namespace Garrirel.Integration.Framework {
	using System;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Diagnostics;
	using Garrirel.Integration.Framework.Storage;
	using System.Collections;

	/// <summary>
	/// String constants naming trace categories, in the form taken by the category parameter of the
	/// Trace overloads.
	/// </summary>
	public class TraceCategory {
		public const string ServiceProvider = "Service Provider";
		public const string Service = "Service";
		public const string ProxyManager = "Proxy Manager";
		public const string Message = "Message";
		public const string Repository = "Repository";
		public const string ServiceManager = "Service Manager";
		public const string Metadata = "Metadata";
		public const string Changelist = "Changelist";
		public const string Xps = "Xps";
		public const string Core = "Integration";
		public const string AccountsData = "Accounts Data";
		public const string Security = "Security";
		public const string UserInterface = "User Interface";
		public const string ConfigurationProvider = "Configuration Provider";
		public const string ImportException = "Import Exception";
		public const string Localization = "Localization";
		public const string SerializableDictionary = "Serializable Dictionary";
	}

	/// <summary>
	/// All state is static, so every Log instance and every static call share one list, one storage
	/// and one set of handlers.
	/// </summary>
	public class Log {

		// String that defines this category in the debug tracing
		protected static string DebugCategory = "Application Log";

		// Storage 
		protected static IStorage			_storage;
		/// <summary>
		/// Stays null until the first read or add, when _loadLogFile fills it from storage or
		/// creates an empty list.
		/// </summary>
		protected static LogFile			_entries;
		protected static bool				_suppressTracing	= false;
		protected static string				_productName		= "Default";

		/// <summary>
		/// Kept so the same delegate instance is attached to DataModified once, when the storage is
		/// first created.
		/// </summary>
		protected static StorageEvent		_dataModifiedHandler;
		

		/// <summary>
		/// One serialized log record. The Set methods turn objects and exceptions into strings, so
		/// the entry holds only text and values that can be written as XML.
		/// </summary>
		[Serializable]
		public sealed class Entry {
			private EntryType	_entryType;
			private EventType	_eventType;
			private string		_message;
			private string		_exception;
			private string		_stackTrace;
			private string		_class;
			private string		_classState;
			private string[]	_arguments;
			private DateTime	_occurredAt;
			private string		_machineName;
			private string		_method;
			private string		_product;

			public EventType EventType {
				get { return _eventType; }
				set { _eventType = value; }
			}

			public EntryType EntryType {
				get { return _entryType; }
				set { _entryType = value; }
			}

			public string Message {
				get { return _message; }
				set { _message = value;}
			}

			public string Product {
				get { return _product; }
				set { _product = value;}
			}

			public DateTime OccurredAt {
				get { return _occurredAt; }
				set { _occurredAt = value;}
			}

			public string Exception {
				get { return _exception; }
				set { _exception = value;}
			}

			public string StackTrace {
				get {return _stackTrace; }
				set { _stackTrace = value;}
			}

			public string Class {
				get { return _class; }
				set { _class = value;}
			}

			public string ClassState {
				get { return _classState; }
				set { _classState = value;}
			}

			public string[] Arguments {
				get { return _arguments; }
				set { _arguments = value;}
			}

			/// <summary>
			/// Computed on each read against the current clock and not written to XML, so the
			/// bucket changes as the entry ages. Checks run from the narrowest window outward and
			/// the first match wins: an entry 30 hours old fails the 1 hour and 1 day tests but is
			/// newer than 2 days, giving "Yesterday". "Today" therefore means the last 24 hours,
			/// not the calendar day, and an entry exactly one hour old falls to "Today" because the
			/// comparisons are strict.
			/// </summary>
			[XmlIgnore]
			public string TimeScale {
				get { 
					if (_occurredAt > DateTime.Now.Subtract(new TimeSpan(0, 1, 0, 0)))
						return "Last hour";
					
					if (_occurredAt > DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0)))
						return "Today";

					if (_occurredAt > DateTime.Now.Subtract(new TimeSpan(2, 0, 0, 0)))
						return "Yesterday";

					if (_occurredAt > DateTime.Now.Subtract(new TimeSpan(7, 0, 0, 0)))
						return "This week";

					// A month is a fixed 28 days; anything older, including an OccurredAt left at
					// its default, returns "Previous".
					if (_occurredAt > DateTime.Now.Subtract(new TimeSpan(28, 0, 0, 0)))
						return "This month";

					return "Previous";
				}
			}

			public string MachineName {
				get { return _machineName; }
				set { _machineName = value; }
			}

			public string Method {
				get { return _method; }
				set { _method = value; }
			}

			/// <summary>
			/// Only the message and stack trace are copied. A null exception leaves both fields
			/// unchanged, which for a new entry means null.
			/// </summary>
			public void SetException(Exception exception) {
				if (exception != null) {
					_exception	= exception.Message;
					_stackTrace	= exception.StackTrace;
				}
			}

			/// <summary>
			/// A null object is recorded with class "static" and empty state; otherwise the state
			/// is whatever the object's ToString returns at logging time.
			/// </summary>
			public void SetClass(Object originatingClass) {
				if (originatingClass != null) {
					_class		= originatingClass.GetType().FullName;
					_classState	= originatingClass.ToString();
				} else {
					_class		= "static";
					_classState	= "";
				}
			}

			/// <summary>
			/// Null stays null, but an empty array yields an empty string array. Each element
			/// becomes its full type name plus its ToString in brackets, so the int 5 becomes
			/// "System.Int32 [5]", and null elements become "null". The result keeps the length and
			/// order of the input.
			/// </summary>
			public void SetArguments(Object[] arguments) {
				if (arguments == null) {
					_arguments = null;
					return;
				}

				ArrayList arrayArguments = new ArrayList(arguments.Length);
				foreach (Object loopObject in arguments) 
					if (loopObject != null) 
						arrayArguments.Add(loopObject.GetType().FullName + " [" + loopObject.ToString() + "]");
					else
						arrayArguments.Add("null");
				
				_arguments = (string[]) arrayArguments.ToArray(typeof(string));
			}
		}

		/// <summary>
		/// XmlInclude lets the serializer handle the Entry items held in the untyped inner list.
		/// </summary>
		[Serializable]
        [System.Xml.Serialization.XmlInclude(typeof(Log.Entry))]
        public class LogFile : System.Collections.CollectionBase, IList {
			public bool IsReadOnly {
				get { return InnerList.IsReadOnly; }
			}

			/// <summary>
			/// The typed members work on InnerList directly, and each one that changes the list
			/// calls _updated afterwards, so listeners see the change only once it has been
			/// applied.
			/// </summary>
			new public Entry this[int index] {
				get { return (Entry) InnerList[index]; }
				set { InnerList[index] = value; _updated();}
			}

			public void Insert(int index, Entry value) {
				InnerList.Insert(index, value);
                _updated();
			}

			public void Remove(Entry value) {
				InnerList.Remove(value);
                _updated();
			}

			/// <summary>
			/// Entry does not override Equals, so Contains, IndexOf and Remove match by reference,
			/// not by content.
			/// </summary>
			public bool Contains(Entry value) {
				return InnerList.Contains(value);
			}

			public int IndexOf(Entry value) {
				return InnerList.IndexOf(value);
			}

			public int Add(Entry value) {
				int returnValue = InnerList.Add(value);
                _updated();
				return returnValue;
			}

			public bool IsFixedSize {
				get { return InnerList.IsFixedSize; }
			}


			new public void RemoveAt(int index) {
				InnerList.RemoveAt(index);
                _updated();
			}

			/// <summary>
			/// Clearing through this method raises ListUpdated, so an emptied list is written to
			/// storage like any other change.
			/// </summary>
			new public void Clear() {
				InnerList.Clear();
                _updated();
			}

			public bool IsSynchronized {
				get { return InnerList.IsSynchronized; }
			}

			public void CopyTo(Array array, int index) {
				InnerList.CopyTo(array, index);
			}

			public object SyncRoot {
				get { return InnerList.SyncRoot; }
			}

			new public int Count {
				get { return InnerList.Count; }
			}

			/// <summary>
			/// Event handler to propogate the update event from the list
			/// </summary>
			internal delegate void	LogFileUpdated		(object sender, EventArgs e);
			/// <summary>
			/// Log attaches _entries_ListUpdated here whenever it loads a list; that handler is
			/// what saves changes to storage.
			/// </summary>
			internal event LogFileUpdated	ListUpdated;

			new public System.Collections.IEnumerator GetEnumerator() {
				return InnerList.GetEnumerator();
			}

			/// <summary>
			/// Raising is skipped when nothing is subscribed, so a list that is not attached to Log
			/// can still be changed without error.
			/// </summary>
			private void _updated() {
				if (ListUpdated != null)
					ListUpdated(this, new EventArgs());
			}
		}

		/// <summary>
		/// An instance property over static state: every Log instance returns the same shared list,
		/// which is loaded on first access.
		/// </summary>
		public Log.LogFile Entries {
			get {
				if (_entries == null) 
					_loadLogFile();

				return _entries;
			}
		}

		/// <summary>
		/// Write-only. The value is copied into each entry when it is created, so entries created
		/// earlier keep the previous name.
		/// </summary>
		public static string ProductName {
			set {_productName = value; }
		}

		/// <summary>
		/// Turn off all tracing from trace calls
		/// </summary>
		public static void SuppressTracing() {
			_suppressTracing = true;
		}

		/// <summary>
		/// Severity of an entry, chosen by which public logging method is called rather than passed
		/// in.
		/// </summary>
		public enum EntryType {
			Information,
			Warning,
			Exception,
			CatastrophicException,
		} 

		public delegate void LogUpdated (object sender, EventArgs e);

		/// <summary>
		/// Exception and CatastrophicException carry no Conditional attribute, so they are always
		/// recorded. Calls to Warning and Information are removed at compile time from callers
		/// built without the TRACE symbol.
		/// </summary>
		public static void CatastrophicException(object inObject, string method, EventType eventType, string message, Exception exception, params object[] arguments) {
			_addEntryToLog(EntryType.CatastrophicException, inObject, method, eventType, message, exception, arguments);
		}

		/// <summary>
		/// Passing null for arguments leaves Arguments null, whereas a params overload given no
		/// extra values stores an empty array.
		/// </summary>
		public static void Exception(object inObject, string method, EventType eventType, string message) {
			_addEntryToLog(EntryType.Exception, inObject, method, eventType, message, null, null);
		}

		public static void Exception(object inObject, string method, EventType eventType, string message, params object[] arguments) {
			_addEntryToLog(EntryType.Exception, inObject, method, eventType, message, null, arguments);
		}

		public static void Exception(object inObject, string method, EventType eventType, string message, Exception exception) {
			_addEntryToLog(EntryType.Exception, inObject, method, eventType, message, exception, null);
		}

		public static void Exception(object inObject, string method, EventType eventType, string message, Exception exception, params object[] arguments) {
			_addEntryToLog(EntryType.Exception, inObject, method, eventType, message, exception, arguments);
		}

		[Conditional("TRACE")]
		public static void Warning(object inObject, string method, EventType eventType, string message) {
			_addEntryToLog(EntryType.Warning, inObject, method, eventType, message, null, null);
		}

		[Conditional("TRACE")]
		public static void Warning(object inObject, string method, EventType eventType, string message, params object[] arguments) {
			_addEntryToLog(EntryType.Warning, inObject, method, eventType, message, null, arguments);
		}

		/// <summary>
		/// Information entries always carry EventType.None.
		/// </summary>
		[Conditional("TRACE")]
		public static void Information(object inObject, string method, string message) {
			_addEntryToLog(EntryType.Information, inObject, method, EventType.None, message, null, null);
		}

		[Conditional("TRACE")]
		public static void Information(object inObject, string method, string message, params object[] arguments) {
			_addEntryToLog(EntryType.Information, inObject, method, EventType.None, message, null, arguments);
		}

		[Conditional("TRACE")]
		public static void Trace(string category, string message){
		}

		[Conditional("TRACE")]
		public static void Trace(string category, params string[] messageParts){
		}

		[Conditional("TRACE")]
		public static void Trace(string category, string message, bool assert) {
		}

		[Conditional("TRACE")]
		public static void Trace(string category, string message, bool assert, bool condition){
		}

		[Conditional("TRACE")]
		private static void _raiseTrace(string category, string message, bool assert, bool condition){
			if (condition)
				if (assert) {
				} else {
					if (_suppressTracing){}
				}
		}

		/// <summary>
		/// Builds the complete entry before touching storage; OccurredAt is local time from
		/// DateTime.Now.
		/// </summary>
		private static void _addEntryToLog(EntryType entryType, object inObject, string method, EventType eventType, string message, Exception exception, params object[] arguments) {
			Entry entry		= new Entry();

			entry.EntryType	= entryType;
			entry.EventType	= eventType;
			entry.Message	= message;
			entry.OccurredAt= DateTime.Now;
			entry.Method	= method;
			entry.Product	= _productName;

			entry.SetClass	(inObject);
			entry.SetException(exception);
			entry.SetArguments(arguments);

			_addEntryToLog(entry);
		}

		/// <summary>
		/// Lets a ready-made Entry be added directly. Adding raises ListUpdated, which saves the
		/// list and raises LogEntryAdded before this method returns.
		/// </summary>
		public static void _addEntryToLog(Entry entry) {
			if (_entries == null) 
				_loadLogFile();

			// This causes a storage operation, as the list updated event is raised
			_entries.Add(entry);
		}

		/// <summary>
		/// The storage and its DataModified subscription are created only once; later calls,
		/// including reloads from _storage_DataModified, just fetch the list again. If Get returns
		/// null, a fresh empty list is used. The list handler is attached to each newly loaded list
		/// because a reload replaces _entries with a different object.
		/// </summary>
		private static void _loadLogFile() {
			if (_storage == null) {
				_storage				= new StorageFile(StorageLocations.LogFile, typeof(LogFile));
				_dataModifiedHandler	= new StorageEvent(_storage_DataModified);
				_logUpdatedHandler		= new LogFile.LogFileUpdated(_entries_ListUpdated);
				_storage.DataModified	+= _dataModifiedHandler;
			}

			_entries = (Log.LogFile) _storage.Get();

			if (_entries == null)
				_entries = new Log.LogFile();

			_entries.ListUpdated += _logUpdatedHandler;
		}

		private static void _saveLogFile() {
			_storage.Set(_entries);
		}

		private static LogFile.LogFileUpdated _logUpdatedHandler;

		public static event LogUpdated LogFileModified;
		public static event LogUpdated LogEntryAdded;

		/// <summary>
		/// Writes the full list on every change rather than appending, so the cost grows with the
		/// number of entries. LogEntryAdded is raised for any list change, including removals and
		/// Clear, with a null sender.
		/// </summary>
		private static void _entries_ListUpdated(object sender, EventArgs e) {
			_storage.Set(_entries);

			// Inform that an entry has been added
			if (LogEntryAdded != null)
				LogEntryAdded(null, new EventArgs());
		}

		/// <summary>
		/// Replaces _entries with the stored copy, so a list reference taken earlier from Entries
		/// no longer sees new entries.
		/// </summary>
		private static void _storage_DataModified(object sender, EventArgs e) {
			_loadLogFile();

			// Inform people that the file has changed
			if (LogFileModified != null)
				LogFileModified(null, new EventArgs());
		}

		/// <summary>
		/// Acts only if a log was loaded or written, since the storage is created lazily.
		/// </summary>
		public static void Dispose() {
			if (_storage != null)
				_storage.Dispose();
		}
	}

	/// <summary>
	/// Classification stored on each entry alongside EntryType; callers choose it for exceptions
	/// and warnings.
	/// </summary>
	public enum EventType {
		None,
		General,
		BadData,
		Serialization,
		Invoke,
		NullValue,
		UnexpectedValue,
		LoadAssembly,
		NotImplemented,
		CreateObjectFromType,
		Configuration,
		Security,
		Threading,
		Information,
		Trace,
		Soft,
		SoftInformationOnly,
		Warning,
		Error,
		ErrorEvent,
		MethodError,
		ArgumentNull,
		ArgumentError,
		Exception,
		ExceptionThrown,
		ExceptionNoUi,
		ExceptionFatal,
		Critical,
		ImmediateActionRequired,
		LibraryExceptionMustFix,
		Fatal,
		FatalApplicationError,
		FatalSystemError
	}

}
