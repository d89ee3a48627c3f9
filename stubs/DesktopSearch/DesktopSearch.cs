// Stand-in for the desktop search engine's local HTTP query API. The real engine can't be had
// here; this one searches the files of one folder and answers on 127.0.0.1 with the XML that
// the engine gave. On start it writes its own address as search_url under
// HKCU\Software\Google\Google Desktop\API, as the engine's installer did.
// Usage: mono DesktopSearch.exe PORT FOLDER
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace Stubs
{
	public class DesktopSearch
	{
		static void Main(string[] args)
		{
			string prefix = "http://127.0.0.1:" + args[0] + "/";
			string folder = Path.GetFullPath(args[1]);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Google\Google Desktop\API");
			key.SetValue("search_url", prefix + "search?q=");
			key.Close();
			Console.WriteLine("desktop search stand-in on port " + args[0] + " for " + folder);
			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				try
				{
					if (ctx.Request.Url.AbsolutePath == "/cache")
						Cache(ctx, folder);
					else
						Search(ctx, folder, prefix);
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
				}
				ctx.Response.Close();
			}
		}

		/// <summary>
		/// Answers q with a root element whose count attribute holds the number of matching
		/// files, and one result element for each match from start on, at most num of them.
		/// </summary>
		static void Search(HttpListenerContext ctx, string folder, string prefix)
		{
			string q = ctx.Request.QueryString["q"];
			ArrayList found = new ArrayList();
			string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
			Array.Sort(files);
			foreach (string file in files)
			{
				string ext = Path.GetExtension(file).TrimStart('.').ToLower();
				if (QueryMatch.Matches(q, Path.GetFileName(file) + " " + File.ReadAllText(file), delegate(string op)
					{
						return !op.StartsWith("filetype:") || op.Substring(9).ToLower() == ext;
					}))
					found.Add(file);
			}
			int start = Convert.ToInt32(ctx.Request.QueryString["start"]);
			int num = Convert.ToInt32(ctx.Request.QueryString["num"]);

			ctx.Response.ContentType = "text/xml; charset=utf-8";
			XmlTextWriter w = new XmlTextWriter(ctx.Response.OutputStream, new UTF8Encoding(false));
			w.WriteStartDocument();
			w.WriteStartElement("results");
			w.WriteAttributeString("count", found.Count.ToString());
			for (int i = start; i < found.Count && i < start + num; i++)
			{
				string file = (string)found[i];
				w.WriteStartElement("result");
				w.WriteElementString("title", Path.GetFileName(file));
				w.WriteElementString("url", file);
				w.WriteElementString("snippet", Snippet(File.ReadAllText(file), q));
				w.WriteElementString("category", Category(file));
				w.WriteElementString("cache_url", prefix + "cache?file=" + Uri.EscapeDataString(file));
				w.WriteEndElement();
			}
			w.WriteEndElement();
			w.Flush();
		}

		/// <summary>
		/// Serves the text of a file of the folder, the address given as a result's cache_url.
		/// </summary>
		static void Cache(HttpListenerContext ctx, string folder)
		{
			string file = Path.GetFullPath(ctx.Request.QueryString["file"]);
			if (!file.StartsWith(folder + Path.DirectorySeparatorChar))
			{
				ctx.Response.StatusCode = 404;
				return;
			}
			byte[] text = File.ReadAllBytes(file);
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.OutputStream.Write(text, 0, text.Length);
		}

		static string Category(string file)
		{
			switch (Path.GetExtension(file).ToLower())
			{
				case ".eml":
					return "email";
				case ".chat":
					return "chat";
				case ".htm":
				case ".html":
					return "web";
			}
			return "file";
		}

		/// <summary>
		/// The text around the first word of the query that the text holds.
		/// </summary>
		static string Snippet(string text, string q)
		{
			string lower = text.ToLower();
			int at = -1;
			foreach (string word in q.Split(' '))
			{
				string w = word.Trim('+', '-', '"').ToLower();
				if (w.Length > 0 && w != "or" && w.IndexOf(':') < 0 && (at = lower.IndexOf(w)) >= 0)
					break;
			}
			int from = Math.Max(0, at - 40);
			return text.Substring(from, Math.Min(text.Length - from, 120)).Replace('\n', ' ').Trim();
		}
	}
}
