/*
 * Models a web search as structured parts and converts it to and from query strings. SearchConfig
 * runs a query string through SearchStringParser and splits it into SearchTerm and SearchFileType
 * lists plus date range, site and modifier settings. It also parses dot- and bar-joined language
 * and restrict strings into SearchLanguage and SearchRestrict items. RefreshQuery rebuilds four
 * strings from that state: a web query, a desktop query without the operators it strips, and the
 * joined language and restrict strings. SearchLanguage and SearchRestrict map an ID string to an
 * index in their static tables and back, and a leading minus marks exclusion. Setting Query,
 * Language or Restrict only reloads the lists, so their getters show new text only after
 * RefreshQuery runs.
 */
using System;
using System.Collections;
using System.Web;


namespace WebSearchAssistant
{
	/// <summary>
	/// Holds one topic or country filter as an index into TopicIDs or CountryIDs, with Type
	/// choosing the table, plus exclusion and OR flags.
	/// </summary>
	public class SearchRestrict
	{
		/// <summary>
		/// Defaults to Country, which is also the type left behind when the string constructor
		/// finds no match in either table.
		/// </summary>
		protected SearchRestrictType m_iType = SearchRestrictType.Country;
		/// <summary>
		/// -1 means unset or unmatched. Any value from 0 up is used directly as an index into the
		/// array picked by m_iType when Evaluate runs.
		/// </summary>
		protected int m_iRestrictID = -1;
		protected bool m_bExclude = false;
		/// <summary>
		/// Read by SearchConfig.RefreshQuery, which puts '|' before this item when set and '.'
		/// otherwise; the flag of the first item in the list is not used there.
		/// </summary>
		protected bool m_bOrPrev = false;

		/// <summary>
		/// TYpe of restrict parameter (topic or country)
		/// </summary>
		public SearchRestrictType Type
		{
			get
			{
				return m_iType;
			}
			set
			{
				m_iType = value;
			}
		}

		/// <summary>
		/// ID of the restrict parameter
		/// </summary>
		public int RestrictID
		{
			get
			{
				return m_iRestrictID;
			}
			set
			{
				m_iRestrictID = value;
			}
		}

		/// <summary>
		/// Indicates whether the search should exclude results from from this restrict parameter
		/// or only include results from this restrict parameter
		/// </summary>
		public bool Exclude
		{
			get
			{
				return m_bExclude;
			}
			set
			{
				m_bExclude = value;
			}
		}

		/// <summary>
		/// Indicates whether results from this restrict parameter term should be treated as an OR
		/// search with the restrict parameter term preceding
		/// </summary>
		public bool OrPrev
		{
			get
			{
				return m_bOrPrev;
			}
			set
			{
				m_bOrPrev = value;
			}
		}

		/// <summary>
		/// Leaves the restrict unset (ID -1, Type Country) until its properties are assigned, so
		/// Evaluate returns an empty string.
		/// </summary>
		public SearchRestrict()
		{
		}

