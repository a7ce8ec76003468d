// Stand-in for the game's HTTP server that HttpScript posts to: a small HttpListener on
// 127.0.0.1 that answers each POST with a reply built from the posted form fields.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

public sealed class GameServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public string Url { get; private set; }

    public GameServer(int port)
    {
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); } catch (Exception) { return; }
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            string reply = ctx.Request.HttpMethod == "POST" ? "ok " + WebUtility.UrlDecode(body) : "post only";
            ctx.Response.StatusCode = ctx.Request.HttpMethod == "POST" ? 200 : 405;
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reply);
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    public void Dispose() { listener.Stop(); listener.Close(); }
}
