using Google;
using Microsoft.Win32;
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;

namespace WebSearchAssistant
{
	public class SearcherMessageArgs:EventArgs
	{
		#region fields
		/// <summary>
		/// Holds the message text. For CorrectedQuery it is the suggested query.
		/// </summary>
		private string sError;
		private SearchType type;
		#endregion

		
		public SearcherMessageArgs(string e,SearchType t)
		{
			sError = e;
			type = t;
		}
		public string Error {get{return sError;}}
		public SearchType Type {get{return type;}}
	}
	public class SearcherEventArgs : EventArgs
	{
		#region fields
		private int progress;
		private int increment;
		private int count;
		#endregion

        /// <summary>
        /// Progess information required for progress bar setup during the search
        /// </summary>
        /// <param name="prg">Progress of the search as a function of the desired count</param>
        /// <param name="inc">The number of new items retrived on the last search + 1</param>
        /// <param name="c">Total number of results retrieved so far</param>
		public SearcherEventArgs(int prg,int inc,int c)
		{
			increment = inc;
			progress = prg;
			count = c;
		}

        /// <summary>
        /// The number of new items retrived on the last search + 1
        /// </summary>
		public int Increment
		{
			get
			{
				return increment;
			}
		}

        /// <summary>
        /// Total number of results retrieved so far
        /// </summary>
		public int Count
		{
			get
			{
				return count;
			}
		}

        /// <summary>
        /// Progess of the search as a function of the desired count
        /// </summary>
		public int Progress
		{
			get
			{
				return progress;
			}
		}
	}

    /// <summary>
    /// Summary description for Searcher.
    /// This class maintains the serialized results of the search
    /// and does the searching itself
    /// </summary>
	[Serializable()]
	public class Searcher:ISerializable
	{
		private const string defaultSignature = "AS-WSA";
		private const int defaultVersion = 2;

		#region Visible Datamembers

        /// <summary>
        /// the access the search results - web searches and desktop searches
        /// </summary>
		private GoogleSearchService searchService = new GoogleSearchService();
        /// <summary>
        /// current position in the search string - incremented by the searcher
        /// once a new search has been initiated (past the number of results per search)
        /// </summary>
		private int m_iLoc=0;
        /// <summary>
        /// total number of results so far (web)
        /// </summary>
		private int m_iCount=0;
        /// <summary>
        /// Results of the last search operation + 1
        /// </summary>
		private int m_iInc=0;
        /// <summary>
        /// Starting at index for search results
        /// </summary>
		private int m_iDesktopStartAt=0;
        /// <summary>
        /// Current query for the Web search
        /// </summary>
		protected string m_sQueryWeb="";
        /// <summary>
        /// Current query for the Desktop search
        /// </summary>
		protected string m_sQueryDesktop="";
        /// <summary>
        /// The auto corrected version of the search query
        /// </summary>
		protected string m_sQueryCorrected="";
        /// <summary>
        /// Serialized list of the web search results 
        /// </summary>
		private ArrayList Results = new ArrayList();
        /// <summary>
        /// Serialized list of the desktop search results 
        /// </summary>
		private ArrayList DesktopResults = new ArrayList();
        /// <summary>
        /// Object Fo Async Search to occur
        /// </summary>
		protected HttpWebRequest Req=null;
        /// <summary>
        /// Expected  (total) number of results for desktop search
        /// </summary>
		protected int m_iDesktopExpectedCount=0;
        /// <summary>
        /// Desktop results returned the last time + 1
        /// </summary>
		protected int m_iDesktopInc = 0;
        /// <summary>
        /// Starting at index for web search results
        /// </summary>
		protected int m_iWebStartAt=0;
        /// <summary>
        /// Language restrict parameter (language setting) for web search
        ///  only for web search results at the moment
        /// </summary>
		protected string m_sLanguage="";
        /// <summary>
        /// Restrict results to specific site, directory or domain
        ///only for web search results at the moment
        ///For example given a search for some random term, one could use:
        ///restrict=www.microsoft.com
        ///restrict=www.microsoft.com/netherlands
        ///restrict=.edu
        /// </summary>
		protected string m_sRestrict="";

