// Stand-in for the browser engine (Internet Explorer's WebBrowser ActiveX) that HtmlControl hosted on
// Windows: under Mono no ActiveX and no browser engine run. It loads a page (http through WebRequest,
// file: URLs and local paths), reports status text and progress, hands the HTML back and shows the
// page's text, tags dropped, in a read-only text view. No layout, scripts or images.
namespace BrowserEngine
{
	using System;
	using System.IO;
	using System.Net;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Text.RegularExpressions;

	public class PageView : TextBox
	{
		public event Action<string> StatusText;
		public event Action<int, int> Progress;

		public PageView()
		{
			Multiline = true;
			ReadOnly = true;
			BackColor = SystemColors.Window;
			Dock = DockStyle.Fill;
			// Mono's text box has no right-click menu of its own; a browser's has Copy and Select All.
			ContextMenu = new ContextMenu(new MenuItem[] { new MenuItem("Copy", delegate { Copy(); }), new MenuItem("Select All", delegate { SelectAll(); }) });
		}

		// Gives the page's HTML; a page that cannot be loaded gives a page with the error's message.
		public string Load(string url)
		{
			try
			{
				Uri uri;
				if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				{
					uri = new Uri(Path.GetFullPath(url));
				}
				OnStatusText("Opening " + uri.AbsoluteUri);
				WebResponse response = WebRequest.Create(uri).GetResponse();
				int progressMax = (int)Math.Max(0, response.ContentLength);
				MemoryStream page = new MemoryStream();
				Stream stream = response.GetResponseStream();
				byte[] buffer = new byte[4096];
				int read;
				while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					page.Write(buffer, 0, read);
					OnProgress((int)page.Length, progressMax);
				}
				response.Close();
				page.Position = 0;
				return new StreamReader(page, true).ReadToEnd();
			}
			catch (Exception e)
			{
				return "<html><head><title>Page not available</title></head><body>" + WebUtility.HtmlEncode(e.Message) + "</body></html>";
			}
			finally
			{
				OnStatusText("Done");
				OnProgress(-1, 0);
			}
		}

		// Shows the page's text: head, title, scripts, styles, comments and tags dropped, line breaks kept.
		public void ShowPage(string html)
		{
			string text = Regex.Replace(html, @"<!--.*?-->|<(head|title|script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"\s+", " ");
			text = Regex.Replace(text, @"<(br|hr|/p|/div|/tr|/li|/h\d|/table)\b[^>]*>", "\r\n", RegexOptions.IgnoreCase);
			text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
			Text = Regex.Replace(text, @" *\r\n *", "\r\n").Trim();
			Select(0, 0);
		}

		private void OnStatusText(string status)
		{
			if (StatusText != null)
			{
				StatusText(status);
			}
		}

		private void OnProgress(int progress, int progressMax)
		{
			if (Progress != null)
			{
				Progress(progress, progressMax);
			}
		}
	}
}
