// Stand-in for the cloud service of the app (its sign-in API, session API and drive API hosts):
// a small HTTP/1.1 server on 127.0.0.1 that the app reaches as its HTTP proxy. The app sends
// absolute-form requests ("GET http://host/path HTTP/1.1"); the server routes them on host + path
// to CloudService, which does the work from the data folder and memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Cloud
{
    /// <summary>One HTTP request as the service sees it.</summary>
    public sealed class CloudRequest
    {
        public string Method;
        public string Host;
        /// <summary>Path without the query, percent-decoded.</summary>
        public string Path;
        public string Query;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = Array.Empty<byte>();

        public string Header(string name) => Headers.TryGetValue(name, out var v) ? v : null;

        /// <summary>Value of one cookie of the Cookie header, or null.</summary>
        public string Cookie(string name)
        {
            var cookies = Header("Cookie");
            if (cookies == null)
            {
                return null;
            }
            foreach (var part in cookies.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim() == name)
                {
                    return part.Substring(eq + 1).Trim();
                }
            }
            return null;
        }

        public string BodyText => Encoding.UTF8.GetString(Body);
    }

    /// <summary>One HTTP reply.</summary>
    public sealed class CloudResponse
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body = Array.Empty<byte>();

        public static CloudResponse Text(string text, string contentType = "application/json; charset=utf-8", int status = 200)
            => new CloudResponse { Status = status, ContentType = contentType, Body = Encoding.UTF8.GetBytes(text) };
    }

    /// <summary>
    /// The server. Start it with <see cref="Start"/>, point the app's http_proxy (or
    /// HttpClient.DefaultProxy) at <see cref="ProxyUrl"/>, stop it with <see cref="Stop"/>.
    /// </summary>
    public sealed class CloudServer : IDisposable
    {
        private const int MaxHeadBytes = 64 * 1024;

        private readonly TcpListener listener;
        private readonly CancellationTokenSource stop = new CancellationTokenSource();

        /// <summary>The service behind the server: accounts, tokens, backups, uploaded histories.</summary>
        public CloudService Service { get; }

        /// <summary>The loopback port the server listens on.</summary>
        public int Port { get; }

        /// <summary>The proxy URL to give the app, e.g. http_proxy=http://127.0.0.1:PORT.</summary>
        public string ProxyUrl => "http://127.0.0.1:" + Port;

        /// <summary>The data folder copied beside the assembly that references this project.</summary>
        public static string DefaultDataFolder => Path.Combine(AppContext.BaseDirectory, "CloudData");

        private CloudServer(CloudService service, int port)
        {
            Service = service;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            _ = AcceptLoop();
        }

        /// <summary>Starts a server on 127.0.0.1 (port 0: any free port) serving the given data folder.</summary>
        public static CloudServer Start(string dataFolder = null, int port = 0)
        {
            var server = new CloudServer(new CloudService(dataFolder ?? DefaultDataFolder), port);
            Console.WriteLine("cloud stand-in listening on " + server.ProxyUrl);
            return server;
        }

        public void Stop()
        {
            if (!stop.IsCancellationRequested)
            {
                stop.Cancel();
                listener.Stop();
            }
        }

        public void Dispose() => Stop();

        private async Task AcceptLoop()
        {
            while (!stop.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync(stop.Token);
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        /// <summary>Reads one request, answers it and closes the connection.</summary>
        private async Task Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new RequestReader(stream);
                    var request = await reader.ReadAsync(stop.Token);
                    if (request == null)
                    {
                        return;
                    }
                    CloudResponse response;
                    try
                    {
                        response = request.Method == "CONNECT"
                            ? CloudResponse.Text("tunnels are not served\n", "text/plain", 405)
                            : Service.Handle(request);
                    }
                    catch (Exception e)
                    {
                        response = CloudResponse.Text(e.Message + "\n", "text/plain", 500);
                    }
                    await WriteAsync(stream, request.Method, response);
                }
                catch (Exception)
                {
                    // The client went away or sent something unreadable; nothing to answer.
                }
            }
        }

        private async Task WriteAsync(Stream stream, string method, CloudResponse response)
        {
            var head = new StringBuilder();
            head.Append("HTTP/1.1 ").Append(response.Status).Append(' ').Append(Reason(response.Status)).Append("\r\n");
            head.Append("Content-Type: ").Append(response.ContentType).Append("\r\n");
            head.Append("Content-Length: ").Append(response.Body.Length).Append("\r\n");
            // Each reply closes the connection, so every request needs a new one, whereas HTTP/1.1
            // keeps connections open by default.
            head.Append("Connection: close\r\n\r\n");
            var bytes = Encoding.ASCII.GetBytes(head.ToString());
            await stream.WriteAsync(bytes, 0, bytes.Length, stop.Token);
            if (method != "HEAD")
            {
                await stream.WriteAsync(response.Body, 0, response.Body.Length, stop.Token);
            }
            await stream.FlushAsync(stop.Token);
        }

        private static string Reason(int status)
        {
            switch (status)
            {
                case 200: return "OK";
                case 400: return "Bad Request";
                case 401: return "Unauthorized";
                case 404: return "Not Found";
                case 405: return "Method Not Allowed";
                default: return "Error";
            }
        }

        /// <summary>Parses one HTTP/1.1 request (absolute-form or origin-form target) from a stream.</summary>
        private sealed class RequestReader
        {
            private readonly Stream stream;
            private readonly byte[] buffer = new byte[8192];
            private int start;
            private int end;

            public RequestReader(Stream stream)
            {
                this.stream = stream;
            }

            public async Task<CloudRequest> ReadAsync(CancellationToken token)
            {
                string requestLine = await ReadLineAsync(token);
                if (string.IsNullOrEmpty(requestLine))
                {
                    return null;
                }
                var parts = requestLine.Split(' ');
                if (parts.Length != 3)
                {
                    return null;
                }
                var request = new CloudRequest { Method = parts[0].ToUpperInvariant() };
                int headBytes = requestLine.Length;
                string line;
                while (!string.IsNullOrEmpty(line = await ReadLineAsync(token)))
                {
                    headBytes += line.Length;
                    if (headBytes > MaxHeadBytes)
                    {
                        return null;
                    }
                    int colon = line.IndexOf(':');
                    if (colon > 0)
                    {
                        string name = line.Substring(0, colon).Trim();
                        string value = line.Substring(colon + 1).Trim();
                        // Repeated headers (Cookie may come twice) are joined as one list.
                        request.Headers[name] = request.Headers.TryGetValue(name, out var old)
                            ? old + (name.Equals("Cookie", StringComparison.OrdinalIgnoreCase) ? "; " : ", ") + value
                            : value;
                    }
                }

                string target = parts[1];
                string host = request.Header("Host");
                if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                {
                    var uri = new Uri(target);
                    host = uri.Host;
                    target = uri.PathAndQuery;
                }
                request.Host = StripPort(host ?? string.Empty).ToLowerInvariant();
                int q = target.IndexOf('?');
                request.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
                request.Query = q < 0 ? string.Empty : target.Substring(q + 1);

                if (string.Equals(request.Header("Expect"), "100-continue", StringComparison.OrdinalIgnoreCase))
                {
                    var cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                    await stream.WriteAsync(cont, 0, cont.Length, token);
                }
                if (string.Equals(request.Header("Transfer-Encoding"), "chunked", StringComparison.OrdinalIgnoreCase))
                {
                    request.Body = await ReadChunkedAsync(token);
                }
                else if (long.TryParse(request.Header("Content-Length"), out long length) && length > 0)
                {
                    request.Body = await ReadBytesAsync(checked((int)length), token);
                }
                return request;
            }

            private static string StripPort(string host)
            {
                if (host.StartsWith("["))
                {
                    int close = host.IndexOf(']');
                    return close > 0 ? host.Substring(0, close + 1) : host;
                }
                int colon = host.IndexOf(':');
                return colon < 0 ? host : host.Substring(0, colon);
            }

            private async Task<bool> FillAsync(CancellationToken token)
            {
                if (start > 0)
                {
                    Buffer.BlockCopy(buffer, start, buffer, 0, end - start);
                    end -= start;
                    start = 0;
                }
                int n = await stream.ReadAsync(buffer, end, buffer.Length - end, token);
                end += n;
                return n > 0;
            }

            private async Task<string> ReadLineAsync(CancellationToken token)
            {
                var line = new StringBuilder();
                while (true)
                {
                    while (start < end)
                    {
                        char c = (char)buffer[start++];
                        if (c == '\n')
                        {
                            return line.ToString().TrimEnd('\r');
                        }
                        line.Append(c);
                        if (line.Length > MaxHeadBytes)
                        {
                            throw new InvalidDataException("line too long");
                        }
                    }
                    if (!await FillAsync(token))
                    {
                        return line.Length == 0 ? null : line.ToString();
                    }
                }
            }

            private async Task<byte[]> ReadBytesAsync(int count, CancellationToken token)
            {
                var result = new byte[count];
                int done = 0;
                while (done < count)
                {
                    if (start == end && !await FillAsync(token))
                    {
                        throw new EndOfStreamException();
                    }
                    int n = Math.Min(count - done, end - start);
                    Buffer.BlockCopy(buffer, start, result, done, n);
                    start += n;
                    done += n;
                }
                return result;
            }

            private async Task<byte[]> ReadChunkedAsync(CancellationToken token)
            {
                var body = new MemoryStream();
                while (true)
                {
                    string sizeLine = await ReadLineAsync(token) ?? throw new EndOfStreamException();
                    int semi = sizeLine.IndexOf(';');
                    int size = Convert.ToInt32((semi < 0 ? sizeLine : sizeLine.Substring(0, semi)).Trim(), 16);
                    if (size == 0)
                    {
                        // Trailers end with an empty line.
                        while (!string.IsNullOrEmpty(await ReadLineAsync(token)))
                        {
                        }
                        return body.ToArray();
                    }
                    var chunk = await ReadBytesAsync(size, token);
                    body.Write(chunk, 0, chunk.Length);
                    await ReadLineAsync(token);
                }
            }
        }
    }
}
