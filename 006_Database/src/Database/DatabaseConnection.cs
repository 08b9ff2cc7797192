/*
 * Pairs a per-instance ClientDataContext, created by the constructor and released by Dispose, with
 * a static SettingsDb shared by every instance, which EstablishConnection creates and
 * DisposeConnection drops.
 */
using System;
using Domain;
using Database.Contexts;


namespace Database
{
    public class DatabaseConnection: IDisposable
    {
        public ClientDataContext DbClient { get; set; }

        public static SettingsDb DbSettings { get; set; }


        public DatabaseConnection()
        {
            DbClient = new ClientDataContext();
        }

        public static void EstablishConnection()
        {
            DbSettings = new SettingsDb();
        }


        public static void DisposeConnection()
        {
            DbSettings = null;
            // With the static reference cleared, collecting and then waiting for finalizers lets
            // the dropped settings object be finalized before this method returns.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        public void Dispose()
        {
            DbClient.Dispose();
        }
    }
}
