/*
 * All user-visible text. The static field initializers hold the English defaults, and SetLangIta
 * overwrites the same fields with Italian text. It must run before any message is built, which
 * Main ensures by calling MyInit.InitLanguage first. Several messages are fragments:
 * MyConsole.WriteError puts ConsoleError in front, and callers append file names, URLs or
 * exception text, which is why some fragments start or end with a space.
 */
using System.Reflection;
using System.Web;

namespace MY
{
    public static class STRINGS
    {
        /// <summary>
        /// Replaces each field in place; nothing in the process restores the English text
        /// afterwards.
        /// </summary>
        public static void SetLangIta()
        {
            ConsoleCopyright = "*** Copyright (c) 2022-4 Jane Doe - Vedere la licenza su apps.vendorsite.example\n*** Gratis per uso personale, per l'uso professionale/commerciale occorre una licenza.";
            // A verbatim string, so its tabs and line breaks print as written; the assembly name
            // is inserted once, when this line runs.
            ConsoleHelp = @"*** Sintassi:
" +
Assembly.GetExecutingAssembly().GetName().Name + @" [OPZIONI]	<un file> <un secondo file> etc.
<un file> etc.		uno o più nomi di file, separati da spazi.
			La lista può contenere caratteri joly come * o ? e percorsi relativi.
-l  | --license		Apre il file LICENSE.txt contenente l'accordo di licenza.
-r  | --readme		Apri il file README.html contenente una breve guida su uso e installazione.
--log			Apre il file di log (salvato nella cartella documenti dell'utente).
*** Opzioni PERMANENTI (una volta impostate, rimangono salvate):
-o  | --open 	 	Imposta di aprire automaticamente, con il programma di default, i file convertiti.
			Per ragioni di sicurezza, un massimo di 16 file sarà aperto.
-no | --noopen		Imposta di NON aprire i file convertiti.
-s  | --silent		Non restituisce nessun output.
-v  | --verbose		Restituisce un output completo.
-a  | --associate	Associa il programma per aprire automaticamente i file .p7m (solo per Windows).
			L'associazione va ripetuta ogni volta che il programma viene spostato.
*** Le OPZIONI CORRENTI sono :";
            ConsoleLanguage = "Linguaggio corrente: ";
            ConsoleError = "! Errore ";
            Main_BLOCKINGERRORCREATINGDIRCTORY = "Impossibile avviare il programma perché è impossibile creare la directory principale: ";
            MainNoArguments = "Nessun argomento o file da esaminare. Scrivi --help or -h per avere aiuto";
            MainProcessingFiles = "Esamino i file ";
            MainWarningTooManyFilesOpened = "! ATTENZIONE: superato il limite di file da aprire: ";
            MainProcessedXFIles = "I file convertiti sono n. ";
            MainConvertedIn = " convertito in ";
            MainProcessingAFile = "Converto ";
            // Printed after "! Errore " from WriteError and followed by the exception text.
            OptionsWriteError = " scrivendo le opzioni dell'applicazione";
            ShellLinuxNotAssociate = "Non implementato.";
            ShellMacosNotAssociate = "Non necessario. Lanciare il droplet unp7ms.app / associarlo ai file .p7m.";
            ShellWindowsAssociateOK = "OK: associazione andata a buon fine.";
            FileNotExists = "Il file non esiste: ";
            FileGenericError = "Il file è corrotto, non accessibile o di formato errato: ";
            FileWrong = "Il file ha un formato errato: ";
            // aP7MDecrypter appends this after the exception message and " - ".
            ConversionError = " durante la conversione.";
            UpdateFound = "Trovato sul sito un aggiornamento alla versione";
            UpdateNotFound = "Il programma è già aggiornato alla versione >=";
            UpdateError = " nell'update dal sito ";
        }

        /// <summary>
        /// The English defaults are assigned when the class is first used.
        /// </summary>
        public static string ConsoleCopyright = "*** Copyright (c) 2022-4 Jane Doe - See license on apps.vendorsite.example\n*** Free for personal use, needs a license for the comercial use.";
        /// <summary>
        /// Built during type initialization from the assembly name; the limit of 16 in this text is
        /// fixed and does not follow the saved MaxOpenedFiles.
        /// </summary>
        public static string ConsoleHelp = @"*** Syntax:
" + Assembly.GetExecutingAssembly().GetName().Name + @"[SWITCHES]	<a file> <a second file> etc.
<a file> etc.		one or more filenames, separated by spaces.
			The list can contain wildcard as * or ? and relative paths.
-l  | --license		Open file LICENSE.txt containing the license agreement.
-r  | --readme		Open file README.html containing a short guide on use and installation.
--log			Open log file (stored in user's documents folder).
*** PERMANENT OPTIONS switches (once setted, remain saved):
-o  | --open		Set to auto open, with default application for file type, the decrypted file[s].
			For security reasons, a maximum of 16 files will be opened
-no | --noopen		Set to NOT automatically open decrypted files.
-s  | --silent		Do not write any output
-v  | --verbose		Write complete output.
-a  | --associate	Associate this app to open automatically .p7m files (only for Windows).
	 		The association should each time the program is moved.
*** CURRENT OPTIONS are:";
        /// <summary>
        /// ShowHelp follows this with the two-letter ISO code of the installed UI culture.
        /// </summary>
        public static string ConsoleLanguage = "Current language: ";
        public static string ConsoleError = "! Error ";
        public static string Main_BLOCKINGERRORCREATINGDIRCTORY = "Unable to start program, cause unable to create the main dir: ";
        /// <summary>
        /// Shown when Main receives no arguments, just before the process exits with code -1.
        /// </summary>
        public static string MainNoArguments = "No arguments or file to process. Use --help or -h to get help";
        public static string MainProcessingFiles = "Processing files ";
        public static string MainWarningTooManyFilesOpened = "! WARNING: Exceeded the limit of files to open: ";
        public static string MainProcessedXFIles = "Converted files are n. ";
        public static string MainConvertedIn = " converted in ";
        public static string MainProcessingAFile = "Converting ";
        public static string OptionsWriteError = " writing app settings";
        public static string ShellLinuxNotAssociate = "Not implemented.";
        public static string ShellMacosNotAssociate = "Not needed. Launch the droplet unp7mss.app / associate the app to .p7m files.";
        public static string ShellWindowsAssociateOK = "OK: successfully done association.";
        /// <summary>
        /// Each caller appends the missing path after this.
        /// </summary>
        public static string FileNotExists = "The file nox exists: ";
        public static string FileGenericError = "The file is corrupted, not accessible or of wrong format: ";
        public static string FileWrong = "The file has wrong format: ";
        public static string ConversionError = " during conversion.";
        public static string UpdateFound = "Found on the site an update to version";
        public static string UpdateNotFound = "The app is yet updated at version >=";
        /// <summary>
        /// GetSiteVersion appends the URL and a shortened exception text after this.
        /// </summary>
        public static string UpdateError = " updating from site ";
    }
}
