// Stand-in for DaslFetcher.DataProviders.Fetcher (the maker's meter search). A "remote meter" is a results JSON file
// named <MeterName>_<SerialNumber>.json that the user puts into RemoteMetersDirectory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DaslFetcher.Meters;

namespace DaslFetcher.DataProviders
{
    public class Fetcher
    {
        // the search runs in the background; its result is handed to the thread that made the fetcher (the window's)
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public static string RemoteMetersDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "RemoteMeters");

        public List<Meter> AvailableMeters { get; private set; } = new List<Meter>();

        public event EventHandler MeterSearchFinished;

        public void SearchRemoteMeters()
        {
            Task.Run(() =>
            {
                AvailableMeters = Directory.Exists(RemoteMetersDirectory)
                    ? Directory.GetFiles(RemoteMetersDirectory, "*.json").OrderBy(f => f).Select(f => new Meter(f, _context)).ToList()
                    : new List<Meter>();
                if (_context != null)
                    _context.Post(_ => MeterSearchFinished?.Invoke(this, EventArgs.Empty), null);
                else
                    MeterSearchFinished?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
