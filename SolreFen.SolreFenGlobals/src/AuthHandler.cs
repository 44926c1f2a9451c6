/*
 * Builds the text of an authentication template by filling in one account's username and password,
 * and also exposes the raw account data. Each public call reloads the account file into a DataSet.
 * It reads through StreamHandler when the profile's useEncryption setting is on, which is the
 * default, and as a plain file otherwise. On failure a method returns null and leaves a message in
 * Error. AuthAccount and AuthTemplate should be set before getControlContent is called.
 */
namespace SolreFen.SolreFenGlobals
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Data;
	using SolreFen.CryptLib;
	
	/// <summary>
	/// Summary description for AuthHandler.
	/// </summary>
	public class AuthHandler
	{
		// account to use
		private string authAccount;

		// template to use
		private string authTemplate;

		// content of template
		private string templateContent;

		// error during process
		private string error;

		// dataset for account
		private DataSet accountSet;
		
		// Properties
		public string AuthAccount
		{
			get
			{
				return authAccount;
			}
			set
			{
				authAccount = value;
			}
		}
		
		public string AuthTemplate
		{
			get
			{
				return authTemplate;
			}
			set
			{
				authTemplate = value;
			}
		}

		public string Error
		{
			get
			{
				return error;
			}
		}


		// Constructors
		public AuthHandler()
		{
            // Do nothing.
		}
		
		public AuthHandler(string daAuthAccount, string daAuthTemplate)
		{
			authAccount = daAuthAccount;
			authTemplate = daAuthTemplate;
		}

		
		// Authentication handling
		public string getControlContent()
		{
			// The && short-circuits, so the template is not read when the accounts fail to load;
			// that keeps Error on the account message and ensures accountSet exists before getCred
			// uses it.
			if (LoadAccountData() && LoadTemplateContent())
			{
				return templateContent;
			}
			else
			{
				return null;
			}
		}

		// Data of the Account
		public DataSet getAccountData()
		{
			if (LoadAccountData())
			{
				return accountSet;
			}
			else
			{
				return null;
			}
		}

		// Get Credential
		private string getCred(string reqName, string wanted)
		{
			// Only the first table is searched, and accountSet must already have been loaded.
			DataTable accountTable = accountSet.Tables[0];

			foreach (DataRow dataRow in accountTable.Rows)
			{
				// The first row whose name matches wins; later rows with the same name are
				// ignored.
				if (dataRow["name"].ToString() == reqName)
				{
					return (string)dataRow[wanted];
				}
			}
			
			// No match gives an empty string, so the placeholders are replaced with empty text.
			return "";
		}

		// Load Accounts
		private bool LoadAccountData()
		{
			if (! File.Exists(SuiteGlobals.AccFile))
			{
				error = "Account-File does not exist : " + SuiteGlobals.AccFile;
				return false;
			}
			
			accountSet = new DataSet();
			
			try 
			{
				// AccFile reads the same setting with the same default, so the file extension and
				// the read path stay in step.
				if (SuiteGlobals.DaProfile.GetValue("SolreFen", "useEncryption", true))
				{
					XmlTextReader accReader = new XmlTextReader(StreamHandler.getInputStream(SuiteGlobals.AccFile));
					// A null resolver stops the reader from fetching external resources that the
					// XML refers to.
					accReader.XmlResolver = null;
					accountSet.ReadXml(accReader, XmlReadMode.Auto);
					accReader.Close();
				}
				else
				{
					FileStream accountFile = new FileStream(SuiteGlobals.AccFile, FileMode.Open, FileAccess.Read);
					XmlTextReader accReader = new XmlTextReader(accountFile);
					accReader.XmlResolver = null;
					try
					{
						accountSet.ReadXml(accReader, XmlReadMode.Auto);
					}
					finally
					{
						// A file that does not parse is released too.
						accReader.Close();
						accountFile.Close();
					}
				}
				
				return true;
			}
			catch
			{
				error = "Error loading Account-File : " + SuiteGlobals.AccFile;
				return false;
			}
		}

		// Load Content
		private bool LoadTemplateContent()
		{
			string file;
			
			// The first path that exists wins, in this order: as given, then under BaseDir's
			// templates folder, then the same with ".htm" appended; for "login", the last one is
			// BaseDir\templates\login.htm.
			if (File.Exists(authTemplate))
			{
				file = authTemplate;
			}
			else if (File.Exists(SuiteGlobals.BaseDir + "templates\\" + authTemplate))
			{
				file = SuiteGlobals.BaseDir + "templates\\" + authTemplate;
			}
			else if (File.Exists(SuiteGlobals.BaseDir + "templates\\" + authTemplate + ".htm"))
			{
				file = SuiteGlobals.BaseDir + "templates\\" + authTemplate + ".htm";
			}
			else
			{
				error = "No Template found : " + authTemplate;
				return false;
			}
			
			StreamReader stream = File.OpenText(file);
			string content = stream.ReadToEnd();
			stream.Close();
			string username = getCred(authAccount, "username");
			string password = getCred(authAccount, "password");
			
			// Search & Replace Username and Password
			content = content.Replace("$USERNAME", username);
			// Replace changes every occurrence, and an account that is not found puts empty
			// strings in.
			content = content.Replace("$PASSWORD", password);
			
			templateContent = content;
			return true;
		}
	}
}
