/*
 * Reads client and device entries straight from the per-client SQLite files and builds display
 * helpers for the tree. RetrieveAllClientsFromDirectory lists every client entry across the files
 * in the clients directory and returns each file's bare name. RetrieveAllDevicesFromClient takes
 * that name back to reopen the file and list its devices. GetLocationOfDevice walks parent links
 * through the supplied controller to build a slash path, and SelectTreeIcon picks a style geometry
 * for each tree type.
 */
using DataTypes;
using DataTypes.Enums;
using Database;
using Database.Controllers;
using Domain.Client;
using Helpers;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Windows.Media;
using System.Windows;

namespace MVVM.Managers
{
    public class TreeDatabaseManager
    {
        /// <summary>
        /// Returns one (ShortName, Name, file name) tuple per distinct client row, so a file
        /// holding several client rows contributes several tuples.
        /// </summary>
        public List<Tuple<string, string, string>> RetrieveAllClientsFromDirectory()
        {
            List<Tuple<string, string, string>> clientReferenceIdClientNameClientPath = new List<Tuple<string, string, string>>();


            var filesInDirectories = Directory.GetFiles(Constants.PathToPatAnalyzeClients, Constants.PatAnalyzeFileExtension, SearchOption.TopDirectoryOnly).ToList();
            for (int i = 0; i < filesInDirectories.Count; i++)
            {
                // The try is per file: a file that cannot be opened or queried is logged and
                // skipped, and the remaining files are still read.
                try
                {
                    using (var connection = new SQLiteConnection(@"Data Source=" + filesInDirectories[i] + "; Version=3;", true))
                    {
                        connection.Open();

                        using (var command = connection.CreateCommand())
                        {
                            command.CommandText = @"SELECT DISTINCT Name,ShortName FROM Tree WHERE Type = '" + ((int)TREE_TYPES.Client).ToString() + "'";
                            command.CommandType = CommandType.Text;
                            SQLiteDataReader dataReader = command.ExecuteReader();

                            while (dataReader.Read())
                            {
                                string clientReferenceId = Convert.ToString(dataReader["ShortName"]);
                                string clientName = Convert.ToString(dataReader["Name"]);

                                // FileInfo.Name drops the directory, leaving only the file name
                                // that RetrieveAllDevicesFromClient expects.
                                clientReferenceIdClientNameClientPath.Add(new Tuple<string, string, string>(clientReferenceId, clientName, new FileInfo(filesInDirectories[i]).Name));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(e);
                }
            }
            return clientReferenceIdClientNameClientPath;
        }

        /// <summary>
        /// clientPath is a file name relative to the clients directory. Returns one (Id, ShortName,
        /// Name) tuple per device row; unlike the client scan there is no catch, so open or query
        /// errors reach the caller.
        /// </summary>
        public List<Tuple<int, string, string>> RetrieveAllDevicesFromClient(string clientPath)
        {
            List<Tuple<int, string, string>> DeviceTreeIdDeviceReferenceIdDeviceName = new List<Tuple<int, string, string>>();

            using (var connection = new SQLiteConnection(@"Data Source=" + Constants.PathToPatAnalyzeClients + "\\" + clientPath + "; Version=3;", true))
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = @"SELECT DISTINCT Id, Name,ShortName FROM Tree WHERE Type = '" + ((int)TREE_TYPES.Device).ToString() + "'";
                    command.CommandType = CommandType.Text;
                    SQLiteDataReader dataReader = command.ExecuteReader();

                    while (dataReader.Read())
                    {
                        int idFromPatAnalyze = Convert.ToInt32(dataReader["Id"]);
                        string deviceReferenceId = Convert.ToString(dataReader["ShortName"]);
                        string deviceName = Convert.ToString(dataReader["Name"]);

                        DeviceTreeIdDeviceReferenceIdDeviceName.Add(new Tuple<int, string, string>(idFromPatAnalyze, deviceReferenceId, deviceName));
                    }
                }
            }

            return DeviceTreeIdDeviceReferenceIdDeviceName;
        }

        /// <summary>
        /// Builds the path from the root down by resolving the parent first. Example: root client
        /// C1, location Hall under it, device D7 under Hall. The root gives C1/, Hall is not a
        /// device so it gives C1/Hall/, and D7 is a device so it gives C1/Hall/D7. Every id in the
        /// chain must resolve to a Tree.
        /// </summary>
        public string GetLocationOfDevice(int? id, ref ClientControllerManager dbController)
        {
            string str = null;
            Tree tree = dbController.TreeControllers.GetTreeById(id);
            // A node without a parent is treated as the root, and its part always ends with a
            // slash.
            if (!tree.ParentId.HasValue)
            {
                str = $"{tree.ShortName}/";
            }
            else
            {
                str = GetLocationOfDevice(tree.ParentId, ref dbController);
                if (tree.Type == (int)TREE_TYPES.Device)
                    str = $"{str}{tree.ShortName}";
                else
                    str = $"{str}{tree.ShortName}/";

            }
            return str;
        }

        /// <summary>
        /// Maps the client, device and localization types to style geometries by resource key. Any
        /// other type, or a resource that is not a Geometry, gives null.
        /// </summary>
        public static Geometry SelectTreeIcon(TREE_TYPES type)
        {
            switch (type)
            {
                case TREE_TYPES.Client:
                    return StyleResourceDictionary._styles["Client"] as Geometry;
                case TREE_TYPES.Device:
                    return StyleResourceDictionary._styles["Equipment"] as Geometry;
                case TREE_TYPES.Localization:
                    return StyleResourceDictionary._styles["ObjectEmpty"] as Geometry;
                default:
                    return null;
            }
        }
    }
}
