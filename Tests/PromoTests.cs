/*
 * Checks that the promo load fills in the studio name and keeps only the expected entry, with its
 * icon, by routing HTTP through a local listener. Serve answers each request with the bytes Answer
 * picks by path. The test points HttpClient.DefaultProxy at that listener before Restart, steps
 * until the data arrives, and then restores the proxy and stops the listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The cross-promotion list, loaded through a proxy on 127.0.0.1 that answers for the promo host.
public class PromoTests : GameTest
{
    static byte[] Answer(string path)
    {
        if (path.StartsWith("/StudioName_examplestudio")) return Encoding.UTF8.GetBytes("Example Studio");
        // The test expects only the first of these four '^'-separated lines to be kept; the ios
        // line, the line with an empty second field and the line for another identifier must all
        // be dropped.
        if (path.StartsWith("/StudioBunnerInstruction_android"))
        {
            return Encoding.UTF8.GetBytes(
                Application.identifier + "^1.2^android^http://promo-host.example/icon.png^market://details?id=other.game\n" +
                Application.identifier + "^1.2^ios^http://promo-host.example/icon.png^itms://other.game\n" +
                Application.identifier + "^^android^http://promo-host.example/icon.png^market://details?id=empty\n" +
                "another.app^1.0^android^http://promo-host.example/icon.png^market://details?id=another\n");
        }
        // Any other path, such as the icon, gets a 33-byte buffer. IHDR holds width and height
        // big-endian at bytes 16–19 and 20–23, so setting only the low bytes gives 48 by 32.
        byte[] png = new byte[33];
        Encoding.ASCII.GetBytes("\x89PNG\r\n\x1a\n\0\0\0\rIHDR").CopyTo(png, 0);
        png[19] = 48;
        png[23] = 32;
        return png;
    }

    static async Task Serve(TcpListener listener)
    {
        // The loop ends when listener.Stop in the finally makes the accept throw; the task is
        // discarded.
        while (true)
        {
            using TcpClient client = await listener.AcceptTcpClientAsync();
            NetworkStream stream = client.GetStream();
            string request = new StreamReader(stream).ReadLine();
            // A request sent through a proxy carries the full URL, so the second token parses as
            // an absolute Uri.
            byte[] body = Answer(new Uri(request.Split(' ')[1]).AbsolutePath);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            await stream.WriteAsync(head);
            await stream.WriteAsync(body);
        }
    }

    [Fact]
    public void StudioNameAndThisAppsEntriesLoadWithIcons()
    {
        // Port 0 lets the system choose a free port.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        _ = Serve(listener);
        IWebProxy proxy = HttpClient.DefaultProxy;
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        try
        {
            Restart();
            URLController url = scene.urlController;
            // Polls for at most 500 rounds of 10 ms, about five seconds, before the asserts report
            // whatever is still missing.
            for (int i = 0; i < 500 && (url.team_name == string.Empty || url.listBunnerDatas.Count == 0 || url.listBunnerDatas[0].icon_sprite == null); i++)
            {
                EngineStandIn.Step();
                Thread.Sleep(10);
            }

            Assert.Equal("Example Studio", url.team_name);
            BunnerData entry = Assert.Single(url.listBunnerDatas);
            Assert.Equal("market://details?id=other.game", entry.game_url);
            Assert.Equal(48, entry.icon_sprite.texture.width);
            Assert.Equal(32, entry.icon_sprite.texture.height);
        }
        finally
        {
            HttpClient.DefaultProxy = proxy;
            listener.Stop();
        }
    }
}
