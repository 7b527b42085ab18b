// Plain stand-in for the publisher's server, on a loopback port: the promo-code API that IxmeNoWeb
// posts to, and the analytics posts of JLabs.Web.WebServices, which it prints.
//   dotnet run --project stubs/GameServer PORT CODES_FILE
// The codes file holds one code a line: CODE QUANTITY [LOWEST_PROMO_VERSION].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;

public class GameServer {
    // the game's Status values, and JLabsProduct.Coins
    const int Good = 1, Redeemed = 2, Bogus = 3, NotSupported = 4, Coins = 1;

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, (int quantity, int lowestVersion)> codes = new Dictionary<string, (int, int)>();
    readonly HashSet<string> redeemed = new HashSet<string>();
    readonly TextWriter output;

    public static void Main(string[] args) {
        new GameServer(int.Parse(args[0]), args[1], Console.Out);
        Thread.Sleep(Timeout.Infinite);
    }

    public GameServer(int port, string codesFile, TextWriter output) {
        this.output = output;
        foreach (string[] words in File.ReadAllLines(codesFile).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length >= 2)) {
            codes[words[0]] = (int.Parse(words[1]), words.Length > 2 ? int.Parse(words[2]) : 0);
        }
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        output.WriteLine("game server on http://127.0.0.1:" + port);
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop() { listener.Close(); }

    void Serve() {
        while (listener.IsListening) {
            HttpListenerContext context;
            try {
                context = listener.GetContext();
            } catch (HttpListenerException) {
                return;
            }
            var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            string reply = null;
            lock (codes) {
                if (context.Request.Url.AbsolutePath == "/api/promo") {
                    reply = Redeem(form["c"], int.TryParse(form["v"], out int v) ? v : 0);
                } else if (context.Request.Url.AbsolutePath == "/api/analytics") {
                    output.WriteLine("analytics: action=" + form["action"] + " data=" + form["data"] + " device=" + form["device"] + " id=" + form["id"]);
                    reply = "ok";
                }
            }
            context.Response.StatusCode = reply == null ? 404 : 200;
            using (var writer = new StreamWriter(context.Response.OutputStream)) {
                writer.Write(reply ?? "not found");
            }
        }
    }

    // "status-quantity-product"
    string Redeem(string code, int version) {
        int status = !codes.TryGetValue(code ?? "", out var c) ? Bogus : version < c.lowestVersion ? NotSupported : redeemed.Add(code) ? Good : Redeemed;
        output.WriteLine("promo: " + code + " from version " + version + " -> " + status);
        return status + "-" + (status == Good ? c.quantity : 0) + "-" + Coins;
    }
}
