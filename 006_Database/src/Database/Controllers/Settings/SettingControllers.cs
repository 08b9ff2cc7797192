/*
 * Reads and writes key/value Setting rows with Dapper, using a fresh connection from
 * ConnectionFactory in each method. Deletes and updates are wrapped in a transaction that is
 * rolled back on any exception, which turns the exception into a false result; the insert and most
 * reads let exceptions propagate. Settings can be addressed by Id or by Key, and GetSettingByType
 * turns a SETTING_TYPES member into its name to use as the Key.
 */
using Dapper;
using DataTypes.Enums;
using Domain.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Database.Controllers.Settings
{
    public class SettingControllers
    {
        /// <summary>
        /// Remove Settings
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public bool RemoveSetting(List<Setting> settings)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                // Deletes and commits one setting per transaction; a failure stops the loop with
                // false, and earlier deletes remain. An empty list gives true.
                for (int i = 0; i < settings.Count; i++)
                {
                    // Needs an open connection from GetConnection, since BeginTransaction is
                    // called on it directly.
                    using (var transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            connection.Execute("delete from Setting where (Id = @Id)", new
                            {
                                Id = settings[i].Id
                            }, transaction);

                            transaction.Commit();
                        }
                        catch (Exception)
                        {
                            transaction.Rollback();
                            return false;
                        }
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Add Setting
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public int AddSetting(Setting setting)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                // Both statements run on one connection, so last_insert_rowid gives the Id of this
                // insert; Single throws if no value is returned.
                var sql =
                  @"insert into Setting(Key,Value) values(@Key,@Value);SELECT CAST(last_insert_rowid() as int)";

                return connection.Query<int>(sql, new
                {
                    Key = setting.Key,
                    Value = setting.Value
                }).Single();
            }
        }


        /// <summary>
        /// Update Setting
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public bool UpdateSetting(Setting setting)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // Both Key and Value are replaced for the row with this Id; true comes
                        // back even when no row matches.
                        var sql =
                          @"update Setting set Key = @Key, Value = @Value where (Id = @Id)";

                        connection.Execute(sql, new
                        {
                            Id = setting.Id,
                            Key = setting.Key,
                            Value = setting.Value

                        }, transaction);
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Update Setting By Name
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public bool UpdateSettingByName(Setting setting)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // Matches by Key and ignores setting.Id, so every row that shares the key
                        // gets the new Value. When no row has the key, nothing is inserted and the
                        // result is still true.
                        var sql =
                          @"update Setting SET Value = @Value where (Key = @Key)";

                        connection.Execute(sql, new
                        {
                            Key = setting.Key,
                            Value = setting.Value

                        }, transaction);
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Get All Settings
        /// </summary>
        /// <returns></returns>
        public List<Setting> GetAllSettings()
        {
            using (var connection = ConnectionFactory.GetConnection())
            {

                try
                {
                    return connection.Query<Setting>("select * from Setting").ToList();
                }
                catch (Exception)
                {
                    // Rethrows as is; the connection is still disposed by the using block.
                    throw;
                }
            }
        }


        /// <summary>
        /// Get Setting
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Setting GetSettingByType(SETTING_TYPES type)
        {
            // The key is the enum member's name, so rows must be stored under exactly that name,
            // and renaming a member breaks lookups of existing rows.
            var key = type.ToString();
            using (var connection = ConnectionFactory.GetConnection())
            {
                try
                {
                    // Returns the first row with the key, or null when none exists.
                    return connection.Query<Setting>("select * from Setting where Key = @Key", new { Key = key }).FirstOrDefault();
                }
                catch (Exception)
                {
                    // A failed query also gives null, so callers cannot tell an error from a
                    // missing key.
                    return null;
                }
            }
        }

        /// <summary>
        /// Get Setting By Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Setting GetSettingById(int id)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                try
                {
                    // Null when no row has this Id; errors are rethrown.
                    return connection.Query<Setting>("select * from Setting where Id = @Id", new { Id = id }).FirstOrDefault();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Remove Setting
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public bool RemoveSetting(Setting setting)
        {
            // Deletes a single setting: false after rollback on error, true otherwise, even when
            // no row had this Id.
            using (var connection = ConnectionFactory.GetConnection())
            {
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        var sql = "delete from Setting where (Id = @Id)";

                        connection.Execute(sql, new
                        {
                            Id = setting.Id
                        }, transaction);

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        return false;
                    }
                }
            }
            return true;
        }

    }
}
