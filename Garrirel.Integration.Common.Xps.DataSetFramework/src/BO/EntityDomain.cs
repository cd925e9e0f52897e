/*
 * Holds the DataSet behind a set of entities and renders it as XML.
 */
using System.Data;

namespace Garrirel.Integration.Common.Xps.DataSetFramework.BO
{
	public abstract class EntityDomain
	{
		private DataSet domainDataSet = null;

		public EntityDomain(DataSet domainDataSet)
		{
			this.domainDataSet = domainDataSet;
		}

		protected internal virtual DataSet DomainDataSet
		{
			get { return this.domainDataSet; }
			set { this.domainDataSet = value; }
		}

		public string GetXml()
		{
			if (DomainDataSet != null)
			{
				return this.DomainDataSet.GetXml();
			}
			// Returns an empty string when no DataSet is set, rather than throwing.
			return string.Empty;
		}
	}
}
