// Stand-in for the configuration service: keeps one PositionConfigurationModel in a JSON file
// (path from the first argument), answers each PositionConfigurationRequest with it and stores
// the model of each ChangePositionConfigurationRequest. Port from CAS_SERVICE_PORT (default 5757).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Telex.CAS.Common.Messages.Client;
using Telex.CAS.Common.Messages.Client.Model;
using Telex.CAS.Common.Messages.Common;
using Telex.CAS.Common.Network;

var path = Path.GetFullPath(args.Length > 0 ? args[0] : "position-configuration.json");
var fileLock = new object();
if (!File.Exists(path))
    Store(DefaultModel());

var listener = new TcpListener(IPAddress.Loopback, MessageCodec.Port);
listener.Start();
Console.WriteLine($"Listening on port {MessageCodec.Port}, configuration in {path}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => Serve(client));
}

async Task Serve(TcpClient client)
{
    using (client)
    {
        var stream = client.GetStream();
        var reader = new StreamReader(stream, Encoding.UTF8);
        var writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
        try
        {
            string line;
            while ((line = await reader.ReadLineAsync()) != null)
            {
                var message = MessageCodec.Decode(line);
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} {message?.GetType().Name ?? "unknown message"}");
                switch (message)
                {
                    case PositionConfigurationRequest:
                        var response = new PositionConfigurationResponse { Model = Load() };
                        await writer.WriteLineAsync(MessageCodec.Encode(response));
                        break;
                    case ChangePositionConfigurationRequest change:
                        Store(change.Model);
                        break;
                }
            }
        }
        catch (IOException)
        {
            // The client went away.
        }
    }
}

PositionConfigurationModel Load()
{
    lock (fileLock)
        return JsonConvert.DeserializeObject<PositionConfigurationModel>(File.ReadAllText(path));
}

void Store(PositionConfigurationModel model)
{
    lock (fileLock)
        File.WriteAllText(path, JsonConvert.SerializeObject(model, Formatting.Indented));
}

static PositionConfigurationModel DefaultModel()
{
    var adapters = NetworkInterface.GetAllNetworkInterfaces()
        .Select(n => new AdapterInterface { Name = n.Name }).ToList();
    return new PositionConfigurationModel
    {
        CMS = new CmsConfiguration { AtlasPort = 1054 },
        Launch = new LaunchConfiguration(),
        Directory = new DirectoryConfiguration(),
        Hardware = new HardwareConfiguration
        {
            Network = new NetworkConfiguration { AdapterInterfaces = adapters, PrimaryAdapterName = adapters.FirstOrDefault()?.Name }
        },
        TSM = new TsmConfiguration { PingPort = 1054, PingResponseTTL = 1 }
    };
}
