using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GUIUtils;
using Xunit;

namespace WebSearchAssistant.Tests
{
	/// <summary>
	/// Desktop search through Searcher and in the program's window, with ApplicationConfig.Load
	/// finding the desktop search stand-in in the registry, on a folder that the test makes.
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
			// "orchid" matches twelve files: a-notes, b-show, c-club, d-page and f1 to f8.
			// e-list.txt matches none of the queries.
			File.WriteAllText(Path.Combine(folder, "a-notes.txt"), "Notes: water the orchid on Monday.");
			File.WriteAllText(Path.Combine(folder, "b-show.eml"), "Subject: orchid show\n\nSee you there.");
			File.WriteAllText(Path.Combine(folder, "c-club.chat"), "tom: bring an orchid");
			File.WriteAllText(Path.Combine(folder, "d-page.html"), "<p>The orchid family</p>");
			File.WriteAllText(Path.Combine(folder, "e-list.txt"), "bread and milk");
			File.WriteAllText(Path.Combine(folder, "e-prices.txt"), "prices " + new string('\u20ac', 70));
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
			// The reset keeps the wait from ending at once on the 100 of an earlier search.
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
			// Starting at 10 asks for the last two matches, and they are added to the first ten.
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

			// The answer is read a hundred bytes at a time: characters that span two reads arrive whole.
			Search(searcher, "prices", 0);
			Assert.Equal("prices " + new string('\u20ac', 70), ((SearchResult)searcher.DesktopSearchResults[0]).Snippet);
		}

		[Fact]
		public void TheFilteredGridTakesAClickOnAnyRowAfterAScroll()
		{
			int rows = -1, shownRow = -1, firstColumn = -1;
			object expected = null;
			string clicked = null;
			Gui.Run(delegate { Application.Run(new SearchForm(SavedRegistry.Configure("key", 10), new string[0])); }, delegate(Form form)
			{
				form.WindowState = FormWindowState.Normal;
				((TabControl)Gui.Find(form, "tabControlTypes")).SelectedIndex = 1;
				TreeView tree = (TreeView)Gui.Find(form, "treeType");
				// The nine rows expected below are the results of category file: a-notes.txt and
				// f1.txt to f8.txt out of the twelve.
				tree.SelectedNode = tree.Nodes[0].Nodes[2];
				Gui.Find(form, "txtSearch").Text = "orchid";
				Gui.Click(form, "btnSearch");
				Gui.WaitFor(delegate { return Gui.Find(form, "btnMoreDesktop").Enabled; });
				Gui.Click(form, "btnMoreDesktop");
				Gui.WaitFor(delegate { return Gui.Find(form, "lblDesktopCount").Text == "12 results returned"; });
				DataGrid grid = (DataGrid)Gui.Find(form, "grdDesktopResults");
				rows = grid.BindingContext[grid.DataSource, grid.DataMember].Count;
				Gui.WheelDown(grid);
				Point snippet = new Point(grid.GetCellBounds(0, 2).X + 5, grid.Height / 2);
				// After the wheel scroll, a row above 0 at mid height shows that the grid moved.
				shownRow = grid.HitTest(snippet).Row;
				// The click in the snippet column must not scroll the grid sideways; firstColumn
				// checks this before the link column is clicked at the same height.
				Gui.ClickAt(grid, snippet.X, snippet.Y);
				firstColumn = grid.FirstVisibleColumn;
				Gui.ClickAt(grid, grid.GetCellBounds(0, 0).X + 5, snippet.Y);
				// The row's first cell is compared with the link label's text to show that the
				// click reached the row under the point.
				expected = grid[shownRow, 0];
				clicked = ((LinkLabelColumnStyle)grid.TableStyles[0].GridColumnStyles[0]).LinkLabel.Text;
				form.Close();
			});
			Assert.Equal(9, rows);
			Assert.True(shownRow > 0);
			Assert.Equal(0, firstColumn);
			Assert.Equal(expected, clicked);
		}

		[Fact]
		public void AQueryThatMatchesNothingEndsInTheErrorEvent()
		{
			Search(NewSearcher(), "tulip", 0);
			Assert.Equal(new object[] { "No results available" }, errors.ToArray());
		}
	}
}