		#endregion

		private static String Signature = "AS-WSA";
        /// <summary>
        /// Version number of this file format
        /// </summary>
		public static int Version = 2;

        /// <summary>
        /// Application Configuration object
        /// </summary>
		public static ApplicationConfig ConfigObj = null;
        #region Events
        /// <summary>
        /// Event handled by error events
        /// </summary>
		public event SearcherMessageHandler Error;
        public event SearcherMessageHandler CorrectedQuery;
        public event SearcherEventHandler Progress;
        public event SearcherEventHandler DesktopProgress;
		#endregion
		public int ResultsCount{get{return m_iCount;}}
		public Searcher()
		{
			m_iLoc = 0;
			m_sQueryWeb = "";
			m_sQueryDesktop = "";
		}

        /// <summary>
        /// Deserialiser for saved search results (those saved from last call to GetObjectData)
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">streaming context</param>
		protected Searcher(SerializationInfo info, StreamingContext context)
		{
			try
			{
				
				// The static Signature and Version are overwritten here, so loading one file
				// changes them for every Searcher.
				Signature=info.GetString("Signature");
				if(Signature != defaultSignature)
				{
					throw new Exception("Invalid File Signature");
				}
				Version=info.GetInt32("Version");
				this.m_sQueryWeb=info.GetString("SearchQuery");
				this.m_iCount = (int)info.GetValue("Count",this.m_iCount.GetType());
				this.m_sQueryCorrected = info.GetString("QueryCorrected");
				m_sLanguage = info.GetString("Language");
				m_sRestrict = info.GetString("Restrict");
				// Results are stored under the keys "0", "1" and so on, and as many are read as
				// "Count" says, so "Count" must not exceed the number of entries written.
				for(int i=0;i<m_iCount;i++)
					this.Results.Add(info.GetValue(i.ToString(),typeof(WebSearchAssistant.SearchResult)));
				// Files of version 2 or lower use the web query as the desktop query.
				if(Version>2)
					m_sQueryDesktop=info.GetString("DesktopSearchQuery");
				else
					m_sQueryDesktop = m_sQueryWeb;
			}
			catch(Exception e)
			{
				MessageBox.Show("Invalid File Format");
				Debugger.Log(0,"",e.Message);
				throw;
			}
		}

		#region Methods
        
        /// <summary>
        /// Does a web search but does not composite the last search after
        /// </summary>
        /// <param name="SCfg">The search configuration holding the query.</param>
        /// <param name="StartAt">The given position to start at in the search results</param>
        /// <returns>false if an error condition is encountered</returns>
        public bool DoSearch( SearchConfig SCfg, int StartAt)
		{
			try
			{
				if(!ConfigObj.WebSearchEnabled)
					throw new Exception("Google Web API Search not enable or installed");
				// Both counters start at StartAt, so ResultsCount counts from there rather than
				// from Results.Count.
				m_iCount = m_iLoc = StartAt;
				m_sQueryWeb = SCfg.Query;
				m_sLanguage = SCfg.Language;
				m_sRestrict = SCfg.Restrict;
				m_iWebStartAt = StartAt;
				// Results are cleared only when starting from the beginning; a later start appends
				// to them.
				if(m_iWebStartAt <= 0)
					Results.Clear();
				// The spelling suggestion is requested only after the first page request went out
				// without error.
				if (AsyncSearchHelper())
				{
                    
					searchService.BegindoSpellingSuggestion(ConfigObj.GoogleKey,m_sQueryWeb,new AsyncCallback(QuerySpellingCallBack),this );
				}

			}
			catch (Exception e) 
			{
				SearcherMessageArgs args = new SearcherMessageArgs(e.Message,SearchType.Web);
				Error(this,args);
				Debugger.Log(1,"",e.Message);
				return false;
			}

			return true;

		}


