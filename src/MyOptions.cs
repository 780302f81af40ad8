/*
 * Keeps the persistent options AutoOpen, Silent and MaxOpenedFiles in an XML appSettings file
 * under Documents/<assembly name>. InitConfig creates the file with defaults when it is missing,
 * records it as the application domain's APP_CONFIG_FILE, and loads the values into the static
 * fields. The state getters read ConfigurationManager on every call. AddOrUpdateAppSettings saves
 * a change and refreshes the section so that those reads see it.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace MY
{
    public class MyOptions
    {
        public static bool bAutoOpen = true;
        public static bool bSilent = false;
        public static int iMaxOpenedFiles = 16;

        public static void InitConfig()
        {
            string assemblyName = Assembly.GetExecutingAssembly()?.GetName()?.Name ?? MyInit.appname;
            string cConfigFilename = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), assemblyName), assemblyName + ".dll.config");
            if (!File.Exists(cConfigFilename))
            {
                string cContent = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
    <appSettings>
        <add key=""AutoOpen"" value=""1"" />
        <add key=""Silent"" value=""0"" />
        <add key=""MaxOpenedFiles"" value=""16"" />
    </appSettings>
</configuration>";
                // Writing fails if the folder is missing; Main runs InitVars, which creates the
                // folder, before this.
                File.WriteAllText(cConfigFilename, cContent);
            }

            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", cConfigFilename);

            //MaxOpenedFiles
            iMaxOpenedFiles = GetMaxOpenFiles();
            // A zero, negative or unparsable value (TryParse gives 0) resets the saved limit to 16
            // before it is read again.
            if (iMaxOpenedFiles < 1)
            {
                AddOrUpdateAppSettings("MaxOpenedFiles", "16");
            }
            iMaxOpenedFiles = GetMaxOpenFiles();

            //AutoOpen
            bAutoOpen = ConfigurationManager.AppSettings.Get("AutoOpen") == "1";
            //Silent
            bSilent = ConfigurationManager.AppSettings.Get("Silent") == "1";
        }

        public static string GetAutoOpenState()
        {
            // A missing key reads as "", so any value other than "1" reports OFF.
            var sVal = (ConfigurationManager.AppSettings?.Get("AutoOpen") ?? "");
            if (sVal == "1")
            { return "ON"; }
            return "OFF";
        }

        public static string GetAutoSilentState()
        {
            var sVal = (ConfigurationManager.AppSettings?.Get("Silent") ?? "");
            if (sVal == "1")
            { return "ON"; }
            return "OFF";
        }

        public static int GetMaxOpenFiles()
        {
            // TryParse writes the static field directly as a side effect: "abc" or a missing key
            // sets it to 0.
            Int32.TryParse(ConfigurationManager.AppSettings?.Get("MaxOpenedFiles"), out iMaxOpenedFiles);

            return iMaxOpenedFiles;
        }

        public static void AddOrUpdateAppSettings(string key, string value)
        {
            try
            {
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                // The indexer returns null for an absent key, so new keys are added and existing
                // ones are updated.
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }
                configFile.Save(ConfigurationSaveMode.Modified);
                // Without the refresh, ConfigurationManager.AppSettings would keep returning the
                // cached value.
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException exc)
            {
                MyConsole.WriteError(MY.STRINGS.OptionsWriteError + exc.ToString());
            }
        }
    }
}
