// Stand-in for the game's asset server: a static file server on 127.0.0.1 serving the bundle files
// under a_resource/ (stand-in bundle format, see AssetBundle in stubs/UnityEngine) for both URL
// trees the download code uses: /a_resource/... and /game/a_resource/...
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public sealed class AssetServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string root;
    public string Address { get; }

    /// <summary>Serves the folder beside this file (found from the build) on a free loopback port.</summary>
    public AssetServer(string root)
    {
        this.root = Path.GetFullPath(root);
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Address + "/");
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); } catch { return; }
            var path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
            if (path.StartsWith("/game/")) path = path.Substring(5);
            var file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
            if (file.StartsWith(root) && File.Exists(file))
            {
                var bytes = File.ReadAllBytes(file);
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else ctx.Response.StatusCode = 404;
            ctx.Response.Close();
        }
    }

    public void Dispose() => listener.Close();
}
