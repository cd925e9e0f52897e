/*
 * Holds a fixed, in-memory table of currencies and answers three kinds of query against it: the
 * whole table, a lookup by three-letter code, and a lookup by string Id. The table is a static
 * list built once when the type is first used, so every instance of the provider reads the same
 * entries. Both lookups scan the list from the top, compare with ordinal case-insensitive string
 * matching, and return the first hit. On a miss they return a newly constructed Currency rather
 * than null. Callers therefore do not need a null check, but they cannot use null to tell a hit
 * from a miss.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CROCallDotNet
{
    /// <summary>
    /// Keeps no per-instance state, so creating several providers costs nothing extra and they all
    /// answer the same way. It is the ICurrencyProvider implementation, so callers written against
    /// the interface get this table.
    /// </summary>
    public class CurrencyProvider : ICurrencyProvider
    {
        /// <summary>
        /// The lookup table. List order matters because both lookups return the first match. Id and
        /// Code are both strings, and Ids are not contiguous: "9", "15", "17", "21", "22", "26" and
        /// "33" have no entry, so GetById on any of them falls through to the miss case. The code
        /// "JPY" appears twice, with Id "34" and with Id "98". GetByCode("JPY") therefore always
        /// yields the Id "34" entry, while GetById("98") still reaches the later one. The entry
        /// with Id "0" and code "UNK" is an ordinary row. It is returned only when asked for by Id
        /// "0" or code "UNK", not on a miss.
        /// </summary>
        private static readonly List<Currency> _currencies = new List<Currency>
        {
            new Currency { Id = "0", Code = "UNK", Name = "Unknown(UNK)" },
            new Currency { Id = "1", Code = "IEP", Name = "Irish Pound(IEP)" },
            new Currency { Id = "2", Code = "EUR", Name = "Euro(EUR)" },
            new Currency { Id = "3", Code = "AUD", Name = "Australian Dollar(AUD)" },
            new Currency { Id = "4", Code = "ATS", Name = "Austrain Schilling(ATS)" },
            new Currency { Id = "5", Code = "BEF", Name = "Belgium Franc(BEF)" },
            new Currency { Id = "6", Code = "CAD", Name = "Canadian Dollar(CAD)" },
            new Currency { Id = "7", Code = "BRL", Name = "Brazil Real(BRL)" },
            new Currency { Id = "8", Code = "CYP",  Name = "Cyprus Pound(CYP)" },
            new Currency { Id = "10", Code = "DKK",Name ="Danish Kroner(DKK)"},
            new Currency { Id = "11", Code = "DEM",Name ="Deutsche Mark(DEM)" },
            new Currency { Id = "12", Code = "DRA",Name ="Greek Drachma(DRA)" },
            new Currency { Id = "13", Code = "ESC",Name ="Portugese Escud(ESC)" },
            new Currency { Id = "14", Code = "FRF",Name ="French Franc(FRF)"},
            new Currency { Id = "16", Code = "FIM",Name ="Finland Mark(FIM)" },
            new Currency { Id = "18", Code = "HKD", Name = "Hong Kong Dollar(HKD)" },
            new Currency { Id = "19", Code = "ITL", Name= "Italian Lire(ITL)"},
            new Currency { Id = "20", Code = "LUF", Name = "Luxembourg Franc(LUF)"},
            new Currency { Id = "23", Code = "NOK", Name = "Norwegian Krone(NOK)"},
            new Currency { Id = "24", Code = "NLG", Name= "Netherlands Guilder(NLG)"},
            new Currency { Id = "25", Code = "NZD", Name = "NEW Zealand Dollar(NZD)" },
            new Currency { Id = "27", Code = "CHF", Name= "Swiss Francs(CHF)"},
            new Currency { Id = "28", Code = "SEK", Name = "Swedish Krona(SEK)"},
            new Currency { Id = "29", Code = "LKR", Name = "Sri Lankan Rupe(LKR)"},
            new Currency { Id = "30", Code = "ESP", Name= "Spanish Peseta(ESP)"},
            new Currency { Id = "31", Code = "GBP", Name = "Great Britain Pound(GBP)"},
            new Currency { Id = "32", Code = "USD", Name = "US Dollar(USD)"},
            new Currency { Id = "34", Code = "JPY", Name= "Japanese Yen(JPY)"},
            new Currency { Id = "35", Code = "HRK", Name = "Croatian Kunas(HRK)"},
            new Currency { Id = "36", Code = "MAD", Name = "Morroco Dirham(MAD)"},
            new Currency { Id = "37", Code = "MXN", Name= "Mexican Peso(MXN)"},
            new Currency { Id = "38", Code = "AED", Name = "Uae Dirham(AED)"},
            new Currency { Id = "39", Code = "AFN", Name = "Afghanistan Afghani(AFN)" },
            new Currency { Id = "40", Code = "ALL", Name = "Albanian Lek(ALL)" },
            new Currency { Id = "41", Code = "AMD", Name= "Armenian Dram(AMD)" },
            new Currency { Id = "42", Code = "ANG", Name= "Antillian Guilder(ANG)" },
            new Currency { Id = "43", Code = "AOA", Name= "Angolan Kwanza(AOA)"},
            new Currency { Id = "44", Code = "ARS", Name= "Argentine Peso(ARS)"},
            new Currency { Id = "45", Code = "AWG", Name = "Aruban Florin(AWG)"},
            new Currency { Id = "46", Code = "AZN", Name = "Azerbaijani Manat(AZN)" },
            new Currency { Id = "47", Code = "BAM", Name= "Bosnia Herz. Mark(BAM)"},
            new Currency { Id = "48", Code = "BBD", Name= "Barbados Dollar(BBD)"},
            new Currency { Id = "49", Code = "BDT", Name = "Bangladeshi Taka(BDT)" },
            new Currency { Id = "50", Code = "BGN", Name = "Bulgarian Lev(BGN)" },
            new Currency { Id = "51", Code = "BHD", Name= "Bahraini Dinar(BHD)"},
            new Currency { Id = "52", Code = "BIF", Name= "Burundi Franc(BIF)"},
            new Currency { Id = "53", Code = "BMD", Name = "Bermudian Dollar(BMD)"},
            new Currency { Id = "54", Code = "BND", Name = "Brunei Dollar(BND)" },
            new Currency { Id = "55", Code = "BOB", Name = "Bolivian Boliviano(BOB)" },
            new Currency { Id = "56", Code = "BSD", Name = "Bahamian Dollar(BSD)" },
            new Currency { Id = "57", Code = "BTN", Name = "Bhutan Ngultrum(BTN)" },
            new Currency { Id = "58", Code = "BWP", Name= "Botswana Pula(BWP)"},
            new Currency { Id = "59", Code = "BYR", Name = "Belarusian Ruble(BYR)"},
            new Currency { Id = "60", Code = "BZD", Name = "Belize Dollar(BZD)"},
            new Currency { Id = "61", Code = "CDF", Name = "Congolese Franc(CDF)" },
            new Currency { Id = "62", Code = "CLP", Name= "Chilean Peso(CLP)"},
            new Currency { Id = "63", Code = "CNY", Name = "Yuan Renminbi China(CNY)" },
            new Currency { Id = "64", Code = "COP", Name= "Colombian Peso(COP)"},
            new Currency { Id = "65", Code = "CRC", Name = "Costa Rican Colon(CRC)" },
            new Currency { Id = "66", Code = "CSD", Name= "Serbian Dinar(CSD)"},
            new Currency { Id = "67", Code = "CUP", Name= "Cuban Peso(CUP)"},
            new Currency { Id = "68", Code = "CVE", Name = "Cape Verde Escudo(CVE)" },
            new Currency { Id = "69", Code = "CZK", Name = "Czech Koruna(CZK)"},
            new Currency { Id = "70", Code = "DJF", Name= "Djibouti Franc(DJF)"},
            new Currency { Id = "71", Code = "DOP", Name = "Dominican Peso(DOP)"},
            new Currency { Id = "72", Code = "DZD", Name = "Algerian Dinar(DZD)"},
            new Currency { Id = "73", Code = "EEK", Name = "Estonian Kroon(EEK)" },
            new Currency { Id = "74", Code = "EGP", Name= "Egyptian Pound(EGP)"},
            new Currency { Id = "75", Code = "ERN", Name= "Eritrea Nakfa(ERN)"},
            new Currency { Id = "76", Code = "ETB", Name= "Ethiopian Birr(ETB)"},
            new Currency { Id = "77", Code = "FJD", Name = "Fiji Dollar(FJD)"},
            new Currency { Id = "78", Code = "FKP", Name = "Falkland Isds Pound(FKP)"},
            new Currency { Id = "79", Code = "GEL", Name = "Georgian Lari(GEL)" },
            new Currency { Id = "80", Code = "GHC", Name= "Ghanaian Cedi(GHC)"},
            new Currency { Id = "81", Code = "GIP", Name= "Gibraltar Pound(GIP)"},
            new Currency { Id = "82", Code = "GMD", Name = "Gambian Dalasi(GMD)"},
            new Currency { Id = "83", Code = "GNF", Name= "Guinea Franc(GNF)"},
            new Currency { Id = "84", Code = "GTQ", Name = "Guatemalan Quetzal(GTQ)" },
            new Currency { Id = "85", Code = "GWP", Name = "Guinea-Bissau Peso(GWP)" },
            new Currency { Id = "86", Code = "GYD", Name= "Guyanan Dollar(GYD)"},
            new Currency { Id = "87", Code = "HNL", Name = "Honduran Lempira(HNL)"},
            new Currency { Id = "88", Code = "HTG", Name = "Haitian Gourde(HTG)" },
            new Currency { Id = "89", Code = "HUF", Name= "Hungarian Forint(HUF)"},
            new Currency { Id = "90", Code = "IDR", Name = "Indonesian Rupiah(IDR)" },
            new Currency { Id = "91", Code = "ILS", Name = "Israeli New Shekel(ILS)"},
            new Currency { Id = "92", Code = "INR", Name = "Indian Rupee(INR)" },
            new Currency { Id = "93", Code = "IQD", Name = "Iraqi Dinar(IQD)"},
            new Currency { Id = "94", Code = "IRR", Name= "Iranian Rial(IRR)"},
            new Currency { Id = "95", Code = "ISK", Name = "Iceland Krona(ISK)"},
            new Currency { Id = "96", Code = "JMD", Name= "Jamaican Dollar(JMD)"},
            new Currency { Id = "97", Code = "JOD", Name = "Jordanian Dinar(JOD)" },
            new Currency { Id = "98", Code = "JPY", Name = "Japanese Yen(JPY)" },
            new Currency { Id = "99", Code = "KES", Name = "Kenyan Schilling(KES)"},
            new Currency { Id = "100", Code = "KGS", Name = "Kyrgyzstanian Som(KGS)" },
            new Currency { Id = "101", Code = "KHR", Name= "Kampuchean Riel(KHR)"},
            new Currency { Id = "102", Code = "KMF", Name = "Comoros Franc(KMF)" },
            new Currency { Id = "103", Code = "KPW", Name = "North Korean Won(KPW)" },
            new Currency { Id = "104", Code = "KRW", Name = "Korean Won(KRW)" },
            new Currency { Id = "105", Code = "KWD", Name = "Kuwaiti Dinar(KWD)"},
            new Currency { Id = "106", Code = "KYD", Name= "Cayman Isds Dollar(KYD)"},
            new Currency { Id = "107", Code = "KZT", Name = "Kazakhstan Tenge(KZT)" },
            new Currency { Id = "108", Code = "LAK", Name = "Lao Kip(LAK)" },
            new Currency { Id = "109", Code = "LBP", Name = "Lebanese Pound(LBP)"},
            new Currency { Id = "110", Code = "LRD", Name = "Liberian Dollar(LRD)"},
            new Currency { Id = "111", Code = "LSL", Name= "Lesotho Loti(LSL)"},
            new Currency { Id = "112", Code = "LTL", Name = "Lithuanian Litas(LTL)" },
            new Currency { Id = "113", Code = "LVL", Name= "Latvian Lats(LVL)"},
            new Currency { Id = "114", Code = "LYD", Name= "Libyan Dinar(LYD)"},
            new Currency { Id = "115", Code = "MDL", Name = "Moldavan Leu(MDL)" },
            new Currency { Id = "116", Code = "MGA", Name = "Malagasy Ariary(MGA)"},
            new Currency { Id = "117", Code = "MKD", Name = "Macedonian Denar(MKD)" },
            new Currency { Id = "118", Code = "MMK", Name= "Myanmar Kyat(MMK)"},
            new Currency { Id = "119", Code = "MNT", Name= "Mongolian Tugrik(MNT)"},
            new Currency { Id = "120", Code = "MOP", Name = "Macau Pataca(MOP)" },
            new Currency { Id = "121", Code = "MRO", Name = "Mauritanian Ouguiya(MRO)"},
            new Currency { Id = "122", Code = "MTL", Name = "Maltese Lira(MTL)" },
            new Currency { Id = "123", Code = "MUR", Name= "Mauritius Rupee(MUR)"},
            new Currency { Id = "124", Code = "MVR", Name = "Maldive Rufiyaa(MVR)" },
            new Currency { Id = "125", Code = "MWK", Name = "Malawi Kwacha(MWK)" },
            new Currency { Id = "126", Code = "MYR", Name= "Malaysian Ringgit(MYR)"},
            new Currency { Id = "127", Code = "MZM", Name = "Mozambique Metical(MZM)" },
            new Currency { Id = "128", Code = "NAD", Name = "Namibian Dollar(NAD)" },
            new Currency { Id = "129", Code = "NGN", Name= "Nigerian Naira(NGN)"},
            new Currency { Id = "130", Code = "NIO", Name= "Cordoba Oro(NIO)"},
            new Currency { Id = "131", Code = "NPR", Name = "Nepalese Rupee(NPR)" },
            new Currency { Id = "132", Code = "OMR", Name= "Omani Rial(OMR)" },
            new Currency { Id = "133", Code = "PAB", Name= "Panamanian Balboa(PAB)"},
            new Currency { Id = "134", Code = "PEN", Name= "Peruvian Nuevo Sol(PEN)"},
            new Currency { Id = "135", Code = "PGK", Name = "Kina(PGK)" },
            new Currency { Id = "136", Code = "PHP", Name = "Philippine Peso(PHP)"},
            new Currency { Id = "137", Code = "PKR", Name= "Pakistan Rupee(PKR)"},
            new Currency { Id = "138", Code = "PLN", Name = "Polish Zloty(PLN)"},
            new Currency { Id = "139", Code = "PYG", Name = "Paraguay Guarani(PYG)" },
            new Currency { Id = "140", Code = "QAR", Name = "Qatari Rial(QAR)"},
            new Currency { Id = "141", Code = "RON", Name = "Romanian Leu(RON)" },
            new Currency { Id = "142", Code = "RUB", Name= "Russian Rouble(RUB)"},
            new Currency { Id = "143", Code = "RWF", Name = "Rwandan Franc(RWF)"},
            new Currency { Id = "144", Code = "SAR", Name = "Saudi Riyal(SAR)"},
            new Currency { Id = "145", Code = "SBD", Name = "Solomon Isds Dollar(SBD)" },
            new Currency { Id = "146", Code = "SCR", Name = "Seychelles Rupee(SCR)" },
            new Currency { Id = "147", Code = "SDD", Name= "Sudanese Dinar(SDD)"},
            new Currency { Id = "148", Code = "SGD", Name = "Singapore Dollar(SGD)"},
            new Currency { Id = "149", Code = "SHP", Name = "St. Helena Pound(SHP)"},
            new Currency { Id = "150", Code = "SIT", Name = "Slovenian Tolar(SIT)" },
            new Currency { Id = "151", Code = "SKK", Name= "Slovak Koruna(SKK)"},
            new Currency { Id = "152", Code = "SLL", Name= "Sierra Leone Leone(SLL)"},
            new Currency { Id = "153", Code = "SOS", Name = "Somali Schilling(SOS)"},
            new Currency { Id = "154", Code = "SRD", Name = "Suriname Dollar(SRD)"},
            new Currency { Id = "155", Code = "STD", Name= "Dobra(STD)"},
            new Currency { Id = "156", Code = "SVC", Name= "El Salvador Colon(SVC)"},
            new Currency { Id = "157", Code = "SYP", Name = "Syrian Pound(SYP)" },
            new Currency { Id = "158", Code = "SZL", Name = "Swaziland Lilangeni(SZL)" },
            new Currency { Id = "159", Code = "THB", Name = "Thai Baht(THB)"},
            new Currency { Id = "160", Code = "TJS", Name = "Tajikistan Somoni(TJS)" },
            new Currency { Id = "161", Code = "TMM", Name = "Turkmenistan Manat(TMM)"},
            new Currency { Id = "162", Code = "TND", Name= "Tunisian Dinar(TND)"},
            new Currency { Id = "163", Code = "TOP", Name = "Tongan Pa’Anga(TOP)" },
            new Currency { Id = "164", Code = "TRY", Name= "Turkish Lira(TRY)"},
            new Currency { Id = "165", Code = "TTD", Name = "Trinidad Dollar(TTD)" },
            new Currency { Id = "166", Code = "TWD", Name = "Taiwan Dollar(TWD)"},
            new Currency { Id = "167", Code = "TZS", Name = "Tanzanian Schilling(TZS)"},
            new Currency { Id = "168", Code = "UAH", Name= "Ukraine Hryvnia(UAH)"},
            new Currency { Id = "169", Code = "UGX", Name = "Uganda Shilling(UGX)"},
            new Currency { Id = "170", Code = "UYU", Name = "Uruguayan Peso(UYU)" },
            new Currency { Id = "171", Code = "UZS", Name = "Uzbekistan Sum(UZS)"},
            new Currency { Id = "172", Code = "VEB", Name = "Venezuelan Bolivar(VEB)" },
            new Currency { Id = "173", Code = "VND", Name = "Vietnamese Dong(VND)" },
            new Currency { Id = "174", Code = "VUV", Name = "Vanuatu Vatu(VUV)"},
            new Currency { Id = "175", Code = "WST", Name= "Samoan Tala(WST)"},
        };

        /// <summary>
        /// Returns the static list itself, typed as IReadOnlyList, instead of a copy. Each call is
        /// cheap, and every caller sees the same entries in the same order as the lookups scan
        /// them. The count is the full table, including the two "JPY" rows.
        /// </summary>
        public IReadOnlyList<Currency> GetAll() => _currencies;

        /// <summary>
        /// Finds a currency by its code, ignoring case, with a linear scan over the table. "usd",
        /// "Usd" and "USD" all return the US Dollar entry. Whitespace is not trimmed, so " USD"
        /// misses. A null code matches nothing, because string.Equals with a null argument returns
        /// false, and the method returns a fresh Currency.
        /// </summary>
        public Currency GetByCode(string code)
        {
            // FirstOrDefault stops at the first entry whose Code matches. With the duplicated
            // "JPY" code, the result is the Id "34" row, and the Id "98" row is unreachable by
            // code. OrdinalIgnoreCase compares characters without culture rules, so the match does
            // not change with the thread's culture.
            var valcurrency = _currencies.FirstOrDefault(x => x.Code.Equals(code, StringComparison.OrdinalIgnoreCase));
            // A miss is turned into a new, separate Currency object on every call. Two misses
            // never return the same instance, so callers cannot detect a miss by reference
            // comparison against a shared sentinel.
            if (valcurrency == null)
                return new Currency();

            // A hit returns the same object that lives in the static list. It is not a copy, so
            // every caller that looks up the same code receives the same instance.
            return valcurrency;
        }


        /// <summary>
        /// Finds a currency by its Id string, using the same scan-and-fallback pattern as
        /// GetByCode. The comparison is on the text, not on a parsed number. "32" finds US Dollar,
        /// but "032" or " 32" miss and produce a fresh Currency. Case-insensitivity has no effect
        /// on the digit-only Ids in the table. A null Id also yields a fresh Currency.
        /// </summary>
        public Currency GetById(string Id)
        {
            // Scans in list order and returns the first entry whose Id text equals the argument.
            // Each Id in the table appears once, so order does not change the result here, unlike
            // the code lookup. For example, "98" returns the second "JPY" row.
            var valcurrency = _currencies.FirstOrDefault(x => x.Id.Equals(Id, StringComparison.OrdinalIgnoreCase));
            // Mirrors the miss handling in GetByCode: the caller gets a new Currency instead of
            // null. Note that GetById("0") is a hit on the "UNK" row, while GetById("9") is a
            // miss. The two results are different objects, even though both might be read as
            // "unknown".
            if (valcurrency == null)
                return new Currency();

            // Returns the shared instance from the static table, so repeated lookups of the same
            // Id hand back the identical object.
            return valcurrency;
        }
    }
}
