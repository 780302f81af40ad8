/*
 * Black-box tests that run the built program, then check its output, exit code, written files and
 * the settings it saves. Every test makes its own App, so settings and files never carry over
 * between tests.
 */
using System.Text;
using MY;

// One test a job, each through the built program as a user starts it.
public class JobTests
{
    /// <summary>
    /// Shorter inputs cannot be used here, because GuessExtension needs at least ten bytes to
    /// recognise a format.
    /// </summary>
    static readonly byte[] Pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj << >> endobj\n%%EOF\n");
    static readonly byte[] Xml = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><invoice n=\"1\"/>");

    [Fact]
    public void ExtractsEachSignedFileAndReportsTheCorruptOne()
    {
        var app = new App();
        File.WriteAllBytes(Path.Combine(app.Work, "a.pdf.p7m"), App.Sign(Pdf));
        File.WriteAllBytes(Path.Combine(app.Work, "b.p7m"), App.Sign(Xml));
        // Counts toward the total but fails to convert, giving the expected "2/3".
        File.WriteAllText(Path.Combine(app.Work, "bad.p7m"), "not a signed file");

        // "-no" keeps auto open off. The pattern under a missing folder matches nothing and adds
        // nothing to the count.
        var (_, output, error) = app.Run("-no", Path.Combine("nosuchdir", "*.p7m"), "*.p7m");

        Assert.Equal(Pdf, File.ReadAllBytes(Path.Combine(app.Work, "a.pdf")));
        // b.p7m has no inner extension, so the .xml comes from the content.
        Assert.Equal(Xml, File.ReadAllBytes(Path.Combine(app.Work, "b.xml")));
        Assert.Contains(STRINGS.ConversionError, error);
        Assert.Contains(STRINGS.MainProcessedXFIles + "2/3", output);
    }

    [Fact]
    public void PermanentSwitchesChangeTheSettingsAndSilentPrintsNothing()
    {
        var app = new App();
        // These switches persist: after one run the saved setting changes, and later runs show it
        // in help.
        app.Run("-no");
        Assert.Equal("0", app.Setting("AutoOpen"));
        Assert.Contains("Auto open: OFF", app.Run("-h").Out);

        app.Run("-s");
        Assert.Equal("1", app.Setting("Silent"));
        Assert.Contains("Auto silent: ON", app.Run("-h").Out);
        File.WriteAllBytes(Path.Combine(app.Work, "a.pdf.p7m"), App.Sign(Pdf));
        // Silent mode prints nothing to stdout, yet the file is still extracted.
        Assert.Equal("", app.Run("a.pdf.p7m").Out);
        Assert.Equal(Pdf, File.ReadAllBytes(Path.Combine(app.Work, "a.pdf")));

        // Two switches given in one run both take effect.
        app.Run("-v", "-o");
        Assert.Equal("0", app.Setting("Silent"));
        Assert.Equal("1", app.Setting("AutoOpen"));
        var help = app.Run("-h").Out;
        Assert.Contains("Auto open: ON", help);
        Assert.Contains("Auto silent: OFF", help);
    }

    [Fact]
    public void AutoOpenOpensNoMoreThanMaxOpenedFiles()
    {
        var app = new App();
        app.Run("-o");
        app.SetConfig("MaxOpenedFiles", "1");
        File.WriteAllBytes(Path.Combine(app.Work, "a.pdf.p7m"), App.Sign(Pdf));
        File.WriteAllBytes(Path.Combine(app.Work, "b.xml.p7m"), App.Sign(Xml));

        var output = app.Run("*.p7m").Out;

        // Sorts the outputs by where their conversion message appears. For example, if b.xml is
        // reported first, written becomes [b.xml, a.pdf]. A message that is missing gives -1 and
        // sorts first.
        var written = new[] { "a.pdf", "b.xml" }.Select(f => Path.Combine(app.Work, f))
            .OrderBy(f => output.IndexOf(STRINGS.MainConvertedIn + f)).ToList();
        // A line made up of only a written file's path counts as that file having been opened.
        var opened = output.Split('\n').Where(line => written.Contains(line)).ToList();
        Assert.Equal(new[] { written[0] }, opened);
    }

    [Theory]
    [InlineData("C.UTF-8", "-r", "README.html", "Free for personal use")]
    [InlineData("C.UTF-8", "-l", "license.txt", "Free for personal use")]
    [InlineData("it_IT.UTF-8", "--readme", "LEGGIMI.html", "Gratis per uso personale")]
    [InlineData("it_IT.UTF-8", "--license", "licenza.txt", "Gratis per uso personale")]
    public void ReadmeAndLicenseOpenTheDocumentOfTheLanguage(string lang, string sw, string document, string copyright)
    {
        var app = new App();
        var (code, output, _) = app.RunIn(lang, null, sw);

        var path = Path.Combine(app.DocDir, document);
        Assert.Equal(0, code);
        Assert.Contains(copyright, output);
        // The printed path must be a whole line. The file written there must match the embedded
        // resource "unp7ms." plus the document name.
        Assert.Contains(path, output.Split('\n'));
        using var resource = new StreamReader(typeof(MyInit).Assembly.GetManifestResourceStream("unp7ms." + document)!);
        Assert.Equal(resource.ReadToEnd(), File.ReadAllText(path));
    }

    [Fact]
    public void LogOpensTheLogOfTheRunsBefore()
    {
        var app = new App();
        // A first run with no arguments puts its error into the log that "--log" then points to.
        app.Run();

        var output = app.Run("--log").Out;

        var log = Path.Combine(app.DocDir, "unp7ms_log.txt");
        Assert.Contains(log, output.Split('\n'));
        Assert.Contains(STRINGS.MainNoArguments, File.ReadAllText(log));
    }

    [Fact]
    public void NoArgumentsIsAnError()
    {
        var (code, _, error) = new App().Run();
        Assert.Equal(255, code);
        Assert.Contains(STRINGS.MainNoArguments, error);
    }

    [Fact]
    public void AssociateOnLinuxSaysItIsNotImplemented()
    {
        Assert.Contains(STRINGS.ConsoleError + STRINGS.ShellLinuxNotAssociate, new App().Run("-a").Err);
    }
}
