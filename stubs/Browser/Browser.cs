// Stand-in for the web browser that the registry names under HKCR\HTTP\shell\open\command. It
// opens nothing: it records each address it is asked to open as a line of browser.log beside
// it, and prints it.
// Usage: mono browser.exe ADDRESS, or mono browser.exe --register to name it as that command.
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace Stubs
{
	public class Browser
	{
		static void Main(string[] args)
		{
			if (args.Length == 1 && args[0] == "--register")
			{
				RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"HTTP\shell\open\command");
				key.SetValue("", "\"" + Assembly.GetExecutingAssembly().Location + "\" \"%1\"");
				key.Close();
				return;
			}
			string address = String.Join(" ", args);
			File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "browser.log"), address + "\n");
			Console.WriteLine(address);
		}
	}
}
