/*
 * Console output helpers that also send every message to MyLog.Logger. MyOptions.bSilent
 * suppresses only the console side, so the log keeps a full record in silent mode. The exit
 * helpers write their message and then end the process, with code -1 for errors and 0 otherwise.
 * LaunchFileAndExitApp starts the file's viewer and does not wait for it.
 */
using System.Reflection;
using System.Globalization;

namespace MY
{
    public class MyConsole
    {
        public static void ExitAppWithErrorMsg(string anExitMsg)
        {
            WriteError(anExitMsg);
            Environment.Exit(-1);
        }

        public static void ExitAppWithMsg(string anExitMsg)
        {
            WriteLine(anExitMsg);
            Environment.Exit(0);
        }

        public static void LaunchFileAndExitApp(string aFileName)
        {
            MyShell.ShellOpen(aFileName);
            Environment.Exit(0);
        }

        public static void ShowTitle()
        {
            // Null-safe reflection falls back to fixed values if the assembly name or version
            // cannot be read.
            string assemblyVersion = Assembly.GetExecutingAssembly()?.GetName()?.Version?.ToString() ?? "1.0.0";
            string assemblyName = Assembly.GetExecutingAssembly()?.GetName()?.Name ?? "unp7ms";

            WriteLine("**************************************************************************************");
            WriteLine("*** " + assemblyName + " - " + assemblyVersion);
            WriteLine(MY.STRINGS.ConsoleCopyright);
            WriteLine("**************************************************************************************");
        }

        public static void ShowHelp()
        {
            //NO WriteLine() (=> no log)
            System.Console.WriteLine(MY.STRINGS.ConsoleHelp);
            // These values are read from the saved config, so MyOptions.InitConfig must already
            // have run.
            System.Console.WriteLine("Auto open: " + MyOptions.GetAutoOpenState());
            System.Console.WriteLine("Auto silent: " + MyOptions.GetAutoSilentState());
            System.Console.WriteLine("Max files open: " + MyOptions.GetMaxOpenFiles());
            System.Console.WriteLine(STRINGS.ConsoleLanguage + System.Globalization.CultureInfo.InstalledUICulture.TwoLetterISOLanguageName);
        }

        public static void WriteLine(string s)
        {
            if (!MyOptions.bSilent)
            {
                System.Console.WriteLine(s);
            }
            MyLog.Logger.Info(s);
        }

        public static void WriteError(string s)
        {
            if (!MyOptions.bSilent)
            {
                System.Console.Error.WriteLine(MY.STRINGS.ConsoleError + s);
            }
            MyLog.Logger.Error(s);
        }

        public static void WritePaddedError(string s)
        {
            if (!MyOptions.bSilent)
            {
                // Seven spaces line the error up under the text that follows the "[0001] " counter
                // prefix Program writes before each file name.
                System.Console.Error.WriteLine("       " + MY.STRINGS.ConsoleError + s);
            }
            MyLog.Logger.Error(s);
        }
    }
}
