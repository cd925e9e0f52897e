/*
 * Serves a fixed, in-memory table of countries and lets callers fetch the whole table or a single
 * entry by its code or by its id. The table is one static list built when the type is first used.
 * Every instance reads the same entries, and nothing in this class changes them afterwards. Both
 * single-entry lookups scan the list from the top and compare strings ordinally, ignoring case.
 * When nothing matches they return a fresh empty Country rather than null, so callers never get a
 * null but must recognise the empty result themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CROCallDotNet
{
    /// <summary>
    /// Holds no per-instance state: however many instances are created, they all answer from the
    /// same static table, so which instance a caller holds never changes a result.
    /// </summary>
    public class CountryProvider : ICountryProvider
    {
        /// <summary>
        /// Id and Code are both strings. The Id values are numeric text in ascending order but not
        /// contiguous: "150" is followed by "152", "188" by "190", and "240" by "242". An Id is
        /// therefore a key to match, never a position in the list, and GetAll()[152] is not the
        /// entry with Id "152". The first row ("0", "UNK", "Unknown") is an ordinary entry reached
        /// only by GetByCode("UNK") or GetById("0"). Most codes are two letters, but "UNK" has
        /// three, so any code-length check elsewhere must allow it. Row order decides which entry
        /// wins if two ever share a code or id.
        /// </summary>
        private static readonly List<Country> _Countries = new List<Country> {
           new Country { Id ="0", Code ="UNK", Name = "Unknown" },
           new Country { Id ="1", Code ="AF", Name = "Afghanistan" },
           new Country { Id ="2",  Code  = "AL" , Name ="Albania" },
           new Country { Id ="3",  Code  = "DZ" , Name ="Algeria" },
           new Country { Id ="4",  Code  = "AS" , Name ="American Samoa" },
           new Country { Id ="5",  Code  = "AD" , Name ="Andorra" },
           new Country { Id ="6",  Code  = "AO" , Name ="Angola" },
           new Country { Id ="7",  Code  = "AI" , Name ="Anguilla" },
           new Country { Id ="8",  Code  = "AQ" , Name ="Antarctica" },
           new Country { Id ="9",  Code  = "AG" , Name ="Antigua and Barbuda" },
           new Country { Id ="10",  Code  = "AR" , Name ="Argentina" },
           new Country { Id ="11",  Code  = "AM" , Name ="Armenia" },
           new Country { Id ="12",  Code  = "AW" , Name ="Aruba" },
           new Country { Id ="13",  Code  = "AU" , Name ="Australia" },
           new Country { Id ="14",  Code  = "AT" , Name ="Austria" },
           new Country { Id ="15",  Code  = "AZ" , Name ="Azerbaijan" },
           new Country { Id ="16",  Code = "BS" , Name ="Bahamas" },
           new Country { Id ="17",  Code  = "BH" , Name ="Bahrain" },
           new Country { Id ="18",  Code  = "BD" , Name ="Bangladesh" },
           new Country { Id ="19",  Code  = "BB" , Name ="Barbados" },
           new Country { Id ="20",  Code  = "BY" , Name ="Belarus" },
           new Country { Id ="21",  Code  = "BE" , Name ="Belgium" },
           new Country { Id ="22",  Code  = "BZ" , Name ="Belize" },
           new Country { Id ="23",  Code  = "BJ" , Name ="Benin" },
           new Country { Id ="24",  Code  = "BM" , Name ="Bermuda" },
           new Country { Id ="25",  Code  = "BT" , Name ="Bhutan" },
           new Country { Id ="26",  Code  = "BO" , Name ="Bolivia, Plurinational State of" },
           new Country { Id ="27",  Code  = "BA" , Name ="Bosnia and Herzegovina" },
           new Country { Id ="28",  Code  = "BW" , Name ="Botswana" },
           new Country { Id ="29",  Code  = "BV" , Name ="Bouvet Island" },
           new Country { Id ="30",  Code  = "BR" , Name ="Brazil" },
           new Country { Id ="31",  Code  = "IO" , Name ="British Indian Ocean Territory" },
           new Country { Id ="32",  Code  = "BN" , Name ="Brunei Darussalam" },
           new Country { Id ="33",  Code  = "BG" , Name ="Bulgaria" },
           new Country { Id ="34",  Code   = "BF" , Name ="Burkina Faso" },
           new Country { Id ="35",  Code  = "BI" , Name ="Burundi" },
           new Country { Id ="36",  Code  = "KH" , Name ="Cambodia" },
           new Country { Id ="37",  Code  = "CM" , Name ="Cameroon" },
           new Country { Id ="38",  Code  = "CA" , Name ="Canada" },
           new Country { Id ="39",  Code  = "CV" , Name ="Cape Verde" },
           new Country { Id ="40",  Code  = "KY" , Name ="Cayman Islands" },
           new Country { Id ="41",  Code  = "CF" , Name ="Central African Republic" },
           new Country { Id ="42",  Code  = "TD" , Name ="Chad" },
           new Country { Id ="43",  Code  = "CL" , Name ="Chile" },
           new Country { Id ="44",  Code  = "CN" , Name ="China" },
           new Country { Id ="45",  Code  = "CX" , Name = "Christmas Island" },
           new Country { Id ="46",  Code  = "CC" , Name ="Cocos (Keeling) Islands" },
           new Country { Id ="47",  Code  = "CO" , Name ="Colombia" },
           new Country { Id ="48",  Code  = "KM" , Name ="Comoros" },
           new Country { Id ="49",  Code  = "CG" , Name ="Congo" },
           new Country { Id ="50",  Code  = "CD" , Name ="Congo, the Democratic Republic of the" },
           new Country { Id ="51",  Code  = "CK" , Name ="Cook Islands" },
           new Country { Id ="52",  Code  = "CR" , Name ="Costa Rica" },
           new Country { Id ="53",  Code  = "CI" , Name ="Côte d'Ivoire" },
           new Country { Id ="54",  Code  = "HR" , Name ="Croatia" },
           new Country { Id ="55",  Code  = "CU" , Name ="Cuba" },
           new Country { Id ="56",  Code  = "CY" , Name ="Cyprus" },
           new Country { Id ="57",  Code  = "CZ" , Name ="Czech Republic" },
           new Country { Id ="58",  Code  = "DK" , Name ="Denmark" },
           new Country { Id ="59",  Code  = "DJ" , Name ="Djibouti" },
           new Country { Id ="60",  Code  = "DM" , Name ="Dominica" },
           new Country { Id ="61",  Code  = "DO" , Name ="Dominican Republic" },
           new Country { Id ="62",  Code  = "EC" , Name ="Ecuador" },
           new Country { Id ="63",  Code  = "EG" , Name ="Egypt" },
           new Country { Id ="64",  Code  = "SV" , Name ="El Salvador" },
           new Country { Id ="65",  Code  = "GQ" , Name ="Equatorial Guinea" },
           new Country { Id ="66",  Code  = "ER" , Name ="Eritrea" },
           new Country { Id ="67",  Code  = "EE" , Name ="Estonia" },
           new Country { Id ="68",  Code  = "ET" , Name ="Ethiopia" },
           new Country { Id ="69",  Code  = "FK" , Name ="Falkland Islands (Malvinas)" },
           new Country { Id ="70",  Code  = "FO" , Name ="Faroe Islands" },
           new Country { Id ="71",  Code  = "FJ" , Name ="Fiji" },
           new Country { Id ="72",  Code  = "FI" , Name ="Finland" },
           new Country { Id ="73",  Code  = "FR" , Name ="France" },
           new Country { Id ="74",  Code  = "GF" , Name ="French Guiana" },
           new Country { Id ="75",  Code  = "PF" , Name ="French Polynesia" },
           new Country { Id ="76",  Code  = "TF" , Name ="French Southern Territories" },
           new Country { Id ="77",  Code  = "GA" , Name ="Gabon" },
           new Country { Id ="78",  Code  = "GM" , Name ="Gambia" },
           new Country { Id ="79",  Code  = "GE" , Name ="Georgia" },
           new Country { Id ="80",  Code  = "DE" , Name ="Germany" },
           new Country { Id ="81",  Code  = "GH" , Name ="Ghana" },
           new Country { Id ="82",  Code  = "GI" , Name ="Gibraltar" },
           new Country { Id ="83",  Code  = "GR" , Name ="Greece" },
           new Country { Id ="84",  Code  = "GL" , Name ="Greenland" },
           new Country { Id ="85",  Code  = "GD" , Name ="Grenada" },
           new Country { Id ="86",  Code  = "GP" , Name ="Guadeloupe" },
           new Country { Id ="87",  Code  = "GU" , Name ="Guam" },
           new Country { Id ="88",  Code  = "GT" , Name ="Guatemala" },
           new Country { Id ="89",  Code  = "GY" , Name ="Guyana" },
           new Country { Id ="90",  Code  = "GN" , Name ="Guinea" },
           new Country { Id ="91",  Code  = "GW" , Name ="Guinea-Bissau" },
           new Country { Id ="92",  Code  = "HT" , Name ="Haiti" },
           new Country { Id ="93",  Code  = "HM" , Name ="Heard Island and McDonald Islands" },
           new Country { Id ="94",  Code  = "VA" , Name ="Holy See (Vatican City State)" },
           new Country { Id ="95",  Code  = "HN" , Name ="Honduras" },
           new Country { Id ="96",  Code  = "HK" , Name ="Hong Kong" },
           new Country { Id ="97",  Code  = "HU" , Name ="Hungary" },
           new Country { Id ="98",  Code  = "IS" , Name ="Iceland" },
           new Country { Id ="99",  Code  = "IN" , Name ="India" },
           new Country { Id ="100",  Code  = "ID" , Name ="Indonesia" },
           new Country { Id ="101",  Code   = "IR" , Name= "Iran, Islamic Republic of" },
           new Country { Id ="102",  Code  = "IQ" , Name ="Iraq" },
           new Country { Id ="103",  Code  = "IE" , Name ="Ireland" },
           new Country { Id ="104",  Code  = "IL" , Name ="Israel" },
           new Country { Id ="105",  Code  = "IT" , Name ="Italy" },
           new Country { Id ="106",  Code  = "JM" , Name ="Jamaica" },
           new Country { Id ="107",  Code  = "JP" , Name ="Japan" },
           new Country { Id ="108",  Code  = "JO" , Name ="Jordan" },
           new Country { Id ="109",  Code  = "KZ" , Name ="Kazakhstan" },
           new Country { Id ="110",  Code  = "KE" , Name ="Kenya" },
           new Country { Id ="111",  Code  = "KI" , Name ="Kiribati" },
           new Country { Id ="112",  Code  = "KP" , Name ="Korea, Democratic People's Republic of" },
           new Country { Id ="113",  Code  = "KR" , Name ="Korea, Republic of" },
           new Country { Id ="114",  Code  = "KW" , Name ="Kuwait" },
           new Country { Id ="115",  Code  = "KG" , Name ="Kyrgyzstan" },
           new Country { Id ="116",  Code  = "LA" , Name ="Lao People's Democratic Republic" },
           new Country { Id ="117",  Code  = "LV" , Name ="Latvia" },
           new Country { Id ="118",  Code  = "LB" , Name ="Lebanon" },
           new Country { Id ="119",  Code   = "LS" , Name = "Lesotho" },
           new Country { Id ="120",  Code  = "LR" , Name ="Liberia" },
           new Country { Id ="121",  Code  = "LY" , Name ="Libya" },
           new Country { Id ="122",  Code  = "LI" , Name ="Liechtenstein" },
           new Country { Id ="123",  Code  = "LT" , Name ="Lithuania" },
           new Country { Id ="124",  Code  = "LU" , Name ="Luxembourg" },
           new Country { Id ="125",  Code  = "MO" , Name ="Macao" },
           new Country { Id ="126",  Code  = "MK" , Name= "Macedonia, the Former Yugoslav Republic of" },
           new Country { Id ="127",  Code  = "MG" , Name ="Madagascar" },
           new Country { Id ="128",  Code  = "MW" , Name ="Malawi" },
           new Country { Id ="129",  Code  = "MY" , Name ="Malaysia" },
           new Country { Id ="130",  Code  = "MV" , Name ="Maldives" },
           new Country { Id ="131",  Code  = "ML" , Name ="Mali" },
           new Country { Id ="132",  Code  = "MT" , Name ="Malta" },
           new Country { Id ="133",  Code  = "MH" , Name ="Marshall Islands" },
           new Country { Id ="134",  Code  = "MQ" , Name ="Martinique" },
           new Country { Id ="135",  Code  = "MR" , Name ="Mauritania" },
           new Country { Id ="136",  Code  = "MU" , Name ="Mauritius" },
           new Country { Id ="137",  Code  = "YT" , Name ="Mayotte" },
           new Country { Id ="138",  Code  = "MX" , Name ="Mexico" },
           new Country { Id ="139",  Code  = "FM" , Name ="Micronesia, Federated States of" },
           new Country { Id ="140",  Code  = "MD" , Name= "Moldova, Republic of" },
           new Country { Id ="141",  Code  = "MC" , Name ="Monaco" },
           new Country { Id ="142",  Code  = "MN" , Name ="Mongolia" },
           new Country { Id ="143",  Code  = "MS" , Name ="Montserrat" },
           new Country { Id ="144",  Code  = "MA" , Name ="Morocco" },
           new Country { Id ="145",  Code  = "MZ" , Name ="Mozambique" },
           new Country { Id ="146",  Code  = "MM" , Name ="Myanmar" },
           new Country { Id ="147",  Code  = "NA" , Name ="Namibia" },
           new Country { Id ="148",  Code  = "NR" , Name ="Nauru" },
           new Country { Id ="149",  Code  = "NP" , Name ="Nepal" },
           new Country { Id ="150",  Code  = "NL" , Name ="Netherlands" },
           new Country { Id ="152",  Code  = "NC" , Name ="New Caledonia" },
           new Country { Id ="153",  Code  = "NZ" , Name ="New Zealand" },
           new Country { Id ="154",  Code  = "NI" , Name ="Nicaragua" },
           new Country { Id ="155",  Code  = "NE" , Name ="Niger" },
           new Country { Id ="156",  Code  = "NG" , Name ="Nigeria" },
           new Country { Id ="157",  Code  = "NU" , Name ="Niue" },
           new Country { Id ="158",  Code  = "NF" , Name ="Norfolk Island" },
           new Country { Id ="159",  Code  = "MP" , Name ="Northern Mariana Islands" },
           new Country { Id ="160",  Code  = "NO" , Name ="Norway" },
           new Country { Id ="161",  Code  = "OM" , Name ="Oman" },
           new Country { Id ="162",  Code  = "PK" , Name ="Pakistan" },
           new Country { Id ="163",  Code  = "PW" , Name ="Palau" },
           new Country { Id ="164",  Code  = "PS" , Name= "Palestine, State of" },
           new Country { Id ="165",  Code  = "PA" , Name ="Panama" },
           new Country { Id ="166",  Code  = "PG" , Name ="Papua New Guinea" },
           new Country { Id ="167",  Code  = "PY" , Name ="Paraguay" },
           new Country { Id ="168",  Code  = "PE" , Name ="Peru" },
           new Country { Id ="169",  Code  = "PH" , Name ="Philippines" },
           new Country { Id ="170",  Code  = "PN" , Name ="Pitcairn" },
           new Country { Id ="171",  Code  = "PL" , Name ="Poland" },
           new Country { Id ="172",  Code  = "PT" , Name ="Portugal" },
           new Country { Id ="173",  Code  = "PR" , Name ="Puerto Rico" },
           new Country { Id ="174",  Code  = "QA" , Name ="Qatar" },
           new Country { Id ="175",  Code  = "RE" , Name ="Réunion" },
           new Country { Id ="176",  Code  = "RO" , Name ="Romania" },
           new Country { Id ="177",  Code  = "RU" , Name ="Russian Federation" },
           new Country { Id ="178",  Code = "RW" , Name ="Rwanda" },
           new Country { Id ="179",  Code  = "SH" , Name ="Saint Helena, Ascension and Tristan da Cunha" },
           new Country { Id ="180",  Code  = "KN" , Name ="Saint Kitts and Nevis" },
           new Country { Id ="181",  Code  = "LC" , Name ="Saint Lucia" },
           new Country { Id ="182",  Code  = "PM" , Name= "Saint Pierre and Miquelon" },
           new Country { Id ="183",  Code  = "VC" , Name ="Saint Vincent and the Grenadines" },
           new Country { Id ="184",  Code  = "WS" , Name ="Samoa" },
           new Country { Id ="185",  Code  = "SM" , Name= "San Marino" },
           new Country { Id ="186",  Code  = "ST" , Name ="Sao Tome and Principe" },
           new Country { Id ="187",  Code  = "SA" , Name ="Saudi Arabia" },
           new Country { Id ="188",  Code  = "SN" , Name ="Senegal" },
           new Country { Id ="190",  Code  = "SC" , Name ="Seychelles" },
           new Country { Id ="191",  Code  = "SL" , Name ="Sierra Leone" },
           new Country { Id ="192",  Code  = "SG" , Name= "Singapore" },
           new Country { Id ="193",  Code  = "SK" , Name ="Slovakia" },
           new Country { Id ="194",  Code  = "SI" , Name ="Slovenia" },
           new Country { Id ="195",  Code  = "SB" , Name ="Solomon Islands" },
           new Country { Id ="196",  Code  = "SO" , Name ="Somalia" },
           new Country { Id ="197",  Code  = "ZA" , Name ="South Africa" },
           new Country { Id ="198",  Code =  "GS" , Name ="South Georgia and the South Sandwich Islands" },
           new Country { Id ="199",  Code  = "ES" , Name ="Spain" },
           new Country { Id ="200",  Code= "LK" , Name ="Sri Lanka" },
           new Country { Id ="201",  Code  = "SD" , Name ="Sudan" },
           new Country { Id ="202",  Code  = "SR" , Name ="Suriname" },
           new Country { Id ="203",  Code  = "SJ" , Name ="Svalbard and Jan Mayen" },
           new Country { Id ="204",  Code  = "SZ" , Name ="Swaziland" },
           new Country { Id ="205",  Code  = "SE" , Name ="Sweden" },
           new Country { Id ="206",  Code  = "CH" , Name ="Switzerland" },
           new Country { Id ="207",  Code = "SY" , Name ="Syrian Arab Republic" },
           new Country { Id ="208",  Code = "TW" , Name ="Taiwan, Province of China" },
           new Country { Id ="209",  Code  = "TJ" , Name ="Tajikistan" },
           new Country { Id ="210",  Code  = "TZ" , Name= "Tanzania, United Republic of" },
           new Country { Id ="211",  Code  = "TH" , Name ="Thailand" },
           new Country { Id ="212",  Code  = "TL" , Name ="Timor-Leste" },
           new Country { Id ="213",  Code  = "TG" , Name ="Togo" },
           new Country { Id ="214",  Code  = "TK" , Name ="Tokelau" },
           new Country { Id ="215",  Code  = "TO" , Name ="Tonga" },
           new Country { Id ="216",  Code  = "TT" , Name ="Trinidad and Tobago" },
           new Country { Id ="217",  Code  = "TN" , Name ="Tunisia" },
           new Country { Id ="218",  Code  = "TR" , Name ="Turkey" },
           new Country { Id ="219",  Code   = "TM" , Name = "Turkmenistan" },
           new Country { Id ="220",  Code  = "TC" , Name ="Turks and Caicos Islands" },
           new Country { Id ="221",  Code  = "TV" , Name ="Tuvalu" },
           new Country { Id ="222",  Code  = "UG" , Name ="Uganda" },
           new Country { Id ="223",  Code  = "UA" , Name ="Ukraine" },
           new Country { Id ="224",  Code  = "AE" , Name ="United Arab Emirates" },
           new Country { Id ="225",  Code  = "GB" , Name ="United Kingdom" },
           new Country { Id ="226",  Code =  "UM" , Name = "United States Minor Outlying Islands" },
           new Country { Id ="227",  Code  = "US" , Name ="United States" },
           new Country { Id ="228",  Code  = "UY" , Name ="Uruguay" },
           new Country { Id ="229",  Code  = "UZ" , Name ="Uzbekistan" },
           new Country { Id ="230",  Code  = "VU" , Name ="Vanuatu" },
           new Country { Id ="231",  Code  = "VE" , Name= "Venezuela, Bolivarian Republic of" },
           new Country { Id ="232",  Code = "VN" , Name ="Viet Nam" },
           new Country { Id ="233",  Code  = "VG" , Name ="Virgin Islands, British" },
           new Country { Id ="234",  Code  = "VI" , Name ="Virgin Islands, U.S." },
           new Country { Id ="235",  Code = "WF" , Name ="Wallis and Futuna" },
           new Country { Id ="236",  Code  = "EH" , Name ="Western Sahara" },
           new Country { Id ="237",  Code  = "YE" , Name ="Yemen" },
           new Country { Id ="238",  Code  = "ZM" , Name ="Zambia" },
           new Country { Id ="239",  Code = "ZW" , Name ="Zimbabwe" },
           new Country { Id ="240",  Code = "JE" , Name ="Jersey" },
           new Country { Id ="242",  Code = "IM" , Name ="Isle of Man" },
           new Country { Id ="246",  Code = "SS" , Name ="South Sudan" },
           new Country { Id ="247",  Code = "RS" , Name ="Serbia" },
           new Country { Id ="248",  Code = "CW" , Name ="Curaçao" },
           new Country { Id ="249",  Code = "ME" , Name ="Montenegro" },
           new Country { Id ="250",  Code = "GG" , Name ="Guernsey" },
           new Country { Id ="251",  Code = "SX" , Name ="Sint Maarten (Dutch part)" },
           new Country { Id ="252",  Code = "MF" , Name ="Saint Martin (French part)" },
           new Country { Id ="253",  Code = "AX" , Name ="Åland Islands" },
           new Country { Id ="254",  Code = "BL" , Name ="Saint Barthélemy" },
           new Country { Id ="255",  Code = "BQ" , Name ="Bonaire, Sint Eustatius and Saba" }

        };

        /// <summary>
        /// Returns the table itself, typed as IReadOnlyList, with no copy made. Every call hands
        /// out the same object, in declaration order with the "Unknown" row first.
        /// </summary>
        public IReadOnlyList<Country> GetAll()
        {
            // The field is readonly and assigned only in its initializer, so this never returns
            // null.
            return _Countries;
        }

        /// <summary>
        /// Finds the entry whose Code equals the argument, ignoring case. For example, "gb" and
        /// "Gb" both return the row with Id "225" and Name "United Kingdom". "GBR" and " GB" (with
        /// a leading space) match nothing, because no trimming or three-letter mapping is done, so
        /// they yield an empty Country. A null code also yields an empty Country: string.Equals
        /// with a null argument returns false for every row.
        /// </summary>
        public Country GetByCode(string code)
        {
            // FirstOrDefault walks the list from the top and stops at the first hit, so the cost
            // depends on where the entry sits: "AF" is found on the second row, while "BQ" is
            // found only after every other row has been checked. OrdinalIgnoreCase compares
            // characters with invariant casing and no culture rules, so "in" matches "IN" whatever
            // the current thread culture is.
            Country Country_ = _Countries.FirstOrDefault(x => x.Code.Equals(code, StringComparison.OrdinalIgnoreCase));
            // A miss returns a newly constructed Country, a distinct object on every call, not the
            // "Unknown" row with Id "0". Testing the result for null, comparing it by reference
            // with an earlier miss, or looking for Id "0" will not detect a miss. Callers have to
            // inspect the returned fields instead.
            return (Country_ == null ? new Country() : Country_);
        }

        /// <summary>
        /// Matches Id as text, not as a number. "7" returns Anguilla, but "07", "7.0" and " 7"
        /// return an empty Country, as do ids absent from the table such as "151" or "189".
        /// Ignoring case has no effect on these all-digit ids. A null Id makes every comparison
        /// false and falls through to the empty result.
        /// </summary>
        public Country GetById(string Id)
        {
            // Uses the same top-down first-match scan as GetByCode, so if an id were ever repeated
            // in the table, the earlier row would always be the one returned.
            Country Country_ = _Countries.FirstOrDefault(x => x.Id.Equals(Id, StringComparison.OrdinalIgnoreCase));
            // Reports a miss exactly as GetByCode does, with a new empty Country instead of null,
            // so code handling either lookup can treat the two results the same way.
            return (Country_ == null ? new Country() : Country_);
        }
    }
}
