// Stand-in for the ad-mode server: a loopback HttpListener that answers
// GET /game/getAdEnable/{serviceId}/{version} with the mode it was started with, and any other
// request with 404. requests counts what it was asked.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class AdModeServer : IDisposable {
    readonly HttpListener listener = new HttpListener();
    readonly string mode;
    public readonly string url;
    public int requests;

    public AdModeServer(string mode) {
        this.mode = mode;
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        listener.Prefixes.Add(url + "/");
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve() {
        while (true) {
            HttpListenerContext context;
            try {
                context = await listener.GetContextAsync();
            } catch (Exception) {
                return;
            }
            requests++;
            var path = context.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            bool known = context.Request.HttpMethod == "GET" && path.Length == 4 && path[0] == "game" && path[1] == "getAdEnable";
            Console.WriteLine("ad-mode server: " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + (known ? " -> " + mode : " -> 404"));
            context.Response.StatusCode = known ? 200 : 404;
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(known ? mode : "not found"));
            context.Response.Close();
        }
    }

    public void Dispose() {
        listener.Close();
    }
}
