/*
 * Holds part of a strongly typed DataSet: the relation and null-handling members of
 * ActivityContactRow, the SoleTrade table with its typed row, and the event-argument classes for
 * ActivityContact and SoleTrade row changes. SoleTradeDataTable builds fifteen columns in
 * InitClass and keeps a field for each. It creates SoleTradeRow instances through
 * NewRowFromBuilder, so every row it hands out is typed. Each SoleTradeRow caches its owning
 * table, reads and writes through that table's column fields, and turns DBNull reads into
 * StrongTypingException. Navigation members on both row types look up named relations on their
 * table at every call rather than caching them. Row events pass from the base DataTable overrides
 * to typed handlers, wrapped in SoleTradeRowChangeEvent.
 */
namespace Garrirel.Integration.Common.Xps.DataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PracticeDataSet : global::System.Data.DataSet {

        public partial class ActivityContactRow : global::System.Data.DataRow {
            
            /// <summary>
            ///Get Company row referenced by the Company_Contact relation
            ///</summary>
            public CompanyRow CompanyRow {
                // Looks up the Company_Contact relation by name on each read and returns the
                // parent row whose key matches this row's foreign-key values, or null when no
                // parent matches. The cast assumes the relation's parent table produces CompanyRow
                // instances.
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_Contact"])));
                }
                set {
                    // Assigning a parent copies that parent's key values into this row's
                    // foreign-key columns for the relation. No row is added to or moved between
                    // tables; only this row's key columns change, and that raises the usual column
                    // and row change events.
                    this.SetParentRow(value, this.Table.ParentRelations["Company_Contact"]);
                }
            }
            
            /// <summary>
            ///Get FinancialInstitution row referenced by the FinancialInstitution_Contact relation
            ///</summary>
            public FinancialInstitutionRow FinancialInstitutionRow {
                get {
                    // Same lookup pattern as CompanyRow, through FinancialInstitution_Contact.
                    // Because the lookup uses this row's current key values, the result changes as
                    // soon as those columns are edited.
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_Contact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_Contact"]);
                }
            }
            
