using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

namespace Garrirel.Integration.Common.Xps.DomainModel.Contacts
{
	/// <summary>
	/// Wraps a typed PostalContact row; address lines live as child AddressLine rows, the remaining
	/// fields as nullable columns read back as empty strings.
	/// </summary>
	public class PostalContact : Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase, IPostalContact
    {
		/// <summary>
		/// The new row comes from the domain's dataset but is not added to its table here; it gets
		/// a fresh GUID as its DataSetID.
		/// </summary>
		public PostalContact( PracticeDomain practiceDomain ) : this( practiceDomain.DomainDataSet.PostalContact.NewPostalContactRow() )
		{
			this.DataSetID = System.Guid.NewGuid().ToString();
		}

		public PostalContact( DataRow postalContactRow ) : base( postalContactRow )
		{}

		internal DataSets.PracticeDataSet.PostalContactRow EntityRow 
		{	
			get 
			{
				return ( DataSets.PracticeDataSet.PostalContactRow ) base.EntityRow; 
			}
			set 
			{
				base.EntityRow = value; 
			}
		}

		/// <summary>
		/// Reading yields one entry per child AddressLine row, with a null column turning into an
		/// empty string so the array never holds nulls.
		/// </summary>
		public string [] AddressLines 
		{
			get 
			{
				ArrayList addressLines = new ArrayList();
				foreach ( DataSets.PracticeDataSet.AddressLineRow addressLineRow in this.EntityRow.GetAddressLineRows() )
				{
					addressLines.Add( addressLineRow.IsAddressLine_ColumnNull() ? string.Empty : addressLineRow.AddressLine_Column );
				}

				return ( string [] ) addressLines.ToArray( typeof( System.String ) );
			}
			// Setting replaces every line: the old child rows are deleted first, then each new
			// line is trimmed and added in array order. A null array leaves the contact with no
			// lines.
			set 
			{
                // Delete all the existing address lines in the dataset.
                DataSets.PracticeDataSet.AddressLineRow[] oldAddressLines = this.EntityRow.GetAddressLineRows();
				foreach ( DataRow oldAddressLineDataRow in oldAddressLines )
                {
					oldAddressLineDataRow.Delete();
                }

				if ( value != null )
				{
							
					DataSets.PracticeDataSet practiceDataSet = ( DataSets.PracticeDataSet ) this.EntityRow.Table.DataSet;
					PracticeDomain practiceDomain = new PracticeDomain( practiceDataSet );
				    foreach ( string line in value )
					{
						DataSets.PracticeDataSet.AddressLineRow newAddressLineRow = practiceDataSet.AddressLine.NewAddressLineRow();
						// A null element in the array throws here, after the old lines have
						// already been deleted.
						newAddressLineRow.AddressLine_Column = line.Trim();
						newAddressLineRow.PostalContactRow = this.EntityRow;
						practiceDataSet.AddressLine.AddAddressLineRow( newAddressLineRow );
					}
                }
			}
		}

		public string Town 
		{
			get 
			{
				return ( !this.EntityRow.IsTownNull() ) ? this.EntityRow.Town : string.Empty; 
			}
			set 
			{
				this.EntityRow.Town = value; 
			}
		}
		
		public string County 
		{
			get 
			{
				return ( !this.EntityRow.IsCountyNull() ) ? this.EntityRow.County : string.Empty; 
			}
			set 
			{
				this.EntityRow.County = value; 
			}
		}
		
		public string Country
		{
			get 
			{
				return ( !this.EntityRow.IsCountryNull() ) ? this.EntityRow.Country : string.Empty; 
			}
			set 
			{
				this.EntityRow.Country = value; 
			}
		}
				
		public string PostCode
		{
			get 
			{ 
				return ( !this.EntityRow.IsPostCodeNull() ) ? this.EntityRow.PostCode : string.Empty; 
			}
			set 
			{ 
				this.EntityRow.PostCode = value; 
			}
		}

        /// <summary>
        /// Gets the address label without the PostCode.
        /// </summary>
		public string AddressLabelNoPostCode
        {
            get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

                // Lines are joined first; each later part gets a line break only when it is
                // non-empty and something precedes it, so no label begins with a blank line.
                sb.Append(String.Join(Environment.NewLine, AddressLines));
				if ( ( Town != string.Empty ) && ( sb.Length > 0 ) ) { sb.Append( Environment.NewLine ) ; }
				sb.Append( Town );
				if ( ( County != string.Empty ) && ( sb.Length > 0 ) ) { sb.Append( Environment.NewLine ); }
				sb.Append( County );
				if ( ( Country != string.Empty ) && ( sb.Length > 0 ) )  { sb.Append( Environment.NewLine ); }
				sb.Append( Country );

                // Empty address lines leave consecutive breaks behind, which are collapsed to one,
                // e.g. "A\r\n\r\nB" becomes "A\r\nB".
                return _RemoveMultipleNewLines(sb.ToString());
			}
		}

        /// <summary>
        /// Gets the normalized postal contact.
        /// </summary>
        /// <returns></returns>
        public IPostalContact GetNormalizedPostalContact()
        {
            return GetNormalizedPostalContact(this);
        }

