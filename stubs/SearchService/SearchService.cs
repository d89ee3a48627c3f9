// Stand-in for the search engine's SOAP web service (doGoogleSearch and doSpellingSuggestion,
// RPC/encoded, namespace urn:GoogleSearch). The real service is gone; this one answers on
// 127.0.0.1 from the small pages file beside it, pages.txt.
// Usage: mono SearchService.exe PORT
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Stubs
{
	/// <summary>
	/// One page of pages.txt: URL, title, language id, restrict ids and text, tab separated.
	/// </summary>
	public class Page
	{
		public string URL, Title, Language, Text;
		public string[] Restricts;

		/// <summary>
		/// Title and text without markup or entities, lowercased, for matching.
		/// </summary>
		public string Plain;

		/// <summary>
		/// True when the page holds the language or restrict id.
		/// </summary>
		public bool Has(string id)
		{
			return id == Language || Array.IndexOf(Restricts, id) >= 0;
		}
	}

	public class SearchService
	{
		const string Env = "http://schemas.xmlsoap.org/soap/envelope/";
		const string Enc = "http://schemas.xmlsoap.org/soap/encoding/";
		const string Xsi = "http://www.w3.org/2001/XMLSchema-instance";

		static ArrayList pages = new ArrayList();
		static SortedList words = new SortedList();

		static void Main(string[] args)
		{
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pages.txt");
			foreach (string line in File.ReadAllLines(file))
			{
				string[] f = line.Split('\t');
				if (f.Length < 5)
					continue;
				Page p = new Page();
				p.URL = f[0]; p.Title = f[1]; p.Language = f[2]; p.Restricts = f[3].Split(' '); p.Text = f[4];
				p.Plain = Regex.Replace(p.Title + " " + p.Text, "<[^>]*>|&[a-z]+;", " ").ToLower();
				pages.Add(p);
				foreach (Match w in Regex.Matches(p.Plain, "\\w+"))
					words[w.Value] = w.Value;
			}
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
			listener.Start();
			Console.WriteLine("search service stand-in on port " + args[0]);
			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				try
				{
					Answer(ctx);
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
				}
				ctx.Response.Close();
			}
		}

		/// <summary>
		/// Reads the call from the SOAP body and writes the envelope of its answer or its fault.
		/// </summary>
		static void Answer(HttpListenerContext ctx)
		{
			XmlDocument request = new XmlDocument();
			request.Load(ctx.Request.InputStream);
			XmlElement call = null;
			foreach (XmlNode n in request.GetElementsByTagName("Body", Env)[0].ChildNodes)
				if (n is XmlElement && call == null)
					call = (XmlElement)n;
			Hashtable arg = new Hashtable();
			foreach (XmlNode n in call.ChildNodes)
				arg[n.LocalName] = n.InnerText;

			ctx.Response.ContentType = "text/xml; charset=utf-8";
			XmlTextWriter w = new XmlTextWriter(ctx.Response.OutputStream, new UTF8Encoding(false));
			w.WriteStartDocument();
			w.WriteStartElement("SOAP-ENV", "Envelope", Env);
			w.WriteAttributeString("xmlns", "SOAP-ENC", null, Enc);
			w.WriteAttributeString("xmlns", "xsi", null, Xsi);
			w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
			w.WriteStartElement("SOAP-ENV", "Body", Env);
			if ((string)arg["key"] == "")
			{
				ctx.Response.StatusCode = 500;
				w.WriteStartElement("SOAP-ENV", "Fault", Env);
				w.WriteElementString("faultcode", "SOAP-ENV:Server");
				w.WriteElementString("faultstring", "Invalid authorization key");
				w.WriteEndElement();
			}
			else
			{
				w.WriteStartElement("ns1", call.LocalName + "Response", "urn:GoogleSearch");
				w.WriteAttributeString("SOAP-ENV", "encodingStyle", Env, Enc);
				if (call.LocalName == "doSpellingSuggestion")
				{
					string suggestion = Suggest((string)arg["phrase"]);
					w.WriteStartElement("return");
					if (suggestion == null)
						w.WriteAttributeString("xsi", "nil", Xsi, "true");
					else
						Typed(w, "xsd:string", suggestion);
					w.WriteEndElement();
				}
				else
					Search(w, arg);
				w.WriteEndElement();
			}
			w.WriteEndDocument();
			w.Flush();
		}

		/// <summary>
		/// Writes the GoogleSearchResult of the pages that match q, lr and restrict, from start
		/// on and at most maxResults of them.
		/// </summary>
		static void Search(XmlTextWriter w, Hashtable arg)
		{
			string q = (string)arg["q"];
			ArrayList found = new ArrayList();
			foreach (Page p in pages)
			{
				Page page = p;
				if (QueryMatch.Matches(q, p.Plain, delegate(string op)
					{
						return !op.StartsWith("site:") || page.URL.IndexOf(op.Substring(5)) >= 0;
					})
					&& Filter(p, (string)arg["lr"]) && Filter(p, (string)arg["restrict"]))
					found.Add(p);
			}
			int start = Convert.ToInt32(arg["start"]);
			int count = Math.Max(0, Math.Min(Convert.ToInt32(arg["maxResults"]), found.Count - start));

			w.WriteStartElement("return");
			w.WriteAttributeString("xsi", "type", Xsi, "ns1:GoogleSearchResult");
			Element(w, "documentFiltering", "xsd:boolean", "false");
			Element(w, "estimatedTotalResultsCount", "xsd:int", found.Count.ToString());
			Element(w, "estimateIsExact", "xsd:boolean", "true");
			w.WriteStartElement("resultElements");
			Typed(w, "SOAP-ENC:Array", null);
			w.WriteAttributeString("SOAP-ENC", "arrayType", Enc, "ns1:ResultElement[" + count + "]");
			for (int i = start; i < start + count; i++)
			{
				Page p = (Page)found[i];
				w.WriteStartElement("item");
				Typed(w, "ns1:ResultElement", null);
				Element(w, "URL", "xsd:string", p.URL);
				Element(w, "snippet", "xsd:string", p.Text);
				Element(w, "title", "xsd:string", p.Title);
				Element(w, "hostName", "xsd:string", new Uri(p.URL).Host);
				w.WriteEndElement();
			}
			w.WriteEndElement();
			Element(w, "searchQuery", "xsd:string", q);
			Element(w, "startIndex", "xsd:int", (start + 1).ToString());
			Element(w, "endIndex", "xsd:int", (start + count).ToString());
			w.WriteEndElement();
		}

		/// <summary>
		/// The lr or restrict string: '.' joins ids that must all hold, '|' ids of which one is
		/// enough, and a leading '-' asks for the id to be absent.
		/// </summary>
		static bool Filter(Page p, string ids)
		{
			foreach (string all in ids.Split('.'))
			{
				if (all.Length == 0)
					continue;
				bool any = false;
				foreach (string id in all.Split('|'))
					any |= id.StartsWith("-") ? !p.Has(id.Substring(1)) : p.Has(id);
				if (!any)
					return false;
			}
			return true;
		}

		/// <summary>
		/// The phrase with each word that the pages lack replaced by one of their words that is
		/// one edit away; null when no word changes.
		/// </summary>
		static string Suggest(string phrase)
		{
			bool changed = false;
			string[] parts = phrase.Split(' ');
			for (int i = 0; i < parts.Length; i++)
			{
				string word = parts[i].ToLower();
				if (!Regex.IsMatch(word, "^\\w+$") || words.ContainsKey(word))
					continue;
				foreach (string known in words.Keys)
				{
					if (OneEdit(word, known))
					{
						parts[i] = known;
						changed = true;
						break;
					}
				}
			}
			return changed ? String.Join(" ", parts) : null;
		}

		/// <summary>
		/// True when one letter added, removed or changed turns a into b.
		/// </summary>
		static bool OneEdit(string a, string b)
		{
			if (Math.Abs(a.Length - b.Length) > 1 || a == b)
				return false;
			int i = 0;
			while (i < a.Length && i < b.Length && a[i] == b[i])
				i++;
			int skipA = a.Length >= b.Length ? 1 : 0;
			int skipB = b.Length >= a.Length ? 1 : 0;
			return a.Substring(Math.Min(a.Length, i + skipA)) == b.Substring(Math.Min(b.Length, i + skipB));
		}

		static void Element(XmlTextWriter w, string name, string type, string value)
		{
			w.WriteStartElement(name);
			Typed(w, type, value);
			w.WriteEndElement();
		}

		static void Typed(XmlTextWriter w, string type, string value)
		{
			w.WriteAttributeString("xsi", "type", Xsi, type);
			if (value != null)
				w.WriteString(value);
		}
	}
}
