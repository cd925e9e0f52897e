/*
 * Collects the import exceptions raised for one domain entity, along with who imported it, from
 * which source domain and why, and serializes as an XML root. Every AddException overload funnels
 * into the seven-argument version, which builds an ImportException and appends it to Exceptions.
 * Severity is worked out from that list on each read. InsertSpaces is shared with ImportException
 * to turn PascalCase type and problem names into readable text.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Client.ImportLog
{
	[XmlRoot(Namespace = "http://www.garrirel.example/Integration/")]
	public sealed class ImportExceptionLog : IImportExceptionLog
	{
		private string _sourceDomain;
		private string _user;
		private string _description;
		private string _entityType;
		private string _entityId;
		private string _entityName;
		private ImportExceptionCollection _exceptions = new ImportExceptionCollection();

        /// <summary>
        /// Reads (Not Applicable) until the constructor or the DomainEntity setter replaces it with
        /// the entity's text.
        /// </summary>
        private string _Name = "(Not Applicable)";

		#region Constructors

		public ImportExceptionLog()	{}

		/// <summary>
		/// domainEntity must not be null: the DomainEntity setter skips null, but the last line
		/// calls ToString on it.
		/// </summary>
		public ImportExceptionLog(string sourceDomain, string user, string description, IDomainEntity domainEntity)
		{
			SourceDomain = sourceDomain;
			User = user;
			Description = description;
			DomainEntity = domainEntity;
            this.Name = domainEntity.ToString();
		}

		#endregion

		#region IImportExceptionLog Members

		public string SourceDomain
		{
			get{ return _sourceDomain; }
			set{ _sourceDomain = value; }
		}

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string User
		{
			get
			{
				// A null or empty user reads back as (Unspecified), and that is also the value
				// serialized.
				if(_user == null || _user == String.Empty)
				{
					return "(Unspecified)";
				}
				return _user;
			}
			set{ _user = value; }
		}

		public string Description
		{
			get{ return _description; }
			set{ _description = value; }
		}

		[XmlIgnore]
		public IDomainEntity DomainEntity
		{
			set
			{
				if(value != null)
				{
                    // Unlike ImportException, which uses DomainEntityType, this shows the spaced
                    // runtime class name.
                    _entityType = InsertSpaces(value.GetType().Name);

                    _entityId = value.EntityID;
                    _entityName = value.ToString();
                    _Name = value.ToString();
				}
			}
		}

		public string EntityType
		{
			get{ return _entityType; }
			set{ _entityType = value; }
		}

		public string EntityName
		{
			get{ return _entityName; }
			set{ _entityName = value; }
		}

		public string EntityId
		{
			get{ return _entityId; }
			set{ _entityId = value; }
		}

		[XmlIgnore]
		public Severity Severity
		{
			get
			{
				// Starts at None, so an empty log reports None; Information (20) and Error (60)
				// together give Error.
				Severity maxSeverity = Severity.None;
				foreach(ImportException ie in _exceptions)
				{
					if(ie.Severity > maxSeverity)
						maxSeverity = ie.Severity;
				}
    
				return maxSeverity;
			}
		}

		[XmlArray]
		[XmlArrayItem("Exception")]
		public ImportExceptionCollection Exceptions
		{
			get{ return _exceptions; }
		}

		public void AddException(Problem problem, Severity severity, IDomainEntity domainEntity, string sourceField, string description)
		{
			// The shorter overloads pass null for the context entity or destination field they
			// leave out.
			AddException(problem, severity, null, domainEntity, sourceField, null, description);
		}

		public void AddException(Problem problem, Severity severity, IDomainEntity domainEntity, string sourceField, string destinationField, string description)
		{
			AddException(problem, severity, null, domainEntity, sourceField, destinationField, description);
		}

		public void AddException(Problem problem, Severity severity, IDomainEntity contextDomainEntity, IDomainEntity domainEntity, string sourceField, string description)
		{
			AddException(problem, severity, contextDomainEntity, domainEntity, sourceField, null, description);
		}

		public void AddException(Problem problem, Severity severity, IDomainEntity contextDomainEntity, IDomainEntity domainEntity, string sourceField, string destinationField, string description)
		{
			AddException(new ImportException(problem, severity, contextDomainEntity, domainEntity, sourceField, destinationField, description));
		}

		private void AddException(ImportException ie)
		{
			_exceptions.Add(ie);
		}

        internal static string InsertSpaces(string text)
        {
            // Puts a space before each capital that follows a word character and starts a
            // lowercase run. So NoUniqueValueAvailable becomes No Unique Value Available, while an
            // uppercase run such as XML in XMLData stays joined, giving XML Data.
            return _InsertSpaces.Replace(text, " $1");
        }  // InsertSpaces

        internal static readonly Regex _InsertSpaces = new Regex(@"(\B\p{Lu}\p{Ll}+)", RegexOptions.Compiled);

        #endregion

    }
}
