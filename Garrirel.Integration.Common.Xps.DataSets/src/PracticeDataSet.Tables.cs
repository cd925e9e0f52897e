// The typed tables and rows of PracticeDataSet that the schema in InitClass names and the domain
// model reads, written in the shape of the generated tables beside them (SoleTrade, Trade).
#pragma warning disable 1591

namespace Garrirel.Integration.Common.Xps.DataSets {

    public partial class PracticeDataSet : global::System.Data.DataSet {

        /// <summary>
        /// A table or relation taken out of the DataSet leaves its typed field stale, so the
        /// fields are bound again by name.
        /// </summary>
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }

        public delegate void ActivityParentUndertakingRowChangeEventHandler(object sender, ActivityParentUndertakingRowChangeEvent e);

        public delegate void CompanyMemberRowChangeEventHandler(object sender, CompanyMemberRowChangeEvent e);

        public delegate void MemberRowChangeEventHandler(object sender, MemberRowChangeEvent e);

        public delegate void ShareHoldingRowChangeEventHandler(object sender, ShareHoldingRowChangeEvent e);

        public delegate void CompanyGuarantorRowChangeEventHandler(object sender, CompanyGuarantorRowChangeEvent e);

        public delegate void CompanyShareClassRowChangeEventHandler(object sender, CompanyShareClassRowChangeEvent e);

        public delegate void CompanyShareCapitalRowChangeEventHandler(object sender, CompanyShareCapitalRowChangeEvent e);

        public delegate void BranchRowChangeEventHandler(object sender, BranchRowChangeEvent e);

        public delegate void PostalContactRowChangeEventHandler(object sender, PostalContactRowChangeEvent e);

        public delegate void AddressLineRowChangeEventHandler(object sender, AddressLineRowChangeEvent e);

        public delegate void EmailContactRowChangeEventHandler(object sender, EmailContactRowChangeEvent e);

        public delegate void URIContactRowChangeEventHandler(object sender, URIContactRowChangeEvent e);

        public delegate void TelephoneContactRowChangeEventHandler(object sender, TelephoneContactRowChangeEvent e);

        public delegate void CompanyRowChangeEventHandler(object sender, CompanyRowChangeEvent e);

        public delegate void UnincorporatedPartnershipRowChangeEventHandler(object sender, UnincorporatedPartnershipRowChangeEvent e);

        public delegate void PersonRowChangeEventHandler(object sender, PersonRowChangeEvent e);

        public delegate void PersonContactRowChangeEventHandler(object sender, PersonContactRowChangeEvent e);

        public delegate void InterPersonRelationshipRowChangeEventHandler(object sender, InterPersonRelationshipRowChangeEvent e);

        public delegate void GeneralPartnerRowChangeEventHandler(object sender, GeneralPartnerRowChangeEvent e);

        public delegate void UnincorporatedPartnershipIsPartnerRowChangeEventHandler(object sender, UnincorporatedPartnershipIsPartnerRowChangeEvent e);

        public delegate void CompanyOfficerRowChangeEventHandler(object sender, CompanyOfficerRowChangeEvent e);

        public delegate void AdvisorRowChangeEventHandler(object sender, AdvisorRowChangeEvent e);

        public delegate void GarrirelAccountingPeriodRowChangeEventHandler(object sender, GarrirelAccountingPeriodRowChangeEvent e);

        public delegate void BankAccountRowChangeEventHandler(object sender, BankAccountRowChangeEvent e);

        public delegate void SoleTradeRowChangeEventHandler(object sender, SoleTradeRowChangeEvent e);

        public delegate void ActivityContactRowChangeEventHandler(object sender, ActivityContactRowChangeEvent e);

        public delegate void TradeRowChangeEventHandler(object sender, TradeRowChangeEvent e);

