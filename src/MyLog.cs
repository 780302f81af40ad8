/*
 * Configures NLog to write Debug through Fatal messages to <assembly name>_log.txt in the same
 * Documents subfolder that MyInit uses. It also exposes the shared Logger and the log path that
 * the --log switch opens.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;

using NLog;
using NLog.Config;
using NLog.Targets;

namespace MY
{
    public class MyLog
    {
        public static Logger Logger = LogManager.GetCurrentClassLogger();
        public static string theLogFileName = "log.txt";

        public static void InitLog()
        {
            string assemblyName = Assembly.GetExecutingAssembly()?.GetName()?.Name ?? MyInit.appname;
            // The path is built separately from MyInit.cDocAppPath, so it is correct even though
            // InitLog runs before InitVars.
            theLogFileName = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), assemblyName), assemblyName + "_log.txt");

            LoggingConfiguration config = new LoggingConfiguration();
            FileTarget logfile = new FileTarget("logfile") { FileName = theLogFileName };
            logfile.MaxArchiveFiles = 3;
            // The file is archived when it passes 99999 bytes or when a new day starts, keeping at
            // most 3 archives no older than 3 days.
            logfile.ArchiveAboveSize = 99999;
            // CreateDirs lets the first write create the folder, since InitVars has not run yet at
            // this point.
            logfile.CreateDirs = true;
            logfile.KeepFileOpen = true;
            logfile.MaxArchiveDays = 3;
            logfile.ArchiveEvery = FileArchivePeriod.Day;
            config.AddRule(NLog.LogLevel.Debug, NLog.LogLevel.Fatal, logfile);
            LogManager.Configuration = config;
        }
    }
}
