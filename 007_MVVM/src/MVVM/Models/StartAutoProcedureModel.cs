/*
 * Wraps a Fetcher to search for remote meters and to run a remote-control procedure on one chosen
 * meter. Results reach listeners through three events: SearchFinished carries the found meters,
 * ResponseReceived carries a meter's response text, and ConnectionErrorReceived reports an
 * operation error. Each relay does nothing when no handler is attached.
 */
using DaslFetcher.CommunicationHandlers.FetcherEventArgs;
using DaslFetcher.Meters;
using DaslFetcher.DataProviders;
using System.Collections.Generic;
using System;
using MVVM.Observer;

namespace MVVM.Models
{
    public class StartAutoProcedureModel
    {
        #region delegates
        public delegate void MeterHandler(List<Meter> meters);

        public delegate void ResponseHandler(string response);

        public delegate void ErrorHandler();
        #endregion

        #region Events
        public event MeterHandler SearchFinished;

        public event ResponseHandler ResponseReceived;

        public event ErrorHandler ConnectionErrorReceived;
        #endregion

        #region Fileds
        private Fetcher m_fetcher;
        private Meter m_selectedMeter;
        private int RemoteProceduresGroup = 13;
        #endregion

        #region Constructor
        public StartAutoProcedureModel()
        {
            m_fetcher = new Fetcher();
            // Subscribed once, so every search the fetcher completes raises SearchFinished with
            // its AvailableMeters list.
            m_fetcher.MeterSearchFinished += MeterSearchFinished;
        }
        #endregion

        #region Methods
        private void MeterSearchFinished(object sender, EventArgs e)
        {
            if (SearchFinished == null) return;
            SearchFinished(m_fetcher.AvailableMeters);
        }

        public void startSearchMeter()
        {
            List<int> remoteProceduresGroups = new List<int>();
            remoteProceduresGroups.Add(RemoteProceduresGroup);

            m_fetcher.SearchRemoteMeters();
        }

        /// <summary>
        /// Keeps the meter so CancelControll can reach it. Subscribes to the meter's response and
        /// error events before calling RemoteControll, so events raised during or after the call
        /// are relayed.
        /// </summary>
        public void startProcedure(Meter meter, string settings)
        {
            m_selectedMeter = meter;
            m_selectedMeter.RemoteControllReceived += RemoteControllReceived;
            m_selectedMeter.OperationError += ExecuteError;
            m_selectedMeter.RemoteControll(settings);

        }

        public void CancelControll()
        {
            // Before any startProcedure call there is no meter, so cancelling does nothing.
            if (m_selectedMeter == null) return;
            m_selectedMeter.CancelRemoteControll();
        }

        private void RemoteControllReceived(object sender, RemoteCotrollEventArgs e)
        {
            if (ResponseReceived == null) return;

            ResponseReceived(e.Response);
        }

        /// <summary>
        /// The event args are dropped, so listeners only learn that an error happened.
        /// </summary>
        private void ExecuteError(object sender, OperationErrorEventArgs e)
        {
            if (ConnectionErrorReceived == null) return;
            ConnectionErrorReceived();
        }
        #endregion
    }
}
