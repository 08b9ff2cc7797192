// Stand-in for DaslFetcher.Meters (the maker's meter-communication library): a remote meter.
// The stand-in's meter is a results JSON file the user supplies (see DataProviders.Fetcher); no data is made up here.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DaslFetcher.CommunicationHandlers.FetcherEventArgs;

namespace DaslFetcher.Meters
{
    public class MeterBasicInformation
    {
        public string MeterName { get; set; }
        public string SerialNumber { get; set; }
    }

    public class Meter
    {
        private volatile bool _cancelled;
        private readonly SynchronizationContext _context;

        public Meter(string resultsFile, SynchronizationContext context = null)
        {
            ResultsFile = resultsFile;
            _context = context;
            var parts = Path.GetFileNameWithoutExtension(resultsFile).Split('_');
            BasicInformation = new MeterBasicInformation
            {
                MeterName = parts[0],
                SerialNumber = parts.Length > 1 ? parts[1] : string.Empty
            };
        }

        public string ResultsFile { get; }
        public MeterBasicInformation BasicInformation { get; }
        public string LastSettings { get; private set; }

        public event EventHandler<RemoteCotrollEventArgs> RemoteControllReceived;
        public event EventHandler<OperationErrorEventArgs> OperationError;

        /// <summary>Starts the remote procedure; the meter answers with the content of its results file.</summary>
        public void RemoteControll(string settings)
        {
            LastSettings = settings;
            _cancelled = false;
            Task.Run(() =>
            {
                string response;
                try
                {
                    response = File.ReadAllText(ResultsFile);
                }
                catch (Exception e)
                {
                    Raise(() => OperationError?.Invoke(this, new OperationErrorEventArgs(e.Message)));
                    return;
                }
                if (!_cancelled)
                    Raise(() => RemoteControllReceived?.Invoke(this, new RemoteCotrollEventArgs(response)));
            });
        }

        private void Raise(Action raise)
        {
            if (_context != null)
                _context.Post(_ => raise(), null);
            else
                raise();
        }

        public void CancelRemoteControll()
        {
            _cancelled = true;
        }
    }
}