		/// <summary>
		/// Creates a SearchRestrict from the Google internal ID of a topic or a country
		/// </summary>
		/// <param name="restrict"></param>
		public SearchRestrict(string restrict)
		{
			// Expects a non-empty string, since the first character is read directly;
			// LoadRestricts only passes tokens longer than zero. A leading minus is stripped and
			// recorded as exclusion, so '-linux' is looked up as 'linux'.
			if(restrict[0] == '-')
			{
				restrict = restrict.Remove(0, 1);
				m_bExclude = true;
			}
			// Topics are searched before countries, and both lookups use exact, case-sensitive
			// string equality.
			for(int i = 0; i < TopicIDs.Length; i ++)
			{
				if(TopicIDs[i] == restrict)
				{
					// Index into TopicIDs; the break keeps the first match.
					m_iRestrictID = i;
					m_iType = SearchRestrictType.Topic;
					break;
				}
			}
			// Runs only when no topic matched. If neither table holds the string, the ID stays -1
			// and Evaluate yields an empty string, so an unknown restrict leaves no text when
			// rebuilt.
			if(m_iRestrictID == -1)
			{
				for(int i = 0; i < CountryIDs.Length; i ++)
				{
					if(CountryIDs[i] == restrict)
					{
						m_iRestrictID = i;
						m_iType = SearchRestrictType.Country;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns the Google id of the restrict parameter with or 
		/// without the exclude tag, or an empty string if it is not set
		/// </summary>
		/// <returns></returns>
		public string Evaluate()
		{
			// An unset or unmatched restrict produces nothing here, although RefreshQuery still
			// adds a separator before it when it is not first.
			if(m_iRestrictID < 0)
				return "";

			string ret = "";
			// Example: Type Topic, RestrictID 1 and Exclude true give '-' followed by TopicIDs[1],
			// that is '-linux'.
			if(m_bExclude)
				ret +="-";

			// Any type other than Country reads the topic table.
			if(m_iType == SearchRestrictType.Country)
				ret += CountryIDs[m_iRestrictID];
			else
				ret += TopicIDs[m_iRestrictID];
			return ret;
		}

		/// <summary>
		/// Public names of the available topics for searching
		/// </summary>		
		public static string[] TopicNames = {
											 "US. Government",
											 "Linux",
											 "Macintosh",
											 "FreeBSD"
										   };


		/// <summary>
		/// Internal Google IDs for search restrict topics
		/// </summary>		
		public static string[] TopicIDs = {

											 "unclesam",
											 "linux",
											 "mac",
											 "bsd"
										   };


		
		/// <summary>
		/// Public names of the available countries for searching
		/// </summary>
		public static string[] CountryNames  = { 		"Andorra", 
													"United Arab Emirates",
													"Afghanistan",
													"Antigua and Barbuda",
													"Anguilla",
													"Albania",
													"Armenia",
													"Netherlands Antilles",
													"Angola",
													"Antarctica",
													"Argentina",
													"American Samoa",
													"Austria",
													"Australia",
													"Aruba",
													"Azerbaijan",
													"Bosnia and Herzegowina",
													"Barbados",
													"Bangladesh",
													"Belgium",
													"Burkina Faso",
													"Bulgaria",
													"Bahrain",
													"Burundi",
													"Benin",
													"Bermuda",
													"Brunei Darussalam",
													"Bolivia",
													"Brazil",
													"Bahamas",
													"Bhutan",
													"Bouvet Island",
													"Botswana",
													"Belarus",
													"Belize",
													"Canada",
													"Cocos (Keeling) Islands",
													"Congo, The Democratic Republic of the",
													"Central African Republic",
													"Congo",
													"Switzerland",
													"Cote D'ivoire",
													"Cook Islands",
													"Chile",
													"Cameroon",
													"China",
													"Colombia",
													"Costa Rica",
													"Cuba",
													"Cape Verde",
													"Christmas Island",
													"Cyprus",
													"Czech Republic",
													"Germany",
													"Djibouti",
													"Denmark",
													"Dominica",
													"Dominican Republic",
													"Algeria",
													"Ecuador",
													"Estonia",
													"Egypt",
													"Western Sahara",
													"Eritrea",
													"Spain",
													"Ethiopia",
													"European Union",
													"Finland",
													"Fiji",
													"Falkland Islands (Malvinas)",
													"Micronesia, Federated States of",
													"Faroe Islands",
													"France",
													"France, Metropolitan",
													"Gabon",
													"United Kingdom",
													"Grenada",
													"Georgia",
													"French Quiana",
													"Ghana",
													"Gibraltar",
													"Greenland",
													"Gambia",
													"Guinea",
													"Guadeloupe",
													"Equatorial Guinea",
													"Greece",
													"South Georgia and the South Sandwich Islands",
													"Guatemala",
													"Guam",
													"Guinea-Bissau",
													"Guyana",
													"Hong Kong",
													"Heard and Mc Donald Islands",
													"Honduras",
													"Croatia (local name: Hrvatska)",
													"Haiti",
													"Hungary",
													"Indonesia",
													"Ireland",
													"Israel",
													"India",
													"British Indian Ocean Territory",
													"Iraq",
													"Iran (Islamic Republic of)",
													"Iceland",
													"Italy",
													"Jamaica",
													"Jordan",
													"Japan",
													"Kenya",
													"Kyrgyzstan",
													"Cambodia",
													"Kiribati",
													"Comoros",
													"Saint Kitts and Nevis",
													"Korea, Democratic People's Republic of",
													"Korea, Republic of",
													"Kuwait",
													"Cayman Islands",
													"Kazakhstan",
													"Lao People's Democratic Republic",
													"Lebanon",
													"Saint Lucia",
													"Liechtenstein",
													"Sri Lanka",
													"Liberia",
													"Lesotho",
													"Lithuania",
													"Luxembourg",
													"Latvia",
													"Libyan Arab Jamahiriya",
													"Morocco",
													"Monaco",
													"Moldova",
													"Madagascar",
													"Marshall Islands",
													"Macedonia, The Former Yugoslav Republic of",
													"Mali",
													"Myanmar",
													"Mongolia",
													"Macau",
													"Northern Mariana Islands",
													"Martinique",
													"Mauritania",
													"Montserrat",
													"Malta",
													"Mauritius",
													"Maldives",
													"Malawi",
													"Mexico",
													"Malaysia",
													"Mozambique",
													"Namibia",
													"New Caledonia",
													"Niger",
													"Norfolk Island",
													"Nigeria",
													"Nicaragua",
													"Netherlands",
													"Norway",
													"Nepal",
													"Nauru",
													"Niue",
													"New Zealand",
													"Oman",
													"Panama",
													"Peru",
													"French Polynesia",
													"Papua New Guinea",
													"Philippines",
													"Pakistan",
													"Poland",
													"St. Pierre and Miquelon",
													"Pitcairn",
													"Puerto Rico",
													"Palestine",
													"Portugal",
													"Palau",
													"Paraguay",
													"Qatar",
													"Reunion",
													"Romania",
													"Russian Federation",
													"Rwanda",
													"Saudi Arabia",
													"Solomon Islands",
													"Seychelles",
													"Sudan",
													"Sweden",
													"Singapore",
													"St. Helena",
													"Slovenia",
													"Svalbard and Jan Mayen Islands",
													"Slovakia (Slovak Republic)",
													"Sierra Leone",
													"San Marino",
													"Senegal",
													"Somalia",
													"Suriname",
													"Sao Tome and Principe",
													"El Salvador",
													"Syria",
													"Swaziland",
													"Turks and Caicos Islands",
													"Chad",
													"French Southern Territories",
													"Togo",
													"Thailand",
													"Tajikistan",
													"Tokelau",
													"Turkmenistan",
													"Tunisia",
													"Tonga",
													"East Timor",
													"Turkey",
													"Trinidad and Tobago",
													"Tuvalu",
													"Taiwan",
													"Tanzania",
													"Ukraine",
													"Uganda",
													"United States Minor Outlying Islands",
													"United States",
													"Uruguay",
													"Uzbekistan",
													"Holy See (Vatican City State)",
													"Saint Vincent and the Grenadines",
													"Venezuela",
													"Virgin Islands (British)",
													"Virgin Islands (U.S.)",
													"Vietnam",
													"Vanuatu",
													"Wallis and Futuna Islands",
													"Samoa",
													"Yemen",
													"Mayotte",
													"Yugoslavia",
													"South Africa",
													"Zambia",
													"Zaire"
												};

		/// <summary>
		/// Values Evaluate emits for a country. Index i here pairs with index i of CountryNames,
		/// and the string constructor matches input against these entries exactly.
		/// </summary>
		public static string[] CountryIDs  = {

													"countryAD",
													"countryAE",
													"countryAF",
													"countryAG",
													"countryAI",
													"countryAL",
													"countryAM",
													"countryAN",
													"countryAO",
													"countryAQ",
													"countryAR",
													"countryAS",
													"countryAT",
													"countryAU",
													"countryAW",
													"countryAZ",
													"countryBA",
													"countryBB",
													"countryBD",
													"countryBE",
													"countryBF",
													"countryBG",
													"countryBH",
													"countryBI",
													"countryBJ",
													"countryBM",
													"countryBN",
													"countryBO",
													"countryBR",
													"countryBS",
													"countryBT",
													"countryBV",
													"countryBW",
													"countryBY",
													"countryBZ",
													"countryCA",
													"countryCC",
													"countryCD",
													"countryCF",
													"countryCG",
													"countryCH",
													"countryCI",
													"countryCK",
													"countryCL",
													"countryCM",
													"countryCN",
													"countryCO",
													"countryCR",
													"countryCU",
													"countryCV",
													"countryCX",
													"countryCY",
													"countryCZ",
													"countryDE",
													"countryDJ",
													"countryDK",
													"countryDM",
													"countryDO",
													"countryDZ",
													"countryEC",
													"countryEE",
													"countryEG",
													"countryEH",
													"countryER",
													"countryES",
													"countryET",
													"countryEU",
													"countryFI",
													"countryFJ",
													"countryFK",
													"countryFM",
													"countryFO",
													"countryFR",
													"countryFX",
													"countryGA",
													"countryUK",
													"countryGD",
													"countryGE",
													"countryGF",
													"countryGH",
													"countryGI",
													"countryGL",
													"countryGM",
													"countryGN",
													"countryGP",
													"countryGQ",
													"countryGR",
													"countryGS",
													"countryGT",
													"countryGU",
													"countryGW",
													"countryGY",
													"countryHK",
													"countryHM",
													"countryHN",
													"countryHR",
													"countryHT",
													"countryHU",
													"countryID",
													"countryIE",
													"countryIL",
													"countryIN",
													"countryIO",
													"countryIQ",
													"countryIR",
													"countryIS",
													"countryIT",
													"countryJM",
													"countryJO",
													"countryJP",
													"countryKE",
													"countryKG",
													"countryKH",
													"countryKI",
													"countryKM",
													"countryKN",
													"countryKP",
													"countryKR",
													"countryKW",
													"countryKY",
													"countryKZ",
													"countryLA",
													"countryLB",
													"countryLC",
													"countryLI",
													"countryLK",
													"countryLR",
													"countryLS",
													"countryLT",
													"countryLU",
													"countryLV",
													"countryLY",
													"countryMA",
													"countryMC",
													"countryMD",
													"countryMG",
													"countryMH",
													"countryMK",
													"countryML",
													"countryMM",
													"countryMN",
													"countryMO",
													"countryMP",
													"countryMQ",
													"countryMR",
													"countryMS",
													"countryMT",
													"countryMU",
													"countryMV",
													"countryMW",
													"countryMX",
													"countryMY",
													"countryMZ",
													"countryNA",
													"countryNC",
													"countryNE",
													"countryNF",
													"countryNG",
													"countryNI",
													"countryNL",
													"countryNO",
													"countryNP",
													"countryNR",
													"countryNU",
													"countryNZ",
													"countryOM",
													"countryPA",
													"countryPE",
													"countryPF",
													"countryPG",
													"countryPH",
													"countryPK",
													"countryPL",
													"countryPM",
													"countryPN",
													"countryPR",
													"countryPS",
													"countryPT",
													"countryPW",
													"countryPY",
													"countryQA",
													"countryRE",
													"countryRO",
													"countryRU",
													"countryRW",
													"countrySA",
													"countrySB",
													"countrySC",
													"countrySD",
													"countrySE",
													"countrySG",
													"countrySH",
													"countrySI",
													"countrySJ",
													"countrySK",
													"countrySL",
													"countrySM",
													"countrySN",
													"countrySO",
													"countrySR",
													"countryST",
													"countrySV",
													"countrySY",
													"countrySZ",
													"countryTC",
													"countryTD",
													"countryTF",
													"countryTG",
													"countryTH",
													"countryTJ",
													"countryTK",
													"countryTM",
													"countryTN",
													"countryTO",
													"countryTP",
													"countryTR",
													"countryTT",
													"countryTV",
													"countryTW",
													"countryTZ",
													"countryUA",
													"countryUG",
													"countryUM",
													"countryUS",
													"countryUY",
													"countryUZ",
													"countryVA",
													"countryVC",
													"countryVE",
													"countryVG",
													"countryVI",
													"countryVN",
													"countryVU",
													"countryWF",
													"countryWS",
													"countryYE",
													"countryYT",
													"countryYU",
													"countryZA",
													"countryZM",
													"countryZR"
												};
	}

	/// <summary>
	/// Holds one language filter as an index into LanguageIDs, with the same exclusion and OR flags
	/// and the same -1 unset convention as SearchRestrict.
	/// </summary>
	public class SearchLanguage
	{
		/// <summary>
		/// -1 until set or matched; otherwise Evaluate uses it directly as an index into
		/// LanguageIDs.
		/// </summary>
		protected int m_iLanguageID = -1;
		protected bool m_bExclude = false;
		/// <summary>
		/// Used by RefreshQuery to choose '|' over '.' before this language; ignored for the first
		/// entry.
		/// </summary>
		protected bool m_bOrPrev = false;

		/// <summary>
		/// ID of the language
		/// </summary>
		public int LanguageID
		{
			get
			{
				return m_iLanguageID;
			}
			set
			{
				m_iLanguageID = value;
			}
		}

		/// <summary>
		/// Indicates whether the search should exclude results from from this language or 
		/// only include results from this language
		/// </summary>
		public bool Exclude
		{
			get
			{
				return m_bExclude;
			}
			set
			{
				m_bExclude = value;
			}
		}

		/// <summary>
		/// Indicates whether results from this language  term should be treated as an OR
		/// search with the language  term preceding
		/// </summary>
		public bool OrPrev
		{
			get
			{
				return m_bOrPrev;
			}
			set
			{
				m_bOrPrev = value;
			}
		}

		/// <summary>
		/// Public names of the available languages for searching
		/// </summary>			
		public static string[] LanguageNames = {
												"Arabic",	
												"Chinese (S)",			                        	                           
												"Chinese (T)",			                        	                           
												"Czech",	
												"Danish",	
												"Dutch",	
												"English",			                        	                           
												"Estonian",			                        	                           
												"Finnish",	
												"French",	
												"German",	
												"Greek",	
												"Hebrew",	
												"Hungarian", 
												"Icelandic",
												"Italian",
												"Japanese",			                        	                           												
												"Korean",				
												"Latvian",			                        	                           
												"Lithuanian",			                        	                           
												"Norwegian",
												"Portuguese",			                        	                           
												"Polish",			                        	                           
												"Romanian",			                        	                           
												"Russian",	
												"Spanish",
												"Swedish",			                        	                           
												"Turkish"
											   };


		/// <summary>
		/// Internal Google IDs for search restrict languages
		/// </summary>		
		public static string[] LanguageIDs = {
												"lang_ar",	
												"lang_zh-CN",			                        	                           
												"lang_zh-TW",			                        	                           
												"lang_cs",	
												"lang_da",	
												"lang_nl",	
												"lang_en",			                        	                           
												"lang_et",			                        	                           
												"lang_fi",	
												"lang_fr",	
												"lang_de",	
												"lang_el",	
												"lang_iw",	
												"lang_hu", 
												"lang_is",
												"lang_it",
												"lang_ja",			                        	                           												
												"lang_ko",				
												"lang_lv",			                        	                           
												"lang_lt",			                        	                           
												"lang_no",
												"lang_pt",			                        	                           
												"lang_pl",			                        	                           
												"lang_ro",			                        	                           
												"lang_ru",	
												"lang_es",
												"lang_sv",			                        	                           
												"lang_tr"
											   };
		
		/// <summary>
		/// Leaves the language unset, so Evaluate returns an empty string until LanguageID is
		/// assigned.
		/// </summary>
		public SearchLanguage()
		{
		}

		/// <summary>
		/// Creates a SearchLanguage from the Google internal ID
		/// </summary>
		/// <param name="lang"></param>
		public SearchLanguage(string lang)
		{
			// Same contract as the SearchRestrict constructor: the input must be non-empty, a
			// leading minus sets exclusion, and the rest must match LanguageIDs exactly. For
			// example, '-lang_fr' gives ID 9 with Exclude true.
			if(lang[0] == '-')
			{
				lang = lang.Remove(0, 1);
				m_bExclude = true;
			}
			// With no match the ID stays at -1, so the language contributes an empty string when
			// rebuilt.
			for(int i = 0; i < LanguageIDs.Length; i ++)
			{
				if(LanguageIDs[i] == lang)
				{
					m_iLanguageID = i;
					break;
				}
			}
		}

		/// <summary>
		/// Returns the Google id of the language with or 
		/// without the exclude tag
		/// </summary>
		/// <returns></returns>
		public string Evaluate()
		{
			if(m_iLanguageID < 0)
				return "";

			string ret = "";
			if(m_bExclude)
				ret +="-";
			
			// Example: ID 6 with Exclude false gives 'lang_en'.
			ret += LanguageIDs[m_iLanguageID];
			return ret;
		}
	}


	/// <summary>
	/// Holds the parsed parts of a query and rebuilds text from them. The Query, Language and
	/// Restrict setters parse their input into the lists, and RefreshQuery must run afterwards for
	/// the getters to return rebuilt strings.
	/// </summary>
	public class SearchConfig
	{
		/// <summary>
		/// List of SearchTerms
		/// </summary>
		public ArrayList Terms = new ArrayList();

		/// <summary>
		/// list of SearchFileTypes
		/// </summary>
		public ArrayList FileTypes = new ArrayList();

		/// <summary>
		/// List of SearchLanguages
		/// </summary>
		public ArrayList Languages = new ArrayList();

		/// <summary>
		/// List of SearchRestricts
		/// </summary>
		public ArrayList Restricts = new ArrayList();

		/// <summary>
		/// Written as a site: operator only while m_bUseSite is true, so a stored site can be kept
		/// but switched off.
		/// </summary>
		protected string m_sSite = "";
		protected bool m_bUseSite = false;
		/// <summary>
		/// Query-wide prefix such as allintitle:; RefreshQuery writes it once at the front of the
		/// web query only.
		/// </summary>
		protected SearchTermModifer m_iModifier = SearchTermModifer.None;
		/// <summary>
		/// When false, StartDate and EndDate are kept but not written into the query.
		/// </summary>
		protected bool m_bUseDateRange = false;
		/// <summary>
		/// Both dates start at today; LoadSearchTerms overwrites them only when it meets a
		/// daterange token containing a dash.
		/// </summary>
		protected DateTime m_dtStart = DateTime.Today;
		protected DateTime m_dtEnd = DateTime.Today;
		
		/// <summary>
		/// Stay null until RefreshQuery first runs, so Query and DesktopQuery return null before
		/// then.
		/// </summary>
		protected string m_sWebSearch;
		protected string m_sDesktopSearch;
		/// <summary>
		/// Start empty and are rewritten only by RefreshQuery, not by the Language and Restrict
		/// setters.
		/// </summary>
		protected string m_sLanguage = "";
		protected string m_sRestrict = "";


		public SearchConfig()
		{
		}

		/// <summary>
		/// The search terms for the search
		/// </summary>
		public string Query
		{
			get
			{
				// Returns the text built by the last RefreshQuery call, not the value last
				// assigned.
				return m_sWebSearch;
			}
			set
			{
				// Parsing replaces Terms and FileTypes and resets the date range, site and
				// modifier from the new text.
				LoadSearchTerms(value);
			}
		}

		/// <summary>
		/// The desktop search terms for the search
		/// </summary>
		public string DesktopQuery
		{
			get
			{
				return m_sDesktopSearch;
			}
		}

		/// <summary>
		/// Restrict to sites that have the following string somewhere
		/// in their url
		/// </summary>
		public string Site
		{
			get
			{
				return m_sSite;
			}
			set
			{
				m_sSite = value;
			}
		}

		/// <summary>
		/// Whether to look for sites in the web search term search
		/// disregarding the relevance of this term
		/// </summary>
		public bool UseSite
		{
			get
			{
				return m_bUseSite;
			}
			set
			{
				m_bUseSite = value;
			}
		}

		/// <summary>
		/// The type of search to be done (text, link, title, url)
		/// </summary>
		public SearchTermModifer Modifier
		{
			get
			{
				return m_iModifier;
			}
			set
			{
				// Keeps the old value so the reset below runs only on a change away from None.
				// Going from None to Title sets each existing term's Modifier to None, while
				// changing from Title to Url leaves the terms untouched.
				SearchTermModifer temp = m_iModifier;
				m_iModifier = value;

				if(m_iModifier != temp)
				{
					if(temp == SearchTermModifer.None)
					{
						for(int i = 0; i < Terms.Count; i ++)					
							((SearchTerm)Terms[i]).Modifier = SearchTermModifer.None;					
					}
				}
			}
		}

		/// <summary>
		/// Whether to restrict the search to a daterange
		/// (whether StartDate and EndDate will be used)
		///</summary>
		public bool UseDateRange
		{
			get
			{
				return m_bUseDateRange;
			}
			set
			{
				m_bUseDateRange = value;
			}
		}

		/// <summary>
		/// Beginning of the desired date range
		/// </summary>
		public DateTime StartDate
		{
			get
			{
				return m_dtStart;
			}
			set
			{
				m_dtStart = value;
			}
		}

		/// <summary>
		/// End of the desired date range
		/// </summary>
		public DateTime EndDate
		{
			get
			{
				return m_dtEnd;
			}
			set
			{
				m_dtEnd = value;
			}
		}

		/// <summary>
		/// list of languages to search in
		/// </summary>
		public string Language
		{
			get
			{
				return m_sLanguage;
			}
			set
			{
				// Reparses the whole list, but the getter keeps returning the previously rebuilt
				// string until RefreshQuery runs.
				LoadLanguages(value);
			}
		}

		/// <summary>
		/// Types of restrict parameters (topics, countries)
		/// </summary>
		public string Restrict
		{
			get
			{
				return m_sRestrict;
			}
			set
			{
				// Same as Language: the restrict list is rebuilt here, and the getter's string
				// changes only in RefreshQuery.
				LoadRestricts(value);
			}
		}

		/// <summary>
		/// Rebuilds the SearchString from the specs of the SearchConfig
		/// </summary>
		public void RefreshQuery()
		{
			// Qeury String

			string ws = ""; // web search query
			// The desktop query gets terms and included file types only. The modifier prefix, date
			// range and site go into ws alone.
			string ds = ""; // desktop search query 

			// use allintext: to search the text in the body
			// use allintitle: for the title
			// use allinurl: for the url
			switch(m_iModifier)
			{
				case SearchTermModifer.Body:
					ws += "allintext: ";
					break;
				case SearchTermModifer.Link:
					ws += "allinlinks: ";
					break;
				case SearchTermModifer.Title:
					ws += "allintitle: ";
					break;
				case SearchTermModifer.Url:
					ws += "allinurl: ";
					break;
				case SearchTermModifer.None:
					break;
			}

			// Each part is followed by a single space; TrimEnd below removes the last one.
			for(int i = 0; i < Terms.Count; i ++)
			{
				// OR search?
				if(i > 0 && ((SearchTerm)Terms[i]).OrPrev)
				{
					// The i > 0 check means the first term never gets OR, even if its flag is set,
					// since nothing precedes it.
					ws += "OR ";
					ds += "OR ";
				}
				// The evaluated term goes into the web query unchanged, operators included.
				string term = ((SearchTerm)Terms[i]).Evaluate();
				ws += (term);

				// remove metatags from the search term since they are not allowed in Google Desktop
				term = term.Replace("intext:", "");
				term = term.Replace("inlinks:", "");
				term = term.Replace("intitle:", "");
				term = term.Replace("inurl:", "");
				// By now every intext:, inlinks:, intitle: and inurl: has been removed wherever it
				// occurs in the term, so 'intitle:abc' is added as 'abc'.
				ds += term;

				ws += " ";
				ds += " ";
			}
			
			// restrict to pages visited between a certain date
			// Google uses some crazy date where 
			// 1 August 2001 == 2452122
			// ergo search for other dates by getting the difference in days between the two
			// and adding to 2452122
			if(m_bUseDateRange)
			{
				// Example: StartDate 11 August 2001 gives ts.Days 10 and code 2452132, and EndDate
				// 31 July 2001 gives -1 and 2452121. TimeSpan.Days keeps only the whole-day part
				// of the difference.
				DateTime August_first = new DateTime(2001, 8, 1);
				const int AUGUST_FIRST_CODE = 2452122; 
				TimeSpan ts;
				int days;

				// Written as daterange:start-end, the same shape LoadSearchTerms splits at its
				// first dash.
				ws += "daterange:";
				ts = m_dtStart - August_first;
				days = ts.Days + AUGUST_FIRST_CODE;
				ws += days.ToString();

				ts = m_dtEnd - August_first;
				days = ts.Days + AUGUST_FIRST_CODE;
				ws += "-";
				ws += days.ToString();

				ws += " ";
			}

			if(m_bUseSite)
			{
				// The Site text is appended exactly as stored.
				ws += "site:";
				ws += m_sSite;
				ws += " ";
			}

			// Time to add all of the file types
			for(int i = 0; i < FileTypes.Count; i ++)
			{
				// Evaluate must return a non-empty string, since its first character is read to
				// decide whether the desktop query gets it.
				string term = ((SearchFileType)FileTypes[i]).Evaluate();
	
				ws += term;
				ws += " ";

				// Excluded file types, which start with a minus, go only to the web query;
				// included ones go to both.
				if(term[0] != '-')
				{
					ds += term;
					ds += " ";
				}
			}

			// Strips the trailing space each appended part leaves; a config with no parts gives
			// empty strings.
			m_sWebSearch = ws.TrimEnd();
			m_sDesktopSearch = ds.TrimEnd();


			// Languages
			string lang = "";
			// Example: English then French, with OrPrev set on French, gives 'lang_en|lang_fr';
			// without the flag it gives 'lang_en.lang_fr'. LoadLanguages reverses this by turning
			// '.' into a space and '|' into OR.
			for(int i = 0; i < Languages.Count; i ++)
			{
				if(i > 0)
				{
					if(((SearchLanguage)Languages[i]).OrPrev)
						lang += "|";
					else
						lang += ".";
				}
				lang += ((SearchLanguage)Languages[i]).Evaluate();
			}
			// Until this line runs, assigning Language leaves the getter's value unchanged.
			m_sLanguage = lang;

			string rest = "";
			// Same joining rule as languages, so an excluded topic after a country reads
			// 'countryUS.-linux'.
			for(int i = 0; i < Restricts.Count; i ++)
			{
				if(i > 0)
				{
					if(((SearchRestrict)Restricts[i]).OrPrev)
						rest += "|";
					else
						rest += ".";
				}
				// Evaluate can return an empty string for an unmatched restrict, and the separator
				// before it is still added.
				rest += ((SearchRestrict)Restricts[i]).Evaluate();
			}
			m_sRestrict = rest;
		}

		/// <summary>
		/// Parses a full query string. Each token is tested in a fixed order: the four exact
		/// modifier prefixes, then daterange: and site: at the start of the token, then filetype:
		/// anywhere in it. Whatever is left becomes a SearchTerm.
		/// </summary>
		protected void LoadSearchTerms(string sTerms)
		{
			SearchStringParser p = new SearchStringParser(sTerms);

			// Clears earlier content, so assigning Query replaces the parts rather than appending
			// to them.
			Terms.Clear();
			FileTypes.Clear();
			UseDateRange = false;
			UseSite = false;
			// Reset through the property while Terms is empty, so the setter's per-term reset has
			// nothing to touch.
			Modifier = SearchTermModifer.None;
			string token = p.GetToken();
			// An empty token ends the loop and is treated as the end of input.
			while(token.Length > 0)
			{
				// A modifier token that follows some terms goes through the setter, which clears
				// those terms' own modifiers when the previous value was None.
				if(token == "allintext:")
					Modifier = SearchTermModifer.Body;
				else if(token == "allinlinks:")
					Modifier = SearchTermModifer.Link;
				else if(token == "allintitle:")
					Modifier = SearchTermModifer.Title;
				else if(token == "allinurl:")
					Modifier = SearchTermModifer.Url;
				else if(token.IndexOf("daterange:") == 0)
				{
					// For 'daterange:2452122-2452132', start is 9 and Dash is the index of the
					// minus. The parts are 2452122 and 2452132, which give 1 August 2001 and 11
					// August 2001.
					int start = token.IndexOf(":");
					int Dash = token.IndexOf("-");
					// Without a dash the token is dropped and UseDateRange keeps its earlier
					// value; non-numeric parts make Convert.ToInt32 throw a FormatException.
					if(start > 0 && Dash > 0)
					{
						DateTime August_first = new DateTime(2001, 8, 1);
						const int OFFSET_DAYS = 2452122; 
						string sDay = token.Substring(start + 1, Dash - start - 1);
						int GoogleDays = Convert.ToInt32(sDay);
						StartDate = August_first + new TimeSpan(GoogleDays - OFFSET_DAYS, 0, 0, 0);	

						// Everything after the first dash is read as the end code.
						sDay = token.Substring(Dash + 1, token.Length- Dash- 1);
						GoogleDays = Convert.ToInt32(sDay);
						EndDate = August_first + new TimeSpan(GoogleDays - OFFSET_DAYS, 0, 0, 0);		

						UseDateRange = true;
					}


				}
				else if(token.IndexOf("site:") == 0)
				{
					// Skips the five characters of 'site:'. Each site: token overwrites Site, so
					// only the last one is kept.
					Site = token.Substring(5);
					UseSite = true;
				}
				else if(token.IndexOf("filetype:") >= 0)
				{
					// The test finds filetype: anywhere in the token, so a token with a leading
					// minus still becomes a SearchFileType.
					SearchFileType type = new SearchFileType(token);
					FileTypes.Add(type);		
				}
				else
				{
					SearchTerm term = new SearchTerm(token);
					// The parser's OR state, read after this token was returned, is copied onto
					// the term for RefreshQuery to use.
					term.OrPrev = p.ORPrev;
					Terms.Add(term);
				}

				token = p.GetToken();
			}

			Modifier = m_iModifier;
		}

		protected void LoadLanguages(string sLang)
		{
			// Turns 'lang_en|lang_fr' into 'lang_en OR lang_fr' and 'lang_en.lang_fr' into
			// 'lang_en lang_fr', so the query parser splits the items and its ORPrev flag can be
			// copied onto each one.
			sLang = sLang.Replace('.', ' ');
			sLang = sLang.Replace("|", " OR ");
			SearchStringParser p = new SearchStringParser(sLang);
			Languages.Clear();
			string token = p.GetToken();
			while(token.Length > 0)
			{
				
				// Unknown IDs are still added with LanguageID -1, so they keep their place in the
				// list but evaluate to an empty string.
				SearchLanguage lang = new SearchLanguage(token);
				lang.OrPrev = p.ORPrev;
				Languages.Add(lang);

				token = p.GetToken();
			}
		}
	
		protected void LoadRestricts(string sRestrict)
		{
			// Same separator rewrite as LoadLanguages; the table IDs contain no dots, so for them
			// the replace touches only separators.
			sRestrict = sRestrict.Replace('.', ' ');
			sRestrict = sRestrict.Replace("|", " OR ");
			SearchStringParser p = new SearchStringParser(sRestrict);
			Restricts.Clear();
			string token = p.GetToken();
			while(token.Length > 0)
			{
				
				// Each token is looked up as a topic first, then as a country, with any leading
				// minus marking exclusion.
				SearchRestrict restrict = new SearchRestrict(token);
				restrict.OrPrev = p.ORPrev;
				Restricts.Add(restrict);

				token = p.GetToken();
			}
		}
	}
}
