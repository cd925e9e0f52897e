/*
 * Reads and writes the saved window layout through one StorageFile at
 * StorageLocations.WindowStates, typed as WindowStates.UserWindowStates. Read and Write each
 * create the store on first use and register it with DisposableObjects. Dispose releases the store
 * if it was ever created.
 */
namespace Garrirel.Integration.Client.UI
{
	using System;
	using Garrirel.Integration.Client.UI;
	using Garrirel.Integration.Framework;
    using Garrirel.Integration.Framework.Storage;
	

	public class UserSettingsSerializer
	{
		
        static IStorage _windowStateStore;

         
        public static object Read(string fileName, Type type)
		{
            if (_windowStateStore == null)
			{
                _windowStateStore=new StorageFile(StorageLocations.WindowStates, typeof(WindowStates.UserWindowStates));
                DisposableObjects.Add(_windowStateStore, "Window State");
            }
            
			// A stored object of any other type fails this cast with InvalidCastException, which
			// the WindowStates constructor catches and logs.
			return (WindowStates.UserWindowStates)_windowStateStore.Get();
		}

		public static void Write(string fileName, object obj)
		{
			// write to file

            if (_windowStateStore == null)
			{
                _windowStateStore=new StorageFile(StorageLocations.WindowStates, typeof(WindowStates.UserWindowStates));
                DisposableObjects.Add(_windowStateStore, "Window State");
            }
                    
            _windowStateStore.Set(obj);
		}

		public static void Dispose()
		{
            _windowStateStore?.Dispose();
		}
	}
}
