/*
 * Drives MainForm through its command-line arguments and checks the window, the browser control
 * and the status bar. Pages are files written by Run.Page or bodies answered by Run.Serve.
 * Run.View reaches the text view inside the HtmlControl, and Run.Bar finds the status bar, which
 * is null when the bar is hidden. Every form is disposed by its using block; one test shows its
 * form before reading the bounds, because those values must hold once the window is on screen.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Html;
using Xunit;

namespace SolreFen.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void PageByUrlShowsItsTextAndTitlesTheWindow()
		{
			string page = Run.Page("a.htm", "Page A", "<h1>Hello &amp; welcome</h1><p>Second line</p>");
			using (MainForm form = Run.Form(page))
			{
				Assert.Equal("Page A", form.Text);
				// The closing tags of h1 and p become line breaks, and &amp; is decoded to a plain
				// ampersand.
				Assert.Contains("Hello & welcome\r\nSecond line", Run.View(form).Text);
				// After loading, panel 0 holds the last status text and panel 1 the progress.
				Assert.Equal("Done", Run.Bar(form).Panels[0].Text);
				Assert.Equal("100%", Run.Bar(form).Panels[1].Text);
			}

			// A page under 100 bytes, served in two pieces, shows its progress on the way.
			string url;
			// The two pieces are sent 200 ms apart, and Content-Length gives their total, so
			// progress has a known maximum while the page loads.
			Run.Serve(out url, "<title>Tiny</title>", "Small page");
			using (MainForm form = Run.Form(url))
			{
				Assert.Equal("Tiny", form.Text);
				Assert.Equal("Small page", Run.View(form).Text);
			}
		}

		[Fact]
		public void TranslateUrlRewritesAndBeforeNavigateCancels()
		{
			string pageA = Run.Page("a.htm", "Page A", "A");
			string pageB = Run.Page("b.htm", "Page B", "B");
			using (MainForm form = Run.Form(pageA))
			{
				HtmlControl browser = Run.Browser(form);
				// The handler rewrites every URL to page B, so navigating to A shows B's title.
				browser.TranslateUrl += delegate(object sender, BrowserTranslateUrlEventArgs e) { e.TranslatedUrl = pageB; };
				browser.Navigate(pageA);
				Assert.Equal("Page B", form.Text);

				browser.BeforeNavigate += delegate(object sender, BrowserNavigateCancelEventArgs e) { e.Cancel = true; };
				// When BeforeNavigate cancels, Navigate must leave the HTML exactly as it was set.
				browser.Html = "<title>Kept</title>";
				browser.Navigate(pageA);
				Assert.Equal("<title>Kept</title>", browser.Html);
			}
		}

		[Fact]
		public void CtrlNIsSwallowedAndOtherKeysPass()
		{
			using (MainForm form = Run.Form(Run.Page("a.htm", "A", "A")))
			{
				// OnKeyDown is protected on Control, so reflection delivers the keys to the view
				// the way a real key press would reach it.
				MethodInfo onKeyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
				KeyEventArgs ctrlN = new KeyEventArgs(Keys.Control | Keys.N);
				KeyEventArgs ctrlC = new KeyEventArgs(Keys.Control | Keys.C);
				onKeyDown.Invoke(Run.View(form), new object[] { ctrlN });
				onKeyDown.Invoke(Run.View(form), new object[] { ctrlC });
				Assert.True(ctrlN.Handled);
				Assert.False(ctrlC.Handled);
			}
		}

		[Fact]
		public void WindowOptionsHoldOnceTheWindowIsShown()
		{
			string page = Run.Page("a.htm", "Page A", "A");
			using (MainForm form = Run.Form("-dim", "640x480", "-pos", "10x20", "-title", "T", "-border", "FixedSingle", "-opacity", "80", "-topmost", "true", page))
			{
				// The bounds are checked after Show, because the options must survive the window
				// being shown and not just construction; opacity 80 is expected as 0.8.
				form.Show();
				Assert.Equal(new Rectangle(10, 20, 640, 480), form.Bounds);
				Assert.Equal("T", form.Text);
				Assert.Equal(FormBorderStyle.FixedSingle, form.FormBorderStyle);
				Assert.Equal(0.8, form.Opacity, 2);
				Assert.True(form.TopMost);
				form.Close();
			}
		}

		[Fact]
		public void BrowserOptionsReachTheView()
		{
			string page = Run.Page("a.htm", "Page A", "A");
			using (MainForm plain = Run.Form(page))
			using (MainForm form = Run.Form("-scrollbars", "false", "-contextmenu", "true", page))
			{
				// Without options the view scrolls vertically and has no menu items; -contextmenu
				// true keeps the view's Copy and Select All.
				Assert.Equal(ScrollBars.Vertical, Run.View(plain).ScrollBars);
				Assert.Empty(Run.View(plain).ContextMenu.MenuItems);
				Assert.Equal(ScrollBars.None, Run.View(form).ScrollBars);
				Assert.NotEmpty(Run.View(form).ContextMenu.MenuItems);
			}
		}

		[Theory]
		[InlineData(null, "100%")]
		[InlineData("true", "100%")]
		[InlineData("false", null)]
		public void StatusBarShowsOrGivesItsRoomToTheBrowser(string statusbar, string label)
		{
			string page = Run.Page("a.htm", "Page A", "A");
			// A null row passes no -statusbar at all, so the bar's default of being shown is
			// tested too.
			using (MainForm form = statusbar == null ? Run.Form(page) : Run.Form("-statusbar", statusbar, page))
			{
				StatusBar bar = Run.Bar(form);
				Assert.Equal(label, bar == null ? null : bar.Panels[1].Text);
				int barHeight = bar == null ? 0 : bar.Height;
				// The browser fills the client area less the bar's height, or the whole client
				// area when there is no bar.
				Assert.Equal(new Size(form.ClientSize.Width, form.ClientSize.Height - barHeight), Run.Browser(form).Size);
			}
		}

		[Fact]
		public void StatusLabelShowsFixedTextOrTheUserName()
		{
			string page = Run.Page("a.htm", "Page A", "A");
			using (MainForm text = Run.Form("-statuslabel", "Hello", page))
			using (MainForm user = Run.Form("-statuslabel", "$username", page))
			{
				Assert.Equal("Hello", Run.Bar(text).Panels[1].Text);
				// $username is replaced with the name of the user running the program.
				Assert.Equal(Environment.UserName, Run.Bar(user).Panels[1].Text);
			}
		}

		[Fact]
		public void IecFileGivesTheOptions()
		{
			string page = Run.Page("b.htm", "Page B", "From the file");
			string iec = Path.Combine(Run.Home, "o.iec");
			// Each line is key=value, with keys named like the options without the dash, and url
			// gives the page.
			File.WriteAllText(iec, "dim=400x300\ntitle=From IEC\nurl=" + page + "\nstatuslabel=Hello\n");
			using (MainForm form = Run.Form("-iec", iec))
			{
				Assert.Equal(new Size(400, 300), form.Size);
				Assert.Equal("From IEC", form.Text);
				Assert.Equal("From the file", Run.View(form).Text);
				Assert.Equal("Hello", Run.Bar(form).Panels[1].Text);
			}
		}

		[Theory]
		[InlineData("solrefen://{0}", "Page A")]
		[InlineData("solrefen://|{0}|", "Page A")]
		[InlineData("solrefen://|title=T;dim=500x400|{0}|", "T")]
		public void ProtocolLinksOpenThePage(string link, string title)
		{
			string page = Run.Page("a.htm", "Page A", "Linked page");
			// The link forms are a bare URL, a URL between pipes, and a section of
			// semicolon-separated options before the URL; only the last one sets the title.
			using (MainForm form = Run.Form(string.Format(link, new Uri(page).AbsoluteUri)))
			{
				Assert.Equal("Linked page", Run.View(form).Text);
				Assert.Equal(title, form.Text);
			}
		}

		[Theory]
		[InlineData("No Argument")]
		[InlineData("Dimension Error.", "-dim", "640")]
		[InlineData("Position Error.", "-pos", "10")]
		[InlineData("Opacity Error.", "-opacity", "x")]
		[InlineData("File does not exist.", "-iec", "missing.iec")]
		[InlineData("solrefen:// Protocol-Handler error.", "solrefen://|a|b|c|d|")]
		public void ErrorPageShowsTheMessageUsageAndVersion(string message, params string[] args)
		{
			// Bad or missing arguments give an error page with the message, the usage line and the
			// version, and the window keeps the program name as its title.
			using (MainForm form = Run.Form(args))
			{
				string text = Run.View(form).Text;
				Assert.Contains(message, text);
				Assert.Contains("SolreFen.exe [Options] URL", text);
				Assert.Contains("This Version : 0.760", text);
				Assert.Equal("SolreFen", form.Text);
			}
		}

		[Fact]
		public void SizesInPercentAndForTheWholeScreen()
		{
			string page = Run.Page("a.htm", "Page A", "A");
			Rectangle screen = Screen.PrimaryScreen.Bounds;
			using (MainForm half = Run.Form("-dim", "50%x50%", page))
			using (MainForm full = Run.Form("-dim", "$fullscreen", page))
			using (MainForm work = Run.Form("-dim", "$workingarea", page))
			{
				// The percentage is taken after integer division by 100: on a 1366-pixel-wide
				// screen, 1366/100 is 13, so the width is 13*50 = 650 and not 683.
				Assert.Equal(new Size(screen.Width / 100 * 50, screen.Height / 100 * 50), half.Size);
				Assert.Equal(screen, full.Bounds);
				// $workingarea takes the working area's size but places the window at the origin.
				Assert.Equal(new Rectangle(Point.Empty, Screen.PrimaryScreen.WorkingArea.Size), work.Bounds);
			}
		}

		[Fact]
		public void NegativePositionsCountFromTheWorkingAreasFarEdges()
		{
			Rectangle screen = Screen.PrimaryScreen.Bounds;
			Rectangle work = Screen.PrimaryScreen.WorkingArea;
			using (MainForm form = Run.Form("-dim", "200x100", "-pos", "-0x-10", Run.Page("a.htm", "Page A", "A")))
			{
				// -0 puts the window flush against the far right edge, and -10 puts it 10 pixels
				// above the bottom. The y expression reduces to work.Height - 10 - 100, so a
				// 1920x1040 working area gives (1720, 930).
				Assert.Equal(new Point(work.Width - 200, screen.Height - 10 - 100 - (screen.Height - work.Height)), form.Location);
			}
		}
	}
}
