/*
 * Stand-in for the game's servers: one small HTTP/1.1 server on 127.0.0.1, port from the first
 * argument. It answers the gift-code exchange (/exchange), the online reward list (/onlines.xml)
 * and the world ranking (/ranking.xml) from the data files beside it, and "/" for the network
 * check. Requests sent to it as an HTTP proxy (absolute URL in the request line) are answered
 * the same way by their path. Every answer carries a Date header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class GameServer
{
    static readonly string dataDir = AppContext.BaseDirectory;
    // code -> rewards "gold-emerald-nitrogen-invincible-missile", read from codes.txt
    static readonly Dictionary<string, string> codes = new Dictionary<string, string>();
    static readonly HashSet<string> usedCodes = new HashSet<string>();

    public static void Main(string[] args)
    {
        foreach (string line in File.ReadAllLines(Path.Combine(dataDir, "codes.txt")))
        {
            string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2 && !parts[0].StartsWith("#"))
                codes[parts[0]] = parts[1];
        }

        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("GameServer listening on http://127.0.0.1:" + args[0]);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                string[] requestLine = ReadLine(stream).Split(' ');
                int contentLength = 0;
                string header;
                while ((header = ReadLine(stream)).Length > 0)
                {
                    if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        contentLength = int.Parse(header.Substring(15).Trim());
                }
                byte[] body = new byte[contentLength];
                for (int read = 0; read < contentLength; )
                    read += stream.Read(body, read, contentLength - read);

                // A proxy request names the whole URL; only its path and query matter here.
                string target = requestLine[1];
                if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                    target = new Uri(target).PathAndQuery;
                string path = target.Split('?')[0];
                Dictionary<string, string> form = ParseForm(target.Contains("?") ? target.Substring(target.IndexOf('?') + 1) : "");
                foreach (var field in ParseForm(Encoding.UTF8.GetString(body)))
                    form[field.Key] = field.Value;

                Console.WriteLine(requestLine[0] + " " + requestLine[1]);
                switch (path)
                {
                    case "/":
                        Answer(stream, 200, "text/html", "<html><body>GameServer</body></html>");
                        break;
                    case "/exchange":
                        Answer(stream, 200, "application/json", Exchange(form));
                        break;
                    case "/onlines.xml":
                    case "/ranking.xml":
                        Answer(stream, 200, "text/xml", File.ReadAllText(Path.Combine(dataDir, path.Substring(1))));
                        break;
                    default:
                        Answer(stream, 404, "text/plain", "Not Found");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// method 1 looks the code up and answers its rewards; method 2 uses the code up.
    /// An unknown or used code answers ERROR.
    /// </summary>
    static string Exchange(Dictionary<string, string> form)
    {
        string code, method;
        form.TryGetValue("code", out code);
        form.TryGetValue("method", out method);
        lock (usedCodes)
        {
            if (code == null || !codes.ContainsKey(code) || usedCodes.Contains(code))
                return "ERROR";
            if (method == "2")
            {
                usedCodes.Add(code);
                return "{\"result\":\"OK\",\"method\":\"2\",\"code\":\"" + code + "\"}";
            }
            // The game reads the rewards from the sixth field.
            return "{\"result\":\"OK\",\"method\":\"1\",\"code\":\"" + code + "\",\"type\":\"gift\",\"used\":\"0\",\"rewards\":\""
                + codes[code] + "\"}";
        }
    }

    static Dictionary<string, string> ParseForm(string text)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0)
                form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return form;
    }

    static void Answer(Stream stream, int status, string contentType, string text)
    {
        byte[] body = Encoding.UTF8.GetBytes(text);
        string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n"
            + "Date: " + DateTime.UtcNow.ToString("R") + "\r\n"
            + "Content-Type: " + contentType + "; charset=utf-8\r\n"
            + "Content-Length: " + body.Length + "\r\n"
            + "Connection: close\r\n\r\n";
        byte[] headBytes = Encoding.ASCII.GetBytes(head);
        stream.Write(headBytes, 0, headBytes.Length);
        stream.Write(body, 0, body.Length);
    }

    static string ReadLine(Stream stream)
    {
        StringBuilder line = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) != -1 && b != '\n')
        {
            if (b != '\r')
                line.Append((char)b);
        }
        return line.ToString();
    }
}
