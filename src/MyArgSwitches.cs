/*
 * Scans every command-line argument for switches and acts on each one it recognises. The help,
 * log, license and readme switches end the process through MyConsole's exit helpers, so any later
 * arguments are never reached. The associate switch runs its step and the loop continues. The
 * open/noopen and silent/verbose pairs set the in-memory flag in MyOptions and also save it
 * through AddOrUpdateAppSettings, so they apply to this run and to later ones. Arguments are only
 * read, never removed, so Program later passes the same array, switches included, to
 * MyShell.ExpandFilePaths.
 */
namespace MY
{
    public static class MyArgSwitches
    {
        public static void ProcessSwitches(string[] args)
        {
            foreach (var arg in args)
            {
                // Lower-casing lets "--HELP" or "-H" match too; otherwise the match is exact, so
                // "--help=x" is not recognised.
                var switchVal = arg.ToLower();
                if (switchVal.Equals("--help") || switchVal.Equals("-h"))
                {
                    MyConsole.ShowHelp();
                    // The help text is written straight to System.Console, so it shows even in
                    // silent mode; the empty message then ends the process with code 0.
                    MyConsole.ExitAppWithMsg("");
                }
                if (switchVal.Equals("--log"))
                {
                    // MyLog.InitLog runs earlier in Main and has already replaced the bare
                    // "log.txt" with the full path in the user's Documents folder.
                    if (File.Exists(MyLog.theLogFileName))
                    {
                        MyConsole.LaunchFileAndExitApp(MyLog.theLogFileName);
                    }
                    else
                    {
                        MyConsole.ExitAppWithErrorMsg(STRINGS.FileNotExists + MyLog.theLogFileName);
                    }
                }

                if (switchVal.Equals("--license") || switchVal.Equals("-l"))
                {
                    var sLicenseFile = MyInit.license_FILE;
                    // The system's installed UI culture decides the language, the same test
                    // MyInit.InitLanguage uses, so an Italian install opens the Italian license
                    // file.
                    if (System.Globalization.CultureInfo.InstalledUICulture.TwoLetterISOLanguageName == "it")
                    {
                        sLicenseFile = MyInit.licenza_FILE;
                    }
                    // The file is normally present because InitEmbeddedFiles extracted it before
                    // switches are processed; if it is missing, the process ends with code -1.
                    if (File.Exists(sLicenseFile))
                    {
                        MyConsole.LaunchFileAndExitApp(sLicenseFile);
                    }
                    else
                    {
                        MyConsole.ExitAppWithErrorMsg(STRINGS.FileNotExists + sLicenseFile);
                    }
                }

                if (switchVal.Equals("--readme") || switchVal.Equals("-r"))
                {
                    var sReadmeFile = MyInit.readmehtm_FILE;
                    if (System.Globalization.CultureInfo.InstalledUICulture.TwoLetterISOLanguageName == "it")
                    {
                        sReadmeFile = MyInit.leggimihtm_FILE;
                    }
                    if (File.Exists(sReadmeFile))
                    {
                        MyConsole.LaunchFileAndExitApp(sReadmeFile);
                    }
                    else
                    {
                        MyConsole.ExitAppWithErrorMsg(STRINGS.FileNotExists + sReadmeFile);
                    }
                }

                if (switchVal.Equals("--associate") || switchVal.Equals("-a"))
                {
                    // Association does not exit, so files named in the same command line are still
                    // processed afterwards.
                    MyShell.DoAssociate();
                }

                // Each argument can match only one switch of the pair, so across arguments the
                // last one wins: "-o -no" leaves AutoOpen saved as "0".
                if (switchVal.Equals("--open") || switchVal.Equals("-o"))
                {
                    // The flag is set before the save so this run honours it even if writing the
                    // config fails; the printed state is read back from the refreshed config.
                    MyOptions.bAutoOpen = true;
                    MyOptions.AddOrUpdateAppSettings("AutoOpen", "1");
                    MyConsole.WriteLine("Auto open => " + MyOptions.GetAutoOpenState());
                }
                else
                {
                    if (switchVal.Equals("--noopen") || switchVal.Equals("-no"))
                    {
                        MyOptions.bAutoOpen = false;
                        MyOptions.AddOrUpdateAppSettings("AutoOpen", "0");
                        MyConsole.WriteLine("Auto open => " + MyOptions.GetAutoOpenState());
                    }
                }

                if (switchVal.Equals("--silent") || switchVal.Equals("-s"))
                {
                    // Because bSilent is set first, the confirmation below reaches only the log
                    // and not the console.
                    MyOptions.bSilent = true;
                    MyOptions.AddOrUpdateAppSettings("Silent", "1");
                    MyConsole.WriteLine("Auto silent => " + MyOptions.GetAutoSilentState());
                }
                else
                {
                    if (switchVal.Equals("--verbose") || switchVal.Equals("-v"))
                    {
                        // Clearing bSilent first makes the confirmation below visible on the
                        // console.
                        MyOptions.bSilent = false;
                        MyOptions.AddOrUpdateAppSettings("Silent", "0");
                        MyConsole.WriteLine("Auto silent => " + MyOptions.GetAutoSilentState());
                    }
                }
            }
        }
    }
}
