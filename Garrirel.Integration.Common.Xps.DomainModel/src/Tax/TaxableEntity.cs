/*
 * Reads and writes a unique tax reference on any entity row whose table has a column named
 * UniqueTaxReference. The column is looked up once by name, and DBNull is read as an empty string.
 */
using System.Data;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;

namespace Garrirel.Integration.Common.Xps.DomainModel.Tax
{
	public class TaxableEntity : EntityBase, ITaxableEntity
	{
		internal const string UTRColumnName = "UniqueTaxReference";

		/// <summary>
		/// Resolved once per instance in the constructor, so every later read and write uses the
		/// same DataColumn object and no name lookup.
		/// </summary>
		private DataColumn UTRColumn;

		internal TaxableEntity( 
			DataRow entityRow ) : base ( entityRow )
		{
			UTRColumn = EntityRow.Table.Columns[UTRColumnName];
		} // Constructor

		public virtual string UniqueTaxReference
		{
			get
			{
				// A DBNull value reads as an empty string; any other value is cast to string, so
				// the column must hold strings.
				return ( EntityRow.IsNull( UTRColumn ) ) ? string.Empty : (string)EntityRow[ UTRColumn ];
			}
			set
			{
				EntityRow[ UTRColumn ] = value;
			}
		}
	} // TaxableEntity
} // Namespace