        /// <summary>
        /// Aysnchornous search callback for web results
        /// </summary>
        /// <param name="ar">the asynchornous object</param>
        public static void SearchCallBack(IAsyncResult ar)
		{
			Searcher searcherObj = (Searcher)ar.AsyncState;
			try
			{
				GoogleSearchResult response = searcherObj.searchService.EnddoGoogleSearch(ar);
                // Stops when a page comes back empty or the estimated total has been reached, even
                // if fewer than MaxResultsCount results arrived.
                if (response.resultElements.Length == 0 || searcherObj.m_iCount >= response.estimatedTotalResultsCount)
                {

                    // Reported only when nothing accumulated at all, so an empty later page is not
                    // treated as an error.
                    if (searcherObj.m_iCount == 0)
                    {
                        SearcherMessageArgs args = new SearcherMessageArgs("No Results available", SearchType.Web);
                        searcherObj.Error(searcherObj,args );
                    }

					// Moving m_iLoc straight to the goal makes the helper below send no further
					// request and report 100%.
					searcherObj.m_iLoc = Searcher.ConfigObj.MaxResultsCount+searcherObj.m_iWebStartAt;
					searcherObj.m_iInc = 0;
				}
				else
				{
                    for (int i = 0; i < response.resultElements.Length; i++)
                    {
                        searcherObj.Results.Add(new SearchResult(response.resultElements[i]));
                        searcherObj.m_iCount++;
                    }

					searcherObj.m_iLoc += response.resultElements.Length ;
					searcherObj.m_iInc = response.resultElements.Length ;
				}
				searcherObj.AsyncSearchHelper();
			}
			catch(Exception e)
			{
				string es = "";
				if (e.GetType() == typeof(WebException))
				{
					es = "Network Error:";
				}
				es+=e.Message;
				SearcherMessageArgs args = new SearcherMessageArgs(es,SearchType.Web);
				searcherObj.Error(searcherObj,args );
				
				// A failed page also ends the run, with no retry, so progress still reaches 100%
				// and Finished can become true.
				searcherObj.m_iLoc = Searcher.ConfigObj.MaxResultsCount + searcherObj.m_iWebStartAt;
				searcherObj.m_iInc = 0;
				searcherObj.AsyncSearchHelper();
			}
		}

        /// <summary>
        /// This method sends out a new search request to google if required
        /// </summary>
        /// <returns>false if an error condition is encountered</returns>
		protected bool AsyncSearchHelper()
		{
			try
			{
                // The goal is MaxResultsCount past the start index. For example, with
                // MaxResultsCount 25 and StartAt 0, a request is sent while m_iLoc is below 25.
                if (m_iLoc < ConfigObj.MaxResultsCount + m_iWebStartAt)
                {	
					// At most ten results per request. For example, with a goal of 25 and 20
					// already received, n = 5.
					int n = 10;
					if( (Searcher.ConfigObj.MaxResultsCount +m_iWebStartAt - m_iCount) <10)
						n = ConfigObj.MaxResultsCount + m_iWebStartAt - m_iCount;
					// The next page starts at m_iCount, the number of results held, not at m_iLoc.
					searchService.BegindoGoogleSearch(ConfigObj.GoogleKey,m_sQueryWeb,m_iCount,n,true,m_sRestrict,true,m_sLanguage,"","",
						new AsyncCallback(SearchCallBack),this );

				}
                if (Progress != null)
				{
					// Percent of the goal reached. For example, m_iLoc 10 with a goal of 30 gives
					// 33.
					SearcherEventArgs args = new SearcherEventArgs((m_iLoc * 100) / (Searcher.ConfigObj.MaxResultsCount+m_iWebStartAt),m_iInc,this.m_iCount);
					this.Progress(this,args);
					// After the final report m_iLoc becomes -1, which makes Finished skip the web
					// check. This happens only when a Progress handler is attached.
					if (Searcher.ConfigObj.MaxResultsCount +m_iWebStartAt <= m_iLoc)
					{
						m_iLoc = -1;
                    }
                }

			}
			catch (Exception e) 
			{
				SearcherMessageArgs args = new SearcherMessageArgs(e.Message,SearchType.Web);
				Error(this,args);
                return false;
			}
            return true;
		}

