/*
 * Event argument classes carry data from a browser control's events to handlers: navigation URLs,
 * title and status text, progress counts, command state, property names and a context-menu
 * location. Most keep their constructor values in private fields exposed through get-only
 * properties. The two cancel variants derive from CancelEventArgs, so a handler can set Cancel.
 * The URL-translation args let a handler replace the URL through the settable TranslatedUrl.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace System.Windows.Forms.Html
{
	public class BrowserNavigateEventArgs : EventArgs
	{
		private string url;
		public BrowserNavigateEventArgs( string url )
		{
			this.url = url;
		}
		public string Url
		{
			get { return url; }
		}
	}	

	/// <summary>
	/// Setting Cancel to true stops the navigation to Url.
	/// </summary>
	public class BrowserNavigateCancelEventArgs : CancelEventArgs
	{
		private string url;
		/// <summary>
		/// The cancel argument becomes the initial Cancel value through the CancelEventArgs base
		/// constructor.
		/// </summary>
		public BrowserNavigateCancelEventArgs( string url, bool cancel ) : base( cancel )
		{
			this.url = url;
		}
		public string Url
		{
			get { return url; }
		}
	}

	public class BrowserTranslateUrlEventArgs : BrowserNavigateEventArgs 
	{
		private string translatedUrl;
		public string TranslatedUrl
		{
			get { return translatedUrl; }
			set { translatedUrl = value; }
		}
		public BrowserTranslateUrlEventArgs( string url ) : base( url )
		{
			// TranslatedUrl starts equal to the original URL, so a handler that sets nothing
			// leaves the URL unchanged.
			translatedUrl = url;
		}
	}

	public class TitleChangeEventArgs : EventArgs
	{
		private string title;
		public string Title
		{
			get { return title; }
		}
		public TitleChangeEventArgs( string title )
		{
			this.title = title;
		}
	}

	public class StatusChangeEventArgs : EventArgs
	{
		private string status;
		public string Status
		{
			get { return status; }
		}
		public StatusChangeEventArgs( string status )
		{
			this.status = status;
		}
	}	

	public class ProgressChangeEventArgs : EventArgs
	{
		private int progress;
		private int progressMax;
		public int Progress
		{
			get { return progress; }
		}
		public int ProgressMax 
		{
			get { return progressMax; }
		}
		/// <summary>
		/// Both values are stored as given, with no check that progress lies within zero to
		/// progressMax or that progressMax is non-zero.
		/// </summary>
		public ProgressChangeEventArgs( int progress, int progressMax )
		{
			this.progress = progress;
			this.progressMax = progressMax;
		}
	}
	public class CommandStateChangeEventArgs : EventArgs
	{
		private BrowserCommandStates commandState;
		private bool enable;
		public bool Enable
		{
			get { return enable; }
		}
		public BrowserCommandStates CommandState
		{
			get { return commandState; }
		}
		/// <summary>
		/// The raw integer code maps this way: 1 gives NavigateForward and 2 gives NavigateBack.
		/// Any other value, such as 0 or -1, keeps the UpdateCommands default.
		/// </summary>
		public CommandStateChangeEventArgs( int commandState, bool enable )
		{
			this.enable = enable;
			this.commandState = BrowserCommandStates.UpdateCommands;
			if( commandState == 1 )
			{
				this.commandState = BrowserCommandStates.NavigateForward;
			}
			else if( commandState == 2 )
			{
				this.commandState = BrowserCommandStates.NavigateBack;
			}
		}
	}
	public class PropertyChangeEventArgs : EventArgs
	{
		private string property;
		public string Property 
		{
			get { return property; }
		}
		public PropertyChangeEventArgs( string property )
		{
			this.property = property;
		}
	}

	public class BrowserContextMenuCancelEventArgs : CancelEventArgs
	{
		private Point location;
		/// <summary>
		/// As with the navigate-cancel args, cancel seeds the initial Cancel state.
		/// </summary>
		public BrowserContextMenuCancelEventArgs( Point location, bool cancel ) : base( cancel )
		{
			this.location = location;
		}


		public Point Location
		{
			get { return location; }
		}	
	}
}
