/*
 * Holds the names of the bundled readme and license files and the manifest resource names they are
 * extracted from. InitVars resolves the per-user folder Documents/<assembly name>, creates it, and
 * rewrites the four file names as full paths in that folder. InitEmbeddedFiles then copies each
 * resource to its path unless the file already exists. InitVars must therefore run first;
 * otherwise the files are created under bare names in the working directory. InitLanguage switches
 * STRINGS to Italian when the installed UI culture is Italian.
 */
using System.Reflection;
using System.Globalization;

namespace MY
{
    public class MyInit
    {
        public static string appname = "unp7ms";

        public static string readmehtm_FILE = "README.html";
        /// <summary>
        /// Each resource name joins appname and the file name with a dot; it must match a name
        /// embedded in the assembly, or extraction logs an error.
        /// </summary>
        public static string readmehtm_RES = appname + ".README.html";

        public static string leggimihtm_FILE = "LEGGIMI.html";
        public static string leggimihtm_RES = appname + ".LEGGIMI.html";

        public static string licenza_FILE = "licenza.txt";
        public static string licenza_RES = appname + ".licenza.txt";

        public static string license_FILE = "license.txt";
        public static string license_RES = appname + ".license.txt";

        /// <summary>
        /// Computed at type load and again in InitVars, falling back to appname when reflection
        /// gives no name.
        /// </summary>
        public static string cAppName = Assembly.GetExecutingAssembly()?.GetName()?.Name ?? appname;
        public static string cDocAppPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), cAppName);

        public static void InitVars()
        {
            cAppName = Assembly.GetExecutingAssembly()?.GetName()?.Name ?? appname;
            cDocAppPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), cAppName);

            try
            {
                if (!Directory.Exists(cDocAppPath))
                {
                    Directory.CreateDirectory(cDocAppPath);
                }
            }
            catch (Exception e)
            {
                MyConsole.WriteError(MY.STRINGS.Main_BLOCKINGERRORCREATINGDIRCTORY + cDocAppPath + Environment.NewLine + e.ToString());
                // Waits for Enter so the blocking error stays on screen before the process exits
                // with code -1.
                Console.ReadLine();
                Environment.Exit(-1);
            }

            readmehtm_FILE = Path.Combine(cDocAppPath, "README.html");
            leggimihtm_FILE = Path.Combine(cDocAppPath, "LEGGIMI.html");
            licenza_FILE = Path.Combine(cDocAppPath, "licenza.txt");
            license_FILE = Path.Combine(cDocAppPath, "license.txt");
        }

        public static void InitLanguage ()
        {
            if ( System.Globalization.CultureInfo.InstalledUICulture.TwoLetterISOLanguageName == "it")
            {
                MY.STRINGS.SetLangIta();
            }
        }

        public static bool CopyResourceStreamToFileIfNeeded(string sDestFile, string sResourceName)
        {
            // An existing file is never overwritten, so a copy already in the folder is kept as it
            // is.
            if (!File.Exists(sDestFile))
            {
                try
                {
                    // GetManifestResourceStream gives null when no resource has that name; the
                    // else branch handles that case.
                    using var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(sResourceName);
                    if (resourceStream != null)
                    {
                        using (var fileStream = File.Create(sDestFile))
                        {
                            resourceStream.CopyTo(fileStream);
                            MyLog.Logger.Info("OK copy " + sDestFile);
                            return true;
                        }
                    }
                    else
                    {
                        MyLog.Logger.Error(STRINGS.FileGenericError + sDestFile);
                        return false;
                    }
                }

                catch (Exception ex)
                {
                    MyLog.Logger.Error(STRINGS.FileGenericError + sDestFile + System.Environment.NewLine + ex.ToString());
                    return false;
                }
            }

            // A file that is already in place counts as success.
            return true;
        }

        public static bool InitEmbeddedFiles()
        {
            // True when at least one of the four files is already present or was just extracted.
            bool ret = false;

            ret |= CopyResourceStreamToFileIfNeeded(readmehtm_FILE, readmehtm_RES);
            ret |= CopyResourceStreamToFileIfNeeded(leggimihtm_FILE, leggimihtm_RES);
            ret |= CopyResourceStreamToFileIfNeeded(license_FILE, license_RES);
            ret |= CopyResourceStreamToFileIfNeeded(licenza_FILE, licenza_RES);

            return ret;
        }
    }
}
