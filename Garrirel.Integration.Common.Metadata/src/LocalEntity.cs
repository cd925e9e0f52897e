/*
 * Holds one local identifier string, set by constructor or LocalId; the parameterless constructor
 * leaves it null.
 */
namespace Garrirel.Integration.Common.Metadata
{
	public class LocalEntity : ILocalEntity
	{
		private string _localId;
		public LocalEntity()
		{}
		public LocalEntity(string localid)
		{
			_localId = localid;
		}
		#region ILocalEntity Members

		public string LocalId
		{
			get
			{
				return _localId;
			}
			set
			{
				_localId = value;
			}
		}

		#endregion
	}
}