        public delegate void FinancialInstitutionRowChangeEventHandler(object sender, FinancialInstitutionRowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ActivityParentUndertakingDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnEntityID;

            private global::System.Data.DataColumn columnDateModified;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnActivity;

            private global::System.Data.DataColumn columnLegalEntity;

            private global::System.Data.DataColumn columnPercentageOwned;

            private global::System.Data.DataColumn columnUndertakingType;

            public event ActivityParentUndertakingRowChangeEventHandler ActivityParentUndertakingRowChanged;

            public event ActivityParentUndertakingRowChangeEventHandler ActivityParentUndertakingRowChanging;

            public event ActivityParentUndertakingRowChangeEventHandler ActivityParentUndertakingRowDeleted;

            public event ActivityParentUndertakingRowChangeEventHandler ActivityParentUndertakingRowDeleting;

            internal ActivityParentUndertakingDataTable() : 
                    base("ActivityParentUndertaking") {
                this.InitClass();
            }

            internal ActivityParentUndertakingDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn ActivityColumn {
                get {
                    return this.columnActivity;
                }
            }

            internal global::System.Data.DataColumn LegalEntityColumn {
                get {
                    return this.columnLegalEntity;
                }
            }

            internal global::System.Data.DataColumn PercentageOwnedColumn {
                get {
                    return this.columnPercentageOwned;
                }
            }

            internal global::System.Data.DataColumn UndertakingTypeColumn {
                get {
                    return this.columnUndertakingType;
                }
            }

            public ActivityParentUndertakingRow this[int index] {
                get {
                    return ((ActivityParentUndertakingRow)(this.Rows[index]));
                }
            }

            public void AddActivityParentUndertakingRow(ActivityParentUndertakingRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                ActivityParentUndertakingDataTable cln = ((ActivityParentUndertakingDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ActivityParentUndertakingDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnEntityID = base.Columns["EntityID"];
                this.columnDateModified = base.Columns["DateModified"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnActivity = base.Columns["Activity"];
                this.columnLegalEntity = base.Columns["LegalEntity"];
                this.columnPercentageOwned = base.Columns["PercentageOwned"];
                this.columnUndertakingType = base.Columns["UndertakingType"];
            }

            private void InitClass() {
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
                this.columnActivity = new global::System.Data.DataColumn("Activity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActivity);
                this.columnLegalEntity = new global::System.Data.DataColumn("LegalEntity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLegalEntity);
                this.columnPercentageOwned = new global::System.Data.DataColumn("PercentageOwned", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPercentageOwned);
                this.columnUndertakingType = new global::System.Data.DataColumn("UndertakingType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUndertakingType);
                this.columnDataSetID.AllowDBNull = true;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            public ActivityParentUndertakingRow NewActivityParentUndertakingRow() {
                return ((ActivityParentUndertakingRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ActivityParentUndertakingRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ActivityParentUndertakingRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ActivityParentUndertakingRowChanged != null)) {
                    this.ActivityParentUndertakingRowChanged(this, new ActivityParentUndertakingRowChangeEvent(((ActivityParentUndertakingRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ActivityParentUndertakingRowChanging != null)) {
                    this.ActivityParentUndertakingRowChanging(this, new ActivityParentUndertakingRowChangeEvent(((ActivityParentUndertakingRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ActivityParentUndertakingRowDeleted != null)) {
                    this.ActivityParentUndertakingRowDeleted(this, new ActivityParentUndertakingRowChangeEvent(((ActivityParentUndertakingRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ActivityParentUndertakingRowDeleting != null)) {
                    this.ActivityParentUndertakingRowDeleting(this, new ActivityParentUndertakingRowChangeEvent(((ActivityParentUndertakingRow)(e.Row)), e.Action));
                }
            }

            public void RemoveActivityParentUndertakingRow(ActivityParentUndertakingRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ActivityParentUndertakingRow : global::System.Data.DataRow {

            private ActivityParentUndertakingDataTable tableActivityParentUndertaking;

            internal ActivityParentUndertakingRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableActivityParentUndertaking = ((ActivityParentUndertakingDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableActivityParentUndertaking.DataSetIDColumn]));
                }
                set {
                    this[this.tableActivityParentUndertaking.DataSetIDColumn] = value;
                }
            }

            public string EntityID {
                get {
                    try {
                        return ((string)(this[this.tableActivityParentUndertaking.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableActivityParentUndertaking.EntityIDColumn] = value;
                }
            }

            public System.DateTime DateModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableActivityParentUndertaking.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableActivityParentUndertaking.DateModifiedColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableActivityParentUndertaking.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableActivityParentUndertaking.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableActivityParentUndertaking.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableActivityParentUndertaking.EndDateColumn] = value;
                }
            }

            public string Activity {
                get {
                    try {
                        return ((string)(this[this.tableActivityParentUndertaking.ActivityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableActivityParentUndertaking.ActivityColumn] = value;
                }
            }

            public string LegalEntity {
                get {
                    try {
                        return ((string)(this[this.tableActivityParentUndertaking.LegalEntityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableActivityParentUndertaking.LegalEntityColumn] = value;
                }
            }

            public decimal PercentageOwned {
                get {
                    try {
                        return ((decimal)(this[this.tableActivityParentUndertaking.PercentageOwnedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableActivityParentUndertaking.PercentageOwnedColumn] = value;
                }
            }

            public string UndertakingType {
                get {
                    try {
                        return ((string)(this[this.tableActivityParentUndertaking.UndertakingTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableActivityParentUndertaking.UndertakingTypeColumn] = value;
                }
            }

            public CompanyRow CompanyRowByCompany_ParentOwner {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_ParentOwner"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_ParentOwner"]);
                }
            }

            public CompanyRow CompanyRowByCompany_ParentUndertaking {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_ParentUndertaking"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_ParentUndertaking"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRowByFinancialInstitution_ParentOwner {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_ParentOwner"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_ParentOwner"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRowByFinancialInstitution_ParentUndertaking {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_ParentUndertaking"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_ParentUndertaking"]);
                }
            }

            public SoleTradeRow SoleTradeRow {
                get {
                    return ((SoleTradeRow)(this.GetParentRow(this.Table.ParentRelations["SoleTrade_ParentUndertaking"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SoleTrade_ParentUndertaking"]);
                }
            }

            public UnincorporatedPartnershipRow UnincorporatedPartnershipRow {
                get {
                    return ((UnincorporatedPartnershipRow)(this.GetParentRow(this.Table.ParentRelations["UnincorporatedPartnership_ParentUndertaking"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["UnincorporatedPartnership_ParentUndertaking"]);
                }
            }

            public PersonRow PersonRow {
                get {
                    return ((PersonRow)(this.GetParentRow(this.Table.ParentRelations["Person_ParentOwner"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Person_ParentOwner"]);
                }
            }

            public bool IsEntityIDNull() {
                return this.IsNull(this.tableActivityParentUndertaking.EntityIDColumn);
            }

            public void SetEntityIDNull() {
                this[this.tableActivityParentUndertaking.EntityIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateModifiedNull() {
                return this.IsNull(this.tableActivityParentUndertaking.DateModifiedColumn);
            }

            public void SetDateModifiedNull() {
                this[this.tableActivityParentUndertaking.DateModifiedColumn] = global::System.Convert.DBNull;
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableActivityParentUndertaking.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableActivityParentUndertaking.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableActivityParentUndertaking.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableActivityParentUndertaking.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsActivityNull() {
                return this.IsNull(this.tableActivityParentUndertaking.ActivityColumn);
            }

            public void SetActivityNull() {
                this[this.tableActivityParentUndertaking.ActivityColumn] = global::System.Convert.DBNull;
            }

            public bool IsLegalEntityNull() {
                return this.IsNull(this.tableActivityParentUndertaking.LegalEntityColumn);
            }

            public void SetLegalEntityNull() {
                this[this.tableActivityParentUndertaking.LegalEntityColumn] = global::System.Convert.DBNull;
            }

            public bool IsPercentageOwnedNull() {
                return this.IsNull(this.tableActivityParentUndertaking.PercentageOwnedColumn);
            }

            public void SetPercentageOwnedNull() {
                this[this.tableActivityParentUndertaking.PercentageOwnedColumn] = global::System.Convert.DBNull;
            }

            public bool IsUndertakingTypeNull() {
                return this.IsNull(this.tableActivityParentUndertaking.UndertakingTypeColumn);
            }

            public void SetUndertakingTypeNull() {
                this[this.tableActivityParentUndertaking.UndertakingTypeColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ActivityParentUndertakingRowChangeEvent : global::System.EventArgs {

            private ActivityParentUndertakingRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public ActivityParentUndertakingRowChangeEvent(ActivityParentUndertakingRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ActivityParentUndertakingRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CompanyMemberDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnCompanyMember_Id;

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnCompany;

            private global::System.Data.DataColumn columnControl;

            public event CompanyMemberRowChangeEventHandler CompanyMemberRowChanged;

            public event CompanyMemberRowChangeEventHandler CompanyMemberRowChanging;

            public event CompanyMemberRowChangeEventHandler CompanyMemberRowDeleted;

            public event CompanyMemberRowChangeEventHandler CompanyMemberRowDeleting;

            internal CompanyMemberDataTable() : 
                    base("CompanyMember") {
                this.InitClass();
            }

            internal CompanyMemberDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn CompanyMember_IdColumn {
                get {
                    return this.columnCompanyMember_Id;
                }
            }

            internal global::System.Data.DataColumn DataSetIDColumn {
                get {
                    return this.columnDataSetID;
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

            internal global::System.Data.DataColumn CompanyColumn {
                get {
                    return this.columnCompany;
                }
            }

            internal global::System.Data.DataColumn ControlColumn {
                get {
                    return this.columnControl;
                }
            }

            public CompanyMemberRow this[int index] {
                get {
                    return ((CompanyMemberRow)(this.Rows[index]));
                }
            }

            public void AddCompanyMemberRow(CompanyMemberRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                CompanyMemberDataTable cln = ((CompanyMemberDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new CompanyMemberDataTable();
            }

            internal void InitVars() {
                this.columnCompanyMember_Id = base.Columns["CompanyMember_Id"];
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnCompany = base.Columns["Company"];
                this.columnControl = base.Columns["Control"];
            }

            private void InitClass() {
                this.columnCompanyMember_Id = new global::System.Data.DataColumn("CompanyMember_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnCompanyMember_Id);
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnStartDate = new global::System.Data.DataColumn("StartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartDate);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnCompany = new global::System.Data.DataColumn("Company", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompany);
                this.columnControl = new global::System.Data.DataColumn("Control", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnControl);
                this.columnCompanyMember_Id.AutoIncrement = true;
                this.columnCompanyMember_Id.AllowDBNull = false;
                this.columnCompanyMember_Id.Unique = true;
                this.columnDataSetID.AllowDBNull = true;
                this.columnDataSetID.Namespace = "";
            }

            public CompanyMemberRow NewCompanyMemberRow() {
                return ((CompanyMemberRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CompanyMemberRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CompanyMemberRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CompanyMemberRowChanged != null)) {
                    this.CompanyMemberRowChanged(this, new CompanyMemberRowChangeEvent(((CompanyMemberRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CompanyMemberRowChanging != null)) {
                    this.CompanyMemberRowChanging(this, new CompanyMemberRowChangeEvent(((CompanyMemberRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CompanyMemberRowDeleted != null)) {
                    this.CompanyMemberRowDeleted(this, new CompanyMemberRowChangeEvent(((CompanyMemberRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CompanyMemberRowDeleting != null)) {
                    this.CompanyMemberRowDeleting(this, new CompanyMemberRowChangeEvent(((CompanyMemberRow)(e.Row)), e.Action));
                }
            }

            public void RemoveCompanyMemberRow(CompanyMemberRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CompanyMemberRow : global::System.Data.DataRow {

            private CompanyMemberDataTable tableCompanyMember;

            internal CompanyMemberRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCompanyMember = ((CompanyMemberDataTable)(this.Table));
            }

            public int CompanyMember_Id {
                get {
                    try {
                        return ((int)(this[this.tableCompanyMember.CompanyMember_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyMember.CompanyMember_IdColumn] = value;
                }
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableCompanyMember.DataSetIDColumn]));
                }
                set {
                    this[this.tableCompanyMember.DataSetIDColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompanyMember.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyMember.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompanyMember.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyMember.EndDateColumn] = value;
                }
            }

            public string Company {
                get {
                    try {
                        return ((string)(this[this.tableCompanyMember.CompanyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyMember.CompanyColumn] = value;
                }
            }

            public decimal Control {
                get {
                    try {
                        return ((decimal)(this[this.tableCompanyMember.ControlColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyMember.ControlColumn] = value;
                }
            }

            public CompanyRow CompanyRow {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_Member"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_Member"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRow {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_Member"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_Member"]);
                }
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableCompanyMember.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableCompanyMember.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableCompanyMember.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableCompanyMember.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsCompanyNull() {
                return this.IsNull(this.tableCompanyMember.CompanyColumn);
            }

            public void SetCompanyNull() {
                this[this.tableCompanyMember.CompanyColumn] = global::System.Convert.DBNull;
            }

            public bool IsControlNull() {
                return this.IsNull(this.tableCompanyMember.ControlColumn);
            }

            public void SetControlNull() {
                this[this.tableCompanyMember.ControlColumn] = global::System.Convert.DBNull;
            }

            public MemberRow[] GetMemberRows() {
                return ((MemberRow[])(base.GetChildRows(this.Table.ChildRelations["CompanyMember_Member"])));
            }

            public ShareHoldingRow[] GetShareHoldingRows() {
                return ((ShareHoldingRow[])(base.GetChildRows(this.Table.ChildRelations["CompanyMember_ShareHolding"])));
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CompanyMemberRowChangeEvent : global::System.EventArgs {

            private CompanyMemberRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public CompanyMemberRowChangeEvent(CompanyMemberRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public CompanyMemberRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class MemberDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnMember_Column;

            private global::System.Data.DataColumn columnCompanyMember_Id;

            public event MemberRowChangeEventHandler MemberRowChanged;

            public event MemberRowChangeEventHandler MemberRowChanging;

            public event MemberRowChangeEventHandler MemberRowDeleted;

            public event MemberRowChangeEventHandler MemberRowDeleting;

            internal MemberDataTable() : 
                    base("Member") {
                this.InitClass();
            }

            internal MemberDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn Member_ColumnColumn {
                get {
                    return this.columnMember_Column;
                }
            }

            internal global::System.Data.DataColumn CompanyMember_IdColumn {
                get {
                    return this.columnCompanyMember_Id;
                }
            }

            public MemberRow this[int index] {
                get {
                    return ((MemberRow)(this.Rows[index]));
                }
            }

            public void AddMemberRow(MemberRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                MemberDataTable cln = ((MemberDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new MemberDataTable();
            }

            internal void InitVars() {
                this.columnMember_Column = base.Columns["Member_Column"];
                this.columnCompanyMember_Id = base.Columns["CompanyMember_Id"];
            }

            private void InitClass() {
                this.columnMember_Column = new global::System.Data.DataColumn("Member_Column", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMember_Column);
                this.columnCompanyMember_Id = new global::System.Data.DataColumn("CompanyMember_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnCompanyMember_Id);
            }

            public MemberRow NewMemberRow() {
                return ((MemberRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MemberRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(MemberRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.MemberRowChanged != null)) {
                    this.MemberRowChanged(this, new MemberRowChangeEvent(((MemberRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.MemberRowChanging != null)) {
                    this.MemberRowChanging(this, new MemberRowChangeEvent(((MemberRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.MemberRowDeleted != null)) {
                    this.MemberRowDeleted(this, new MemberRowChangeEvent(((MemberRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.MemberRowDeleting != null)) {
                    this.MemberRowDeleting(this, new MemberRowChangeEvent(((MemberRow)(e.Row)), e.Action));
                }
            }

            public void RemoveMemberRow(MemberRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class MemberRow : global::System.Data.DataRow {

            private MemberDataTable tableMember;

            internal MemberRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableMember = ((MemberDataTable)(this.Table));
            }

            public string Member_Column {
                get {
                    try {
                        return ((string)(this[this.tableMember.Member_ColumnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMember.Member_ColumnColumn] = value;
                }
            }

            public int CompanyMember_Id {
                get {
                    try {
                        return ((int)(this[this.tableMember.CompanyMember_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMember.CompanyMember_IdColumn] = value;
                }
            }

            public CompanyMemberRow CompanyMemberRow {
                get {
                    return ((CompanyMemberRow)(this.GetParentRow(this.Table.ParentRelations["CompanyMember_Member"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CompanyMember_Member"]);
                }
            }

            public CompanyRow CompanyRow {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_Membership"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_Membership"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRow {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_Membership"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_Membership"]);
                }
            }

            public PersonRow PersonRow {
                get {
                    return ((PersonRow)(this.GetParentRow(this.Table.ParentRelations["Person_Member"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Person_Member"]);
                }
            }

            public bool IsMember_ColumnNull() {
                return this.IsNull(this.tableMember.Member_ColumnColumn);
            }

            public void SetMember_ColumnNull() {
                this[this.tableMember.Member_ColumnColumn] = global::System.Convert.DBNull;
            }

            public bool IsCompanyMember_IdNull() {
                return this.IsNull(this.tableMember.CompanyMember_IdColumn);
            }

            public void SetCompanyMember_IdNull() {
                this[this.tableMember.CompanyMember_IdColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class MemberRowChangeEvent : global::System.EventArgs {

            private MemberRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public MemberRowChangeEvent(MemberRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public MemberRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ShareHoldingDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnShareClass;

            private global::System.Data.DataColumn columnNumberOfShares;

            private global::System.Data.DataColumn columnBeneficialShares;

            private global::System.Data.DataColumn columnCompanyMember_Id;

            public event ShareHoldingRowChangeEventHandler ShareHoldingRowChanged;

            public event ShareHoldingRowChangeEventHandler ShareHoldingRowChanging;

            public event ShareHoldingRowChangeEventHandler ShareHoldingRowDeleted;

            public event ShareHoldingRowChangeEventHandler ShareHoldingRowDeleting;

            internal ShareHoldingDataTable() : 
                    base("ShareHolding") {
                this.InitClass();
            }

            internal ShareHoldingDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn ShareClassColumn {
                get {
                    return this.columnShareClass;
                }
            }

            internal global::System.Data.DataColumn NumberOfSharesColumn {
                get {
                    return this.columnNumberOfShares;
                }
            }

            internal global::System.Data.DataColumn BeneficialSharesColumn {
                get {
                    return this.columnBeneficialShares;
                }
            }

            internal global::System.Data.DataColumn CompanyMember_IdColumn {
                get {
                    return this.columnCompanyMember_Id;
                }
            }

            public ShareHoldingRow this[int index] {
                get {
                    return ((ShareHoldingRow)(this.Rows[index]));
                }
            }

            public void AddShareHoldingRow(ShareHoldingRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                ShareHoldingDataTable cln = ((ShareHoldingDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ShareHoldingDataTable();
            }

            internal void InitVars() {
                this.columnShareClass = base.Columns["ShareClass"];
                this.columnNumberOfShares = base.Columns["NumberOfShares"];
                this.columnBeneficialShares = base.Columns["BeneficialShares"];
                this.columnCompanyMember_Id = base.Columns["CompanyMember_Id"];
            }

            private void InitClass() {
                this.columnShareClass = new global::System.Data.DataColumn("ShareClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShareClass);
                this.columnNumberOfShares = new global::System.Data.DataColumn("NumberOfShares", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumberOfShares);
                this.columnBeneficialShares = new global::System.Data.DataColumn("BeneficialShares", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBeneficialShares);
                this.columnCompanyMember_Id = new global::System.Data.DataColumn("CompanyMember_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnCompanyMember_Id);
            }

            public ShareHoldingRow NewShareHoldingRow() {
                return ((ShareHoldingRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ShareHoldingRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ShareHoldingRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ShareHoldingRowChanged != null)) {
                    this.ShareHoldingRowChanged(this, new ShareHoldingRowChangeEvent(((ShareHoldingRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ShareHoldingRowChanging != null)) {
                    this.ShareHoldingRowChanging(this, new ShareHoldingRowChangeEvent(((ShareHoldingRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ShareHoldingRowDeleted != null)) {
                    this.ShareHoldingRowDeleted(this, new ShareHoldingRowChangeEvent(((ShareHoldingRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ShareHoldingRowDeleting != null)) {
                    this.ShareHoldingRowDeleting(this, new ShareHoldingRowChangeEvent(((ShareHoldingRow)(e.Row)), e.Action));
                }
            }

            public void RemoveShareHoldingRow(ShareHoldingRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ShareHoldingRow : global::System.Data.DataRow {

            private ShareHoldingDataTable tableShareHolding;

            internal ShareHoldingRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableShareHolding = ((ShareHoldingDataTable)(this.Table));
            }

            public string ShareClass {
                get {
                    try {
                        return ((string)(this[this.tableShareHolding.ShareClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableShareHolding.ShareClassColumn] = value;
                }
            }

            public int NumberOfShares {
                get {
                    try {
                        return ((int)(this[this.tableShareHolding.NumberOfSharesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableShareHolding.NumberOfSharesColumn] = value;
                }
            }

            public int BeneficialShares {
                get {
                    try {
                        return ((int)(this[this.tableShareHolding.BeneficialSharesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableShareHolding.BeneficialSharesColumn] = value;
                }
            }

            public int CompanyMember_Id {
                get {
                    try {
                        return ((int)(this[this.tableShareHolding.CompanyMember_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableShareHolding.CompanyMember_IdColumn] = value;
                }
            }

            public CompanyMemberRow CompanyMemberRow {
                get {
                    return ((CompanyMemberRow)(this.GetParentRow(this.Table.ParentRelations["CompanyMember_ShareHolding"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CompanyMember_ShareHolding"]);
                }
            }

            public CompanyShareClassRow CompanyShareClassRow {
                get {
                    return ((CompanyShareClassRow)(this.GetParentRow(this.Table.ParentRelations["CompanyShareClass_CompanyMember"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CompanyShareClass_CompanyMember"]);
                }
            }

            public bool IsShareClassNull() {
                return this.IsNull(this.tableShareHolding.ShareClassColumn);
            }

            public void SetShareClassNull() {
                this[this.tableShareHolding.ShareClassColumn] = global::System.Convert.DBNull;
            }

            public bool IsNumberOfSharesNull() {
                return this.IsNull(this.tableShareHolding.NumberOfSharesColumn);
            }

            public void SetNumberOfSharesNull() {
                this[this.tableShareHolding.NumberOfSharesColumn] = global::System.Convert.DBNull;
            }

            public bool IsBeneficialSharesNull() {
                return this.IsNull(this.tableShareHolding.BeneficialSharesColumn);
            }

            public void SetBeneficialSharesNull() {
                this[this.tableShareHolding.BeneficialSharesColumn] = global::System.Convert.DBNull;
            }

            public bool IsCompanyMember_IdNull() {
                return this.IsNull(this.tableShareHolding.CompanyMember_IdColumn);
            }

            public void SetCompanyMember_IdNull() {
                this[this.tableShareHolding.CompanyMember_IdColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ShareHoldingRowChangeEvent : global::System.EventArgs {

            private ShareHoldingRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public ShareHoldingRowChangeEvent(ShareHoldingRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ShareHoldingRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CompanyGuarantorDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnCompany;

            private global::System.Data.DataColumn columnEntity;

            private global::System.Data.DataColumn columnGuarantee;

            public event CompanyGuarantorRowChangeEventHandler CompanyGuarantorRowChanged;

            public event CompanyGuarantorRowChangeEventHandler CompanyGuarantorRowChanging;

            public event CompanyGuarantorRowChangeEventHandler CompanyGuarantorRowDeleted;

            public event CompanyGuarantorRowChangeEventHandler CompanyGuarantorRowDeleting;

            internal CompanyGuarantorDataTable() : 
                    base("CompanyGuarantor") {
                this.InitClass();
            }

            internal CompanyGuarantorDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn DataSetIDColumn {
                get {
                    return this.columnDataSetID;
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

            internal global::System.Data.DataColumn CompanyColumn {
                get {
                    return this.columnCompany;
                }
            }

            internal global::System.Data.DataColumn EntityColumn {
                get {
                    return this.columnEntity;
                }
            }

            internal global::System.Data.DataColumn GuaranteeColumn {
                get {
                    return this.columnGuarantee;
                }
            }

            public CompanyGuarantorRow this[int index] {
                get {
                    return ((CompanyGuarantorRow)(this.Rows[index]));
                }
            }

            public void AddCompanyGuarantorRow(CompanyGuarantorRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                CompanyGuarantorDataTable cln = ((CompanyGuarantorDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new CompanyGuarantorDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnCompany = base.Columns["Company"];
                this.columnEntity = base.Columns["Entity"];
                this.columnGuarantee = base.Columns["Guarantee"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnStartDate = new global::System.Data.DataColumn("StartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartDate);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnCompany = new global::System.Data.DataColumn("Company", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompany);
                this.columnEntity = new global::System.Data.DataColumn("Entity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEntity);
                this.columnGuarantee = new global::System.Data.DataColumn("Guarantee", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGuarantee);
                this.columnDataSetID.AllowDBNull = true;
                this.columnDataSetID.Namespace = "";
            }

            public CompanyGuarantorRow NewCompanyGuarantorRow() {
                return ((CompanyGuarantorRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CompanyGuarantorRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CompanyGuarantorRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CompanyGuarantorRowChanged != null)) {
                    this.CompanyGuarantorRowChanged(this, new CompanyGuarantorRowChangeEvent(((CompanyGuarantorRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CompanyGuarantorRowChanging != null)) {
                    this.CompanyGuarantorRowChanging(this, new CompanyGuarantorRowChangeEvent(((CompanyGuarantorRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CompanyGuarantorRowDeleted != null)) {
                    this.CompanyGuarantorRowDeleted(this, new CompanyGuarantorRowChangeEvent(((CompanyGuarantorRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CompanyGuarantorRowDeleting != null)) {
                    this.CompanyGuarantorRowDeleting(this, new CompanyGuarantorRowChangeEvent(((CompanyGuarantorRow)(e.Row)), e.Action));
                }
            }

            public void RemoveCompanyGuarantorRow(CompanyGuarantorRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CompanyGuarantorRow : global::System.Data.DataRow {

            private CompanyGuarantorDataTable tableCompanyGuarantor;

            internal CompanyGuarantorRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCompanyGuarantor = ((CompanyGuarantorDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableCompanyGuarantor.DataSetIDColumn]));
                }
                set {
                    this[this.tableCompanyGuarantor.DataSetIDColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompanyGuarantor.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyGuarantor.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompanyGuarantor.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyGuarantor.EndDateColumn] = value;
                }
            }

            public string Company {
                get {
                    try {
                        return ((string)(this[this.tableCompanyGuarantor.CompanyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyGuarantor.CompanyColumn] = value;
                }
            }

            public string Entity {
                get {
                    try {
                        return ((string)(this[this.tableCompanyGuarantor.EntityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyGuarantor.EntityColumn] = value;
                }
            }

            public decimal Guarantee {
                get {
                    try {
                        return ((decimal)(this[this.tableCompanyGuarantor.GuaranteeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyGuarantor.GuaranteeColumn] = value;
                }
            }

            public CompanyRow CompanyRowByCompany_Guarantee {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_Guarantee"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_Guarantee"]);
                }
            }

            public CompanyRow CompanyRowByCompany_Guarantor {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_Guarantor"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_Guarantor"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRowByFinancialInstitution_Guarantee {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_Guarantee"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_Guarantee"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRowByFinancialInstitution_Guarantor {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_Guarantor"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_Guarantor"]);
                }
            }

            public PersonRow PersonRow {
                get {
                    return ((PersonRow)(this.GetParentRow(this.Table.ParentRelations["Person_Guarantor"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Person_Guarantor"]);
                }
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableCompanyGuarantor.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableCompanyGuarantor.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableCompanyGuarantor.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableCompanyGuarantor.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsCompanyNull() {
                return this.IsNull(this.tableCompanyGuarantor.CompanyColumn);
            }

            public void SetCompanyNull() {
                this[this.tableCompanyGuarantor.CompanyColumn] = global::System.Convert.DBNull;
            }

            public bool IsEntityNull() {
                return this.IsNull(this.tableCompanyGuarantor.EntityColumn);
            }

            public void SetEntityNull() {
                this[this.tableCompanyGuarantor.EntityColumn] = global::System.Convert.DBNull;
            }

            public bool IsGuaranteeNull() {
                return this.IsNull(this.tableCompanyGuarantor.GuaranteeColumn);
            }

            public void SetGuaranteeNull() {
                this[this.tableCompanyGuarantor.GuaranteeColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CompanyGuarantorRowChangeEvent : global::System.EventArgs {

            private CompanyGuarantorRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public CompanyGuarantorRowChangeEvent(CompanyGuarantorRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public CompanyGuarantorRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CompanyShareClassDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnHasPreEmptionRights;

            private global::System.Data.DataColumn columnIsCumulative;

            private global::System.Data.DataColumn columnIsDeferred;

            private global::System.Data.DataColumn columnIsPreference;

            private global::System.Data.DataColumn columnIsRedeemable;

            private global::System.Data.DataColumn columnIsVoting;

            private global::System.Data.DataColumn columnPreference;

            private global::System.Data.DataColumn columnVotingCategory;

            public event CompanyShareClassRowChangeEventHandler CompanyShareClassRowChanged;

            public event CompanyShareClassRowChangeEventHandler CompanyShareClassRowChanging;

            public event CompanyShareClassRowChangeEventHandler CompanyShareClassRowDeleted;

            public event CompanyShareClassRowChangeEventHandler CompanyShareClassRowDeleting;

            internal CompanyShareClassDataTable() : 
                    base("CompanyShareClass") {
                this.InitClass();
            }

            internal CompanyShareClassDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn DataSetIDColumn {
                get {
                    return this.columnDataSetID;
                }
            }

            internal global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            internal global::System.Data.DataColumn HasPreEmptionRightsColumn {
                get {
                    return this.columnHasPreEmptionRights;
                }
            }

            internal global::System.Data.DataColumn IsCumulativeColumn {
                get {
                    return this.columnIsCumulative;
                }
            }

            internal global::System.Data.DataColumn IsDeferredColumn {
                get {
                    return this.columnIsDeferred;
                }
            }

            internal global::System.Data.DataColumn IsPreferenceColumn {
                get {
                    return this.columnIsPreference;
                }
            }

            internal global::System.Data.DataColumn IsRedeemableColumn {
                get {
                    return this.columnIsRedeemable;
                }
            }

            internal global::System.Data.DataColumn IsVotingColumn {
                get {
                    return this.columnIsVoting;
                }
            }

            internal global::System.Data.DataColumn PreferenceColumn {
                get {
                    return this.columnPreference;
                }
            }

            internal global::System.Data.DataColumn VotingCategoryColumn {
                get {
                    return this.columnVotingCategory;
                }
            }

            public CompanyShareClassRow this[int index] {
                get {
                    return ((CompanyShareClassRow)(this.Rows[index]));
                }
            }

            public void AddCompanyShareClassRow(CompanyShareClassRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                CompanyShareClassDataTable cln = ((CompanyShareClassDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new CompanyShareClassDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnName = base.Columns["Name"];
                this.columnHasPreEmptionRights = base.Columns["HasPreEmptionRights"];
                this.columnIsCumulative = base.Columns["IsCumulative"];
                this.columnIsDeferred = base.Columns["IsDeferred"];
                this.columnIsPreference = base.Columns["IsPreference"];
                this.columnIsRedeemable = base.Columns["IsRedeemable"];
                this.columnIsVoting = base.Columns["IsVoting"];
                this.columnPreference = base.Columns["Preference"];
                this.columnVotingCategory = base.Columns["VotingCategory"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnHasPreEmptionRights = new global::System.Data.DataColumn("HasPreEmptionRights", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasPreEmptionRights);
                this.columnIsCumulative = new global::System.Data.DataColumn("IsCumulative", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsCumulative);
                this.columnIsDeferred = new global::System.Data.DataColumn("IsDeferred", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDeferred);
                this.columnIsPreference = new global::System.Data.DataColumn("IsPreference", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsPreference);
                this.columnIsRedeemable = new global::System.Data.DataColumn("IsRedeemable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsRedeemable);
                this.columnIsVoting = new global::System.Data.DataColumn("IsVoting", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsVoting);
                this.columnPreference = new global::System.Data.DataColumn("Preference", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPreference);
                this.columnVotingCategory = new global::System.Data.DataColumn("VotingCategory", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVotingCategory);
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
            }

            public CompanyShareClassRow NewCompanyShareClassRow() {
                return ((CompanyShareClassRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CompanyShareClassRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CompanyShareClassRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CompanyShareClassRowChanged != null)) {
                    this.CompanyShareClassRowChanged(this, new CompanyShareClassRowChangeEvent(((CompanyShareClassRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CompanyShareClassRowChanging != null)) {
                    this.CompanyShareClassRowChanging(this, new CompanyShareClassRowChangeEvent(((CompanyShareClassRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CompanyShareClassRowDeleted != null)) {
                    this.CompanyShareClassRowDeleted(this, new CompanyShareClassRowChangeEvent(((CompanyShareClassRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CompanyShareClassRowDeleting != null)) {
                    this.CompanyShareClassRowDeleting(this, new CompanyShareClassRowChangeEvent(((CompanyShareClassRow)(e.Row)), e.Action));
                }
            }

            public void RemoveCompanyShareClassRow(CompanyShareClassRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CompanyShareClassRow : global::System.Data.DataRow {

            private CompanyShareClassDataTable tableCompanyShareClass;

            internal CompanyShareClassRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCompanyShareClass = ((CompanyShareClassDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableCompanyShareClass.DataSetIDColumn]));
                }
                set {
                    this[this.tableCompanyShareClass.DataSetIDColumn] = value;
                }
            }

            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableCompanyShareClass.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareClass.NameColumn] = value;
                }
            }

            public bool HasPreEmptionRights {
                get {
                    try {
                        return ((bool)(this[this.tableCompanyShareClass.HasPreEmptionRightsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareClass.HasPreEmptionRightsColumn] = value;
                }
            }

            public bool IsCumulative {
                get {
                    try {
                        return ((bool)(this[this.tableCompanyShareClass.IsCumulativeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareClass.IsCumulativeColumn] = value;
                }
            }

            public bool IsDeferred {
                get {
                    try {
                        return ((bool)(this[this.tableCompanyShareClass.IsDeferredColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareClass.IsDeferredColumn] = value;
                }
            }

            public bool IsPreference {
                get {
                    try {
                        return ((bool)(this[this.tableCompanyShareClass.IsPreferenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareClass.IsPreferenceColumn] = value;
                }
            }

            public bool IsRedeemable {
                get {
                    try {
                        return ((bool)(this[this.tableCompanyShareClass.IsRedeemableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareClass.IsRedeemableColumn] = value;
                }
            }

            public bool IsVoting {
                get {
                    try {
                        return ((bool)(this[this.tableCompanyShareClass.IsVotingColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareClass.IsVotingColumn] = value;
                }
            }

            public decimal Preference {
                get {
                    try {
                        return ((decimal)(this[this.tableCompanyShareClass.PreferenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareClass.PreferenceColumn] = value;
                }
            }

            public string VotingCategory {
                get {
                    try {
                        return ((string)(this[this.tableCompanyShareClass.VotingCategoryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareClass.VotingCategoryColumn] = value;
                }
            }

            public bool IsNameNull() {
                return this.IsNull(this.tableCompanyShareClass.NameColumn);
            }

            public void SetNameNull() {
                this[this.tableCompanyShareClass.NameColumn] = global::System.Convert.DBNull;
            }

            public bool IsHasPreEmptionRightsNull() {
                return this.IsNull(this.tableCompanyShareClass.HasPreEmptionRightsColumn);
            }

            public void SetHasPreEmptionRightsNull() {
                this[this.tableCompanyShareClass.HasPreEmptionRightsColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsCumulativeNull() {
                return this.IsNull(this.tableCompanyShareClass.IsCumulativeColumn);
            }

            public void SetIsCumulativeNull() {
                this[this.tableCompanyShareClass.IsCumulativeColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsDeferredNull() {
                return this.IsNull(this.tableCompanyShareClass.IsDeferredColumn);
            }

            public void SetIsDeferredNull() {
                this[this.tableCompanyShareClass.IsDeferredColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsPreferenceNull() {
                return this.IsNull(this.tableCompanyShareClass.IsPreferenceColumn);
            }

            public void SetIsPreferenceNull() {
                this[this.tableCompanyShareClass.IsPreferenceColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsRedeemableNull() {
                return this.IsNull(this.tableCompanyShareClass.IsRedeemableColumn);
            }

            public void SetIsRedeemableNull() {
                this[this.tableCompanyShareClass.IsRedeemableColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsVotingNull() {
                return this.IsNull(this.tableCompanyShareClass.IsVotingColumn);
            }

            public void SetIsVotingNull() {
                this[this.tableCompanyShareClass.IsVotingColumn] = global::System.Convert.DBNull;
            }

            public bool IsPreferenceNull() {
                return this.IsNull(this.tableCompanyShareClass.PreferenceColumn);
            }

            public void SetPreferenceNull() {
                this[this.tableCompanyShareClass.PreferenceColumn] = global::System.Convert.DBNull;
            }

            public bool IsVotingCategoryNull() {
                return this.IsNull(this.tableCompanyShareClass.VotingCategoryColumn);
            }

            public void SetVotingCategoryNull() {
                this[this.tableCompanyShareClass.VotingCategoryColumn] = global::System.Convert.DBNull;
            }

            public ShareHoldingRow[] GetShareHoldingRows() {
                return ((ShareHoldingRow[])(base.GetChildRows(this.Table.ChildRelations["CompanyShareClass_CompanyMember"])));
            }

            public CompanyShareCapitalRow[] GetCompanyShareCapitalRows() {
                return ((CompanyShareCapitalRow[])(base.GetChildRows(this.Table.ChildRelations["CompanyShareClass_CompanyShareCapital"])));
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CompanyShareClassRowChangeEvent : global::System.EventArgs {

            private CompanyShareClassRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public CompanyShareClassRowChangeEvent(CompanyShareClassRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public CompanyShareClassRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CompanyShareCapitalDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnCompany;

            private global::System.Data.DataColumn columnShareClass;

            private global::System.Data.DataColumn columnCurrency;

            private global::System.Data.DataColumn columnDateAuthorised;

            private global::System.Data.DataColumn columnNominalValue;

            private global::System.Data.DataColumn columnNumberAuthorised;

            private global::System.Data.DataColumn columnNumberAuthorisedForIssue;

            private global::System.Data.DataColumn columnNumberIssued;

            public event CompanyShareCapitalRowChangeEventHandler CompanyShareCapitalRowChanged;

            public event CompanyShareCapitalRowChangeEventHandler CompanyShareCapitalRowChanging;

            public event CompanyShareCapitalRowChangeEventHandler CompanyShareCapitalRowDeleted;

            public event CompanyShareCapitalRowChangeEventHandler CompanyShareCapitalRowDeleting;

            internal CompanyShareCapitalDataTable() : 
                    base("CompanyShareCapital") {
                this.InitClass();
            }

            internal CompanyShareCapitalDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn DataSetIDColumn {
                get {
                    return this.columnDataSetID;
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

            internal global::System.Data.DataColumn CompanyColumn {
                get {
                    return this.columnCompany;
                }
            }

            internal global::System.Data.DataColumn ShareClassColumn {
                get {
                    return this.columnShareClass;
                }
            }

            internal global::System.Data.DataColumn CurrencyColumn {
                get {
                    return this.columnCurrency;
                }
            }

            internal global::System.Data.DataColumn DateAuthorisedColumn {
                get {
                    return this.columnDateAuthorised;
                }
            }

            internal global::System.Data.DataColumn NominalValueColumn {
                get {
                    return this.columnNominalValue;
                }
            }

            internal global::System.Data.DataColumn NumberAuthorisedColumn {
                get {
                    return this.columnNumberAuthorised;
                }
            }

            internal global::System.Data.DataColumn NumberAuthorisedForIssueColumn {
                get {
                    return this.columnNumberAuthorisedForIssue;
                }
            }

            internal global::System.Data.DataColumn NumberIssuedColumn {
                get {
                    return this.columnNumberIssued;
                }
            }

            public CompanyShareCapitalRow this[int index] {
                get {
                    return ((CompanyShareCapitalRow)(this.Rows[index]));
                }
            }

            public void AddCompanyShareCapitalRow(CompanyShareCapitalRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                CompanyShareCapitalDataTable cln = ((CompanyShareCapitalDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new CompanyShareCapitalDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnCompany = base.Columns["Company"];
                this.columnShareClass = base.Columns["ShareClass"];
                this.columnCurrency = base.Columns["Currency"];
                this.columnDateAuthorised = base.Columns["DateAuthorised"];
                this.columnNominalValue = base.Columns["NominalValue"];
                this.columnNumberAuthorised = base.Columns["NumberAuthorised"];
                this.columnNumberAuthorisedForIssue = base.Columns["NumberAuthorisedForIssue"];
                this.columnNumberIssued = base.Columns["NumberIssued"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnStartDate = new global::System.Data.DataColumn("StartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartDate);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnCompany = new global::System.Data.DataColumn("Company", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompany);
                this.columnShareClass = new global::System.Data.DataColumn("ShareClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShareClass);
                this.columnCurrency = new global::System.Data.DataColumn("Currency", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrency);
                this.columnDateAuthorised = new global::System.Data.DataColumn("DateAuthorised", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDateAuthorised);
                this.columnNominalValue = new global::System.Data.DataColumn("NominalValue", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNominalValue);
                this.columnNumberAuthorised = new global::System.Data.DataColumn("NumberAuthorised", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumberAuthorised);
                this.columnNumberAuthorisedForIssue = new global::System.Data.DataColumn("NumberAuthorisedForIssue", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumberAuthorisedForIssue);
                this.columnNumberIssued = new global::System.Data.DataColumn("NumberIssued", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumberIssued);
                this.columnDataSetID.AllowDBNull = true;
                this.columnDataSetID.Namespace = "";
            }

            public CompanyShareCapitalRow NewCompanyShareCapitalRow() {
                return ((CompanyShareCapitalRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CompanyShareCapitalRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CompanyShareCapitalRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CompanyShareCapitalRowChanged != null)) {
                    this.CompanyShareCapitalRowChanged(this, new CompanyShareCapitalRowChangeEvent(((CompanyShareCapitalRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CompanyShareCapitalRowChanging != null)) {
                    this.CompanyShareCapitalRowChanging(this, new CompanyShareCapitalRowChangeEvent(((CompanyShareCapitalRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CompanyShareCapitalRowDeleted != null)) {
                    this.CompanyShareCapitalRowDeleted(this, new CompanyShareCapitalRowChangeEvent(((CompanyShareCapitalRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CompanyShareCapitalRowDeleting != null)) {
                    this.CompanyShareCapitalRowDeleting(this, new CompanyShareCapitalRowChangeEvent(((CompanyShareCapitalRow)(e.Row)), e.Action));
                }
            }

            public void RemoveCompanyShareCapitalRow(CompanyShareCapitalRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CompanyShareCapitalRow : global::System.Data.DataRow {

            private CompanyShareCapitalDataTable tableCompanyShareCapital;

            internal CompanyShareCapitalRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCompanyShareCapital = ((CompanyShareCapitalDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableCompanyShareCapital.DataSetIDColumn]));
                }
                set {
                    this[this.tableCompanyShareCapital.DataSetIDColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompanyShareCapital.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareCapital.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompanyShareCapital.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareCapital.EndDateColumn] = value;
                }
            }

            public string Company {
                get {
                    try {
                        return ((string)(this[this.tableCompanyShareCapital.CompanyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareCapital.CompanyColumn] = value;
                }
            }

            public string ShareClass {
                get {
                    try {
                        return ((string)(this[this.tableCompanyShareCapital.ShareClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareCapital.ShareClassColumn] = value;
                }
            }

            public string Currency {
                get {
                    try {
                        return ((string)(this[this.tableCompanyShareCapital.CurrencyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareCapital.CurrencyColumn] = value;
                }
            }

            public System.DateTime DateAuthorised {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompanyShareCapital.DateAuthorisedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareCapital.DateAuthorisedColumn] = value;
                }
            }

            public decimal NominalValue {
                get {
                    try {
                        return ((decimal)(this[this.tableCompanyShareCapital.NominalValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareCapital.NominalValueColumn] = value;
                }
            }

            public int NumberAuthorised {
                get {
                    try {
                        return ((int)(this[this.tableCompanyShareCapital.NumberAuthorisedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareCapital.NumberAuthorisedColumn] = value;
                }
            }

            public int NumberAuthorisedForIssue {
                get {
                    try {
                        return ((int)(this[this.tableCompanyShareCapital.NumberAuthorisedForIssueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareCapital.NumberAuthorisedForIssueColumn] = value;
                }
            }

            public int NumberIssued {
                get {
                    try {
                        return ((int)(this[this.tableCompanyShareCapital.NumberIssuedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyShareCapital.NumberIssuedColumn] = value;
                }
            }

            public CompanyRow CompanyRow {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_ShareCapital"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_ShareCapital"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRow {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_ShareCapital"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_ShareCapital"]);
                }
            }

            public CompanyShareClassRow CompanyShareClassRow {
                get {
                    return ((CompanyShareClassRow)(this.GetParentRow(this.Table.ParentRelations["CompanyShareClass_CompanyShareCapital"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CompanyShareClass_CompanyShareCapital"]);
                }
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableCompanyShareCapital.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableCompanyShareCapital.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableCompanyShareCapital.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableCompanyShareCapital.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsCompanyNull() {
                return this.IsNull(this.tableCompanyShareCapital.CompanyColumn);
            }

            public void SetCompanyNull() {
                this[this.tableCompanyShareCapital.CompanyColumn] = global::System.Convert.DBNull;
            }

            public bool IsShareClassNull() {
                return this.IsNull(this.tableCompanyShareCapital.ShareClassColumn);
            }

            public void SetShareClassNull() {
                this[this.tableCompanyShareCapital.ShareClassColumn] = global::System.Convert.DBNull;
            }

            public bool IsCurrencyNull() {
                return this.IsNull(this.tableCompanyShareCapital.CurrencyColumn);
            }

            public void SetCurrencyNull() {
                this[this.tableCompanyShareCapital.CurrencyColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateAuthorisedNull() {
                return this.IsNull(this.tableCompanyShareCapital.DateAuthorisedColumn);
            }

            public void SetDateAuthorisedNull() {
                this[this.tableCompanyShareCapital.DateAuthorisedColumn] = global::System.Convert.DBNull;
            }

            public bool IsNominalValueNull() {
                return this.IsNull(this.tableCompanyShareCapital.NominalValueColumn);
            }

            public void SetNominalValueNull() {
                this[this.tableCompanyShareCapital.NominalValueColumn] = global::System.Convert.DBNull;
            }

            public bool IsNumberAuthorisedNull() {
                return this.IsNull(this.tableCompanyShareCapital.NumberAuthorisedColumn);
            }

            public void SetNumberAuthorisedNull() {
                this[this.tableCompanyShareCapital.NumberAuthorisedColumn] = global::System.Convert.DBNull;
            }

            public bool IsNumberAuthorisedForIssueNull() {
                return this.IsNull(this.tableCompanyShareCapital.NumberAuthorisedForIssueColumn);
            }

            public void SetNumberAuthorisedForIssueNull() {
                this[this.tableCompanyShareCapital.NumberAuthorisedForIssueColumn] = global::System.Convert.DBNull;
            }

            public bool IsNumberIssuedNull() {
                return this.IsNull(this.tableCompanyShareCapital.NumberIssuedColumn);
            }

            public void SetNumberIssuedNull() {
                this[this.tableCompanyShareCapital.NumberIssuedColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CompanyShareCapitalRowChangeEvent : global::System.EventArgs {

            private CompanyShareCapitalRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public CompanyShareCapitalRowChangeEvent(CompanyShareCapitalRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public CompanyShareCapitalRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class BranchDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnEntityID;

            private global::System.Data.DataColumn columnDateModified;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnActivity;

            private global::System.Data.DataColumn columnBranchName;

            private global::System.Data.DataColumn columnBranchAddress;

            public event BranchRowChangeEventHandler BranchRowChanged;

            public event BranchRowChangeEventHandler BranchRowChanging;

            public event BranchRowChangeEventHandler BranchRowDeleted;

            public event BranchRowChangeEventHandler BranchRowDeleting;

            internal BranchDataTable() : 
                    base("Branch") {
                this.InitClass();
            }

            internal BranchDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn ActivityColumn {
                get {
                    return this.columnActivity;
                }
            }

            internal global::System.Data.DataColumn BranchNameColumn {
                get {
                    return this.columnBranchName;
                }
            }

            internal global::System.Data.DataColumn BranchAddressColumn {
                get {
                    return this.columnBranchAddress;
                }
            }

            public BranchRow this[int index] {
                get {
                    return ((BranchRow)(this.Rows[index]));
                }
            }

            public void AddBranchRow(BranchRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                BranchDataTable cln = ((BranchDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new BranchDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnEntityID = base.Columns["EntityID"];
                this.columnDateModified = base.Columns["DateModified"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnActivity = base.Columns["Activity"];
                this.columnBranchName = base.Columns["BranchName"];
                this.columnBranchAddress = base.Columns["BranchAddress"];
            }

            private void InitClass() {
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
                this.columnActivity = new global::System.Data.DataColumn("Activity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActivity);
                this.columnBranchName = new global::System.Data.DataColumn("BranchName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBranchName);
                this.columnBranchAddress = new global::System.Data.DataColumn("BranchAddress", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBranchAddress);
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            public BranchRow NewBranchRow() {
                return ((BranchRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BranchRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(BranchRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.BranchRowChanged != null)) {
                    this.BranchRowChanged(this, new BranchRowChangeEvent(((BranchRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.BranchRowChanging != null)) {
                    this.BranchRowChanging(this, new BranchRowChangeEvent(((BranchRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.BranchRowDeleted != null)) {
                    this.BranchRowDeleted(this, new BranchRowChangeEvent(((BranchRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.BranchRowDeleting != null)) {
                    this.BranchRowDeleting(this, new BranchRowChangeEvent(((BranchRow)(e.Row)), e.Action));
                }
            }

            public void RemoveBranchRow(BranchRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class BranchRow : global::System.Data.DataRow {

            private BranchDataTable tableBranch;

            internal BranchRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBranch = ((BranchDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableBranch.DataSetIDColumn]));
                }
                set {
                    this[this.tableBranch.DataSetIDColumn] = value;
                }
            }

            public string EntityID {
                get {
                    try {
                        return ((string)(this[this.tableBranch.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBranch.EntityIDColumn] = value;
                }
            }

            public System.DateTime DateModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableBranch.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBranch.DateModifiedColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableBranch.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBranch.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableBranch.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBranch.EndDateColumn] = value;
                }
            }

            public string Activity {
                get {
                    try {
                        return ((string)(this[this.tableBranch.ActivityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBranch.ActivityColumn] = value;
                }
            }

            public string BranchName {
                get {
                    try {
                        return ((string)(this[this.tableBranch.BranchNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBranch.BranchNameColumn] = value;
                }
            }

            public string BranchAddress {
                get {
                    try {
                        return ((string)(this[this.tableBranch.BranchAddressColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBranch.BranchAddressColumn] = value;
                }
            }

            public CompanyRow CompanyRow {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_Branch"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_Branch"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRow {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_Branch"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_Branch"]);
                }
            }

            public PostalContactRow PostalContactRow {
                get {
                    return ((PostalContactRow)(this.GetParentRow(this.Table.ParentRelations["BranchAddress_Branch"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["BranchAddress_Branch"]);
                }
            }

            public SoleTradeRow SoleTradeRow {
                get {
                    return ((SoleTradeRow)(this.GetParentRow(this.Table.ParentRelations["SoleTrade_Branch"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SoleTrade_Branch"]);
                }
            }

            public UnincorporatedPartnershipRow UnincorporatedPartnershipRow {
                get {
                    return ((UnincorporatedPartnershipRow)(this.GetParentRow(this.Table.ParentRelations["UnincorporatedPartnership_Branch"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["UnincorporatedPartnership_Branch"]);
                }
            }

            public bool IsEntityIDNull() {
                return this.IsNull(this.tableBranch.EntityIDColumn);
            }

            public void SetEntityIDNull() {
                this[this.tableBranch.EntityIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateModifiedNull() {
                return this.IsNull(this.tableBranch.DateModifiedColumn);
            }

            public void SetDateModifiedNull() {
                this[this.tableBranch.DateModifiedColumn] = global::System.Convert.DBNull;
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableBranch.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableBranch.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableBranch.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableBranch.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsActivityNull() {
                return this.IsNull(this.tableBranch.ActivityColumn);
            }

            public void SetActivityNull() {
                this[this.tableBranch.ActivityColumn] = global::System.Convert.DBNull;
            }

            public bool IsBranchNameNull() {
                return this.IsNull(this.tableBranch.BranchNameColumn);
            }

            public void SetBranchNameNull() {
                this[this.tableBranch.BranchNameColumn] = global::System.Convert.DBNull;
            }

            public bool IsBranchAddressNull() {
                return this.IsNull(this.tableBranch.BranchAddressColumn);
            }

            public void SetBranchAddressNull() {
                this[this.tableBranch.BranchAddressColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class BranchRowChangeEvent : global::System.EventArgs {

            private BranchRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public BranchRowChangeEvent(BranchRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public BranchRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PostalContactDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnPostalContact_Id;

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnEntityID;

            private global::System.Data.DataColumn columnDateModified;

            private global::System.Data.DataColumn columnTown;

            private global::System.Data.DataColumn columnCounty;

            private global::System.Data.DataColumn columnPostCode;

            private global::System.Data.DataColumn columnCountry;

            public event PostalContactRowChangeEventHandler PostalContactRowChanged;

            public event PostalContactRowChangeEventHandler PostalContactRowChanging;

            public event PostalContactRowChangeEventHandler PostalContactRowDeleted;

            public event PostalContactRowChangeEventHandler PostalContactRowDeleting;

            internal PostalContactDataTable() : 
                    base("PostalContact") {
                this.InitClass();
            }

            internal PostalContactDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn PostalContact_IdColumn {
                get {
                    return this.columnPostalContact_Id;
                }
            }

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

            internal global::System.Data.DataColumn TownColumn {
                get {
                    return this.columnTown;
                }
            }

            internal global::System.Data.DataColumn CountyColumn {
                get {
                    return this.columnCounty;
                }
            }

            internal global::System.Data.DataColumn PostCodeColumn {
                get {
                    return this.columnPostCode;
                }
            }

            internal global::System.Data.DataColumn CountryColumn {
                get {
                    return this.columnCountry;
                }
            }

            public PostalContactRow this[int index] {
                get {
                    return ((PostalContactRow)(this.Rows[index]));
                }
            }

            public void AddPostalContactRow(PostalContactRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                PostalContactDataTable cln = ((PostalContactDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new PostalContactDataTable();
            }

            internal void InitVars() {
                this.columnPostalContact_Id = base.Columns["PostalContact_Id"];
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnEntityID = base.Columns["EntityID"];
                this.columnDateModified = base.Columns["DateModified"];
                this.columnTown = base.Columns["Town"];
                this.columnCounty = base.Columns["County"];
                this.columnPostCode = base.Columns["PostCode"];
                this.columnCountry = base.Columns["Country"];
            }

            private void InitClass() {
                this.columnPostalContact_Id = new global::System.Data.DataColumn("PostalContact_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnPostalContact_Id);
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnEntityID = new global::System.Data.DataColumn("EntityID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnEntityID);
                this.columnDateModified = new global::System.Data.DataColumn("DateModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDateModified);
                this.columnTown = new global::System.Data.DataColumn("Town", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTown);
                this.columnCounty = new global::System.Data.DataColumn("County", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCounty);
                this.columnPostCode = new global::System.Data.DataColumn("PostCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPostCode);
                this.columnCountry = new global::System.Data.DataColumn("Country", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountry);
                this.columnPostalContact_Id.AutoIncrement = true;
                this.columnPostalContact_Id.AllowDBNull = false;
                this.columnPostalContact_Id.Unique = true;
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            public PostalContactRow NewPostalContactRow() {
                return ((PostalContactRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PostalContactRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PostalContactRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PostalContactRowChanged != null)) {
                    this.PostalContactRowChanged(this, new PostalContactRowChangeEvent(((PostalContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PostalContactRowChanging != null)) {
                    this.PostalContactRowChanging(this, new PostalContactRowChangeEvent(((PostalContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PostalContactRowDeleted != null)) {
                    this.PostalContactRowDeleted(this, new PostalContactRowChangeEvent(((PostalContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PostalContactRowDeleting != null)) {
                    this.PostalContactRowDeleting(this, new PostalContactRowChangeEvent(((PostalContactRow)(e.Row)), e.Action));
                }
            }

            public void RemovePostalContactRow(PostalContactRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PostalContactRow : global::System.Data.DataRow {

            private PostalContactDataTable tablePostalContact;

            internal PostalContactRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePostalContact = ((PostalContactDataTable)(this.Table));
            }

            public int PostalContact_Id {
                get {
                    try {
                        return ((int)(this[this.tablePostalContact.PostalContact_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePostalContact.PostalContact_IdColumn] = value;
                }
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tablePostalContact.DataSetIDColumn]));
                }
                set {
                    this[this.tablePostalContact.DataSetIDColumn] = value;
                }
            }

            public string EntityID {
                get {
                    try {
                        return ((string)(this[this.tablePostalContact.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePostalContact.EntityIDColumn] = value;
                }
            }

            public System.DateTime DateModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tablePostalContact.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePostalContact.DateModifiedColumn] = value;
                }
            }

            public string Town {
                get {
                    try {
                        return ((string)(this[this.tablePostalContact.TownColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePostalContact.TownColumn] = value;
                }
            }

            public string County {
                get {
                    try {
                        return ((string)(this[this.tablePostalContact.CountyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePostalContact.CountyColumn] = value;
                }
            }

            public string PostCode {
                get {
                    try {
                        return ((string)(this[this.tablePostalContact.PostCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePostalContact.PostCodeColumn] = value;
                }
            }

            public string Country {
                get {
                    try {
                        return ((string)(this[this.tablePostalContact.CountryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePostalContact.CountryColumn] = value;
                }
            }

            public bool IsEntityIDNull() {
                return this.IsNull(this.tablePostalContact.EntityIDColumn);
            }

            public void SetEntityIDNull() {
                this[this.tablePostalContact.EntityIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateModifiedNull() {
                return this.IsNull(this.tablePostalContact.DateModifiedColumn);
            }

            public void SetDateModifiedNull() {
                this[this.tablePostalContact.DateModifiedColumn] = global::System.Convert.DBNull;
            }

            public bool IsTownNull() {
                return this.IsNull(this.tablePostalContact.TownColumn);
            }

            public void SetTownNull() {
                this[this.tablePostalContact.TownColumn] = global::System.Convert.DBNull;
            }

            public bool IsCountyNull() {
                return this.IsNull(this.tablePostalContact.CountyColumn);
            }

            public void SetCountyNull() {
                this[this.tablePostalContact.CountyColumn] = global::System.Convert.DBNull;
            }

            public bool IsPostCodeNull() {
                return this.IsNull(this.tablePostalContact.PostCodeColumn);
            }

            public void SetPostCodeNull() {
                this[this.tablePostalContact.PostCodeColumn] = global::System.Convert.DBNull;
            }

            public bool IsCountryNull() {
                return this.IsNull(this.tablePostalContact.CountryColumn);
            }

            public void SetCountryNull() {
                this[this.tablePostalContact.CountryColumn] = global::System.Convert.DBNull;
            }

            public AddressLineRow[] GetAddressLineRows() {
                return ((AddressLineRow[])(base.GetChildRows(this.Table.ChildRelations["PostalContact_AddressLine"])));
            }

            public BranchRow[] GetBranchRows() {
                return ((BranchRow[])(base.GetChildRows(this.Table.ChildRelations["BranchAddress_Branch"])));
            }

            public PersonContactRow[] GetPersonContactRows() {
                return ((PersonContactRow[])(base.GetChildRows(this.Table.ChildRelations["PostalContact_PersonContact"])));
            }

            public ActivityContactRow[] GetActivityContactRows() {
                return ((ActivityContactRow[])(base.GetChildRows(this.Table.ChildRelations["PostalContact_ActivityContact"])));
            }

            public CompanyRow[] GetCompanyRows() {
                return ((CompanyRow[])(base.GetChildRows(this.Table.ChildRelations["PostalContact_Company"])));
            }

            public FinancialInstitutionRow[] GetFinancialInstitutionRows() {
                return ((FinancialInstitutionRow[])(base.GetChildRows(this.Table.ChildRelations["PostalContact_FinancialInstitutions"])));
            }

            public TradeRow[] GetTradeRows() {
                return ((TradeRow[])(base.GetChildRows(this.Table.ChildRelations["PostalContact_Trade"])));
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class PostalContactRowChangeEvent : global::System.EventArgs {

            private PostalContactRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public PostalContactRowChangeEvent(PostalContactRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public PostalContactRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class AddressLineDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnAddressLine_Column;

            private global::System.Data.DataColumn columnPostalContact_Id;

            public event AddressLineRowChangeEventHandler AddressLineRowChanged;

            public event AddressLineRowChangeEventHandler AddressLineRowChanging;

            public event AddressLineRowChangeEventHandler AddressLineRowDeleted;

            public event AddressLineRowChangeEventHandler AddressLineRowDeleting;

            internal AddressLineDataTable() : 
                    base("AddressLine") {
                this.InitClass();
            }

            internal AddressLineDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn AddressLine_ColumnColumn {
                get {
                    return this.columnAddressLine_Column;
                }
            }

            internal global::System.Data.DataColumn PostalContact_IdColumn {
                get {
                    return this.columnPostalContact_Id;
                }
            }

            public AddressLineRow this[int index] {
                get {
                    return ((AddressLineRow)(this.Rows[index]));
                }
            }

            public void AddAddressLineRow(AddressLineRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                AddressLineDataTable cln = ((AddressLineDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new AddressLineDataTable();
            }

            internal void InitVars() {
                this.columnAddressLine_Column = base.Columns["AddressLine_Column"];
                this.columnPostalContact_Id = base.Columns["PostalContact_Id"];
            }

            private void InitClass() {
                this.columnAddressLine_Column = new global::System.Data.DataColumn("AddressLine_Column", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddressLine_Column);
                this.columnPostalContact_Id = new global::System.Data.DataColumn("PostalContact_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnPostalContact_Id);
            }

            public AddressLineRow NewAddressLineRow() {
                return ((AddressLineRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AddressLineRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(AddressLineRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AddressLineRowChanged != null)) {
                    this.AddressLineRowChanged(this, new AddressLineRowChangeEvent(((AddressLineRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AddressLineRowChanging != null)) {
                    this.AddressLineRowChanging(this, new AddressLineRowChangeEvent(((AddressLineRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AddressLineRowDeleted != null)) {
                    this.AddressLineRowDeleted(this, new AddressLineRowChangeEvent(((AddressLineRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AddressLineRowDeleting != null)) {
                    this.AddressLineRowDeleting(this, new AddressLineRowChangeEvent(((AddressLineRow)(e.Row)), e.Action));
                }
            }

            public void RemoveAddressLineRow(AddressLineRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class AddressLineRow : global::System.Data.DataRow {

            private AddressLineDataTable tableAddressLine;

            internal AddressLineRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAddressLine = ((AddressLineDataTable)(this.Table));
            }

            public string AddressLine_Column {
                get {
                    try {
                        return ((string)(this[this.tableAddressLine.AddressLine_ColumnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAddressLine.AddressLine_ColumnColumn] = value;
                }
            }

            public int PostalContact_Id {
                get {
                    try {
                        return ((int)(this[this.tableAddressLine.PostalContact_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAddressLine.PostalContact_IdColumn] = value;
                }
            }

            public PostalContactRow PostalContactRow {
                get {
                    return ((PostalContactRow)(this.GetParentRow(this.Table.ParentRelations["PostalContact_AddressLine"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["PostalContact_AddressLine"]);
                }
            }

            public bool IsAddressLine_ColumnNull() {
                return this.IsNull(this.tableAddressLine.AddressLine_ColumnColumn);
            }

            public void SetAddressLine_ColumnNull() {
                this[this.tableAddressLine.AddressLine_ColumnColumn] = global::System.Convert.DBNull;
            }

            public bool IsPostalContact_IdNull() {
                return this.IsNull(this.tableAddressLine.PostalContact_IdColumn);
            }

            public void SetPostalContact_IdNull() {
                this[this.tableAddressLine.PostalContact_IdColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class AddressLineRowChangeEvent : global::System.EventArgs {

            private AddressLineRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public AddressLineRowChangeEvent(AddressLineRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public AddressLineRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class EmailContactDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnEntityID;

            private global::System.Data.DataColumn columnDateModified;

            private global::System.Data.DataColumn columnAddress;

            public event EmailContactRowChangeEventHandler EmailContactRowChanged;

            public event EmailContactRowChangeEventHandler EmailContactRowChanging;

            public event EmailContactRowChangeEventHandler EmailContactRowDeleted;

            public event EmailContactRowChangeEventHandler EmailContactRowDeleting;

            internal EmailContactDataTable() : 
                    base("EmailContact") {
                this.InitClass();
            }

            internal EmailContactDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn AddressColumn {
                get {
                    return this.columnAddress;
                }
            }

            public EmailContactRow this[int index] {
                get {
                    return ((EmailContactRow)(this.Rows[index]));
                }
            }

            public void AddEmailContactRow(EmailContactRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                EmailContactDataTable cln = ((EmailContactDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new EmailContactDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnEntityID = base.Columns["EntityID"];
                this.columnDateModified = base.Columns["DateModified"];
                this.columnAddress = base.Columns["Address"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnEntityID = new global::System.Data.DataColumn("EntityID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnEntityID);
                this.columnDateModified = new global::System.Data.DataColumn("DateModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDateModified);
                this.columnAddress = new global::System.Data.DataColumn("Address", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddress);
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            public EmailContactRow NewEmailContactRow() {
                return ((EmailContactRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EmailContactRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(EmailContactRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.EmailContactRowChanged != null)) {
                    this.EmailContactRowChanged(this, new EmailContactRowChangeEvent(((EmailContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.EmailContactRowChanging != null)) {
                    this.EmailContactRowChanging(this, new EmailContactRowChangeEvent(((EmailContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.EmailContactRowDeleted != null)) {
                    this.EmailContactRowDeleted(this, new EmailContactRowChangeEvent(((EmailContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.EmailContactRowDeleting != null)) {
                    this.EmailContactRowDeleting(this, new EmailContactRowChangeEvent(((EmailContactRow)(e.Row)), e.Action));
                }
            }

            public void RemoveEmailContactRow(EmailContactRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class EmailContactRow : global::System.Data.DataRow {

            private EmailContactDataTable tableEmailContact;

            internal EmailContactRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableEmailContact = ((EmailContactDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableEmailContact.DataSetIDColumn]));
                }
                set {
                    this[this.tableEmailContact.DataSetIDColumn] = value;
                }
            }

            public string EntityID {
                get {
                    try {
                        return ((string)(this[this.tableEmailContact.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEmailContact.EntityIDColumn] = value;
                }
            }

            public System.DateTime DateModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableEmailContact.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEmailContact.DateModifiedColumn] = value;
                }
            }

            public string Address {
                get {
                    try {
                        return ((string)(this[this.tableEmailContact.AddressColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEmailContact.AddressColumn] = value;
                }
            }

            public bool IsEntityIDNull() {
                return this.IsNull(this.tableEmailContact.EntityIDColumn);
            }

            public void SetEntityIDNull() {
                this[this.tableEmailContact.EntityIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateModifiedNull() {
                return this.IsNull(this.tableEmailContact.DateModifiedColumn);
            }

            public void SetDateModifiedNull() {
                this[this.tableEmailContact.DateModifiedColumn] = global::System.Convert.DBNull;
            }

            public bool IsAddressNull() {
                return this.IsNull(this.tableEmailContact.AddressColumn);
            }

            public void SetAddressNull() {
                this[this.tableEmailContact.AddressColumn] = global::System.Convert.DBNull;
            }

            public PersonContactRow[] GetPersonContactRows() {
                return ((PersonContactRow[])(base.GetChildRows(this.Table.ChildRelations["EmailContact_PersonContact"])));
            }

            public ActivityContactRow[] GetActivityContactRows() {
                return ((ActivityContactRow[])(base.GetChildRows(this.Table.ChildRelations["EmailContact_ActivityContact"])));
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class EmailContactRowChangeEvent : global::System.EventArgs {

            private EmailContactRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public EmailContactRowChangeEvent(EmailContactRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public EmailContactRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class URIContactDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnEntityID;

            private global::System.Data.DataColumn columnDateModified;

            private global::System.Data.DataColumn columnAddress;

            public event URIContactRowChangeEventHandler URIContactRowChanged;

            public event URIContactRowChangeEventHandler URIContactRowChanging;

            public event URIContactRowChangeEventHandler URIContactRowDeleted;

            public event URIContactRowChangeEventHandler URIContactRowDeleting;

            internal URIContactDataTable() : 
                    base("URIContact") {
                this.InitClass();
            }

            internal URIContactDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn AddressColumn {
                get {
                    return this.columnAddress;
                }
            }

            public URIContactRow this[int index] {
                get {
                    return ((URIContactRow)(this.Rows[index]));
                }
            }

            public void AddURIContactRow(URIContactRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                URIContactDataTable cln = ((URIContactDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new URIContactDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnEntityID = base.Columns["EntityID"];
                this.columnDateModified = base.Columns["DateModified"];
                this.columnAddress = base.Columns["Address"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnEntityID = new global::System.Data.DataColumn("EntityID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnEntityID);
                this.columnDateModified = new global::System.Data.DataColumn("DateModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDateModified);
                this.columnAddress = new global::System.Data.DataColumn("Address", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddress);
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            public URIContactRow NewURIContactRow() {
                return ((URIContactRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new URIContactRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(URIContactRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.URIContactRowChanged != null)) {
                    this.URIContactRowChanged(this, new URIContactRowChangeEvent(((URIContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.URIContactRowChanging != null)) {
                    this.URIContactRowChanging(this, new URIContactRowChangeEvent(((URIContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.URIContactRowDeleted != null)) {
                    this.URIContactRowDeleted(this, new URIContactRowChangeEvent(((URIContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.URIContactRowDeleting != null)) {
                    this.URIContactRowDeleting(this, new URIContactRowChangeEvent(((URIContactRow)(e.Row)), e.Action));
                }
            }

            public void RemoveURIContactRow(URIContactRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class URIContactRow : global::System.Data.DataRow {

            private URIContactDataTable tableURIContact;

            internal URIContactRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableURIContact = ((URIContactDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableURIContact.DataSetIDColumn]));
                }
                set {
                    this[this.tableURIContact.DataSetIDColumn] = value;
                }
            }

            public string EntityID {
                get {
                    try {
                        return ((string)(this[this.tableURIContact.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableURIContact.EntityIDColumn] = value;
                }
            }

            public System.DateTime DateModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableURIContact.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableURIContact.DateModifiedColumn] = value;
                }
            }

            public string Address {
                get {
                    try {
                        return ((string)(this[this.tableURIContact.AddressColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableURIContact.AddressColumn] = value;
                }
            }

            public bool IsEntityIDNull() {
                return this.IsNull(this.tableURIContact.EntityIDColumn);
            }

            public void SetEntityIDNull() {
                this[this.tableURIContact.EntityIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateModifiedNull() {
                return this.IsNull(this.tableURIContact.DateModifiedColumn);
            }

            public void SetDateModifiedNull() {
                this[this.tableURIContact.DateModifiedColumn] = global::System.Convert.DBNull;
            }

            public bool IsAddressNull() {
                return this.IsNull(this.tableURIContact.AddressColumn);
            }

            public void SetAddressNull() {
                this[this.tableURIContact.AddressColumn] = global::System.Convert.DBNull;
            }

            public PersonContactRow[] GetPersonContactRows() {
                return ((PersonContactRow[])(base.GetChildRows(this.Table.ChildRelations["URIContact_PersonContact"])));
            }

            public ActivityContactRow[] GetActivityContactRows() {
                return ((ActivityContactRow[])(base.GetChildRows(this.Table.ChildRelations["URIContact_ActivityContact"])));
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class URIContactRowChangeEvent : global::System.EventArgs {

            private URIContactRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public URIContactRowChangeEvent(URIContactRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public URIContactRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class TelephoneContactDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnEntityID;

            private global::System.Data.DataColumn columnDateModified;

            private global::System.Data.DataColumn columnCountryCode;

            private global::System.Data.DataColumn columnNationalNumber;

            private global::System.Data.DataColumn columnExtensionNumber;

            private global::System.Data.DataColumn columnIsFax;

            private global::System.Data.DataColumn columnIsMobile;

            public event TelephoneContactRowChangeEventHandler TelephoneContactRowChanged;

            public event TelephoneContactRowChangeEventHandler TelephoneContactRowChanging;

            public event TelephoneContactRowChangeEventHandler TelephoneContactRowDeleted;

            public event TelephoneContactRowChangeEventHandler TelephoneContactRowDeleting;

            internal TelephoneContactDataTable() : 
                    base("TelephoneContact") {
                this.InitClass();
            }

            internal TelephoneContactDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn CountryCodeColumn {
                get {
                    return this.columnCountryCode;
                }
            }

            internal global::System.Data.DataColumn NationalNumberColumn {
                get {
                    return this.columnNationalNumber;
                }
            }

            internal global::System.Data.DataColumn ExtensionNumberColumn {
                get {
                    return this.columnExtensionNumber;
                }
            }

            internal global::System.Data.DataColumn IsFaxColumn {
                get {
                    return this.columnIsFax;
                }
            }

            internal global::System.Data.DataColumn IsMobileColumn {
                get {
                    return this.columnIsMobile;
                }
            }

            public TelephoneContactRow this[int index] {
                get {
                    return ((TelephoneContactRow)(this.Rows[index]));
                }
            }

            public void AddTelephoneContactRow(TelephoneContactRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                TelephoneContactDataTable cln = ((TelephoneContactDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new TelephoneContactDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnEntityID = base.Columns["EntityID"];
                this.columnDateModified = base.Columns["DateModified"];
                this.columnCountryCode = base.Columns["CountryCode"];
                this.columnNationalNumber = base.Columns["NationalNumber"];
                this.columnExtensionNumber = base.Columns["ExtensionNumber"];
                this.columnIsFax = base.Columns["IsFax"];
                this.columnIsMobile = base.Columns["IsMobile"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnEntityID = new global::System.Data.DataColumn("EntityID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnEntityID);
                this.columnDateModified = new global::System.Data.DataColumn("DateModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDateModified);
                this.columnCountryCode = new global::System.Data.DataColumn("CountryCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountryCode);
                this.columnNationalNumber = new global::System.Data.DataColumn("NationalNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNationalNumber);
                this.columnExtensionNumber = new global::System.Data.DataColumn("ExtensionNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExtensionNumber);
                this.columnIsFax = new global::System.Data.DataColumn("IsFax", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsFax);
                this.columnIsMobile = new global::System.Data.DataColumn("IsMobile", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsMobile);
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            public TelephoneContactRow NewTelephoneContactRow() {
                return ((TelephoneContactRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TelephoneContactRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(TelephoneContactRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TelephoneContactRowChanged != null)) {
                    this.TelephoneContactRowChanged(this, new TelephoneContactRowChangeEvent(((TelephoneContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TelephoneContactRowChanging != null)) {
                    this.TelephoneContactRowChanging(this, new TelephoneContactRowChangeEvent(((TelephoneContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TelephoneContactRowDeleted != null)) {
                    this.TelephoneContactRowDeleted(this, new TelephoneContactRowChangeEvent(((TelephoneContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TelephoneContactRowDeleting != null)) {
                    this.TelephoneContactRowDeleting(this, new TelephoneContactRowChangeEvent(((TelephoneContactRow)(e.Row)), e.Action));
                }
            }

            public void RemoveTelephoneContactRow(TelephoneContactRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TelephoneContactRow : global::System.Data.DataRow {

            private TelephoneContactDataTable tableTelephoneContact;

            internal TelephoneContactRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTelephoneContact = ((TelephoneContactDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableTelephoneContact.DataSetIDColumn]));
                }
                set {
                    this[this.tableTelephoneContact.DataSetIDColumn] = value;
                }
            }

            public string EntityID {
                get {
                    try {
                        return ((string)(this[this.tableTelephoneContact.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTelephoneContact.EntityIDColumn] = value;
                }
            }

            public System.DateTime DateModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableTelephoneContact.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTelephoneContact.DateModifiedColumn] = value;
                }
            }

            public string CountryCode {
                get {
                    try {
                        return ((string)(this[this.tableTelephoneContact.CountryCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTelephoneContact.CountryCodeColumn] = value;
                }
            }

            public string NationalNumber {
                get {
                    try {
                        return ((string)(this[this.tableTelephoneContact.NationalNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTelephoneContact.NationalNumberColumn] = value;
                }
            }

            public string ExtensionNumber {
                get {
                    try {
                        return ((string)(this[this.tableTelephoneContact.ExtensionNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTelephoneContact.ExtensionNumberColumn] = value;
                }
            }

            public bool IsFax {
                get {
                    try {
                        return ((bool)(this[this.tableTelephoneContact.IsFaxColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTelephoneContact.IsFaxColumn] = value;
                }
            }

            public bool IsMobile {
                get {
                    try {
                        return ((bool)(this[this.tableTelephoneContact.IsMobileColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTelephoneContact.IsMobileColumn] = value;
                }
            }

            public bool IsEntityIDNull() {
                return this.IsNull(this.tableTelephoneContact.EntityIDColumn);
            }

            public void SetEntityIDNull() {
                this[this.tableTelephoneContact.EntityIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateModifiedNull() {
                return this.IsNull(this.tableTelephoneContact.DateModifiedColumn);
            }

            public void SetDateModifiedNull() {
                this[this.tableTelephoneContact.DateModifiedColumn] = global::System.Convert.DBNull;
            }

            public bool IsCountryCodeNull() {
                return this.IsNull(this.tableTelephoneContact.CountryCodeColumn);
            }

            public void SetCountryCodeNull() {
                this[this.tableTelephoneContact.CountryCodeColumn] = global::System.Convert.DBNull;
            }

            public bool IsNationalNumberNull() {
                return this.IsNull(this.tableTelephoneContact.NationalNumberColumn);
            }

            public void SetNationalNumberNull() {
                this[this.tableTelephoneContact.NationalNumberColumn] = global::System.Convert.DBNull;
            }

            public bool IsExtensionNumberNull() {
                return this.IsNull(this.tableTelephoneContact.ExtensionNumberColumn);
            }

            public void SetExtensionNumberNull() {
                this[this.tableTelephoneContact.ExtensionNumberColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsFaxNull() {
                return this.IsNull(this.tableTelephoneContact.IsFaxColumn);
            }

            public void SetIsFaxNull() {
                this[this.tableTelephoneContact.IsFaxColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsMobileNull() {
                return this.IsNull(this.tableTelephoneContact.IsMobileColumn);
            }

            public void SetIsMobileNull() {
                this[this.tableTelephoneContact.IsMobileColumn] = global::System.Convert.DBNull;
            }

            public PersonContactRow[] GetPersonContactRows() {
                return ((PersonContactRow[])(base.GetChildRows(this.Table.ChildRelations["TelephoneContact_PersonContact"])));
            }

            public ActivityContactRow[] GetActivityContactRows() {
                return ((ActivityContactRow[])(base.GetChildRows(this.Table.ChildRelations["TelephoneContact_ActivityContact"])));
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class TelephoneContactRowChangeEvent : global::System.EventArgs {

            private TelephoneContactRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public TelephoneContactRowChangeEvent(TelephoneContactRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public TelephoneContactRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CompanyDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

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

            private global::System.Data.DataColumn columnRegisteredNumber;

            private global::System.Data.DataColumn columnRegistrationDate;

            private global::System.Data.DataColumn columnCountryOfRegistration;

            private global::System.Data.DataColumn columnCompaniesHouseReference;

            private global::System.Data.DataColumn columnRegisteredAddress;

            private global::System.Data.DataColumn columnBusinessSize;

            private global::System.Data.DataColumn columnBusinessStatus;

            private global::System.Data.DataColumn columnLegalName;

            private global::System.Data.DataColumn columnIsPublic;

            private global::System.Data.DataColumn columnHasLimitedLiability;

            private global::System.Data.DataColumn columnIsGuaranteed;

            private global::System.Data.DataColumn columnIsSection30Exempt;

            private global::System.Data.DataColumn columnHasShares;

            private global::System.Data.DataColumn columnIsHoldingCompany;

            private global::System.Data.DataColumn columnUniqueTaxReference;

            private global::System.Data.DataColumn columnClientCode;

            private global::System.Data.DataColumn columnIsClient;

            public event CompanyRowChangeEventHandler CompanyRowChanged;

            public event CompanyRowChangeEventHandler CompanyRowChanging;

            public event CompanyRowChangeEventHandler CompanyRowDeleted;

            public event CompanyRowChangeEventHandler CompanyRowDeleting;

            internal CompanyDataTable() : 
                    base("Company") {
                this.InitClass();
            }

            internal CompanyDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn RegisteredNumberColumn {
                get {
                    return this.columnRegisteredNumber;
                }
            }

            internal global::System.Data.DataColumn RegistrationDateColumn {
                get {
                    return this.columnRegistrationDate;
                }
            }

            internal global::System.Data.DataColumn CountryOfRegistrationColumn {
                get {
                    return this.columnCountryOfRegistration;
                }
            }

            internal global::System.Data.DataColumn CompaniesHouseReferenceColumn {
                get {
                    return this.columnCompaniesHouseReference;
                }
            }

            internal global::System.Data.DataColumn RegisteredAddressColumn {
                get {
                    return this.columnRegisteredAddress;
                }
            }

            internal global::System.Data.DataColumn BusinessSizeColumn {
                get {
                    return this.columnBusinessSize;
                }
            }

            internal global::System.Data.DataColumn BusinessStatusColumn {
                get {
                    return this.columnBusinessStatus;
                }
            }

            internal global::System.Data.DataColumn LegalNameColumn {
                get {
                    return this.columnLegalName;
                }
            }

            internal global::System.Data.DataColumn IsPublicColumn {
                get {
                    return this.columnIsPublic;
                }
            }

            internal global::System.Data.DataColumn HasLimitedLiabilityColumn {
                get {
                    return this.columnHasLimitedLiability;
                }
            }

            internal global::System.Data.DataColumn IsGuaranteedColumn {
                get {
                    return this.columnIsGuaranteed;
                }
            }

            internal global::System.Data.DataColumn IsSection30ExemptColumn {
                get {
                    return this.columnIsSection30Exempt;
                }
            }

            internal global::System.Data.DataColumn HasSharesColumn {
                get {
                    return this.columnHasShares;
                }
            }

            internal global::System.Data.DataColumn IsHoldingCompanyColumn {
                get {
                    return this.columnIsHoldingCompany;
                }
            }

            internal global::System.Data.DataColumn UniqueTaxReferenceColumn {
                get {
                    return this.columnUniqueTaxReference;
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

            public CompanyRow this[int index] {
                get {
                    return ((CompanyRow)(this.Rows[index]));
                }
            }

            public void AddCompanyRow(CompanyRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                CompanyDataTable cln = ((CompanyDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new CompanyDataTable();
            }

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
                this.columnRegisteredNumber = base.Columns["RegisteredNumber"];
                this.columnRegistrationDate = base.Columns["RegistrationDate"];
                this.columnCountryOfRegistration = base.Columns["CountryOfRegistration"];
                this.columnCompaniesHouseReference = base.Columns["CompaniesHouseReference"];
                this.columnRegisteredAddress = base.Columns["RegisteredAddress"];
                this.columnBusinessSize = base.Columns["BusinessSize"];
                this.columnBusinessStatus = base.Columns["BusinessStatus"];
                this.columnLegalName = base.Columns["LegalName"];
                this.columnIsPublic = base.Columns["IsPublic"];
                this.columnHasLimitedLiability = base.Columns["HasLimitedLiability"];
                this.columnIsGuaranteed = base.Columns["IsGuaranteed"];
                this.columnIsSection30Exempt = base.Columns["IsSection30Exempt"];
                this.columnHasShares = base.Columns["HasShares"];
                this.columnIsHoldingCompany = base.Columns["IsHoldingCompany"];
                this.columnUniqueTaxReference = base.Columns["UniqueTaxReference"];
                this.columnClientCode = base.Columns["ClientCode"];
                this.columnIsClient = base.Columns["IsClient"];
            }

            private void InitClass() {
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
                this.columnRegisteredNumber = new global::System.Data.DataColumn("RegisteredNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRegisteredNumber);
                this.columnRegistrationDate = new global::System.Data.DataColumn("RegistrationDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRegistrationDate);
                this.columnCountryOfRegistration = new global::System.Data.DataColumn("CountryOfRegistration", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountryOfRegistration);
                this.columnCompaniesHouseReference = new global::System.Data.DataColumn("CompaniesHouseReference", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompaniesHouseReference);
                this.columnRegisteredAddress = new global::System.Data.DataColumn("RegisteredAddress", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRegisteredAddress);
                this.columnBusinessSize = new global::System.Data.DataColumn("BusinessSize", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBusinessSize);
                this.columnBusinessStatus = new global::System.Data.DataColumn("BusinessStatus", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBusinessStatus);
                this.columnLegalName = new global::System.Data.DataColumn("LegalName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLegalName);
                this.columnIsPublic = new global::System.Data.DataColumn("IsPublic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsPublic);
                this.columnHasLimitedLiability = new global::System.Data.DataColumn("HasLimitedLiability", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasLimitedLiability);
                this.columnIsGuaranteed = new global::System.Data.DataColumn("IsGuaranteed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsGuaranteed);
                this.columnIsSection30Exempt = new global::System.Data.DataColumn("IsSection30Exempt", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSection30Exempt);
                this.columnHasShares = new global::System.Data.DataColumn("HasShares", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasShares);
                this.columnIsHoldingCompany = new global::System.Data.DataColumn("IsHoldingCompany", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsHoldingCompany);
                this.columnUniqueTaxReference = new global::System.Data.DataColumn("UniqueTaxReference", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUniqueTaxReference);
                this.columnClientCode = new global::System.Data.DataColumn("ClientCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClientCode);
                this.columnIsClient = new global::System.Data.DataColumn("IsClient", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsClient);
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            public CompanyRow NewCompanyRow() {
                return ((CompanyRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CompanyRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CompanyRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CompanyRowChanged != null)) {
                    this.CompanyRowChanged(this, new CompanyRowChangeEvent(((CompanyRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CompanyRowChanging != null)) {
                    this.CompanyRowChanging(this, new CompanyRowChangeEvent(((CompanyRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CompanyRowDeleted != null)) {
                    this.CompanyRowDeleted(this, new CompanyRowChangeEvent(((CompanyRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CompanyRowDeleting != null)) {
                    this.CompanyRowDeleting(this, new CompanyRowChangeEvent(((CompanyRow)(e.Row)), e.Action));
                }
            }

            public void RemoveCompanyRow(CompanyRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CompanyRow : global::System.Data.DataRow {

            private CompanyDataTable tableCompany;

            internal CompanyRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCompany = ((CompanyDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableCompany.DataSetIDColumn]));
                }
                set {
                    this[this.tableCompany.DataSetIDColumn] = value;
                }
            }

            public string EntityID {
                get {
                    try {
                        return ((string)(this[this.tableCompany.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.EntityIDColumn] = value;
                }
            }

            public System.DateTime DateModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompany.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.DateModifiedColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompany.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompany.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.EndDateColumn] = value;
                }
            }

            public string ActivityName {
                get {
                    try {
                        return ((string)(this[this.tableCompany.ActivityNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.ActivityNameColumn] = value;
                }
            }

            public string PrincipalActivity {
                get {
                    try {
                        return ((string)(this[this.tableCompany.PrincipalActivityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.PrincipalActivityColumn] = value;
                }
            }

            public int VATNumber {
                get {
                    try {
                        return ((int)(this[this.tableCompany.VATNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.VATNumberColumn] = value;
                }
            }

            public int DUNSNumber {
                get {
                    try {
                        return ((int)(this[this.tableCompany.DUNSNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.DUNSNumberColumn] = value;
                }
            }

            public bool IsCharity {
                get {
                    try {
                        return ((bool)(this[this.tableCompany.IsCharityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.IsCharityColumn] = value;
                }
            }

            public int CharityNumber {
                get {
                    try {
                        return ((int)(this[this.tableCompany.CharityNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.CharityNumberColumn] = value;
                }
            }

            public int NumberOfEmployees {
                get {
                    try {
                        return ((int)(this[this.tableCompany.NumberOfEmployeesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.NumberOfEmployeesColumn] = value;
                }
            }

            public int RegisteredNumber {
                get {
                    try {
                        return ((int)(this[this.tableCompany.RegisteredNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.RegisteredNumberColumn] = value;
                }
            }

            public System.DateTime RegistrationDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompany.RegistrationDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.RegistrationDateColumn] = value;
                }
            }

            public string CountryOfRegistration {
                get {
                    try {
                        return ((string)(this[this.tableCompany.CountryOfRegistrationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.CountryOfRegistrationColumn] = value;
                }
            }

            public string CompaniesHouseReference {
                get {
                    try {
                        return ((string)(this[this.tableCompany.CompaniesHouseReferenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.CompaniesHouseReferenceColumn] = value;
                }
            }

            public string RegisteredAddress {
                get {
                    try {
                        return ((string)(this[this.tableCompany.RegisteredAddressColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.RegisteredAddressColumn] = value;
                }
            }

            public string BusinessSize {
                get {
                    try {
                        return ((string)(this[this.tableCompany.BusinessSizeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.BusinessSizeColumn] = value;
                }
            }

            public string BusinessStatus {
                get {
                    try {
                        return ((string)(this[this.tableCompany.BusinessStatusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.BusinessStatusColumn] = value;
                }
            }

            public string LegalName {
                get {
                    try {
                        return ((string)(this[this.tableCompany.LegalNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.LegalNameColumn] = value;
                }
            }

            public bool IsPublic {
                get {
                    try {
                        return ((bool)(this[this.tableCompany.IsPublicColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.IsPublicColumn] = value;
                }
            }

            public bool HasLimitedLiability {
                get {
                    try {
                        return ((bool)(this[this.tableCompany.HasLimitedLiabilityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.HasLimitedLiabilityColumn] = value;
                }
            }

            public bool IsGuaranteed {
                get {
                    try {
                        return ((bool)(this[this.tableCompany.IsGuaranteedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.IsGuaranteedColumn] = value;
                }
            }

            public bool IsSection30Exempt {
                get {
                    try {
                        return ((bool)(this[this.tableCompany.IsSection30ExemptColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.IsSection30ExemptColumn] = value;
                }
            }

            public bool HasShares {
                get {
                    try {
                        return ((bool)(this[this.tableCompany.HasSharesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.HasSharesColumn] = value;
                }
            }

            public bool IsHoldingCompany {
                get {
                    try {
                        return ((bool)(this[this.tableCompany.IsHoldingCompanyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.IsHoldingCompanyColumn] = value;
                }
            }

            public string UniqueTaxReference {
                get {
                    try {
                        return ((string)(this[this.tableCompany.UniqueTaxReferenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.UniqueTaxReferenceColumn] = value;
                }
            }

            public string ClientCode {
                get {
                    try {
                        return ((string)(this[this.tableCompany.ClientCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.ClientCodeColumn] = value;
                }
            }

            public bool IsClient {
                get {
                    try {
                        return ((bool)(this[this.tableCompany.IsClientColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompany.IsClientColumn] = value;
                }
            }

            public PostalContactRow PostalContactRow {
                get {
                    return ((PostalContactRow)(this.GetParentRow(this.Table.ParentRelations["PostalContact_Company"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["PostalContact_Company"]);
                }
            }

            public bool IsEntityIDNull() {
                return this.IsNull(this.tableCompany.EntityIDColumn);
            }

            public void SetEntityIDNull() {
                this[this.tableCompany.EntityIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateModifiedNull() {
                return this.IsNull(this.tableCompany.DateModifiedColumn);
            }

            public void SetDateModifiedNull() {
                this[this.tableCompany.DateModifiedColumn] = global::System.Convert.DBNull;
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableCompany.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableCompany.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableCompany.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableCompany.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsActivityNameNull() {
                return this.IsNull(this.tableCompany.ActivityNameColumn);
            }

            public void SetActivityNameNull() {
                this[this.tableCompany.ActivityNameColumn] = global::System.Convert.DBNull;
            }

            public bool IsPrincipalActivityNull() {
                return this.IsNull(this.tableCompany.PrincipalActivityColumn);
            }

            public void SetPrincipalActivityNull() {
                this[this.tableCompany.PrincipalActivityColumn] = global::System.Convert.DBNull;
            }

            public bool IsVATNumberNull() {
                return this.IsNull(this.tableCompany.VATNumberColumn);
            }

            public void SetVATNumberNull() {
                this[this.tableCompany.VATNumberColumn] = global::System.Convert.DBNull;
            }

            public bool IsDUNSNumberNull() {
                return this.IsNull(this.tableCompany.DUNSNumberColumn);
            }

            public void SetDUNSNumberNull() {
                this[this.tableCompany.DUNSNumberColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsCharityNull() {
                return this.IsNull(this.tableCompany.IsCharityColumn);
            }

            public void SetIsCharityNull() {
                this[this.tableCompany.IsCharityColumn] = global::System.Convert.DBNull;
            }

            public bool IsCharityNumberNull() {
                return this.IsNull(this.tableCompany.CharityNumberColumn);
            }

            public void SetCharityNumberNull() {
                this[this.tableCompany.CharityNumberColumn] = global::System.Convert.DBNull;
            }

            public bool IsNumberOfEmployeesNull() {
                return this.IsNull(this.tableCompany.NumberOfEmployeesColumn);
            }

            public void SetNumberOfEmployeesNull() {
                this[this.tableCompany.NumberOfEmployeesColumn] = global::System.Convert.DBNull;
            }

            public bool IsRegisteredNumberNull() {
                return this.IsNull(this.tableCompany.RegisteredNumberColumn);
            }

            public void SetRegisteredNumberNull() {
                this[this.tableCompany.RegisteredNumberColumn] = global::System.Convert.DBNull;
            }

            public bool IsRegistrationDateNull() {
                return this.IsNull(this.tableCompany.RegistrationDateColumn);
            }

            public void SetRegistrationDateNull() {
                this[this.tableCompany.RegistrationDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsCountryOfRegistrationNull() {
                return this.IsNull(this.tableCompany.CountryOfRegistrationColumn);
            }

            public void SetCountryOfRegistrationNull() {
                this[this.tableCompany.CountryOfRegistrationColumn] = global::System.Convert.DBNull;
            }

            public bool IsCompaniesHouseReferenceNull() {
                return this.IsNull(this.tableCompany.CompaniesHouseReferenceColumn);
            }

            public void SetCompaniesHouseReferenceNull() {
                this[this.tableCompany.CompaniesHouseReferenceColumn] = global::System.Convert.DBNull;
            }

            public bool IsRegisteredAddressNull() {
                return this.IsNull(this.tableCompany.RegisteredAddressColumn);
            }

            public void SetRegisteredAddressNull() {
                this[this.tableCompany.RegisteredAddressColumn] = global::System.Convert.DBNull;
            }

            public bool IsBusinessSizeNull() {
                return this.IsNull(this.tableCompany.BusinessSizeColumn);
            }

            public void SetBusinessSizeNull() {
                this[this.tableCompany.BusinessSizeColumn] = global::System.Convert.DBNull;
            }

            public bool IsBusinessStatusNull() {
                return this.IsNull(this.tableCompany.BusinessStatusColumn);
            }

            public void SetBusinessStatusNull() {
                this[this.tableCompany.BusinessStatusColumn] = global::System.Convert.DBNull;
            }

            public bool IsLegalNameNull() {
                return this.IsNull(this.tableCompany.LegalNameColumn);
            }

            public void SetLegalNameNull() {
                this[this.tableCompany.LegalNameColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsPublicNull() {
                return this.IsNull(this.tableCompany.IsPublicColumn);
            }

            public void SetIsPublicNull() {
                this[this.tableCompany.IsPublicColumn] = global::System.Convert.DBNull;
            }

            public bool IsHasLimitedLiabilityNull() {
                return this.IsNull(this.tableCompany.HasLimitedLiabilityColumn);
            }

            public void SetHasLimitedLiabilityNull() {
                this[this.tableCompany.HasLimitedLiabilityColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsGuaranteedNull() {
                return this.IsNull(this.tableCompany.IsGuaranteedColumn);
            }

            public void SetIsGuaranteedNull() {
                this[this.tableCompany.IsGuaranteedColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsSection30ExemptNull() {
                return this.IsNull(this.tableCompany.IsSection30ExemptColumn);
            }

            public void SetIsSection30ExemptNull() {
                this[this.tableCompany.IsSection30ExemptColumn] = global::System.Convert.DBNull;
            }

            public bool IsHasSharesNull() {
                return this.IsNull(this.tableCompany.HasSharesColumn);
            }

            public void SetHasSharesNull() {
                this[this.tableCompany.HasSharesColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsHoldingCompanyNull() {
                return this.IsNull(this.tableCompany.IsHoldingCompanyColumn);
            }

            public void SetIsHoldingCompanyNull() {
                this[this.tableCompany.IsHoldingCompanyColumn] = global::System.Convert.DBNull;
            }

            public bool IsUniqueTaxReferenceNull() {
                return this.IsNull(this.tableCompany.UniqueTaxReferenceColumn);
            }

            public void SetUniqueTaxReferenceNull() {
                this[this.tableCompany.UniqueTaxReferenceColumn] = global::System.Convert.DBNull;
            }

            public bool IsClientCodeNull() {
                return this.IsNull(this.tableCompany.ClientCodeColumn);
            }

            public void SetClientCodeNull() {
                this[this.tableCompany.ClientCodeColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsClientNull() {
                return this.IsNull(this.tableCompany.IsClientColumn);
            }

            public void SetIsClientNull() {
                this[this.tableCompany.IsClientColumn] = global::System.Convert.DBNull;
            }

            public ActivityContactRow[] GetActivityContactRows() {
                return ((ActivityContactRow[])(base.GetChildRows(this.Table.ChildRelations["Company_Contact"])));
            }

            public TradeRow[] GetTradeRows() {
                return ((TradeRow[])(base.GetChildRows(this.Table.ChildRelations["Company_Trade"])));
            }

            public BankAccountRow[] GetBankAccountRows() {
                return ((BankAccountRow[])(base.GetChildRows(this.Table.ChildRelations["Company_BankAccount"])));
            }

            public ActivityParentUndertakingRow[] GetActivityParentUndertakingRowsByCompany_ParentOwner() {
                return ((ActivityParentUndertakingRow[])(base.GetChildRows(this.Table.ChildRelations["Company_ParentOwner"])));
            }

            public ActivityParentUndertakingRow[] GetActivityParentUndertakingRowsByCompany_ParentUndertaking() {
                return ((ActivityParentUndertakingRow[])(base.GetChildRows(this.Table.ChildRelations["Company_ParentUndertaking"])));
            }

            public AdvisorRow[] GetAdvisorRows() {
                return ((AdvisorRow[])(base.GetChildRows(this.Table.ChildRelations["Company_Advisor"])));
            }

            public BranchRow[] GetBranchRows() {
                return ((BranchRow[])(base.GetChildRows(this.Table.ChildRelations["Company_Branch"])));
            }

            public CompanyOfficerRow[] GetCompanyOfficerRowsByCompany_Officer() {
                return ((CompanyOfficerRow[])(base.GetChildRows(this.Table.ChildRelations["Company_Officer"])));
            }

            public CompanyOfficerRow[] GetCompanyOfficerRowsByCompany_Officership() {
                return ((CompanyOfficerRow[])(base.GetChildRows(this.Table.ChildRelations["Company_Officership"])));
            }

            public CompanyGuarantorRow[] GetCompanyGuarantorRowsByCompany_Guarantee() {
                return ((CompanyGuarantorRow[])(base.GetChildRows(this.Table.ChildRelations["Company_Guarantee"])));
            }

            public CompanyGuarantorRow[] GetCompanyGuarantorRowsByCompany_Guarantor() {
                return ((CompanyGuarantorRow[])(base.GetChildRows(this.Table.ChildRelations["Company_Guarantor"])));
            }

            public CompanyMemberRow[] GetCompanyMemberRows() {
                return ((CompanyMemberRow[])(base.GetChildRows(this.Table.ChildRelations["Company_Member"])));
            }

            public MemberRow[] GetMemberRows() {
                return ((MemberRow[])(base.GetChildRows(this.Table.ChildRelations["Company_Membership"])));
            }

            public CompanyShareCapitalRow[] GetCompanyShareCapitalRows() {
                return ((CompanyShareCapitalRow[])(base.GetChildRows(this.Table.ChildRelations["Company_ShareCapital"])));
            }

            public GeneralPartnerRow[] GetGeneralPartnerRows() {
                return ((GeneralPartnerRow[])(base.GetChildRows(this.Table.ChildRelations["Company_GeneralPartner"])));
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CompanyRowChangeEvent : global::System.EventArgs {

            private CompanyRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public CompanyRowChangeEvent(CompanyRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public CompanyRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class UnincorporatedPartnershipDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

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

            private global::System.Data.DataColumn columnUniqueTaxReference;

            private global::System.Data.DataColumn columnClientCode;

            private global::System.Data.DataColumn columnIsClient;

            public event UnincorporatedPartnershipRowChangeEventHandler UnincorporatedPartnershipRowChanged;

            public event UnincorporatedPartnershipRowChangeEventHandler UnincorporatedPartnershipRowChanging;

            public event UnincorporatedPartnershipRowChangeEventHandler UnincorporatedPartnershipRowDeleted;

            public event UnincorporatedPartnershipRowChangeEventHandler UnincorporatedPartnershipRowDeleting;

            internal UnincorporatedPartnershipDataTable() : 
                    base("UnincorporatedPartnership") {
                this.InitClass();
            }

            internal UnincorporatedPartnershipDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn UniqueTaxReferenceColumn {
                get {
                    return this.columnUniqueTaxReference;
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

            public UnincorporatedPartnershipRow this[int index] {
                get {
                    return ((UnincorporatedPartnershipRow)(this.Rows[index]));
                }
            }

            public void AddUnincorporatedPartnershipRow(UnincorporatedPartnershipRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                UnincorporatedPartnershipDataTable cln = ((UnincorporatedPartnershipDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new UnincorporatedPartnershipDataTable();
            }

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
                this.columnUniqueTaxReference = base.Columns["UniqueTaxReference"];
                this.columnClientCode = base.Columns["ClientCode"];
                this.columnIsClient = base.Columns["IsClient"];
            }

            private void InitClass() {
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
                this.columnUniqueTaxReference = new global::System.Data.DataColumn("UniqueTaxReference", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUniqueTaxReference);
                this.columnClientCode = new global::System.Data.DataColumn("ClientCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClientCode);
                this.columnIsClient = new global::System.Data.DataColumn("IsClient", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsClient);
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            public UnincorporatedPartnershipRow NewUnincorporatedPartnershipRow() {
                return ((UnincorporatedPartnershipRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UnincorporatedPartnershipRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(UnincorporatedPartnershipRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.UnincorporatedPartnershipRowChanged != null)) {
                    this.UnincorporatedPartnershipRowChanged(this, new UnincorporatedPartnershipRowChangeEvent(((UnincorporatedPartnershipRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.UnincorporatedPartnershipRowChanging != null)) {
                    this.UnincorporatedPartnershipRowChanging(this, new UnincorporatedPartnershipRowChangeEvent(((UnincorporatedPartnershipRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.UnincorporatedPartnershipRowDeleted != null)) {
                    this.UnincorporatedPartnershipRowDeleted(this, new UnincorporatedPartnershipRowChangeEvent(((UnincorporatedPartnershipRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.UnincorporatedPartnershipRowDeleting != null)) {
                    this.UnincorporatedPartnershipRowDeleting(this, new UnincorporatedPartnershipRowChangeEvent(((UnincorporatedPartnershipRow)(e.Row)), e.Action));
                }
            }

            public void RemoveUnincorporatedPartnershipRow(UnincorporatedPartnershipRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class UnincorporatedPartnershipRow : global::System.Data.DataRow {

            private UnincorporatedPartnershipDataTable tableUnincorporatedPartnership;

            internal UnincorporatedPartnershipRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUnincorporatedPartnership = ((UnincorporatedPartnershipDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableUnincorporatedPartnership.DataSetIDColumn]));
                }
                set {
                    this[this.tableUnincorporatedPartnership.DataSetIDColumn] = value;
                }
            }

            public string EntityID {
                get {
                    try {
                        return ((string)(this[this.tableUnincorporatedPartnership.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.EntityIDColumn] = value;
                }
            }

            public System.DateTime DateModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableUnincorporatedPartnership.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.DateModifiedColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableUnincorporatedPartnership.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableUnincorporatedPartnership.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.EndDateColumn] = value;
                }
            }

            public string ActivityName {
                get {
                    try {
                        return ((string)(this[this.tableUnincorporatedPartnership.ActivityNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.ActivityNameColumn] = value;
                }
            }

            public string PrincipalActivity {
                get {
                    try {
                        return ((string)(this[this.tableUnincorporatedPartnership.PrincipalActivityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.PrincipalActivityColumn] = value;
                }
            }

            public int VATNumber {
                get {
                    try {
                        return ((int)(this[this.tableUnincorporatedPartnership.VATNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.VATNumberColumn] = value;
                }
            }

            public int DUNSNumber {
                get {
                    try {
                        return ((int)(this[this.tableUnincorporatedPartnership.DUNSNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.DUNSNumberColumn] = value;
                }
            }

            public bool IsCharity {
                get {
                    try {
                        return ((bool)(this[this.tableUnincorporatedPartnership.IsCharityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.IsCharityColumn] = value;
                }
            }

            public int CharityNumber {
                get {
                    try {
                        return ((int)(this[this.tableUnincorporatedPartnership.CharityNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.CharityNumberColumn] = value;
                }
            }

            public int NumberOfEmployees {
                get {
                    try {
                        return ((int)(this[this.tableUnincorporatedPartnership.NumberOfEmployeesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.NumberOfEmployeesColumn] = value;
                }
            }

            public string UniqueTaxReference {
                get {
                    try {
                        return ((string)(this[this.tableUnincorporatedPartnership.UniqueTaxReferenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.UniqueTaxReferenceColumn] = value;
                }
            }

            public string ClientCode {
                get {
                    try {
                        return ((string)(this[this.tableUnincorporatedPartnership.ClientCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.ClientCodeColumn] = value;
                }
            }

            public bool IsClient {
                get {
                    try {
                        return ((bool)(this[this.tableUnincorporatedPartnership.IsClientColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnership.IsClientColumn] = value;
                }
            }

            public bool IsEntityIDNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.EntityIDColumn);
            }

            public void SetEntityIDNull() {
                this[this.tableUnincorporatedPartnership.EntityIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateModifiedNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.DateModifiedColumn);
            }

            public void SetDateModifiedNull() {
                this[this.tableUnincorporatedPartnership.DateModifiedColumn] = global::System.Convert.DBNull;
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableUnincorporatedPartnership.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableUnincorporatedPartnership.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsActivityNameNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.ActivityNameColumn);
            }

            public void SetActivityNameNull() {
                this[this.tableUnincorporatedPartnership.ActivityNameColumn] = global::System.Convert.DBNull;
            }

            public bool IsPrincipalActivityNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.PrincipalActivityColumn);
            }

            public void SetPrincipalActivityNull() {
                this[this.tableUnincorporatedPartnership.PrincipalActivityColumn] = global::System.Convert.DBNull;
            }

            public bool IsVATNumberNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.VATNumberColumn);
            }

            public void SetVATNumberNull() {
                this[this.tableUnincorporatedPartnership.VATNumberColumn] = global::System.Convert.DBNull;
            }

            public bool IsDUNSNumberNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.DUNSNumberColumn);
            }

            public void SetDUNSNumberNull() {
                this[this.tableUnincorporatedPartnership.DUNSNumberColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsCharityNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.IsCharityColumn);
            }

            public void SetIsCharityNull() {
                this[this.tableUnincorporatedPartnership.IsCharityColumn] = global::System.Convert.DBNull;
            }

            public bool IsCharityNumberNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.CharityNumberColumn);
            }

            public void SetCharityNumberNull() {
                this[this.tableUnincorporatedPartnership.CharityNumberColumn] = global::System.Convert.DBNull;
            }

            public bool IsNumberOfEmployeesNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.NumberOfEmployeesColumn);
            }

            public void SetNumberOfEmployeesNull() {
                this[this.tableUnincorporatedPartnership.NumberOfEmployeesColumn] = global::System.Convert.DBNull;
            }

            public bool IsUniqueTaxReferenceNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.UniqueTaxReferenceColumn);
            }

            public void SetUniqueTaxReferenceNull() {
                this[this.tableUnincorporatedPartnership.UniqueTaxReferenceColumn] = global::System.Convert.DBNull;
            }

            public bool IsClientCodeNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.ClientCodeColumn);
            }

            public void SetClientCodeNull() {
                this[this.tableUnincorporatedPartnership.ClientCodeColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsClientNull() {
                return this.IsNull(this.tableUnincorporatedPartnership.IsClientColumn);
            }

            public void SetIsClientNull() {
                this[this.tableUnincorporatedPartnership.IsClientColumn] = global::System.Convert.DBNull;
            }

            public ActivityContactRow[] GetActivityContactRows() {
                return ((ActivityContactRow[])(base.GetChildRows(this.Table.ChildRelations["UnincorporatedPartnership_Contact"])));
            }

            public TradeRow[] GetTradeRows() {
                return ((TradeRow[])(base.GetChildRows(this.Table.ChildRelations["UnincorporatedPartnership_Trade"])));
            }

            public BankAccountRow[] GetBankAccountRows() {
                return ((BankAccountRow[])(base.GetChildRows(this.Table.ChildRelations["UnincorporatedPartnership_BankAccount"])));
            }

            public ActivityParentUndertakingRow[] GetActivityParentUndertakingRows() {
                return ((ActivityParentUndertakingRow[])(base.GetChildRows(this.Table.ChildRelations["UnincorporatedPartnership_ParentUndertaking"])));
            }

            public AdvisorRow[] GetAdvisorRows() {
                return ((AdvisorRow[])(base.GetChildRows(this.Table.ChildRelations["UnincorporatedPartnership_Advisor"])));
            }

            public BranchRow[] GetBranchRows() {
                return ((BranchRow[])(base.GetChildRows(this.Table.ChildRelations["UnincorporatedPartnership_Branch"])));
            }

            public GeneralPartnerRow[] GetGeneralPartnerRowsByUnincorporatedPartnership_GeneralPartner() {
                return ((GeneralPartnerRow[])(base.GetChildRows(this.Table.ChildRelations["UnincorporatedPartnership_GeneralPartner"])));
            }

            public GeneralPartnerRow[] GetGeneralPartnerRowsByUnincorporatedPartnershipIsPartner_GeneralPartner() {
                return ((GeneralPartnerRow[])(base.GetChildRows(this.Table.ChildRelations["UnincorporatedPartnershipIsPartner_GeneralPartner"])));
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class UnincorporatedPartnershipRowChangeEvent : global::System.EventArgs {

            private UnincorporatedPartnershipRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public UnincorporatedPartnershipRowChangeEvent(UnincorporatedPartnershipRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public UnincorporatedPartnershipRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PersonDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnEntityID;

            private global::System.Data.DataColumn columnDateModified;

            private global::System.Data.DataColumn columnLegalName;

            private global::System.Data.DataColumn columnTitles;

            private global::System.Data.DataColumn columnGivenNames;

            private global::System.Data.DataColumn columnFamilyName;

            private global::System.Data.DataColumn columnInitials;

            private global::System.Data.DataColumn columnPreferredName;

            private global::System.Data.DataColumn columnQualifications;

            private global::System.Data.DataColumn columnAwards;

            private global::System.Data.DataColumn columnGender;

            private global::System.Data.DataColumn columnMaritalStatus;

            private global::System.Data.DataColumn columnDateOfBirth;

            private global::System.Data.DataColumn columnDateOfDeath;

            private global::System.Data.DataColumn columnDateOfBlindness;

            private global::System.Data.DataColumn columnAge;

            private global::System.Data.DataColumn columnNationality;

            private global::System.Data.DataColumn columnDomicile;

            private global::System.Data.DataColumn columnCountryOfResidence;

            private global::System.Data.DataColumn columnCountryOfOrdinaryResidence;

            private global::System.Data.DataColumn columnNINumber;

            private global::System.Data.DataColumn columnUniqueTaxReference;

            private global::System.Data.DataColumn columnClientCode;

            private global::System.Data.DataColumn columnIsClient;

            public event PersonRowChangeEventHandler PersonRowChanged;

            public event PersonRowChangeEventHandler PersonRowChanging;

            public event PersonRowChangeEventHandler PersonRowDeleted;

            public event PersonRowChangeEventHandler PersonRowDeleting;

            internal PersonDataTable() : 
                    base("Person") {
                this.InitClass();
            }

            internal PersonDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn LegalNameColumn {
                get {
                    return this.columnLegalName;
                }
            }

            internal global::System.Data.DataColumn TitlesColumn {
                get {
                    return this.columnTitles;
                }
            }

            internal global::System.Data.DataColumn GivenNamesColumn {
                get {
                    return this.columnGivenNames;
                }
            }

            internal global::System.Data.DataColumn FamilyNameColumn {
                get {
                    return this.columnFamilyName;
                }
            }

            internal global::System.Data.DataColumn InitialsColumn {
                get {
                    return this.columnInitials;
                }
            }

            internal global::System.Data.DataColumn PreferredNameColumn {
                get {
                    return this.columnPreferredName;
                }
            }

            internal global::System.Data.DataColumn QualificationsColumn {
                get {
                    return this.columnQualifications;
                }
            }

            internal global::System.Data.DataColumn AwardsColumn {
                get {
                    return this.columnAwards;
                }
            }

            internal global::System.Data.DataColumn GenderColumn {
                get {
                    return this.columnGender;
                }
            }

            internal global::System.Data.DataColumn MaritalStatusColumn {
                get {
                    return this.columnMaritalStatus;
                }
            }

            internal global::System.Data.DataColumn DateOfBirthColumn {
                get {
                    return this.columnDateOfBirth;
                }
            }

            internal global::System.Data.DataColumn DateOfDeathColumn {
                get {
                    return this.columnDateOfDeath;
                }
            }

            internal global::System.Data.DataColumn DateOfBlindnessColumn {
                get {
                    return this.columnDateOfBlindness;
                }
            }

            internal global::System.Data.DataColumn AgeColumn {
                get {
                    return this.columnAge;
                }
            }

            internal global::System.Data.DataColumn NationalityColumn {
                get {
                    return this.columnNationality;
                }
            }

            internal global::System.Data.DataColumn DomicileColumn {
                get {
                    return this.columnDomicile;
                }
            }

            internal global::System.Data.DataColumn CountryOfResidenceColumn {
                get {
                    return this.columnCountryOfResidence;
                }
            }

            internal global::System.Data.DataColumn CountryOfOrdinaryResidenceColumn {
                get {
                    return this.columnCountryOfOrdinaryResidence;
                }
            }

            internal global::System.Data.DataColumn NINumberColumn {
                get {
                    return this.columnNINumber;
                }
            }

            internal global::System.Data.DataColumn UniqueTaxReferenceColumn {
                get {
                    return this.columnUniqueTaxReference;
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

            public PersonRow this[int index] {
                get {
                    return ((PersonRow)(this.Rows[index]));
                }
            }

            public void AddPersonRow(PersonRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                PersonDataTable cln = ((PersonDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new PersonDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnEntityID = base.Columns["EntityID"];
                this.columnDateModified = base.Columns["DateModified"];
                this.columnLegalName = base.Columns["LegalName"];
                this.columnTitles = base.Columns["Titles"];
                this.columnGivenNames = base.Columns["GivenNames"];
                this.columnFamilyName = base.Columns["FamilyName"];
                this.columnInitials = base.Columns["Initials"];
                this.columnPreferredName = base.Columns["PreferredName"];
                this.columnQualifications = base.Columns["Qualifications"];
                this.columnAwards = base.Columns["Awards"];
                this.columnGender = base.Columns["Gender"];
                this.columnMaritalStatus = base.Columns["MaritalStatus"];
                this.columnDateOfBirth = base.Columns["DateOfBirth"];
                this.columnDateOfDeath = base.Columns["DateOfDeath"];
                this.columnDateOfBlindness = base.Columns["DateOfBlindness"];
                this.columnAge = base.Columns["Age"];
                this.columnNationality = base.Columns["Nationality"];
                this.columnDomicile = base.Columns["Domicile"];
                this.columnCountryOfResidence = base.Columns["CountryOfResidence"];
                this.columnCountryOfOrdinaryResidence = base.Columns["CountryOfOrdinaryResidence"];
                this.columnNINumber = base.Columns["NINumber"];
                this.columnUniqueTaxReference = base.Columns["UniqueTaxReference"];
                this.columnClientCode = base.Columns["ClientCode"];
                this.columnIsClient = base.Columns["IsClient"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnEntityID = new global::System.Data.DataColumn("EntityID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnEntityID);
                this.columnDateModified = new global::System.Data.DataColumn("DateModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDateModified);
                this.columnLegalName = new global::System.Data.DataColumn("LegalName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLegalName);
                this.columnTitles = new global::System.Data.DataColumn("Titles", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitles);
                this.columnGivenNames = new global::System.Data.DataColumn("GivenNames", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGivenNames);
                this.columnFamilyName = new global::System.Data.DataColumn("FamilyName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFamilyName);
                this.columnInitials = new global::System.Data.DataColumn("Initials", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInitials);
                this.columnPreferredName = new global::System.Data.DataColumn("PreferredName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPreferredName);
                this.columnQualifications = new global::System.Data.DataColumn("Qualifications", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnQualifications);
                this.columnAwards = new global::System.Data.DataColumn("Awards", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAwards);
                this.columnGender = new global::System.Data.DataColumn("Gender", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGender);
                this.columnMaritalStatus = new global::System.Data.DataColumn("MaritalStatus", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaritalStatus);
                this.columnDateOfBirth = new global::System.Data.DataColumn("DateOfBirth", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDateOfBirth);
                this.columnDateOfDeath = new global::System.Data.DataColumn("DateOfDeath", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDateOfDeath);
                this.columnDateOfBlindness = new global::System.Data.DataColumn("DateOfBlindness", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDateOfBlindness);
                this.columnAge = new global::System.Data.DataColumn("Age", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAge);
                this.columnNationality = new global::System.Data.DataColumn("Nationality", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNationality);
                this.columnDomicile = new global::System.Data.DataColumn("Domicile", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDomicile);
                this.columnCountryOfResidence = new global::System.Data.DataColumn("CountryOfResidence", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountryOfResidence);
                this.columnCountryOfOrdinaryResidence = new global::System.Data.DataColumn("CountryOfOrdinaryResidence", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountryOfOrdinaryResidence);
                this.columnNINumber = new global::System.Data.DataColumn("NINumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNINumber);
                this.columnUniqueTaxReference = new global::System.Data.DataColumn("UniqueTaxReference", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUniqueTaxReference);
                this.columnClientCode = new global::System.Data.DataColumn("ClientCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClientCode);
                this.columnIsClient = new global::System.Data.DataColumn("IsClient", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsClient);
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            public PersonRow NewPersonRow() {
                return ((PersonRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PersonRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PersonRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PersonRowChanged != null)) {
                    this.PersonRowChanged(this, new PersonRowChangeEvent(((PersonRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PersonRowChanging != null)) {
                    this.PersonRowChanging(this, new PersonRowChangeEvent(((PersonRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PersonRowDeleted != null)) {
                    this.PersonRowDeleted(this, new PersonRowChangeEvent(((PersonRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PersonRowDeleting != null)) {
                    this.PersonRowDeleting(this, new PersonRowChangeEvent(((PersonRow)(e.Row)), e.Action));
                }
            }

            public void RemovePersonRow(PersonRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PersonRow : global::System.Data.DataRow {

            private PersonDataTable tablePerson;

            internal PersonRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePerson = ((PersonDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tablePerson.DataSetIDColumn]));
                }
                set {
                    this[this.tablePerson.DataSetIDColumn] = value;
                }
            }

            public string EntityID {
                get {
                    try {
                        return ((string)(this[this.tablePerson.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.EntityIDColumn] = value;
                }
            }

            public System.DateTime DateModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tablePerson.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.DateModifiedColumn] = value;
                }
            }

            public string LegalName {
                get {
                    try {
                        return ((string)(this[this.tablePerson.LegalNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.LegalNameColumn] = value;
                }
            }

            public string Titles {
                get {
                    try {
                        return ((string)(this[this.tablePerson.TitlesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.TitlesColumn] = value;
                }
            }

            public string GivenNames {
                get {
                    try {
                        return ((string)(this[this.tablePerson.GivenNamesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.GivenNamesColumn] = value;
                }
            }

            public string FamilyName {
                get {
                    try {
                        return ((string)(this[this.tablePerson.FamilyNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.FamilyNameColumn] = value;
                }
            }

            public string Initials {
                get {
                    try {
                        return ((string)(this[this.tablePerson.InitialsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.InitialsColumn] = value;
                }
            }

            public string PreferredName {
                get {
                    try {
                        return ((string)(this[this.tablePerson.PreferredNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.PreferredNameColumn] = value;
                }
            }

            public string Qualifications {
                get {
                    try {
                        return ((string)(this[this.tablePerson.QualificationsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.QualificationsColumn] = value;
                }
            }

            public string Awards {
                get {
                    try {
                        return ((string)(this[this.tablePerson.AwardsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.AwardsColumn] = value;
                }
            }

            public string Gender {
                get {
                    try {
                        return ((string)(this[this.tablePerson.GenderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.GenderColumn] = value;
                }
            }

            public string MaritalStatus {
                get {
                    try {
                        return ((string)(this[this.tablePerson.MaritalStatusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.MaritalStatusColumn] = value;
                }
            }

            public System.DateTime DateOfBirth {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tablePerson.DateOfBirthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.DateOfBirthColumn] = value;
                }
            }

            public System.DateTime DateOfDeath {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tablePerson.DateOfDeathColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.DateOfDeathColumn] = value;
                }
            }

            public System.DateTime DateOfBlindness {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tablePerson.DateOfBlindnessColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.DateOfBlindnessColumn] = value;
                }
            }

            public int Age {
                get {
                    try {
                        return ((int)(this[this.tablePerson.AgeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.AgeColumn] = value;
                }
            }

            public string Nationality {
                get {
                    try {
                        return ((string)(this[this.tablePerson.NationalityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.NationalityColumn] = value;
                }
            }

            public string Domicile {
                get {
                    try {
                        return ((string)(this[this.tablePerson.DomicileColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.DomicileColumn] = value;
                }
            }

            public string CountryOfResidence {
                get {
                    try {
                        return ((string)(this[this.tablePerson.CountryOfResidenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.CountryOfResidenceColumn] = value;
                }
            }

            public string CountryOfOrdinaryResidence {
                get {
                    try {
                        return ((string)(this[this.tablePerson.CountryOfOrdinaryResidenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.CountryOfOrdinaryResidenceColumn] = value;
                }
            }

            public string NINumber {
                get {
                    try {
                        return ((string)(this[this.tablePerson.NINumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.NINumberColumn] = value;
                }
            }

            public string UniqueTaxReference {
                get {
                    try {
                        return ((string)(this[this.tablePerson.UniqueTaxReferenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.UniqueTaxReferenceColumn] = value;
                }
            }

            public string ClientCode {
                get {
                    try {
                        return ((string)(this[this.tablePerson.ClientCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.ClientCodeColumn] = value;
                }
            }

            public bool IsClient {
                get {
                    try {
                        return ((bool)(this[this.tablePerson.IsClientColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePerson.IsClientColumn] = value;
                }
            }

            public bool IsEntityIDNull() {
                return this.IsNull(this.tablePerson.EntityIDColumn);
            }

            public void SetEntityIDNull() {
                this[this.tablePerson.EntityIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateModifiedNull() {
                return this.IsNull(this.tablePerson.DateModifiedColumn);
            }

            public void SetDateModifiedNull() {
                this[this.tablePerson.DateModifiedColumn] = global::System.Convert.DBNull;
            }

            public bool IsLegalNameNull() {
                return this.IsNull(this.tablePerson.LegalNameColumn);
            }

            public void SetLegalNameNull() {
                this[this.tablePerson.LegalNameColumn] = global::System.Convert.DBNull;
            }

            public bool IsTitlesNull() {
                return this.IsNull(this.tablePerson.TitlesColumn);
            }

            public void SetTitlesNull() {
                this[this.tablePerson.TitlesColumn] = global::System.Convert.DBNull;
            }

            public bool IsGivenNamesNull() {
                return this.IsNull(this.tablePerson.GivenNamesColumn);
            }

            public void SetGivenNamesNull() {
                this[this.tablePerson.GivenNamesColumn] = global::System.Convert.DBNull;
            }

            public bool IsFamilyNameNull() {
                return this.IsNull(this.tablePerson.FamilyNameColumn);
            }

            public void SetFamilyNameNull() {
                this[this.tablePerson.FamilyNameColumn] = global::System.Convert.DBNull;
            }

            public bool IsInitialsNull() {
                return this.IsNull(this.tablePerson.InitialsColumn);
            }

            public void SetInitialsNull() {
                this[this.tablePerson.InitialsColumn] = global::System.Convert.DBNull;
            }

            public bool IsPreferredNameNull() {
                return this.IsNull(this.tablePerson.PreferredNameColumn);
            }

            public void SetPreferredNameNull() {
                this[this.tablePerson.PreferredNameColumn] = global::System.Convert.DBNull;
            }

            public bool IsQualificationsNull() {
                return this.IsNull(this.tablePerson.QualificationsColumn);
            }

            public void SetQualificationsNull() {
                this[this.tablePerson.QualificationsColumn] = global::System.Convert.DBNull;
            }

            public bool IsAwardsNull() {
                return this.IsNull(this.tablePerson.AwardsColumn);
            }

            public void SetAwardsNull() {
                this[this.tablePerson.AwardsColumn] = global::System.Convert.DBNull;
            }

            public bool IsGenderNull() {
                return this.IsNull(this.tablePerson.GenderColumn);
            }

            public void SetGenderNull() {
                this[this.tablePerson.GenderColumn] = global::System.Convert.DBNull;
            }

            public bool IsMaritalStatusNull() {
                return this.IsNull(this.tablePerson.MaritalStatusColumn);
            }

            public void SetMaritalStatusNull() {
                this[this.tablePerson.MaritalStatusColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateOfBirthNull() {
                return this.IsNull(this.tablePerson.DateOfBirthColumn);
            }

            public void SetDateOfBirthNull() {
                this[this.tablePerson.DateOfBirthColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateOfDeathNull() {
                return this.IsNull(this.tablePerson.DateOfDeathColumn);
            }

            public void SetDateOfDeathNull() {
                this[this.tablePerson.DateOfDeathColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateOfBlindnessNull() {
                return this.IsNull(this.tablePerson.DateOfBlindnessColumn);
            }

            public void SetDateOfBlindnessNull() {
                this[this.tablePerson.DateOfBlindnessColumn] = global::System.Convert.DBNull;
            }

            public bool IsAgeNull() {
                return this.IsNull(this.tablePerson.AgeColumn);
            }

            public void SetAgeNull() {
                this[this.tablePerson.AgeColumn] = global::System.Convert.DBNull;
            }

            public bool IsNationalityNull() {
                return this.IsNull(this.tablePerson.NationalityColumn);
            }

            public void SetNationalityNull() {
                this[this.tablePerson.NationalityColumn] = global::System.Convert.DBNull;
            }

            public bool IsDomicileNull() {
                return this.IsNull(this.tablePerson.DomicileColumn);
            }

            public void SetDomicileNull() {
                this[this.tablePerson.DomicileColumn] = global::System.Convert.DBNull;
            }

            public bool IsCountryOfResidenceNull() {
                return this.IsNull(this.tablePerson.CountryOfResidenceColumn);
            }

            public void SetCountryOfResidenceNull() {
                this[this.tablePerson.CountryOfResidenceColumn] = global::System.Convert.DBNull;
            }

            public bool IsCountryOfOrdinaryResidenceNull() {
                return this.IsNull(this.tablePerson.CountryOfOrdinaryResidenceColumn);
            }

            public void SetCountryOfOrdinaryResidenceNull() {
                this[this.tablePerson.CountryOfOrdinaryResidenceColumn] = global::System.Convert.DBNull;
            }

            public bool IsNINumberNull() {
                return this.IsNull(this.tablePerson.NINumberColumn);
            }

            public void SetNINumberNull() {
                this[this.tablePerson.NINumberColumn] = global::System.Convert.DBNull;
            }

            public bool IsUniqueTaxReferenceNull() {
                return this.IsNull(this.tablePerson.UniqueTaxReferenceColumn);
            }

            public void SetUniqueTaxReferenceNull() {
                this[this.tablePerson.UniqueTaxReferenceColumn] = global::System.Convert.DBNull;
            }

            public bool IsClientCodeNull() {
                return this.IsNull(this.tablePerson.ClientCodeColumn);
            }

            public void SetClientCodeNull() {
                this[this.tablePerson.ClientCodeColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsClientNull() {
                return this.IsNull(this.tablePerson.IsClientColumn);
            }

            public void SetIsClientNull() {
                this[this.tablePerson.IsClientColumn] = global::System.Convert.DBNull;
            }

            public GeneralPartnerRow[] GetGeneralPartnerRows() {
                return ((GeneralPartnerRow[])(base.GetChildRows(this.Table.ChildRelations["Person_GeneralPartner"])));
            }

            public SoleTradeRow[] GetSoleTradeRows() {
                return ((SoleTradeRow[])(base.GetChildRows(this.Table.ChildRelations["Person_Proprietor"])));
            }

            public ActivityParentUndertakingRow[] GetActivityParentUndertakingRows() {
                return ((ActivityParentUndertakingRow[])(base.GetChildRows(this.Table.ChildRelations["Person_ParentOwner"])));
            }

            public CompanyOfficerRow[] GetCompanyOfficerRows() {
                return ((CompanyOfficerRow[])(base.GetChildRows(this.Table.ChildRelations["Person_Officership"])));
            }

            public CompanyGuarantorRow[] GetCompanyGuarantorRows() {
                return ((CompanyGuarantorRow[])(base.GetChildRows(this.Table.ChildRelations["Person_Guarantor"])));
            }

            public BankAccountRow[] GetBankAccountRows() {
                return ((BankAccountRow[])(base.GetChildRows(this.Table.ChildRelations["Person_BankAccount"])));
            }

            public PersonContactRow[] GetPersonContactRows() {
                return ((PersonContactRow[])(base.GetChildRows(this.Table.ChildRelations["Person_PersonContact"])));
            }

            public ActivityContactRow[] GetActivityContactRows() {
                return ((ActivityContactRow[])(base.GetChildRows(this.Table.ChildRelations["Person_ActivityContact"])));
            }

            public MemberRow[] GetMemberRows() {
                return ((MemberRow[])(base.GetChildRows(this.Table.ChildRelations["Person_Member"])));
            }

            public InterPersonRelationshipRow[] GetInterPersonRelationshipRowsByParentPerson_InterPersonRelationship() {
                return ((InterPersonRelationshipRow[])(base.GetChildRows(this.Table.ChildRelations["ParentPerson_InterPersonRelationship"])));
            }

            public InterPersonRelationshipRow[] GetInterPersonRelationshipRowsByChildPerson_InterPersonRelationship() {
                return ((InterPersonRelationshipRow[])(base.GetChildRows(this.Table.ChildRelations["ChildPerson_InterPersonRelationship"])));
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class PersonRowChangeEvent : global::System.EventArgs {

            private PersonRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public PersonRowChangeEvent(PersonRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public PersonRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PersonContactDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnDescription;

            private global::System.Data.DataColumn columnContactType;

            private global::System.Data.DataColumn columnContact;

            private global::System.Data.DataColumn columnPerson;

            private global::System.Data.DataColumn columnUsage;

            public event PersonContactRowChangeEventHandler PersonContactRowChanged;

            public event PersonContactRowChangeEventHandler PersonContactRowChanging;

            public event PersonContactRowChangeEventHandler PersonContactRowDeleted;

            public event PersonContactRowChangeEventHandler PersonContactRowDeleting;

            internal PersonContactDataTable() : 
                    base("PersonContact") {
                this.InitClass();
            }

            internal PersonContactDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn DataSetIDColumn {
                get {
                    return this.columnDataSetID;
                }
            }

            internal global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            internal global::System.Data.DataColumn ContactTypeColumn {
                get {
                    return this.columnContactType;
                }
            }

            internal global::System.Data.DataColumn ContactColumn {
                get {
                    return this.columnContact;
                }
            }

            internal global::System.Data.DataColumn PersonColumn {
                get {
                    return this.columnPerson;
                }
            }

            internal global::System.Data.DataColumn UsageColumn {
                get {
                    return this.columnUsage;
                }
            }

            public PersonContactRow this[int index] {
                get {
                    return ((PersonContactRow)(this.Rows[index]));
                }
            }

            public void AddPersonContactRow(PersonContactRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                PersonContactDataTable cln = ((PersonContactDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new PersonContactDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnDescription = base.Columns["Description"];
                this.columnContactType = base.Columns["ContactType"];
                this.columnContact = base.Columns["Contact"];
                this.columnPerson = base.Columns["Person"];
                this.columnUsage = base.Columns["Usage"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnContactType = new global::System.Data.DataColumn("ContactType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnContactType);
                this.columnContact = new global::System.Data.DataColumn("Contact", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnContact);
                this.columnPerson = new global::System.Data.DataColumn("Person", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPerson);
                this.columnUsage = new global::System.Data.DataColumn("Usage", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUsage);
                this.columnDataSetID.AllowDBNull = true;
                this.columnDataSetID.Namespace = "";
            }

            public PersonContactRow NewPersonContactRow() {
                return ((PersonContactRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PersonContactRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PersonContactRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PersonContactRowChanged != null)) {
                    this.PersonContactRowChanged(this, new PersonContactRowChangeEvent(((PersonContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PersonContactRowChanging != null)) {
                    this.PersonContactRowChanging(this, new PersonContactRowChangeEvent(((PersonContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PersonContactRowDeleted != null)) {
                    this.PersonContactRowDeleted(this, new PersonContactRowChangeEvent(((PersonContactRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PersonContactRowDeleting != null)) {
                    this.PersonContactRowDeleting(this, new PersonContactRowChangeEvent(((PersonContactRow)(e.Row)), e.Action));
                }
            }

            public void RemovePersonContactRow(PersonContactRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PersonContactRow : global::System.Data.DataRow {

            private PersonContactDataTable tablePersonContact;

            internal PersonContactRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePersonContact = ((PersonContactDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tablePersonContact.DataSetIDColumn]));
                }
                set {
                    this[this.tablePersonContact.DataSetIDColumn] = value;
                }
            }

            public string Description {
                get {
                    try {
                        return ((string)(this[this.tablePersonContact.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePersonContact.DescriptionColumn] = value;
                }
            }

            public string ContactType {
                get {
                    try {
                        return ((string)(this[this.tablePersonContact.ContactTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePersonContact.ContactTypeColumn] = value;
                }
            }

            public string Contact {
                get {
                    try {
                        return ((string)(this[this.tablePersonContact.ContactColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePersonContact.ContactColumn] = value;
                }
            }

            public string Person {
                get {
                    try {
                        return ((string)(this[this.tablePersonContact.PersonColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePersonContact.PersonColumn] = value;
                }
            }

            public int Usage {
                get {
                    try {
                        return ((int)(this[this.tablePersonContact.UsageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePersonContact.UsageColumn] = value;
                }
            }

            public PersonRow PersonRow {
                get {
                    return ((PersonRow)(this.GetParentRow(this.Table.ParentRelations["Person_PersonContact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Person_PersonContact"]);
                }
            }

            public PostalContactRow PostalContactRow {
                get {
                    return ((PostalContactRow)(this.GetParentRow(this.Table.ParentRelations["PostalContact_PersonContact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["PostalContact_PersonContact"]);
                }
            }

            public EmailContactRow EmailContactRow {
                get {
                    return ((EmailContactRow)(this.GetParentRow(this.Table.ParentRelations["EmailContact_PersonContact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["EmailContact_PersonContact"]);
                }
            }

            public TelephoneContactRow TelephoneContactRow {
                get {
                    return ((TelephoneContactRow)(this.GetParentRow(this.Table.ParentRelations["TelephoneContact_PersonContact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TelephoneContact_PersonContact"]);
                }
            }

            public URIContactRow URIContactRow {
                get {
                    return ((URIContactRow)(this.GetParentRow(this.Table.ParentRelations["URIContact_PersonContact"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["URIContact_PersonContact"]);
                }
            }

            public bool IsDescriptionNull() {
                return this.IsNull(this.tablePersonContact.DescriptionColumn);
            }

            public void SetDescriptionNull() {
                this[this.tablePersonContact.DescriptionColumn] = global::System.Convert.DBNull;
            }

            public bool IsContactTypeNull() {
                return this.IsNull(this.tablePersonContact.ContactTypeColumn);
            }

            public void SetContactTypeNull() {
                this[this.tablePersonContact.ContactTypeColumn] = global::System.Convert.DBNull;
            }

            public bool IsContactNull() {
                return this.IsNull(this.tablePersonContact.ContactColumn);
            }

            public void SetContactNull() {
                this[this.tablePersonContact.ContactColumn] = global::System.Convert.DBNull;
            }

            public bool IsPersonNull() {
                return this.IsNull(this.tablePersonContact.PersonColumn);
            }

            public void SetPersonNull() {
                this[this.tablePersonContact.PersonColumn] = global::System.Convert.DBNull;
            }

            public bool IsUsageNull() {
                return this.IsNull(this.tablePersonContact.UsageColumn);
            }

            public void SetUsageNull() {
                this[this.tablePersonContact.UsageColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class PersonContactRowChangeEvent : global::System.EventArgs {

            private PersonContactRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public PersonContactRowChangeEvent(PersonContactRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public PersonContactRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class InterPersonRelationshipDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnDescription;

            private global::System.Data.DataColumn columnParentChildRelation;

            private global::System.Data.DataColumn columnDivorceDate;

            private global::System.Data.DataColumn columnParentRelation;

            private global::System.Data.DataColumn columnChildRelation;

            public event InterPersonRelationshipRowChangeEventHandler InterPersonRelationshipRowChanged;

            public event InterPersonRelationshipRowChangeEventHandler InterPersonRelationshipRowChanging;

            public event InterPersonRelationshipRowChangeEventHandler InterPersonRelationshipRowDeleted;

            public event InterPersonRelationshipRowChangeEventHandler InterPersonRelationshipRowDeleting;

            internal InterPersonRelationshipDataTable() : 
                    base("InterPersonRelationship") {
                this.InitClass();
            }

            internal InterPersonRelationshipDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn DataSetIDColumn {
                get {
                    return this.columnDataSetID;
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

            internal global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            internal global::System.Data.DataColumn ParentChildRelationColumn {
                get {
                    return this.columnParentChildRelation;
                }
            }

            internal global::System.Data.DataColumn DivorceDateColumn {
                get {
                    return this.columnDivorceDate;
                }
            }

            internal global::System.Data.DataColumn ParentRelationColumn {
                get {
                    return this.columnParentRelation;
                }
            }

            internal global::System.Data.DataColumn ChildRelationColumn {
                get {
                    return this.columnChildRelation;
                }
            }

            public InterPersonRelationshipRow this[int index] {
                get {
                    return ((InterPersonRelationshipRow)(this.Rows[index]));
                }
            }

            public void AddInterPersonRelationshipRow(InterPersonRelationshipRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                InterPersonRelationshipDataTable cln = ((InterPersonRelationshipDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new InterPersonRelationshipDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnDescription = base.Columns["Description"];
                this.columnParentChildRelation = base.Columns["ParentChildRelation"];
                this.columnDivorceDate = base.Columns["DivorceDate"];
                this.columnParentRelation = base.Columns["ParentRelation"];
                this.columnChildRelation = base.Columns["ChildRelation"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnStartDate = new global::System.Data.DataColumn("StartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartDate);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnParentChildRelation = new global::System.Data.DataColumn("ParentChildRelation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentChildRelation);
                this.columnDivorceDate = new global::System.Data.DataColumn("DivorceDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDivorceDate);
                this.columnParentRelation = new global::System.Data.DataColumn("ParentRelation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentRelation);
                this.columnChildRelation = new global::System.Data.DataColumn("ChildRelation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChildRelation);
                this.columnDataSetID.AllowDBNull = true;
                this.columnDataSetID.Namespace = "";
            }

            public InterPersonRelationshipRow NewInterPersonRelationshipRow() {
                return ((InterPersonRelationshipRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new InterPersonRelationshipRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(InterPersonRelationshipRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.InterPersonRelationshipRowChanged != null)) {
                    this.InterPersonRelationshipRowChanged(this, new InterPersonRelationshipRowChangeEvent(((InterPersonRelationshipRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.InterPersonRelationshipRowChanging != null)) {
                    this.InterPersonRelationshipRowChanging(this, new InterPersonRelationshipRowChangeEvent(((InterPersonRelationshipRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.InterPersonRelationshipRowDeleted != null)) {
                    this.InterPersonRelationshipRowDeleted(this, new InterPersonRelationshipRowChangeEvent(((InterPersonRelationshipRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.InterPersonRelationshipRowDeleting != null)) {
                    this.InterPersonRelationshipRowDeleting(this, new InterPersonRelationshipRowChangeEvent(((InterPersonRelationshipRow)(e.Row)), e.Action));
                }
            }

            public void RemoveInterPersonRelationshipRow(InterPersonRelationshipRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class InterPersonRelationshipRow : global::System.Data.DataRow {

            private InterPersonRelationshipDataTable tableInterPersonRelationship;

            internal InterPersonRelationshipRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableInterPersonRelationship = ((InterPersonRelationshipDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableInterPersonRelationship.DataSetIDColumn]));
                }
                set {
                    this[this.tableInterPersonRelationship.DataSetIDColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableInterPersonRelationship.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterPersonRelationship.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableInterPersonRelationship.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterPersonRelationship.EndDateColumn] = value;
                }
            }

            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableInterPersonRelationship.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterPersonRelationship.DescriptionColumn] = value;
                }
            }

            public string ParentChildRelation {
                get {
                    try {
                        return ((string)(this[this.tableInterPersonRelationship.ParentChildRelationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterPersonRelationship.ParentChildRelationColumn] = value;
                }
            }

            public System.DateTime DivorceDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableInterPersonRelationship.DivorceDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterPersonRelationship.DivorceDateColumn] = value;
                }
            }

            public string ParentRelation {
                get {
                    try {
                        return ((string)(this[this.tableInterPersonRelationship.ParentRelationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterPersonRelationship.ParentRelationColumn] = value;
                }
            }

            public string ChildRelation {
                get {
                    try {
                        return ((string)(this[this.tableInterPersonRelationship.ChildRelationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterPersonRelationship.ChildRelationColumn] = value;
                }
            }

            public PersonRow PersonRowByParentPerson_InterPersonRelationship {
                get {
                    return ((PersonRow)(this.GetParentRow(this.Table.ParentRelations["ParentPerson_InterPersonRelationship"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ParentPerson_InterPersonRelationship"]);
                }
            }

            public PersonRow PersonRowByChildPerson_InterPersonRelationship {
                get {
                    return ((PersonRow)(this.GetParentRow(this.Table.ParentRelations["ChildPerson_InterPersonRelationship"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ChildPerson_InterPersonRelationship"]);
                }
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableInterPersonRelationship.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableInterPersonRelationship.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableInterPersonRelationship.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableInterPersonRelationship.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsDescriptionNull() {
                return this.IsNull(this.tableInterPersonRelationship.DescriptionColumn);
            }

            public void SetDescriptionNull() {
                this[this.tableInterPersonRelationship.DescriptionColumn] = global::System.Convert.DBNull;
            }

            public bool IsParentChildRelationNull() {
                return this.IsNull(this.tableInterPersonRelationship.ParentChildRelationColumn);
            }

            public void SetParentChildRelationNull() {
                this[this.tableInterPersonRelationship.ParentChildRelationColumn] = global::System.Convert.DBNull;
            }

            public bool IsDivorceDateNull() {
                return this.IsNull(this.tableInterPersonRelationship.DivorceDateColumn);
            }

            public void SetDivorceDateNull() {
                this[this.tableInterPersonRelationship.DivorceDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsParentRelationNull() {
                return this.IsNull(this.tableInterPersonRelationship.ParentRelationColumn);
            }

            public void SetParentRelationNull() {
                this[this.tableInterPersonRelationship.ParentRelationColumn] = global::System.Convert.DBNull;
            }

            public bool IsChildRelationNull() {
                return this.IsNull(this.tableInterPersonRelationship.ChildRelationColumn);
            }

            public void SetChildRelationNull() {
                this[this.tableInterPersonRelationship.ChildRelationColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class InterPersonRelationshipRowChangeEvent : global::System.EventArgs {

            private InterPersonRelationshipRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public InterPersonRelationshipRowChangeEvent(InterPersonRelationshipRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public InterPersonRelationshipRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class GeneralPartnerDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnGeneralPartner_Id;

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnActivity;

            private global::System.Data.DataColumn columnLegalEntity;

            private global::System.Data.DataColumn columnNonLegalEntity;

            private global::System.Data.DataColumn columnPercentageOwned;

            private global::System.Data.DataColumn columnCessationReason;

            private global::System.Data.DataColumn columnUsage;

            public event GeneralPartnerRowChangeEventHandler GeneralPartnerRowChanged;

            public event GeneralPartnerRowChangeEventHandler GeneralPartnerRowChanging;

            public event GeneralPartnerRowChangeEventHandler GeneralPartnerRowDeleted;

            public event GeneralPartnerRowChangeEventHandler GeneralPartnerRowDeleting;

            internal GeneralPartnerDataTable() : 
                    base("GeneralPartner") {
                this.InitClass();
            }

            internal GeneralPartnerDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn GeneralPartner_IdColumn {
                get {
                    return this.columnGeneralPartner_Id;
                }
            }

            internal global::System.Data.DataColumn DataSetIDColumn {
                get {
                    return this.columnDataSetID;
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

            internal global::System.Data.DataColumn ActivityColumn {
                get {
                    return this.columnActivity;
                }
            }

            internal global::System.Data.DataColumn LegalEntityColumn {
                get {
                    return this.columnLegalEntity;
                }
            }

            internal global::System.Data.DataColumn NonLegalEntityColumn {
                get {
                    return this.columnNonLegalEntity;
                }
            }

            internal global::System.Data.DataColumn PercentageOwnedColumn {
                get {
                    return this.columnPercentageOwned;
                }
            }

            internal global::System.Data.DataColumn CessationReasonColumn {
                get {
                    return this.columnCessationReason;
                }
            }

            internal global::System.Data.DataColumn UsageColumn {
                get {
                    return this.columnUsage;
                }
            }

            public GeneralPartnerRow this[int index] {
                get {
                    return ((GeneralPartnerRow)(this.Rows[index]));
                }
            }

            public void AddGeneralPartnerRow(GeneralPartnerRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                GeneralPartnerDataTable cln = ((GeneralPartnerDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new GeneralPartnerDataTable();
            }

            internal void InitVars() {
                this.columnGeneralPartner_Id = base.Columns["GeneralPartner_Id"];
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnActivity = base.Columns["Activity"];
                this.columnLegalEntity = base.Columns["LegalEntity"];
                this.columnNonLegalEntity = base.Columns["NonLegalEntity"];
                this.columnPercentageOwned = base.Columns["PercentageOwned"];
                this.columnCessationReason = base.Columns["CessationReason"];
                this.columnUsage = base.Columns["Usage"];
            }

            private void InitClass() {
                this.columnGeneralPartner_Id = new global::System.Data.DataColumn("GeneralPartner_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnGeneralPartner_Id);
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnStartDate = new global::System.Data.DataColumn("StartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartDate);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnActivity = new global::System.Data.DataColumn("Activity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActivity);
                this.columnLegalEntity = new global::System.Data.DataColumn("LegalEntity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLegalEntity);
                this.columnNonLegalEntity = new global::System.Data.DataColumn("NonLegalEntity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNonLegalEntity);
                this.columnPercentageOwned = new global::System.Data.DataColumn("PercentageOwned", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPercentageOwned);
                this.columnCessationReason = new global::System.Data.DataColumn("CessationReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCessationReason);
                this.columnUsage = new global::System.Data.DataColumn("Usage", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUsage);
                this.columnGeneralPartner_Id.AutoIncrement = true;
                this.columnGeneralPartner_Id.AllowDBNull = false;
                this.columnGeneralPartner_Id.Unique = true;
                this.columnDataSetID.AllowDBNull = true;
                this.columnDataSetID.Namespace = "";
            }

            public GeneralPartnerRow NewGeneralPartnerRow() {
                return ((GeneralPartnerRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new GeneralPartnerRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(GeneralPartnerRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.GeneralPartnerRowChanged != null)) {
                    this.GeneralPartnerRowChanged(this, new GeneralPartnerRowChangeEvent(((GeneralPartnerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.GeneralPartnerRowChanging != null)) {
                    this.GeneralPartnerRowChanging(this, new GeneralPartnerRowChangeEvent(((GeneralPartnerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.GeneralPartnerRowDeleted != null)) {
                    this.GeneralPartnerRowDeleted(this, new GeneralPartnerRowChangeEvent(((GeneralPartnerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.GeneralPartnerRowDeleting != null)) {
                    this.GeneralPartnerRowDeleting(this, new GeneralPartnerRowChangeEvent(((GeneralPartnerRow)(e.Row)), e.Action));
                }
            }

            public void RemoveGeneralPartnerRow(GeneralPartnerRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class GeneralPartnerRow : global::System.Data.DataRow {

            private GeneralPartnerDataTable tableGeneralPartner;

            internal GeneralPartnerRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableGeneralPartner = ((GeneralPartnerDataTable)(this.Table));
            }

            public int GeneralPartner_Id {
                get {
                    try {
                        return ((int)(this[this.tableGeneralPartner.GeneralPartner_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGeneralPartner.GeneralPartner_IdColumn] = value;
                }
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableGeneralPartner.DataSetIDColumn]));
                }
                set {
                    this[this.tableGeneralPartner.DataSetIDColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableGeneralPartner.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGeneralPartner.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableGeneralPartner.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGeneralPartner.EndDateColumn] = value;
                }
            }

            public string Activity {
                get {
                    try {
                        return ((string)(this[this.tableGeneralPartner.ActivityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGeneralPartner.ActivityColumn] = value;
                }
            }

            public string LegalEntity {
                get {
                    try {
                        return ((string)(this[this.tableGeneralPartner.LegalEntityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGeneralPartner.LegalEntityColumn] = value;
                }
            }

            public string NonLegalEntity {
                get {
                    try {
                        return ((string)(this[this.tableGeneralPartner.NonLegalEntityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGeneralPartner.NonLegalEntityColumn] = value;
                }
            }

            public decimal PercentageOwned {
                get {
                    try {
                        return ((decimal)(this[this.tableGeneralPartner.PercentageOwnedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGeneralPartner.PercentageOwnedColumn] = value;
                }
            }

            public string CessationReason {
                get {
                    try {
                        return ((string)(this[this.tableGeneralPartner.CessationReasonColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGeneralPartner.CessationReasonColumn] = value;
                }
            }

            public int Usage {
                get {
                    try {
                        return ((int)(this[this.tableGeneralPartner.UsageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGeneralPartner.UsageColumn] = value;
                }
            }

            public CompanyRow CompanyRow {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_GeneralPartner"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_GeneralPartner"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRow {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_GeneralPartner"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_GeneralPartner"]);
                }
            }

            public UnincorporatedPartnershipRow UnincorporatedPartnershipRowByUnincorporatedPartnership_GeneralPartner {
                get {
                    return ((UnincorporatedPartnershipRow)(this.GetParentRow(this.Table.ParentRelations["UnincorporatedPartnership_GeneralPartner"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["UnincorporatedPartnership_GeneralPartner"]);
                }
            }

            public PersonRow PersonRow {
                get {
                    return ((PersonRow)(this.GetParentRow(this.Table.ParentRelations["Person_GeneralPartner"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Person_GeneralPartner"]);
                }
            }

            public UnincorporatedPartnershipRow UnincorporatedPartnershipRowByUnincorporatedPartnershipIsPartner_GeneralPartner {
                get {
                    return ((UnincorporatedPartnershipRow)(this.GetParentRow(this.Table.ParentRelations["UnincorporatedPartnershipIsPartner_GeneralPartner"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["UnincorporatedPartnershipIsPartner_GeneralPartner"]);
                }
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableGeneralPartner.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableGeneralPartner.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableGeneralPartner.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableGeneralPartner.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsActivityNull() {
                return this.IsNull(this.tableGeneralPartner.ActivityColumn);
            }

            public void SetActivityNull() {
                this[this.tableGeneralPartner.ActivityColumn] = global::System.Convert.DBNull;
            }

            public bool IsLegalEntityNull() {
                return this.IsNull(this.tableGeneralPartner.LegalEntityColumn);
            }

            public void SetLegalEntityNull() {
                this[this.tableGeneralPartner.LegalEntityColumn] = global::System.Convert.DBNull;
            }

            public bool IsNonLegalEntityNull() {
                return this.IsNull(this.tableGeneralPartner.NonLegalEntityColumn);
            }

            public void SetNonLegalEntityNull() {
                this[this.tableGeneralPartner.NonLegalEntityColumn] = global::System.Convert.DBNull;
            }

            public bool IsPercentageOwnedNull() {
                return this.IsNull(this.tableGeneralPartner.PercentageOwnedColumn);
            }

            public void SetPercentageOwnedNull() {
                this[this.tableGeneralPartner.PercentageOwnedColumn] = global::System.Convert.DBNull;
            }

            public bool IsCessationReasonNull() {
                return this.IsNull(this.tableGeneralPartner.CessationReasonColumn);
            }

            public void SetCessationReasonNull() {
                this[this.tableGeneralPartner.CessationReasonColumn] = global::System.Convert.DBNull;
            }

            public bool IsUsageNull() {
                return this.IsNull(this.tableGeneralPartner.UsageColumn);
            }

            public void SetUsageNull() {
                this[this.tableGeneralPartner.UsageColumn] = global::System.Convert.DBNull;
            }

            public UnincorporatedPartnershipIsPartnerRow[] GetUnincorporatedPartnershipIsPartnerRows() {
                return ((UnincorporatedPartnershipIsPartnerRow[])(base.GetChildRows(this.Table.ChildRelations["GeneralPartner_UnincorporatedPartnershipIsPartner"])));
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class GeneralPartnerRowChangeEvent : global::System.EventArgs {

            private GeneralPartnerRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public GeneralPartnerRowChangeEvent(GeneralPartnerRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public GeneralPartnerRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class UnincorporatedPartnershipIsPartnerDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnUnincorporatedPartnershipIsPartner_Column;

            private global::System.Data.DataColumn columnGeneralPartner_Id;

            public event UnincorporatedPartnershipIsPartnerRowChangeEventHandler UnincorporatedPartnershipIsPartnerRowChanged;

            public event UnincorporatedPartnershipIsPartnerRowChangeEventHandler UnincorporatedPartnershipIsPartnerRowChanging;

            public event UnincorporatedPartnershipIsPartnerRowChangeEventHandler UnincorporatedPartnershipIsPartnerRowDeleted;

            public event UnincorporatedPartnershipIsPartnerRowChangeEventHandler UnincorporatedPartnershipIsPartnerRowDeleting;

            internal UnincorporatedPartnershipIsPartnerDataTable() : 
                    base("UnincorporatedPartnershipIsPartner") {
                this.InitClass();
            }

            internal UnincorporatedPartnershipIsPartnerDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn UnincorporatedPartnershipIsPartner_ColumnColumn {
                get {
                    return this.columnUnincorporatedPartnershipIsPartner_Column;
                }
            }

            internal global::System.Data.DataColumn GeneralPartner_IdColumn {
                get {
                    return this.columnGeneralPartner_Id;
                }
            }

            public UnincorporatedPartnershipIsPartnerRow this[int index] {
                get {
                    return ((UnincorporatedPartnershipIsPartnerRow)(this.Rows[index]));
                }
            }

            public void AddUnincorporatedPartnershipIsPartnerRow(UnincorporatedPartnershipIsPartnerRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                UnincorporatedPartnershipIsPartnerDataTable cln = ((UnincorporatedPartnershipIsPartnerDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new UnincorporatedPartnershipIsPartnerDataTable();
            }

            internal void InitVars() {
                this.columnUnincorporatedPartnershipIsPartner_Column = base.Columns["UnincorporatedPartnershipIsPartner_Column"];
                this.columnGeneralPartner_Id = base.Columns["GeneralPartner_Id"];
            }

            private void InitClass() {
                this.columnUnincorporatedPartnershipIsPartner_Column = new global::System.Data.DataColumn("UnincorporatedPartnershipIsPartner_Column", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnincorporatedPartnershipIsPartner_Column);
                this.columnGeneralPartner_Id = new global::System.Data.DataColumn("GeneralPartner_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnGeneralPartner_Id);
            }

            public UnincorporatedPartnershipIsPartnerRow NewUnincorporatedPartnershipIsPartnerRow() {
                return ((UnincorporatedPartnershipIsPartnerRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UnincorporatedPartnershipIsPartnerRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(UnincorporatedPartnershipIsPartnerRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.UnincorporatedPartnershipIsPartnerRowChanged != null)) {
                    this.UnincorporatedPartnershipIsPartnerRowChanged(this, new UnincorporatedPartnershipIsPartnerRowChangeEvent(((UnincorporatedPartnershipIsPartnerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.UnincorporatedPartnershipIsPartnerRowChanging != null)) {
                    this.UnincorporatedPartnershipIsPartnerRowChanging(this, new UnincorporatedPartnershipIsPartnerRowChangeEvent(((UnincorporatedPartnershipIsPartnerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.UnincorporatedPartnershipIsPartnerRowDeleted != null)) {
                    this.UnincorporatedPartnershipIsPartnerRowDeleted(this, new UnincorporatedPartnershipIsPartnerRowChangeEvent(((UnincorporatedPartnershipIsPartnerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.UnincorporatedPartnershipIsPartnerRowDeleting != null)) {
                    this.UnincorporatedPartnershipIsPartnerRowDeleting(this, new UnincorporatedPartnershipIsPartnerRowChangeEvent(((UnincorporatedPartnershipIsPartnerRow)(e.Row)), e.Action));
                }
            }

            public void RemoveUnincorporatedPartnershipIsPartnerRow(UnincorporatedPartnershipIsPartnerRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class UnincorporatedPartnershipIsPartnerRow : global::System.Data.DataRow {

            private UnincorporatedPartnershipIsPartnerDataTable tableUnincorporatedPartnershipIsPartner;

            internal UnincorporatedPartnershipIsPartnerRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUnincorporatedPartnershipIsPartner = ((UnincorporatedPartnershipIsPartnerDataTable)(this.Table));
            }

            public string UnincorporatedPartnershipIsPartner_Column {
                get {
                    try {
                        return ((string)(this[this.tableUnincorporatedPartnershipIsPartner.UnincorporatedPartnershipIsPartner_ColumnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnershipIsPartner.UnincorporatedPartnershipIsPartner_ColumnColumn] = value;
                }
            }

            public int GeneralPartner_Id {
                get {
                    try {
                        return ((int)(this[this.tableUnincorporatedPartnershipIsPartner.GeneralPartner_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnincorporatedPartnershipIsPartner.GeneralPartner_IdColumn] = value;
                }
            }

            public GeneralPartnerRow GeneralPartnerRow {
                get {
                    return ((GeneralPartnerRow)(this.GetParentRow(this.Table.ParentRelations["GeneralPartner_UnincorporatedPartnershipIsPartner"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["GeneralPartner_UnincorporatedPartnershipIsPartner"]);
                }
            }

            public bool IsUnincorporatedPartnershipIsPartner_ColumnNull() {
                return this.IsNull(this.tableUnincorporatedPartnershipIsPartner.UnincorporatedPartnershipIsPartner_ColumnColumn);
            }

            public void SetUnincorporatedPartnershipIsPartner_ColumnNull() {
                this[this.tableUnincorporatedPartnershipIsPartner.UnincorporatedPartnershipIsPartner_ColumnColumn] = global::System.Convert.DBNull;
            }

            public bool IsGeneralPartner_IdNull() {
                return this.IsNull(this.tableUnincorporatedPartnershipIsPartner.GeneralPartner_IdColumn);
            }

            public void SetGeneralPartner_IdNull() {
                this[this.tableUnincorporatedPartnershipIsPartner.GeneralPartner_IdColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class UnincorporatedPartnershipIsPartnerRowChangeEvent : global::System.EventArgs {

            private UnincorporatedPartnershipIsPartnerRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public UnincorporatedPartnershipIsPartnerRowChangeEvent(UnincorporatedPartnershipIsPartnerRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public UnincorporatedPartnershipIsPartnerRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CompanyOfficerDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnCompany;

            private global::System.Data.DataColumn columnOfficer;

            private global::System.Data.DataColumn columnOfficerType;

            private global::System.Data.DataColumn columnDescription;

            private global::System.Data.DataColumn columnCessationReason;

            private global::System.Data.DataColumn columnIsChair;

            private global::System.Data.DataColumn columnIsChiefExecutive;

            private global::System.Data.DataColumn columnIsExecutive;

            public event CompanyOfficerRowChangeEventHandler CompanyOfficerRowChanged;

            public event CompanyOfficerRowChangeEventHandler CompanyOfficerRowChanging;

            public event CompanyOfficerRowChangeEventHandler CompanyOfficerRowDeleted;

            public event CompanyOfficerRowChangeEventHandler CompanyOfficerRowDeleting;

            internal CompanyOfficerDataTable() : 
                    base("CompanyOfficer") {
                this.InitClass();
            }

            internal CompanyOfficerDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn DataSetIDColumn {
                get {
                    return this.columnDataSetID;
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

            internal global::System.Data.DataColumn CompanyColumn {
                get {
                    return this.columnCompany;
                }
            }

            internal global::System.Data.DataColumn OfficerColumn {
                get {
                    return this.columnOfficer;
                }
            }

            internal global::System.Data.DataColumn OfficerTypeColumn {
                get {
                    return this.columnOfficerType;
                }
            }

            internal global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            internal global::System.Data.DataColumn CessationReasonColumn {
                get {
                    return this.columnCessationReason;
                }
            }

            internal global::System.Data.DataColumn IsChairColumn {
                get {
                    return this.columnIsChair;
                }
            }

            internal global::System.Data.DataColumn IsChiefExecutiveColumn {
                get {
                    return this.columnIsChiefExecutive;
                }
            }

            internal global::System.Data.DataColumn IsExecutiveColumn {
                get {
                    return this.columnIsExecutive;
                }
            }

            public CompanyOfficerRow this[int index] {
                get {
                    return ((CompanyOfficerRow)(this.Rows[index]));
                }
            }

            public void AddCompanyOfficerRow(CompanyOfficerRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                CompanyOfficerDataTable cln = ((CompanyOfficerDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new CompanyOfficerDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnCompany = base.Columns["Company"];
                this.columnOfficer = base.Columns["Officer"];
                this.columnOfficerType = base.Columns["OfficerType"];
                this.columnDescription = base.Columns["Description"];
                this.columnCessationReason = base.Columns["CessationReason"];
                this.columnIsChair = base.Columns["IsChair"];
                this.columnIsChiefExecutive = base.Columns["IsChiefExecutive"];
                this.columnIsExecutive = base.Columns["IsExecutive"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnStartDate = new global::System.Data.DataColumn("StartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartDate);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnCompany = new global::System.Data.DataColumn("Company", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompany);
                this.columnOfficer = new global::System.Data.DataColumn("Officer", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOfficer);
                this.columnOfficerType = new global::System.Data.DataColumn("OfficerType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOfficerType);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnCessationReason = new global::System.Data.DataColumn("CessationReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCessationReason);
                this.columnIsChair = new global::System.Data.DataColumn("IsChair", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsChair);
                this.columnIsChiefExecutive = new global::System.Data.DataColumn("IsChiefExecutive", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsChiefExecutive);
                this.columnIsExecutive = new global::System.Data.DataColumn("IsExecutive", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsExecutive);
                this.columnDataSetID.AllowDBNull = true;
                this.columnDataSetID.Namespace = "";
            }

            public CompanyOfficerRow NewCompanyOfficerRow() {
                return ((CompanyOfficerRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CompanyOfficerRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CompanyOfficerRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CompanyOfficerRowChanged != null)) {
                    this.CompanyOfficerRowChanged(this, new CompanyOfficerRowChangeEvent(((CompanyOfficerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CompanyOfficerRowChanging != null)) {
                    this.CompanyOfficerRowChanging(this, new CompanyOfficerRowChangeEvent(((CompanyOfficerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CompanyOfficerRowDeleted != null)) {
                    this.CompanyOfficerRowDeleted(this, new CompanyOfficerRowChangeEvent(((CompanyOfficerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CompanyOfficerRowDeleting != null)) {
                    this.CompanyOfficerRowDeleting(this, new CompanyOfficerRowChangeEvent(((CompanyOfficerRow)(e.Row)), e.Action));
                }
            }

            public void RemoveCompanyOfficerRow(CompanyOfficerRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CompanyOfficerRow : global::System.Data.DataRow {

            private CompanyOfficerDataTable tableCompanyOfficer;

            internal CompanyOfficerRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCompanyOfficer = ((CompanyOfficerDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableCompanyOfficer.DataSetIDColumn]));
                }
                set {
                    this[this.tableCompanyOfficer.DataSetIDColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompanyOfficer.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyOfficer.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCompanyOfficer.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyOfficer.EndDateColumn] = value;
                }
            }

            public string Company {
                get {
                    try {
                        return ((string)(this[this.tableCompanyOfficer.CompanyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyOfficer.CompanyColumn] = value;
                }
            }

            public string Officer {
                get {
                    try {
                        return ((string)(this[this.tableCompanyOfficer.OfficerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyOfficer.OfficerColumn] = value;
                }
            }

            public string OfficerType {
                get {
                    try {
                        return ((string)(this[this.tableCompanyOfficer.OfficerTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyOfficer.OfficerTypeColumn] = value;
                }
            }

            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableCompanyOfficer.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyOfficer.DescriptionColumn] = value;
                }
            }

            public string CessationReason {
                get {
                    try {
                        return ((string)(this[this.tableCompanyOfficer.CessationReasonColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyOfficer.CessationReasonColumn] = value;
                }
            }

            public bool IsChair {
                get {
                    try {
                        return ((bool)(this[this.tableCompanyOfficer.IsChairColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyOfficer.IsChairColumn] = value;
                }
            }

            public bool IsChiefExecutive {
                get {
                    try {
                        return ((bool)(this[this.tableCompanyOfficer.IsChiefExecutiveColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyOfficer.IsChiefExecutiveColumn] = value;
                }
            }

            public bool IsExecutive {
                get {
                    try {
                        return ((bool)(this[this.tableCompanyOfficer.IsExecutiveColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompanyOfficer.IsExecutiveColumn] = value;
                }
            }

            public CompanyRow CompanyRowByCompany_Officer {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_Officer"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_Officer"]);
                }
            }

            public CompanyRow CompanyRowByCompany_Officership {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_Officership"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_Officership"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRowByFinancialInstitution_Officer {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_Officer"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_Officer"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRowByFinancialInstitution_Officership {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_Officership"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_Officership"]);
                }
            }

            public PersonRow PersonRow {
                get {
                    return ((PersonRow)(this.GetParentRow(this.Table.ParentRelations["Person_Officership"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Person_Officership"]);
                }
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableCompanyOfficer.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableCompanyOfficer.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableCompanyOfficer.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableCompanyOfficer.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsCompanyNull() {
                return this.IsNull(this.tableCompanyOfficer.CompanyColumn);
            }

            public void SetCompanyNull() {
                this[this.tableCompanyOfficer.CompanyColumn] = global::System.Convert.DBNull;
            }

            public bool IsOfficerNull() {
                return this.IsNull(this.tableCompanyOfficer.OfficerColumn);
            }

            public void SetOfficerNull() {
                this[this.tableCompanyOfficer.OfficerColumn] = global::System.Convert.DBNull;
            }

            public bool IsOfficerTypeNull() {
                return this.IsNull(this.tableCompanyOfficer.OfficerTypeColumn);
            }

            public void SetOfficerTypeNull() {
                this[this.tableCompanyOfficer.OfficerTypeColumn] = global::System.Convert.DBNull;
            }

            public bool IsDescriptionNull() {
                return this.IsNull(this.tableCompanyOfficer.DescriptionColumn);
            }

            public void SetDescriptionNull() {
                this[this.tableCompanyOfficer.DescriptionColumn] = global::System.Convert.DBNull;
            }

            public bool IsCessationReasonNull() {
                return this.IsNull(this.tableCompanyOfficer.CessationReasonColumn);
            }

            public void SetCessationReasonNull() {
                this[this.tableCompanyOfficer.CessationReasonColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsChairNull() {
                return this.IsNull(this.tableCompanyOfficer.IsChairColumn);
            }

            public void SetIsChairNull() {
                this[this.tableCompanyOfficer.IsChairColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsChiefExecutiveNull() {
                return this.IsNull(this.tableCompanyOfficer.IsChiefExecutiveColumn);
            }

            public void SetIsChiefExecutiveNull() {
                this[this.tableCompanyOfficer.IsChiefExecutiveColumn] = global::System.Convert.DBNull;
            }

            public bool IsIsExecutiveNull() {
                return this.IsNull(this.tableCompanyOfficer.IsExecutiveColumn);
            }

            public void SetIsExecutiveNull() {
                this[this.tableCompanyOfficer.IsExecutiveColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CompanyOfficerRowChangeEvent : global::System.EventArgs {

            private CompanyOfficerRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public CompanyOfficerRowChangeEvent(CompanyOfficerRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public CompanyOfficerRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class AdvisorDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnActivity;

            private global::System.Data.DataColumn columnActivityContact;

            private global::System.Data.DataColumn columnAdvisorType;

            public event AdvisorRowChangeEventHandler AdvisorRowChanged;

            public event AdvisorRowChangeEventHandler AdvisorRowChanging;

            public event AdvisorRowChangeEventHandler AdvisorRowDeleted;

            public event AdvisorRowChangeEventHandler AdvisorRowDeleting;

            internal AdvisorDataTable() : 
                    base("Advisor") {
                this.InitClass();
            }

            internal AdvisorDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            internal global::System.Data.DataColumn DataSetIDColumn {
                get {
                    return this.columnDataSetID;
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

            internal global::System.Data.DataColumn ActivityColumn {
                get {
                    return this.columnActivity;
                }
            }

            internal global::System.Data.DataColumn ActivityContactColumn {
                get {
                    return this.columnActivityContact;
                }
            }

            internal global::System.Data.DataColumn AdvisorTypeColumn {
                get {
                    return this.columnAdvisorType;
                }
            }

            public AdvisorRow this[int index] {
                get {
                    return ((AdvisorRow)(this.Rows[index]));
                }
            }

            public void AddAdvisorRow(AdvisorRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                AdvisorDataTable cln = ((AdvisorDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new AdvisorDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnActivity = base.Columns["Activity"];
                this.columnActivityContact = base.Columns["ActivityContact"];
                this.columnAdvisorType = base.Columns["AdvisorType"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnStartDate = new global::System.Data.DataColumn("StartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartDate);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnActivity = new global::System.Data.DataColumn("Activity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActivity);
                this.columnActivityContact = new global::System.Data.DataColumn("ActivityContact", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActivityContact);
                this.columnAdvisorType = new global::System.Data.DataColumn("AdvisorType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAdvisorType);
                this.columnDataSetID.AllowDBNull = true;
                this.columnDataSetID.Namespace = "";
            }

            public AdvisorRow NewAdvisorRow() {
                return ((AdvisorRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AdvisorRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(AdvisorRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AdvisorRowChanged != null)) {
                    this.AdvisorRowChanged(this, new AdvisorRowChangeEvent(((AdvisorRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AdvisorRowChanging != null)) {
                    this.AdvisorRowChanging(this, new AdvisorRowChangeEvent(((AdvisorRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AdvisorRowDeleted != null)) {
                    this.AdvisorRowDeleted(this, new AdvisorRowChangeEvent(((AdvisorRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AdvisorRowDeleting != null)) {
                    this.AdvisorRowDeleting(this, new AdvisorRowChangeEvent(((AdvisorRow)(e.Row)), e.Action));
                }
            }

            public void RemoveAdvisorRow(AdvisorRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class AdvisorRow : global::System.Data.DataRow {

            private AdvisorDataTable tableAdvisor;

            internal AdvisorRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAdvisor = ((AdvisorDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableAdvisor.DataSetIDColumn]));
                }
                set {
                    this[this.tableAdvisor.DataSetIDColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableAdvisor.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdvisor.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableAdvisor.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdvisor.EndDateColumn] = value;
                }
            }

            public string Activity {
                get {
                    try {
                        return ((string)(this[this.tableAdvisor.ActivityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdvisor.ActivityColumn] = value;
                }
            }

            public string ActivityContact {
                get {
                    try {
                        return ((string)(this[this.tableAdvisor.ActivityContactColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdvisor.ActivityContactColumn] = value;
                }
            }

            public string AdvisorType {
                get {
                    try {
                        return ((string)(this[this.tableAdvisor.AdvisorTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdvisor.AdvisorTypeColumn] = value;
                }
            }

            public CompanyRow CompanyRow {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_Advisor"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_Advisor"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRow {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_Advisor"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_Advisor"]);
                }
            }

            public SoleTradeRow SoleTradeRow {
                get {
                    return ((SoleTradeRow)(this.GetParentRow(this.Table.ParentRelations["SoleTrade_Advisor"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SoleTrade_Advisor"]);
                }
            }

            public UnincorporatedPartnershipRow UnincorporatedPartnershipRow {
                get {
                    return ((UnincorporatedPartnershipRow)(this.GetParentRow(this.Table.ParentRelations["UnincorporatedPartnership_Advisor"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["UnincorporatedPartnership_Advisor"]);
                }
            }

            public ActivityContactRow ActivityContactRow {
                get {
                    return ((ActivityContactRow)(this.GetParentRow(this.Table.ParentRelations["ActivityContact_Advisor"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ActivityContact_Advisor"]);
                }
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableAdvisor.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableAdvisor.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableAdvisor.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableAdvisor.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsActivityNull() {
                return this.IsNull(this.tableAdvisor.ActivityColumn);
            }

            public void SetActivityNull() {
                this[this.tableAdvisor.ActivityColumn] = global::System.Convert.DBNull;
            }

            public bool IsActivityContactNull() {
                return this.IsNull(this.tableAdvisor.ActivityContactColumn);
            }

            public void SetActivityContactNull() {
                this[this.tableAdvisor.ActivityContactColumn] = global::System.Convert.DBNull;
            }

            public bool IsAdvisorTypeNull() {
                return this.IsNull(this.tableAdvisor.AdvisorTypeColumn);
            }

            public void SetAdvisorTypeNull() {
                this[this.tableAdvisor.AdvisorTypeColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class AdvisorRowChangeEvent : global::System.EventArgs {

            private AdvisorRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public AdvisorRowChangeEvent(AdvisorRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public AdvisorRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class GarrirelAccountingPeriodDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnEntityID;

            private global::System.Data.DataColumn columnDateModified;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnTrade;

            public event GarrirelAccountingPeriodRowChangeEventHandler GarrirelAccountingPeriodRowChanged;

            public event GarrirelAccountingPeriodRowChangeEventHandler GarrirelAccountingPeriodRowChanging;

            public event GarrirelAccountingPeriodRowChangeEventHandler GarrirelAccountingPeriodRowDeleted;

            public event GarrirelAccountingPeriodRowChangeEventHandler GarrirelAccountingPeriodRowDeleting;

            internal GarrirelAccountingPeriodDataTable() : 
                    base("GarrirelAccountingPeriod") {
                this.InitClass();
            }

            internal GarrirelAccountingPeriodDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn TradeColumn {
                get {
                    return this.columnTrade;
                }
            }

            public GarrirelAccountingPeriodRow this[int index] {
                get {
                    return ((GarrirelAccountingPeriodRow)(this.Rows[index]));
                }
            }

            public void AddGarrirelAccountingPeriodRow(GarrirelAccountingPeriodRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                GarrirelAccountingPeriodDataTable cln = ((GarrirelAccountingPeriodDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new GarrirelAccountingPeriodDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnEntityID = base.Columns["EntityID"];
                this.columnDateModified = base.Columns["DateModified"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnTrade = base.Columns["Trade"];
            }

            private void InitClass() {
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
                this.columnTrade = new global::System.Data.DataColumn("Trade", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrade);
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            public GarrirelAccountingPeriodRow NewGarrirelAccountingPeriodRow() {
                return ((GarrirelAccountingPeriodRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new GarrirelAccountingPeriodRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(GarrirelAccountingPeriodRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.GarrirelAccountingPeriodRowChanged != null)) {
                    this.GarrirelAccountingPeriodRowChanged(this, new GarrirelAccountingPeriodRowChangeEvent(((GarrirelAccountingPeriodRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.GarrirelAccountingPeriodRowChanging != null)) {
                    this.GarrirelAccountingPeriodRowChanging(this, new GarrirelAccountingPeriodRowChangeEvent(((GarrirelAccountingPeriodRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.GarrirelAccountingPeriodRowDeleted != null)) {
                    this.GarrirelAccountingPeriodRowDeleted(this, new GarrirelAccountingPeriodRowChangeEvent(((GarrirelAccountingPeriodRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.GarrirelAccountingPeriodRowDeleting != null)) {
                    this.GarrirelAccountingPeriodRowDeleting(this, new GarrirelAccountingPeriodRowChangeEvent(((GarrirelAccountingPeriodRow)(e.Row)), e.Action));
                }
            }

            public void RemoveGarrirelAccountingPeriodRow(GarrirelAccountingPeriodRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class GarrirelAccountingPeriodRow : global::System.Data.DataRow {

            private GarrirelAccountingPeriodDataTable tableGarrirelAccountingPeriod;

            internal GarrirelAccountingPeriodRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableGarrirelAccountingPeriod = ((GarrirelAccountingPeriodDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableGarrirelAccountingPeriod.DataSetIDColumn]));
                }
                set {
                    this[this.tableGarrirelAccountingPeriod.DataSetIDColumn] = value;
                }
            }

            public string EntityID {
                get {
                    try {
                        return ((string)(this[this.tableGarrirelAccountingPeriod.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGarrirelAccountingPeriod.EntityIDColumn] = value;
                }
            }

            public System.DateTime DateModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableGarrirelAccountingPeriod.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGarrirelAccountingPeriod.DateModifiedColumn] = value;
                }
            }

            public System.DateTime StartDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableGarrirelAccountingPeriod.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGarrirelAccountingPeriod.StartDateColumn] = value;
                }
            }

            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableGarrirelAccountingPeriod.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGarrirelAccountingPeriod.EndDateColumn] = value;
                }
            }

            public string Trade {
                get {
                    try {
                        return ((string)(this[this.tableGarrirelAccountingPeriod.TradeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGarrirelAccountingPeriod.TradeColumn] = value;
                }
            }

            public TradeRow TradeRow {
                get {
                    return ((TradeRow)(this.GetParentRow(this.Table.ParentRelations["Trade_GarrirelAccountingPeriod"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Trade_GarrirelAccountingPeriod"]);
                }
            }

            public bool IsEntityIDNull() {
                return this.IsNull(this.tableGarrirelAccountingPeriod.EntityIDColumn);
            }

            public void SetEntityIDNull() {
                this[this.tableGarrirelAccountingPeriod.EntityIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateModifiedNull() {
                return this.IsNull(this.tableGarrirelAccountingPeriod.DateModifiedColumn);
            }

            public void SetDateModifiedNull() {
                this[this.tableGarrirelAccountingPeriod.DateModifiedColumn] = global::System.Convert.DBNull;
            }

            public bool IsStartDateNull() {
                return this.IsNull(this.tableGarrirelAccountingPeriod.StartDateColumn);
            }

            public void SetStartDateNull() {
                this[this.tableGarrirelAccountingPeriod.StartDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsEndDateNull() {
                return this.IsNull(this.tableGarrirelAccountingPeriod.EndDateColumn);
            }

            public void SetEndDateNull() {
                this[this.tableGarrirelAccountingPeriod.EndDateColumn] = global::System.Convert.DBNull;
            }

            public bool IsTradeNull() {
                return this.IsNull(this.tableGarrirelAccountingPeriod.TradeColumn);
            }

            public void SetTradeNull() {
                this[this.tableGarrirelAccountingPeriod.TradeColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class GarrirelAccountingPeriodRowChangeEvent : global::System.EventArgs {

            private GarrirelAccountingPeriodRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public GarrirelAccountingPeriodRowChangeEvent(GarrirelAccountingPeriodRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public GarrirelAccountingPeriodRow Row {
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
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class BankAccountDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnEntityID;

            private global::System.Data.DataColumn columnDateModified;

            private global::System.Data.DataColumn columnOwner;

            private global::System.Data.DataColumn columnFinancialInstitution;

            private global::System.Data.DataColumn columnAccountName;

            private global::System.Data.DataColumn columnAccountNumber;

            private global::System.Data.DataColumn columnSortCode;

            private global::System.Data.DataColumn columnIBAN;

            private global::System.Data.DataColumn columnBuildingSocietyReference;

            private global::System.Data.DataColumn columnUsage;

            public event BankAccountRowChangeEventHandler BankAccountRowChanged;

            public event BankAccountRowChangeEventHandler BankAccountRowChanging;

            public event BankAccountRowChangeEventHandler BankAccountRowDeleted;

            public event BankAccountRowChangeEventHandler BankAccountRowDeleting;

            internal BankAccountDataTable() : 
                    base("BankAccount") {
                this.InitClass();
            }

            internal BankAccountDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn OwnerColumn {
                get {
                    return this.columnOwner;
                }
            }

            internal global::System.Data.DataColumn FinancialInstitutionColumn {
                get {
                    return this.columnFinancialInstitution;
                }
            }

            internal global::System.Data.DataColumn AccountNameColumn {
                get {
                    return this.columnAccountName;
                }
            }

            internal global::System.Data.DataColumn AccountNumberColumn {
                get {
                    return this.columnAccountNumber;
                }
            }

            internal global::System.Data.DataColumn SortCodeColumn {
                get {
                    return this.columnSortCode;
                }
            }

            internal global::System.Data.DataColumn IBANColumn {
                get {
                    return this.columnIBAN;
                }
            }

            internal global::System.Data.DataColumn BuildingSocietyReferenceColumn {
                get {
                    return this.columnBuildingSocietyReference;
                }
            }

            internal global::System.Data.DataColumn UsageColumn {
                get {
                    return this.columnUsage;
                }
            }

            public BankAccountRow this[int index] {
                get {
                    return ((BankAccountRow)(this.Rows[index]));
                }
            }

            public void AddBankAccountRow(BankAccountRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                BankAccountDataTable cln = ((BankAccountDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new BankAccountDataTable();
            }

            internal void InitVars() {
                this.columnDataSetID = base.Columns["DataSetID"];
                this.columnEntityID = base.Columns["EntityID"];
                this.columnDateModified = base.Columns["DateModified"];
                this.columnOwner = base.Columns["Owner"];
                this.columnFinancialInstitution = base.Columns["FinancialInstitution"];
                this.columnAccountName = base.Columns["AccountName"];
                this.columnAccountNumber = base.Columns["AccountNumber"];
                this.columnSortCode = base.Columns["SortCode"];
                this.columnIBAN = base.Columns["IBAN"];
                this.columnBuildingSocietyReference = base.Columns["BuildingSocietyReference"];
                this.columnUsage = base.Columns["Usage"];
            }

            private void InitClass() {
                this.columnDataSetID = new global::System.Data.DataColumn("DataSetID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDataSetID);
                this.columnEntityID = new global::System.Data.DataColumn("EntityID", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnEntityID);
                this.columnDateModified = new global::System.Data.DataColumn("DateModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnDateModified);
                this.columnOwner = new global::System.Data.DataColumn("Owner", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwner);
                this.columnFinancialInstitution = new global::System.Data.DataColumn("FinancialInstitution", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFinancialInstitution);
                this.columnAccountName = new global::System.Data.DataColumn("AccountName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAccountName);
                this.columnAccountNumber = new global::System.Data.DataColumn("AccountNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAccountNumber);
                this.columnSortCode = new global::System.Data.DataColumn("SortCode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSortCode);
                this.columnIBAN = new global::System.Data.DataColumn("IBAN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIBAN);
                this.columnBuildingSocietyReference = new global::System.Data.DataColumn("BuildingSocietyReference", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuildingSocietyReference);
                this.columnUsage = new global::System.Data.DataColumn("Usage", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUsage);
                this.columnDataSetID.AllowDBNull = true;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            public BankAccountRow NewBankAccountRow() {
                return ((BankAccountRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BankAccountRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(BankAccountRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.BankAccountRowChanged != null)) {
                    this.BankAccountRowChanged(this, new BankAccountRowChangeEvent(((BankAccountRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.BankAccountRowChanging != null)) {
                    this.BankAccountRowChanging(this, new BankAccountRowChangeEvent(((BankAccountRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.BankAccountRowDeleted != null)) {
                    this.BankAccountRowDeleted(this, new BankAccountRowChangeEvent(((BankAccountRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.BankAccountRowDeleting != null)) {
                    this.BankAccountRowDeleting(this, new BankAccountRowChangeEvent(((BankAccountRow)(e.Row)), e.Action));
                }
            }

            public void RemoveBankAccountRow(BankAccountRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class BankAccountRow : global::System.Data.DataRow {

            private BankAccountDataTable tableBankAccount;

            internal BankAccountRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBankAccount = ((BankAccountDataTable)(this.Table));
            }

            public string DataSetID {
                get {
                    return ((string)(this[this.tableBankAccount.DataSetIDColumn]));
                }
                set {
                    this[this.tableBankAccount.DataSetIDColumn] = value;
                }
            }

            public string EntityID {
                get {
                    try {
                        return ((string)(this[this.tableBankAccount.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBankAccount.EntityIDColumn] = value;
                }
            }

            public System.DateTime DateModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableBankAccount.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBankAccount.DateModifiedColumn] = value;
                }
            }

            public string Owner {
                get {
                    try {
                        return ((string)(this[this.tableBankAccount.OwnerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBankAccount.OwnerColumn] = value;
                }
            }

            public string FinancialInstitution {
                get {
                    try {
                        return ((string)(this[this.tableBankAccount.FinancialInstitutionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBankAccount.FinancialInstitutionColumn] = value;
                }
            }

            public string AccountName {
                get {
                    try {
                        return ((string)(this[this.tableBankAccount.AccountNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBankAccount.AccountNameColumn] = value;
                }
            }

            public int AccountNumber {
                get {
                    try {
                        return ((int)(this[this.tableBankAccount.AccountNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBankAccount.AccountNumberColumn] = value;
                }
            }

            public int SortCode {
                get {
                    try {
                        return ((int)(this[this.tableBankAccount.SortCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBankAccount.SortCodeColumn] = value;
                }
            }

            public string IBAN {
                get {
                    try {
                        return ((string)(this[this.tableBankAccount.IBANColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBankAccount.IBANColumn] = value;
                }
            }

            public string BuildingSocietyReference {
                get {
                    try {
                        return ((string)(this[this.tableBankAccount.BuildingSocietyReferenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBankAccount.BuildingSocietyReferenceColumn] = value;
                }
            }

            public int Usage {
                get {
                    try {
                        return ((int)(this[this.tableBankAccount.UsageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBankAccount.UsageColumn] = value;
                }
            }

            public CompanyRow CompanyRow {
                get {
                    return ((CompanyRow)(this.GetParentRow(this.Table.ParentRelations["Company_BankAccount"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Company_BankAccount"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRowByFinancialInstitution_BankAccount {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_BankAccount"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_BankAccount"]);
                }
            }

            public SoleTradeRow SoleTradeRow {
                get {
                    return ((SoleTradeRow)(this.GetParentRow(this.Table.ParentRelations["SoleTrade_BankAccount"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SoleTrade_BankAccount"]);
                }
            }

            public UnincorporatedPartnershipRow UnincorporatedPartnershipRow {
                get {
                    return ((UnincorporatedPartnershipRow)(this.GetParentRow(this.Table.ParentRelations["UnincorporatedPartnership_BankAccount"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["UnincorporatedPartnership_BankAccount"]);
                }
            }

            public PersonRow PersonRow {
                get {
                    return ((PersonRow)(this.GetParentRow(this.Table.ParentRelations["Person_BankAccount"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Person_BankAccount"]);
                }
            }

            public FinancialInstitutionRow FinancialInstitutionRowByFinancialInstitution_BankAccount2 {
                get {
                    return ((FinancialInstitutionRow)(this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_BankAccount2"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_BankAccount2"]);
                }
            }

            public bool IsEntityIDNull() {
                return this.IsNull(this.tableBankAccount.EntityIDColumn);
            }

            public void SetEntityIDNull() {
                this[this.tableBankAccount.EntityIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsDateModifiedNull() {
                return this.IsNull(this.tableBankAccount.DateModifiedColumn);
            }

            public void SetDateModifiedNull() {
                this[this.tableBankAccount.DateModifiedColumn] = global::System.Convert.DBNull;
            }

            public bool IsOwnerNull() {
                return this.IsNull(this.tableBankAccount.OwnerColumn);
            }

            public void SetOwnerNull() {
                this[this.tableBankAccount.OwnerColumn] = global::System.Convert.DBNull;
            }

            public bool IsFinancialInstitutionNull() {
                return this.IsNull(this.tableBankAccount.FinancialInstitutionColumn);
            }

            public void SetFinancialInstitutionNull() {
                this[this.tableBankAccount.FinancialInstitutionColumn] = global::System.Convert.DBNull;
            }

            public bool IsAccountNameNull() {
                return this.IsNull(this.tableBankAccount.AccountNameColumn);
            }

            public void SetAccountNameNull() {
                this[this.tableBankAccount.AccountNameColumn] = global::System.Convert.DBNull;
            }

            public bool IsAccountNumberNull() {
                return this.IsNull(this.tableBankAccount.AccountNumberColumn);
            }

            public void SetAccountNumberNull() {
                this[this.tableBankAccount.AccountNumberColumn] = global::System.Convert.DBNull;
            }

            public bool IsSortCodeNull() {
                return this.IsNull(this.tableBankAccount.SortCodeColumn);
            }

            public void SetSortCodeNull() {
                this[this.tableBankAccount.SortCodeColumn] = global::System.Convert.DBNull;
            }

            public bool IsIBANNull() {
                return this.IsNull(this.tableBankAccount.IBANColumn);
            }

            public void SetIBANNull() {
                this[this.tableBankAccount.IBANColumn] = global::System.Convert.DBNull;
            }

            public bool IsBuildingSocietyReferenceNull() {
                return this.IsNull(this.tableBankAccount.BuildingSocietyReferenceColumn);
            }

            public void SetBuildingSocietyReferenceNull() {
                this[this.tableBankAccount.BuildingSocietyReferenceColumn] = global::System.Convert.DBNull;
            }

            public bool IsUsageNull() {
                return this.IsNull(this.tableBankAccount.UsageColumn);
            }

            public void SetUsageNull() {
                this[this.tableBankAccount.UsageColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class BankAccountRowChangeEvent : global::System.EventArgs {

            private BankAccountRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public BankAccountRowChangeEvent(BankAccountRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public BankAccountRow Row {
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
        public partial class TradeDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnDataSetID;

            private global::System.Data.DataColumn columnEntityID;

            private global::System.Data.DataColumn columnDateModified;

            private global::System.Data.DataColumn columnStartDate;

            private global::System.Data.DataColumn columnEndDate;

            private global::System.Data.DataColumn columnActivity;

            private global::System.Data.DataColumn columnTradingName;

            private global::System.Data.DataColumn columnTradeAddress;

            private global::System.Data.DataColumn columnSICNumber;

            private global::System.Data.DataColumn columnSICDescription;

            private global::System.Data.DataColumn columnNumberOfEmployees;

            private global::System.Data.DataColumn columnBusinessDescription;

            private TradeRowChangeEventHandler tradeRowChangedHandler;

            private TradeRowChangeEventHandler tradeRowChangingHandler;

            private TradeRowChangeEventHandler tradeRowDeletedHandler;

            private TradeRowChangeEventHandler tradeRowDeletingHandler;

            internal TradeDataTable() : 
                    base("Trade") {
                this.InitClass();
            }

            internal TradeDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn ActivityColumn {
                get {
                    return this.columnActivity;
                }
            }

            internal global::System.Data.DataColumn TradingNameColumn {
                get {
                    return this.columnTradingName;
                }
            }

            internal global::System.Data.DataColumn TradeAddressColumn {
                get {
                    return this.columnTradeAddress;
                }
            }

            internal global::System.Data.DataColumn SICNumberColumn {
                get {
                    return this.columnSICNumber;
                }
            }

            internal global::System.Data.DataColumn SICDescriptionColumn {
                get {
                    return this.columnSICDescription;
                }
            }

            internal global::System.Data.DataColumn NumberOfEmployeesColumn {
                get {
                    return this.columnNumberOfEmployees;
                }
            }

        }

        public partial class FinancialInstitutionDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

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

            private global::System.Data.DataColumn columnRegisteredNumber;

            private global::System.Data.DataColumn columnRegistrationDate;

            private global::System.Data.DataColumn columnCountryOfRegistration;

            private global::System.Data.DataColumn columnCompaniesHouseReference;

            private global::System.Data.DataColumn columnRegisteredAddress;

            private global::System.Data.DataColumn columnBusinessSize;

            private global::System.Data.DataColumn columnBusinessStatus;

            private global::System.Data.DataColumn columnLegalName;

            private global::System.Data.DataColumn columnIsPublic;

            private global::System.Data.DataColumn columnHasLimitedLiability;

            private global::System.Data.DataColumn columnIsGuaranteed;

            private global::System.Data.DataColumn columnIsSection30Exempt;

            private global::System.Data.DataColumn columnHasShares;

            private global::System.Data.DataColumn columnIsHoldingCompany;

            private global::System.Data.DataColumn columnUniqueTaxReference;

            private global::System.Data.DataColumn columnSortCode;

            private global::System.Data.DataColumn columnClientCode;

            private global::System.Data.DataColumn columnIsClient;

            public event FinancialInstitutionRowChangeEventHandler FinancialInstitutionRowChanged;

            public event FinancialInstitutionRowChangeEventHandler FinancialInstitutionRowChanging;

            public event FinancialInstitutionRowChangeEventHandler FinancialInstitutionRowDeleted;

            public event FinancialInstitutionRowChangeEventHandler FinancialInstitutionRowDeleting;

            internal FinancialInstitutionDataTable() : 
                    base("FinancialInstitution") {
                this.InitClass();
            }

            internal FinancialInstitutionDataTable(global::System.Data.DataTable table) : 
                    base(table.TableName) {
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    base.Namespace = table.Namespace;
                }
                base.Prefix = table.Prefix;
                base.MinimumCapacity = table.MinimumCapacity;
                base.DisplayExpression = table.DisplayExpression;
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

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

            internal global::System.Data.DataColumn RegisteredNumberColumn {
                get {
                    return this.columnRegisteredNumber;
                }
            }

            internal global::System.Data.DataColumn RegistrationDateColumn {
                get {
                    return this.columnRegistrationDate;
                }
            }

            internal global::System.Data.DataColumn CountryOfRegistrationColumn {
                get {
                    return this.columnCountryOfRegistration;
                }
            }

            internal global::System.Data.DataColumn CompaniesHouseReferenceColumn {
                get {
                    return this.columnCompaniesHouseReference;
                }
            }

            internal global::System.Data.DataColumn RegisteredAddressColumn {
                get {
                    return this.columnRegisteredAddress;
                }
            }

            internal global::System.Data.DataColumn BusinessSizeColumn {
                get {
                    return this.columnBusinessSize;
                }
            }

            internal global::System.Data.DataColumn BusinessStatusColumn {
                get {
                    return this.columnBusinessStatus;
                }
            }

            internal global::System.Data.DataColumn LegalNameColumn {
                get {
                    return this.columnLegalName;
                }
            }

            internal global::System.Data.DataColumn IsPublicColumn {
                get {
                    return this.columnIsPublic;
                }
            }

            internal global::System.Data.DataColumn HasLimitedLiabilityColumn {
                get {
                    return this.columnHasLimitedLiability;
                }
            }

            internal global::System.Data.DataColumn IsGuaranteedColumn {
                get {
                    return this.columnIsGuaranteed;
                }
            }

            internal global::System.Data.DataColumn IsSection30ExemptColumn {
                get {
                    return this.columnIsSection30Exempt;
                }
            }

            internal global::System.Data.DataColumn HasSharesColumn {
                get {
                    return this.columnHasShares;
                }
            }

            internal global::System.Data.DataColumn IsHoldingCompanyColumn {
                get {
                    return this.columnIsHoldingCompany;
                }
            }

            internal global::System.Data.DataColumn UniqueTaxReferenceColumn {
                get {
                    return this.columnUniqueTaxReference;
                }
            }

            internal global::System.Data.DataColumn SortCodeColumn {
                get {
                    return this.columnSortCode;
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

            public FinancialInstitutionRow this[int index] {
                get {
                    return ((FinancialInstitutionRow)(this.Rows[index]));
                }
            }

            public void AddFinancialInstitutionRow(FinancialInstitutionRow row) {
                this.Rows.Add(row);
            }

            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                FinancialInstitutionDataTable cln = ((FinancialInstitutionDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new FinancialInstitutionDataTable();
            }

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
                this.columnRegisteredNumber = base.Columns["RegisteredNumber"];
                this.columnRegistrationDate = base.Columns["RegistrationDate"];
                this.columnCountryOfRegistration = base.Columns["CountryOfRegistration"];
                this.columnCompaniesHouseReference = base.Columns["CompaniesHouseReference"];
                this.columnRegisteredAddress = base.Columns["RegisteredAddress"];
                this.columnBusinessSize = base.Columns["BusinessSize"];
                this.columnBusinessStatus = base.Columns["BusinessStatus"];
                this.columnLegalName = base.Columns["LegalName"];
                this.columnIsPublic = base.Columns["IsPublic"];
                this.columnHasLimitedLiability = base.Columns["HasLimitedLiability"];
                this.columnIsGuaranteed = base.Columns["IsGuaranteed"];
                this.columnIsSection30Exempt = base.Columns["IsSection30Exempt"];
                this.columnHasShares = base.Columns["HasShares"];
                this.columnIsHoldingCompany = base.Columns["IsHoldingCompany"];
                this.columnUniqueTaxReference = base.Columns["UniqueTaxReference"];
                this.columnSortCode = base.Columns["SortCode"];
                this.columnClientCode = base.Columns["ClientCode"];
                this.columnIsClient = base.Columns["IsClient"];
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class FinancialInstitutionRowChangeEvent : global::System.EventArgs {

            private FinancialInstitutionRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public FinancialInstitutionRowChangeEvent(FinancialInstitutionRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public FinancialInstitutionRow Row {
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

    }
}