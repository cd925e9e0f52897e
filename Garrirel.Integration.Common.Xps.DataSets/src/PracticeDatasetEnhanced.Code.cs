/*
 * Strongly typed ADO.NET tables and rows for trade records and activity contacts, nested in a
 * dataset class. Each table class creates its columns in InitClass, or looks them up by name in
 * InitVars after cloning. It tells DataTable which row class to build through NewRowFromBuilder
 * and GetRowType, and re-raises DataTable's change and delete notifications as typed events. Row
 * classes keep a reference to their owning table from construction and read and write cells
 * through that table's cached column fields. Reading a DBNull cell through a property throws
 * StrongTypingException, except for DataSetID. TradeRow also reaches related rows through parent
 * and child relations found by name on its table.
 */
using System;
using System.Collections.Generic;
using System.Data ;
namespace Garrirel.Integration.Common.Xps.DataSets
{
	public partial class PracticeDataSet 
	{

        public partial class TradeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Exposed internally so TradeRow can index cells by DataColumn object instead of by
            /// name; it is null until InitClass or InitVars has assigned the field.
            /// </summary>
            internal DataColumn BusinessDescriptionColumn
            {
                get { return this.columnBusinessDescription; }
            }

            /// <summary>
            /// Casts the untyped row at that position; an index outside 0..Rows.Count-1 throws from
            /// the Rows collection before the cast runs.
            /// </summary>
            public TradeRow this[int index]
            {
                get { return (TradeRow)this.Rows[index]; }
            }

            /// <summary>
            /// Custom add/remove accessors over a private delegate field, marked Synchronized so
            /// subscribing and unsubscribing lock on the table instance; OnRowChanged reads the
            /// same field to raise the event.
            /// </summary>
            public event TradeRowChangeEventHandler TradeRowChanged
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { this.tradeRowChangedHandler += value; }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove { this.tradeRowChangedHandler -= value; }
            }

