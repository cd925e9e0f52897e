namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution
{
	using System;
	using System.Text;
	using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
	using Garrirel.Integration.Common.Xps.DataSets;
	using DataSetFramework = Garrirel.Integration.Common.Xps.DataSetFramework;
	using DomainModel = Garrirel.Integration.Common.Xps.DomainModel;


	/// <summary>
	/// Domain wrapper over a BankAccountRow. Every property reads and writes that row directly, and
	/// null columns come back as empty strings, zeros or null rather than DBNull.
	/// </summary>
	public class BankAccount : EntityBase, IBankAccount
	{
		#region Constructors

		/// <summary>	
		/// Initialies the entity.
		/// </summary>
		public BankAccount(DomainModel.PracticeDomain practiceDomain)
			: this(practiceDomain.DomainDataSet.BankAccount.NewBankAccountRow())
		{
		}

		public BankAccount(DataSets.PracticeDataSet.BankAccountRow bankAccountRow) : base(bankAccountRow)
		{
		}

		#endregion


		#region Entity Row Property

		internal Garrirel.Integration.Common.Xps.DataSets.PracticeDataSet.BankAccountRow EntityRow
		{
			get
			{
				return (Garrirel.Integration.Common.Xps.DataSets.PracticeDataSet.BankAccountRow) base.EntityRow;
			}
			set
			{
				base.EntityRow = value;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets and sets the <tt>Owner</tt>.
		/// </summary>
		/// <value>The <tt>Owner</tt> of type <tt>...DomainModel.IDomainEntity</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public DomainModel.IDomainEntity Owner
		{
			// Owner is one DataSetID that can point at any of several tables. The row relations
			// are tried in a fixed order and the first non-null parent decides the returned type.
			get
			{
				if (!EntityRow.IsOwnerNull())
				{
					if (EntityRow.PersonRow != null)
					{
						return new DomainModel.People.Person(EntityRow.PersonRow);
					}

					if (EntityRow.CompanyRow != null)
					{
						return new DomainModel.Activity.BodyCorporate.Company.Company(EntityRow.CompanyRow);
					}

					if (EntityRow.UnincorporatedPartnershipRow != null)
					{
						return new Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.Partnership(EntityRow.UnincorporatedPartnershipRow);
					}

					if (EntityRow.SoleTradeRow != null)
					{
						return new Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade.SoleTrade(EntityRow.SoleTradeRow);
					}

					// This uses the FinancialInstitution_BankAccount relation, which is the owner
					// link. The FinancialInstitution property below uses a second relation.
					if (EntityRow.FinancialInstitutionRowByFinancialInstitution_BankAccount != null)
					{
						return new DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.FinancialInstitution(EntityRow.FinancialInstitutionRowByFinancialInstitution_BankAccount);
					}

					// Reached when Owner holds a value that matches no related row, for example an
					// owner that was never added to this DataSet.
					throw new ArgumentException("Unknown owner type, DataSetID: " + EntityRow.Owner);
				}
				else
				{
					return null;
				}
			}
			set
			{
				// Only the owner's DataSetID is stored, so the owner has to live in the same
				// DataSet or the getter above will throw.
				if (value != null)
					EntityRow.Owner = value.DataSetID;
				else
					EntityRow.SetOwnerNull();
			}
		}

		/// <summary>
		/// Gets and sets the <tt>IBAN</tt>.
		/// </summary>
		/// <value>The <tt>IBAN</tt> of type <tt>String</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public string IBAN
		{
			get
			{
				if (!EntityRow.IsIBANNull())
				{
					return EntityRow.IBAN;
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				EntityRow.IBAN = value;
			}
		}

		/// <summary>
		/// Gets and sets the <tt>SortCode</tt>.
		/// </summary>
		/// <value>The <tt>SortCode</tt> of type <tt>Int</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public int SortCode
		{
			get
			{
				// A null sort code reads as 0, which GetBank and ToString treat as "no sort code".
				if (!EntityRow.IsSortCodeNull())
				{
					return EntityRow.SortCode;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				EntityRow.SortCode = value;
			}
		}

		/// <summary>
		/// Gets and sets the <tt>AccountNumber</tt>.
		/// </summary>
		/// <value>The <tt>AccountNumber</tt> of type <tt>Int</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public int AccountNumber
		{
			get
			{
				if (!EntityRow.IsAccountNumberNull())
				{
					return EntityRow.AccountNumber;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				EntityRow.AccountNumber = value;
			}
		}

		/// <summary>
		/// Gets and sets the <tt>AccountName</tt>.
		/// </summary>
		/// <value>The <tt>AccountName</tt> of type <tt>String</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public string AccountName
		{
			get
			{
				if (!EntityRow.IsAccountNameNull())
				{
					return EntityRow.AccountName;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				EntityRow.AccountName = value;
			}
		}

		/// <summary>
		/// Gets and sets the <tt>BuildingSocietyReference</tt>.
		/// </summary>
		/// <value>The <tt>BuildingSocietyReference</tt> of type <tt>String</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public string BuildingSocietyReference
		{
			get
			{
				if (!EntityRow.IsBuildingSocietyReferenceNull())
				{
					return EntityRow.BuildingSocietyReference;
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				EntityRow.BuildingSocietyReference = value;
			}
		}

		/// <summary>
		/// Finds the institution by matching sort code rather than through the FinancialInstitution
		/// link. It returns null when the sort code is 0 or nothing matches, and the first match,
		/// ordered by ActivityName, when several match.
		/// </summary>
		public IFinancialInstitution GetBank()
		{
			if (this.SortCode != 0)
			{
				// A fresh PracticeDomain is wrapped around this row's own DataSet, so the search
				// only sees institutions held in that same DataSet.
				DomainModel.PracticeDomain practiceDomain = new DomainModel.PracticeDomain((DataSets.PracticeDataSet) this.EntityRow.Table.DataSet);
				// SortCode is an int, so it is written into the filter without quotes.
				FinancialInstitution[] financialInstitutions = ((FinancialInstitutionDomainCollection) practiceDomain.FinancialInstitutions).Select(String.Format("SortCode = {0}", this.SortCode));
				if (financialInstitutions.Length > 0)
				{
					return financialInstitutions[0];
				}
				else
				{
					return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Separate from Owner. It reads the FinancialInstitution column through the
		/// FinancialInstitution_BankAccount2 relation.
		/// </summary>
		public IFinancialInstitution FinancialInstitution
		{
			get
			{
				if (EntityRow.IsFinancialInstitutionNull())
				{
					return null;
				}
				else
				{
					return new DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.FinancialInstitution(EntityRow.FinancialInstitutionRowByFinancialInstitution_BankAccount2);
				}
			}
			set
			{
				if (value != null)
					EntityRow.FinancialInstitution = value.DataSetID;
				else
					EntityRow.SetFinancialInstitutionNull();
			}
		}

		public int Usage
		{
			get
			{
				if (!EntityRow.IsUsageNull())
				{
					return EntityRow.Usage;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				EntityRow.Usage = value;
			}
		}
		#endregion

		/// <summary>
		/// Returns a text describing this <tt>BankAccount</tt> with its SortCode and AccountNumber.
		/// </summary>
		/// <returns>a text string</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// The format splits the digits into pairs, so 123456 becomes "12-34-56". A null sort
			// code becomes "00-00-00", never an empty string.
			sb.Append(String.Format("{0:00-00-00}", this.SortCode));
			// This is always true after the append above, so a space always separates the two
			// parts, giving e.g. "12-34-56 12345678".
			if (sb.Length > 0)
			{
				sb.Append(" ");
			}
			sb.Append(this.AccountNumber);

			return sb.ToString().Trim();
		}
	}
}
