/*
 * Wraps a read-only page view in a panel and gives it a browser's surface: the view's status text,
 * progress and key events are raised again as this control's own events. The Html setter is the
 * single path for showing a page. It stores the text, hands it to the view and raises TitleChanged
 * when the extracted title differs. Body and Navigate both end by assigning Html, so they get the
 * same display and title handling.
 */
using System;
using System.Net;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using BrowserEngine;

namespace System.Windows.Forms.Html
{
	/// <summary>
	/// The browser control. On Windows it hosted Internet Explorer's WebBrowser ActiveX; here it hosts
	/// the PageView stand-in from stubs/.
	/// </summary>
	public class HtmlControl : Panel, ISupportInitialize
	{
		private PageView view = new PageView();
		/// <summary>
		/// Holds the view's original menu so that ContextMenuEnabled can restore it and can tell,
		/// by reference, whether it is in place.
		/// </summary>
		private ContextMenu viewMenu;
		private string html = "";
		/// <summary>
		/// Starts as null, so the first Html assignment always raises TitleChanged, even for a page
		/// without a title, whose title is "".
		/// </summary>
		private string title;

		public event BrowserNavigateCancelEventHandler BeforeNavigate;
		public event BrowserTitleChangeEventHandler TitleChanged;
		public event BrowserStatusTextChangedEventHandler StatusTextChanged;
		public event BrowserProgressChangedEventHandler ProgressChanged;
		public event BrowserTranslateUrlEventHandler TranslateUrl;
		public event KeyEventHandler TranslateAccelerator;

		public HtmlControl()
		{
			viewMenu = view.ContextMenu;
			Controls.Add(view);
			view.StatusText += delegate( string status )
			{
				if( StatusTextChanged != null ) StatusTextChanged( this, new StatusChangeEventArgs( status ) );
			};
			view.Progress += delegate( int progress, int progressMax )
			{
				if( ProgressChanged != null ) ProgressChanged( this, new ProgressChangeEventArgs( progress, progressMax ) );
			};
			// A key that a handler marks Handled goes no further.
			view.KeyDown += delegate( object sender, KeyEventArgs e )
			{
				if( TranslateAccelerator != null ) TranslateAccelerator( this, e );
				if( e.Handled ) e.SuppressKeyPress = true;
			};
		}

		public bool AllowInPlaceNavigation { get; set; }
		public bool FlatScrollBars { get; set; }
		public bool ScriptEnabled { get; set; }
		public object ScriptObject { get; set; }
		public AxHost.State OcxState { get; set; }

		public bool ScrollBarsEnabled
		{
			get { return view.ScrollBars != ScrollBars.None; }
			// Setting true always gives vertical scroll bars only, while the getter reports true
			// for any setting other than None.
			set { view.ScrollBars = value ? ScrollBars.Vertical : ScrollBars.None; }
		}

		public bool Border3d
		{
			get { return view.BorderStyle == BorderStyle.Fixed3D; }
			set { view.BorderStyle = value ? BorderStyle.Fixed3D : BorderStyle.None; }
		}

		public bool ContextMenuEnabled
		{
			get { return view.ContextMenu == viewMenu; }
			// Disabling swaps in a fresh empty menu, so the getter stays false until the saved
			// menu is put back.
			set { view.ContextMenu = value ? viewMenu : new ContextMenu(); }
		}

		/// <summary>
		/// The whole document; setting it shows it, and TitleChanged follows a new title.
		/// </summary>
		public string Html
		{
			get { return html; }
			set
			{
				html = value == null ? "" : value;
				view.ShowPage( html );
				// Singleline lets a title span lines, and the lazy group stops at the first
				// closing tag; "<TITLE> A &amp; B </TITLE>" gives "A & B".
				Match match = Regex.Match( html, @"<title[^>]*>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase );
				string newTitle = match.Success ? WebUtility.HtmlDecode( match.Groups[1].Value.Trim() ) : "";
				if( newTitle != title )
				{
					title = newTitle;
					if( TitleChanged != null ) TitleChanged( this, new TitleChangeEventArgs( title ) );
				}
			}
		}

		/// <summary>
		/// The document's body; with no body tag, the whole document.
		/// </summary>
		public string Body
		{
			get
			{
				Group body = BodyGroup();
				return body.Success ? body.Value : html;
			}
			set
			{
				Group body = BodyGroup();
				// Splices the new content between the body tags. For "<body>x</body>", Index 6 and
				// Length 1 give "<body>" + value + "</body>"; with no body tag, value replaces the
				// whole document.
				Html = body.Success ? html.Substring( 0, body.Index ) + value + html.Substring( body.Index + body.Length ) : value;
			}
		}

		private Group BodyGroup()
		{
			// The alternative with $ lets an unclosed body run to the end of the text; with no
			// body tag at all, Success is false.
			return Regex.Match( html, @"<body[^>]*>(.*?)(?:</body\s*>|$)", RegexOptions.Singleline | RegexOptions.IgnoreCase ).Groups[1];
		}

		/// <summary>
		/// TranslateUrl may rewrite the address, BeforeNavigate may cancel; then the engine loads the page.
		/// </summary>
		public void Navigate( string url )
		{
			BrowserTranslateUrlEventArgs translate = new BrowserTranslateUrlEventArgs( url );
			if( TranslateUrl != null ) TranslateUrl( this, translate );
			BrowserNavigateCancelEventArgs before = new BrowserNavigateCancelEventArgs( translate.TranslatedUrl, false );
			if( BeforeNavigate != null ) BeforeNavigate( this, before );
			if( !before.Cancel )
			{
				// Load returns an error page rather than throwing, so Html is assigned and the
				// title updated even when loading fails.
				Html = view.Load( before.Url );
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
