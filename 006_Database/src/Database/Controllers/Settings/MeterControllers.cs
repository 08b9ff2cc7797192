/*
 * Reads and writes Meter rows with Dapper, taking a new connection from ConnectionFactory on each
 * call and disposing it when the method returns. Deletes and the update run inside a transaction
 * and report failure as false after rolling back; the insert and the reads let exceptions reach
 * the caller. The insert uses last_insert_rowid, a SQLite function, to return the new row's Id.
 */
using Dapper;
using Domain.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Database.Controllers.Settings
{
    public class MeterControllers
    {
        /// <summary>
        /// Each meter is deleted and committed in its own transaction, so a failure on one item
        /// leaves earlier deletions in place and returns false without trying the later items. An
        /// empty list returns true.
        /// </summary>
        public bool RemoveMeter(List<Meter> meter)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                for (int i = 0; i < meter.Count; i++)
                {
                    // BeginTransaction is called directly on the connection, so GetConnection must
                    // hand back an open connection.
                    using (var transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            var sql = "delete from Meter where (Id = @Id)";

                            connection.Execute(sql, new
                            {
                                Id = meter[i].Id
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

        public int AddMeter(Meter meter)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                // The insert and the id query run as one command on the same connection, so
                // last_insert_rowid refers to this insert. Single throws if no value comes back.
                var sql = "insert into Meter(SerialNo,Status,Type,Name,Cycle,TestDate) values(@SerialNo,@Status,@Type,@Name,@Cycle,@TestDate);SELECT CAST(last_insert_rowid() as int)";


                return connection.Query<int>(sql, new
                {
                    SerialNo = meter.SerialNo,
                    Status = meter.Status,
                    Type = meter.Type,
                    Name = meter.Name,
                    Cycle = meter.Cycle,
                    TestDate = meter.TestDate
                }).Single();
            }
        }

        public bool UpdateMeter(Meter meter)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // True is returned after commit even when no row has this Id, because the
                        // affected-row count from Execute is not checked.
                        var sql = "update Meter set SerialNo = @SerialNo, Status = @Status, Type = @Type, Name = @Name, Cycle = @Cycle, TestDate = @TestDate where (Id = @Id)";

                        connection.Execute(sql, new
                        {
                            Id = meter.Id,
                            SerialNo = meter.SerialNo,
                            Status = meter.Status,
                            Type = meter.Type,
                            Name = meter.Name,
                            Cycle = meter.Cycle,
                            TestDate = meter.TestDate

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

        public List<Meter> GetAllMeters()
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                // Columns are mapped to Meter properties by name.
                return connection.Query<Meter>("select * from Meter").ToList();
            }
        }

        public Meter GetMeterById(int? id)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                // A null id makes the condition Id = NULL, which matches no row, so null is
                // returned.
                return connection.Query<Meter>("select * from Meter where Id = @Id", new
                {
                    Id = id
                }).FirstOrDefault();
            }
        }

        public Meter GetMeterBySerialNo(string serialNo)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                // If several rows share a serial number, the first one returned is used; the
                // result is null when none match.
                return connection.Query<Meter>("select * from Meter where SerialNo = @SerialNo", new
                {
                    SerialNo = serialNo
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Works like the list overload for a single meter: false after rollback on error, true
        /// otherwise, including when no row matched.
        /// </summary>
        public bool RemoveMeter(Meter meter)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        var sql = "delete from Meter where (Id = @Id)";
                        connection.Execute(sql, new
                        {
                            Id = meter.Id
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
