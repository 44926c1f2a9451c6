namespace SolreFen {
	using System;
	using System.IO;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Html;
	using System.Resources;
	using System.Reflection;

	using Microsoft.Win32;
	using SolreFen.SolreFenGlobals;

	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form {

		/// <summary>
		/// Version text printed in the footer of every usage page, and compared as a number with
		/// the remote version when the version check runs.
		/// </summary>
		private string DAVERSION = SuiteGlobals.Version;
		/// <summary>
		/// While false, the page footer prints the local version without asking VersionCheck for
		/// the current one.
		/// </summary>
		private bool doVersionCheck = false;
		/// <summary>
		/// Window geometry; 800 by 600 applies when -dim is not given, and the position is only
		/// applied once daFramePos is set by -pos or by a -dim keyword.
		/// </summary>
		private int daPosX = 0, daPosY = 0, daWidth = 800, daHeight = 600;
		/// <summary>
		/// Fraction derived from -opacity divided by 100, e.g. "80" gives 0.8.
		/// </summary>
		private double doubleFrameOpacity = 0;
		/// <summary>
		/// Raw option values as read from the arguments; null means the option was absent, which is
		/// how the constructor decides whether to change each setting.
		/// </summary>
		private string daErrorType, daTargetUrl, daFramePos, daBorderStyle, daScrollBarEnabled, daStatusBarEnabled, daStatusBarLink,
		daStatusLabelContent, daTitle, daFrameOpacity, daTopmost, daAuthAccount, daAuthTemplate, daContextMenuEnabled = null;

		private HtmlControl daControl;
		private System.Windows.Forms.StatusBar statusBar1;
		/// <summary>
		/// Springs to fill the bar and shows navigation status text from the control.
		/// </summary>
		private System.Windows.Forms.StatusBarPanel browserStatus;
		/// <summary>
		/// Fixed-width right panel that shows load progress, the user name or a static text, chosen
		/// in doInitStatusLabel.
		/// </summary>
		private System.Windows.Forms.StatusBarPanel statusLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Handlers are attached before parsing so that title, status and progress events from the
		/// first navigation are caught. If parsing fails, nothing below the parse call runs and the
		/// window keeps the size doPrintError gave it.
		/// </summary>
		public MainForm(string[] args) {

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Mono's default font is wider than the designer's, and autoscaling would widen the
			// window past the size that -dim asks for.
			this.AutoScaleMode = AutoScaleMode.None;
			daControl.BeforeNavigate += new BrowserNavigateCancelEventHandler(daControl_BeforeNavigate);
			daControl.TitleChanged += new BrowserTitleChangeEventHandler(daControl_TitleChanged);
			daControl.StatusTextChanged += new BrowserStatusTextChangedEventHandler(daControl_StatusChanged);
			daControl.TranslateAccelerator += new KeyEventHandler(daControl_TranslateAccelerator);
			daControl.TranslateUrl += new BrowserTranslateUrlEventHandler(daControl_TranslateUrl);

			// if arguments are available
			if (doParseArgs(args)) {

				if (daTitle != null) {
					this.Text = daTitle;
				}

				// Any value other than exactly "true" turns TopMost off.
				if (daTopmost != null) {
					if ("true".Equals(daTopmost)) {
						this.TopMost = true;
					} else {
						this.TopMost = false;
					}
				}

				// daFrameOpacity is only kept after its numeric conversion succeeded, so
				// doubleFrameOpacity already holds the fraction here.
				if (daFrameOpacity != null) {
					this.Opacity = doubleFrameOpacity;
				}

				// Bounds is set after the border style, so the outer size ends at daWidth by
				// daHeight whichever frame is in use; the ClientSize values read below come from
				// that result.
				doChangeBorderStyle();
				this.Bounds = new Rectangle(0, 0, daWidth, daHeight);

				if (daScrollBarEnabled != null) {

					// Any value other than "true" disables the scrollbars.
					if ("true".Equals(daScrollBarEnabled)) {
						daControl.ScrollBarsEnabled = true;
					} else {
						daControl.ScrollBarsEnabled = false;
					}
				}

				if (daStatusBarEnabled != null) {

					// Only the exact value "false" hides the status bar; any other value shows it,
					// the same as leaving the option out.
					if ("false".Equals(daStatusBarEnabled)) {
						// With the bar gone, the browser takes the whole client area.
						daControl.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);

						// hide StatusBar
						this.Controls.Remove(statusBar1);
					} else {
						doInitStatusLabel();

						// The browser fills the client area above the status bar.
						daControl.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - statusBar1.Height);

						// A click on either panel then asks whether to open daStatusBarLink.
						if (daStatusBarLink != null) {
							statusBar1.PanelClick += new StatusBarPanelClickEventHandler(statusBar1_PanelClick);
							statusBar1.Cursor = Cursors.Hand;
						}
					}
				} else {

					// set StatusBar init
					daControl.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - statusBar1.Height);
					// Default when -statusbar is absent: the same layout as an explicit non-false
					// value.
					doInitStatusLabel();

					if (daStatusBarLink != null) {
						statusBar1.PanelClick += new StatusBarPanelClickEventHandler(statusBar1_PanelClick);
						statusBar1.Cursor = Cursors.Hand;
					}
				}

				// daFramePos holds an "x" here: parsing rejected values without one, and the -dim
				// keywords set "0x0".
				if (daFramePos != null) {

					// position
					int sepIndex = daFramePos.IndexOf("x");
					// Splits at the first "x": "100x50" gives "100" and "50", "-10x-20" gives
					// "-10" and "-20".
					string daX = daFramePos.Substring(0, sepIndex);
					string daY = daFramePos.Substring(sepIndex + 1);

					// A non-numeric part makes Convert.ToInt32 throw; the empty catch then leaves
					// the form's default start position.
					try {
						bool negativeX = false;
						bool negativeY = false;

						// The sign is noted because a negative value is an offset from the right
						// or bottom edge, not from the left or top.
						if (daX.StartsWith("-")) {
							negativeX = true;
						}

						if (daY.StartsWith("-")) {
							negativeY = true;
						}

						daPosX = Convert.ToInt32(daX);
						daPosY = Convert.ToInt32(daY);

						// for multiple monitors... it's a bad hack i think
						if (negativeX == true) {
							// With a 1920-wide screen, a taskbar taking 40 pixels of width, width
							// 800 and x "-10": 1920 - 10 - 800 - 40 = 1070, so the right edge sits
							// 10 pixels inside the working area.
							daPosX = Screen.PrimaryScreen.Bounds.Width + daPosX - daWidth -(Screen.PrimaryScreen.Bounds.Width-Screen.PrimaryScreen.WorkingArea.Width);
						}

						if (negativeY == true) {
							daPosY = Screen.PrimaryScreen.Bounds.Height + daPosY - daHeight - (Screen.PrimaryScreen.Bounds.Height-Screen.PrimaryScreen.WorkingArea.Height);
						}

						// Clamping: a result below zero becomes 0, and a start beyond the primary
						// screen's width or height also resets to 0.
						if (daPosX < 0) { daPosX = 0; }
						if (daPosY < 0) { daPosY = 0; }

						if (daPosX > Screen.PrimaryScreen.Bounds.Width) { daPosX = 0; }
						if (daPosY > Screen.PrimaryScreen.Bounds.Height) { daPosY = 0; }

						// Manual start position is needed for Location to be used when the form
						// first appears.
						this.StartPosition = FormStartPosition.Manual;
						this.Location = new Point(daPosX, daPosY);
					} catch (Exception) {
						// nothing to do...
					}
				}

				if (daContextMenuEnabled != null) {
					// Only "true" enables the menu; otherwise it stays at the designer's false.
					if ("true".Equals(daContextMenuEnabled)) {
						daControl.ContextMenuEnabled = true;
					}
				}

				// show an auth error page if authentification is invalid ( have to do this before you navigate... )
				if (daAuthAccount != null && daAuthTemplate != null) {

					// When both auth options are given, the target URL is not opened here; the
					// handler's HTML, or an error page when it returns null, is appended instead.
					AuthHandler authHandler = new AuthHandler(daAuthAccount, daAuthTemplate);
					string authHtmlString = authHandler.getControlContent();

					if (authHtmlString != null) {
						// Appends to Html, which the designer set to an empty string.
						daControl.Html += authHtmlString;
					} else {
						doPrintError(authHandler.Error);
					}

				} else {
					// go to the destination url
					daControl.Navigate(daTargetUrl);
				}
			}
		}

		// parse commandline arguments
		private bool doParseArgs(string[] args) {

			// loop thru the args array from front to back
			if (args.Length == 0) {
				// no args, nothing to do
				daErrorType = "cmd";
				// Returning false makes the constructor skip every setting, leaving only the usage
				// page.
				doPrintError("No Argument");
				
				return false;
			}

			// check the last argument
			string lastArgument = args[args.Length - 1];

		  /*
			* Protocol Handling
			*/
			if (lastArgument.StartsWith("solrefen://")) {
				// handle protocol
				daErrorType = "proto";
				
				string cleanedLastArgument = lastArgument.Substring("solrefen://".Length);
				char[] charSep = {'|'};

				// split cleaned last argument...
				string[] splitResult = cleanedLastArgument.Split(charSep);
				string theOptions = null;

				switch (splitResult.Length) {
					case 1:
						// just an url
						daTargetUrl = splitResult[0];
						return true;
					// "|url|" splits into three parts with the URL in the middle.
					case 3:
						// some other options
						daTargetUrl = splitResult[1];
						return true;
					// After rebuilding, the break falls out of the switch into the command-line
					// handling below, which parses the new array as if typed.
					case 4:
						// url && options
						theOptions = splitResult[1];
						daTargetUrl = splitResult[2];

						// create a new args array
						args = rebuildArgsFromHandlerString(theOptions, daTargetUrl);
						break;
					// Any other count, such as two parts from a single bar, is rejected with the
					// usage page.
					default:
						string message = "solrefen:// Protocol-Handler error. <br>";
						doPrintError(message);

						return false;
				}

			} else {
				// handle command line
				daErrorType = "cmd";

			}

		  /*
			* Commandline Handling
			*/
			
			// the last argument stands for the url
			daTargetUrl = args[args.Length - 1];

			// daTargetUrl defaults to the last element and -url overrides it. Every element is
			// tested as an option name, and each option reads its value from the next element.
			// Later options overwrite earlier ones, so a -pos after "-dim $fullscreen" replaces
			// its "0x0", while a -pos before it is lost.
			for (int args_index = 0; args_index < args.Length; args_index++) {

				string daArgument = args[args_index];

				switch (daArgument) {
				
					// "-url"
					case "-url":
						daTargetUrl = args[args_index + 1];
						break;

					// "-iec"
					case "-iec":
						string daIecFile = args[args_index + 1];
						daErrorType = "file";

						// The file's options take over: parsing restarts on them and that result
						// is returned, so options after -iec are not read, while fields set by
						// options before it keep their values.
						string[] iecOptions = loadIecFile(daIecFile);
						
						if (iecOptions != null) {
							return doParseArgs(iecOptions);
						} else {
							// errors occurred....
							return false;
						}

					// "-dim"
					case "-dim":
						string daDimension = args[args_index + 1];

						// this.Size doesn't work
						// fullscreen?
						if ("$fullscreen".Equals(daDimension)) {
							Rectangle psize = Screen.PrimaryScreen.Bounds;

							daWidth = psize.Width;
							daHeight = psize.Height;

							daFramePos = "0x0";
							daPosX = daPosY = 0;

							break;
						}

						// working area?
						if ("$workingarea".Equals(daDimension)) {
							Rectangle psize = Screen.PrimaryScreen.WorkingArea;

							daWidth = psize.Width;
							daHeight = psize.Height;

							daFramePos = "0x0";
							daPosX = daPosY = 0;

							break;
						}

						// "1024x768" splits at the first "x"; a value without an "x" is rejected.
						int pxIndex = daDimension.IndexOf("x");
						
						// missing multiplier
						if (pxIndex < 0) {
							daErrorType = "plain";
							doPrintError("Dimension Error.");
								
							return false;
						}

						string daWidthStr = daDimension.Substring(0, pxIndex);
						string daHeightStr = daDimension.Substring(pxIndex + 1);

						// Any conversion failure, e.g. "abcx600", lands in the catch and rejects
						// the arguments.
						try {
							// A negative part falls back to the default 800 or 600.
							if (daWidthStr.StartsWith("-")) {
								daWidthStr = "800";
							}
							
							if (daHeightStr.StartsWith("-")) {
								daHeightStr = "600";
							}

							if (daWidthStr.IndexOf("%") < 0) {
								daWidth = Convert.ToInt32(daWidthStr);
							} else {
								int pWid = Convert.ToInt32(daWidthStr.Substring(0, daWidthStr.IndexOf("%")));
								// Percent of screen width, divided first in integers: 50% of 1366
								// is 1366 / 100 * 50 = 13 * 50 = 650.
								daWidth = Screen.PrimaryScreen.Bounds.Width / 100 * pWid;
							}

							if (daHeightStr.IndexOf("%") < 0) {
								daHeight = Convert.ToInt32(daHeightStr);
							} else {
								int pHei = Convert.ToInt32(daHeightStr.Substring(0, daHeightStr.IndexOf("%")));
								daHeight = Screen.PrimaryScreen.Bounds.Height / 100 * pHei;
							}

							// limit browser size
							if (daWidth > Screen.PrimaryScreen.Bounds.Width) { daWidth = Screen.PrimaryScreen.Bounds.Width; }
							// Like the width above, the height is capped at the primary screen's
							// height.
							if (daHeight > Screen.PrimaryScreen.Bounds.Height) { daHeight = Screen.PrimaryScreen.Bounds.Height; }
						} catch (Exception) {
							daErrorType = "plain";
							doPrintError("Dimension Error.");
								
							return false;
						}
						break;

					// "-pos"
					case "-pos":
						daFramePos = args[args_index + 1];

						// Only the "x" is checked here; the numbers are converted in the
						// constructor, where bad ones are ignored.
						if (daFramePos.IndexOf("x") < 0) {
							daErrorType = "plain";
							doPrintError("Position Error.");
								
							return false;
						}

						break;

					// "-border"
					case "-border":
						daBorderStyle = args[args_index + 1];

						break;

					// "-scrollbars"
					case "-scrollbars":
						daScrollBarEnabled = args[args_index + 1];

						break;

					// "-statusbar"
					case "-statusbar":
						daStatusBarEnabled = args[args_index + 1];

						break;

					// -statusbarlink
					case "-statusbarlink":
						daStatusBarLink = args[args_index + 1];
						
						break;
		
					// -statuslabel
					case "-statuslabel":
						daStatusLabelContent = args[args_index + 1];
						
						break;

					// -title
					case "-title":
						daTitle = args[args_index + 1];

						break;

					// -opacity
					case "-opacity":
						daFrameOpacity = args[args_index + 1];

						try {
							// The value is a whole percent: "75" gives 0.75, while "0.5" fails
							// Convert.ToInt32 and is rejected.
							double dFrameOp = Convert.ToInt32(daFrameOpacity);
							doubleFrameOpacity = dFrameOp / 100;
						} catch (Exception) {
							daErrorType = "plain";
							doPrintError("Opacity Error.");
								
							return false;
						}

						break;

					// -topmost
					case "-topmost":
						daTopmost = args[args_index + 1];
						
						break;

					// -authaccount
					case "-authaccount":
						// daAuthAccount and daAuthTemplate must both be set for the constructor to
						// take the auth path.
						daAuthAccount = args[args_index + 1];
						break;
					
					// -authtemplate
					case "-authtemplate":
						daAuthTemplate = args[args_index + 1];
						break;

					// -contextmenu
					case "-contextmenu":
						daContextMenuEnabled = args[args_index + 1];
						break;
				}
			}


			return true;
		}

		/// <summary>
		/// load arguments from an iec-file
		/// </summary>
		private string[] loadIecFile(string daIecFile) {

			string logMessage = daIecFile + "<br>";

			// open requested file
			FileInfo theFile = new FileInfo(daIecFile);
			// Pairs are collected so the result reads like a command line: a line "dim=640x480"
			// becomes "-dim", "640x480".
			ArrayList optionsList = new ArrayList();

			// exists file?
			if (theFile.Exists) {
				try {
					// open a file
					StreamReader theReader = theFile.OpenText();
				
					// parse the file
					string theString;
					while ((theString = theReader.ReadLine()) != null) {
						logMessage += theString + "<br>";

						int eqindex = theString.IndexOf("=");
						// eqindex > 1 needs a key of at least two characters before the '='; lines
						// without '=' or with a shorter key are skipped.
						if (eqindex > 1) {
							// write a '-' before the option
							optionsList.Add("-" + theString.Substring(0, eqindex));
							// write the arguments
							optionsList.Add(theString.Substring(eqindex + 1));
						}
					}

					// close file
					theReader.Close();
				} catch (Exception e) {
					// some error
					doPrintError("File Error. (" + e.Message + ")");
					// A read failure writes the usage page with the exception message and returns
					// null, which makes doParseArgs return false.
					return null;
				}

				// make string array
				string[] iecOptions = new string[optionsList.Count];
				int iecOptIndex = 0;
				foreach (object arg in optionsList) {
					iecOptions[iecOptIndex] = arg.ToString();
					iecOptIndex++;
				}

				// A file with no usable lines gives an empty array, which doParseArgs reports as
				// "No Argument".
				return iecOptions;
			}

			doPrintError("File does not exist. (" + daIecFile + ")");
			return null;
		}

		/// <summary>
		/// rebuild the options string to an options arg array
		/// </summary>
		private string[] rebuildArgsFromHandlerString(string theOptions, string theTargetUrl) {

			// build array
			char[] charSep = {';'};

			// "dim=780x720;pos=40x10" with target "t" becomes "-dim", "780x720", "-pos", "40x10",
			// "-url", "t".
			string[] splitString = theOptions.Split(charSep);
						
			ArrayList argList = new ArrayList();
							
			foreach (string opt in splitString) {
				int eqindex = opt.IndexOf("=");

				// Same key rule as in loadIecFile: keys shorter than two characters and parts
				// without '=' are dropped.
				if (eqindex > 1) {
					// write a '-' before the option
					argList.Add("-" + opt.Substring(0, eqindex));

					// write the arguments
					argList.Add(opt.Substring(eqindex + 1));
				}
			}

			// add target last
			argList.Add("-url");
			// The URL ends up both as the last element and as the explicit -url value.
			argList.Add(theTargetUrl);

			// make real string array
			string[] daArgs = new string[argList.Count];
			int daArgCounter = 0;
			
			foreach (object arg in argList) {
				daArgs[daArgCounter] = arg.ToString();
				daArgCounter++;
			}

			// return new args array
			return daArgs;
		}

	  /*
		* Change the border style
		*/
		private void doChangeBorderStyle() {
			// Names are matched exactly and case-sensitively; an absent option (null) or an
			// unknown name falls to the default, SizableToolWindow.
			switch (daBorderStyle) {
				case "Fixed3D":
					this.FormBorderStyle = FormBorderStyle.Fixed3D;
					break;
				case "FixedSingle":
					this.FormBorderStyle = FormBorderStyle.FixedSingle;
					break;
				case "FixedToolWindow":
					this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
					break;
				case "None":
					this.FormBorderStyle = FormBorderStyle.None;
					break;
				case "Sizable":
					this.FormBorderStyle = FormBorderStyle.Sizable;
					break;
				case "SizableToolWindow":
					this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
					break;
				default:
					this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
					break;
			}
		}

	  /*
		* Create the statusLabel
		*/
		private void doInitStatusLabel() {

			// With no -statuslabel the panel shows progress, the same as "$progress".
			if (daStatusLabelContent == null) {

				// show progress by default
				daControl.ProgressChanged += new BrowserProgressChangedEventHandler(daControl_ProgressChanged);
				statusLabel.Text = "";
				statusLabel.ToolTipText = "Progress";

			} else {

				switch (daStatusLabelContent) {
					case "$progress":
						// show progress
						daControl.ProgressChanged += new BrowserProgressChangedEventHandler(daControl_ProgressChanged);
						statusLabel.Text = "";
						statusLabel.ToolTipText = "Progress";
						break;

					case "$username":
						// show username
						statusLabel.ToolTipText = "Username";
						System.Security.Principal.WindowsIdentity winIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
					
						string fullUname = winIdentity.Name;
						int seppos = fullUname.IndexOf("\\");

						string username = fullUname.Substring(seppos+1);
					
						statusLabel.Text = username;
						break;

					default:
						// show static content
						statusLabel.Text = daStatusLabelContent;
						break;
				}
			}
		}

	  /*
		* printing an error page
		*/
		private void doPrintError(string messageStr) {

			// Page start shrinks the window and hides the status bar before any HTML is added;
			// since each part is appended to Html, start, message and end must run in this order.
			doPrintPageStart();

			// print the error message
			if (messageStr.Length > 3) {
				// The message is printed only when longer than three characters; shorter ones
				// leave just the usage text.
				daControl.Html += "<br><span style=\"font-size:16px; font-weight:bold; color: #F00000;\">" + messageStr + "</span>";
			}

			daControl.Html += "<br><hr size=\"1\" color=\"#cccccc\"><br><span style=\"font-size:16px; font-weight:bold; color: #000000;\">Usage :</span><br><br>";
			daControl.Html += "<span style=\"font-size:14px; font-weight:bold; color: #000000;\">SolreFen.exe [Options] URL</span><br>";
			daControl.Html += "<span style=\"font-size:14px; font-weight:bold; color: #000000;\">SolreFen.exe [Options] -url URL</span><br><br>";

			daControl.Html += "<span style=\"font-size:14px; font-weight:bold; color: #000000;\">SolreFen.exe -iec FILE</span><br><br>";

			daControl.Html += "<span style=\"font-size:14px; font-weight:bold; color: #000000;\">SolreFen.exe [Options] -authaccount foo -authtemplate bar</span><br><br>";

			// The three link forms match the one-, three- and four-part splits that doParseArgs
			// accepts.
			daControl.Html += "<span style=\"font-size:14px; font-weight:bold; color: #000000;\">solrefen://URL</span><br>";
			daControl.Html += "<span style=\"font-size:14px; font-weight:bold; color: #000000;\">solrefen://|URL|</span><br>";
			daControl.Html += "<span style=\"font-size:14px; font-weight:bold; color: #000000;\">solrefen://|Options|URL|</span><br><br>";

			doPrintPageEnd();
		}

	  /*
		* printing a page start
		*/
		private void doPrintPageStart() {

			// make the window smaller
			this.ClientSize = new Size(520, 360);
			// Both the client area and the control get a fixed 520 by 360, whatever -dim asked
			// for.
			daControl.Size = new Size(520, 360);

			daControl.ScrollBarsEnabled = false;
			this.Controls.Remove(statusBar1);


			daControl.Html += "<html><head><title>SolreFen</title>";
			daControl.Html += "<style type=\"text/css\"><!--\t";
			daControl.Html += " body, p, ul, li, .std { font-family: Verdana, Arial, Helvetica; font-size:10px; background-color: rgb(255,255,255); color: rgb(0,0,0); }";
			daControl.Html += " a{ color:#003399; font-family: Verdana, Arial, Helvetica; font-size:12px; text-decoration:none; background:transparent; }";
			daControl.Html += " a:hover{ color: #F00000; text-decoration:none; }";
			daControl.Html += " a.version{ color:#003399; font-family: Verdana, Arial, Helvetica; font-size:9px; text-decoration:underline; background:transparent; }";
			daControl.Html += " a.version:hover{ color: #000000; text-decoration:underline; background-color: #cccccc; }";
			daControl.Html += " h1, h2, h3, h4, h5, h6{ font-family: Verdana, Arial, Helvetica; }";
			daControl.Html += " em{ font-family: Verdana, Arial, Helvetica; }";
			daControl.Html += " strong{ font-family: Verdana, Arial, Helvetica; font-size:12px; }";
			daControl.Html += " table{ border-collapse: collapse; border-color: #111111; table-border-color: #111111; table-border-color-light: rgb(153,255,204); table-border-color-dark: rgb(0,0,51); }";
			daControl.Html += " th{ font-family: Verdana, Arial, Helvetica; font-size:10px; color: rgb(0,0,0); background-color: #cccccc; }";
			daControl.Html += " td{ font-family: Verdana, Arial, Helvetica; font-size:10px; color: rgb(0,0,0); }";
			daControl.Html += " td.opt{ font-family: Verdana, Arial, Helvetica; font-size:12px; color: rgb(0,0,0); }";
			daControl.Html += " .navindex{ font-family: Verdana, Arial, Helvetica; font-size:9px; color: #FFFFFF; }";
			daControl.Html += "--></style>";
			// The page body blocks the right-click menu.
			daControl.Html += "</head><body oncontextmenu=\"return false\">";

			// Headline
			daControl.Html += "<table border=\"1\" width=\"100%\" cellpadding=\"0\" cellspacing=\"0\"><tr><td>";
			daControl.Html += "<table border=\"0\" width=\"100%\" bgcolor=\"#ffffff\" cellpadding=\"5\" cellspacing=\"0\">";
			daControl.Html += "<tr bgcolor=\"#A2BED4\">";
			daControl.Html += " <td>&nbsp;</td>";
			daControl.Html += " <td align=\"right\" valign=\"top\" class=\"navindex\">&lt;SolreFen&gt;</td></tr>";
			daControl.Html += "</table>";
			daControl.Html += "</td></tr></table>";
		}

	  /*
		* printing the page end
		*/
		private void doPrintPageEnd() {

			daControl.Html += "<hr size=\"1\" color=\"#cccccc\"><div align=\"right\">";

			daControl.Html += "<a href=\"solrefen://|dim=780x720;pos=40x10;scrollbars=false;statusbar=false|" + SuiteGlobals.HomeUrl + "docs.html|\" onMouseOver=\"status='Online-Docs'; return true;\" onMouseOut=\"status=''; return true;\" class=\"version\">Online-Docs</a><br>";

		  /*
			* Version check
			*/
			if (doVersionCheck == true) {

				string currentVersion = VersionCheck.getCurrentVersion();

				// A returned "0" means no current version, and then no version line is printed at
				// all.
				if (!"0".Equals(currentVersion)) {
					daControl.Html += "Current Version : <em><a href=\"solrefen://|dim=780x720;pos=40x10;scrollbars=false;statusbar=false|" + SuiteGlobals.HomeUrl + "|\" class=\"version\">" + currentVersion + "</a></em> <br>";

					// update check
					try {
						// Both versions are compared as numbers: equal shows green, older than
						// current red, newer blue; if either fails to convert, black.
						double daThisVersion = Convert.ToDouble(DAVERSION);
						double daCurrentVersion = Convert.ToDouble(currentVersion);

						if (daThisVersion == daCurrentVersion) {
							daControl.Html += "This Version : <span style=\" color: green;\"><em>"+DAVERSION+"</em></span> ";
						} else if (daThisVersion < daCurrentVersion) {
							daControl.Html += "This Version : <span style=\" color: red;\"><em>"+DAVERSION+"</em></span> ";
						} else {
							daControl.Html += "This Version : <span style=\" color: blue;\"><em>"+DAVERSION+"</em></span> ";
						}
					} catch (Exception) {
						daControl.Html += "This Version : <span style=\" color: black;\"><em>"+DAVERSION+"</em></span> ";
					}
				}
			} else {
				// simple version output without remote checking
				daControl.Html += "This Version : <span style=\" color: black;\"><em>"+DAVERSION+"</em></span> ";
			}

			daControl.Html += "</div>";

			// close body
			daControl.Html += "</body></html>";
		}

	  /*
		* Events
		*/
		private void daControl_BeforeNavigate(object sender, BrowserNavigateCancelEventArgs e) {
			// Stays until the status handler writes a newer text.
			browserStatus.Text = "Please Wait";
		}
		private void daControl_TitleChanged(object sender, TitleChangeEventArgs e) {
			// change title
			if (daTitle == null) {
				this.Text = e.Title;
			}
		}
		private void daControl_StatusChanged(object sender, StatusChangeEventArgs e) {

			// Texts starting with any listed prefix are dropped, so the panel keeps its previous
			// text.
			string status = e.Status;

			// Shorter status-strings
			if (status.StartsWith("http"))     { return; }
			if (status.StartsWith("Seite"))		{ return; }
			if (status.StartsWith("Web"))			{ return; }
			if (status.StartsWith("Verbind"))		{ return; }
			if (status.StartsWith("Fertig"))		{ return; }
			if (status.StartsWith("Suchen"))		{ return; }
			if (status.StartsWith("Down"))		{ return; }
			if (status.StartsWith("Bild"))		{ return; }
			if (status.StartsWith("(Noch"))		{ return; }

			browserStatus.Text = status;
		}
		private void daControl_ProgressChanged(object sender, ProgressChangeEventArgs e) {

			// -1 shows "100%", a maximum of 0 shows "Done.", otherwise a percent: 3 of 8 gives 300
			// / 8 = 37, "37%"; the 100L multiplier keeps the product in long so large counts do
			// not overflow int.
			int pChanged = e.Progress;
			if (pChanged == -1) {
				statusLabel.Text = "100%";
				return;
			}

			int pMax = e.ProgressMax;
			if (pMax == 0) {
				statusLabel.Text = "Done.";
				return;
			}

			if (pChanged >= pMax) {
				statusLabel.Text = "100%";
				return;
			}

			// numeric calculated
			statusLabel.Text = (pChanged * 100L / pMax) + "%";
		}
		private void daControl_TranslateAccelerator(object sender, KeyEventArgs e) {
			// Only Ctrl+N is marked handled; every other key passes unchanged.
			if (e.KeyData == (Keys.Control | Keys.N)) {
				e.Handled = true;
			}
		}
		private void daControl_TranslateUrl(object sender, BrowserTranslateUrlEventArgs e) {
		}

		private void statusBar1_PanelClick(object sender, StatusBarPanelClickEventArgs e) {
			// Clicking either panel asks first, and only Yes navigates.
			if (MessageBox.Show("Go to " + daStatusBarLink + " ?", "Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes) {
				daControl.Navigate(daStatusBarLink);
			}
		}

		/** Some useful methods */
		/*
		 * clean up any resources being used
		 */
		protected override void Dispose(bool disposing) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/*
		 * copy a resource to a tempfile
		 */
		private static string CopyResourceToTempFile(Type type, string name) {
			// Returns an empty string when no resource of that name exists; otherwise the path of
			// a new temp file holding the resource's text.
			string tempFile = "";

			// This overload looks the name up within the namespace of the given type.
			Stream resourceStream = type.Module.Assembly.GetManifestResourceStream(type, name);
			if(resourceStream != null) {
				StreamReader sr = new StreamReader(resourceStream);

				tempFile = Path.GetTempFileName();
				StreamWriter sw = new StreamWriter(tempFile, false);
				sw.Write(sr.ReadToEnd());
				sw.Flush();
				sw.Close();
			}

			return tempFile;
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			// STAThread is needed because the hosted control is an ActiveX control (its state is
			// an AxHost.State), which requires a single-threaded apartment.
			Application.Run(new MainForm(args));
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.daControl = new System.Windows.Forms.Html.HtmlControl();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.browserStatus = new System.Windows.Forms.StatusBarPanel();
			this.statusLabel = new System.Windows.Forms.StatusBarPanel();
			((System.ComponentModel.ISupportInitialize)(this.daControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.browserStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusLabel)).BeginInit();
			this.SuspendLayout();
			// 
			// daControl
			// 
			this.daControl.AllowInPlaceNavigation = false;
			this.daControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.daControl.Body = "";
			this.daControl.Border3d = true;
			this.daControl.ContextMenuEnabled = false;
			this.daControl.Enabled = true;
			this.daControl.FlatScrollBars = true;
			this.daControl.Html = "";
			this.daControl.Location = new System.Drawing.Point(0, 0);
			this.daControl.Name = "daControl";
			this.daControl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("daControl.OcxState")));
			this.daControl.ScriptEnabled = false;
			this.daControl.ScriptObject = null;
			this.daControl.ScrollBarsEnabled = true;
			this.daControl.Size = new System.Drawing.Size(1536, 1309);
			this.daControl.TabIndex = 0;
			// 
			// statusBar1
			// 
			this.statusBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.statusBar1.Dock = System.Windows.Forms.DockStyle.None;
			this.statusBar1.Location = new System.Drawing.Point(0, 192);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.browserStatus,
																						  this.statusLabel});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(394, 24);
			this.statusBar1.TabIndex = 3;
			// 
			// browserStatus
			// 
			this.browserStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.browserStatus.Icon = ((System.Drawing.Icon)(resources.GetObject("browserStatus.Icon")));
			this.browserStatus.ToolTipText = "Browser Status";
			this.browserStatus.Width = 238;
			// 
			// statusLabel
			// 
			this.statusLabel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.statusLabel.ToolTipText = "Status Label";
			this.statusLabel.Width = 140;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(394, 216);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.daControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.Text = "SolreFen";
			((System.ComponentModel.ISupportInitialize)(this.daControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.browserStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusLabel)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}


}
