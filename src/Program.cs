/*
 * Entry point that sets up the language, logging, the per-user folder, options and embedded files
 * in that order, then checks for updates. It then handles switches and converts every file matched
 * by the arguments. Each successful conversion may be opened automatically, up to
 * MyOptions.iMaxOpenedFiles. The process exit code is the number of expanded paths.
 */
using MY;

class Program
{
    static int Main(string[] args)
    {
        // Runs first so that every later message uses the chosen language.
        MY.MyInit.InitLanguage();
        MY.MyLog.InitLog();
        MY.MyInit.InitVars();
        MY.MyOptions.InitConfig();
        MY.MyConsole.ShowTitle();
        MY.MyInit.InitEmbeddedFiles();
        MY.MyUpdate.CheckUpdate();

        // With no arguments, the process ends here with code -1.
        if (args.Count() < 1)
        {
            MY.MyConsole.ExitAppWithErrorMsg(MY.STRINGS.MainNoArguments);
        }

        MY.MyArgSwitches.ProcessSwitches(args);

        int iFilesToProcess = 0;
        int iProcessedFiles = 0;

        var aFilesToProcess = MY.MyShell.ExpandFilePaths(args);
        int iFilesCount = aFilesToProcess.Length;
        if (!MY.MyOptions.bSilent)
        {
            MY.MyConsole.WriteLine(MY.STRINGS.MainProcessingFiles + "[" + iFilesCount.ToString() + "] ...");
        }

        foreach (string aFileName in aFilesToProcess)
        {
            // Counts every expanded path, not only successful conversions.
            iFilesToProcess++;

            if (File.Exists(aFileName))
            {
                string sCounter = string.Format("{0:0000}", iFilesToProcess);
                MY.MyConsole.WriteLine("[" + sCounter + "] - " + MY.STRINGS.MainProcessingAFile + " - " + aFileName.HeadAndTail(70));
                MY.aP7MDecrypter adecrypter = new MY.aP7MDecrypter(aFileName);
                var sFileDecrypted = adecrypter.FileDecrypted;
                if (adecrypter.IsDecrypted)
                {
                    MY.MyConsole.WriteLine("       > " + MY.STRINGS.MainConvertedIn + sFileDecrypted.HeadAndTail(70));
                    iProcessedFiles++;

                    if (MY.MyOptions.bAutoOpen)
                    {
                        // With a limit of 16 and 20 converted files, only the first 16 are opened.
                        if (iProcessedFiles <= MY.MyOptions.iMaxOpenedFiles)
                        {
                            MY.MyShell.ShellOpen(sFileDecrypted);
                        }
                    }
                }
            }
        }

        if ((iProcessedFiles > 0) && !MY.MyOptions.bSilent)
        {
            MY.MyConsole.WriteLine(MY.STRINGS.MainProcessedXFIles + iProcessedFiles.ToString() + "/" + iFilesCount.ToString());
        }

        if (!MY.MyOptions.bSilent)
        {
            System.Console.WriteLine("");
        }

        // Three matched files, one of which fails to convert, still return 3.
        return iFilesToProcess;
    }
}
