/*
 * Helpers that start the built program with `dotnet` in a child process and inspect what it leaves
 * behind. Each App owns two fresh temp folders: Home stands in for the user's home, and Work is
 * the current directory where input files go. The settings file and the documents live under
 * Home/Documents/unp7ms. Setting and SetConfig can only be used after a run has written that
 * config file. Sign makes the signed inputs the tests feed the program.
 */
using System.Diagnostics;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

// Runs the built program as a user does: dotnet unp7ms.dll, in a child process whose HOME is a fresh folder.
public sealed class App
{
    public static readonly string Dll = typeof(MY.MyInit).Assembly.Location;
    /// <summary>
    /// Stubs is put first on PATH, so a command found in the stubs folder wins over the system one.
    /// </summary>
    public static readonly string Stubs = FindStubs();

    public string Home { get; } = Directory.CreateTempSubdirectory("unp7ms-home").FullName;
    public string Work { get; } = Directory.CreateTempSubdirectory("unp7ms-work").FullName;
    public string DocDir => Path.Combine(Home, "Documents", "unp7ms");
    public string Config => Path.Combine(DocDir, "unp7ms.dll.config");

    /// <summary>
    /// Creates only Documents, so Documents exists before the first run.
    /// </summary>
    public App() => Directory.CreateDirectory(Path.Combine(Home, "Documents"));

    public (int Code, string Out, string Err) RunIn(string lang, string? proxy, params string[] args)
    {
        var info = new ProcessStartInfo("dotnet") { WorkingDirectory = Work, RedirectStandardOutput = true, RedirectStandardError = true };
        info.ArgumentList.Add(Dll);
        foreach (var arg in args) info.ArgumentList.Add(arg);
        info.Environment["HOME"] = Home;
        // LANG and LC_ALL are both set to the same value, so the child's locale comes only from
        // lang.
        info.Environment["LANG"] = info.Environment["LC_ALL"] = lang;
        info.Environment["PATH"] = Stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
        // With no proxy given, requests go to a fixed loopback address. The unreachable-site test
        // relies on nothing answering there.
        info.Environment["http_proxy"] = proxy ?? "http://127.0.0.1:9";
        using var process = Process.Start(info)!;
        // Stderr is read asynchronously while stdout is read to the end. This way neither pipe can
        // fill up and block the child before it exits.
        var err = process.StandardError.ReadToEndAsync();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return (process.ExitCode, output, err.Result);
    }

    public (int Code, string Out, string Err) Run(params string[] args) => RunIn("C.UTF-8", null, args);

    public string? Setting(string key) => (string?)Entry(System.Xml.Linq.XDocument.Load(Config), key).Attribute("value");

    public void SetConfig(string key, string value)
    {
        var xml = System.Xml.Linq.XDocument.Load(Config);
        Entry(xml, key).SetAttributeValue("value", value);
        xml.Save(Config);
    }

    /// <summary>
    /// Single throws if the key is missing or appears more than once in the config.
    /// </summary>
    static System.Xml.Linq.XElement Entry(System.Xml.Linq.XDocument xml, string key) =>
        xml.Descendants("add").Single(e => (string?)e.Attribute("key") == key);

    /// <summary>
    /// Each call makes a new RSA key and a self-signed certificate valid from a day ago to a day
    /// ahead. With detached set, the encoded CMS carries the signature without the content.
    /// </summary>
    public static byte[] Sign(byte[] content, bool detached = false)
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=unp7ms test", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using var cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        var cms = new SignedCms(new ContentInfo(content), detached);
        cms.ComputeSignature(new CmsSigner(cert));
        return cms.Encode();
    }

    static string FindStubs()
    {
        // Walks up from the test binaries' folder until a parent holds a stubs folder, so one must
        // exist in some ancestor.
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) dir = dir.Parent!;
        return Path.Combine(dir.FullName, "stubs");
    }
}
