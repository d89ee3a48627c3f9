using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebSearchAssistant.Tests
{
	/// <summary>
	/// Runs the program's windows on a thread of their own. A timer there hands each form that
	/// opens to the test's handler, once, through the form's message queue, so that a handler
	/// may itself open a modal dialog and go on when it closes.
	/// </summary>
	public static class Gui
	{
		public static void Run(ThreadStart action, Action<Form> onForm)
		{
			Exception error = null;
			ArrayList seen = new ArrayList();
			Thread thread = new Thread(delegate()
			{
				// Mono's WinForms synchronization context posts to the first window thread of the
				// process, which an earlier test has ended: HTTP callbacks would wait on it for ever.
				WindowsFormsSynchronizationContext.AutoInstall = false;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 250;
				timer.Tick += delegate
				{
					foreach (Form form in Open())
					{
						if (!form.Visible || seen.Contains(form))
							continue;
						seen.Add(form);
						form.BeginInvoke(new MethodInvoker(delegate
						{
							try
							{
								onForm(form);
							}
							catch (Exception e)
							{
								error = error ?? e;
								foreach (Form f in Open())
									f.Close();
							}
						}));
					}
				};
				timer.Start();
				try
				{
					action();
				}
				catch (Exception e)
				{
					error = error ?? e.InnerException ?? e;
				}
				timer.Stop();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			Assert.True(thread.Join(90000), "the windows did not close");
			if (error != null)
				throw new Exception("on the window thread: " + error.Message, error);
		}

		/// <summary>
		/// Lets the window thread work until the condition holds.
		/// </summary>
		public static void WaitFor(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!done())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		static Form[] Open()
		{
			Form[] forms = new Form[Application.OpenForms.Count];
			((ICollection)Application.OpenForms).CopyTo(forms, 0);
			return forms;
		}

		public static Control Find(Form form, string name)
		{
			return form.Controls.Find(name, true)[0];
		}

		public static void Click(Form form, string name)
		{
			((Button)Find(form, name)).PerformClick();
		}

		/// <summary>
		/// Calls one of the control's protected On... methods, as the user's input does.
		/// </summary>
		public static void Raise(Control control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		/// <summary>
		/// A left mouse button pressed at x, y in the control.
		/// </summary>
		public static void ClickAt(Control control, int x, int y)
		{
			Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		/// <summary>
		/// Turns the mouse wheel down far enough to scroll the control to its bottom.
		/// </summary>
		public static void WheelDown(Control control)
		{
			Raise(control, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -1200));
		}

		/// <summary>
		/// Clicks the menu item found by its texts, as in Menu(form, "&amp;File", "&amp;Exit").
		/// </summary>
		public static void Menu(Form form, string top, string item)
		{
			foreach (MenuItem m in form.Menu.MenuItems)
				foreach (MenuItem i in m.MenuItems)
					if (m.Text == top && i.Text == item)
						i.PerformClick();
		}

		/// <summary>
		/// The text of one of Mono's message boxes.
		/// </summary>
		public static string MessageText(Form box)
		{
			FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			return text == null ? null : (string)text.GetValue(box);
		}

		public static void StartProgram(params string[] args)
		{
			typeof(SearchForm).Assembly.EntryPoint.Invoke(null, new object[] { args });
		}
	}

	/// <summary>
	/// A stand-in of stubs/ run as its own process, ready once it has printed its first line.
	/// </summary>
	public class StandIn : IDisposable
	{
		Process process = new Process();

		public StandIn(string exe, string args)
		{
			process.StartInfo.FileName = "mono";
			process.StartInfo.Arguments = "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + args;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.RedirectStandardOutput = true;
			process.Start();
			Assert.NotNull(process.StandardOutput.ReadLine());
		}

		public static StandIn SearchService()
		{
			return new StandIn("SearchService.exe", "18090");
		}

		public void Dispose()
		{
			if (!process.HasExited)
				process.Kill();
			process.WaitForExit();
		}
	}

	/// <summary>
	/// Saves the registry keys that the tests change and puts them back afterwards.
	/// </summary>
	public class SavedRegistry : IDisposable
	{
		public const string Settings = @"Software\SelvoZo\WebSearchAssistant";
		public const string Desktop = @"Software\Google\Google Desktop\API";
		static readonly RegistryKey[] Roots = {
			Registry.CurrentUser, Registry.CurrentUser, Registry.ClassesRoot, Registry.ClassesRoot, Registry.ClassesRoot };
		static readonly string[] Paths = {
			Settings, Desktop, ".wsa", "WebSearchAssistant.WSA", @"HTTP\shell\open\command" };
		Hashtable[] saved = new Hashtable[Paths.Length];

		public SavedRegistry()
		{
			for (int i = 0; i < Paths.Length; i++)
				saved[i] = Save(Roots[i], Paths[i]);
		}

		static Hashtable Save(RegistryKey root, string path)
		{
			RegistryKey key = root.OpenSubKey(path);
			if (key == null)
				return null;
			Hashtable values = new Hashtable();
			foreach (string name in key.GetValueNames())
				values[name] = key.GetValue(name);
			foreach (string sub in key.GetSubKeyNames())
				values["\\" + sub] = Save(key, sub);
			key.Close();
			return values;
		}

		static void Restore(RegistryKey root, string path, Hashtable values)
		{
			RegistryKey key = root.CreateSubKey(path);
			foreach (DictionaryEntry e in values)
			{
				string name = (string)e.Key;
				if (name.StartsWith("\\"))
					Restore(key, name.Substring(1), (Hashtable)e.Value);
				else
					key.SetValue(name, e.Value);
			}
			key.Close();
		}

		/// <summary>
		/// Writes the settings as the Configuration dialog saves them, and loads them as the
		/// program does at its start.
		/// </summary>
		public static ApplicationConfig Configure(string key, int count)
		{
			new TestConfig(key, count).SaveToReg();
			ApplicationConfig cfg = new ApplicationConfig();
			cfg.Load();
			Searcher.ConfigObj = cfg;
			return cfg;
		}

		public void Dispose()
		{
			for (int i = 0; i < Paths.Length; i++)
			{
				Roots[i].DeleteSubKeyTree(Paths[i], false);
				if (saved[i] != null)
					Restore(Roots[i], Paths[i], saved[i]);
			}
		}
	}

	/// <summary>
	/// Settings as the Configuration dialog leaves them before SaveToReg.
	/// </summary>
	public class TestConfig : ApplicationConfig
	{
		public TestConfig(string key, int count)
		{
			m_sGoogleKey = key;
			m_iMaxResultsCount = count;
		}
	}
}
