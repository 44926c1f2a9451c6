/*
 * Reads the first line from SuiteGlobals.VersionUrl and returns it trimmed as the newest version,
 * or "0" when fetching fails.
 */
namespace SolreFen.SolreFenGlobals
{
	using System;
	using System.Net;
	using System.IO;
	using System.Xml.Schema;

	/// <summary>
	/// Summary description for VersionCheck.
	/// </summary>
	public class VersionCheck
	{
		public VersionCheck()
		{
		}


		/************************************************/
        /*  Holt sich die aktuelle Version des Programms */

        public static string getCurrentVersion()
        {
            string version = "0";

            StreamReader sRead = null;
            try {
                WebRequest req = WebRequest.Create(SuiteGlobals.VersionUrl);
                WebResponse resp = req.GetResponse();
                sRead = new StreamReader(resp.GetResponseStream());
                string firstLine = sRead.ReadLine();
                version = firstLine.Trim();
            }
            catch {
                // This also covers an empty response: ReadLine then gives null, and Trim throws.
                version = "0";
            }
            finally {
                // Closing the reader also closes the response stream under it.
                if (sRead != null)
                    sRead.Close();
            }

            return version;
        }
	}
}
