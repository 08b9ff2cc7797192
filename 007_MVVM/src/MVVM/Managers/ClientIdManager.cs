/*
 * Builds a lookup from client id to database file by opening each client file in the clients
 * directory as SQLite and reading the short name of its client tree entry.
 * ExistedClientIdInDirectory fills the public clientIdWithPath map, and GetPath answers from it,
 * so the scan must run before lookups find anything.
 */
using DataTypes;
using DataTypes.Enums;
using Database;
using Database.Controllers;
using Domain.Client;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace MVVM.Managers
{
    public class ClientIdManager
    {
        /// <summary>
        /// Keyed by client id, with the full file path from Directory.GetFiles as the value.
        /// Entries build up across scans and nothing here removes them.
        /// </summary>
        public Dictionary<string, string> clientIdWithPath = new Dictionary<string, string>();
        public void ExistedClientIdInDirectory()
        {
            try
            {
                var filesInDirectories = Directory.GetFiles(Constants.PathToPatAnalyzeClients, Constants.PatAnalyzeFileExtension, SearchOption.TopDirectoryOnly).ToList();
                foreach (var file in filesInDirectories)
                {
                    string clientId = GetClientId(file);
                    // Files that yield no client id are skipped. The first file seen for an id
                    // keeps it, and a later file with the same id does not overwrite it.
                    if (!string.IsNullOrEmpty(clientId) && !clientIdWithPath.ContainsKey(clientId))
                    {
                        clientIdWithPath.Add(clientId, file);
                    }
                }
            }
            catch (Exception e)
            {
                // The try wraps the whole loop, so an error on one file ends the scan; entries
                // added before it remain.
                Logger.LogError(e);
            }
        }

        public string GetPath(string cliendId)
        {
            // An unknown id gives an empty string rather than null.
            if(!clientIdWithPath.TryGetValue(cliendId, out string path))
                return string.Empty;
            return path;
        }

        public static string GetClientId(string path)
        {
            string clientId = null;

            using (var connection = new SQLiteConnection(@"Data Source= '" + path + "'; Version=3;datetimeformat=UniversalTime;datetimekind=Utc", true))
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = string.Format("SELECT DISTINCT ShortName FROM Tree WHERE Type = '{0}'", (int)TREE_TYPES.Client);
                    command.CommandType = CommandType.Text;

                    connection.Open();
                    SQLiteDataReader dataReader = command.ExecuteReader();
                    if (dataReader.HasRows)
                    {
                        // Each row overwrites clientId, so with several distinct short names the
                        // last one read is returned; with no rows the result stays null.
                        while (dataReader.Read())
                        {
                            clientId = Convert.ToString(dataReader["ShortName"]);
                        }
                    }
                    dataReader.Close();
                }
            }
            return clientId;
        }
    }
}
