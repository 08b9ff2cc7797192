/*
 * Reports whether CheckAddress can be reached: false when no network interface is up, otherwise
 * the outcome of a HEAD request with a five-second timeout.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace Helpers
{
    public static class InternetConnectivity
    {
        /// <summary>Address asked to tell whether the online help can be reached.</summary>
        public static string CheckAddress = "https://help.updates.example/";

        public static bool IsInternetConnectionOn()
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(CheckAddress);
                request.Method = "HEAD";
                request.Timeout = 5000;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // A WebException that carries a response means the server answered, even with an
                // error status such as 404, so the connection counts as up.
                return true;
            }
            catch (Exception)
            {
                // Timeouts, failed name resolution and any other error count as no connection.
                return false;
            }
        }
    }
}
