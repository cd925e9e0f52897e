/*
 * Holds a parsed title, given names and family name, and holds the rules that parse a free-text
 * name and derive initials. FullNameToPersonFullName reads either "Family, [Title] Given…" or
 * "[Title] Given… Family". A leading token counts as a title only if its trimmed lowercase form is
 * accepted by Enums.IsInEnum against the TitlesType names. GetInitials takes the first character
 * after the start and after each space.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;

namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	public class PersonFullName : IPersonFullName
	{
		private string title;
		private string givenNames;
		private string familyName;

		/// <summary>
		/// Person's name getters never return null, so none of the fields taken from a person are
		/// null.
		/// </summary>
		internal PersonFullName( Person person )
		{
			this.title = person.Titles;
			this.givenNames = person.GivenNames;
			this.familyName = person.FamilyName;
		} // constructor
		
		/// <summary>
		/// The title is left null here, not set to an empty string.
		/// </summary>
		internal PersonFullName( string givenNames, string familyName )
		{
			this.givenNames = givenNames;
			this.familyName = familyName;
		} // constructor

		internal PersonFullName( string title, string givenNames, string familyName )
		{
			this.title = title;
			this.givenNames = givenNames;
			this.familyName = familyName;
		} // constructor

		/// <summary>
		/// The names are lowercase, and each candidate token is lowercased before the check, so
		/// "Mr" and "MR" both count as titles.
		/// </summary>
		private enum TitlesType
		{
			mr,
			mrs,
			ms,
			miss,
			dr,
			sir,
			lady
		} // Titles enumerator

		public string Title
		{
			get
			{
				return title;
			}
		} // Title

		public string GivenNames
		{
			get
			{
				return givenNames;
			}
		} // GivenNames

		public string FamilyName
		{
			get
			{
				return familyName;
			}
		} // FamilyName

		public static PersonFullName FullNameToPersonFullName( string fullName )
		{
			// Group 1 is greedy, so the family name is everything before the last comma. For
			// example, "Smith, Mr John Paul" gives family "Smith", and group 3 captures "Mr ",
			// "John " and "Paul".
			Regex getLastNameAndDelimiterRegex = 
				new Regex( @"(.+)(,\s*)(\S+\s?)+" );
			Regex getLastNameRegex = new Regex( @"(\S+\s?)+" );
			string title = "";
			string familyName = "";
			StringBuilder givenNames = new StringBuilder();
			if ( getLastNameAndDelimiterRegex.IsMatch( fullName ) )
			{
				Match lastNameAndDelimiterMatchResult = getLastNameAndDelimiterRegex.Match( fullName );
				familyName = 
					lastNameAndDelimiterMatchResult.Groups[1].Captures[0].Value.Trim();
				CaptureCollection givenNamesAndTitleCaptures = 
					lastNameAndDelimiterMatchResult.Groups[3].Captures;
				for ( int i = 0; i < givenNamesAndTitleCaptures.Count; i++ )
				{
					// Only the first token after the comma can be the title. For example, "Smith,
					// Mr John Paul" gives title "Mr" and given names "John Paul", while "Smith,
					// Mr" gives the title "Mr" with no given names.
					if ( i == 0 && 
						Enums.IsInEnum( typeof(PersonFullName.TitlesType), 
						givenNamesAndTitleCaptures[0].Value.Trim().ToLower() ) )
						title = givenNamesAndTitleCaptures[0].Value.Trim();
					else givenNames.Append( givenNamesAndTitleCaptures[i].Value );
				} // for
			} // if delimited
			else if ( getLastNameRegex.IsMatch( fullName ) )
			{
				// Without a comma, the capture list is the run of tokens separated by single
				// whitespace characters, and parsing stops where two whitespace characters meet.
				// An empty string matches neither pattern and gives three empty parts, while a
				// null string makes the Regex call throw.
				CaptureCollection captures = 
					getLastNameRegex.Match( fullName ).Groups[1].Captures;
				// A lone token is a title if it is one, such as "Mr"; otherwise it is a given
				// name, so "Smith" becomes a given name with no family name.
				if ( captures.Count == 1 )
				{
					if ( Enums.IsInEnum( typeof(PersonFullName.TitlesType), 
						captures[0].Value.Trim().ToLower() ) )
						title = captures[0].Value.Trim();
					else givenNames.Append( captures[0].Value.Trim() );
				} // if only one element exsist
				else if ( captures.Count > 1 )
				{
					// All tokens except the last are the title and the given names, and the last
					// is the family name. For example, "Dr John Smith" gives "Dr", "John" and
					// "Smith".
					for ( int i = 0; i < captures.Count - 1; i++ )
					{
						if ( i == 0 && 
							Enums.IsInEnum( typeof(PersonFullName.TitlesType), 
							captures[0].Value.Trim().ToLower() ) )
							title = captures[i].Value.Trim();
						else givenNames.Append( captures[i].Value );
					} // for
					familyName = captures[captures.Count - 1].Value.Trim();
				} // if second last element onwards
			} // else if no delimter
			return 
				new PersonFullName( title, givenNames.ToString().Trim(), 
				familyName );
		} // FullNameToPersonFullName

		public static string GetInitials( string givenNames )
		{
			ArrayList initials = new ArrayList();
			// An empty string gives ""; a null argument throws at Length.
			if ( givenNames.Length < 1 ) return string.Empty;
			int index = 0;
			initials.Add( givenNames[index].ToString() + "." );
			do
			{
				// IndexOf searches from the current index and then adds 1, so the index always
				// moves forward and the loop ends once no space is left, when -1 + 1 gives 0. For
				// example, "John Paul" adds "J." and then "P." at index 5. A trailing space makes
				// the index equal to Length, so no initial is added for it.
				index = 
					givenNames.IndexOf( ' ', index ) + 1; 
				if ( index > 0 && givenNames.Length > index )
					initials.Add( givenNames[index].ToString() + "." );
			} while ( index > 0 );
			return string.Join( "", (string[])initials.ToArray( typeof( string ) ) );
		}
	} // PersonFullName
} // Namespace
