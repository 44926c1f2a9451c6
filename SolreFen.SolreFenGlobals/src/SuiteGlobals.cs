namespace SolreFen.SolreFenGlobals
{
	using System;
	using System.Data;
	using System.Xml;
	using System.Xml.Schema;
    using Microsoft.Win32;
	using AMS.Profile;
    
	/// <summary>
	/// Summary description for SuiteGlobals.
	/// </summary>
	public class SuiteGlobals
	{
		static string DAVERSION = "0.760";
		static string HOMEURL = @"http://www.solrefen-home.example/projects/solrefen/";
		static string VERSIONURL = HOMEURL + "DAVERSION";
		static string TEMPLATESURL = HOMEURL + "templates/";
        static string TEMPLATESLISTURL = "http://www.solrefen-home.example/cgi-bin/templates.pl?do=list";
		static string installDir = null;
		static string baseDir    = null;
		static string accFile    = "accounts";
		static string schemaFile = "accounts.xsd";
		static string profileFile = "profile.xml";

        static Xml profile = null;

        public static string Version 
		{
            get {
                return DAVERSION;
			}
		}

		public static string HomeUrl
		{
			get {
				return HOMEURL;
			}
		}
		
		public static string VersionUrl
		{
			get {
				return VERSIONURL;
			}
		}
		
		public static string TemplatesUrl
		{
			get {
				return TEMPLATESURL;
			}
		}
		
		public static string TemplatesListUrl
		{
			get {
				return TEMPLATESLISTURL;
			}
		}

		public static Profile DaProfile 
		{
			get {
				// The profile object is made on first use and then shared by every later caller.
				if (profile == null) {
					profile = new Xml(ProfileFile);
				}
				return profile;
			}
		}

		public static string InstallDir 
		{
			get {
				if (installDir == null) {
					try {
						// If the key is missing, OpenSubKey gives null and GetValue below throws;
						// the empty catch then leaves installDir null, so the lookup is tried
						// again on each read.
						RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\SolreFen", true);


						// The empty name reads the key's default value; the key is closed even when
						// that value is missing.
						using (rk) {
							installDir = rk.GetValue("").ToString();
						}
					}
					catch { }

				}
				return installDir;
			}
		}

		public static string BaseDir 
		{
			get {
				if (baseDir == null) {
					// The result ends with a backslash, so file names are joined onto it directly.
					baseDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SolreFen\\";	
				}
				return baseDir;
			}
		}

		public static string AccFile 
		{
			get {
				// With no setting stored, the default of true picks the encrypted ".iea" file.
				if (SuiteGlobals.DaProfile.GetValue("SolreFen", "useEncryption", true)) {
					return BaseDir + accFile + ".iea";
				}
				else {
					return BaseDir + accFile + ".xml";
				}
			}
		}

		public static string SchemaFile 
		{
			get {
				return BaseDir + schemaFile;
			}
		}
		
		public static string ProfileFile 
		{
			get {
				return BaseDir + profileFile;
			}
		}
	}
}
