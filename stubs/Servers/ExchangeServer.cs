// Stand-in for the gift-code exchange server: a small HTTP server on 127.0.0.1 answering the codes listed in Servers/ExchangeCodes.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// POST/GET {BaseUrl}/exchange with fields method (1 = query, 2 = confirm), appId, deviceId, code.
/// Query of a valid unused code answers {"code":"..","appId":"..","deviceId":"..","status":"0","method":"1","goods":"G-E-N-I-M"}
/// (the sixth comma field is the one GameExchange.JsonParse reads); anything else answers ERROR.
/// Confirm records the redemption (once: for everybody, device: for that device), also in the redeemed file, and answers OK.
/// </summary>
public class ExchangeServer
{
    public static string CodesPath = Path.Combine(AppContext.BaseDirectory, "Servers", "ExchangeCodes.txt");

    private class Entry
    {
        public string Goods;
        public string Limit;
        public bool Used;
        public HashSet<string> Devices = new HashSet<string>();
    }

    private readonly HttpListener listener;
    private readonly Dictionary<string, Entry> codes = new Dictionary<string, Entry>();
    private readonly object gate = new object();
    private Thread thread;
    private string redeemedPath;

    /// <summary>e.g. http://127.0.0.1:54321 (no trailing slash)</summary>
    public string BaseUrl { get; private set; }

    private ExchangeServer(HttpListener listener, string baseUrl)
    {
        this.listener = listener;
        BaseUrl = baseUrl;
    }

    /// <summary>Starts on a free port; redemptions are kept in redeemedPath (a line "code TAB device" each) and read back from it.</summary>
    public static ExchangeServer Start(string redeemedPath)
    {
        Exception last = null;
        for (int attempt = 0; attempt < 10; attempt++)
        {
            int port = FreePort();
            string baseUrl = "http://127.0.0.1:" + port;
            HttpListener l = new HttpListener();
            l.Prefixes.Add(baseUrl + "/");
            try
            {
                l.Start();
            }
            catch (HttpListenerException e)
            {
                last = e;
                l.Close();
                continue;
            }
            ExchangeServer s = new ExchangeServer(l, baseUrl);
            s.LoadCodes(CodesPath);
            s.LoadRedeemed(redeemedPath);
            s.thread = new Thread(s.Serve);
            s.thread.IsBackground = true;
            s.thread.Name = "ExchangeServer";
            s.thread.Start();
            return s;
        }
        throw new InvalidOperationException("ExchangeServer: no free port", last);
    }

    public void Stop()
    {
        try
        {
            listener.Stop();
            listener.Close();
        }
        catch (ObjectDisposedException)
        {
        }
        if (thread != null)
        {
            thread.Join(2000);
        }
    }

    private static int FreePort()
    {
        TcpListener t = new TcpListener(IPAddress.Loopback, 0);
        t.Start();
        int port = ((IPEndPoint)t.LocalEndpoint).Port;
        t.Stop();
        return port;
    }

    private void LoadCodes(string path)
    {
        if (!File.Exists(path))
        {
            return;
        }
        foreach (string raw in File.ReadAllLines(path))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            string[] f = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (f.Length < 2)
            {
                continue;
            }
            Entry e = new Entry();
            e.Goods = f[1];
            e.Limit = f.Length > 2 ? f[2] : "once";
            codes[f[0]] = e;
        }
    }

    private void LoadRedeemed(string path)
    {
        redeemedPath = path;
        if (!File.Exists(path))
        {
            return;
        }
        foreach (string line in File.ReadAllLines(path))
        {
            string[] f = line.Split('\t');
            Entry e;
            if (f.Length == 2 && codes.TryGetValue(f[0], out e))
            {
                Redeem(e, f[1]);
            }
        }
    }

    private void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                string reply = Answer(ctx.Request);
                byte[] body = Encoding.UTF8.GetBytes(reply);
                ctx.Response.StatusCode = 200;
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception)
            {
                try { ctx.Response.Abort(); } catch (Exception) { }
            }
        }
    }

    private string Answer(HttpListenerRequest request)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        Parse(request.Url.Query.TrimStart('?'), fields);
        if (request.HasEntityBody)
        {
            using (StreamReader r = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                Parse(r.ReadToEnd(), fields);
            }
        }
        string method = Field(fields, "method");
        string code = Field(fields, "code");
        string device = Field(fields, "deviceId");
        string reply = "ERROR";
        if (request.Url.AbsolutePath.TrimEnd('/') == "/exchange")
        {
            lock (gate)
            {
                Entry e;
                if (codes.TryGetValue(code, out e) && Available(e, device))
                {
                    if (method == "2")
                    {
                        Redeem(e, device);
                        File.AppendAllText(redeemedPath, code + "\t" + device + "\n");
                        reply = "OK";
                    }
                    else if (method == "1")
                    {
                        reply = "{\"code\":\"" + Clean(code) + "\",\"appId\":\"" + Clean(Field(fields, "appId")) + "\",\"deviceId\":\""
                            + Clean(device) + "\",\"status\":\"0\",\"method\":\"1\",\"goods\":\"" + e.Goods + "\"}";
                    }
                }
            }
        }
        return reply;
    }

    private static void Redeem(Entry e, string device)
    {
        if (e.Limit == "once")
        {
            e.Used = true;
        }
        else if (e.Limit == "device")
        {
            e.Devices.Add(device);
        }
    }

    private static bool Available(Entry e, string device)
    {
        if (e.Limit == "once")
        {
            return !e.Used;
        }
        if (e.Limit == "device")
        {
            return !e.Devices.Contains(device);
        }
        return true;
    }

    private static void Parse(string text, Dictionary<string, string> fields)
    {
        foreach (string pair in text.Split('&'))
        {
            if (pair.Length == 0)
            {
                continue;
            }
            int eq = pair.IndexOf('=');
            string k = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
            string v = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            fields[k] = v;
        }
    }

    private static string Field(Dictionary<string, string> fields, string key)
    {
        string v;
        return fields.TryGetValue(key, out v) ? v : string.Empty;
    }

    /// <summary>Echoed values must not break JsonParse's comma/colon split.</summary>
    private static string Clean(string s)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char c in s)
        {
            if (c != ',' && c != ':' && c != '"' && c != '{' && c != '}' && c != '[' && c != ']')
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }
}