        /// <summary>
        /// Sets up serialization for saving search results to file
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">the streaming context</param>
		public void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			info.AddValue("Signature",defaultSignature);
			// Always writes the constant, not the static Version, which a loaded file may have
			// changed.
			info.AddValue("Version", defaultVersion);
			info.AddValue("Count",m_iCount);
			info.AddValue("SearchQuery",m_sQueryWeb);
			info.AddValue("QueryCorrected",this.m_sQueryCorrected);
			info.AddValue("Language",m_sLanguage);
			info.AddValue("Restrict",m_sRestrict);

			// Desktop results are not written; only the web results round-trip.
			for(int i=0;i<Results.Count;i++)
			{
				info.AddValue(i.ToString(),Results[i]);
			}
			info.AddValue("DesktopSearchQuery",m_sQueryDesktop);
		}

        /// <summary>
        /// Gets the search result at the given index
        /// </summary>
        ///<param name="idx">Index of the result</param>
        /// <returns>SearchResult object at the index</returns>
		public SearchResult GetResult(int idx)
		{
			if(idx<Results.Count)
			{
				return ((SearchResult)Results[idx]);
			}
			else
				return null;
		}

        /// <summary>
        /// The current search query string
        /// </summary>
		public  string QueryString
		{
			get{return m_sQueryWeb;}
		}

        /// <summary>
        /// Language restrict parameter (language setting)
        /// </summary>
		public string Language
		{
			get{return m_sLanguage;}
		}

        /// <summary>
        /// filter results to a specific site, directory or domain
        /// </summary>
		public string Restrict
		{
			get{return m_sRestrict;}
		}

        /// <summary>
        /// Corrected search query string (spell checker supplied)
        /// </summary>
		public string CorrectQueryString
		{
			get{return m_sQueryCorrected;}
		}

        /// <summary>
        /// Arraylist of web search results (accumulated)
        /// </summary>
		public ArrayList SearchResults
		{
			get{return Results;}
		}

        /// <summary>
        /// Arraylist of desktop search results (accumulated)
        /// </summary>
		public ArrayList DesktopSearchResults
		{
			get{return DesktopResults;}
		}

        /// <summary>
        /// Will setup Desktop search parameters and begin an ansynchronous callback
        /// to do the desktop search
        /// </summary>
        /// <param name="SCfg">The query parameters to use in the desktop search</param>
        /// <param name="startAt">Index at which to start the search results</param>
        /// <returns>false if an error condition is encountered</returns>
		public virtual bool DoDesktopSearch( SearchConfig SCfg,int startAt)
		{
			try
			{
				if(!ConfigObj.DesktopSearchEnabled)
					throw new Exception("Desktop Search not enable or installed");
				m_iDesktopStartAt = startAt;
				m_sQueryDesktop = SCfg.DesktopQuery;
				m_iDesktopInc = 0;
				m_sLanguage = SCfg.Language;
				m_sRestrict = SCfg.Restrict;
				if(m_iDesktopStartAt <= 0)
				{
					// A placeholder that lets the first request pass the expected-count check; the
					// first response replaces it with its "count" attribute. A later start keeps
					// the previous expected count.
					m_iDesktopExpectedCount = 100;
					DesktopResults.Clear();
				}

				AsyncDesktopSearchHelper();
				
			}
			catch (Exception e) 
			{
				SearcherMessageArgs args = new SearcherMessageArgs(e.Message,SearchType.Desktop);
				Error(this,args);
				Debugger.Log(1,"",e.Message);
				return false;
			}
			return true;

		}

