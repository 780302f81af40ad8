/*
 * Tests the update check by pointing the program's http_proxy at a TcpListener on loopback that
 * answers one request with a chosen body. A null site version stands for the running assembly's
 * own version, which must be reported as no update. A missing or versionless answer must be
 * reported as an error while the run still succeeds.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using MY;

// The update check at start, against a vendor's site on 127.0.0.1 that the test answers for, as the program's http_proxy.
public class UpdateTests
{
    static readonly string AppVersion = typeof(MyInit).Assembly.GetName().Version!.ToString();

    [Theory]
    [InlineData("99.1.0", true)]
    [InlineData(null, false)]
    public void ReportsWhetherTheSiteHasANewerVersion(string? siteVersion, bool found)
    {
        siteVersion ??= AppVersion;
        // Port 0 lets the OS pick a free port, which Serve reads back for the proxy URL.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        var output = new App().RunIn("C.UTF-8", Serve(listener, siteVersion), "-h").Out;
        listener.Stop();

        Assert.Contains((found ? STRINGS.UpdateFound : STRINGS.UpdateNotFound) + ": " + siteVersion, output);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("<html><body>Moved</body></html>")]
    public void AnUnreachableSiteOrOneThatAnswersNoVersionIsReportedAndTheRunGoesOn(string? body)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        // With a null body no listener is started, so the default proxy address is used.
        var (code, output, error) = new App().RunIn("C.UTF-8", body == null ? null : Serve(listener, body), "-h");
        listener.Stop();
        Assert.Contains(STRINGS.UpdateError + MyUpdate.SITEAPP, error);
        Assert.Equal(0, code);
        // Help was still printed, so the run carried on past the failed check.
        Assert.Contains(STRINGS.ConsoleLanguage, output);
    }

    static string Serve(TcpListener listener, string body)
    {
        listener.Start();
        // Answer is not awaited. It serves one connection in the background while the child runs.
        _ = Answer(listener, body);
        return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static async Task Answer(TcpListener listener, string body)
    {
        using var client = await listener.AcceptTcpClientAsync();
        var stream = client.GetStream();
        var request = new StringBuilder();
        var buffer = new byte[4096];
        // Reads until the blank line that ends the request headers.
        while (!request.ToString().Contains("\r\n\r\n"))
        {
            request.Append(Encoding.ASCII.GetString(buffer, 0, await stream.ReadAsync(buffer)));
        }
        Assert.StartsWith("GET " + MyUpdate.SITEAPP + " ", request.ToString());
        // Content-Length uses body.Length, which equals the byte count only because the body is
        // sent as ASCII.
        var response = "HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body;
        await stream.WriteAsync(Encoding.ASCII.GetBytes(response));
    }
}
