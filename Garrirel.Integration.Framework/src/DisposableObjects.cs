/*
 * Keeps a process-wide table of disposable objects keyed by string and guarded by one lock, so
 * they can be disposed one at a time by key or all together.
 */
#region USING DIRECTIVES

using System;
using System.Collections;

#endregion

namespace Garrirel.Integration.Framework
{
	public class DisposableObjects
	{
		protected static Hashtable _objects = new Hashtable();

		#region ATTRIBUTES

		protected static readonly object ACCESSLOCK = new object();

		#endregion

		/// <summary>
		/// A fresh GUID string serves as the key and is not returned, so this object is disposed
		/// only by the full Dispose.
		/// </summary>
		public static void Add(IDisposable disposableObject)
		{
			lock (DisposableObjects.ACCESSLOCK)
			{
				DisposableObjects._objects.Add(Guid.NewGuid().ToString(), disposableObject);
			}
		}

		public static void Add(IDisposable disposableObject, string key)
		{
			lock (DisposableObjects.ACCESSLOCK)
			{
				// Hashtable.Add throws if the key is already registered.
				DisposableObjects._objects.Add(key, disposableObject);
			}
		}

		public static void DisposeOf(string key)
		{
			lock (DisposableObjects.ACCESSLOCK)
			{
				if (DisposableObjects._objects[key] != null)
				{
					// If Dispose throws, the error is swallowed and the entry stays in the table.
					try
					{
						((IDisposable)DisposableObjects._objects[key]).Dispose();
						DisposableObjects._objects[key] = null;
						DisposableObjects._objects.Remove(key);
					}

					catch
					{
						// nevermind
					}
				}
			}
		}

		public static void Dispose()
		{
			lock (DisposableObjects.ACCESSLOCK)
			{
				if (_objects != null)
				{
					// Keys are copied first because DisposeOf removes entries while the loop runs;
					// the nested lock is re-entrant on the same thread. Clear then drops any entry
					// whose Dispose failed.
					string[] keys = new string[_objects.Keys.Count];
					_objects.Keys.CopyTo(keys, 0);

					foreach (string key in keys)
					{
						DisposeOf(key);
					}

					_objects.Clear();
				}
			}
		}
	}
}
