/*
 * Checks for a newer release by downloading a plain version string from the site with a one-second
 * timeout and comparing it with the assembly version. Any failure is logged and mapped to "0.0.0",
 * which CheckUpdate treats as no answer. When a newer version is found, the site is sometimes
 * opened with the default handler.
 */
namespace MY
{
    public class MyUpdate
    {
        public static string APPNAME = "unp7ms";
        public static string SITEAPP = "http://apps.vendorsite.example/" + APPNAME + ".latest";
        public static string SITEURL = "http://apps.vendorsite.example";

        private static bool Chance_10_Percent()
        {
            // True for milliseconds 8, 18, ..., 998, which is 100 of the 1000 possible values.
            return DateTime.Now.Millisecond % 10 == 8;
        }
       
        public static void CheckUpdate()
        {
            string asiteVersion = GetSiteVersion(SITEAPP);
            string appVersion = System.Reflection.Assembly.GetExecutingAssembly()?.GetName()?.Version?.ToString() ?? "1.0.0";
            if (asiteVersion == "0.0.0")
            {
                return;
            }

            if (FoundNewVersion(asiteVersion, appVersion))
            {
                MyConsole.WriteLine(STRINGS.UpdateFound + ": " + asiteVersion);
                if (Chance_10_Percent())
                {
                    MyShell.ShellOpen(SITEURL);
                }
            }
            else
            {
                MyConsole.WriteLine(STRINGS.UpdateNotFound + ": " + asiteVersion);
            }
        }

        public static bool FoundNewVersion(string SiteVersion, string AppVersion)
        {
            System.Version xSiteVer = new System.Version(SiteVersion);
            System.Version xAppVer = new System.Version(AppVersion);
            if (xAppVer.CompareTo(xSiteVer) == -1) return true;
            return false;
        }

        public static string GetSiteVersion(string aURL)
        {
            try
            {
                var myreq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(aURL);
                myreq.Timeout = 1000;
                using System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)myreq.GetResponse();
                using StreamReader reader = new StreamReader(response.GetResponseStream());
                string aVersion = reader.ReadToEnd();
                // Version.Parse throws on any text that is not a version, and the catch turns that
                // into the "0.0.0" result.
                System.Version.Parse(aVersion); // a body that is no version is reported as an update error
                return aVersion;
            }
            catch (Exception ex)
            {
                // HeadAndTail(52) keeps 26 characters at each end of the exception text.
                MyConsole.WriteError(MY.STRINGS.UpdateError + aURL + " - " + ex.ToString().HeadAndTail(52));
                MyLog.Logger.Error(ex);
                return "0.0.0";
            }
        }
    }
}
