/*
 * Moves client and device data read from an XLS sheet into the SQLite program database, where each
 * client or device is a Tree row and its properties are key/value TreeDetails rows. The two
 * dictionary builders map import fields to those keys. CreateDeviceIfNotExist writes a device
 * through a SQLiteCommand passed in by the caller. The two CheckIf...ExistInDb methods read stored
 * properties back into import objects by pivoting TreeDetails rows into columns, so the key
 * strings must stay identical in all these places. CreateClientDbIfNotExist adds the client record
 * through a DatabaseConnection context rather than a raw command.
 */
namespace MVVM.DataProviders.TelbetorReader.ImportFromXLS.ExcelImport
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using Database;
    using Domain.Client;
    using Helpers.ExtensionMethod;
    using MVVM.ExcelModel;
    using MVVM.Managers;

    /// <summary>
    ///     Contain main methods for import procedure from XLS to program database.
    /// </summary>
    public class ImportXLSManager : DatabaseController
    {
        /// <summary>
        ///     Adds the client to the database if it does not exist yet.
        /// </summary>
        /// <param name="importXLSClient">Client data from XLS file.</param>
        /// <param name="clientIdManager">Manager for accessing existing client data.</param>
        /// <returns>Path to client database.</returns>
        public string CreateClientDbIfNotExist(ImportClient importXLSClient, ClientIdManager clientIdManager)
        {
            // A client id already in clientIdWithPath is not added again, and the method returns
            // an empty string, so callers can recognise a newly added client by a non-empty path.
            if (!clientIdManager.clientIdWithPath.ContainsKey(importXLSClient.ClientId))
            {
                // The global ClientIdName is saved here and restored after the using block, so it
                // holds the new client's file name only while the block below runs.
                var clientIdName = DataTypes.Constants.ClientIdName;
                // The new name is the client id and the current date-time, each passed through its
                // special-character remover, joined by an underscore and followed by the client
                // file extension.
                DataTypes.Constants.ClientIdName = importXLSClient.ClientId.RemoveSpecialCharacters() + "_" +
                    DateTime.Now.ToString().RemoveSpecialCharactersInDate() + DataTypes.Constants.ClientFileExtension;
                // The returned path is built from this temporary name, so it points at the new
                // client file under PathToPatAnalyzeClients.
                var clientFilePath = Path.Combine(DataTypes.Constants.PathToPatAnalyzeClients, 
                    DataTypes.Constants.ClientIdName);

                using (var context = new DatabaseConnection())
                {
                    // The Tree row is added before the details are built, so each detail takes
                    // tree.Id as it stands after AddTree has run.
                    Tree tree = new Tree
                    {
                        ShortName = importXLSClient.ClientId,
                        Name = importXLSClient.ClientName,
                    };
                    context.DbClient.ClientControllerManager.TreeControllers.AddTree(tree);

                    // Each client property becomes one TreeDetails row, and its Key must match a
                    // column that CheckIfClientExistInDb pivots out of TreeDetails.
                    TreeDetails clientAddress = new TreeDetails
                    {
                        Key = "Address",
                        TreeId = tree.Id,
                        Value = importXLSClient.ClientAddress,
                    };
                    TreeDetails clientZipCode = new TreeDetails
                    {
                        Key = "ZipCode",
                        TreeId = tree.Id,
                        Value = importXLSClient.ClientZipCode,
                    };
                    TreeDetails clientCity = new TreeDetails
                    {
                        Key = "City",
                        TreeId = tree.Id,
                        Value = importXLSClient.ClientCity,
                    };
                    TreeDetails clientEmail = new TreeDetails
                    {
                        Key = "Email",
                        TreeId = tree.Id,
                        Value = importXLSClient.ClientEmail,
                    };
                    TreeDetails clientPhoneNumber = new TreeDetails
                    {
                        Key = "PhoneNumber",
                        TreeId = tree.Id,
                        Value = importXLSClient.ClientPhoneNumber,
                    };
                    
                    context.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(clientAddress);
                    context.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(clientZipCode);

                    context.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(clientCity);
                    context.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(clientEmail);
                    context.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(clientPhoneNumber);
                }
                
                // Puts back the name saved before the import, after the connection context has
                // been disposed.
                DataTypes.Constants.ClientIdName = clientIdName;

                return clientFilePath;
            }
            else
            {
                // Returned when the client id is already known, and nothing is written.
                return string.Empty;
            }
        }

        /// <summary>
        ///     Creates dictionary with insert values.
        /// </summary>
        /// <param name="importXLSDevice">Device contain insert values.</param>
        /// <returns>Returns dictionary with insert values.</returns>
        public Dictionary<string, string> CreateDeviceInsertValueDictionary(ImportXLSDevice importXLSDevice)
        {
            // Keys are TreeDetails keys and must match the aliases read back in
            // CheckIfDeviceExistInDb. The device name is stored under the XLSTypes.DeviceName text
            // because it goes into Tree.Name, and CreateDeviceIfNotExist skips that entry when
            // writing details.
            return new Dictionary<string, string>
            {
                { "Manufacturer", importXLSDevice.DeviceManufacturer },
                { "AutoTestMethod", importXLSDevice.DeviceAutoprocedure },
                { "TestInterval", importXLSDevice.DeviceCycle },
                { "Model", importXLSDevice.DeviceModel },
                { "SerialNumber", importXLSDevice.DeviceSerialNumer },
                { "MadeYear", importXLSDevice.DeviceYearOfProduction },
                { "DeviceClass", importXLSDevice.DeviceClass },
                { "NominalV", importXLSDevice.DeviceVoltage },
                { "NominalI", importXLSDevice.DeviceTension },
                { "NominalP", importXLSDevice.DevicePower },
                { "Description", importXLSDevice.DeviceDescription },
                { "Custom1", importXLSDevice.DeviceDescription1 },
                { "Custom2", importXLSDevice.DeviceDescription2 },
                { "Custom3", importXLSDevice.DeviceDescription3 },
                { DataTypes.Enums.XLSTypes.DeviceName.ToString(), importXLSDevice.DeviceName },
            };
        }

        /// <summary>
        ///     Creates dictionary with insert values.
        /// </summary>
        /// <param name="importXLClient">Client contain insert values.</param>
        /// <returns>Returns dictionary with insert values.</returns>
        public Dictionary<string, string> CreateClientInsertValueDictionary(ImportClient importXLClient)
        {
            // Uses the same keys as the client details written in CreateClientDbIfNotExist, with
            // the client name under the XLSTypes.ClientName text.
            return new Dictionary<string, string>
            {
                { "Email", importXLClient.ClientEmail },
                { "ZipCode", importXLClient.ClientZipCode },
                { "City", importXLClient.ClientCity },
                { "Address", importXLClient.ClientAddress },
                { "PhoneNumber", importXLClient.ClientPhoneNumber },
                { DataTypes.Enums.XLSTypes.ClientName.ToString(), importXLClient.ClientName },
            };
        }

        /// <summary>
        /// Creates device in tree table if not exists.
        /// </summary>
        /// <param name="cmd">The SQLite command.</param>
        /// <param name="importXLSDeviceAfterValidation">The valid data from xls file.</param>
        /// <param name="list">List of device which was inserted or rewrite in program database.</param>
        public void CreateDeviceIfNotExist(SQLiteCommand cmd, ImportXLSDevice importXLSDeviceAfterValidation, ref List<string> list)
        {
            Dictionary<string, string> insertValueDictionary = CreateDeviceInsertValueDictionary(importXLSDeviceAfterValidation);
            string deviceShortName = null;

            // The same command object is reused for every statement in this method, so its
            // parameters are cleared before each one to drop values left from earlier statements.
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@deviceId", importXLSDeviceAfterValidation.DeviceId ?? string.Empty);
            // The reader below runs cmd again, so this SELECT is the query whose rows are read.
            ExecuteNonQuery(cmd, "SELECT DISTINCT ShortName FROM Tree WHERE ShortName = @deviceId");

            // Drops entries whose value is an empty string, so they are not written. Null values
            // stay, because null?.Length gives null, which is not 0, and they are later stored as
            // an empty string. For example, a Model of "" is dropped, while a Model of null is
            // written as "".
            insertValueDictionary = insertValueDictionary
                .Where(k => k.Value?.Length != 0)
                .ToDictionary(x => x.Key, x => x.Value);
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // After the loop this holds the matching ShortName, or it stays null when no
                    // Tree row has this ShortName.
                    deviceShortName = Convert.ToString(reader["ShortName"]);
                }
            }

            // A device that already exists is left unchanged; only unknown ids are inserted.
            if (deviceShortName is null)
            {
                // The list gathers the ids inserted so far across the caller's calls, so a
                // DeviceId repeated in the sheet is inserted only once.
                if ( list.Contains(importXLSDeviceAfterValidation.DeviceId))
                {
                    return;
                }

                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@deviceName", importXLSDeviceAfterValidation.DeviceName ?? string.Empty);
                cmd.Parameters.AddWithValue("@deviceId", importXLSDeviceAfterValidation.DeviceId ?? string.Empty);
                // The new Tree row gets Type '2', ParentId '1' and State '0'. ParentId 1 is the
                // same Tree Id that CheckIfClientExistInDb reads as the client.
                ExecuteNonQuery(cmd, "INSERT INTO Tree (Name, ShortName, Type, ParentId, State ) VALUES (@deviceName, " +
                    "@deviceId, '2', '1' , '0');");

                // Recorded right after the insert, so later rows with the same id stop at the
                // check above.
                list.Add(importXLSDeviceAfterValidation.DeviceId);

                // Every remaining dictionary entry except the name becomes a TreeDetails row, tied
                // to the new device through its ShortName.
                foreach (KeyValuePair<string, string> item in insertValueDictionary)
                {
                    if (item.Key != DataTypes.Enums.XLSTypes.DeviceName.ToString())
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@deviceId", importXLSDeviceAfterValidation.DeviceId ?? string.Empty);
                        cmd.Parameters.AddWithValue("@key", item.Key);
                        cmd.Parameters.AddWithValue("@value", item.Value ?? string.Empty);
                        // Insert Or Replace takes its Id from a subquery on this device and key,
                        // so a detail row found there is replaced rather than duplicated. TreeId
                        // is looked up again from the ShortName just inserted.
                        ExecuteNonQuery(cmd,
                            "Insert Or Replace Into TreeDetails (Id, TreeId, Key, Value) Values " +
                            "((Select Id From TreeDetails Where TreeId = (Select Id From Tree Where ShortName = @deviceId And Key = @key)), " +
                            "(Select Id From Tree Where ShortName = @deviceId), " +
                            "@key, " +
                            "@value)");
                    }
                }
            }
        }

        /// <summary>
        /// Checks if client exist in program database.
        /// </summary>
        /// <param name="importXLSClient">Object of client data stored in XLS file.</param>
        /// <param name="iterationCounter">Index of device.</param>
        /// <param name="cmd">SQLite command.</param>
        /// <param name="importXLSManager">The import XLS manager.</param>
        /// <param name="_traitWithSelectedXLSColumn">The client property with mapped property.</param>
        /// <returns>Returns client.</returns>
        public ImportClient CheckIfClientExistInDb(ImportClient importXLSClient, int iterationCounter, SQLiteCommand cmd, ImportXLSManager importXLSManager, Dictionary<DataTypes.Enums.XLSTypes, string> _traitWithSelectedXLSColumn)
        {
            ImportClient importXLSClientFromDbTemp = null;
            // Pivots the TreeDetails rows of Tree Id 1 into one row with a column per key:
            // max(case ...) keeps the value of the matching key in each group, and GROUP BY TreeId
            // gives at most one row. Column order must match the reader indices below.
            string CheckIfClientExistSqlSelector = $"SELECT Tree.ShortName, Tree.Name, max(distinct case when `Key` = 'Address' then Value end) as [Address], " +
                $"max(distinct case when `Key` = 'ZipCode' then Value end) as [ZipCode], " +
                $"max(distinct case when `Key` = 'City' then Value end) as [City], " +
                $"max(distinct case when `Key` = 'Email' then Value end) as [Email], " +
                $"max(distinct case when `Key` = 'PhoneNumber' then Value end) as [PhoneNumber] " +
                $"FROM TreeDetails INNER JOIN Tree ON Tree.Id = TreeDetails.TreeId WHERE TreeDetails.TreeId = 1 GROUP BY TreeDetails.TreeId;";
            importXLSManager.ExecuteNonQuery(cmd, CheckIfClientExistSqlSelector);

            using (var reader = cmd.ExecuteReader())
            {
                // When Tree Id 1 has no TreeDetails rows, the inner join returns nothing and the
                // method returns null.
                while (reader.Read())
                {
                    try
                    {
                        // A key with no stored row yields NULL, and DBNull.ToString() gives an
                        // empty string, so missing properties come back as "".
                        importXLSClientFromDbTemp = new ImportClient
                        {
                            ClientId = reader[0].ToString(),
                            ClientName = reader[1].ToString(),
                            ClientAddress = reader[2].ToString(),
                            ClientZipCode = reader[3].ToString(),
                            ClientCity = reader[4].ToString(),
                            ClientEmail = reader[5].ToString(),
                            ClientPhoneNumber = reader[6].ToString(),
                        };
                    }
                    catch (Exception ex)
                    {
                        // A failed conversion is logged and reading continues, so the result keeps
                        // its earlier value, which is null if no row converted.
                        Logger.LogError(ex);
                    }
                }
            }

            return importXLSClientFromDbTemp;
        }

        /// <summary>
        /// Checks if device exist in program database.
        /// </summary>
        /// <param name="importXLSClient">Object of client data stored in XLS file.</param>
        /// <param name="iterationCounter">Index of device.</param>
        /// <param name="cmd">SQLite command.</param>
        /// <param name="importXLSManager">The import XLS manager.</param>
        /// <param name="_traitWithSelectedXLSColumn">The device property with mapped property.</param>
        /// <param name="importXLSDevice">The object of device stored in XLS file.</param>
        /// <returns>Returns device.</returns>
        public ImportXLSDevice CheckIfDeviceExistInDb(ImportClient importXLSClient, int iterationCounter, SQLiteCommand cmd, ImportXLSManager importXLSManager, Dictionary<DataTypes.Enums.XLSTypes, string> _traitWithSelectedXLSColumn, ImportXLSDevice importXLSDevice)
        {
            ImportXLSDevice importXLSDeviceFromDbTemp = null;
            // Applies the same pivot as the client query to the Tree row whose ShortName equals
            // @deviceId. Adding a device key means adding it here, in the reader indices and in
            // CreateDeviceInsertValueDictionary.
            string deviceProperties = $"SELECT Tree.ShortName, Tree.Name, max(distinct case when `Key` = 'Manufacturer' then Value end) as [Manufacturer], " +
                $"max(distinct case when `Key` = 'AutoTestMethod' then Value end) as [AutoTestMethod], " +
                $"max(distinct case when `Key` = 'TestInterval' then Value end) as [TestInterval], " +
                $"max(distinct case when `Key` = 'Model' then Value end) as [Model], " +
                $"max(distinct case when `Key` = 'SerialNumber' then Value end) as [SerialNumber], " +
                $"max(distinct case when `Key` = 'MadeYear' then Value end) as [MadeYear], " +
                $"max(distinct case when `Key` = 'DeviceClass' then Value end) as [DeviceClass], " +
                $"max(distinct case when `Key` = 'NominalV' then Value end) as [NominalV], " +
                $"max(distinct case when `Key` = 'NominalI' then Value end) as [NominalI], " +
                $"max(distinct case when `Key` = 'NominalP' then Value end) as [NominalP], " +
                $"max(distinct case when `Key` = 'Description' then Value end) as [Description], " +
                $"max(distinct case when `Key` = 'Custom1' then Value end) as [Custom1], " +
                $"max(distinct case when `Key` = 'Custom2' then Value end) as [Custom2], " +
                $"max(distinct case when `Key` = 'Custom3' then Value end) as [Custom3] " +
                $"FROM TreeDetails INNER JOIN Tree ON Tree.Id = TreeDetails.TreeId WHERE TreeDetails.TreeId = (Select Id From Tree Where ShortName = @deviceId) GROUP BY TreeDetails.TreeId";
            cmd.Parameters.Clear();
            // Cleared first because the command passed in may still hold parameters from earlier
            // statements. A null DeviceId is searched as an empty string.
            cmd.Parameters.AddWithValue("@deviceId", importXLSDevice.DeviceId ?? string.Empty);
            importXLSManager.ExecuteNonQuery(cmd, deviceProperties);

            using (var reader = cmd.ExecuteReader())
            {
                // Returns null when the device is unknown or has no detail rows, because the inner
                // join then yields no row.
                while (reader.Read())
                {
                    try
                    {
                        // Indices follow the SELECT column order: for example, index 9 is
                        // NominalV, read into DeviceVoltage, and index 10 is NominalI, read into
                        // DeviceTension.
                        importXLSDeviceFromDbTemp = new ImportXLSDevice
                        {
                            DeviceId = reader[0].ToString(),
                            DeviceName = reader[1].ToString(),
                            DeviceManufacturer = reader[2].ToString(),
                            DeviceAutoprocedure = reader[3].ToString(),
                            DeviceCycle = reader[4].ToString(),
                            DeviceModel = reader[5].ToString(),
                            DeviceSerialNumer = reader[6].ToString(),
                            DeviceYearOfProduction = reader[7].ToString(),
                            DeviceClass = reader[8].ToString(),
                            DeviceVoltage = reader[9].ToString(),
                            DeviceTension = reader[10].ToString(),
                            DevicePower = reader[11].ToString(),
                            DeviceDescription = reader[12].ToString(),
                            DeviceDescription1 = reader[13].ToString(),
                            DeviceDescription2 = reader[14].ToString(),
                            DeviceDescription3 = reader[15].ToString(),
                        };
                    }
                    catch (Exception ex)
                    {
                        // As in the client check, a failed row is logged and skipped.
                        Logger.LogError(ex);
                    }
                }
            }

            return importXLSDeviceFromDbTemp;
        }
    }
}
