/*
 * Tests the account-based auto-login page, the encrypted account file helpers and the version
 * check, always through public entry points. Each login test first lays out the shared user folder
 * with UserFiles, then builds a MainForm from command-line arguments and reads back the shown text
 * or window title. The file test writes the same text by three routes and reads each back through
 * getInputStream. The version test sends every request through a one-shot local server and puts
 * the old proxy back afterwards, since the tests run one at a time and share process-wide state.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using SolreFen.CryptLib;
using SolreFen.SolreFenGlobals;
using Xunit;

namespace SolreFen.Tests
{
	public class AuthAndLibraryTests
	{
		/// <summary>
		/// The second password has a non-ASCII letter, so a login page that shows it exactly proves
		/// the text kept its encoding through encryption and the template.
		/// </summary>
		const string Accounts = "<accounts><account><name>mail</name><username>alice</username><password>s3cret</password></account>"
			+ "<account><name>bank</name><username>bob</username><password>hünter2</password></account></accounts>";

		// Plain accounts.xml and a template; useEncryption in profile.xml picks which accounts file is read.
		static void UserFiles(bool? useEncryption)
		{
			// Tests share one user folder, so files left by an earlier test are removed first;
			// otherwise they could change which accounts file gets read.
			File.Delete(Run.UserFile("accounts.iea"));
			File.WriteAllText(Run.UserFile("accounts.xml"), Accounts);
			File.WriteAllText(Run.UserFile(@"templates/login.htm"), "<title>Login</title>User $USERNAME, password $PASSWORD");
			File.Delete(Run.UserFile("profile.xml"));
			// A null argument writes no profile, which leaves the caller's default for
			// useEncryption in force.
			if (useEncryption != null)
			{
				File.WriteAllText(Run.UserFile("profile.xml"), "<profile><section name=\"SolreFen\"><entry name=\"useEncryption\">"
					+ useEncryption.ToString().ToLower() + "</entry></section></profile>");
			}
		}

		[Fact]
		public void AutoLoginPageFromTheEncryptedAccountsFile()
		{
			// With no profile and the plain file deleted, only accounts.iea can supply bob's
			// password.
			UserFiles(null);
			StreamHandler.cryptFile(Run.UserFile("accounts.xml"), Run.UserFile("accounts.iea"));
			File.Delete(Run.UserFile("accounts.xml"));
			using (MainForm form = Run.Form("-authaccount", "bank", "-authtemplate", "login"))
			{
				// The template's $USERNAME and $PASSWORD are replaced with the account's values,
				// and its title becomes the window title.
				Assert.Equal("User bob, password hünter2", Run.View(form).Text);
				Assert.Equal("Login", form.Text);
			}
		}

		[Theory]
		[InlineData("login")]
		[InlineData("login.htm")]
		[InlineData("path")]
		public void AutoLoginPageFromThePlainAccountsFileAndEachTemplateForm(string template)
		{
			// The rows give the template as a bare name, as a name with its extension, and as a
			// full path outside the templates folder; each one must resolve.
			UserFiles(false);
			if (template == "path")
			{
				template = Path.Combine(Run.Home, "own.htm");
				File.WriteAllText(template, "Own $USERNAME/$PASSWORD");
			}
			using (MainForm form = Run.Form("-authaccount", "mail", "-authtemplate", template))
			{
				Assert.Contains("alice", Run.View(form).Text);
				Assert.Contains("s3cret", Run.View(form).Text);
			}
		}

		[Theory]
		[InlineData("Account-File does not exist : ", "accounts.iea", "login")]
		[InlineData("Error loading Account-File : ", "accounts.iea", "login")]
		[InlineData("No Template found : nothing", null, "nothing")]
		public void AuthFailuresShowTheErrorPage(string message, string accountFile, string template)
		{
			// Encryption is on, and each row breaks one thing: accounts.iea is deleted, or it is
			// overwritten with plain XML so it fails to decrypt, or the template named does not
			// exist.
			UserFiles(true);
			StreamHandler.cryptFile(Run.UserFile("accounts.xml"), Run.UserFile("accounts.iea"));
			if (message.StartsWith("Account-File"))
			{
				File.Delete(Run.UserFile(accountFile));
			}
			else if (message.StartsWith("Error"))
			{
				File.WriteAllText(Run.UserFile(accountFile), Accounts);
			}
			using (MainForm form = Run.Form("-authaccount", "mail", "-authtemplate", template))
			{
				Assert.Contains(message, Run.View(form).Text);
				// Besides the message, the error page must also carry the program's version line.
				Assert.Contains("This Version : 0.760", Run.View(form).Text);
			}
		}

		[Fact]
		public void EachWriterGivesAFileThatGetInputStreamReadsBack()
		{
			// The text is longer than one 8-byte DES block and has a non-ASCII letter, so both
			// padding and encoding are exercised.
			string text = "<accounts>some text, longer than one DES block, for zoë</accounts>";
			string plain = Path.Combine(Run.Home, "plain.txt");
			File.WriteAllText(plain, text);
			StreamHandler.cryptFile(plain, Path.Combine(Run.Home, "1.iea"));

			StreamWriter writer = new StreamWriter(StreamHandler.getOutputStream(Path.Combine(Run.Home, "2.iea")));
			writer.Write(text);
			writer.Flush();
			// closeOutStream takes no argument, so the stream from getOutputStream stays inside
			// StreamHandler until this call.
			StreamHandler.closeOutStream();

			// This route collects the text in memory; writeBuffer then writes it out to the named
			// file.
			writer = new StreamWriter(StreamHandler.getOutputBuffer());
			writer.Write(text);
			writer.Flush();
			StreamHandler.writeBuffer(Path.Combine(Run.Home, "3.iea"));

			foreach (string file in new string[] { "1.iea", "2.iea", "3.iea" })
			{
				// The file on disk must differ from the plain text, yet read back equal to it.
				Assert.NotEqual(text, File.ReadAllText(Path.Combine(Run.Home, file)));
				Assert.Equal(text, new StreamReader(StreamHandler.getInputStream(Path.Combine(Run.Home, file))).ReadToEnd());
			}
		}

		[Fact]
		public async Task VersionCheckReadsTheFirstLineServedOrGivesZero()
		{
			string proxy;
			// The served body has leading spaces and a second line, so the expected result shows
			// that only the first line is read and that it is trimmed.
			Task<string> request = Run.Serve(out proxy, "  0.800 \nsecond line\n");
			IWebProxy before = WebRequest.DefaultWebProxy;
			try
			{
				// What http_proxy does for a user: every host is asked through the server here.
				WebRequest.DefaultWebProxy = new WebProxy(proxy);
				Assert.Equal("0.800", VersionCheck.getCurrentVersion());
				// A request sent through a proxy carries the full URL, so this checks that
				// VersionUrl is the address asked for.
				Assert.Equal("GET " + SuiteGlobals.VersionUrl + " HTTP/1.1", await request);

				// Serve answers one request only, so now nothing answers.
				Assert.Equal("0", VersionCheck.getCurrentVersion());
			}
			finally
			{
				WebRequest.DefaultWebProxy = before;
			}
		}
	}
}
