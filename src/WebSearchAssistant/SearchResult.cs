using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace WebSearchAssistant
{
	/// <summary>
	/// Result of a web search
	/// </summary>
	[Serializable()]
	public class SearchResult : ISerializable
	{
		private string m_sTitle;
		private string m_sURL;
		private string m_sSnippet;
		private SearchResultType m_iType;

		/// <summary>
		/// Specifies the type of this result
		/// </summary>
		public SearchResultType Type 
		{
			get 
			{
				return m_iType;
			}
		}

		/// <summary>
		/// Title of this result
		/// </summary>
		public string Title 
		{
			get 
			{
				return m_sTitle;
			}
		}

		/// <summary>
		/// URL of this result
		/// </summary>
		public string URL 
		{
			get 
			{
				return m_sURL;
			}
		}

		/// <summary>
		/// The snippet that Google provides describing the result.
		/// </summary>
		public string Snippet 
		{
			get 
			{
				return m_sSnippet;
			}
		}

		/// <summary>
		/// Default 
		/// </summary>
		public SearchResult()
		{
			m_sTitle = "";
			m_sURL = "";
			m_sSnippet = "";
			m_iType = SearchResultType.Web;
			
		}

		public SearchResult(string T, string U, string S, SearchResultType type)
		{
			m_sTitle = T;
			m_sURL = U;
			m_sSnippet = S;
			m_iType = type;

			// Title and snippet are stored as plain text, but the URL is kept exactly as received.
			// A null title or snippet throws here.
			m_sSnippet = Html2Txt(m_sSnippet);
			m_sTitle = Html2Txt(m_sTitle);
		}

		public SearchResult(Google.ResultElement R)
		{
			m_sTitle = R.title;
			m_sURL = R.URL;
			m_sSnippet = R.snippet;
			m_iType = SearchResultType.Web;

			m_sSnippet = Html2Txt(m_sSnippet);
			m_sTitle = Html2Txt(m_sTitle);	
		}

		/// <summary>
		/// Removes most common designations for bold, Italics, spans, and databased
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private static string Html2Txt(string s)
		{
			// The named entities &#39; and &amp; are decoded first, because the later pattern
			// would otherwise delete them. Numeric entities other than &#39; survive, since the
			// pattern allows only letters.
			s = s.Replace("&#39;", "'");
			s = s.Replace("<br>", "\n");
			s = s.Replace("&amp;", "&");

			// Only attribute-free tags such as <b> and </b> are removed. Tags with attributes,
			// like <a href=..>, or with spaces stay in the text. Since "&amp;" has already become
			// "&", a literal "&lt;" in the source ends up as an empty string.
			Regex ExStart = new Regex("<[A-Za-z][A-Za-z0-9]*>");
			Regex ExEnd = new Regex("</[A-Za-z][A-Za-z0-9]*>");
			Regex ExAmp = new Regex("&[A-Za-z]*;");

			string First = ExEnd.Replace(ExStart.Replace(s, ""), "");
			return ExAmp.Replace(First, "");
		}
		#region ISerializable Members

		/// <summary>
		/// Contructor used by the system for deserializing, not for external use.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public SearchResult(SerializationInfo info, StreamingContext context) 
		{
			m_sTitle = info.GetString("Title");
			m_sURL = info.GetString("URL");
			m_sSnippet = info.GetString("Snippet");
			// Data written without ResultType falls back to Web. A missing Title, URL or Snippet
			// is not handled here and makes deserialization fail.
			try 
			{
				m_iType = (SearchResultType) info.GetInt32("ResultType");
			}
			catch (Exception ex) 
			{
				System.Diagnostics.Debugger.Log(0, "error", ex.Message);
				m_iType = SearchResultType.Web;
			}
		}

		/// <summary>
		/// Stores the result's fields for serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The key names must match the deserializing constructor. Renaming one breaks reading
			// of data already stored. The type is stored as an int, so reordering the
			// SearchResultType values changes what stored data means.
			info.AddValue("Title", m_sTitle);
			info.AddValue("URL", m_sURL);
			info.AddValue("Snippet", m_sSnippet);
			info.AddValue("ResultType", (int) m_iType);		
		}

		#endregion
	}
}
