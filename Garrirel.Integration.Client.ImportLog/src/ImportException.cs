/*
 * Records one import problem as plain strings and enums, written to XML under the element name
 * Exception. The full constructor turns the domain entities into text at once, so the record keeps
 * no reference to them. The parameterless constructor and the setters let deserialization rebuild
 * it.
 */
using System;
using System.Xml.Serialization;

using Garrirel.Integration.Common.Xps.DomainModel;


namespace Garrirel.Integration.Client.ImportLog	
{
	[XmlType("Exception")]
	public sealed class ImportException
	{
		#region Private Members

		/// <summary>
		/// These defaults apply to records built by the parameterless constructor: empty text,
		/// Problem.Other and Severity.Information.
		/// </summary>
		private string _context = string.Empty;
		private Problem _problem = Problem.Other;
		private Severity _severity = Severity.Information;
		private string _entityName = string.Empty;
		private string _entityType = string.Empty;
		private string _entityId = string.Empty;
		private string _sourceField = string.Empty;
		private string _destinationField = string.Empty;
		private string _description = string.Empty;
		private bool   _reviewed;

		#endregion

		#region Constructors

		public ImportException() {}

		/// <summary>
		/// domainEntity must not be null because its members are read; contextDomainEntity,
		/// sourceField and destinationField may be null.
		/// </summary>
		public ImportException(Problem problem, Severity severity, IDomainEntity contextDomainEntity, IDomainEntity domainEntity, string sourceField, string destinationField, string description)
		{
			_problem			= problem;
			_severity			= severity;
			_sourceField		= sourceField;
			_destinationField	= destinationField;
			_description		= description;

			_entityName			= domainEntity.ToString();
			_entityType			= domainEntity.DomainEntityType.ToString();
			_entityId			= domainEntity.EntityID;

			// Context names the context entity when one is given, else the problem entity itself,
			// as its spaced type name then its quoted ToString text. For example, a type value
			// OrderLine with text X gives Order Line, "X".
			if(contextDomainEntity != null)
			{
				_context = 
					String.Format("{0}, \"{1}\"", 
					ImportExceptionLog.InsertSpaces(contextDomainEntity.DomainEntityType.ToString()),
					contextDomainEntity.ToString());
			}
			else
			{
				_context =
					String.Format("{0}, \"{1}\"", 
					ImportExceptionLog.InsertSpaces(domainEntity.DomainEntityType.ToString()),
					domainEntity.ToString());
			}
			
			// With a null or empty description the spaced problem name stands in, so
			// Problem.ValueMissing gives Value Missing.
			if(_description == null || _description == String.Empty)
			{
				_description = ImportExceptionLog.InsertSpaces(_problem.ToString());
			}
		}
		#endregion


		#region Public Properties
        
		public string Context
		{
			get{ return _context; }
			set{ _context = value; }
		}

		public Problem Problem
		{
			get{ return _problem; }
			set{ _problem = value; }
		}

		public Severity Severity
		{
			get{ return _severity; }
			set{ _severity = value; }
		}

		public string Entity
		{
			get{ return _entityName; }
			set{ _entityName = value; }
		}

		public string EntityType
		{
			get{ return _entityType; }
			set{ _entityType = value; }
		}

		public string EntityId
		{
			get{ return _entityId; }
			set{ _entityId = value; }
		}

		public string SourceField
		{
			get{ return _sourceField; }
			set{ _sourceField = value; }
		}

		public string DestinationField
		{
			get{ return _destinationField; }
			set{ _destinationField = value; }
		}

		public string Description
		{
			get{ return _description; }
			set{ _description = value; }
		}

		public bool Reviewed
		{
			get{ return _reviewed; }
			set{ _reviewed = value; }
		}

		#endregion
	}
}
