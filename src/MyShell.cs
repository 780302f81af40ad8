/*
 * Expands command-line arguments into file paths, opens files with the platform's default handler,
 * and registers the .p7m association on Windows. ExpandFilePaths treats each argument as a
 * directory plus a file-name pattern, so wildcards work only in the last path segment.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace MY
{
    public class MyShell
    {
        public static string[] ExpandFilePaths(string[] args)
        {
            var paths = new List<string>();
            foreach (var arg in args)
            {
                // Environment variables such as %USERPROFILE% are expanded before the path is
                // split.
                var expandedArg = Environment.ExpandEnvironmentVariables(arg);
                // "*.p7m" has no directory part and falls back to the current directory;
                // "in\a*.p7m" searches "in" with the pattern "a*.p7m".
                var directoryPath = Path.GetDirectoryName(expandedArg) ?? "";
                if (directoryPath.Length == 0)
                {
                    directoryPath = Path.GetFullPath(".");
                }
                // An argument whose directory does not exist adds nothing; this includes most
                // switches.
                if (!Directory.Exists(directoryPath))
                {
                    continue;
                }
                var filesToProcess = Path.GetFileName(expandedArg);
                foreach (var path in Directory.GetFiles(directoryPath, filesToProcess))
                {
                    paths.Add(path);
                }
            }
            return paths.ToArray();
        }

        public static void ShellOpen(string aFile)
        {
            // The quotes keep a path with spaces as one argument for xdg-open or open; the Windows
            // branch strips them again to get the working directory.
            aFile = "\"" + aFile + "\"";
            using Process aprocess = new Process();
            aprocess.StartInfo.UseShellExecute = false;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                aprocess.StartInfo.FileName = "xdg-open";
                aprocess.StartInfo.Arguments = aFile;
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                aprocess.StartInfo.FileName = "open";
                aprocess.StartInfo.Arguments = aFile;
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // On Windows the shell's OPEN verb launches the handler registered for the file
                // type.
                aprocess.StartInfo.UseShellExecute = true;
                aprocess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                aprocess.StartInfo.WorkingDirectory = Path.GetDirectoryName(aFile.Trim('"'));
                aprocess.StartInfo.FileName = aFile;
                aprocess.StartInfo.Verb = "OPEN";
            }

            MyLog.Logger.Info("Starting " + aprocess.StartInfo.FileName);

            // Start does not wait; disposing the Process object afterwards does not end the
            // launched program.
            aprocess.Start();
        }

        public static void DoAssociate()
        {
            // The running executable's path becomes the target of the registry open command; "."
            // is used if the path cannot be read.
            string ExePath = Process.GetCurrentProcess()?.MainModule?.FileName ?? ".";

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                MyConsole.WriteError(MY.STRINGS.ShellLinuxNotAssociate);
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                MyConsole.WriteError(MY.STRINGS.ShellMacosNotAssociate);
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                MyAssociation.SetWindowsFileAssociation(".p7m", "P7M_Decryper", "P7M signed files", ExePath);
            }
        }
    }
}
