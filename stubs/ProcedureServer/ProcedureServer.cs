// Stand-in for the meter maker's server that receives procedure files sent from the configurator (Send, frmEnterCredentials).
// It runs on this machine: it accepts a file PUT to <prefix><file name> by the user and password it was started with
// (HTTP Basic sign-in) and stores it in its folder; any other sign-in gets 401.
// Usage: ProcedureServer [prefix (default http://localhost:8765/procedures/)] [folder (default ./received)] [user (default user)] [password (default password)]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace ProcedureServer
{
    public class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;
        private readonly string expectedAuthorization;

        public Server(string prefix, string folder, string user, string password)
        {
            this.folder = folder;
            expectedAuthorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            Directory.CreateDirectory(folder);
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                using (HttpListenerResponse response = context.Response)
                {
                    string fileName = Path.GetFileName(context.Request.Url.AbsolutePath);
                    if (context.Request.Headers["Authorization"] != expectedAuthorization)
                        response.StatusCode = 401;
                    else if (context.Request.HttpMethod != "PUT" || fileName.Length == 0)
                        response.StatusCode = 400;
                    else
                    {
                        using (FileStream file = File.Create(Path.Combine(folder, fileName)))
                            context.Request.InputStream.CopyTo(file);
                        response.StatusCode = 201;
                        Console.WriteLine("received " + Path.Combine(folder, fileName));
                    }
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:8765/procedures/";
            using (new Server(prefix, args.Length > 1 ? args[1] : "received", args.Length > 2 ? args[2] : "user", args.Length > 3 ? args[3] : "password"))
            {
                Console.WriteLine("Listening on " + prefix + "; Ctrl+C stops.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