            /// <summary>
            ///Get SoleTrade row referenced by the SoleTrade_Contact relation
            ///</summary>
            public SoleTradeRow SoleTradeRow {
                get {
                    // Resolves the owning SoleTrade row. SoleTradeRow.GetActivityContactRows walks
                    // the same relation in the other direction, so setting this property makes the
                    // row appear in that parent's child array.
                    return ((SoleTradeRow)(this.GetParentRow(this.Table.ParentRelations["SoleTrade_Contact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SoleTrade_Contact"]);
                }
            }
            
            /// <summary>
            ///Get UnincorporatedPartnership row referenced by the UnincorporatedPartnership_Contact relation
            ///</summary>
            public UnincorporatedPartnershipRow UnincorporatedPartnershipRow {
                get {
                    // Same get/set pattern through UnincorporatedPartnership_Contact. Returns null
                    // rather than throwing when no parent row has matching key values.
                    return ((UnincorporatedPartnershipRow)(this.GetParentRow(this.Table.ParentRelations["UnincorporatedPartnership_Contact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["UnincorporatedPartnership_Contact"]);
                }
            }
            
            /// <summary>
            ///Get Person row referenced by the Person_ActivityContact relation
            ///</summary>
            public PersonRow PersonRow {
                get {
                    // Resolves the Person this contact refers to. The four contact-detail
                    // properties below follow the same pattern, each through its own named
                    // relation.
                    return ((PersonRow)(this.GetParentRow(this.Table.ParentRelations["Person_ActivityContact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Person_ActivityContact"]);
                }
            }
            
            /// <summary>
            ///Get PostalContact row referenced by the PostalContact_ActivityContact relation
            ///</summary>
            public PostalContactRow PostalContactRow {
                get {
                    // Parent lookup through PostalContact_ActivityContact. It returns null when
                    // the key columns hold DBNull or match no row.
                    return ((PostalContactRow)(this.GetParentRow(this.Table.ParentRelations["PostalContact_ActivityContact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["PostalContact_ActivityContact"]);
                }
            }
            
            /// <summary>
            ///Get EmailContact row referenced by the EmailContact_ActivityContact relation
            ///</summary>
            public EmailContactRow EmailContactRow {
                get {
                    return ((EmailContactRow)(this.GetParentRow(this.Table.ParentRelations["EmailContact_ActivityContact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["EmailContact_ActivityContact"]);
                }
            }
            
            /// <summary>
            ///Get TelephoneContact row referenced by the TelephoneContact_ActivityContact relation
            ///</summary>
            public TelephoneContactRow TelephoneContactRow {
                get {
                    // Telephone parent lookup. Like the others, it does a fresh relation lookup by
                    // name on every access, so it is not cached between reads.
                    return ((TelephoneContactRow)(this.GetParentRow(this.Table.ParentRelations["TelephoneContact_ActivityContact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TelephoneContact_ActivityContact"]);
                }
            }
            
            /// <summary>
            ///Get URIContact row referenced by the URIContact_ActivityContact relation
            ///</summary>
            public URIContactRow URIContactRow {
                get {
                    return ((URIContactRow)(this.GetParentRow(this.Table.ParentRelations["URIContact_ActivityContact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["URIContact_ActivityContact"]);
                }
            }
            
            /// <summary>
            ///Return true if Description is NULL.
            ///</summary>
            public bool IsDescriptionNull() {
                // IsNull checks the row's current value for the column. Call this before reading
                // the column through a typed cast, because a DBNull value cannot be cast to the
                // column's type.
                return this.IsNull(this.tableActivityContact.DescriptionColumn);
            }
            
            /// <summary>
            ///Set Description to NULL.
            ///</summary>
            public void SetDescriptionNull() {
                // Convert.DBNull is the DBNull.Value singleton, so IsDescriptionNull returns true
                // afterwards. The write goes through the row indexer and raises the table's change
                // events like any other edit.
                this[this.tableActivityContact.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if ContactType is NULL.
            ///</summary>
            public bool IsContactTypeNull() {
                // Same null check as Description, applied to ContactType.
                return this.IsNull(this.tableActivityContact.ContactTypeColumn);
            }
            
            /// <summary>
            ///Set ContactType to NULL.
            ///</summary>
            public void SetContactTypeNull() {
                this[this.tableActivityContact.ContactTypeColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if Contact is NULL.
            ///</summary>
            public bool IsContactNull() {
                // Checks Contact for DBNull. Use it to tell an unset value apart from an empty one
                // before reading.
                return this.IsNull(this.tableActivityContact.ContactColumn);
            }
            
            /// <summary>
            ///Set Contact to NULL.
            ///</summary>
            public void SetContactNull() {
                this[this.tableActivityContact.ContactColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if Person is NULL.
            ///</summary>
            public bool IsPersonNull() {
                // Person is a plain column on this row. When it is DBNull, a parent lookup that
                // depends on it finds no match and yields null.
                return this.IsNull(this.tableActivityContact.PersonColumn);
            }
            
            /// <summary>
            ///Set Person to NULL.
            ///</summary>
            public void SetPersonNull() {
                // Clears Person to DBNull through the indexer. As with every Set...Null method
                // here, this is an ordinary edit and can be undone with RejectChanges until
                // AcceptChanges runs.
                this[this.tableActivityContact.PersonColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if Position is NULL.
            ///</summary>
            public bool IsPositionNull() {
                // Null check for Position, following the same pattern as the other columns.
                return this.IsNull(this.tableActivityContact.PositionColumn);
            }
            
            /// <summary>
            ///Set Position to NULL.
            ///</summary>
            public void SetPositionNull() {
                this[this.tableActivityContact.PositionColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if Activity is NULL.
            ///</summary>
            public bool IsActivityNull() {
                // Null check for Activity.
                return this.IsNull(this.tableActivityContact.ActivityColumn);
            }
            
            /// <summary>
            ///Set Activity to NULL.
            ///</summary>
            public void SetActivityNull() {
                this[this.tableActivityContact.ActivityColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if Usage is NULL.
            ///</summary>
            public bool IsUsageNull() {
                // Null check for Usage, the last of this row's nullable columns.
                return this.IsNull(this.tableActivityContact.UsageColumn);
            }
            
            /// <summary>
            ///Set Usage to NULL.
            ///</summary>
            public void SetUsageNull() {
                this[this.tableActivityContact.UsageColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Get Advisor rows related to this row by foreign key ActivityContact_Advisor
            ///</summary>
            public AdvisorRow[] GetAdvisorRows() {
                // Returns the Advisor rows whose foreign key matches this row's key under
                // ActivityContact_Advisor, or an empty array when none match. Each call builds a
                // new array, so changing the array does not change the table.
                return ((AdvisorRow[])(this.GetChildRows(this.Table.ChildRelations["ActivityContact_Advisor"])));
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class SoleTradeDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            /// <summary>
            /// Column fields, one per column. InitClass assigns them for a new table and InitVars
            /// rebinds them by name. The internal ...Column properties hand them to SoleTradeRow.
            /// </summary>
            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnEntityID;

            private global::System.Data.DataColumn columnDateModified;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnActivityName;

            private global::System.Data.DataColumn columnPrincipalActivity;

            private global::System.Data.DataColumn columnVATNumber;

            private global::System.Data.DataColumn columnDUNSNumber;

            private global::System.Data.DataColumn columnIsCharity;

            private global::System.Data.DataColumn columnCharityNumber;

            private global::System.Data.DataColumn columnNumberOfEmployees;

            private global::System.Data.DataColumn columnProprietor;

            private global::System.Data.DataColumn columnClientCode;

            private global::System.Data.DataColumn columnIsClient;

            /// <summary>
            /// Backing delegates for the four typed events. Each stays null until a handler
            /// subscribes, and the On... overrides check for null before invoking.
            /// </summary>
            private SoleTradeRowChangeEventHandler soleTradeRowChangedHandler;
            
            private SoleTradeRowChangeEventHandler soleTradeRowChangingHandler;

            private SoleTradeRowChangeEventHandler soleTradeRowDeletedHandler;

            private SoleTradeRowChangeEventHandler soleTradeRowDeletingHandler;

            /// <summary>
            /// Parameterless constructor, which CreateInstance and therefore Clone use. It runs
            /// InitClass, so a table built this way starts with all fifteen columns.
            /// </summary>
            internal SoleTradeDataTable() : 
                    base("SoleTrade") {
                this.InitClass();
            }
            
            /// <summary>
            /// Copies table-level settings from an existing DataTable. It adds no columns and
            /// leaves every column field null, so InitVars must run once matching columns exist
            /// before any typed accessor is used.
            /// </summary>
            internal SoleTradeDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                // CaseSensitive, Locale and Namespace are copied only when the source table's
                // value differs from its DataSet's, so otherwise the new table keeps inheriting
                // from its own DataSet. Reading table.DataSet requires the source table to belong
                // to a DataSet, or these comparisons throw NullReferenceException.
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                // Cultures are compared by their ToString names. Two distinct CultureInfo objects
                // for the same culture therefore count as equal, and nothing is copied.
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                // Prefix, MinimumCapacity and DisplayExpression are copied unconditionally,
                // whatever the DataSet holds.
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }
            
            /// <summary>
            /// Browsable(false) hides this from designer property grids. It counts every entry in
            /// Rows, including rows marked Deleted whose deletion has not yet been accepted.
            /// </summary>
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// These internal accessors give SoleTradeRow the exact DataColumn objects to index by,
            /// which avoids a name lookup on every read and write. They return whatever the field
            /// holds, which can be null after the copying constructor until InitVars runs.
            /// </summary>
            internal global::System.Data.DataColumn DataSetIDColumn {
                get {
                    return this.columnDataSetID;
                }
            }
            
            internal global::System.Data.DataColumn EntityIDColumn {
                get {
                    return this.columnEntityID;
                }
            }
            
            internal global::System.Data.DataColumn DateModifiedColumn {
                get {
                    return this.columnDateModified;
                }
            }
            
            internal global::System.Data.DataColumn StartDateColumn {
                get {
                    return this.columnStartDate;
                }
            }
            
            internal global::System.Data.DataColumn EndDateColumn {
                get {
                    return this.columnEndDate;
                }
            }
            
            internal global::System.Data.DataColumn ActivityNameColumn {
                get {
                    return this.columnActivityName;
                }
            }
            
            internal global::System.Data.DataColumn PrincipalActivityColumn {
                get {
                    return this.columnPrincipalActivity;
                }
            }
            
            internal global::System.Data.DataColumn VATNumberColumn {
                get {
                    return this.columnVATNumber;
                }
            }
            
            internal global::System.Data.DataColumn DUNSNumberColumn {
                get {
                    return this.columnDUNSNumber;
                }
            }
            
            internal global::System.Data.DataColumn IsCharityColumn {
                get {
                    return this.columnIsCharity;
                }
            }
            
            internal global::System.Data.DataColumn CharityNumberColumn {
                get {
                    return this.columnCharityNumber;
                }
            }
            
            internal global::System.Data.DataColumn NumberOfEmployeesColumn {
                get {
                    return this.columnNumberOfEmployees;
                }
            }
            
            internal global::System.Data.DataColumn ProprietorColumn {
                get {
                    return this.columnProprietor;
                }
            }
            
            internal global::System.Data.DataColumn ClientCodeColumn {
                get {
                    return this.columnClientCode;
                }
            }
            
            internal global::System.Data.DataColumn IsClientColumn {
                get {
                    return this.columnIsClient;
                }
            }
            
            /// <summary>
            /// Casts the row at the given position. An index outside 0 to Count-1 throws from Rows.
            /// The cast holds because this table creates all of its rows through NewRowFromBuilder.
            /// </summary>
            public SoleTradeRow this[int index] {
                get {
                    return ((SoleTradeRow)(this.Rows[index]));
                }
            }
            
            public event SoleTradeRowChangeEventHandler SoleTradeRowChanged {
                // Synchronized locks on the table instance while the delegate is combined, so
                // concurrent subscriptions do not lose each other's handlers. The same holds for
                // the other three events below.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.soleTradeRowChangedHandler = ((SoleTradeRowChangeEventHandler)(global::System.Delegate.Combine(this.soleTradeRowChangedHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.soleTradeRowChangedHandler = ((SoleTradeRowChangeEventHandler)(global::System.Delegate.Remove(this.soleTradeRowChangedHandler, value)));
                }
            }
            
            public event SoleTradeRowChangeEventHandler SoleTradeRowChanging {
                // Changing handlers run before a change is committed. OnRowChanging shows when
                // they are invoked.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.soleTradeRowChangingHandler = ((SoleTradeRowChangeEventHandler)(global::System.Delegate.Combine(this.soleTradeRowChangingHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.soleTradeRowChangingHandler = ((SoleTradeRowChangeEventHandler)(global::System.Delegate.Remove(this.soleTradeRowChangingHandler, value)));
                }
            }
            
            public event SoleTradeRowChangeEventHandler SoleTradeRowDeleted {
                // Deleted handlers run after a row has been marked Deleted, through OnRowDeleted.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.soleTradeRowDeletedHandler = ((SoleTradeRowChangeEventHandler)(global::System.Delegate.Combine(this.soleTradeRowDeletedHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.soleTradeRowDeletedHandler = ((SoleTradeRowChangeEventHandler)(global::System.Delegate.Remove(this.soleTradeRowDeletedHandler, value)));
                }
            }
            
            public event SoleTradeRowChangeEventHandler SoleTradeRowDeleting {
                // Deleting handlers run before a deletion takes effect, through OnRowDeleting.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.soleTradeRowDeletingHandler = ((SoleTradeRowChangeEventHandler)(global::System.Delegate.Combine(this.soleTradeRowDeletingHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.soleTradeRowDeletingHandler = ((SoleTradeRowChangeEventHandler)(global::System.Delegate.Remove(this.soleTradeRowDeletingHandler, value)));
                }
            }
            
            /// <summary>
            /// Adds a row created by NewSoleTradeRow. Rows.Add throws if the row already belongs to
            /// a table, or if DataSetID is still DBNull, because that column disallows nulls.
            /// </summary>
            public void AddSoleTradeRow(SoleTradeRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Creates, fills and adds a row in one call. Every value-type column receives a value,
            /// so none of the int, bool or DateTime columns starts as DBNull; use the Set...Null
            /// methods afterwards to clear them.
            /// </summary>
            public SoleTradeRow AddSoleTradeRow(string DataSetID, string EntityID, System.DateTime DateModified, System.DateTime StartDate, System.DateTime EndDate, string ActivityName, string PrincipalActivity, int VATNumber, int DUNSNumber, bool IsCharity, int CharityNumber, int NumberOfEmployees, PersonRow parentPersonRowByPerson_Proprietor, string ClientCode, bool IsClient) {
                SoleTradeRow rowSoleTradeRow = ((SoleTradeRow)(this.NewRow()));
                // ItemArray assigns by position, so this array must follow the column order in
                // InitClass, and a column inserted there needs a value at the same index here. The
                // Proprietor slot takes column 0 of the given Person row, so a null PersonRow
                // throws NullReferenceException before any row is added. For example, a Person row
                // whose first column holds "P-7" stores "P-7" in Proprietor.
                object[] columnValuesArray = new object[] {
                        DataSetID,
                        EntityID,
                        DateModified,
                        StartDate,
                        EndDate,
                        ActivityName,
                        PrincipalActivity,
                        VATNumber,
                        DUNSNumber,
                        IsCharity,
                        CharityNumber,
                        NumberOfEmployees,
                        parentPersonRowByPerson_Proprietor[0],
                        ClientCode,
                        IsClient};
                // Values are written into the still-detached row first. The checks Rows.Add then
                // makes, such as the non-null DataSetID, therefore see the complete row.
                rowSoleTradeRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSoleTradeRow);
                return rowSoleTradeRow;
            }
            
            /// <summary>
            /// Enumerates Rows directly, yielding each row as object. Callers cast to SoleTradeRow
            /// or use the indexer for typed access.
            /// </summary>
            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            /// <summary>
            /// base.Clone copies the schema into a new table obtained from CreateInstance. InitVars
            /// then rebinds the column fields by name to the columns in the clone's own collection,
            /// so its typed rows index by the clone's columns and not the original's.
            /// </summary>
            public override global::System.Data.DataTable Clone() {
                SoleTradeDataTable cln = ((SoleTradeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Lets base operations that need an empty table of the same kind, such as Clone,
            /// create a SoleTradeDataTable instead of a plain DataTable.
            /// </summary>
            protected override global::System.Data.DataTable CreateInstance() {
                return new SoleTradeDataTable();
            }
            
            /// <summary>
            /// Looks each column up by name. A name missing from Columns leaves its field null, and
            /// any typed accessor for that column then fails when it indexes the row.
            /// </summary>
            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnEntityID = base.Columns["EntityID"];
                this.columnDateModified = base.Columns["DateModified"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnActivityName = base.Columns["ActivityName"];
                this.columnPrincipalActivity = base.Columns["PrincipalActivity"];
                this.columnVATNumber = base.Columns["VATNumber"];
                this.columnDUNSNumber = base.Columns["DUNSNumber"];
                this.columnIsCharity = base.Columns["IsCharity"];
                this.columnCharityNumber = base.Columns["CharityNumber"];
                this.columnNumberOfEmployees = base.Columns["NumberOfEmployees"];
                this.columnProprietor = base.Columns["Proprietor"];
                this.columnClientCode = base.Columns["ClientCode"];
                this.columnIsClient = base.Columns["IsClient"];
            }
            
            /// <summary>
            /// Creates the columns in the order that AddSoleTradeRow's value array follows. Both
            /// places must change together.
            /// </summary>
            private void InitClass() {
                // DataSetID, EntityID and DateModified use MappingType.Attribute and the other
                // twelve columns use Element. This decides whether each value is written as an XML
                // attribute or a child element when the DataSet is serialized.
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnEntityID = new global::System.Data.DataColumn("EntityID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnEntityID);
                this.columnDateModified = new global::System.Data.DataColumn("DateModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDateModified);
                this.columnStartDate = new global::System.Data.DataColumn("StartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartDate);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnActivityName = new global::System.Data.DataColumn("ActivityName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActivityName);
                this.columnPrincipalActivity = new global::System.Data.DataColumn("PrincipalActivity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrincipalActivity);
                this.columnVATNumber = new global::System.Data.DataColumn("VATNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVATNumber);
                this.columnDUNSNumber = new global::System.Data.DataColumn("DUNSNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDUNSNumber);
                this.columnIsCharity = new global::System.Data.DataColumn("IsCharity", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsCharity);
                this.columnCharityNumber = new global::System.Data.DataColumn("CharityNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCharityNumber);
                this.columnNumberOfEmployees = new global::System.Data.DataColumn("NumberOfEmployees", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumberOfEmployees);
                this.columnProprietor = new global::System.Data.DataColumn("Proprietor", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProprietor);
                this.columnClientCode = new global::System.Data.DataColumn("ClientCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClientCode);
                this.columnIsClient = new global::System.Data.DataColumn("IsClient", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsClient);
                // DataSetID is the only column here that rejects DBNull, which is why SoleTradeRow
                // has no IsDataSetIDNull or SetDataSetIDNull pair. The empty Namespace on the
                // three attribute columns keeps those XML attributes unqualified.
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }
            
            /// <summary>
            /// NewRow builds a detached row with this table's schema through NewRowFromBuilder. The
            /// row is not in Rows until AddSoleTradeRow adds it.
            /// </summary>
            public SoleTradeRow NewSoleTradeRow() {
                return ((SoleTradeRow)(this.NewRow()));
            }
            
            /// <summary>
            /// DataTable calls this whenever it materializes a row. It is the reason every cast to
            /// SoleTradeRow in this class succeeds.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SoleTradeRow(builder);
            }
            
            /// <summary>
            /// Tells the base table which type to use when it builds row arrays of this table's
            /// rows.
            /// </summary>
            protected override global::System.Type GetRowType() {
                return typeof(SoleTradeRow);
            }
            
            /// <summary>
            /// Calls the base first, so the untyped RowChanged event fires before the typed
            /// SoleTradeRowChanged handlers. The typed handlers receive the same row and action,
            /// wrapped in SoleTradeRowChangeEvent.
            /// </summary>
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.soleTradeRowChangedHandler != null)) {
                    this.soleTradeRowChangedHandler(this, new SoleTradeRowChangeEvent(((SoleTradeRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Runs before the change is committed. An exception thrown by the base handlers or a
            /// typed handler propagates out of the edit or add that triggered it.
            /// </summary>
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.soleTradeRowChangingHandler != null)) {
                    this.soleTradeRowChangingHandler(this, new SoleTradeRowChangeEvent(((SoleTradeRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Runs after the row is marked Deleted. The row's current values can no longer be read
            /// by handlers, although its original version is still available.
            /// </summary>
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.soleTradeRowDeletedHandler != null)) {
                    this.soleTradeRowDeletedHandler(this, new SoleTradeRowChangeEvent(((SoleTradeRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Runs before the deletion. As with RowChanging, the base event fires first, then the
            /// typed handler.
            /// </summary>
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.soleTradeRowDeletingHandler != null)) {
                    this.soleTradeRowDeletingHandler(this, new SoleTradeRowChangeEvent(((SoleTradeRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Rows.Remove takes the row out of the table at once, unlike DataRow.Delete, which
            /// leaves it in Rows marked Deleted until changes are accepted.
            /// </summary>
            public void RemoveSoleTradeRow(SoleTradeRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class SoleTradeRow : global::System.Data.DataRow {
            
            /// <summary>
            /// The owning table, cast once in the constructor. Every accessor indexes by its column
            /// objects, so those fields must already be bound.
            /// </summary>
            private SoleTradeDataTable tableSoleTrade;
            
            /// <summary>
            /// Only the table's NewRowFromBuilder calls this. The cast holds because the builder
            /// comes from a SoleTradeDataTable.
            /// </summary>
            internal SoleTradeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSoleTrade = ((SoleTradeDataTable)(this.Table));
            }
            
            public string DataSetID {
                get {
                    // DataSetID has no try/catch. On a new row where it is still DBNull, reading
                    // it surfaces as InvalidCastException instead of StrongTypingException.
                    return ((string)(this[this.tableSoleTrade.DataSetIDColumn]));
                }
                set {
                    // Writing is allowed on a detached row. The non-null rule for this column is
                    // enforced when the row is added or ends an edit.
                    this[this.tableSoleTrade.DataSetIDColumn] = value;
                }
            }
            
            public string EntityID {
                get {
                    try {
                        // DBNull cannot be cast to string, so the InvalidCastException is rethrown
                        // as StrongTypingException with the cast error as its inner exception.
                        // Call IsEntityIDNull first when the column may be empty.
                        return ((string)(this[this.tableSoleTrade.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.EntityIDColumn] = value;
                }
            }
            
            public System.DateTime DateModified {
                get {
                    try {
                        // DateTime is a value type, so an unset DateModified cannot read as a
                        // default date. It throws, and IsDateModifiedNull is the way to test for
                        // it.
                        return ((global::System.DateTime)(this[this.tableSoleTrade.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.DateModifiedColumn] = value;
                }
            }
            
            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSoleTrade.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.StartDateColumn] = value;
                }
            }
            
            public System.DateTime EndDate {
                get {
                    try {
                        // Same pattern for EndDate. A row can carry a StartDate with no EndDate,
                        // and the two null checks tell those states apart.
                        return ((global::System.DateTime)(this[this.tableSoleTrade.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.EndDateColumn] = value;
                }
            }
            
            public string ActivityName {
                get {
                    try {
                        return ((string)(this[this.tableSoleTrade.ActivityNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.ActivityNameColumn] = value;
                }
            }
            
            public string PrincipalActivity {
                get {
                    try {
                        return ((string)(this[this.tableSoleTrade.PrincipalActivityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.PrincipalActivityColumn] = value;
                }
            }
            
            public int VATNumber {
                get {
                    try {
                        // The column is typed int, so values are limited to the Int32 range.
                        // Reading DBNull throws StrongTypingException rather than returning 0.
                        return ((int)(this[this.tableSoleTrade.VATNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.VATNumberColumn] = value;
                }
            }
            
            public int DUNSNumber {
                get {
                    try {
                        // Same int storage and DBNull handling as VATNumber.
                        return ((int)(this[this.tableSoleTrade.DUNSNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.DUNSNumberColumn] = value;
                }
            }
            
            public bool IsCharity {
                get {
                    try {
                        // An unset flag is DBNull, not false. Reading it throws, so
                        // IsIsCharityNull separates "unknown" from false.
                        return ((bool)(this[this.tableSoleTrade.IsCharityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.IsCharityColumn] = value;
                }
            }
            
            public int CharityNumber {
                get {
                    try {
                        return ((int)(this[this.tableSoleTrade.CharityNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.CharityNumberColumn] = value;
                }
            }
            
            public int NumberOfEmployees {
                get {
                    try {
                        // Reading an unset NumberOfEmployees throws rather than yielding 0.
                        return ((int)(this[this.tableSoleTrade.NumberOfEmployeesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.NumberOfEmployeesColumn] = value;
                }
            }
            
            public string Proprietor {
                get {
                    try {
                        // Proprietor holds the value copied from a Person row's first column by
                        // AddSoleTradeRow. It can also be written directly as a plain string.
                        return ((string)(this[this.tableSoleTrade.ProprietorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.ProprietorColumn] = value;
                }
            }
            
            public string ClientCode {
                get {
                    try {
                        return ((string)(this[this.tableSoleTrade.ClientCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.ClientCodeColumn] = value;
                }
            }
            
            public bool IsClient {
                get {
                    try {
                        // Same three-state behaviour as IsCharity: true, false or DBNull, and
                        // reading DBNull throws.
                        return ((bool)(this[this.tableSoleTrade.IsClientColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoleTrade.IsClientColumn] = value;
                }
            }
            
            /// <summary>
            ///Get Person row referenced by the Person_Proprietor relation
            ///</summary>
            public PersonRow PersonRow {
                get {
                    // Resolves the proprietor Person through the Person_Proprietor relation on
                    // each read. It returns null when no Person row matches this row's foreign-key
                    // values.
                    return ((PersonRow)(this.GetParentRow(this.Table.ParentRelations["Person_Proprietor"])));
                }
                set {
                    // Copies the given Person's key values into this row's foreign-key columns for
                    // Person_Proprietor, raising the usual change events.
                    this.SetParentRow(value, this.Table.ParentRelations["Person_Proprietor"]);
                }
            }
            
            /// <summary>
            ///Return true if EntityID is NULL.
            ///</summary>
            public bool IsEntityIDNull() {
                // Each Is...Null method below checks one column for DBNull and is the guard to use
                // before the matching typed getter.
                return this.IsNull(this.tableSoleTrade.EntityIDColumn);
            }
            
            /// <summary>
            ///Set EntityID to NULL.
            ///</summary>
            public void SetEntityIDNull() {
                // Each Set...Null method writes DBNull through the indexer, so it raises change
                // events and can be undone with RejectChanges until changes are accepted.
                this[this.tableSoleTrade.EntityIDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if DateModified is NULL.
            ///</summary>
            public bool IsDateModifiedNull() {
                return this.IsNull(this.tableSoleTrade.DateModifiedColumn);
            }
            
            /// <summary>
            ///Set DateModified to NULL.
            ///</summary>
            public void SetDateModifiedNull() {
                this[this.tableSoleTrade.DateModifiedColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if StartDate is NULL.
            ///</summary>
            public bool IsStartDateNull() {
                return this.IsNull(this.tableSoleTrade.StartDateColumn);
            }
            
            /// <summary>
            ///Set StartDate to NULL.
            ///</summary>
            public void SetStartDateNull() {
                this[this.tableSoleTrade.StartDateColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if EndDate is NULL.
            ///</summary>
            public bool IsEndDateNull() {
                return this.IsNull(this.tableSoleTrade.EndDateColumn);
            }
            
            /// <summary>
            ///Set EndDate to NULL.
            ///</summary>
            public void SetEndDateNull() {
                this[this.tableSoleTrade.EndDateColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if ActivityName is NULL.
            ///</summary>
            public bool IsActivityNameNull() {
                return this.IsNull(this.tableSoleTrade.ActivityNameColumn);
            }
            
            /// <summary>
            ///Set ActivityName to NULL.
            ///</summary>
            public void SetActivityNameNull() {
                this[this.tableSoleTrade.ActivityNameColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if PrincipalActivity is NULL.
            ///</summary>
            public bool IsPrincipalActivityNull() {
                return this.IsNull(this.tableSoleTrade.PrincipalActivityColumn);
            }
            
            /// <summary>
            ///Set PrincipalActivity to NULL.
            ///</summary>
            public void SetPrincipalActivityNull() {
                this[this.tableSoleTrade.PrincipalActivityColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if VATNumber is NULL.
            ///</summary>
            public bool IsVATNumberNull() {
                // VATNumber, DUNSNumber, CharityNumber and NumberOfEmployees are int columns.
                // DBNull is their only way to express "no value", which is why these checks exist.
                return this.IsNull(this.tableSoleTrade.VATNumberColumn);
            }
            
            /// <summary>
            ///Set VATNumber to NULL.
            ///</summary>
            public void SetVATNumberNull() {
                this[this.tableSoleTrade.VATNumberColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if DUNSNumber is NULL.
            ///</summary>
            public bool IsDUNSNumberNull() {
                return this.IsNull(this.tableSoleTrade.DUNSNumberColumn);
            }
            
            /// <summary>
            ///Set DUNSNumber to NULL.
            ///</summary>
            public void SetDUNSNumberNull() {
                this[this.tableSoleTrade.DUNSNumberColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if IsCharity is NULL.
            ///</summary>
            public bool IsIsCharityNull() {
                // The doubled "IsIs" comes from prefixing the column name IsCharity. It tests the
                // column for DBNull, not the flag's value.
                return this.IsNull(this.tableSoleTrade.IsCharityColumn);
            }
            
            /// <summary>
            ///Set IsCharity to NULL.
            ///</summary>
            public void SetIsCharityNull() {
                this[this.tableSoleTrade.IsCharityColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if CharityNumber is NULL.
            ///</summary>
            public bool IsCharityNumberNull() {
                return this.IsNull(this.tableSoleTrade.CharityNumberColumn);
            }
            
            /// <summary>
            ///Set CharityNumber to NULL.
            ///</summary>
            public void SetCharityNumberNull() {
                this[this.tableSoleTrade.CharityNumberColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if NumberOfEmployees is NULL.
            ///</summary>
            public bool IsNumberOfEmployeesNull() {
                return this.IsNull(this.tableSoleTrade.NumberOfEmployeesColumn);
            }
            
            /// <summary>
            ///Set NumberOfEmployees to NULL.
            ///</summary>
            public void SetNumberOfEmployeesNull() {
                this[this.tableSoleTrade.NumberOfEmployeesColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if Proprietor is NULL.
            ///</summary>
            public bool IsProprietorNull() {
                return this.IsNull(this.tableSoleTrade.ProprietorColumn);
            }
            
            /// <summary>
            ///Set Proprietor to NULL.
            ///</summary>
            public void SetProprietorNull() {
                this[this.tableSoleTrade.ProprietorColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if ClientCode is NULL.
            ///</summary>
            public bool IsClientCodeNull() {
                return this.IsNull(this.tableSoleTrade.ClientCodeColumn);
            }
            
            /// <summary>
            ///Set ClientCode to NULL.
            ///</summary>
            public void SetClientCodeNull() {
                this[this.tableSoleTrade.ClientCodeColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Return true if IsClient is NULL.
            ///</summary>
            public bool IsIsClientNull() {
                // Same prefixing for IsClient. It returns true only when the flag is DBNull,
                // whatever its boolean meaning.
                return this.IsNull(this.tableSoleTrade.IsClientColumn);
            }
            
            /// <summary>
            ///Set IsClient to NULL.
            ///</summary>
            public void SetIsClientNull() {
                this[this.tableSoleTrade.IsClientColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Get ActivityContact rows related to this row by foreign key SoleTrade_Contact
            ///</summary>
            public ActivityContactRow[] GetActivityContactRows() {
                // Child lookups use this row's default version, so each call reflects edits made
                // since the last one. Every method below returns a fresh array, empty when nothing
                // matches.
                return ((ActivityContactRow[])(this.GetChildRows(this.Table.ChildRelations["SoleTrade_Contact"])));
            }
            
            /// <summary>
            ///Get Trade rows related to this row by foreign key SoleTrade_Trade
            ///</summary>
            public TradeRow[] GetTradeRows() {
                // Trade rows whose foreign key under SoleTrade_Trade equals this row's key.
                return ((TradeRow[])(this.GetChildRows(this.Table.ChildRelations["SoleTrade_Trade"])));
            }
            
            /// <summary>
            ///Get BankAccount rows related to this row by foreign key SoleTrade_BankAccount
            ///</summary>
            public BankAccountRow[] GetBankAccountRows() {
                return ((BankAccountRow[])(this.GetChildRows(this.Table.ChildRelations["SoleTrade_BankAccount"])));
            }
            
            /// <summary>
            ///Get ActivityParentUndertaking rows related to this row by foreign key SoleTrade_ParentUndertaking
            ///</summary>
            public ActivityParentUndertakingRow[] GetActivityParentUndertakingRows() {
                return ((ActivityParentUndertakingRow[])(this.GetChildRows(this.Table.ChildRelations["SoleTrade_ParentUndertaking"])));
            }
            
            /// <summary>
            ///Get Advisor rows related to this row by foreign key SoleTrade_Advisor
            ///</summary>
            public AdvisorRow[] GetAdvisorRows() {
                // Advisor rows can hang from both an ActivityContact and a SoleTrade through
                // separate relations. This method follows SoleTrade_Advisor only.
                return ((AdvisorRow[])(this.GetChildRows(this.Table.ChildRelations["SoleTrade_Advisor"])));
            }
            
            /// <summary>
            ///Get Branch rows related to this row by foreign key SoleTrade_Branch
            ///</summary>
            public BranchRow[] GetBranchRows() {
                return ((BranchRow[])(this.GetChildRows(this.Table.ChildRelations["SoleTrade_Branch"])));
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class ActivityContactRowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// Both fields are set once in the constructor and exposed read-only.
            /// </summary>
            private ActivityContactRow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            /// <summary>
            /// Stores the row reference and action without copying. The row is the live table row,
            /// so reading it later shows its state at that moment, not at the time of the event.
            /// </summary>
            public ActivityContactRowChangeEvent(ActivityContactRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public ActivityContactRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class SoleTradeRowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// Same shape as ActivityContactRowChangeEvent. SoleTradeDataTable's On... overrides
            /// create one per raised event.
            /// </summary>
            private SoleTradeRow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            /// <summary>
            /// The row is the same object as the base event's e.Row, cast to SoleTradeRow. The
            /// action is passed through unchanged, for example Add for a row just added or Change
            /// for an edited one.
            /// </summary>
            public SoleTradeRowChangeEvent(SoleTradeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public SoleTradeRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            /// <summary>
            /// The action says which operation raised the event, so one handler can serve several
            /// events by switching on it.
            /// </summary>
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}
