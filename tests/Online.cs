// Test helper: a local web server that answers every request with 200, with the proxy setting pointed at it,
// so the game's connectivity check succeeds; disposing it points the proxy at a closed port (offline).
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

sealed class Online : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

    public Online()
    {
        listener.Start();
        HttpClient.DefaultProxy = new WebProxy("http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Task.Run(Serve);
    }

    async Task Serve()
    {
        byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
        while (true)
        {
            using (TcpClient client = await listener.AcceptTcpClientAsync())
            using (NetworkStream stream = client.GetStream())
            {
                byte[] buffer = new byte[4096];
                await stream.ReadAsync(buffer, 0, buffer.Length);
                await stream.WriteAsync(answer, 0, answer.Length);
            }
        }
    }

    public static void Off()
    {
        HttpClient.DefaultProxy = new WebProxy("http://localhost:9");
    }

    public void Dispose()
    {
        listener.Stop();
        Off();
    }
}
