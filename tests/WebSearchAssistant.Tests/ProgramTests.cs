/*
 * Drives the program's windows end to end. Each test either starts the program through
 * Gui.StartProgram or runs a SearchForm over a given ApplicationConfig, and the callback passed to
 * Gui.Run acts on each form it is handed, telling forms apart by their type. State shared with the
 * program lives in the current user's registry: the constructor clears the desktop search key
 * before each test, and the SavedRegistry field is disposed when the test ends. WebResults waits
 * for the Search button to be enabled before reading the grid's data set, so tests call it after
 * any action that starts a search.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace WebSearchAssistant.Tests
{
	/// <summary>
	/// Start, Configuration, Advanced Search, About and Exit, in the program's windows.
	/// </summary>
	public class ProgramTests : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body, so this object exists before the
		/// desktop key is deleted. xUnit builds a new instance for each test, so each test gets its
		/// own and disposes it in Dispose.
		/// </summary>
		SavedRegistry registry = new SavedRegistry();

		public ProgramTests()
		{
			// Passing false makes the delete do nothing when the key is absent, so every test
			// starts with no desktop search settings, whatever an earlier test left.
			Registry.CurrentUser.DeleteSubKeyTree(SavedRegistry.Desktop, false);
		}

		public void Dispose()
		{
			registry.Dispose();
		}

		/// <summary>
		/// Runs the main window in its own message loop with no file arguments. The callers' onForm
		/// handlers expect the SearchForm first and then any dialog or message box it opens.
		/// </summary>
		static void RunMainWindow(ApplicationConfig cfg, Action<Form> onForm)
		{
			Gui.Run(delegate { Application.Run(new SearchForm(cfg, new string[0])); }, onForm);
		}

		/// <summary>
		/// The URLs in the Web tab's grid, once the search that fills it has finished.
		/// </summary>
		public static string[] WebResults(Form form)
		{
			// The callers treat btnSearch being enabled again as the end of the search, so the
			// table is only read after that point.
			Gui.WaitFor(delegate { return Gui.Find(form, "btnSearch").Enabled; });
			// The grid is bound to a DataSet, and its SearchResults table holds one row per web
			// result.
			DataTable table = ((DataSet)((DataGrid)Gui.Find(form, "grdResults")).DataSource).Tables["SearchResults"];
			string[] urls = new string[table.Rows.Count];
			for (int i = 0; i < urls.Length; i++)
			{
				string cell = (string)table.Rows[i]["URL"];
				urls[i] = cell.Substring(cell.IndexOf('\n') + 1);
			}
			return urls;
		}

		[Fact]
		public void FirstStartAsksForSettingsRegistersTheFileTypeAndEndsWhenCancelled()
		{
			// Removing the saved settings and the file-type class makes this start look like a
			// first run.
			Registry.CurrentUser.DeleteSubKeyTree(SavedRegistry.Settings, false);
			Registry.ClassesRoot.DeleteSubKeyTree("WebSearchAssistant.WSA", false);
			bool asked = false;
			string message = null;
			// On the first run the configuration dialog must appear, and cancelling it leads to a
			// message box. The box's text is recorded before it is closed.
			Gui.Run(delegate { Gui.StartProgram(); }, delegate(Form form)
			{
				if (form is ApplicationConfigForm)
				{
					asked = true;
					Gui.Click(form, "btnCancel");
				}
				else
				{
					message = Gui.MessageText(form);
					form.Close();
				}
			});
			Assert.True(asked);
			Assert.Equal("None of the services are installed, terminating application", message);
			// The .wsa extension is registered even though the user cancelled. It points at the
			// program's assembly, with the opened file passed as %1.
			Assert.Equal("WebSearchAssistant.WSA", Registry.ClassesRoot.OpenSubKey(".wsa").GetValue(""));
			Assert.Equal("\"" + typeof(SearchForm).Assembly.Location + "\" \"%1\"",
				Registry.ClassesRoot.OpenSubKey(@"WebSearchAssistant.WSA\shell\open\command").GetValue(""));
			// Cancelling the dialog writes no settings key.
			Assert.Null(Registry.CurrentUser.OpenSubKey(SavedRegistry.Settings));
		}

		[Fact]
		public void StartWithSavedSettingsOpensTheMainWindowAndExitClosesIt()
		{
			// These saved settings let StartProgram go straight to the main window without asking.
			new TestConfig("saved key", 7).SaveToReg();
			SearchForm shown = null;
			Gui.Run(delegate { Gui.StartProgram(); }, delegate(Form form)
			{
				shown = (SearchForm)form;
				// Exit is reached through the File menu. IsDisposed is checked after Gui.Run
				// returns, to show that Exit really closed the window.
				Gui.Menu(form, "&File", "&Exit");
			});
			Assert.Equal("saved key", shown.ConfigObject.GoogleKey);
			Assert.Equal(7, shown.ConfigObject.MaxResultsCount);
			Assert.True(shown.IsDisposed);
		}

		[Fact]
		public void SavedSettingsAreReadBackAndACountNotStoredAsANumberAsksAgain()
		{
			new TestConfig("a key", 33).SaveToReg();
			ApplicationConfig cfg = new ApplicationConfig();
			// The web settings were just saved and the desktop key was deleted by the constructor,
			// so Load succeeds with web search on and desktop search off.
			Assert.True(cfg.Load());
			Assert.Equal("a key", cfg.GoogleKey);
			Assert.Equal(33, cfg.MaxResultsCount);
			Assert.True(cfg.WebSearchEnabled);
			Assert.False(cfg.DesktopSearchEnabled);

			// A desktop search key without its address leaves desktop search off, not the start.
			Registry.CurrentUser.CreateSubKey(SavedRegistry.Desktop).SetValue("other", "x");
			string message = null;
			// Load runs inside Gui.Run so that any message box it raised would be caught here. The
			// message staying null shows that the stray value is passed over without one.
			Gui.Run(delegate { Assert.True(cfg.Load()); }, delegate(Form form)
			{
				message = Gui.MessageText(form);
				form.Close();
			});
			Assert.Null(message);
			Assert.True(cfg.WebSearchEnabled);
			Assert.False(cfg.DesktopSearchEnabled);

			// Storing the count as the string "33" instead of a number makes Load open the
			// configuration dialog again. Cancelling that dialog makes Load return false.
			Registry.CurrentUser.CreateSubKey(SavedRegistry.Settings).SetValue("MaxResultsCount", "33");
			bool asked = false;
			Gui.Run(delegate { Assert.False(new ApplicationConfig().Load()); }, delegate(Form form)
			{
				asked = form is ApplicationConfigForm;
				Gui.Click(form, "btnCancel");
			});
			Assert.True(asked);
		}

		[Fact]
		public void ConfigurationSavesANewCountAndRefusesOneThatIsNotANumber()
		{
			// Configure saves a key and a count of 10 and returns the config the window is built
			// on. That same object is checked after the window closes.
			ApplicationConfig cfg = SavedRegistry.Configure("old key", 10);
			ArrayList shown = new ArrayList();
			string error = null;
			RunMainWindow(cfg, delegate(Form form)
			{
				ApplicationConfigForm dialog = form as ApplicationConfigForm;
				if (form is SearchForm)
				{
					// The dialog is opened twice. The first time it saves "new key" and 25. The
					// second time it tries the non-number "abc", whose error message is handled by
					// the last branch.
					Gui.Menu(form, "&File", "&Configuration");
					Gui.Menu(form, "&File", "&Configuration");
					form.Close();
				}
				else if (dialog != null)
				{
					shown.Add(dialog.txtKey.Text + " " + dialog.txtMaxResults.Text);
					// shown.Count tells the first opening from the second, so each opening enters
					// its own values.
					dialog.txtKey.Text = shown.Count == 1 ? "new key" : "other key";
					dialog.txtMaxResults.Text = shown.Count == 1 ? "25" : "abc";
					Gui.Click(form, "btnOK");
				}
				else
				{
					error = Gui.MessageText(form);
					form.Close();
				}
			});
			// The second opening shows the values the first one saved, so OK updated both cfg and
			// the fields the dialog fills from.
			Assert.Equal(new object[] { "old key 10", "new key 25" }, shown.ToArray());
			// This is the message of the FormatException raised by parsing "abc". The key typed
			// with it is not saved either: both cfg and a fresh Load still hold "new key" and 25.
			Assert.Equal("Input string was not in a correct format.", error);
			Assert.Equal("new key", cfg.GoogleKey);
			Assert.Equal(25, cfg.MaxResultsCount);
			ApplicationConfig next = new ApplicationConfig();
			next.Load();
			Assert.Equal("new key", next.GoogleKey);
			Assert.Equal(25, next.MaxResultsCount);
		}

		[Fact]
		public void AdvancedSearchRewritesTheQueryAndSearchesWithItsLanguageAndRestrictAndCancelKeepsThem()
		{
			// The whole test runs while the service from StandIn.SearchService is up, and the
			// using block disposes it at the end.
			using (StandIn.SearchService())
			{
				ApplicationConfig cfg = SavedRegistry.Configure("key", 10);
				int dialogs = 0;
				string query = null, afterCancel = null;
				string[] found = null, foundAfterCancel = null;
				object[] shownTerms = null, shownLanguages = null;
				RunMainWindow(cfg, delegate(Form form)
				{
					if (form is SearchForm)
					{
						TextBox box = (TextBox)Gui.Find(form, "txtSearch");
						box.Text = "open linux";
						// OK on this first dialog rewrites the search box and starts a search, and
						// WebResults waits for that search to finish.
						Gui.Menu(form, "&Tools", "&Advanced Search");
						query = box.Text;
						found = WebResults(form);
						Gui.Menu(form, "&Tools", "&Advanced Search");
						afterCancel = box.Text;
						Gui.Click(form, "btnSearch");
						foundAfterCancel = WebResults(form);
						form.Close();
						return;
					}
					ListBox terms = (ListBox)Gui.Find(form, "lstTerms");
					TabControl tabs = (TabControl)Gui.Find(form, "tabSettings");
					ComboBox languages = (ComboBox)Gui.Find(form, "cmbLanguage");
					// dialogs counts openings. The second opening records what it shows, adds
					// German, then cancels, and that must leave the query and the results as they
					// were.
					if (++dialogs == 2)
					{
						shownTerms = new object[terms.Items.Count];
						terms.Items.CopyTo(shownTerms, 0);
						ListBox chosen = (ListBox)Gui.Find(form, "lstLanguage");
						shownLanguages = new object[chosen.Items.Count];
						chosen.Items.CopyTo(shownLanguages, 0);
						tabs.SelectedIndex = 1;
						languages.SelectedIndex = Array.IndexOf(SearchLanguage.LanguageNames, "German");
						Gui.Click(form, "btnAddLanguage");
						Gui.Click(form, "btnCancel");
						return;
					}
					// Index 1 is "linux", so removing it leaves "open". The force radio and the OR
					// box, each set just after an add, end up on the term just added, giving
					// "+source" and "OR kernel" in the expected query.
					terms.SelectedIndex = 1;
					Gui.Click(form, "btnTermRemove");
					Gui.Find(form, "txtTerm").Text = "source";
					Gui.Click(form, "btnTermAdd");
					((RadioButton)Gui.Find(form, "rdbForce")).Checked = true;
					Gui.Find(form, "txtTerm").Text = "kernel";
					Gui.Click(form, "btnTermAdd");
					((CheckBox)Gui.Find(form, "chkOR")).Checked = true;
					((CheckBox)Gui.Find(form, "chkApplyToAll")).Checked = true;
					((RadioButton)Gui.Find(form, "rdbText")).Checked = true;
					((CheckBox)Gui.Find(form, "chkUseDateRange")).Checked = true;
					((DateTimePicker)Gui.Find(form, "dtFrom")).Value = new DateTime(2001, 8, 11);
					((DateTimePicker)Gui.Find(form, "dtTo")).Value = new DateTime(2002, 8, 1);
					((CheckBox)Gui.Find(form, "chkSite")).Checked = true;
					Gui.Find(form, "txtSite").Text = "example.fr";
					Gui.Find(form, "txtFileType").Text = "pdf";
					Gui.Click(form, "btnFileTypeAdd");
					((CheckBox)Gui.Find(form, "chkFileExclude")).Checked = true;
					tabs.SelectedIndex = 1;
					languages.SelectedIndex = Array.IndexOf(SearchLanguage.LanguageNames, "French");
					Gui.Click(form, "btnAddLanguage");
					((ListBox)Gui.Find(form, "lstCountries")).SelectedIndex = Array.IndexOf(SearchRestrict.CountryNames, "France");
					Gui.Click(form, "btnAddCountry");
					((ListBox)Gui.Find(form, "lstTopics")).SelectedIndex = Array.IndexOf(SearchRestrict.TopicNames, "Linux");
					Gui.Click(form, "btnAddTopic");
					((CheckBox)Gui.Find(form, "chkORRestrict")).Checked = true;
					Gui.Click(form, "btnOK");
				});
				// Apply to all with Text becomes the allintext: prefix, and the date range, the
				// site and the excluded file type follow the terms in that order.
				Assert.Equal("allintext: open +source OR kernel daterange:2452132-2452487 site:example.fr -filetype:pdf", query);
				// lang_fr and countryFR|linux leave the French page alone.
				Assert.Equal(new string[] { "http://www.logiciel-libre.example.fr/" }, found);
				// The second opening shows the terms and the language chosen in the first.
				Assert.Equal(new object[] { "open", "source", "kernel" }, shownTerms);
				Assert.Equal(new object[] { "French" }, shownLanguages);
				// Cancelling keeps the rewritten query, and searching again gives the same rows.
				Assert.Equal(query, afterCancel);
				Assert.Equal(found, foundAfterCancel);
			}
		}

		[Fact]
		public void AdvancedSearchShowsTheSharedScopeOfTheQueryItOpensWith()
		{
			AdvancedSearch dialog = null;
			bool titleShown = false;
			Gui.Run(delegate
			{
				// The dialog is built and shown directly, with a query carrying an allintitle:
				// prefix set before ShowDialog.
				dialog = new AdvancedSearch();
				dialog.Config.Query = "allintitle: cat dog";
				dialog.ShowDialog();
			}, delegate(Form form)
			{
				// The shared prefix must show as Apply to all with Title selected.
				titleShown = ((CheckBox)Gui.Find(form, "chkApplyToAll")).Checked && ((RadioButton)Gui.Find(form, "rdbTitle")).Checked;
				Gui.Click(form, "btnOK");
			});
			// Setting Query leaves it null until RefreshQuery rebuilds it, so the rebuilt string
			// is what OK is checked against.
			dialog.Config.RefreshQuery();
			Assert.True(titleShown);
			Assert.Equal("allintitle: cat dog", dialog.Config.Query);
		}

		[Fact]
		public void AboutShowsTheProgramsNameAndVersion()
		{
			string text = null;
			RunMainWindow(SavedRegistry.Configure("key", 10), delegate(Form form)
			{
				if (form is SearchForm)
				{
					Gui.Menu(form, "&Help", "&About");
					form.Close();
					return;
				}
				// The About dialog's two labels are joined and compared with the name and the
				// assembly's version.
				text = Gui.Find(form, "lblName").Text + ", " + Gui.Find(form, "lblVersion").Text;
				Gui.Click(form, "btnOK");
			});
			Assert.Equal("Web Search Assistant, Version " + typeof(SearchForm).Assembly.GetName().Version, text);
		}
	}
}
