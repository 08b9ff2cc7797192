/*
 * Entity Framework context over a client's SQLite file. The static constructor turns off EF's
 * database initialization, so the schema comes only from CreateTables, which OpenClientFile runs
 * on a freshly opened connection before that connection is handed to the base constructor. Table
 * names are the DbSet type names without pluralizing, matching the CREATE TABLE names. Each
 * context also builds a ClientControllerManager bound to itself.
 */
using Database.Controllers;
using DataTypes;
using Domain.Client;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.SQLite;

namespace Database.Contexts
{
    /// <summary>
    /// Baza danych klienta (plik Constants.ClientIdName w Constants.PathToPatAnalyzeClients); nowy plik dostaje tabele przy otwarciu
    /// </summary>
    public class ClientDataContext : DbContext
    {
        /// <summary>
        /// Every statement uses IF NOT EXISTS, so running the batch on an existing file changes
        /// nothing; ON DELETE CASCADE chains Tree to TreeDetails and Test, Test to TestExtensions
        /// and Value, and Value to ValueDetails, which SQLite applies only because the connection
        /// string turns foreign keys on.
        /// </summary>
        private const string CreateTables =
            "CREATE TABLE IF NOT EXISTS Tree (Id INTEGER PRIMARY KEY AUTOINCREMENT, ParentId int, Type int DEFAULT 0, Name text, ShortName text, TreeIndex int, State int DEFAULT 0);" +
            "CREATE TABLE IF NOT EXISTS TreeDetails (Id INTEGER PRIMARY KEY AUTOINCREMENT, TreeId int REFERENCES Tree(Id) ON DELETE CASCADE, Key text, Value text);" +
            "CREATE TABLE IF NOT EXISTS Test (Id INTEGER PRIMARY KEY AUTOINCREMENT, TreeId int REFERENCES Tree(Id) ON DELETE CASCADE, MeterId int, InspectorId int, Evaluation int DEFAULT 0, Sequence text, Description text, TestDate datetime);" +
            "CREATE TABLE IF NOT EXISTS TestExtensions (Id INTEGER PRIMARY KEY AUTOINCREMENT, TestId int REFERENCES Test(Id) ON DELETE CASCADE, Key text, Value text);" +
            "CREATE TABLE IF NOT EXISTS Value (Id INTEGER PRIMARY KEY AUTOINCREMENT, TestId int REFERENCES Test(Id) ON DELETE CASCADE, Type int DEFAULT 0);" +
            "CREATE TABLE IF NOT EXISTS ValueDetails (Id INTEGER PRIMARY KEY AUTOINCREMENT, ValueId int REFERENCES Value(Id) ON DELETE CASCADE, Key text, Value text);" +
            "CREATE TABLE IF NOT EXISTS Config (Id INTEGER PRIMARY KEY AUTOINCREMENT, TypeOfSettings text, ValueOfSettings text);";

        static ClientDataContext()
        {
            // Passing null removes EF's initializer, so EF never tries to create or check the
            // database itself; the tables come only from the CREATE batch.
            System.Data.Entity.Database.SetInitializer<ClientDataContext>(null);
        }

        /// <summary>
        /// The true argument makes the context own the opened connection, so disposing the context
        /// also closes it.
        /// </summary>
        public ClientDataContext() : base(OpenClientFile(), true)
        {
            ClientControllerManager = new ClientControllerManager(this);
        }

        private static SQLiteConnection OpenClientFile()
        {
            // Foreign Keys=True enables foreign key enforcement for this connection, which the
            // cascading deletes need; the second constructor argument makes the connection string
            // be parsed by the framework's parser.
            var connection = new SQLiteConnection("Data Source=" + Constants.PathToPatAnalyzeClients + "\\" + Constants.ClientIdName + ";Version=3;Foreign Keys=True", true);
            // Opened here because the table batch has to run before EF first uses the connection.
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = CreateTables;
                command.ExecuteNonQuery();
            }
            return connection;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without removing this convention EF would query tables such as Trees, Tests and
            // Values, which CreateTables does not create.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }

        public DbSet<Tree> Tree { get; set; }

        public DbSet<TreeDetails> TreeDetails { get; set; }

        public DbSet<Test> Test { get; set; }

        public DbSet<TestExtensions> TestExtensions { get; set; }

        public DbSet<Value> Value { get; set; }

        public DbSet<ValueDetails> ValueDetails { get; set; }

        public DbSet<Config> Config { get; set; }

        public ClientControllerManager ClientControllerManager { get; set; }
    }
}
