/*
 * Describes an uplift message holding a transfer-list DataTable, kept out of XML serialization,
 * and two events whose handlers receive EntityUpliftEventArguments.
 */
using System.Data;
using System.Xml.Serialization;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IEntityUpliftData
    {
        [XmlIgnore]
		DataTable EntityTransferList { get; set; }

        event EntityUpliftEvent EntityDataRequired;
        event EntityUpliftEvent EntityMapped;
    }

    public delegate void EntityUpliftEvent(object sender, Base.Messages.EntityUpliftEventArguments e);
}
