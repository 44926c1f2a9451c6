/*
 * Declares the delegate types for the HTML control's events, each taking a sender and an
 * event-specific argument object, plus an enumeration of browser command states.
 */
using System;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Html;

namespace System.Windows.Forms.Html 
{
	/// <summary>
	/// Event Delegate: BrowserCommandStateChangedEventHandler
	/// </summary>
	public delegate void BrowserCommandStateChangedEventHandler(object sender, CommandStateChangeEventArgs e);

	/// <summary>
	/// MainForm attaches handlers of these five types to the control's navigate, title, status, URL
	/// and progress events.
	/// </summary>
	public delegate void BrowserNavigateCancelEventHandler(object sender, BrowserNavigateCancelEventArgs e);
	public delegate void BrowserTitleChangeEventHandler(object sender, TitleChangeEventArgs e);
	public delegate void BrowserStatusTextChangedEventHandler(object sender, StatusChangeEventArgs e);
	public delegate void BrowserTranslateUrlEventHandler(object sender, BrowserTranslateUrlEventArgs e);
	public delegate void BrowserProgressChangedEventHandler(object sender, ProgressChangeEventArgs e);

	/// <summary>
	/// Enumeration: BrowserCommandStates
	/// </summary>
	public enum BrowserCommandStates
	{
		UpdateCommands = 268435455,

		NavigateForward = 1, 

		NavigateBack = 2, 
	};
}
