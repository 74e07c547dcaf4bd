/*
 * xUnit builds one ServiceFixture for the "service" collection, so JobTests and RuleTests share
 * one server process, one IConfigurationService and one file. The assembly attribute below keeps
 * them from running in parallel on that shared model. The constructor blocks until the server
 * listens and has logged the app's first PositionConfigurationRequest. Dispose stops the service
 * before killing the server and deleting the file.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Console_Configuration_Tool.Services;
using Console_Configuration_Tool.ViewModels;
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json;
using Telex.CAS.Common.Messages.Client.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Console_Configuration_Tool.Tests
{
    /// <summary>
    /// Starts the stand-in configuration service on a free port with a fresh file, then builds the
    /// app's ViewModelLocator, whose ConfigurationService connects to it.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        private readonly Process server;

        /// <summary>
        /// Filled from the server's standard output on a thread-pool thread, hence the concurrent
        /// queue. The server prints one time-stamped type name for each decoded message.
        /// </summary>
        public ConcurrentQueue<string> ServerOutput { get; } = new ConcurrentQueue<string>();
        public string ConfigurationPath { get; } = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
        public ViewModelLocator Locator { get; }
        public IConfigurationService Service { get; }

        public ServiceFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
            probe.Stop();
            // Set in this process too, because the app's ServiceClient reads CAS_SERVICE_PORT
            // through MessageCodec.Port when it connects.
            Environment.SetEnvironmentVariable("CAS_SERVICE_PORT", port);

            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ConfigurationServer.dll"));
            start.ArgumentList.Add(ConfigurationPath);
            start.Environment["CAS_SERVICE_PORT"] = port;
            server = Process.Start(start);
            server.OutputDataReceived += (s, e) => { if (e.Data != null) ServerOutput.Enqueue(e.Data); };
            server.BeginOutputReadLine();
            WaitFor(() => ServerOutput.Any(l => l.StartsWith("Listening")));

            Locator = new ViewModelLocator();
            Service = SimpleIoc.Default.GetInstance<IConfigurationService>();
            // The locator's service connects and sends its load request. Waiting for that log line
            // means every test starts after the request.
            WaitFor(() => ServerOutput.Any(l => l.EndsWith("PositionConfigurationRequest")));
        }

        /// <summary>
        /// The response reaches the model only through WPF's dispatcher, which does not run here,
        /// so the model the service stores is read from its file.
        /// </summary>
        public void LoadStoredModel() =>
            Service.ConfigurationModel = JsonConvert.DeserializeObject<PositionConfigurationModel>(File.ReadAllText(ConfigurationPath));

        /// <summary>
        /// Polls every 50 ms and throws TimeoutException once 30 seconds pass with the condition
        /// still false. A condition that is already true returns at once.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(30))
                    throw new TimeoutException();
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            Service.Stop();
            server.Kill();
            File.Delete(ConfigurationPath);
        }
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture> { }
}
