namespace MVVM.DataProviders.TelbetorReader.ExportFromPatPlus
{
    using System;

    /// <summary>
    /// Validate main config structures.
    /// </summary>
    public class ConfigurationStructureValidate : PatPlusFilesStructureValidate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationStructureValidate"/> class.
        /// </summary>
        /// <param name="clientFile">The client file.</param>
        public ConfigurationStructureValidate(string clientFile) : base(clientFile)
        {
        }

        /// <summary>
        /// Determines whether the specified configuration file structure is incorrect.
        /// </summary>
        /// <returns>Returns true if structure is correct.</returns>
        public override bool IsStructureValid()
        {
            try
            {
                _result = true;
                _sqliteConnection = EstablishConnectionWithClientFile(_clientFile);

                this.CheckIfTableExists("ContactPersons");
                this.CheckIfTableExists("Inspectors");
                this.CheckIfTableExists("Meters");
                DisposeConnection(_sqliteConnection);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }

            return base.IsStructureValid();
        }
    }
}