        /// <summary>
        /// This method is called once a response has been returned from google
        /// for a spelling suggestion
        /// </summary>
        /// <param name="ar">Asynchronous response object returned from google</param>
        public static void QuerySpellingCallBack(IAsyncResult ar)
		{
			try
			{										
				Searcher searcherObj = (Searcher)ar.AsyncState;
				searcherObj.m_sQueryCorrected = searcherObj.searchService.EnddoSpellingSuggestion(ar );
				// Null means no suggestion. The original query is then kept as the corrected one,
				// and CorrectedQuery is not raised.
				if(searcherObj.m_sQueryCorrected == null)
					searcherObj.m_sQueryCorrected = searcherObj.m_sQueryWeb;
				else
				{
					// The Error property carries the corrected query text here, not an error.
					SearcherMessageArgs args = new SearcherMessageArgs(searcherObj.m_sQueryCorrected,SearchType.Web);
					searcherObj.CorrectedQuery(searcherObj,args );
				}
				
			}
			catch(Exception e)
			{
				string es = "";
				if (e.GetType() == typeof(System.Net.WebException))
				{
					es = "Network Error:";
				}
				es+=e.Message;
				SearcherMessageArgs args = new SearcherMessageArgs(es,SearchType.Web);
				((Searcher)ar.AsyncState).Error(ar.AsyncState,args );
			}
		}

        /// <summary>
        /// This method is called once a response has been returned from the desktop search
        /// for a desktop search of the user's computer
        /// </summary>
        /// <param name="ar">Asynchronous response object returned from the desktop search</param>
        public static void DesktopSearchCallBack(IAsyncResult ar)
		{
			

			Searcher searcherObj = (Searcher)ar.AsyncState;
			try
			{
				HttpWebResponse resp = (HttpWebResponse)searcherObj.Req.EndGetResponse(ar);
				Stream s = resp.GetResponseStream();
				XmlDocument doc = new XmlDocument();
				// No resolver, so the document cannot make the parser fetch DTDs or external
				// entities.
				doc.XmlResolver = null;
				doc.PreserveWhitespace= false;
				string sText="";
				// A character may span two reads: the decoder keeps its first bytes for the next.
				Decoder decoder = Encoding.UTF8.GetDecoder();
				byte[] buf = new byte[100];
				// Sized for the most characters 100 bytes can decode to, so one read always fits.
				char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buf.Length)];
				int numBytes = 0;
				do
				{
					if(numBytes>0)
						sText+=new string(chars,0,decoder.GetChars(buf,0,numBytes,chars,0));
					numBytes = s.Read(buf,0,buf.Length);
				}while(numBytes>0 );
				resp.Close();
				// The XML parser rejects most control characters in text. Tab, line feed and
				// carriage return fall in this range too and become spaces.
				for(char c = '\0';c<=29;c++)
					sText=sText.Replace(c,' ');

				doc.LoadXml(sText);

