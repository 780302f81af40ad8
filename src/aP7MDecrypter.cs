/*
 * Converts one .p7m file in its constructor. It reads the file, decodes it as a CMS SignedData
 * message, writes the embedded content next to the input under a free name, and records the
 * outcome in IsDecrypted, FileDecrypted and Error. Every exception is caught, printed through
 * WritePaddedError and kept in Error, so callers check IsDecrypted instead of catching exceptions.
 */
using System;
using System.IO;
using System.Security.Cryptography.Pkcs;

namespace MY
{
    public class aP7MDecrypter
    {
        public bool IsDecrypted { get; set; }
        public string FileP7M { get; set; } = "";
        public string FileDecrypted { get; set; } = "";
        public string Error { get; set; } = "";

        public aP7MDecrypter(string FileP7M)
        {
            this.FileP7M = FileP7M;
            if (!File.Exists(FileP7M))
            {
                this.Error = STRINGS.FileNotExists + FileP7M.HeadAndTail(60);
            }

            // An empty Error at this point means the input file exists.
            if (this.Error.Length < 1)
            {
                try
                {
                    byte[]? cInput = File.ReadAllBytes(FileP7M);
                    if (cInput == null)
                    {
                        throw new ArgumentNullException(STRINGS.FileGenericError + FileP7M.HeadAndTail(60));
                    }

                    SignedCms cms = new SignedCms();
                    cms.Decode(cInput);
                    // A detached signature carries no content to extract, so it is rejected just
                    // like empty content.
                    if (cms.Detached || cms.ContentInfo.Content.Length == 0)
                    {
                        throw new System.InvalidOperationException(STRINGS.FileWrong + FileP7M.HeadAndTail(70));
                    }
                    byte[] content = cms.ContentInfo.Content;

                    // ChangeExtension with null drops only the last extension: "a.pdf.p7m" becomes
                    // "a.pdf", while "a.p7m" becomes "a" and then gets a guessed extension.
                    string FileDecrypted = Path.ChangeExtension(FileP7M, null);
                    if (string.IsNullOrEmpty(Path.GetExtension(FileDecrypted)))
                    {
                        FileDecrypted += MyFile.GuessExtension(content);
                    }
                    // Never overwrites: if a.pdf already exists, the output goes to a_1.pdf.
                    FileDecrypted = MyFile.GetFirstFreeFilename(FileDecrypted);

                    File.WriteAllBytes(FileDecrypted, content);
                    this.FileDecrypted = FileDecrypted;
                    this.Error = "";
                    this.IsDecrypted = true;
                }
                catch (Exception exc)
                {
                    this.Error = exc.Message + " - " + STRINGS.ConversionError;
                    MyConsole.WritePaddedError(this.Error);
                    this.IsDecrypted = false;
                }
            }
        }
    }
}
