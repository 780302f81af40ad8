/*
 * In-process tests of the helpers that name extracted files and of decrypter construction, with no
 * child process.
 */
using System.Text;
using MY;

// The rules the extraction rests on, called in-process.
public class RuleTests
{
    [Fact]
    public void GetFirstFreeFilenameKeepsAFreeNameAndNumbersATakenOne()
    {
        var dir = Directory.CreateTempSubdirectory("unp7ms-rules").FullName;
        var name = Path.Combine(dir, "a.pdf");
        Assert.Equal(name, MyFile.GetFirstFreeFilename(name));

        File.WriteAllText(name, "");
        // A taken name gets "_1" put before the extension rather than after it.
        Assert.Equal(Path.Combine(dir, "a_1.pdf"), MyFile.GetFirstFreeFilename(name));
    }

    [Theory]
    [InlineData("%PDF-1.7 whatever", ".pdf")]
    [InlineData("<?xml version=\"1.0\"?>", ".xml")]
    [InlineData(@"{\rtf1\ansi hello}", ".rtf")]
    [InlineData("\u00d0\u00cf\u0011\u00e0\u00a1\u00b1\u001a\u00e1 ole", ".doc")]
    [InlineData("plain text, none known", "")]
    [InlineData("%PDF-1.7", "")]
    public void GuessExtensionKnowsEachSignatureAndNeedsTenBytes(string content, string extension)
    {
        Assert.Equal(extension, MyFile.GuessExtension(Encoding.Latin1.GetBytes(content)));
    }

    [Fact]
    public void ADetachedSignatureIsOfTheWrongFormat()
    {
        var dir = Directory.CreateTempSubdirectory("unp7ms-rules").FullName;
        var p7m = Path.Combine(dir, "a.pdf.p7m");
        File.WriteAllBytes(p7m, App.Sign(Encoding.ASCII.GetBytes("%PDF-1.4 content"), detached: true));

        // A detached signature holds no content. Construction reports FileWrong instead of
        // extracting anything.
        var decrypter = new aP7MDecrypter(p7m);

        Assert.False(decrypter.IsDecrypted);
        Assert.Contains(STRINGS.FileWrong, decrypter.Error);
        // The folder still holds only the input, so nothing was written for the failed file.
        Assert.Equal(new[] { p7m }, Directory.GetFiles(dir));
    }
}
