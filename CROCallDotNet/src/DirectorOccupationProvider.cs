/*
 * Keeps a fixed catalogue of director occupations, each a string Id paired with a display name,
 * and answers two kinds of request from it: the whole catalogue, or one entry found by its Id. All
 * data lives in a single static list that is built once, the first time the class is used, and
 * every instance of the provider shares it. GetAll hands that list out as it stands. GetById scans
 * the same list and returns a blank DirectorOccupation when no Id matches, so it never returns
 * null. Neither method needs any setup or call order: the data is ready as soon as the class is
 * first touched.
 */
using System.Collections.Generic;
using System.Linq;

namespace CROCallDotNet
{

	/// <summary>
	/// Implements IDirectorOccupationProvider with no instance state. Creating many providers, or
	/// one per request, costs nothing extra and gives identical answers, because every call reads
	/// the shared static list.
	/// </summary>
	public class DirectorOccupationProvider : IDirectorOccupationProvider
    {
        
        /// <summary>
        /// Reference table of occupations, built once by the static field initializer and shared by
        /// every provider instance and every thread. Ids are strings, not integers, and run in
        /// ascending numeric order with gaps (0, 1, 2, 3, then 6, 8, 11 …), so the code never
        /// treats an Id as a position in the list. Readonly only stops the field from being pointed
        /// at another list. The list itself is still a mutable List&lt;T&gt;, and any change made
        /// to it would be seen by every caller. Ids must stay non-null, because GetById calls
        /// Equals on each entry's Id. If two entries ever shared an Id, GetById would return the
        /// earlier one, since its scan stops at the first match. The entry with Id "0" is an
        /// ordinary row. It is not the object GetById returns for an unknown Id.
        /// </summary>
        private static readonly List<DirectorOccupation> _directorOccupation = new List<DirectorOccupation>()
        {
            new DirectorOccupation {Id = "0", Name = "Unknown"}
            , new DirectorOccupation {Id = "1", Name = "Company Director"}
            , new DirectorOccupation {Id = "2", Name = "Solicitor"}
            , new DirectorOccupation {Id = "3", Name = "Accountant"}
            , new DirectorOccupation {Id = "6", Name = "Manager"}
            , new DirectorOccupation {Id = "8", Name = "Manufacturer"}
            , new DirectorOccupation {Id = "11", Name = "Typist"}
            , new DirectorOccupation {Id = "12", Name = "Law Clerk"}
            , new DirectorOccupation {Id = "13", Name = "Insurance Agent"}
            , new DirectorOccupation {Id = "14", Name = "Engineer"}
            , new DirectorOccupation {Id = "16", Name = "Consultant"}
            , new DirectorOccupation {Id = "17", Name = "Electrician"}
            , new DirectorOccupation {Id = "18", Name = "Beautician"}
            , new DirectorOccupation {Id = "19", Name = "Publican"}
            , new DirectorOccupation {Id = "20", Name = "Systems Analyst"}
            , new DirectorOccupation {Id = "22", Name = "Farmer"}
            , new DirectorOccupation {Id = "23", Name = "Stockbroker"}
            , new DirectorOccupation {Id = "24", Name = "Chartered Company Secretary"}
            , new DirectorOccupation {Id = "25", Name = "Restauranteur"}
            , new DirectorOccupation {Id = "27", Name = "Hotelier"}
            , new DirectorOccupation {Id = "28", Name = "Architect"}
            , new DirectorOccupation {Id = "29", Name = "Confectioner"}
            , new DirectorOccupation {Id = "30", Name = "Plumber"}
            , new DirectorOccupation {Id = "31", Name = "Teacher"}
            , new DirectorOccupation {Id = "32", Name = "Fruit Merchant"}
            , new DirectorOccupation {Id = "33", Name = "Medical Doctor"}
            , new DirectorOccupation {Id = "34", Name = "Student"}
            , new DirectorOccupation {Id = "35", Name = "Quantity Surveyor"}
            , new DirectorOccupation {Id = "36", Name = "Economist"}
            , new DirectorOccupation {Id = "39", Name = "Statistician"}
            , new DirectorOccupation {Id = "42", Name = "Instructor"}
            , new DirectorOccupation {Id = "44", Name = "Forklift Rebuilder"}
            , new DirectorOccupation {Id = "46", Name = "Cheese-Maker"}
            , new DirectorOccupation {Id = "48", Name = "Sales Executive"}
            , new DirectorOccupation {Id = "50", Name = "Nurse"}
            , new DirectorOccupation {Id = "51", Name = "Sound Engineer"}
            , new DirectorOccupation {Id = "52", Name = "Legal Executive"}
            , new DirectorOccupation {Id = "54", Name = "Technical Consultant"}
            , new DirectorOccupation {Id = "56", Name = "Printer"}
            , new DirectorOccupation {Id = "57", Name = "Heating Engineer"}
            , new DirectorOccupation {Id = "60", Name = "Factory Manager"}
            , new DirectorOccupation {Id = "61", Name = "Freight Forwarder"}
            , new DirectorOccupation {Id = "62", Name = "Taxi Driver"}
            , new DirectorOccupation {Id = "63", Name = "Merchant"}
            , new DirectorOccupation {Id = "65", Name = "Book Keeper"}
            , new DirectorOccupation {Id = "66", Name = "Retailer"}
            , new DirectorOccupation {Id = "67", Name = "Tax Consultant"}
            , new DirectorOccupation {Id = "68", Name = "Manageress"}
            , new DirectorOccupation {Id = "70", Name = "Sheet Metal Worker"}
            , new DirectorOccupation {Id = "71", Name = "Fitter Turner"}
            , new DirectorOccupation {Id = "72", Name = "Bank Official"}
            , new DirectorOccupation {Id = "73", Name = "Sales Manager"}
            , new DirectorOccupation {Id = "74", Name = "Business Executive"}
            , new DirectorOccupation {Id = "75", Name = "Draughtsperson"}
            , new DirectorOccupation {Id = "76", Name = "Lawyer"}
            , new DirectorOccupation {Id = "77", Name = "Hairdresser"}
            , new DirectorOccupation {Id = "78", Name = "Security Officer"}
            , new DirectorOccupation {Id = "79", Name = "Judo Instructor"}
            , new DirectorOccupation {Id = "80", Name = "Shopkeeper"}
            , new DirectorOccupation {Id = "81", Name = "Courier"}
            , new DirectorOccupation {Id = "82", Name = "Pattern Cutter"}
            , new DirectorOccupation {Id = "85", Name = "Security Consultant"}
            , new DirectorOccupation {Id = "86", Name = "Investigatory Executive"}
            , new DirectorOccupation {Id = "87", Name = "Office Manager"}
            , new DirectorOccupation {Id = "89", Name = "Estate Agent"}
            , new DirectorOccupation {Id = "90", Name = "Wholesaler"}
            , new DirectorOccupation {Id = "91", Name = "Computer Operator"}
            , new DirectorOccupation {Id = "92", Name = "Probation Officer"}
            , new DirectorOccupation {Id = "93", Name = "Clergy"}
            , new DirectorOccupation {Id = "94", Name = "Health Education Co-Ordinator"}
            , new DirectorOccupation {Id = "95", Name = "Chief Executive Officer"}
            , new DirectorOccupation {Id = "96", Name = "Public Representative"}
            , new DirectorOccupation {Id = "97", Name = "Fisherman"}
            , new DirectorOccupation {Id = "98", Name = "Metal Fabricator"}
            , new DirectorOccupation {Id = "99", Name = "Technician"}
            , new DirectorOccupation {Id = "100", Name = "Building Inspector"}
            , new DirectorOccupation {Id = "101", Name = "Oil Distributor"}
            , new DirectorOccupation {Id = "102", Name = "Plasterer"}
            , new DirectorOccupation {Id = "103", Name = "Personnel Officer"}
            , new DirectorOccupation {Id = "104", Name = "Victualler"}
            , new DirectorOccupation {Id = "105", Name = "Financial Controller"}
            , new DirectorOccupation {Id = "106", Name = "Computer Systems Manager"}
            , new DirectorOccupation {Id = "107", Name = "Manual Worker"}
            , new DirectorOccupation {Id = "109", Name = "Production Manager"}
            , new DirectorOccupation {Id = "110", Name = "Director"}
            , new DirectorOccupation {Id = "111", Name = "Medical Practitioner"}
            , new DirectorOccupation {Id = "113", Name = "None"}
            , new DirectorOccupation {Id = "114", Name = "Electrical Services"}
            , new DirectorOccupation {Id = "115", Name = "Windscreen Fitter"}
            , new DirectorOccupation {Id = "116", Name = "Shift Attendant"}
            , new DirectorOccupation {Id = "119", Name = "Display Contractor"}
            , new DirectorOccupation {Id = "121", Name = "Telephone Technician"}
            , new DirectorOccupation {Id = "122", Name = "Turf Accountant"}
            , new DirectorOccupation {Id = "123", Name = "Chartered Accountant"}
            , new DirectorOccupation {Id = "124", Name = "Chef"}
            , new DirectorOccupation {Id = "125", Name = "Assistant Bank Manager"}
            , new DirectorOccupation {Id = "126", Name = "Garda Sergeant"}
            , new DirectorOccupation {Id = "127", Name = "Civil Servant"}
            , new DirectorOccupation {Id = "128", Name = "Retired"}
            , new DirectorOccupation {Id = "130", Name = "Company Secretary"}
            , new DirectorOccupation {Id = "131", Name = "Training Officer"}
            , new DirectorOccupation {Id = "132", Name = "Designer"}
            , new DirectorOccupation {Id = "133", Name = "Social Worker"}
            , new DirectorOccupation {Id = "134", Name = "Cinema Manager"}
            , new DirectorOccupation {Id = "135", Name = "Forestry Officer"}
            , new DirectorOccupation {Id = "136", Name = "Factory Worker"}
            , new DirectorOccupation {Id = "137", Name = "Warehouse Control"}
            , new DirectorOccupation {Id = "138", Name = "Fitter"}
            , new DirectorOccupation {Id = "139", Name = "Jewellery Designer"}
            , new DirectorOccupation {Id = "140", Name = "Toolmaker"}
            , new DirectorOccupation {Id = "141", Name = "Swimming Pool Manager"}
            , new DirectorOccupation {Id = "142", Name = "Secretary Administrator"}
            , new DirectorOccupation {Id = "143", Name = "Hardware Assistant"}
            , new DirectorOccupation {Id = "145", Name = "Shop Assistant"}
            , new DirectorOccupation {Id = "146", Name = "Butcher"}
            , new DirectorOccupation {Id = "148", Name = "Astronomer"}
            , new DirectorOccupation {Id = "149", Name = "Civil Engineer"}
            , new DirectorOccupation {Id = "150", Name = "Clothing Manufacturer"}
            , new DirectorOccupation {Id = "151", Name = "Driver"}
            , new DirectorOccupation {Id = "152", Name = "General Manager"}
            , new DirectorOccupation {Id = "153", Name = "Store Manager"}
            , new DirectorOccupation {Id = "154", Name = "Postmaster"}
            , new DirectorOccupation {Id = "155", Name = "Garage Proprietor"}
            , new DirectorOccupation {Id = "156", Name = "Adult Education Organiser"}
            , new DirectorOccupation {Id = "158", Name = "Administrator"}
            , new DirectorOccupation {Id = "159", Name = "Lecturer"}
            , new DirectorOccupation {Id = "160", Name = "Service Engineer"}
            , new DirectorOccupation {Id = "161", Name = "Agriculturalist"}
            , new DirectorOccupation {Id = "162", Name = "Marketing Manager"}
            , new DirectorOccupation {Id = "164", Name = "Fitness Consultant"}
            , new DirectorOccupation {Id = "165", Name = "Managing Director"}
            , new DirectorOccupation {Id = "166", Name = "Refrigeration Engineer"}
            , new DirectorOccupation {Id = "167", Name = "Publishing Representative"}
            , new DirectorOccupation {Id = "168", Name = "Telephonist"}
            , new DirectorOccupation {Id = "169", Name = "Building Contractor"}
            , new DirectorOccupation {Id = "170", Name = "Graphics Designer"}
            , new DirectorOccupation {Id = "171", Name = "Clerical Officer"}
            , new DirectorOccupation {Id = "172", Name = "Panel Beater"}
            , new DirectorOccupation {Id = "174", Name = "Car Salesman"}
            , new DirectorOccupation {Id = "175", Name = "Insurance Clerk"}
            , new DirectorOccupation {Id = "176", Name = "M.E.P."}
            , new DirectorOccupation {Id = "177", Name = "Photographer"}
            , new DirectorOccupation {Id = "178", Name = "Agent"}
            , new DirectorOccupation {Id = "179", Name = "Trader"}
            , new DirectorOccupation {Id = "180", Name = "Master Mariner"}
            , new DirectorOccupation {Id = "181", Name = "Self Employed"}
            , new DirectorOccupation {Id = "182", Name = "Medical Laboratory Technician"}
            , new DirectorOccupation {Id = "186", Name = "Management Consultant"}
            , new DirectorOccupation {Id = "187", Name = "Travel Agent"}
            , new DirectorOccupation {Id = "189", Name = "Politican"}
            , new DirectorOccupation {Id = "190", Name = "Supervisor"}
            , new DirectorOccupation {Id = "191", Name = "Director Manufacturing"}
            , new DirectorOccupation {Id = "194", Name = "Haulier"}
            , new DirectorOccupation {Id = "198", Name = "Unemployed"}
            , new DirectorOccupation {Id = "205", Name = "Farm Managers"}
            , new DirectorOccupation {Id = "206", Name = "Agricultural Labourer"}
            , new DirectorOccupation {Id = "207", Name = "Market Gardener/Nursery Manager"}
            , new DirectorOccupation {Id = "208", Name = "Gardener - Skilled"}
            , new DirectorOccupation {Id = "210", Name = "Livestock (Non-Farm) Work"}
            , new DirectorOccupation {Id = "212", Name = "Forester/Skilled Forestry"}
            , new DirectorOccupation {Id = "213", Name = "Forestry Labourer"}
            , new DirectorOccupation {Id = "214", Name = "Fishery Board Agent/Inspector"}
            , new DirectorOccupation {Id = "216", Name = "Mine And Quarry Worker"}
            , new DirectorOccupation {Id = "218", Name = "Turf Worker"}
            , new DirectorOccupation {Id = "219", Name = "Telephone Installer, Repairs"}
            , new DirectorOccupation {Id = "220", Name = "Technician, Telecommunications"}
            , new DirectorOccupation {Id = "221", Name = "Linesman Or Cable Jointer"}
            , new DirectorOccupation {Id = "223", Name = "Technician/Electrical Engineer"}
            , new DirectorOccupation {Id = "224", Name = "Radio, Television Repairs"}
            , new DirectorOccupation {Id = "225", Name = "Electrical Fitters"}
            , new DirectorOccupation {Id = "226", Name = "Motor Mechanic"}
            , new DirectorOccupation {Id = "227", Name = "Bicycle Repairs"}
            , new DirectorOccupation {Id = "229", Name = "Assembler Of Vehicle, Etc"}
            , new DirectorOccupation {Id = "231", Name = "Plumber Or Gas Fitter"}
            , new DirectorOccupation {Id = "233", Name = "Structural Metal/Metalplate Worker"}
            , new DirectorOccupation {Id = "234", Name = "Welder Or Cutter"}
            , new DirectorOccupation {Id = "235", Name = "Machine Tool Setter/Operator"}
            , new DirectorOccupation {Id = "236", Name = "Precision Inst./Watch/Clock Manufacture"}
            , new DirectorOccupation {Id = "237", Name = "Goldsmith/Silversmith Etc"}
            , new DirectorOccupation {Id = "238", Name = "Metalcaster/Moulder/Setter"}
            , new DirectorOccupation {Id = "239", Name = "Metal Coater/Plater"}
            , new DirectorOccupation {Id = "240", Name = "Metal Goods Inspectors"}
            , new DirectorOccupation {Id = "241", Name = "Metal Furniture Workers"}
            , new DirectorOccupation {Id = "242", Name = "Dental/Orthopaedic"}
            , new DirectorOccupation {Id = "243", Name = "Refuellers, Oilers"}
            , new DirectorOccupation {Id = "244", Name = "Blacksmith Or Metal Worker"}
            , new DirectorOccupation {Id = "245", Name = "Wood Preparation Worker"}
            , new DirectorOccupation {Id = "246", Name = "Cabinet Maker"}
            , new DirectorOccupation {Id = "247", Name = "Carpenter Or Joiner"}
            , new DirectorOccupation {Id = "248", Name = "Woodworking Machinist"}
            , new DirectorOccupation {Id = "251", Name = "Tanner/Fellmonger/Pelt Dresser"}
            , new DirectorOccupation {Id = "254", Name = "Boot/Shoe Maker"}
            , new DirectorOccupation {Id = "255", Name = "Leather Worker"}
            , new DirectorOccupation {Id = "258", Name = "Bleacher, Dyer Or Finisher"}
            , new DirectorOccupation {Id = "259", Name = "Knitters/ Machine Operator"}
            , new DirectorOccupation {Id = "260", Name = "Spinning, Weaving, Knitting"}
            , new DirectorOccupation {Id = "262", Name = "Tailor Or Dressmaker"}
            , new DirectorOccupation {Id = "263", Name = "Cutter"}
            , new DirectorOccupation {Id = "264", Name = "Sewers Embroiderers Machine Worker"}
            , new DirectorOccupation {Id = "265", Name = "Other Clothing Workers"}
            , new DirectorOccupation {Id = "266", Name = "Mill Worker : Semi-Skilled"}
            , new DirectorOccupation {Id = "267", Name = "Mill Worker : Skilled"}
            , new DirectorOccupation {Id = "269", Name = "Maker Of Sugar/Confection"}
            , new DirectorOccupation {Id = "270", Name = "Milk Process/Maker Dairy"}
            , new DirectorOccupation {Id = "271", Name = "Meat Curer/Canner/Preserver"}
            , new DirectorOccupation {Id = "272", Name = "Maker Of Food"}
            , new DirectorOccupation {Id = "273", Name = "Maker Of Beverage"}
            , new DirectorOccupation {Id = "274", Name = "Maker Of Tobacco Product"}
            , new DirectorOccupation {Id = "275", Name = "Maker Of Paper"}
            , new DirectorOccupation {Id = "276", Name = "Paper Products"}
            , new DirectorOccupation {Id = "277", Name = "Compositor/Monotype Operator"}
            , new DirectorOccupation {Id = "280", Name = "Printing Press Operator"}
            , new DirectorOccupation {Id = "282", Name = "Gas And Chemical Worker"}
            , new DirectorOccupation {Id = "283", Name = "Glass Or Ceramic Worker"}
            , new DirectorOccupation {Id = "284", Name = "Rubber/Rubber Products"}
            , new DirectorOccupation {Id = "287", Name = "Nonmetallic Mineral Products"}
            , new DirectorOccupation {Id = "288", Name = "Craftsman"}
            , new DirectorOccupation {Id = "289", Name = "Production Worker"}
            , new DirectorOccupation {Id = "290", Name = "Clerk Of Works"}
            , new DirectorOccupation {Id = "291", Name = "Builder-Contractor"}
            , new DirectorOccupation {Id = "292", Name = "Bricklayer"}
            , new DirectorOccupation {Id = "295", Name = "Tradesman"}
            , new DirectorOccupation {Id = "296", Name = "Interior Decorator"}
            , new DirectorOccupation {Id = "297", Name = "Painter Or Decorator"}
            , new DirectorOccupation {Id = "298", Name = "Crane/Hoist/Rigger Operator"}
            , new DirectorOccupation {Id = "299", Name = "Earthmove/Construction/Machine Operator"}
            , new DirectorOccupation {Id = "300", Name = "Dock Labourers"}
            , new DirectorOccupation {Id = "301", Name = "Packer Or Bottler"}
            , new DirectorOccupation {Id = "302", Name = "Stationery Engine Operator"}
            , new DirectorOccupation {Id = "304", Name = "Porter Transport Sector"}
            , new DirectorOccupation {Id = "305", Name = "Porter"}
            , new DirectorOccupation {Id = "306", Name = "Labourer"}
            , new DirectorOccupation {Id = "307", Name = "Foreman/Supervisor/Manager"}
            , new DirectorOccupation {Id = "308", Name = "Railway Engine Driver"}
            , new DirectorOccupation {Id = "309", Name = "Signalman/Levelcrossing Keeper"}
            , new DirectorOccupation {Id = "311", Name = "Sailor"}
            , new DirectorOccupation {Id = "319", Name = "Transport Controller"}
            , new DirectorOccupation {Id = "320", Name = "Transport"}
            , new DirectorOccupation {Id = "321", Name = "Ticket Checker/Inspector (Rail)"}
            , new DirectorOccupation {Id = "322", Name = "Bus Conductor"}
            , new DirectorOccupation {Id = "323", Name = "Postman/Post Office Sorter"}
            , new DirectorOccupation {Id = "324", Name = "Messenger"}
            , new DirectorOccupation {Id = "325", Name = "Telephone/Telegraph/Radio"}
            , new DirectorOccupation {Id = "330", Name = "Bar Or Public House Manager"}
            , new DirectorOccupation {Id = "331", Name = "Manager Wholesale/Retail"}
            , new DirectorOccupation {Id = "332", Name = "Proprietor Of Filling Station"}
            , new DirectorOccupation {Id = "333", Name = "Publican/Wine Merchant/Off Licence"}
            , new DirectorOccupation {Id = "334", Name = "Proprietor In Wholesale/Retail"}
            , new DirectorOccupation {Id = "337", Name = "Bar Attendant"}
            , new DirectorOccupation {Id = "341", Name = "Surveyor, Valuation"}
            , new DirectorOccupation {Id = "342", Name = "Roundsman"}
            , new DirectorOccupation {Id = "343", Name = "Street Vendor/Hawker Etc."}
            , new DirectorOccupation {Id = "344", Name = "Auctioneer/Valuer"}
            , new DirectorOccupation {Id = "345", Name = "Manager Hotel/Restaurant"}
            , new DirectorOccupation {Id = "346", Name = "Working Prop. In Catering"}
            , new DirectorOccupation {Id = "347", Name = "Matron/Supervisor Of School"}
            , new DirectorOccupation {Id = "348", Name = "Waitress"}
            , new DirectorOccupation {Id = "349", Name = "Canteen Or Related Worker"}
            , new DirectorOccupation {Id = "350", Name = "Cook"}
            , new DirectorOccupation {Id = "351", Name = "Domestic Servant"}
            , new DirectorOccupation {Id = "353", Name = "Caretaker"}
            , new DirectorOccupation {Id = "354", Name = "Laundry/Dry Cleaning"}
            , new DirectorOccupation {Id = "355", Name = "Barber/Hairdresser"}
            , new DirectorOccupation {Id = "356", Name = "Garda Siochana"}
            , new DirectorOccupation {Id = "358", Name = "Watchman Or Related Worker"}
            , new DirectorOccupation {Id = "359", Name = "Air Hostess Or Steward"}
            , new DirectorOccupation {Id = "360", Name = "Dental Nurse"}
            , new DirectorOccupation {Id = "362", Name = "Broadcasting Operator"}
            , new DirectorOccupation {Id = "364", Name = "Service Workers"}
            , new DirectorOccupation {Id = "365", Name = "Legislative/Government Official"}
            , new DirectorOccupation {Id = "367", Name = "Government Executive Officer"}
            , new DirectorOccupation {Id = "368", Name = "Manager Or Company Secretary"}
            , new DirectorOccupation {Id = "369", Name = "Scientist, Physical Science"}
            , new DirectorOccupation {Id = "370", Name = "Technician, Physical Science"}
            , new DirectorOccupation {Id = "372", Name = "Town Planner"}
            , new DirectorOccupation {Id = "373", Name = "Tecnologist"}
            , new DirectorOccupation {Id = "374", Name = "Surveyor Chartered"}
            , new DirectorOccupation {Id = "375", Name = "Human Resources"}
            , new DirectorOccupation {Id = "377", Name = "Ship'S Officer"}
            , new DirectorOccupation {Id = "378", Name = "Aircraft Pilot, Navigator"}
            , new DirectorOccupation {Id = "379", Name = "Pathologist, Veterinary"}
            , new DirectorOccupation {Id = "380", Name = "Bacteriologist/Pathologist"}
            , new DirectorOccupation {Id = "381", Name = "Scientist, Other Life"}
            , new DirectorOccupation {Id = "382", Name = "Technican, Life Sciences"}
            , new DirectorOccupation {Id = "384", Name = "Dental Practicioner"}
            , new DirectorOccupation {Id = "385", Name = "Pharmacists Or Dispensers"}
            , new DirectorOccupation {Id = "386", Name = "Health Ins./Cardiographer"}
            , new DirectorOccupation {Id = "387", Name = "Surgeon, Veterinary"}
            , new DirectorOccupation {Id = "388", Name = "Cattle Tester/Milk Inspector"}
            , new DirectorOccupation {Id = "390", Name = "Optician/Therapist/Etc."}
            , new DirectorOccupation {Id = "392", Name = "Mathmatician/Statistician"}
            , new DirectorOccupation {Id = "397", Name = "Religious Occupation"}
            , new DirectorOccupation {Id = "398", Name = "University Professor/Lecturer"}
            , new DirectorOccupation {Id = "400", Name = "Author, Journalist Or Editor"}
            , new DirectorOccupation {Id = "401", Name = "Photographer/Camera Operator"}
            , new DirectorOccupation {Id = "402", Name = "Artist/Sculptor"}
            , new DirectorOccupation {Id = "403", Name = "Industrial Designers"}
            , new DirectorOccupation {Id = "404", Name = "Actor - Entertainer"}
            , new DirectorOccupation {Id = "405", Name = "Sportsman Or Related Work"}
            , new DirectorOccupation {Id = "406", Name = "Technical Inspector"}
            , new DirectorOccupation {Id = "409", Name = "Professional Worker"}
            , new DirectorOccupation {Id = "410", Name = "Technical Or Related Work"}
            , new DirectorOccupation {Id = "411", Name = "Commissioned Officer"}
            , new DirectorOccupation {Id = "412", Name = "Other Ranks - Military"}
            , new DirectorOccupation {Id = "414", Name = "Company Chairman"}
            , new DirectorOccupation {Id = "415", Name = "Education Officer"}
            , new DirectorOccupation {Id = "416", Name = "Security Engineer"}
            , new DirectorOccupation {Id = "417", Name = "Furniture Retailer"}
            , new DirectorOccupation {Id = "418", Name = "Entrepreneur"}
            , new DirectorOccupation {Id = "419", Name = "Town And Country Homes Planning"}
            , new DirectorOccupation {Id = "420", Name = "Formations Manager"}
            , new DirectorOccupation {Id = "421", Name = "Industrial Chemist"}
            , new DirectorOccupation {Id = "422", Name = "Budget Clerk"}
            , new DirectorOccupation {Id = "423", Name = "County Development Office"}
            , new DirectorOccupation {Id = "424", Name = "Sculptor"}
            , new DirectorOccupation {Id = "425", Name = "Film Maker"}
            , new DirectorOccupation {Id = "426", Name = "Record Producer"}
            , new DirectorOccupation {Id = "427", Name = "Service Manager"}
            , new DirectorOccupation {Id = "428", Name = "Assistant Matron"}
            , new DirectorOccupation {Id = "429", Name = "Principal Tutor"}
            , new DirectorOccupation {Id = "430", Name = "Dietician"}
            , new DirectorOccupation {Id = "431", Name = "Physician"}
            , new DirectorOccupation {Id = "432", Name = "Commission Agent"}
            , new DirectorOccupation {Id = "434", Name = "Shipwright"}
            , new DirectorOccupation {Id = "436", Name = "Timber Preservation Advisor"}
            , new DirectorOccupation {Id = "437", Name = "Livestock Dealer"}
            , new DirectorOccupation {Id = "439", Name = "Cashier"}
            , new DirectorOccupation {Id = "440", Name = "Employment Advisor"}
            , new DirectorOccupation {Id = "441", Name = "Creamery Manager"}
            , new DirectorOccupation {Id = "442", Name = "Egg Wholesaler"}
            , new DirectorOccupation {Id = "444", Name = "Neurologist"}
            , new DirectorOccupation {Id = "445", Name = "Vice President"}
            , new DirectorOccupation {Id = "446", Name = "Retailer Of Veterinary Products"}
            , new DirectorOccupation {Id = "447", Name = "Chairman"}
            , new DirectorOccupation {Id = "448", Name = "Pathologist"}
            , new DirectorOccupation {Id = "449", Name = "Paediatrician"}
            , new DirectorOccupation {Id = "450", Name = "Contract Cleaning"}
            , new DirectorOccupation {Id = "451", Name = "Furniture Manufacturer"}
            , new DirectorOccupation {Id = "452", Name = "Senior Staff Officer"}
            , new DirectorOccupation {Id = "453", Name = "Car Park Attendant"}
            , new DirectorOccupation {Id = "454", Name = "Curtain Manufacturer"}
            , new DirectorOccupation {Id = "456", Name = "Concrete Products Manufacturer"}
            , new DirectorOccupation {Id = "457", Name = "Army Officer"}
            , new DirectorOccupation {Id = "460", Name = "Film & Art Producer"}
            , new DirectorOccupation {Id = "461", Name = "Docker"}
            , new DirectorOccupation {Id = "462", Name = "Berthing Master"}
            , new DirectorOccupation {Id = "464", Name = "Dancer"}
            , new DirectorOccupation {Id = "465", Name = "General Operative"}
            , new DirectorOccupation {Id = "466", Name = "Environmentalist"}
            , new DirectorOccupation {Id = "467", Name = "Weaver"}
            , new DirectorOccupation {Id = "468", Name = "Chemist"}
            , new DirectorOccupation {Id = "470", Name = "Advertising Agent"}
            , new DirectorOccupation {Id = "471", Name = "Bookseller"}
            , new DirectorOccupation {Id = "472", Name = "Stonemason"}
            , new DirectorOccupation {Id = "473", Name = "Purchasing Officer"}
            , new DirectorOccupation {Id = "474", Name = "Librarian"}
            , new DirectorOccupation {Id = "475", Name = "Waiter"}
            , new DirectorOccupation {Id = "476", Name = "Obstetrician"}
            , new DirectorOccupation {Id = "477", Name = "Screen Maker"}
            , new DirectorOccupation {Id = "478", Name = "Conductor"}
            , new DirectorOccupation {Id = "479", Name = "Scientific Officer"}
            , new DirectorOccupation {Id = "480", Name = "Production Assistant"}
            , new DirectorOccupation {Id = "481", Name = "Nun"}
            , new DirectorOccupation {Id = "482", Name = "Golfer"}
            , new DirectorOccupation {Id = "484", Name = "Camera Man"}
            , new DirectorOccupation {Id = "486", Name = "Gas Operator"}
            , new DirectorOccupation {Id = "488", Name = "Typesetter"}
            , new DirectorOccupation {Id = "489", Name = "Auditor"}
            , new DirectorOccupation {Id = "490", Name = "Field Officer"}
            , new DirectorOccupation {Id = "491", Name = "Diver"}
            , new DirectorOccupation {Id = "493", Name = "Locksmith"}
            , new DirectorOccupation {Id = "494", Name = "Recruitment Officer"}
            , new DirectorOccupation {Id = "495", Name = "Physical Education"}
            , new DirectorOccupation {Id = "496", Name = "Inspector"}
            , new DirectorOccupation {Id = "498", Name = "Announcer"}
            , new DirectorOccupation {Id = "499", Name = "Audiometrician"}
            , new DirectorOccupation {Id = "500", Name = "Scientist"}
            , new DirectorOccupation {Id = "502", Name = "Fish Farm Manager"}
            , new DirectorOccupation {Id = "503", Name = "Refuse Collector"}
            , new DirectorOccupation {Id = "504", Name = "Plant Operator"}
            , new DirectorOccupation {Id = "505", Name = "Artist"}
            , new DirectorOccupation {Id = "506", Name = "Grocer"}
            , new DirectorOccupation {Id = "507", Name = "Fire Officer"}
            , new DirectorOccupation {Id = "508", Name = "Osteopath"}
            , new DirectorOccupation {Id = "509", Name = "Naturopath"}
            , new DirectorOccupation {Id = "510", Name = "Urologist"}
            , new DirectorOccupation {Id = "511", Name = "Engraver"}
            , new DirectorOccupation {Id = "513", Name = "Orthopaedic Technician"}
            , new DirectorOccupation {Id = "514", Name = "Investment Consultant"}
            , new DirectorOccupation {Id = "515", Name = "Glazier"}
            , new DirectorOccupation {Id = "516", Name = "Glass Silverer"}
            , new DirectorOccupation {Id = "517", Name = "Pilot"}
            , new DirectorOccupation {Id = "518", Name = "Safety Equipment Officer"}
            , new DirectorOccupation {Id = "519", Name = "Caterer"}
            , new DirectorOccupation {Id = "520", Name = "Stud Owner"}
            , new DirectorOccupation {Id = "521", Name = "Stock Controller"}
            , new DirectorOccupation {Id = "522", Name = "Sand & Gravel Merchants"}
            , new DirectorOccupation {Id = "524", Name = "Harbour Master"}
            , new DirectorOccupation {Id = "525", Name = "Chandler"}
            , new DirectorOccupation {Id = "526", Name = "Inventor"}
            , new DirectorOccupation {Id = "527", Name = "Cultural Attache"}
            , new DirectorOccupation {Id = "528", Name = "Upholsterer"}
            , new DirectorOccupation {Id = "529", Name = "Dealer In Agricultural Machinery"}
            , new DirectorOccupation {Id = "530", Name = "Public Relations Consultant"}
            , new DirectorOccupation {Id = "531", Name = "Biologist"}
            , new DirectorOccupation {Id = "533", Name = "Cardiologist"}
            , new DirectorOccupation {Id = "534", Name = "Horticulturist"}
            , new DirectorOccupation {Id = "535", Name = "Maintenance Planner"}
            , new DirectorOccupation {Id = "536", Name = "Process Operator"}
            , new DirectorOccupation {Id = "539", Name = "Rent Collector"}
            , new DirectorOccupation {Id = "540", Name = "Fabricator"}
            , new DirectorOccupation {Id = "541", Name = "Producer"}
            , new DirectorOccupation {Id = "542", Name = "Repair Man"}
            , new DirectorOccupation {Id = "543", Name = "Historian"}
            , new DirectorOccupation {Id = "544", Name = "Mining Executive"}
            , new DirectorOccupation {Id = "545", Name = "Boat Builder"}
            , new DirectorOccupation {Id = "546", Name = "Dealer"}
            , new DirectorOccupation {Id = "547", Name = "Proprietor"}
            , new DirectorOccupation {Id = "548", Name = "Archaeologist"}
            , new DirectorOccupation {Id = "549", Name = "Coach (Training)"}
            , new DirectorOccupation {Id = "551", Name = "Sign Writer"}
            , new DirectorOccupation {Id = "552", Name = "Tourist Official"}
            , new DirectorOccupation {Id = "553", Name = "Operator"}
            , new DirectorOccupation {Id = "554", Name = "Medical Consultant"}
            , new DirectorOccupation {Id = "555", Name = "Book Binder"}
            , new DirectorOccupation {Id = "556", Name = "Potter"}
            , new DirectorOccupation {Id = "557", Name = "Hospital Worker"}
            , new DirectorOccupation {Id = "558", Name = "College Bursar"}
            , new DirectorOccupation {Id = "560", Name = "Window Cleaner"}
            , new DirectorOccupation {Id = "561", Name = "Councillor"}
            , new DirectorOccupation {Id = "562", Name = "Undertaker"}
            , new DirectorOccupation {Id = "563", Name = "Lighthouse Keeper"}
            , new DirectorOccupation {Id = "565", Name = "County Council Worker"}
            , new DirectorOccupation {Id = "566", Name = "Co-Operative Worker"}
            , new DirectorOccupation {Id = "567", Name = "Fashion Buyer"}
            , new DirectorOccupation {Id = "568", Name = "Prosthetist"}
            , new DirectorOccupation {Id = "569", Name = "Racehorse Trainer"}
            , new DirectorOccupation {Id = "570", Name = "Liaison Officer"}
            , new DirectorOccupation {Id = "571", Name = "Window Installer"}
            , new DirectorOccupation {Id = "572", Name = "Naval Officer"}
            , new DirectorOccupation {Id = "573", Name = "Forensic Officer"}
            , new DirectorOccupation {Id = "574", Name = "Editor"}
            , new DirectorOccupation {Id = "575", Name = "Stevedore"}
            , new DirectorOccupation {Id = "576", Name = "Bookmaker"}
            , new DirectorOccupation {Id = "577", Name = "Acupuncturist"}
            , new DirectorOccupation {Id = "578", Name = "Project Leader"}
            , new DirectorOccupation {Id = "580", Name = "Glass Cutter"}
            , new DirectorOccupation {Id = "581", Name = "Shipping Clerk"}
            , new DirectorOccupation {Id = "582", Name = "Fitness Therapist"}
            , new DirectorOccupation {Id = "583", Name = "Blind Installer"}
            , new DirectorOccupation {Id = "584", Name = "Oceanographer"}
            , new DirectorOccupation {Id = "585", Name = "Photo Engraver"}
            , new DirectorOccupation {Id = "586", Name = "Lithographer"}
            , new DirectorOccupation {Id = "587", Name = "Supplier"}
            , new DirectorOccupation {Id = "588", Name = "Trainer"}
            , new DirectorOccupation {Id = "589", Name = "Arcade Owner"}
            , new DirectorOccupation {Id = "590", Name = "Financial Consultant"}
            , new DirectorOccupation {Id = "591", Name = "Welfare Officer"}
            , new DirectorOccupation {Id = "592", Name = "Gerontologist"}
            , new DirectorOccupation {Id = "593", Name = "Assistant Manager"}
            , new DirectorOccupation {Id = "594", Name = "Revenue Collector"}
            , new DirectorOccupation {Id = "596", Name = "Director General"}
            , new DirectorOccupation {Id = "597", Name = "Registrar"}
            , new DirectorOccupation {Id = "598", Name = "Importer"}
            , new DirectorOccupation {Id = "599", Name = "Furrier"}
            , new DirectorOccupation {Id = "600", Name = "Picture Framer"}
            , new DirectorOccupation {Id = "601", Name = "Music Shop Proprietor"}
            , new DirectorOccupation {Id = "602", Name = "Data Processor"}
            , new DirectorOccupation {Id = "603", Name = "Production Engineer"}
            , new DirectorOccupation {Id = "604", Name = "Intrepretor"}
            , new DirectorOccupation {Id = "605", Name = "Pest Controller"}
            , new DirectorOccupation {Id = "606", Name = "Groundsman"}
            , new DirectorOccupation {Id = "607", Name = "Chiropodist"}
            , new DirectorOccupation {Id = "609", Name = "Senior Counsel"}
            , new DirectorOccupation {Id = "610", Name = "Judge"}
            , new DirectorOccupation {Id = "611", Name = "Company Formation Agent"}
            , new DirectorOccupation {Id = "612", Name = "It Consultant"}
            , new DirectorOccupation {Id = "613", Name = "Writer"}
            , new DirectorOccupation {Id = "614", Name = "Singer"}
            , new DirectorOccupation {Id = "615", Name = "Musician"}
            , new DirectorOccupation {Id = "616", Name = "Tiler"}
            , new DirectorOccupation {Id = "617", Name = "Counsellor"}
            , new DirectorOccupation {Id = "618", Name = "Therapist"}
            , new DirectorOccupation {Id = "619", Name = "Career Guidance"}
            , new DirectorOccupation {Id = "621", Name = "Home-Maker"}
            , new DirectorOccupation {Id = "622", Name = "Receptionist"}
            , new DirectorOccupation {Id = "623", Name = "Florist"}
            , new DirectorOccupation {Id = "624", Name = "Childcare Worker"}
            , new DirectorOccupation {Id = "625", Name = "Computer Programmer"}
            , new DirectorOccupation {Id = "626", Name = "It Technician"}
            , new DirectorOccupation {Id = "627", Name = "It Developer"}
            , new DirectorOccupation {Id = "628", Name = "Software Consultant"}
            , new DirectorOccupation {Id = "629", Name = "Software Developer"}
            , new DirectorOccupation {Id = "631", Name = "Doctor"}
            , new DirectorOccupation {Id = "633", Name = "Psychologist"}
            , new DirectorOccupation {Id = "634", Name = "Chief Financial Officer"}
            , new DirectorOccupation {Id = "635", Name = "Youth Service"}
            , new DirectorOccupation {Id = "636", Name = "Charity Development Worker"}
            , new DirectorOccupation {Id = "637", Name = "Facilitator"}
            , new DirectorOccupation {Id = "639", Name = "Parlimentary Assistant"}
            , new DirectorOccupation {Id = "640", Name = "Actuary"}
            , new DirectorOccupation {Id = "643", Name = "Deputy Principal"}
            , new DirectorOccupation {Id = "644", Name = "Carer"}
        };