				// LastChild is the root element, after any declaration. Its "count" attribute is
				// the expected total, and each child is one result.
				XmlNode node = doc.LastChild ;
				XmlNode rsNode = node.FirstChild ;
				string sCount = node.Attributes["count"].Value ;
				searcherObj.m_iDesktopExpectedCount = System.Convert.ToInt32(sCount  ); 
				// The loop below still runs, but with an expected count of zero or less the helper
				// requests no more pages.
				if(searcherObj.m_iDesktopExpectedCount <= 0)
				{
					SearcherMessageArgs args = new SearcherMessageArgs("No results available",SearchType.Desktop);
					searcherObj.Error(searcherObj,args );
				}
				int received=0;
				while(rsNode!=null)
				{
					string sTitle="",sUrl="",sSnippet="",sCacheUrl="";
					// A result whose category is missing or unknown stays a File.
					SearchResultType rsType=SearchResultType.File;
					foreach(System.Xml.XmlNode n in rsNode.ChildNodes )
					{
						// Tag names are matched case-insensitively.
						if(n.Name.ToLower() == "title")
							sTitle =n.InnerText;
						else if(n.Name.ToLower() == "url")
							sUrl =n.InnerText;
						else if(n.Name.ToLower() == "snippet")
							sSnippet =n.InnerText;
						else if(n.Name.ToLower() == "cache_url")
							sCacheUrl =n.InnerText;
						else if(n.Name.ToLower() == "category")
						{
							string sCat = n.InnerText.ToLower();
							if(sCat == "web")
								rsType = SearchResultType.WebCache;
							else if(sCat == "file")
								rsType= SearchResultType.File;
							else if(sCat == "email")
								rsType = SearchResultType.Email;
							else if(sCat == "chat")
								rsType = SearchResultType.Chat;
						}

					}
					received++;
					SearchResult r=null;
					// Email and chat results link to their cache_url; all other types use url.
					if(rsType == SearchResultType.Email || rsType==SearchResultType.Chat)
						r = new SearchResult(sTitle,sCacheUrl,sSnippet,rsType);
					else
						r = new SearchResult(sTitle,sUrl,sSnippet,rsType);
					rsNode = rsNode.NextSibling ;
					searcherObj.DesktopResults.Add(r);
					searcherObj.m_iDesktopInc ++;
				}
                // An empty page caps the expected count at what is held, which ends the request
                // chain.
                if (received == 0)
                    searcherObj.m_iDesktopExpectedCount = searcherObj.DesktopResults.Count;

