/*
 * Runs Searcher and SearchForm against the service started by StandIn.SearchService, with settings
 * saved under the current user. NewSearcher saves a key and a count through
 * SavedRegistry.Configure, then wires the Progress, Error and CorrectedQuery events into fields,
 * so assertions read what the events last reported. Search asserts that DoSearch returned true and
 * then waits for Finished. Tests that expect a later event wait on the field it sets instead.
 * Dispose stops the service before disposing the registry object.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using GUIUtils;
using Microsoft.Win32;
using Xunit;

namespace WebSearchAssistant.Tests
{
	/// <summary>
	/// Web search, spelling suggestion, More, Save and Open, through Searcher as SearchForm joins
	/// it, and the results grid in the program's window, against the search service stand-in.
	/// </summary>
	public class WebSearchTests : IDisposable
	{
		SavedRegistry registry = new SavedRegistry();
		StandIn service = StandIn.SearchService();
		/// <summary>
		/// This list is synchronized because the Error handler fills it while the test reads it.
		/// </summary>
		ArrayList errors = ArrayList.Synchronized(new ArrayList());
		/// <summary>
		/// These hold the last values from CorrectedQuery and Progress. Each test gets a fresh
		/// instance, so they start at null and 0.
		/// </summary>
		string corrected;
		int progress;

		public void Dispose()
		{
			service.Dispose();
			registry.Dispose();
		}

		Searcher NewSearcher(string key, int count)
		{
			// The settings are saved before the searcher is built. An empty key here leads to the
			// authorization errors checked in the last test.
			SavedRegistry.Configure(key, count);
			Searcher searcher = new Searcher();
			searcher.Progress += delegate(object sender, SearcherEventArgs e) { progress = e.Progress; };
			searcher.Error += delegate(object sender, SearcherMessageArgs e) { errors.Add(e.Error); };
			searcher.CorrectedQuery += delegate(object sender, SearcherMessageArgs e) { corrected = e.Error; };
			return searcher;
		}

		public static SearchConfig Query(string text)
		{
			SearchConfig config = new SearchConfig();
			config.Query = text;
			// Assigning Query alone leaves it null, so RefreshQuery must run before the config is
			// searched.
			config.RefreshQuery();
			return config;
		}

		static void Search(Searcher searcher, SearchConfig config, int startAt)
		{
			Assert.True(searcher.DoSearch(config, startAt));
			Gui.WaitFor(delegate { return searcher.Finished; });
		}

		[Fact]
		public void SearchReturnsTheMatchingPagesUpToTheResultsCount()
		{
			Searcher searcher = NewSearcher("key", 5);
			Search(searcher, Query("open source"), 0);
			Assert.Empty(errors);
			// There are five results, capped by the count of 5 saved for this searcher.
			Assert.Equal(5, searcher.ResultsCount);
			SearchResult first = searcher.GetResult(0);
			Assert.Equal("The Linux Kernel Archives", first.Title);
			Assert.Equal("http://www.kernel.example.org/", first.URL);
			Assert.Equal("Home of the open source Linux kernel: releases, patches & mailing lists.", first.Snippet);
			// Progress has reached 100 by the time Finished is true.
			Assert.Equal(100, progress);
		}

		[Fact]
		public void MoreFetchesTheResultsAfterThoseAlreadyHeld()
		{
			Searcher searcher = NewSearcher("key", 5);
			SearchConfig config = Query("open source");
			Search(searcher, config, 0);
			// Passing the number of results already held as the start fetches the next page and
			// appends it. With a count of 5, results 0 to 4 come from the first call and 5 to 9
			// from the second.
			Search(searcher, config, searcher.SearchResults.Count);
			Assert.Equal(10, searcher.ResultsCount);
			Assert.Equal("http://www.kernel.example.org/", searcher.GetResult(0).URL);
			Assert.Equal("http://www.data.example.gov/", searcher.GetResult(5).URL);
			Assert.Equal("http://www.python.example.org/", searcher.GetResult(9).URL);
		}

		[Fact]
		public void MisspeltQueryArrivesCorrectedThroughCorrectedQuery()
		{
			Searcher searcher = NewSearcher("key", 5);
			Search(searcher, Query("opem sourse"), 0);
			// The corrected query is reported by its own event, so it is waited for separately
			// rather than through Finished.
			Gui.WaitFor(delegate { return corrected != null; });
			Assert.Equal("open source", corrected);
			Assert.Equal("open source", searcher.CorrectQueryString);
		}

		[Fact]
		public void SavedSearchOpensWithItsQueryAndResults()
		{
			Searcher searcher = NewSearcher("key", 3);
			SearchConfig config = Query("open source");
			config.Language = "lang_en";
			config.RefreshQuery();
			Search(searcher, config, 0);

			MemoryStream file = new MemoryStream();
			// The round trip through BinaryFormatter must keep the query string, the language set
			// on the config, and each result's title, URL, snippet and type.
			new BinaryFormatter().Serialize(file, searcher);
			file.Position = 0;
			Searcher opened = (Searcher)new BinaryFormatter().Deserialize(file);
			Assert.Equal("open source", opened.QueryString);
			Assert.Equal("lang_en", opened.Language);
			Assert.Equal(3, opened.ResultsCount);
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(searcher.GetResult(i).Title, opened.GetResult(i).Title);
				Assert.Equal(searcher.GetResult(i).URL, opened.GetResult(i).URL);
				Assert.Equal(searcher.GetResult(i).Snippet, opened.GetResult(i).Snippet);
				Assert.Equal(SearchResultType.Web, opened.GetResult(i).Type);
			}

			// A file that holds anything but a saved search builds none of it.
			string path = Path.GetTempFileName();
			using (FileStream other = new FileStream(path, FileMode.Create))
				new BinaryFormatter().Serialize(other, new NotASearch());
			string message = null;
			// The window is given the file as its argument. A file holding another type must end
			// in the File Load Failed message.
			Gui.Run(delegate { Application.Run(new SearchForm(Searcher.ConfigObj, new string[] { path })); }, delegate(Form form)
			{
				if (!(form is SearchForm))
					message = Gui.MessageText(form);
				form.Close();
			});
			File.Delete(path);
			Assert.Equal("File Load Failed", message);
			// Built stays false, so the object in the file was never rebuilt.
			Assert.False(NotASearch.Built);
		}

		[Fact]
		public void TheGridTakesAClickOnAnyRowAndShowsANewSearchFromTheTopAfterAScroll()
		{
			int shownRow = -1, firstColumn = -1;
			bool stale = true;
			string[] urls = null;
			string clicked = null, shown = null;
			// With the desktop key gone, desktop search stays off for this window.
			Registry.CurrentUser.DeleteSubKeyTree(SavedRegistry.Desktop, false);
			Gui.Run(delegate { Application.Run(new SearchForm(SavedRegistry.Configure("key", 5), new string[0])); }, delegate(Form form)
			{
				form.WindowState = FormWindowState.Normal;
				DataGrid grid = (DataGrid)Gui.Find(form, "grdResults");
				// The first column's style holds a LinkLabel, and its Text and Visible are read
				// after each click.
				LinkLabel link = ((LinkLabelColumnStyle)grid.TableStyles[0].GridColumnStyles[0]).LinkLabel;
				Gui.Find(form, "txtSearch").Text = "open source";
				Gui.Click(form, "btnSearch");
				Gui.WaitFor(delegate { return ProgramTests.WebResults(form).Length == 5; });
				// These positions are measured before More and the scroll: row 0's URL cell, a
				// point 5 pixels into the snippet column, and the grid's vertical middle.
				Rectangle url = grid.GetCellBounds(0, 0);
				int snippet = grid.GetCellBounds(0, 1).X + 5, middle = grid.Height / 2;
				Gui.Click(form, "btnMoreWeb");
				Gui.WaitFor(delegate { return ProgramTests.WebResults(form).Length == 10; });
				urls = ProgramTests.WebResults(form);
				Gui.WheelDown(grid);
				// After the wheel, the row under the middle point must be past row 0. That is the
				// row the clicks below should hit.
				shownRow = grid.HitTest(snippet, middle).Row;
				Gui.ClickAt(grid, snippet, middle);
				// Clicking the snippet must not scroll the grid sideways, so FirstVisibleColumn
				// stays 0.
				firstColumn = grid.FirstVisibleColumn;
				Gui.ClickAt(grid, url.X + 5, middle);
				// The link text must end with a newline and the URL of the scrolled row found
				// above, not the row that sat at that point before the scroll.
				clicked = link.Text;
				Gui.Click(form, "btnSearch");
				Gui.WaitFor(delegate { return ProgramTests.WebResults(form).Length == 5; });
				// A new search must hide the link left over from the scrolled grid.
				stale = link.Visible;
				// Row 0's own bounds are used here, so the new results must be shown from the top.
				Gui.ClickAt(grid, url.X + 5, url.Y + 5);
				Gui.WaitFor(delegate { return link.Visible; });
				shown = link.Text;
				form.Close();
			});
			Assert.True(shownRow > 0);
			Assert.Equal(0, firstColumn);
			Assert.EndsWith("\n" + urls[shownRow], clicked);
			Assert.False(stale);
			Assert.Equal("The Linux Kernel Archives\nhttp://www.kernel.example.org/", shown);
		}

		[Fact]
		public void AFaultNoResultsAndANetworkErrorEndInTheErrorEvent()
		{
			// The search and the spelling suggestion each report their own failure.
			Search(NewSearcher("", 5), Query("open source"), 0);
			// An empty key makes both requests fail with the authorization message, giving two
			// errors.
			Gui.WaitFor(delegate { return errors.Count == 2; });
			// With the service stopped, both requests fail with a network error.
			service.Dispose();
			Search(NewSearcher("key", 5), Query("open source"), 0);
			Gui.WaitFor(delegate { return errors.Count == 4; });
			// The new service is assigned to the field so that Dispose stops this one.
			service = StandIn.SearchService();
			// A query with no matches adds a fifth error, and it is already there once Search
			// returns.
			Search(NewSearcher("key", 5), Query("nothing matches"), 0);
			Assert.Equal("Invalid authorization key", errors[0]);
			Assert.Equal("Invalid authorization key", errors[1]);
			Assert.StartsWith("Network Error:", (string)errors[2]);
			Assert.StartsWith("Network Error:", (string)errors[3]);
			Assert.Equal("No Results available", errors[4]);
		}
	}

	/// <summary>
	/// Something other than a saved search, that tells when a file has built it.
	/// </summary>
	[Serializable]
	public class NotASearch : ISerializable
	{
		/// <summary>
		/// This is static so the test can read it after deserialization has made its own instance.
		/// </summary>
		public static bool Built;

		public NotASearch()
		{
		}

		/// <summary>
		/// This is the ISerializable constructor a formatter calls when rebuilding the object, so
		/// Built records that the file's object was built.
		/// </summary>
		protected NotASearch(SerializationInfo info, StreamingContext context)
		{
			Built = true;
		}

		/// <summary>
		/// No data is written, so only the type is stored.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}
	}
}
