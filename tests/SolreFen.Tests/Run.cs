using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Html;
using SolreFen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolreFen.Tests
{
	/// <summary>
	/// Starts MainForm as Main does, in a user folder of the tests' own (XDG_CONFIG_HOME, set before
	/// SuiteGlobals first reads it), and finds the parts of the window.
	/// </summary>
	static class Run
	{
		public static readonly string Home = Path.Combine(Path.GetTempPath(), "solrefen-tests-" + Guid.NewGuid().ToString("N"));

		static Run()
		{
			Directory.CreateDirectory(Path.Combine(Home, "SolreFen", "templates"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
		}

		public static string UserFile(string name)
		{
			return Path.Combine(Home, "SolreFen", name);
		}

		public static string Page(string name, string title, string body)
		{
			string file = Path.Combine(Home, name);
			File.WriteAllText(file, "<html><head><title>" + title + "</title></head><body>" + body + "</body></html>");
			return file;
		}

		public static MainForm Form(params string[] args)
		{
			return new MainForm(args);
		}

		public static HtmlControl Browser(Form form)
		{
			return form.Controls.OfType<HtmlControl>().Single();
		}

		public static TextBox View(Form form)
		{
			return (TextBox)Browser(form).Controls[0];
		}

		public static StatusBar Bar(Form form)
		{
			return form.Controls.OfType<StatusBar>().SingleOrDefault();
		}
	}
}
