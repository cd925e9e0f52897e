using System.Collections;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.UI;

namespace Garrirel.Integration.Client.UI
{
	public partial class EntityComparison
	{
		#region Diff List Generation
		/// <summary>
		/// Builds the comparison from the columns listed for the entity type: one column per
		/// entity, titled with its source, and one row per listed property. Bracketed names are
		/// related lists ("[Officers]" reads Officers): they are shown, one entry per line, but not
		/// compared. The identity, source and modified-date rows are compared but cannot be chosen.
		/// </summary>
		private void _generateDiffList()
		{
			DiffListData data = new DiffListData(
				new DiffListColumn(System.Convert.ToString(_GetEntityProperty(_importingEntity, "Source"))),
				new DiffListColumn(System.Convert.ToString(_GetEntityProperty(_matchingEntity, "Source"))));

			string[] columns = _importingEntityColumns[_entityType] as string[];
			if (columns != null)
			{
				foreach (string column in columns)
				{
					bool related = column.StartsWith("[");
					string property = related ? column.Trim('[', ']') : column;
					DiffListRow row = new DiffListRow(_GetPropertyTitle(property), property,
						new DiffListCell(_GetCellValue(_importingEntity, property, related)),
						new DiffListCell(_GetCellValue(_matchingEntity, property, related)));
					row.Compare = !related;
					row.AllowSelect = !related && property != "EntityID" && property != "Source" && property != "DateModified";
					data.AddRow(row);
				}
			}

			Data = data;
		}

		/// <summary>
		/// The property's value; for a related list, the text of each entry.
		/// </summary>
		private object _GetCellValue(IDomainEntity entity, string property, bool related)
		{
			object value = _GetEntityProperty(entity, property);
			if (!related || !(value is IEnumerable) || value is string)
				return value;
			ArrayList entries = new ArrayList();
			foreach (object entry in (IEnumerable)value)
				entries.Add(System.Convert.ToString(entry));
			return (string[])entries.ToArray(typeof(string));
		}
		#endregion
	}
}
