#pragma warning disable 1591
namespace Garrirel.Integration.Common.Xps.DataSets
{
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PracticeDataSet : global::System.Data.DataSet
    {
        public partial class FinancialInstitutionDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable
        {
            private void InitClass()
            {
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
	            this.columnSortCode = new global::System.Data.DataColumn("SortCode", typeof(int), null, global::System.Data.MappingType.Element);
	            base.Columns.Add(this.columnSortCode);
	            this.columnClientCode = new global::System.Data.DataColumn("ClientCode", typeof(string), null, global::System.Data.MappingType.Element);
	            base.Columns.Add(this.columnClientCode);
	            this.columnIsClient = new global::System.Data.DataColumn("IsClient", typeof(bool), null, global::System.Data.MappingType.Element);
	            base.Columns.Add(this.columnIsClient);
	            this.columnDataSetID.AllowDBNull = false;
                this.columnDataSetID.Namespace = "";
                this.columnEntityID.Namespace = "";
                this.columnDateModified.Namespace = "";
            }
            
            public FinancialInstitutionRow NewFinancialInstitutionRow()
            {
	            return ((FinancialInstitutionRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
	            return new FinancialInstitutionRow(builder);
            }
            
            protected override global::System.Type GetRowType()
            {
	            return typeof(FinancialInstitutionRow);
            }
            
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e)
            {
	            base.OnRowChanged(e);
	            if ((this.FinancialInstitutionRowChanged != null))
	            {
		            this.FinancialInstitutionRowChanged(this, new FinancialInstitutionRowChangeEvent(((FinancialInstitutionRow)(e.Row)), e.Action));
	            }
            }
            
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e)
            {
	            base.OnRowChanging(e);
	            if ((this.FinancialInstitutionRowChanging != null))
	            {
		            this.FinancialInstitutionRowChanging(this, new FinancialInstitutionRowChangeEvent(((FinancialInstitutionRow)(e.Row)), e.Action));
	            }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e)
            {
	            base.OnRowDeleted(e);
	            if ((this.FinancialInstitutionRowDeleted != null))
	            {
		            this.FinancialInstitutionRowDeleted(this, new FinancialInstitutionRowChangeEvent(((FinancialInstitutionRow)(e.Row)), e.Action));
	            }
            }
            
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e)
            {
	            base.OnRowDeleting(e);
	            if ((this.FinancialInstitutionRowDeleting != null))
	            {
		            this.FinancialInstitutionRowDeleting(this, new FinancialInstitutionRowChangeEvent(((FinancialInstitutionRow)(e.Row)), e.Action));
	            }
            }
            
            public void RemoveFinancialInstitutionRow(FinancialInstitutionRow row)
            {
	            this.Rows.Remove(row);
            }
        }

        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        public partial class FinancialInstitutionRow : global::System.Data.DataRow
        {
            
            private FinancialInstitutionDataTable tableFinancialInstitution;

            internal FinancialInstitutionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb)
            {
                this.tableFinancialInstitution = ((FinancialInstitutionDataTable)(this.Table));
            }

            public string DataSetID
            {
                get
                {
                    return ((string)(this[this.tableFinancialInstitution.DataSetIDColumn]));
                }
                set
                {
                    this[this.tableFinancialInstitution.DataSetIDColumn] = value;
                }
            }
            