            public event TradeRowChangeEventHandler TradeRowChanging
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { this.tradeRowChangingHandler += value; }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove { this.tradeRowChangingHandler -= value; }
            }

            public event TradeRowChangeEventHandler TradeRowDeleted
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { this.tradeRowDeletedHandler += value; }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove { this.tradeRowDeletedHandler -= value; }
            }

            public event TradeRowChangeEventHandler TradeRowDeleting
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { this.tradeRowDeletingHandler += value; }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove { this.tradeRowDeletingHandler -= value; }
            }

            /// <summary>
            /// Adds an already built row, normally one from NewTradeRow; the row must belong to
            /// this table, and a null DataSetID is rejected because that column disallows DBNull.
            /// </summary>
            public void AddTradeRow(TradeRow row)
            {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Values are matched to columns by position, not by parameter name, so the array order
            /// must track the column order laid down in InitClass. Passing null for either parent
            /// row throws when its first column is read.
            /// </summary>
            public TradeRow AddTradeRow(string DataSetID, string EntityID, DateTime DateModified, DateTime StartDate, DateTime EndDate, CompanyRow parentCompanyRowByCompany_Trade, string TradingName, PostalContactRow parentPostalContactRowByPostalContact_Trade, int SICNumber, string SICDescription, int NumberOfEmployees, string BusinessDescription)
            {
                // NewRow goes through NewRowFromBuilder, so the object really is a TradeRow and
                // the cast holds.
                TradeRow rowTradeRow = (TradeRow)this.NewRow();
                // Twelve values fill the twelve columns in order. The sixth value (index 5) is the
                // company row's first cell and lands in the Activity column, and the eighth (index
                // 7) is the postal contact row's first cell and lands in TradeAddress. SICNumber
                // is ninth and NumberOfEmployees eleventh, matching their int columns.
                rowTradeRow.ItemArray = new object[] {
                        DataSetID,
                        EntityID,
                        DateModified,
                        StartDate,
                        EndDate,
                        parentCompanyRowByCompany_Trade[0],
                        TradingName,
                        parentPostalContactRowByPostalContact_Trade[0],
                        SICNumber,
                        SICDescription,
                        NumberOfEmployees,
                        BusinessDescription};
                // Adding applies the table's constraints, such as the non-null DataSetID, and
                // raises the changing and changed events with action Add.
                this.Rows.Add(rowTradeRow);
                return rowTradeRow;
            }

            /// <summary>
            /// Supports foreach over the table; items come back typed as object and must be cast to
            /// TradeRow.
            /// </summary>
            public System.Collections.IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            /// <summary>
            /// base.Clone builds the new table through CreateInstance and copies the schema;
            /// InitVars then points the cached column fields at the clone's own columns. Without
            /// that step, row accessors on the clone would not read the clone's columns.
            /// </summary>
            public override DataTable Clone()
            {
                TradeDataTable cln = (TradeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Used by DataTable when it needs a blank table of the same class, as in Clone, so
            /// copies stay TradeDataTable and keep the typed members.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new TradeDataTable();
            }

            /// <summary>
            /// Binds each cached field by column name. DataColumnCollection returns null for an
            /// absent name, so a renamed or missing column leaves its field null and only fails
            /// later, when a row property uses it.
            /// </summary>
            internal void InitVars()
            {
                // The names here must match those created in InitClass exactly, or clones lose
                // their bindings.
                this.columnDataSetID = this.Columns["DataSetID"];
                this.columnEntityID = this.Columns["EntityID"];
                this.columnDateModified = this.Columns["DateModified"];
                this.columnStartDate = this.Columns["StartDate"];
                this.columnEndDate = this.Columns["EndDate"];
                this.columnActivity = this.Columns["Activity"];
                this.columnTradingName = this.Columns["TradingName"];
                this.columnTradeAddress = this.Columns["TradeAddress"];
                this.columnSICNumber = this.Columns["SICNumber"];
                this.columnSICDescription = this.Columns["SICDescription"];
                this.columnNumberOfEmployees = this.Columns["NumberOfEmployees"];
                this.columnBusinessDescription = this.Columns["BusinessDescription"];
            }

            /// <summary>
            /// Column order here fixes the positional layout that AddTradeRow's ItemArray relies
            /// on. Fields are assigned before each Add so InitVars is not needed for a freshly
            /// built table.
            /// </summary>
            private void InitClass()
            {
                // The first three columns use MappingType.Attribute, so in XML they are written as
                // attributes of the Trade element rather than as child elements.
                this.columnDataSetID = new DataColumn("DataSetID", typeof(string), null, MappingType.Attribute);
                this.Columns.Add(this.columnDataSetID);
                this.columnEntityID = new DataColumn("EntityID", typeof(string), null, MappingType.Attribute);
                this.Columns.Add(this.columnEntityID);
                this.columnDateModified = new DataColumn("DateModified", typeof(DateTime), null, MappingType.Attribute);
                this.Columns.Add(this.columnDateModified);
                // From here on the columns are mapped as child elements; none of them sets
                // AllowDBNull, so they accept DBNull and their row properties pair with Is…Null
                // checks.
                this.columnStartDate = new DataColumn("StartDate", typeof(DateTime), null, MappingType.Element);
                this.Columns.Add(this.columnStartDate);
                this.columnEndDate = new DataColumn("EndDate", typeof(DateTime), null, MappingType.Element);
                this.Columns.Add(this.columnEndDate);
                this.columnActivity = new DataColumn("Activity", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnActivity);
                this.columnTradingName = new DataColumn("TradingName", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnTradingName);
                this.columnTradeAddress = new DataColumn("TradeAddress", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnTradeAddress);
                this.columnSICNumber = new DataColumn("SICNumber", typeof(int), null, MappingType.Element);
                this.Columns.Add(this.columnSICNumber);
                this.columnSICDescription = new DataColumn("SICDescription", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnSICDescription);
                this.columnNumberOfEmployees = new DataColumn("NumberOfEmployees", typeof(int), null, MappingType.Element);
                this.Columns.Add(this.columnNumberOfEmployees);
                this.columnBusinessDescription = new DataColumn("BusinessDescription", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnBusinessDescription);
                // DataSetID is the only column here that refuses DBNull; adding or editing a row
                // with it unset throws NoNullAllowedException.
                this.columnDataSetID.AllowDBNull = false;
                // An empty namespace is set explicitly for the three attribute-mapped columns, so
                // their XML attributes carry no namespace.
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }

            /// <summary>
            /// Creates a detached row with the table's schema and defaults; it joins the table only
            /// through AddTradeRow(row) or Rows.Add.
            /// </summary>
            public TradeRow NewTradeRow()
            {
                return (TradeRow)this.NewRow();
            }

            /// <summary>
            /// DataTable calls this for every new row, including rows loaded from data, which is
            /// why every row in Rows can be cast to TradeRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TradeRow(builder);
            }

            /// <summary>
            /// DataTable uses the reported type when it creates row arrays, for instance for
            /// GetChildRows results, so casts of those arrays to TradeRow[] succeed.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(TradeRow);
            }

            /// <summary>
            /// The base handler runs first, so handlers attached to the untyped RowChanged event
            /// see the change before TradeRowChanged subscribers.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (this.tradeRowChangedHandler != null)
                {
                    // Wraps the same row and action; the cast assumes every row in this table is a
                    // TradeRow, which NewRowFromBuilder ensures.
                    this.tradeRowChangedHandler(this, new TradeRowChangeEvent((TradeRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Raised before a change is committed; an exception thrown by a subscriber propagates
            /// out of the operation that caused the change.
            /// </summary>
            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (this.tradeRowChangingHandler != null)
                {
                    this.tradeRowChangingHandler(this, new TradeRowChangeEvent((TradeRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Fires after deletion, when the row's state is Deleted and reading its current values
            /// through the typed properties throws.
            /// </summary>
            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (this.tradeRowDeletedHandler != null)
                {
                    this.tradeRowDeletedHandler(this, new TradeRowChangeEvent((TradeRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Fires before deletion while the row's values are still readable.
            /// </summary>
            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (this.tradeRowDeletingHandler != null)
                {
                    this.tradeRowDeletingHandler(this, new TradeRowChangeEvent((TradeRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Removes the row from the collection outright, unlike Delete, which only marks it; a
            /// row not in the table makes the collection throw.
            /// </summary>
            public void RemoveTradeRow(TradeRow row)
            {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Typed wrapper over a row of TradeDataTable; each property indexes the row by a
        /// DataColumn taken from the owning table.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class TradeRow : DataRow
        {
            /// <summary>
            /// Cached at construction so property accessors do not have to cast Table on every
            /// call.
            /// </summary>
            private TradeDataTable tableTrade;

            /// <summary>
            /// The builder comes from the table that creates the row, so Table is already a
            /// TradeDataTable here.
            /// </summary>
            internal TradeRow(DataRowBuilder rb) : base(rb)
            {
                this.tableTrade = (TradeDataTable)this.Table;
            }

            /// <summary>
            /// No try/catch here because the column disallows DBNull once a row is in the table;
            /// reading a detached row whose DataSetID is DBNull throws InvalidCastException as is.
            /// </summary>
            public string DataSetID
            {
                get { return (string)this[this.tableTrade.DataSetIDColumn]; }
                set { this[this.tableTrade.DataSetIDColumn] = value; }
            }

            /// <summary>
            /// Reading DBNull makes the string cast throw InvalidCastException, which is rethrown
            /// as StrongTypingException; check IsEntityIDNull first to avoid it.
            /// </summary>
            public string EntityID
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableTrade.EntityIDColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableTrade.EntityIDColumn] = value; }
            }

            /// <summary>
            /// A DBNull cell fails the unboxing cast to DateTime; callers that allow missing dates
            /// should test IsDateModifiedNull before reading.
            /// </summary>
            public DateTime DateModified
            {
                get
                {
                    try
                    {
                        return (DateTime)this[this.tableTrade.DateModifiedColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableTrade.DateModifiedColumn] = value; }
            }

            public DateTime StartDate
            {
                get
                {
                    try
                    {
                        return (DateTime)this[this.tableTrade.StartDateColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableTrade.StartDateColumn] = value; }
            }

            public DateTime EndDate
            {
                get
                {
                    try
                    {
                        return (DateTime)this[this.tableTrade.EndDateColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableTrade.EndDateColumn] = value; }
            }

            public string Activity
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableTrade.ActivityColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableTrade.ActivityColumn] = value; }
            }

            public string TradingName
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableTrade.TradingNameColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableTrade.TradingNameColumn] = value; }
            }

            public string TradeAddress
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableTrade.TradeAddressColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableTrade.TradeAddressColumn] = value; }
            }

            /// <summary>
            /// Unboxes the stored int; a DBNull cell throws StrongTypingException, so code reading
            /// optional SIC data should test IsSICNumberNull first.
            /// </summary>
            public int SICNumber
            {
                get
                {
                    try
                    {
                        return (int)this[this.tableTrade.SICNumberColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableTrade.SICNumberColumn] = value; }
            }

            public string SICDescription
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableTrade.SICDescriptionColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableTrade.SICDescriptionColumn] = value; }
            }

            public int NumberOfEmployees
            {
                get
                {
                    try
                    {
                        return (int)this[this.tableTrade.NumberOfEmployeesColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableTrade.NumberOfEmployeesColumn] = value; }
            }

            public string BusinessDescription
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableTrade.BusinessDescriptionColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableTrade.BusinessDescriptionColumn] = value; }
            }

            /// <summary>
            /// Looks up the relation by name on each access. GetParentRow returns null when no
            /// company row matches this row's key values. The setter copies the parent's key values
            /// into this row's linking columns.
            /// </summary>
            public CompanyRow CompanyRow
            {
                get { return (CompanyRow)this.GetParentRow(this.Table.ParentRelations["Company_Trade"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["Company_Trade"]); }
            }

            /// <summary>
            /// Same pattern as CompanyRow through a different named relation; each of the five
            /// parent properties depends on its relation name being present in ParentRelations.
            /// </summary>
            public FinancialInstitutionRow FinancialInstitutionRow
            {
                get { return (FinancialInstitutionRow)this.GetParentRow(this.Table.ParentRelations["FinancialInstitution_Trade"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FinancialInstitution_Trade"]); }
            }

            public SoleTradeRow SoleTradeRow
            {
                get { return (SoleTradeRow)this.GetParentRow(this.Table.ParentRelations["SoleTrade_Trade"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["SoleTrade_Trade"]); }
            }

            public UnincorporatedPartnershipRow UnincorporatedPartnershipRow
            {
                get { return (UnincorporatedPartnershipRow)this.GetParentRow(this.Table.ParentRelations["UnincorporatedPartnership_Trade"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["UnincorporatedPartnership_Trade"]); }
            }

            public PostalContactRow PostalContactRow
            {
                get { return (PostalContactRow)this.GetParentRow(this.Table.ParentRelations["PostalContact_Trade"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["PostalContact_Trade"]); }
            }

            /// <summary>
            /// Pairs with the EntityID getter: when this returns true, reading EntityID throws.
            /// </summary>
            public bool IsEntityIDNull()
            {
                return this.IsNull(this.tableTrade.EntityIDColumn);
            }

            /// <summary>
            /// Writes DBNull explicitly; assigning to the property only accepts a string, so this
            /// is the way to clear the value through the typed API.
            /// </summary>
            public void SetEntityIDNull()
            {
                this[this.tableTrade.EntityIDColumn] = Convert.DBNull;
            }

            public bool IsDateModifiedNull()
            {
                return this.IsNull(this.tableTrade.DateModifiedColumn);
            }

            public void SetDateModifiedNull()
            {
                this[this.tableTrade.DateModifiedColumn] = Convert.DBNull;
            }

            public bool IsStartDateNull()
            {
                return this.IsNull(this.tableTrade.StartDateColumn);
            }

            public void SetStartDateNull()
            {
                this[this.tableTrade.StartDateColumn] = Convert.DBNull;
            }

            public bool IsEndDateNull()
            {
                return this.IsNull(this.tableTrade.EndDateColumn);
            }

            public void SetEndDateNull()
            {
                this[this.tableTrade.EndDateColumn] = Convert.DBNull;
            }

            public bool IsActivityNull()
            {
                return this.IsNull(this.tableTrade.ActivityColumn);
            }

            public void SetActivityNull()
            {
                this[this.tableTrade.ActivityColumn] = Convert.DBNull;
            }

            public bool IsTradingNameNull()
            {
                return this.IsNull(this.tableTrade.TradingNameColumn);
            }

            public void SetTradingNameNull()
            {
                this[this.tableTrade.TradingNameColumn] = Convert.DBNull;
            }

            public bool IsTradeAddressNull()
            {
                return this.IsNull(this.tableTrade.TradeAddressColumn);
            }

            public void SetTradeAddressNull()
            {
                this[this.tableTrade.TradeAddressColumn] = Convert.DBNull;
            }

            /// <summary>
            /// DBNull check for the int column, where no sentinel value can stand for missing.
            /// </summary>
            public bool IsSICNumberNull()
            {
                return this.IsNull(this.tableTrade.SICNumberColumn);
            }

            public void SetSICNumberNull()
            {
                this[this.tableTrade.SICNumberColumn] = Convert.DBNull;
            }

            public bool IsSICDescriptionNull()
            {
                return this.IsNull(this.tableTrade.SICDescriptionColumn);
            }

            public void SetSICDescriptionNull()
            {
                this[this.tableTrade.SICDescriptionColumn] = Convert.DBNull;
            }

            public bool IsNumberOfEmployeesNull()
            {
                return this.IsNull(this.tableTrade.NumberOfEmployeesColumn);
            }

            public void SetNumberOfEmployeesNull()
            {
                this[this.tableTrade.NumberOfEmployeesColumn] = Convert.DBNull;
            }

            public bool IsBusinessDescriptionNull()
            {
                return this.IsNull(this.tableTrade.BusinessDescriptionColumn);
            }

            public void SetBusinessDescriptionNull()
            {
                this[this.tableTrade.BusinessDescriptionColumn] = Convert.DBNull;
            }

            /// <summary>
            /// GetChildRows on the named child relation returns the matching rows, an empty array
            /// when none match; the cast holds because the child table reports its own row type.
            /// </summary>
            public GarrirelAccountingPeriodRow[] GetGarrirelAccountingPeriodRows()
            {
                return (GarrirelAccountingPeriodRow[])this.GetChildRows(this.Table.ChildRelations["Trade_GarrirelAccountingPeriod"]);
            }
        }

        /// <summary>
        /// Immutable event data: row and action are set once in the constructor and exposed
        /// read-only.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class TradeRowChangeEvent : EventArgs
        {
            private TradeRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Receives the row and the DataRowAction from the table's On… override, such as Add,
            /// Change or Delete.
            /// </summary>
            public TradeRowChangeEvent(TradeRow row, DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            public TradeRow Row
            {
                get { return this.eventRow; }
            }

            public DataRowAction Action
            {
                get { return this.eventAction; }
            }
        }

        /// <summary>
        /// Same typed-table pattern as TradeDataTable, with field-like events and a column set of
        /// eight columns.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class ActivityContactDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Cached column references, set by InitClass for a new table or by InitVars after
            /// cloning; row accessors read them directly.
            /// </summary>
            private DataColumn columnDataSetID;

            private DataColumn columnDescription;

            private DataColumn columnContactType;

            private DataColumn columnContact;

            private DataColumn columnPerson;

            private DataColumn columnPosition;

            private DataColumn columnActivity;

            private DataColumn columnUsage;

            /// <summary>
            /// Creates the table named ActivityContact and builds its columns immediately.
            /// </summary>
            internal ActivityContactDataTable() : base("ActivityContact")
            {
                this.InitClass();
            }

            /// <summary>
            /// Copies table-level settings from an existing table but no columns; CaseSensitive,
            /// Locale and Namespace are copied only where the source differs from its dataset, so
            /// inherited values stay inherited. The source table must belong to a DataSet or
            /// reading DataSet's properties throws.
            /// </summary>
            internal ActivityContactDataTable(DataTable table) : base(table.TableName)
            {
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    this.CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared by their names as strings rather than by reference, so two
                // equal cultures count as the same.
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    this.Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    this.Namespace = table.Namespace;
                }
                // Prefix, MinimumCapacity and DisplayExpression are copied unconditionally, with
                // no comparison to the dataset.
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
                this.DisplayExpression = table.DisplayExpression;
            }

            /// <summary>
            /// Hidden from property grids; it reports Rows.Count, e.g. 2 after two
            /// AddActivityContactRow calls, and then this[1] returns the second row.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count
            {
                get { return this.Rows.Count; }
            }

            internal DataColumn DataSetIDColumn
            {
                get { return this.columnDataSetID; }
            }

            internal DataColumn DescriptionColumn
            {
                get { return this.columnDescription; }
            }

            internal DataColumn ContactTypeColumn
            {
                get { return this.columnContactType; }
            }

            internal DataColumn ContactColumn
            {
                get { return this.columnContact; }
            }

            internal DataColumn PersonColumn
            {
                get { return this.columnPerson; }
            }

            internal DataColumn PositionColumn
            {
                get { return this.columnPosition; }
            }

            internal DataColumn ActivityColumn
            {
                get { return this.columnActivity; }
            }

            internal DataColumn UsageColumn
            {
                get { return this.columnUsage; }
            }

            /// <summary>
            /// Typed positional access; valid indexes run from 0 to Count - 1.
            /// </summary>
            public ActivityContactRow this[int index]
            {
                get { return (ActivityContactRow)this.Rows[index]; }
            }

            /// <summary>
            /// Field-like events, so the compiler supplies the subscription accessors; the On…
            /// overrides raise them only when at least one handler is attached.
            /// </summary>
            public event ActivityContactRowChangeEventHandler ActivityContactRowChanged;

            public event ActivityContactRowChangeEventHandler ActivityContactRowChanging;

            public event ActivityContactRowChangeEventHandler ActivityContactRowDeleted;

            public event ActivityContactRowChangeEventHandler ActivityContactRowDeleting;

            /// <summary>
            /// Adds a prebuilt row such as one from NewActivityContactRow; DataSetID must be set or
            /// the add fails.
            /// </summary>
            public void AddActivityContactRow(ActivityContactRow row)
            {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Positions decide where values go. The fourth, fifth and seventh values are taken
            /// from the first cell of the postal contact, person and company rows; each parent row
            /// must be non-null or indexing throws.
            /// </summary>
            public ActivityContactRow AddActivityContactRow(string DataSetID, string Description, string ContactType, PostalContactRow parentPostalContactRowByPostalContact_ActivityContact, PersonRow parentPersonRowByPerson_ActivityContact, string Position, CompanyRow parentCompanyRowByCompany_Contact, int Usage)
            {
                ActivityContactRow rowActivityContactRow = (ActivityContactRow)this.NewRow();
                // Eight values fill the eight columns in InitClass order: the postal contact row's
                // first cell goes to Contact, the person row's to Person, the company row's to
                // Activity, and Usage must be an int.
                rowActivityContactRow.ItemArray = new object[] {
                        DataSetID,
                        Description,
                        ContactType,
                        parentPostalContactRowByPostalContact_ActivityContact[0],
                        parentPersonRowByPerson_ActivityContact[0],
                        Position,
                        parentCompanyRowByCompany_Contact[0],
                        Usage};
                // Constraints are checked and typed change events fire as the row is added.
                this.Rows.Add(rowActivityContactRow);
                return rowActivityContactRow;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            /// <summary>
            /// As in TradeDataTable, rebinding after base.Clone keeps the clone's cached columns
            /// pointing at its own columns.
            /// </summary>
            public override DataTable Clone()
            {
                ActivityContactDataTable cln = (ActivityContactDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Lets DataTable create same-type copies during cloning.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new ActivityContactDataTable();
            }

            /// <summary>
            /// Name lookups must match InitClass; an absent column leaves its field null.
            /// </summary>
            internal void InitVars()
            {
                this.columnDataSetID = this.Columns["DataSetID"];
                this.columnDescription = this.Columns["Description"];
                this.columnContactType = this.Columns["ContactType"];
                this.columnContact = this.Columns["Contact"];
                this.columnPerson = this.Columns["Person"];
                this.columnPosition = this.Columns["Position"];
                this.columnActivity = this.Columns["Activity"];
                this.columnUsage = this.Columns["Usage"];
            }

            /// <summary>
            /// Order here is the positional order AddActivityContactRow's array depends on.
            /// </summary>
            private void InitClass()
            {
                this.columnDataSetID = new DataColumn("DataSetID", typeof(string), null, MappingType.Attribute);
                this.Columns.Add(this.columnDataSetID);
                this.columnDescription = new DataColumn("Description", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnDescription);
                this.columnContactType = new DataColumn("ContactType", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnContactType);
                this.columnContact = new DataColumn("Contact", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnContact);
                this.columnPerson = new DataColumn("Person", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnPerson);
                this.columnPosition = new DataColumn("Position", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnPosition);
                this.columnActivity = new DataColumn("Activity", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnActivity);
                this.columnUsage = new DataColumn("Usage", typeof(int), null, MappingType.Element);
                this.Columns.Add(this.columnUsage);
                // DataSetID is the only required column in this table, and it is written as an XML
                // attribute with no namespace.
                this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                // New rows start with ContactType "Other", so the ContactType getter does not hit
                // DBNull unless the value is cleared afterwards.
                this.columnContactType.DefaultValue = "Other";
            }

            /// <summary>
            /// Returns a detached row already filled with column defaults, including the
            /// ContactType default.
            /// </summary>
            public ActivityContactRow NewActivityContactRow()
            {
                return (ActivityContactRow)this.NewRow();
            }

            /// <summary>
            /// Every row this table creates, including loaded ones, is an ActivityContactRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ActivityContactRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(ActivityContactRow);
            }

            /// <summary>
            /// The base event runs before the typed one; the cast relies on NewRowFromBuilder.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (this.ActivityContactRowChanged != null)
                {
                    this.ActivityContactRowChanged(this, new ActivityContactRowChangeEvent((ActivityContactRow)e.Row, e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (this.ActivityContactRowChanging != null)
                {
                    this.ActivityContactRowChanging(this, new ActivityContactRowChangeEvent((ActivityContactRow)e.Row, e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (this.ActivityContactRowDeleted != null)
                {
                    this.ActivityContactRowDeleted(this, new ActivityContactRowChangeEvent((ActivityContactRow)e.Row, e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (this.ActivityContactRowDeleting != null)
                {
                    this.ActivityContactRowDeleting(this, new ActivityContactRowChangeEvent((ActivityContactRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Removes the row entirely rather than marking it Deleted.
            /// </summary>
            public void RemoveActivityContactRow(ActivityContactRow row)
            {
                this.Rows.Remove(row);
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        public partial class ActivityContactRow : DataRow
        {
            /// <summary>
            /// Table reference taken once in the constructor and used by every property for its
            /// column lookup.
            /// </summary>
            private ActivityContactDataTable tableActivityContact;

            /// <summary>
            /// Runs for each row the table creates, so the cast to ActivityContactDataTable holds.
            /// </summary>
            internal ActivityContactRow(DataRowBuilder rb) : base(rb)
            {
                this.tableActivityContact = (ActivityContactDataTable)this.Table;
            }

            /// <summary>
            /// No DBNull wrapping: the column is required in the table, so only detached rows can
            /// hold DBNull here.
            /// </summary>
            public string DataSetID
            {
                get { return (string)this[this.tableActivityContact.DataSetIDColumn]; }
                set { this[this.tableActivityContact.DataSetIDColumn] = value; }
            }

            /// <summary>
            /// The string cast fails on DBNull and the failure is rethrown as StrongTypingException
            /// with the original as inner exception.
            /// </summary>
            public string Description
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableActivityContact.DescriptionColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableActivityContact.DescriptionColumn] = value; }
            }

            /// <summary>
            /// Normally holds "Other" or a value set later; it only throws if the cell was set to
            /// DBNull.
            /// </summary>
            public string ContactType
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableActivityContact.ContactTypeColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableActivityContact.ContactTypeColumn] = value; }
            }

            public string Contact
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableActivityContact.ContactColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableActivityContact.ContactColumn] = value; }
            }

            public string Person
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableActivityContact.PersonColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableActivityContact.PersonColumn] = value; }
            }

            public string Position
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableActivityContact.PositionColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableActivityContact.PositionColumn] = value; }
            }

            public string Activity
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableActivityContact.ActivityColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableActivityContact.ActivityColumn] = value; }
            }

            /// <summary>
            /// The unboxing cast to int throws on DBNull, and the exception is rethrown as
            /// StrongTypingException.
            /// </summary>
            public int Usage
            {
                get
                {
                    try
                    {
                        return (int)this[this.tableActivityContact.UsageColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableActivityContact.UsageColumn] = value; }
            }
        }
    }
}
