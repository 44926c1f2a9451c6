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
	/// Enumeration: BrowserCommandStates
	/// </summary>
	public enum BrowserCommandStates
	{
		/// <summary>
		/// The value is 0x0FFFFFFF, set apart from the single command values below.
		/// </summary>
		UpdateCommands = 268435455,

		NavigateForward = 1, 

		NavigateBack = 2, 
	};
}