            public string EntityID
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableFinancialInstitution.EntityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.EntityIDColumn] = value;
                }
            }
            
            public System.DateTime DateModified
            {
                get
                {
                    try
                    {
                        return ((global::System.DateTime)(this[this.tableFinancialInstitution.DateModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.DateModifiedColumn] = value;
                }
            }
            
            public System.DateTime StartDate
            {
                get
                {
                    try
                    {
                        return ((global::System.DateTime)(this[this.tableFinancialInstitution.StartDateColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.StartDateColumn] = value;
                }
            }
            
            public System.DateTime EndDate
            {
                get
                {
                    try
                    {
                        return ((global::System.DateTime)(this[this.tableFinancialInstitution.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.EndDateColumn] = value;
                }
            }
            
            public string ActivityName
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableFinancialInstitution.ActivityNameColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.ActivityNameColumn] = value;
                }
            }
            
            public string PrincipalActivity
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableFinancialInstitution.PrincipalActivityColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.PrincipalActivityColumn] = value;
                }
            }
            
            public int VATNumber
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableFinancialInstitution.VATNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.VATNumberColumn] = value;
                }
            }
            
            public int DUNSNumber
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableFinancialInstitution.DUNSNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.DUNSNumberColumn] = value;
                }
            }
            
            public bool IsCharity
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableFinancialInstitution.IsCharityColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.IsCharityColumn] = value;
                }
            }
            
            public int CharityNumber
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableFinancialInstitution.CharityNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.CharityNumberColumn] = value;
                }
            }
            
            public int NumberOfEmployees
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableFinancialInstitution.NumberOfEmployeesColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.NumberOfEmployeesColumn] = value;
                }
            }
            
            public int RegisteredNumber
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableFinancialInstitution.RegisteredNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.RegisteredNumberColumn] = value;
                }
            }
            
            public System.DateTime RegistrationDate
            {
                get
                {
                    try
                    {
                        return ((global::System.DateTime)(this[this.tableFinancialInstitution.RegistrationDateColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.RegistrationDateColumn] = value;
                }
            }
            
            public string CountryOfRegistration
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableFinancialInstitution.CountryOfRegistrationColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.CountryOfRegistrationColumn] = value;
                }
            }
            
            public string CompaniesHouseReference
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableFinancialInstitution.CompaniesHouseReferenceColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.CompaniesHouseReferenceColumn] = value;
                }
            }
            
            public string RegisteredAddress
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableFinancialInstitution.RegisteredAddressColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.RegisteredAddressColumn] = value;
                }
            }
            
            public string BusinessSize
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableFinancialInstitution.BusinessSizeColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.BusinessSizeColumn] = value;
                }
            }
            
            public string BusinessStatus
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableFinancialInstitution.BusinessStatusColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.BusinessStatusColumn] = value;
                }
            }
            
            public string LegalName
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableFinancialInstitution.LegalNameColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.LegalNameColumn] = value;
                }
            }
            
            public bool IsPublic
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableFinancialInstitution.IsPublicColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.IsPublicColumn] = value;
                }
            }
            
            public bool HasLimitedLiability
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableFinancialInstitution.HasLimitedLiabilityColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.HasLimitedLiabilityColumn] = value;
                }
            }
            
            public bool IsGuaranteed
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableFinancialInstitution.IsGuaranteedColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.IsGuaranteedColumn] = value;
                }
            }
            
            public bool IsSection30Exempt
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableFinancialInstitution.IsSection30ExemptColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.IsSection30ExemptColumn] = value;
                }
            }
            
            public bool HasShares
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableFinancialInstitution.HasSharesColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.HasSharesColumn] = value;
                }
            }
            
            public bool IsHoldingCompany
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableFinancialInstitution.IsHoldingCompanyColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.IsHoldingCompanyColumn] = value;
                }
            }
            
            public string UniqueTaxReference
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableFinancialInstitution.UniqueTaxReferenceColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.UniqueTaxReferenceColumn] = value;
                }
            }
            
            public int SortCode
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableFinancialInstitution.SortCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.SortCodeColumn] = value;
                }
            }
            
            public string ClientCode
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableFinancialInstitution.ClientCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.ClientCodeColumn] = value;
                }
            }
            
            public bool IsClient
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableFinancialInstitution.IsClientColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableFinancialInstitution.IsClientColumn] = value;
                }
            }
            
            public PostalContactRow PostalContactRow
            {
                get
                {
                    return ((PostalContactRow)(this.GetParentRow(this.Table.ParentRelations["PostalContact_FinancialInstitutions"])));
                }
                set
                {
                    this.SetParentRow(value, this.Table.ParentRelations["PostalContact_FinancialInstitutions"]);
                }
            }
            
            public bool IsEntityIDNull()
            {
                return this.IsNull(this.tableFinancialInstitution.EntityIDColumn);
            }
            
            public void SetEntityIDNull()
            {
                this[this.tableFinancialInstitution.EntityIDColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsDateModifiedNull()
            {
                return this.IsNull(this.tableFinancialInstitution.DateModifiedColumn);
            }
            
            public void SetDateModifiedNull()
            {
                this[this.tableFinancialInstitution.DateModifiedColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsStartDateNull()
            {
                return this.IsNull(this.tableFinancialInstitution.StartDateColumn);
            }
            
            public void SetStartDateNull()
            {
                this[this.tableFinancialInstitution.StartDateColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsEndDateNull()
            {
                return this.IsNull(this.tableFinancialInstitution.EndDateColumn);
            }
            
            public void SetEndDateNull()
            {
                this[this.tableFinancialInstitution.EndDateColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsActivityNameNull()
            {
                return this.IsNull(this.tableFinancialInstitution.ActivityNameColumn);
            }
            
            public void SetActivityNameNull()
            {
                this[this.tableFinancialInstitution.ActivityNameColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsPrincipalActivityNull()
            {
                return this.IsNull(this.tableFinancialInstitution.PrincipalActivityColumn);
            }
            
            public void SetPrincipalActivityNull()
            {
                this[this.tableFinancialInstitution.PrincipalActivityColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsVATNumberNull()
            {
                return this.IsNull(this.tableFinancialInstitution.VATNumberColumn);
            }
            
            public void SetVATNumberNull()
            {
                this[this.tableFinancialInstitution.VATNumberColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsDUNSNumberNull()
            {
                return this.IsNull(this.tableFinancialInstitution.DUNSNumberColumn);
            }
            
            public void SetDUNSNumberNull()
            {
                this[this.tableFinancialInstitution.DUNSNumberColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsIsCharityNull()
            {
                return this.IsNull(this.tableFinancialInstitution.IsCharityColumn);
            }
            
            public void SetIsCharityNull()
            {
                this[this.tableFinancialInstitution.IsCharityColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsCharityNumberNull()
            {
                return this.IsNull(this.tableFinancialInstitution.CharityNumberColumn);
            }
            
            public void SetCharityNumberNull()
            {
                this[this.tableFinancialInstitution.CharityNumberColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsNumberOfEmployeesNull()
            {
                return this.IsNull(this.tableFinancialInstitution.NumberOfEmployeesColumn);
            }
            
            public void SetNumberOfEmployeesNull()
            {
                this[this.tableFinancialInstitution.NumberOfEmployeesColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsRegisteredNumberNull()
            {
                return this.IsNull(this.tableFinancialInstitution.RegisteredNumberColumn);
            }
            
            public void SetRegisteredNumberNull()
            {
                this[this.tableFinancialInstitution.RegisteredNumberColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsRegistrationDateNull()
            {
                return this.IsNull(this.tableFinancialInstitution.RegistrationDateColumn);
            }
            
            public void SetRegistrationDateNull()
            {
                this[this.tableFinancialInstitution.RegistrationDateColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsCountryOfRegistrationNull()
            {
                return this.IsNull(this.tableFinancialInstitution.CountryOfRegistrationColumn);
            }
            
            public void SetCountryOfRegistrationNull()
            {
                this[this.tableFinancialInstitution.CountryOfRegistrationColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsCompaniesHouseReferenceNull()
            {
                return this.IsNull(this.tableFinancialInstitution.CompaniesHouseReferenceColumn);
            }
            
            public void SetCompaniesHouseReferenceNull()
            {
                this[this.tableFinancialInstitution.CompaniesHouseReferenceColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsRegisteredAddressNull()
            {
                return this.IsNull(this.tableFinancialInstitution.RegisteredAddressColumn);
            }
            
            public void SetRegisteredAddressNull()
            {
                this[this.tableFinancialInstitution.RegisteredAddressColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsBusinessSizeNull()
            {
                return this.IsNull(this.tableFinancialInstitution.BusinessSizeColumn);
            }
            
            public void SetBusinessSizeNull()
            {
                this[this.tableFinancialInstitution.BusinessSizeColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsBusinessStatusNull()
            {
                return this.IsNull(this.tableFinancialInstitution.BusinessStatusColumn);
            }
            
            public void SetBusinessStatusNull()
            {
                this[this.tableFinancialInstitution.BusinessStatusColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsLegalNameNull()
            {
                return this.IsNull(this.tableFinancialInstitution.LegalNameColumn);
            }
            
            public void SetLegalNameNull()
            {
                this[this.tableFinancialInstitution.LegalNameColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsIsPublicNull()
            {
                return this.IsNull(this.tableFinancialInstitution.IsPublicColumn);
            }
            
            public void SetIsPublicNull()
            {
                this[this.tableFinancialInstitution.IsPublicColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsHasLimitedLiabilityNull()
            {
                return this.IsNull(this.tableFinancialInstitution.HasLimitedLiabilityColumn);
            }
            
            public void SetHasLimitedLiabilityNull()
            {
                this[this.tableFinancialInstitution.HasLimitedLiabilityColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsIsGuaranteedNull()
            {
                return this.IsNull(this.tableFinancialInstitution.IsGuaranteedColumn);
            }
            
            public void SetIsGuaranteedNull()
            {
                this[this.tableFinancialInstitution.IsGuaranteedColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsIsSection30ExemptNull()
            {
                return this.IsNull(this.tableFinancialInstitution.IsSection30ExemptColumn);
            }
            
            public void SetIsSection30ExemptNull()
            {
                this[this.tableFinancialInstitution.IsSection30ExemptColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsHasSharesNull()
            {
                return this.IsNull(this.tableFinancialInstitution.HasSharesColumn);
            }
            
            public void SetHasSharesNull()
            {
                this[this.tableFinancialInstitution.HasSharesColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsIsHoldingCompanyNull()
            {
                return this.IsNull(this.tableFinancialInstitution.IsHoldingCompanyColumn);
            }
            
            public void SetIsHoldingCompanyNull()
            {
                this[this.tableFinancialInstitution.IsHoldingCompanyColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsUniqueTaxReferenceNull()
            {
                return this.IsNull(this.tableFinancialInstitution.UniqueTaxReferenceColumn);
            }
            
            public void SetUniqueTaxReferenceNull()
            {
                this[this.tableFinancialInstitution.UniqueTaxReferenceColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsSortCodeNull()
            {
                return this.IsNull(this.tableFinancialInstitution.SortCodeColumn);
            }
            
            public void SetSortCodeNull()
            {
                this[this.tableFinancialInstitution.SortCodeColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsClientCodeNull()
            {
                return this.IsNull(this.tableFinancialInstitution.ClientCodeColumn);
            }
            
            public void SetClientCodeNull()
            {
                this[this.tableFinancialInstitution.ClientCodeColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsIsClientNull()
            {
                return this.IsNull(this.tableFinancialInstitution.IsClientColumn);
            }
            
            public void SetIsClientNull()
            {
                this[this.tableFinancialInstitution.IsClientColumn] = global::System.Convert.DBNull;
            }
            
            public ActivityContactRow[] GetActivityContactRows()
            {
                return ((ActivityContactRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_Contact"])));
            }
            
            public TradeRow[] GetTradeRows()
            {
                return ((TradeRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_Trade"])));
            }
            
            public BankAccountRow[] GetBankAccountRowsByFinancialInstitution_BankAccount()
            {
                return ((BankAccountRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_BankAccount"])));
            }
            
            public ActivityParentUndertakingRow[] GetActivityParentUndertakingRowsByFinancialInstitution_ParentOwner()
            {
                return ((ActivityParentUndertakingRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_ParentOwner"])));
            }
            
            public ActivityParentUndertakingRow[] GetActivityParentUndertakingRowsByFinancialInstitution_ParentUndertaking()
            {
                return ((ActivityParentUndertakingRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_ParentUndertaking"])));
            }
            
            public AdvisorRow[] GetAdvisorRows()
            {
                return ((AdvisorRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_Advisor"])));
            }
            
            public BranchRow[] GetBranchRows()
            {
                return ((BranchRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_Branch"])));
            }
            
            public CompanyOfficerRow[] GetCompanyOfficerRowsByFinancialInstitution_Officer()
            {
                return ((CompanyOfficerRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_Officer"])));
            }
            
            public CompanyOfficerRow[] GetCompanyOfficerRowsByFinancialInstitution_Officership()
            {
                return ((CompanyOfficerRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_Officership"])));
            }
            
            public CompanyGuarantorRow[] GetCompanyGuarantorRowsByFinancialInstitution_Guarantee()
            {
                return ((CompanyGuarantorRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_Guarantee"])));
            }
            
            public CompanyGuarantorRow[] GetCompanyGuarantorRowsByFinancialInstitution_Guarantor()
            {
                return ((CompanyGuarantorRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_Guarantor"])));
            }
            
            public CompanyMemberRow[] GetCompanyMemberRows()
            {
                return ((CompanyMemberRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_Member"])));
            }
            
            public MemberRow[] GetMemberRows()
            {
                return ((MemberRow[])(this.GetChildRows(this.Table.ChildRelations["FinancialInstitution_Membership"])));
            }
        }
    }
}

#pragma warning restore 1591
