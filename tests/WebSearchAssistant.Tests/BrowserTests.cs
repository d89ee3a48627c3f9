using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using GUIUtils;
using Microsoft.Win32;
using Xunit;

namespace WebSearchAssistant.Tests
{
	/// <summary>
	/// Opening a result and the engine's page, in the program's window, with the browser
	/// stand-in registered as the browser.
	/// </summary>
	public class BrowserTests : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body, so these keys are saved before the
		/// constructor deletes or overwrites them.
		/// </summary>
		SavedRegistry registry = new SavedRegistry();
		string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "browser.log");

		public BrowserTests()
		{
			Registry.CurrentUser.DeleteSubKeyTree(SavedRegistry.Desktop, false);
			// Removing the old log lets the line counts in Opened start from zero.
			File.Delete(log);
			RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"HTTP\shell\open\command");
			key.SetValue("", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "browser.exe") + "\" \"%1\"");
			key.Close();
		}

		public void Dispose()
		{
			registry.Dispose();
		}

		string[] Opened(int count)
		{
			Gui.WaitFor(delegate { return File.Exists(log) && File.ReadAllLines(log).Length >= count; });
			return File.ReadAllLines(log);
		}

		[Fact]
		public void AResultsLinkOpensItsAddressInTheBrowser()
		{
			string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wsa");
			ApplicationConfig cfg;
			using (StandIn.SearchService())
			{
				// 2 is the maximum results count.
				cfg = SavedRegistry.Configure("key", 2);
				Searcher searcher = new Searcher();
				searcher.Progress += delegate { };
				searcher.Error += delegate { };
				searcher.CorrectedQuery += delegate { };
				Assert.True(searcher.DoSearch(WebSearchTests.Query("linux kernel"), 0));
				Gui.WaitFor(delegate { return searcher.Finished; });
				using (FileStream file = new FileStream(saved, FileMode.Create))
					new BinaryFormatter().Serialize(file, searcher);
			}
			Gui.Run(delegate { Application.Run(new SearchForm(cfg, new string[] { saved })); }, delegate(Form form)
			{
				DataGrid grid = (DataGrid)Gui.Find(form, "grdResults");
				grid.Focus();
				LinkLabel link = ((LinkLabelColumnStyle)grid.TableStyles[0].GridColumnStyles[0]).LinkLabel;
				Gui.WaitFor(delegate { return link.Visible; });
				// The link text is the result's title and URL on two lines.
				Assert.Equal("The Linux Kernel Archives\nhttp://www.kernel.example.org/", link.Text);
				Gui.Raise(link, "OnClick", EventArgs.Empty);
				Opened(1);
				form.Close();
			});
			File.Delete(saved);
			Assert.Equal(new string[] { "http://www.kernel.example.org/" }, Opened(1));
		}

		[Fact]
		public void TheEnginesPageOpensForTheQueryWithItsLanguageAndRestrict()
		{
			RunWithSearchLink(delegate(Form form, LinkLabel engine)
			{
				Gui.Find(form, "txtSearch").Text = "intitle:open +source";
				// RunWithSearchLink's handler receives the dialog this opens; it adds French and
				// France and clicks OK. Those choices become lr=lang_fr and restrict=countryFR in
				// the expected address.
				Gui.Menu(form, "&Tools", "&Advanced Search");
				ProgramTests.WebResults(form);
				Gui.Raise(engine, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(engine.Links[0]));
				Opened(1);
				// With no query, the link opens the engine's bare address.
				Gui.Find(form, "txtSearch").Text = "";
				Gui.Raise(engine, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(engine.Links[0]));
				Opened(2);
			});
			Assert.Equal(new string[] {
				"http://www.google.com/search?q=intitle%3Aopen+%2Bsource&lr=lang_fr&restrict=countryFR",
				"http://www.google.com" }, Opened(2));
		}

		void RunWithSearchLink(Action<Form, LinkLabel> script)
		{
			using (StandIn.SearchService())
			{
				Gui.Run(delegate { Application.Run(new SearchForm(SavedRegistry.Configure("key", 5), new string[0])); }, delegate(Form form)
				{
					if (form is SearchForm)
					{
						script(form, (LinkLabel)Gui.Find(form, "lblGoogleSearch"));
						form.Close();
						return;
					}
					((TabControl)Gui.Find(form, "tabSettings")).SelectedIndex = 1;
					((ComboBox)Gui.Find(form, "cmbLanguage")).SelectedIndex = Array.IndexOf(SearchLanguage.LanguageNames, "French");
					Gui.Click(form, "btnAddLanguage");
					((ListBox)Gui.Find(form, "lstCountries")).SelectedIndex = Array.IndexOf(SearchRestrict.CountryNames, "France");
					Gui.Click(form, "btnAddCountry");
					Gui.Click(form, "btnOK");
				});
			}
		}
	}
}
