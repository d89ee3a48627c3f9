using System;
using System.Collections;
using System.IO;
using Xunit;

namespace WebSearchAssistant.Tests
{
	/// <summary>
	/// Desktop search through Searcher, with ApplicationConfig.Load finding the desktop search
	/// stand-in in the registry, on a folder that the test makes.
	/// </summary>
	public class DesktopSearchTests : IDisposable
	{
		SavedRegistry registry = new SavedRegistry();
		string folder = Path.Combine(Path.GetTempPath(), "wsa-desktop-" + Guid.NewGuid().ToString("N"));
		StandIn engine;
		ArrayList errors = ArrayList.Synchronized(new ArrayList());
		int progress;

		public DesktopSearchTests()
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "a-notes.txt"), "Notes: water the orchid on Monday.");
			File.WriteAllText(Path.Combine(folder, "b-show.eml"), "Subject: orchid show\n\nSee you there.");
			File.WriteAllText(Path.Combine(folder, "c-club.chat"), "tom: bring an orchid");
			File.WriteAllText(Path.Combine(folder, "d-page.html"), "<p>The orchid family</p>");
			File.WriteAllText(Path.Combine(folder, "e-list.txt"), "bread and milk");
			for (int i = 1; i <= 8; i++)
				File.WriteAllText(Path.Combine(folder, "f" + i + ".txt"), "orchid number " + i);
			engine = new StandIn("DesktopSearch.exe", "18091 \"" + folder + "\"");
		}

		public void Dispose()
		{
			engine.Dispose();
			registry.Dispose();
			Directory.Delete(folder, true);
		}

		Searcher NewSearcher()
		{
			Assert.True(SavedRegistry.Configure("key", 10).DesktopSearchEnabled);
			Searcher searcher = new Searcher();
			searcher.DesktopProgress += delegate(object sender, SearcherEventArgs e) { progress = e.Progress; };
			searcher.Error += delegate(object sender, SearcherMessageArgs e) { errors.Add(e.Error); };
			return searcher;
		}

		void Search(Searcher searcher, string query, int startAt)
		{
			progress = -1;
			Assert.True(searcher.DoDesktopSearch(WebSearchTests.Query(query), startAt));
			Gui.WaitFor(delegate { return progress == 100 || errors.Count > 0; });
		}

		[Fact]
		public void MatchingFilesArriveWithTheirKindsAndMoreAddsTheRest()
		{
			Searcher searcher = NewSearcher();
			Search(searcher, "orchid", 0);
			Assert.Empty(errors);
			Assert.Equal(10, searcher.DesktopSearchResults.Count);
			Search(searcher, "orchid", searcher.DesktopSearchResults.Count);
			Assert.Equal(12, searcher.DesktopSearchResults.Count);

			SearchResult file = (SearchResult)searcher.DesktopSearchResults[0];
			SearchResult mail = (SearchResult)searcher.DesktopSearchResults[1];
			SearchResult chat = (SearchResult)searcher.DesktopSearchResults[2];
			SearchResult page = (SearchResult)searcher.DesktopSearchResults[3];
			Assert.Equal(SearchResultType.File, file.Type);
			Assert.Equal("a-notes.txt", file.Title);
			Assert.Equal(Path.Combine(folder, "a-notes.txt"), file.URL);
			Assert.Equal("Notes: water the orchid on Monday.", file.Snippet);
			Assert.Equal(SearchResultType.Email, mail.Type);
			Assert.StartsWith("http://127.0.0.1:18091/cache?file=", mail.URL);
			Assert.Equal(SearchResultType.Chat, chat.Type);
			Assert.StartsWith("http://127.0.0.1:18091/cache?file=", chat.URL);
			Assert.Equal(SearchResultType.WebCache, page.Type);
			Assert.Equal(Path.Combine(folder, "d-page.html"), page.URL);
			Assert.Equal("f8.txt", ((SearchResult)searcher.DesktopSearchResults[11]).Title);
		}

		[Fact]
		public void AQueryThatMatchesNothingEndsInTheErrorEvent()
		{
			Search(NewSearcher(), "tulip", 0);
			Assert.Equal(new object[] { "No results available" }, errors.ToArray());
		}
	}
}
