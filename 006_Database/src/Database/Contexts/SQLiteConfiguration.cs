/*
 * Code-based Entity Framework configuration that registers the System.Data.SQLite ADO.NET factory
 * and its EF6 provider services under the invariant names EF looks up, plus a resolver that maps
 * SQLite connections to SQLiteFactory. EF picks up a DbConfiguration subclass from the context's
 * assembly, so no app.config entries are needed.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Database.Contexts
{
    /// <summary>
    /// Rejestracja dostawcy SQLite dla Entity Framework (bez wpisów w app.config)
    /// </summary>
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            // The provider services are taken from the EF6 factory's service lookup but registered
            // under "System.Data.SQLite", the invariant name that belongs to SQLiteFactory, which
            // the resolver below returns for SQLite connections.
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetProviderFactoryResolver(new SQLiteProviderFactoryResolver());
        }

        private class SQLiteProviderFactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                // Connections of any other type fall back to the DbProviderFactories lookup.
                return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
