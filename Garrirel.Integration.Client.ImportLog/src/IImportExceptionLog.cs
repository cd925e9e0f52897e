/*
 * Log of problems found while importing one domain entity. It holds header fields and a write-only
 * DomainEntity that fills in entity details. Four AddException overloads differ only in whether a
 * context entity and a destination field are given.
 */
using System.Xml.Serialization;

using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Client.ImportLog
{
	public interface IImportExceptionLog
	{
		// Properties
        string SourceDomain { get;	set; }
        
        string User { get;	set; }
        string Name { get;	set; }
        string Description { get;	set; }
        
        [XmlIgnore]
        IDomainEntity DomainEntity{ set; }

		[XmlIgnore]
        Severity Severity{ get; }

		// Methods
		void AddException(Problem problem, Severity severity, IDomainEntity domainEntity, string sourceField, string description);
        void AddException(Problem problem, Severity severity, IDomainEntity domainEntity, string sourceField, string destinationField, string description);
        void AddException(Problem problem, Severity severity, IDomainEntity contextDomainEntity, IDomainEntity domainEntity, string sourceField, string description);
        void AddException(Problem problem, Severity severity, IDomainEntity contextDomainEntity, IDomainEntity domainEntity, string sourceField, string destinationField, string description);
	}
}
