// Stand-in for the Telex.CAS messages and their wire form: one JSON object per line, naming its
// message type, on a TCP port on this machine set by CAS_SERVICE_PORT (default 5757).
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Telex.CAS.Common.Messages.Client;
using Telex.CAS.Common.Messages.Client.Model;

namespace Telex.CAS.Common.Messages.Client
{
    public class PositionConfigurationRequest { }

    public class PositionConfigurationResponse
    {
        public PositionConfigurationModel Model { get; set; }
    }

    public class ChangePositionConfigurationRequest
    {
        public PositionConfigurationModel Model { get; set; }
    }
}

namespace Telex.CAS.Common.Messages.Common
{
    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(object message) { Message = message; }

        public object Message { get; }
    }

    internal static class MessageCodec
    {
        private static readonly Type[] Types =
        {
            typeof(PositionConfigurationRequest), typeof(PositionConfigurationResponse), typeof(ChangePositionConfigurationRequest)
        };

        public static int Port =>
            int.TryParse(Environment.GetEnvironmentVariable("CAS_SERVICE_PORT"), out var port) ? port : 5757;

        public static string Encode(object message)
        {
            var json = JObject.FromObject(message);
            json.AddFirst(new JProperty("MessageType", message.GetType().Name));
            return json.ToString(Formatting.None);
        }

        /// <summary>Returns null for a line naming no known message type.</summary>
        public static object Decode(string line)
        {
            var json = JObject.Parse(line);
            var name = (string)json["MessageType"];
            var type = Array.Find(Types, t => t.Name == name);
            return type == null ? null : json.ToObject(type);
        }
    }
}
