// Stand-in for the Telex.CAS service client: a TCP connection to the configuration service on
// this machine, reading and writing the line messages of MessageCodec.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using NLog;
using Telex.CAS.Common.Messages.Common;

namespace Telex.CAS.Client
{
    public enum ClientConnectionState { Disconnected, Connecting, Connected }

    public class ServiceClient
    {
        private readonly ILogger logger;
        private readonly object sendLock = new object();
        private TcpClient tcp;
        private StreamWriter writer;
        private bool closing;

        public ServiceClient(ILogger logger)
        {
            this.logger = logger;
        }

        public bool AutoReconnect { get; set; }

        public bool Connected => tcp?.Connected == true;

        public event EventHandler<MessageEventArgs> MessageReceived;
        public event EventHandler<ClientConnectionState> SocketStateChanged;
        public event EventHandler ConnectionCompleted;

        /// <summary>Keeps trying once a second while AutoReconnect is set; else throws on failure.</summary>
        public async Task ConnectAsync()
        {
            closing = false;
            while (true)
            {
                SocketStateChanged?.Invoke(this, ClientConnectionState.Connecting);
                var attempt = new TcpClient();
                try
                {
                    await attempt.ConnectAsync("127.0.0.1", MessageCodec.Port).ConfigureAwait(false);
                    var stream = attempt.GetStream();
                    lock (sendLock)
                    {
                        tcp = attempt;
                        writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
                    }
                    SocketStateChanged?.Invoke(this, ClientConnectionState.Connected);
                    _ = Task.Run(() => ReadLoop(attempt, new StreamReader(stream, Encoding.UTF8)));
                    Raise(() => ConnectionCompleted?.Invoke(this, EventArgs.Empty));
                    return;
                }
                catch (SocketException) when (AutoReconnect && !closing)
                {
                    attempt.Dispose();
                    SocketStateChanged?.Invoke(this, ClientConnectionState.Disconnected);
                    await Task.Delay(1000).ConfigureAwait(false);
                }
                if (closing)
                    return;
            }
        }

        public void Send(object message)
        {
            lock (sendLock)
            {
                writer.WriteLine(MessageCodec.Encode(message));
            }
        }

        public void Close()
        {
            closing = true;
            tcp?.Close();
        }

        private async Task ReadLoop(TcpClient connection, StreamReader reader)
        {
            try
            {
                string line;
                while ((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                {
                    var message = MessageCodec.Decode(line);
                    if (message != null)
                        Raise(() => MessageReceived?.Invoke(this, new MessageEventArgs(message)));
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // The connection dropped or was closed.
            }
            connection.Dispose();
            SocketStateChanged?.Invoke(this, ClientConnectionState.Disconnected);
            if (AutoReconnect && !closing)
                await ConnectAsync().ConfigureAwait(false);
        }

        /// <summary>A failing handler is logged so that it does not end the connection.</summary>
        private void Raise(Action raise)
        {
            try
            {
                raise();
            }
            catch (Exception e)
            {
                logger.Error(e, "Message handler failed");
            }
        }
    }
}
