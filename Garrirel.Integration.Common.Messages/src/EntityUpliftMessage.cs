namespace Garrirel.Integration.Common.Messages {
    using System;
    using System.Data;
    using System.Xml.Serialization;

    using Garrirel.Integration.Common;
    using Garrirel.Integration.Common.Metadata;



    using Garrirel.Integration.Framework;
    using Garrirel.Integration.Framework.Base.Messages;
    using Garrirel.Integration.Framework.Functions;

    /// <summary>
    /// Message to synchronize a given entity, its children and parents
    /// from a local application to a garrirel online application.
    /// </summary>
    public class EntityUpliftMessage : EntityUpliftMessageBase {

        #region EntityTransferList
        /// <summary>
        /// This <see cref="DataTable"/> gives an overview of the entities that
        /// where transfered to garrirel Online.
        /// </summary>
        [XmlIgnore()]
        public override DataTable EntityTransferList {
            get {
                object obj = Get("EntityTransferList");
                if (obj == null) {
                    // The table is held inside a wrapper dataset; the getter returns its first
                    // table.
                    DataSet ds = new DataSet("Wrapper");

                    DataTable dt = new DataTable("Local Application");
                    ds.Tables.Add(dt);

                    dt.Columns.Add(new DataColumn("LocalID", typeof(string)));
                    dt.Columns.Add(new DataColumn("Name", typeof(string)));
                    dt.Columns.Add(new DataColumn("ClientCode", typeof(string)));
                    dt.Columns.Add(new DataColumn("Status", typeof(string)));
                    // The columns are LocalID, Name, ClientCode, Status and Type, with Type
                    // holding an EntityType rather than a string.
                    dt.Columns.Add(new DataColumn("Type", typeof(EntityType)));

                    obj = ds;
                    Set("EntityTransferList", obj);
                }
                // The wrapper dataset always holds the transfer list as its first table
                return ((DataSet)obj).Tables[0];
            }
            set {
                // Wrap the DataTable in a DataSet for storage

                DataSet ds = new DataSet("Wrapper");
                // A table can belong to only one dataset at a time, so adding it to the wrapper
                // without detaching it first would throw.
                if (value.DataSet != null) {
                    // A table can belong to only one dataset, so detach it from its current one first
                    value.DataSet.Tables.Remove(value.TableName);
                }

                // The assigned table itself is stored, not a copy, so later changes to it show in
                // the message.
                ds.Tables.Add(value);
                Set("EntityTransferList", ds);
            }
        }
        #endregion EntityTransferList

    }
}
