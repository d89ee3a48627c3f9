// Part of the stand-ins in stubs/ for the search engine's SOAP service and the desktop search
// engine: the query matching that both of them do.
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace Stubs
{
	/// <summary>
	/// Matches a query against a text. Every word must be found in the text (case ignored), a
	/// word after OR may stand in for the one before it, a "-word" must be absent, and a quoted
	/// phrase is one word. A word holding ':' is an operator, judged by the caller.
	/// </summary>
	public class QueryMatch
	{
		public static bool Matches(string query, string text, Predicate<string> judgeOperator)
		{
			text = text.ToLower();
			ArrayList groups = new ArrayList();
			bool orNext = false;
			foreach (Match m in Regex.Matches(query, "[-+]?\"[^\"]*\"|\\S+"))
			{
				string word = m.Value;
				if (word == "OR")
				{
					orNext = groups.Count > 0;
					continue;
				}
				bool hit;
				if (word.IndexOf('"') < 0 && word.IndexOf(':') > 0)
					hit = judgeOperator(word);
				else if (word[0] == '-')
					hit = !Holds(text, word.Substring(1));
				else
					hit = Holds(text, word.TrimStart('+'));
				if (orNext)
					groups[groups.Count - 1] = (bool)groups[groups.Count - 1] || hit;
				else
					groups.Add(hit);
				orNext = false;
			}
			return groups.Count > 0 && !groups.Contains(false);
		}

		/// <summary>
		/// True when the word (or phrase) stands in the lowercased text as a whole word.
		/// </summary>
		public static bool Holds(string text, string word)
		{
			word = word.Trim('"').ToLower();
			return word.Length > 0 && Regex.IsMatch(text, "(?<!\\w)" + Regex.Escape(word) + "(?!\\w)");
		}
	}
}
