namespace MVVM.DataProviders.TelbetorReader.ExportFromPatPlus
{
    using System;
    using System.Data.SQLite;

    /// <summary>
    /// Validate client structures.
    /// </summary>
    public class ClientStructureValidate : PatPlusFilesStructureValidate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientStructureValidate"/> class.
        /// </summary>
        /// <param name="clientFile">The client file.</param>
        public ClientStructureValidate(string clientFile) : base(clientFile)
        {
        }

        /// <summary>
        /// Determines whether the specified client file structure is incorrect.
        /// </summary>
        /// <returns>Returns true if structure is correct.</returns>
        public override bool IsStructureValid()
        {
            try
            {
                _result = true;
                _sqliteConnection = EstablishConnectionWithClientFile(_clientFile);

                this.CheckIfTableExists("ElectricalResult");
                this.CheckIfTableExists("ElectricalTest");
                this.CheckIfTableExists("Test");
                if (this.CheckIfTableExists("Tree"))
                {
                    this.CheckIfTreeClientExist();
                }

                this.CheckIfTableExists("TreeValue");

                DisposeConnection(_sqliteConnection);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }

            return base.IsStructureValid();
        }

        private bool CheckIfTreeClientExist()
        {
            SQLiteCommand createCommand = new SQLiteCommand($"SELECT Id FROM Tree WHERE Type='1';", _sqliteConnection);
            SQLiteDataReader reader = createCommand.ExecuteReader();

            while (reader.Read())
            {
                createCommand.Dispose();
                return true;
            }
            
            createCommand.Dispose();
            _result = false;
            return _result;
        }
    }
}
