/*
 * Splits a search string into tokens one at a time. A quoted phrase becomes one token with its
 * quotes trimmed, and any other word ends at a space. A bare OR is skipped and flags the token
 * after it. Reset restarts from the whole string.
 */
using System;

namespace WebSearchAssistant
{
	public class SearchStringParser
	{
		public bool ORPrev
		{
			get { return m_bOR; }
		}

		protected string	m_sToParse;
		protected string	m_sCurrent;

		protected bool		m_bOR = false;
		
		public SearchStringParser(string s)
		{
			m_sToParse = s;
			Reset();
		}

		public void Reset()
		{
			// The trailing space guarantees the last word is followed by a space, so IndexOf(" ")
			// finds its end; leading spaces go, so that the first token is not empty.
			m_sCurrent = m_sToParse.TrimStart() + " ";
		}

		/// <summary>
		/// Returns "" once the buffer is used up. For example, "a b" is buffered as "a b " and
		/// yields "a", then "b", then "".
		/// </summary>
		protected string GetSimpleToken()
		{
			string sNext = "";

			char[] chDeliminators = new char[] {' ', '\"'};
			
			if (m_sCurrent.Length > 0)
			{
				int iNextSpace;
				if (m_sCurrent[0] == '\"')
				{
					// For "\"new york\" x ", the closing quote is at index 9, and the increment
					// makes it 10, so the token is "new york".
					iNextSpace = m_sCurrent.IndexOf("\"", 1);
					if (iNextSpace < 0)
					{
						// With no closing quote, the phrase ends at the next space instead.
						iNextSpace = m_sCurrent.IndexOf(" ");
					}
					else
					{
						iNextSpace++;
					}
				}
				else
				{
					iNextSpace = m_sCurrent.IndexOf(" ");
				}

				if (iNextSpace > 0)
				{
					sNext = m_sCurrent.Substring(0, iNextSpace);
					m_sCurrent = m_sCurrent.Remove(0, iNextSpace);
					m_sCurrent = m_sCurrent.TrimStart();

					sNext = sNext.Trim(chDeliminators);
				}
			}

			return sNext;
		}

		public string GetToken()
		{
			string sNext = GetSimpleToken();
			// The flag is cleared on every call, so ORPrev describes only the latest token.
			m_bOR = false;
			if (sNext == "OR")
			{
				m_bOR = true;
				sNext = GetSimpleToken();
			}

			return sNext;
		}
	}


	public enum SearchInclusion
	{
		Normal,
		Exclude,
		Force
	}

	public enum SearchRestrictType
	{
		Country,
		Topic
	}

	public enum SearchResultType
	{
		Web = 1,
		WebCache = 2,
		File = 4,
		Email = 8,
		Chat = 16
	}

	public enum SearchTermModifer
	{
		None = 0,
		Title = 1,
		Url = 2,
		Link = 4,
		Body = 8
	}

	public enum SearchType
	{
		Web = 1,
		Desktop = 2
	}
}
