// Stand-in for DaslFetcher.CommunicationHandlers.FetcherEventArgs (the maker's meter-communication events).
using System;

namespace DaslFetcher.CommunicationHandlers.FetcherEventArgs
{
    public class RemoteCotrollEventArgs : EventArgs
    {
        public RemoteCotrollEventArgs(string response) { Response = response; }
        public string Response { get; }
    }

    public class OperationErrorEventArgs : EventArgs
    {
        public OperationErrorEventArgs(string message) { Message = message; }
        public string Message { get; }
    }
}