        /// <summary>
        /// Returns the same instance it was given.
        /// </summary>
        public static IPostalContact GetNormalizedPostalContact(IPostalContact postalContact)
        {
            PracticeDomain practiceDomain = new PracticeDomain();

            return postalContact;
        }

        /// <summary>
		/// Gets or sets the address label.
		/// </summary>
		/// <value>The address label.</value>
		public string AddressLabel
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append( AddressLabelNoPostCode );
				if ( ( PostCode != string.Empty ) && ( sb.Length > 0 ) ) { sb.Append( Environment.NewLine ); }
				sb.Append( PostCode );
                return sb.ToString();
			}
			// The text is split at line starts and at commas. The first piece is always dropped,
			// and input giving only one piece changes nothing. If the trimmed last piece matches
			// postCodeRegex it becomes PostCode and the rest become address lines. Town is never
			// set here. A null value clears PostCode, Country, County and the address lines.
			set
			{
                // Parse the input line
                if (value != null)
                {
                    ArrayList sublines = new ArrayList(multiLineRegex.Split(value));
                    // Remove the first line
                    if (sublines.Count > 1)
                    {
                        string lastElement = ((string) sublines[sublines.Count-1]).Trim();
                        // With a postCode, need to check if the last line is a PostCode
                        // if so use the second last for remaining record space
                        if (postCodeRegex.IsMatch(lastElement))
                        {
                            this.AddressLines = (string[]) sublines.GetRange(1, sublines.Count - 2).ToArray(typeof(string));
                            this.PostCode = lastElement;
                        }
                        else
                        {
                            // Without a proper postcode take all remaining lines as address lines
                            this.AddressLines = (string[]) sublines.GetRange(1, sublines.Count - 1).ToArray(typeof(string));
                        }
                    }
                }
                else
                {
                    this.PostCode = null;
                    this.Country = null;
                    this.County = null;
                    this.AddressLines = null;
                }
            }
		}


        /// <summary>
        /// Splitting on "^" in multiline mode yields an empty first piece, which is why the setter
        /// skips index 0.
        /// </summary>
        static Regex multiLineRegex  = new Regex(@"^|,", RegexOptions.Multiline | RegexOptions.Compiled);
        /// <summary>
        /// Every group except primary may be empty; the whole string must match and hold at least
        /// one digit.
        /// </summary>
        static Regex postCodeRegex   = new Regex(@"^(?=.*\d)(?<primary>[A-Z0-9]+)\s*(?<subsection>\d?)(?<subdigits>[A-Z]*)$", RegexOptions.Compiled);
        
        /// <summary>
		/// Removes the multiple new line chars and replaces them with a single new line.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <returns></returns>
		public static string _RemoveMultipleNewLines( string line )
		{
			// Only CRLF runs are collapsed; a bare LF is left as it is.
			string removedMultipleNewLines = System.Text.RegularExpressions.Regex.Replace( line, @"(\r\n)+", Environment.NewLine);
			return removedMultipleNewLines;
		}

		#region Overrides

		/// <summary>
		/// Gives a one-line summary: the first non-empty address line, otherwise Town, County or
		/// Country in that order, then the post code after "... " when something precedes it.
		/// </summary>
		public override string ToString() 
		{
			StringBuilder ret = new StringBuilder();

			// Find out if we have any addresslines.. use the first if we do..
			foreach ( string line in AddressLines ) 
			{
				if ( line != string.Empty )
				{
					ret.Append( line );
					break;
				}
			}
			// add either the town or postcode if we have no address lines..
			if ( ( Town != string.Empty ) && ( ret.Length == 0 ) )
				ret.Append( Town );

			// add either the county or postcode if we have no address lines or town..
			if ( ( County != string.Empty ) && ( ret.Length == 0 ) )
				ret.Append( County );

			// add either the country or postcode if we have no address lines or town or county..
			if ( ( Country != string.Empty ) && ( ret.Length == 0 ) )
				ret.Append( Country );

			// add the postal code if we have a address line - no matter the numbers of address lines..
			if ( ( PostCode != string.Empty ) && ( ret.Length > 0 ) )
				ret.Append( "... " );
			ret.Append( PostCode );

			return ret.ToString();
		}

		#endregion

		#region IDomainEntity Members

		/// <summary>
		/// A null column reads as DateTime.MinValue.
		/// </summary>
		public DateTime DateModified
		{
			get
			{
				return !this.EntityRow.IsDateModifiedNull() ? this.EntityRow.DateModified : DateTime.MinValue;
			}
			set
			{
				this.EntityRow.DateModified = value;
			}
		}

		public string EntityID
		{
			get
			{
				return ( !this.EntityRow.IsEntityIDNull() ) ? this.EntityRow.EntityID : string.Empty;
			}
			set
			{
				this.EntityRow.EntityID = value;
			}
		}

		public DomainEntityType DomainEntityType
		{
			get
			{
				return DomainEntityType.PostalContact;
			}
		}

		#endregion

		#region IDataSetEntity Members

		public string DataSetID
		{
			get
			{
				return this.EntityRow.DataSetID; 
			}
			set
			{
				this.EntityRow.DataSetID = value; 
			}
		}

		#endregion
    }
}
