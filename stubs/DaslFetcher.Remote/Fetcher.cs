// Stand-in for DaslFetcher.DataProviders.Fetcher (the maker's meter search). A "remote meter" is a results JSON file
// named <MeterName>_<SerialNumber>.json that the user puts into RemoteMetersDirectory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DaslFetcher.Meters;

namespace DaslFetcher.DataProviders
{
    public class Fetcher
    {
        public static string RemoteMetersDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "RemoteMeters");

        public List<Meter> AvailableMeters { get; private set; } = new List<Meter>();

        public event EventHandler MeterSearchFinished;

        public void SearchRemoteMeters()
        {
            Task.Run(() =>
            {
                AvailableMeters = Directory.Exists(RemoteMetersDirectory)
                    ? Directory.GetFiles(RemoteMetersDirectory, "*.json").OrderBy(f => f).Select(f => new Meter(f)).ToList()
                    : new List<Meter>();
                MeterSearchFinished?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