				searcherObj.AsyncDesktopSearchHelper();
			}
			catch(Exception e)
			{

				SearcherMessageArgs args = new SearcherMessageArgs(e.Message,SearchType.Desktop);
				searcherObj.Error(searcherObj,args );
				Debugger.Log(0,"",e.Message);
				// On any failure the expected count is capped the same way, so the chain stops but
				// progress still completes.
				searcherObj.m_iDesktopExpectedCount = searcherObj.DesktopResults.Count;

				searcherObj.AsyncDesktopSearchHelper();
			}
		}

        /// <summary>
        /// This method sends out a new desktop search request if required
        /// </summary>
        /// <returns>false if an error condition is encountered</returns>
		protected bool AsyncDesktopSearchHelper()
		{
			try
			{
				// Requests continue only while below the goal, below the expected total, and while
				// the expected total is positive.
				if(DesktopResults.Count < Searcher.ConfigObj.MaxResultsCount+m_iDesktopStartAt && 
					DesktopResults.Count < m_iDesktopExpectedCount && m_iDesktopExpectedCount>0)
				{

					// Pages of ten, starting at the number of desktop results already held.
					string sUrl = Searcher.ConfigObj.DesktopSearchURL + m_sQueryDesktop  +"&num=10&format=xml&start="+DesktopResults.Count.ToString() ;
					Req =(HttpWebRequest) HttpWebRequest.Create(sUrl);
					Req.BeginGetResponse(new AsyncCallback(DesktopSearchCallBack),this );

				}

                if (DesktopProgress != null)
				{
					// The goal is the smaller of MaxResultsCount past the start and the expected
					// total, and at least 1 so the division cannot fail. For example, a goal of 50
					// and 30 expected give a goal of 30, and 30 received is 100%.
					int goal = Searcher.ConfigObj.MaxResultsCount+m_iDesktopStartAt;
					if(goal > m_iDesktopExpectedCount)
						goal = m_iDesktopExpectedCount;
					if(goal == 0)
						goal= 1;
					int prg = (DesktopResults.Count*100)/goal ;
					// The engine answers ten at a time, which can pass the results count.
					if(prg > 100)
						prg = 100;
					// A finished search with no results reports 100% rather than 0%.
					if(DesktopResults.Count == 0 && m_iDesktopExpectedCount==0)
						prg =100;
					// The third argument is the expected total, not the number received.
					SearcherEventArgs args = new SearcherEventArgs(prg,m_iDesktopInc,m_iDesktopExpectedCount);
					this.DesktopProgress(this,args);
				}

			}
			catch (Exception e) 
			{
				SearcherMessageArgs args = new SearcherMessageArgs(e.Message,SearchType.Desktop);
				Error(this,args);
				return false;
			}
			return true;
		}
				
        /// <summary>
        /// This method registers the .wsa file type
        /// </summary>
		public static void RegisterFileTypes()
		{
			try
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
				string regPathClassName = "WebSearchAssistant.WSA";
				string regPathClassValue = "WebSearchAssistant";

				RegistryKey cSubKey;
				RegistryKey cSubKeyInside;
				RegistryKey cSubKeyInsideInside;

				

				// Keys are written only when the class key is missing, so an existing registration
				// is never updated, even if it points to another executable.
				RegistryKey cRegKeyClassName = Registry.ClassesRoot.OpenSubKey(regPathClassName,false);
				if(cRegKeyClassName == null)
				{
					cRegKeyClassName = Registry.ClassesRoot.CreateSubKey(regPathClassName);
					cRegKeyClassName.SetValue("",regPathClassValue);

					cSubKey = cRegKeyClassName.CreateSubKey("shell");
					cSubKeyInside = cSubKey.CreateSubKey("open");
					cSubKeyInsideInside = cSubKeyInside.CreateSubKey("command");
					// Quoting the executable path and %1 keeps paths with spaces as single
					// arguments.
					cSubKeyInsideInside.SetValue("","\""+assembly.Location+"\" \"%1\"");
					cSubKeyInsideInside.Close();
					cSubKeyInside.Close();
					cSubKey.Close();

					cSubKey = cRegKeyClassName.CreateSubKey("DefaultIcon");
					cSubKey.SetValue("",assembly.Location);
					cSubKey.Close();
					cRegKeyClassName.Close();

					
					// The .wsa extension is mapped to the class name only in this branch, together
					// with the class itself.
					regPathClassName = ".wsa";
					regPathClassValue = "WebSearchAssistant.WSA";
					cRegKeyClassName = Registry.ClassesRoot.CreateSubKey (regPathClassName);
					cRegKeyClassName.SetValue ("",regPathClassValue);
					cRegKeyClassName.Close();
				}
				else
					cRegKeyClassName.Close();
			}
			catch(Exception e)
			{
				// Writing under HKEY_CLASSES_ROOT can fail without sufficient rights; every
				// failure is shown and then swallowed.
				MessageBox.Show(e.Message);
			}
		}
		

        /// <summary>
        /// Returns true if the search in question has completed
        /// </summary>
		public bool Finished
		{
			get
			{
				bool bFinished = true;
				// Each enabled search adds a condition. A web search with m_iLoc at -1 has already
				// reported its end and is skipped.
				if(ConfigObj.WebSearchEnabled && m_iLoc>=0)
					bFinished &= (m_iLoc  == ConfigObj.MaxResultsCount+m_iWebStartAt);
				// A desktop search with an expected count of zero is treated as done.
				if(ConfigObj.DesktopSearchEnabled && m_iDesktopExpectedCount>0)
					bFinished &= (DesktopResults.Count >=ConfigObj.MaxResultsCount+m_iDesktopStartAt ||
										!(DesktopResults.Count < m_iDesktopExpectedCount));
				return bFinished;
			}
		}
		#endregion
	
		/// <summary>
		/// Strips query operators but keeps the term after each one. Every "allin" form must be
		/// removed before its shorter "in" form: taking out "intitle:" first would turn
		/// "allintitle:foo" into "allfoo".
		/// </summary>
		protected string RemoveExtraFeatures(string s)
		{
			s = s.Replace("allintext:"  ,"");
			s = s.Replace("allintlinks:","");
			s = s.Replace("allintitle:","");
			s = s.Replace("allinurl:"  ,"");
			s = s.Replace("intext:"  ,"");
			s = s.Replace("inlinks:","");
			s = s.Replace("intitle:","");
			s = s.Replace("inurl:"  ,"");
			return s;
		}


	}
}
