using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// the game against the publisher's server stand-in on a loopback port
public class ServerTests : Game {
    readonly StringWriter serverOutput = new StringWriter();
    readonly GameServer server;

    public ServerTests() {
        // Binding to port 0 lets the system pick a free port; the probe is then closed so the
        // server can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // GOOD gives 25 coins to any version; NEWER needs promo version 3 or later.
        File.WriteAllLines(Path.Combine(save, "codes.txt"), new[] { "GOOD 25", "NEWER 30 3" });
        server = new GameServer(port, Path.Combine(save, "codes.txt"), TextWriter.Synchronized(serverOutput));
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
        shown = Shell.Start();
    }

    public override void Dispose() {
        server.Stop();
        base.Dispose();
    }

    string Printed(string expected) {
        // Polls up to 100 times, 50 ms apart, about five seconds in all, until the expected text
        // appears; it returns the output either way, so the assertion reports what did arrive.
        for (int i = 0; i < 100 && !serverOutput.ToString().Contains(expected); i++) {
            Thread.Sleep(50);
        }
        return serverOutput.ToString();
    }

    [Fact]
    public void EventsReachTheAnalyticsAndTheSplashAndLevelStartArePostedToTheServer() {
        string log = Logged("call MainMenu OnStartGame", "call CanvasShop OnOpenShop");
        Assert.Contains("[analytics] StartLevel level=1", log);
        Assert.Contains("[analytics] OpenShop", log);
        // The splash post comes from the second start in the constructor; both posts carry the
        // mobile device kind.
        Assert.Contains("analytics: action=AnalyticsSplashScreen data= device=Mobile", Printed("AnalyticsGameStart"));
        Assert.Contains("analytics: action=AnalyticsGameStart data=1 device=Mobile", Printed("AnalyticsGameStart"));
    }

    [Fact]
    public void PromoCodesAreAnsweredByTheServer() {
        Run("call MainMenu OnPromo", "call Promo OnSubmitCode");
        // Submitting an empty field answers in red without a matching code.
        Assert.Contains("text TxtResult: \"Please Enter a valid code\" (red)", shown);
        Run("set InputCode GOOD", "call Promo OnSubmitCode");
        Assert.Contains("text TxtResult: \"Code accepted, you are rewarded 25 coins :)\" (green)", shown);
        // 100 starting coins plus the 25 of GOOD give 125, and the submit button stays hidden
        // until five seconds have passed.
        Assert.Contains("text TxtCoins: \"x125\"", shown);
        Assert.DoesNotContain("button Submit", shown);
        Assert.Contains("button Submit", Run("wait 5"));
        Assert.Contains("already been redeemed", Run("set InputCode GOOD", "call Promo OnSubmitCode"));
        Assert.Contains("we don't recognise that code", Run("set InputCode BAD", "call Promo OnSubmitCode"));
        Assert.Contains("Please update to the lastest version", Run("set InputCode NEWER", "call Promo OnSubmitCode"));
        // The refused codes leave the coins at 125.
        Assert.Equal(125, Saved().CurrentCoins);
        Assert.Contains("[open] http://publisher.example", Logged("call Promo OnGotoWebsite"));
        server.Stop();
        // With the server stopped, the submit fails with the error message.
        Assert.Contains("Error: unable to process code at this time", Run("set InputCode GOOD", "call Promo OnSubmitCode"));
    }
}