		/// <summary>
		/// Returns the whole catalogue in list order, as listed above, so callers such as drop-down
		/// builders see entries sorted by numeric Id.
		/// </summary>
		public IReadOnlyList<DirectorOccupation> GetAll()
		{
			// Returns the shared static list itself and builds no copy, so the call is cheap and
			// every call returns the same instance. The IReadOnlyList return type only hides the
			// mutating members at compile time. The DirectorOccupation objects are also the same
			// shared instances that GetById returns, so any change a caller made to one would show
			// up for every other caller.
			return _directorOccupation;
		}


		/// <summary>
		/// Looks up one occupation by its string Id and never returns null. Matching is a plain
		/// ordinal comparison of the whole string, with no trimming and no numeric parsing. "14"
		/// finds the Engineer entry, but "014" or " 14" find nothing, because they differ from "14"
		/// character by character. Ignoring case has no effect on the all-digit Ids currently
		/// listed. It would matter only if Ids with letters were added.
		/// </summary>
		public DirectorOccupation GetById(string Id)
		{
			// Linear scan in list order that stops at the first hit, so the cost grows with the
			// size of the table. Equals is called on the stored x.Id rather than on the argument,
			// so a null Id argument does not throw. It just never matches, and the call falls
			// through to the blank result on the next line. For example, GetById("4") scans past
			// "3" and "6" without a match, because 4 is one of the gaps, and match ends up null.
			var match = _directorOccupation.FirstOrDefault(x => x.Id.Equals(Id, System.StringComparison.OrdinalIgnoreCase));
			// Turns a miss into a freshly constructed DirectorOccupation with whatever default
			// property values that type gives it. Callers can read its properties without a null
			// check, but to detect a miss they must inspect those values, because the method
			// reports no other signal. A new object is made on each miss, so changing it does not
			// affect the shared table. A hit, by contrast, returns the shared entry from the
			// static list, not a copy.
			return match == null ? new DirectorOccupation() : match;
		}

	}

}
