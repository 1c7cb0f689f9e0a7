// Stand-in for the sync gateway of the desktop software, a server that can't be had here. It is the
// post office between sync partners: putdata stores a partner's zip for its target partner, checkdata
// lists what waits for the asking partner, getdata hands a file out. It keeps the files in a folder
// (index.txt and one <id>.zip a file), so a restart keeps them. It serves
// http://127.0.0.1:<port>/cxsyncapi/; by hand: dotnet run --project stubs/CxSyncGateway -- <port> <folder>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace CxSyncGateway
{
    public class GatewayServer : IDisposable
    {
        // The client's ESyncType values this post office acts on.
        const int FullFileMandatory = 1, FullFileOptional = 2, ApkFile = 4, Event = 6;

        class StoredFile
        {
            public long Id, FileIndex;
            public int Type;
            public string Mandat, From, To, Table;
            public DateTime Inserted;
        }

        readonly string folder;
        readonly TextWriter log;
        readonly HttpListener listener = new HttpListener();
        readonly List<StoredFile> files = new List<StoredFile>();
        readonly object sync = new object();
        long lastId;

        public int Port { get; }

        // What the device saves as its gateway URL (EditSettings).
        public string Url => "http://127.0.0.1:" + Port;

        // Port 0 takes a free port.
        public GatewayServer(string folder, int port = 0, TextWriter log = null)
        {
            this.folder = folder;
            this.log = log;
            Port = port != 0 ? port : FreePort();
            Directory.CreateDirectory(folder);
            Load();
        }

        public void Start()
        {
            listener.Prefixes.Add(Url + "/cxsyncapi/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop() => listener.Close();

        public void Dispose() => Stop();

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;   // stopped
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            string path = context.Request.RawUrl.Split('?')[0];
            string[] s = path.Split('/').Skip(2).DefaultIfEmpty("").Select(Uri.UnescapeDataString).ToArray();   // after "/cxsyncapi/"
            int status = 200;
            string body = null;
            try
            {
                byte[] data = null;
                if (context.Request.HttpMethod == "PUT")
                {
                    using (var buffer = new MemoryStream())
                    {
                        context.Request.InputStream.CopyTo(buffer);
                        data = buffer.ToArray();
                    }
                }

                lock (sync)
                {
                    if (s[0] == "checkconnection2" && s.Length == 3)
                        body = Element("string", $"CheckConnection OK|{s[1]}-{s[2]}|{DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture)}");
                    else if (s[0] == "checkdata" && (s.Length == 3 || s.Length == 5))
                        body = Element("string", Listing(s[1], s[2], s.Length == 5 ? s[3] : null, s.Length == 5 ? long.Parse(s[4], CultureInfo.InvariantCulture) : 0));
                    else if (s[0] == "getdata" && s.Length == 2)
                    {
                        body = GetData(long.Parse(s[1], CultureInfo.InvariantCulture));
                        status = body != null ? 200 : 404;
                    }
                    else if (s[0] == "getnewestid" && s.Length == 3)
                        body = Element("long", files.Where(f => IsFor(f, s[1], s[2])).Select(f => f.Id).DefaultIfEmpty(0).Max());
                    else if (s[0] == "putdata" && s.Length == 7 && data != null)
                        PutData(s[1], s[2], s[3], s[4], long.Parse(s[5], CultureInfo.InvariantCulture), int.Parse(s[6], CultureInfo.InvariantCulture), data);
                    else
                        status = 404;
                }
            }
            catch (FormatException)
            {
                status = 400;
            }
            catch (Exception e)
            {
                status = 500;
                log?.WriteLine(e);
            }

            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            if (status == 200 && body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                response.ContentType = "application/xml; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
            log?.WriteLine($"{context.Request.HttpMethod} {string.Join("/", s)} -> {status}");
        }

        // The files waiting for the partner: the table's own name, or all names starting with a
        // search prefix such as "syncEvent_"; from the file index asked for on.
        string Listing(string mandat, string partner, string table, long fileIndex)
        {
            IEnumerable<StoredFile> waiting = files.Where(f => IsFor(f, mandat, partner));
            if (table != null)
                waiting = waiting.Where(f => (f.Table == table || (table.EndsWith("_") && f.Table.StartsWith(table, StringComparison.Ordinal))) && f.FileIndex >= fileIndex);

            return new XElement("CxSyncData", waiting.Select(f => new XElement("CxSyncTable",
                new XAttribute("id", f.Id),
                new XAttribute("fromPartner", f.From),
                new XAttribute("fileIndex", f.FileIndex),
                new XAttribute("type", f.Type),
                new XAttribute("inserted", f.Inserted.ToString("s", CultureInfo.InvariantCulture)),
                f.Table))).ToString(SaveOptions.DisableFormatting);
        }

        // Event and package files are gone once handed out; table files stay until a newer full file.
        string GetData(long id)
        {
            StoredFile file = files.FirstOrDefault(f => f.Id == id);
            if (file == null)
                return null;

            string body = Element("base64Binary", Convert.ToBase64String(File.ReadAllBytes(ZipPath(file.Id))));
            if (file.Type == ApkFile || file.Type == Event)
            {
                Remove(file);
                Save();
            }
            return body;
        }

        // A full file of a table replaces the files of that table the sender sent the receiver before.
        void PutData(string mandat, string from, string to, string table, long fileIndex, int type, byte[] zip)
        {
            if (type == FullFileMandatory || type == FullFileOptional)
            {
                foreach (StoredFile old in files.Where(f => IsFor(f, mandat, to) && Same(f.From, from) && f.Table == table).ToList())
                    Remove(old);
            }

            var file = new StoredFile { Id = ++lastId, Mandat = mandat, From = from, To = to, Table = table, FileIndex = fileIndex, Type = type, Inserted = DateTime.UtcNow };
            File.WriteAllBytes(ZipPath(file.Id), zip);
            files.Add(file);
            Save();
        }

        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        static bool IsFor(StoredFile f, string mandat, string partner) => Same(f.Mandat, mandat) && Same(f.To, partner);

        static string Element(string name, object content) => new XElement(name, content).ToString(SaveOptions.DisableFormatting);

        string ZipPath(long id) => Path.Combine(folder, id.ToString(CultureInfo.InvariantCulture) + ".zip");

        string IndexPath => Path.Combine(folder, "index.txt");

        void Remove(StoredFile file)
        {
            files.Remove(file);
            File.Delete(ZipPath(file.Id));
        }

        // index.txt: the last id given out, then one line a file: id, mandat, from, to, table,
        // fileIndex, type, inserted (tab-separated).
        void Save()
        {
            var lines = new List<string> { lastId.ToString(CultureInfo.InvariantCulture) };
            lines.AddRange(files.Select(f => string.Join("\t", f.Id.ToString(CultureInfo.InvariantCulture), f.Mandat, f.From, f.To, f.Table,
                f.FileIndex.ToString(CultureInfo.InvariantCulture), f.Type.ToString(CultureInfo.InvariantCulture), f.Inserted.ToString("o", CultureInfo.InvariantCulture))));
            File.WriteAllLines(IndexPath + ".tmp", lines);
            File.Move(IndexPath + ".tmp", IndexPath, true);
        }

        void Load()
        {
            if (!File.Exists(IndexPath))
                return;

            string[] lines = File.ReadAllLines(IndexPath);
            lastId = long.Parse(lines[0], CultureInfo.InvariantCulture);
            foreach (string[] p in lines.Skip(1).Select(l => l.Split('\t')))
            {
                files.Add(new StoredFile
                {
                    Id = long.Parse(p[0], CultureInfo.InvariantCulture), Mandat = p[1], From = p[2], To = p[3], Table = p[4],
                    FileIndex = long.Parse(p[5], CultureInfo.InvariantCulture), Type = int.Parse(p[6], CultureInfo.InvariantCulture),
                    Inserted = DateTime.Parse(p[7], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                });
            }
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: CxSyncGateway <port> <folder>");
                Environment.Exit(2);
            }

            string folder = Path.GetFullPath(args[1]);
            var gateway = new GatewayServer(folder, int.Parse(args[0], CultureInfo.InvariantCulture), Console.Out);
            gateway.Start();
            Console.WriteLine($"CxSyncGateway serves {gateway.Url}/cxsyncapi/ with the files in {folder}");
            Console.WriteLine($"Device gateway URL: {gateway.Url}. Ctrl+C ends.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
