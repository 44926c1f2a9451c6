// Stand-in for the AMS.Profile library, which no package registry serves: only the members that
// SuiteGlobals and AuthHandler call. The profile file looks like
// <profile><section name="SolreFen"><entry name="useEncryption">false</entry></section></profile>
namespace AMS.Profile
{
	using System;
	using System.Xml;

	public abstract class Profile
	{
		public abstract bool GetValue(string section, string entry, bool defaultValue);
	}

	public class Xml : Profile
	{
		private string fileName;

		public Xml(string fileName)
		{
			this.fileName = fileName;
		}

		// The file is read on each call; no file, no section, no entry or no boolean there gives the default.
		public override bool GetValue(string section, string entry, bool defaultValue)
		{
			XmlDocument document = new XmlDocument();
			try
			{
				document.Load(fileName);
			}
			catch (Exception)
			{
				return defaultValue;
			}

			foreach (XmlElement sectionNode in document.DocumentElement.SelectNodes("section"))
			{
				if (sectionNode.GetAttribute("name") != section)
				{
					continue;
				}
				foreach (XmlElement entryNode in sectionNode.SelectNodes("entry"))
				{
					bool value;
					if (entryNode.GetAttribute("name") == entry && Boolean.TryParse(entryNode.InnerText.Trim(), out value))
					{
						return value;
					}
				}
			}
			return defaultValue;
		}
	}
}
