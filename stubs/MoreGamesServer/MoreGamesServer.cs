// Stand-in for the more-games server: serves on 127.0.0.1, at a free port, the game list (a JSON
// array of three entries with "caption", "url" and "image", the images on this server) and three
// blank PNGs.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

public static class MoreGamesServer
{
    private static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
    private static readonly string[] captions = { "Night Runner", "Day Jumper", "Moon Flyer" };
    private static readonly object gate = new object();
    private static string listUrl;

    /// <summary>
    /// Starts the server, once in the process, and gives the address of the game list.
    /// </summary>
    public static string Start()
    {
        lock (gate)
        {
            if (listUrl == null)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                string root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                var listener = new HttpListener();
                listener.Prefixes.Add(root);
                listener.Start();
                new Thread(() => Serve(listener, root)) { IsBackground = true }.Start();
                listUrl = root + "games.json";
            }
            return listUrl;
        }
    }

    private static void Serve(HttpListener listener, string root)
    {
        byte[] list = JsonSerializer.SerializeToUtf8Bytes(captions.Select((caption, i) => new
        {
            caption,
            url = "https://play.google.com/store/apps/details?id=com.example.game" + (i + 1),
            image = root + "game" + (i + 1) + ".png",
        }));
        while (true)
        {
            var context = listener.GetContext();
            string path = context.Request.Url.AbsolutePath;
            byte[] body = path == "/games.json" ? list : path is "/game1.png" or "/game2.png" or "/game3.png" ? blankPng : null;
            context.Response.StatusCode = body == null ? 404 : 200;
            context.Response.OutputStream.Write(body ?? new byte[0]);
            context.Response.Close();
        }
    }
}
