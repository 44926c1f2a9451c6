using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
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

		// Answers one request on 127.0.0.1, the body sent in the pieces given, a moment apart; gives the
		// server's address, and the request's first line once it has answered.
		public static Task<string> Serve(out string address, params string[] pieces)
		{
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			address = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/";
			return Task.Run(delegate
			{
				using (TcpClient client = server.AcceptTcpClient())
				{
					server.Stop();
					NetworkStream stream = client.GetStream();
					string line = new StreamReader(stream).ReadLine();
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + string.Concat(pieces).Length + "\r\n\r\n");
					stream.Write(head, 0, head.Length);
					foreach (string piece in pieces)
					{
						byte[] body = Encoding.ASCII.GetBytes(piece);
						stream.Write(body, 0, body.Length);
						Thread.Sleep(200);
					}
					return line;
				}
			});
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
