/*
 * Keeps a table of saved window placements keyed by control Name, loaded once through
 * UserSettingsSerializer and written back on Dispose. Current lazily builds one shared instance
 * under a lock and registers it with DisposableObjects. RegisterForm attaches each control to its
 * WindowState and returns saved key/value extras to controls that implement IExtras. On Dispose,
 * extras are read back from each registered IExtras control, the table is saved, placements are
 * disposed and Current is cleared.
 */
namespace Garrirel.Integration.Client.UI
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	
	using Garrirel.Integration.Framework;

	using System.Xml;
	using System.Xml.Serialization;
	using Garrirel.Integration.Framework.Storage;

	public class WindowStates : IDisposable
	{
		private string configFile;
		private ArrayList extras=new ArrayList();
		private System.Collections.Hashtable windows;
		private static WindowStates _current;

		private static readonly Object CREATELOCK = new Object();
		public static WindowStates Current
		{
			get
			{
				// The unlocked test skips the lock once the instance exists, and the second test
				// inside the lock stops two threads from both building one.
				if (_current==null)
				{
					lock (CREATELOCK) 
					{
						if (_current==null)
						{
							_current=new WindowStates(StorageLocations.WindowStates);
							DisposableObjects.Add(_current,"WindowStates");
						}
					}
				}
				return _current;
			}
		}

		public WindowStates(string configFile)
		{
			this.configFile=configFile;

			// A missing file, a null result or a failed read leave windows null, so an empty table
			// is created below. Read failures are logged rather than thrown.
			if (System.IO.File.Exists(configFile))
			{
				try
				{
					UserWindowStates userWindowStates = (UserWindowStates)UserSettingsSerializer.Read(configFile, typeof(UserWindowStates));
					if (userWindowStates!=null)
					{
						// build hashtable
						windows=new Hashtable(userWindowStates.Windows.Length);
						foreach (Window w in userWindowStates.Windows)
						{
							// Hashtable.Add throws on a repeated name, which stops loading at that
							// entry. Entries added before it stay in the table.
							windows.Add(w.Name, w);
						}
					}
				} 
				catch (Exception e)
				{
					Log.Exception(this,"Constructor",EventType.Soft,"Failed to read window state file",e,configFile);
				}
			}
			if (windows==null)
			{
				windows=new Hashtable();
			}
		}

		#region IDisposable Members
		/// <summary>
		/// Releses resources allocated to instance
		/// </summary>
		public void Dispose()
		{
			// A null windows table marks an instance that is already disposed, so a second Dispose
			// skips saving.
			if (windows!=null)
			{
				UserWindowStates userWinStates = new UserWindowStates();

				userWinStates.Windows=new Window[windows.Count];
				int i=0;

				Window w;
				foreach (DictionaryEntry d in windows)
				{
					w=(Window)d.Value;
					userWinStates.Windows[i]=w;
					userWinStates.Windows[i].Name=(string)d.Key;
					userWinStates.Windows[i].Placement=w.Placement;
					i++;
				}

				Window win;
				// Extras are gathered after the copy into userWinStates, but they are stored on
				// the same Window objects, so they are part of what gets written.
				foreach (IExtras e in extras)
				{
					win = (Window)windows[e.Name];
					win.Extras=(Extra[]) e.ReadExtras().ToArray(typeof(Extra));
				}
                
				// write to file
				UserSettingsSerializer.Write(configFile, userWinStates);
                
				// dispose
				Window wi;
				foreach (DictionaryEntry de in windows)
				{
					wi = (Window)de.Value;
					// Placements are disposed only after the save, which detaches their control
					// event handlers.
					wi.Placement.Dispose();
				}
				windows.Clear();
				windows=null;
			}

			if (extras != null)
			{
				extras.Clear();
				extras=null;
			}

			UserSettingsSerializer.Dispose();

			// Integration.Dispose disposes the current instance; the next form after a new Initialize gets a fresh one.
			if (_current == this)
			{
				_current = null;
			}
		}
		#endregion

		[Serializable]
		[XmlInclude(typeof(WindowState))]
		public class UserWindowStates
		{
			public Window[] Windows;
		}

		[Serializable]
		public class Window
		{
			[XmlAttribute]public string Name;
			public WindowState Placement;
			public Extra[] Extras;
		}
		[Serializable]
		public class Extra
		{
			[XmlAttribute]public string Key;
			[XmlAttribute]public string Value;

			public Extra()
			{
			}
			public Extra(string key, string value)
			{
				this.Key=key;
				this.Value=value;
			}
		}

		/// <summary>
		/// Reuses the saved entry for the control's Name or creates an empty one, and the catch
		/// replaces an entry that is not a Window. Bounds are restored only on a later
		/// HandleCreated, so this is meant to run before the control's handle exists.
		/// </summary>
		public void RegisterForm(Control c)
		{
			Window state;
			if (windows.ContainsKey(c.Name))
			{
				try 
				{
					state=(Window)windows[c.Name];
				}
				catch 
				{
					// we'ver obviously moved the window state to a new place. Create a new object
					state=new Window();
					state.Placement=new WindowState();
					windows[c.Name]=state;
				}
			}
			else
			{
				state=new Window();
				state.Placement=new WindowState();
				windows.Add(c.Name,state);
			}
			state.Placement.AttachControl(c);
			if (c is IExtras)
			{
				extras.Add((IExtras)c);
				if (state.Extras!=null)
				{
					((IExtras)c).AssignExtras(new ArrayList(state.Extras));
				}
			}
		}

		/// <summary>
		/// Gives a child control the saved extras of its parent form. The form must already be
		/// registered, because its entry is looked up directly.
		/// </summary>
		public void AssignExtras(Control parentForm, Control c)
		{
			if (c is IExtras)
			{
				Window state = (Window)windows[parentForm.Name];
				if (state.Extras!=null)
				{
					((IExtras)c).AssignExtras(new ArrayList(state.Extras));
				}
			}
		}

		/// <summary>
		/// Name selects the entry whose extras are saved. ReadExtras must return Extra items,
		/// because Dispose converts the list with ToArray(typeof(Extra)).
		/// </summary>
		public interface IExtras
		{
			string Name { get;}
			ArrayList ReadExtras();
			void AssignExtras(ArrayList extras);
		}
	}
}
