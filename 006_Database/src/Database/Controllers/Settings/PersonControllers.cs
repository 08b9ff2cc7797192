/*
 * Stores and reads Person rows with Dapper over connections from ConnectionFactory, with each
 * method opening and disposing its own connection. Deletes and the update run in transactions,
 * rolling back and returning false on any exception; the insert and the reads let exceptions
 * propagate. Reads filter by the integer value of a PERSON_TYPES member, and only GetAllPersons
 * treats ALL as no filter. The insert returns the new row's Id from last_insert_rowid on the same
 * connection.
 */
using Dapper;
using DataTypes.Enums;
using Domain.Settings;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace Database.Controllers.Settings
{
    public class PersonControllers
    {
        /// <summary>
        /// Remove Person
        /// </summary>
        /// <param name="persons"></param>
        /// <returns></returns>
        public bool RemovePerson(List<Person> persons)
        {
            // Every person gets a separate transaction that is committed before the next one
            // starts. When one delete fails, the earlier ones stay done, the later ones are not
            // tried, and false is returned. An empty list deletes nothing and returns true.
            using (var connection = ConnectionFactory.GetConnection())
            {
                for (int i = 0; i < persons.Count; i++)
                {
                    // BeginTransaction needs the connection to be open, so this relies on
                    // GetConnection having opened it.
                    using (var transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            var sql = "delete from Person where (Id = @Id)";
                            connection.Execute(sql, new
                            {
                                Id = persons[i].Id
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
        /// Add Person
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        public int AddPerson(Person person)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                // The insert and the id query share one command and one connection, so
                // last_insert_rowid returns the id of this insert; Single throws if nothing is
                // returned.
                var sql =
                  @"insert into Person(Name,PhoneNumber,Status,Email,Type,Login,Password,Address,PermissionsNumber,TermOfValidity,Attachment) values(@Name,@PhoneNumber,@Status,@Email,@Type,@Login,@Password,@Address,@PermissionsNumber,@TermOfValidity,@Attachment);SELECT CAST(last_insert_rowid() as int)";

                // Dapper binds each @name in the SQL to the property of the same name on this
                // anonymous object.
                return connection.Query<int>(sql, new
                {
                    Name = person.Name,
                    PhoneNumber = person.PhoneNumber,
                    Status = person.Status,
                    Email = person.Email,
                    Type = person.Type,
                    Login = person.Login,
                    Password = person.Password,
                    Address = person.Address,
                    PermissionsNumber = person.PermissionsNumber,
                    TermOfValidity = person.TermOfValidity,
                    Attachment = person.Attachment,
                }).Single();
            }
        }

        /// <summary>
        /// Update Person
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        public bool UpdatePerson(Person person)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // Every listed column is overwritten from person, so properties left null
                        // on the object are stored as NULL.
                        var sql =
                          @"update Person set Name = @Name, PhoneNumber = @PhoneNumber, Status = @Status, Email = @Email, Type = @Type, Login = @Login, Password = @Password, Address = @Address, PermissionsNumber = @PermissionsNumber, TermOfValidity = @TermOfValidity, Attachment = @Attachment where (Id = @Id)";

                        // Parameters are matched by name, so their order here does not need to
                        // follow the order in the SQL.
                        connection.Execute(sql, new
                        {
                            Name = person.Name,
                            PhoneNumber = person.PhoneNumber,
                            Id = person.Id,
                            Type = person.Type,
                            Login = person.Login,
                            Email = person.Email,
                            Status = person.Status,
                            Password = person.Password,
                            Address = person.Address,
                            PermissionsNumber = person.PermissionsNumber,
                            TermOfValidity = person.TermOfValidity,
                            Attachment = person.Attachment
                        }, transaction);

                        // Commit happens even if no row has this Id, and true is returned because
                        // the affected-row count is not checked.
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
        /// Get All Persons
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<Person> GetAllPersons(PERSON_TYPES type = PERSON_TYPES.ALL)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                try
                {
                    // ALL skips the Type condition and returns every row; any other member is
                    // compared as its integer value, so rows whose Type differs from that value
                    // are left out.
                    if (type == PERSON_TYPES.ALL)
                        return connection.Query<Person>("select * from Person").ToList();

                    return connection.Query<Person>("select * from Person where Type = @Type", new
                    {
                        Type = (int)type,
                    }).ToList();
                }
                catch (Exception)
                {
                    // Rethrows unchanged, so the original stack trace is kept and the using block
                    // still disposes the connection.
                    throw;
                }
            }
        }

        /// <summary>
        /// Get Person By Name And Type
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public Person GetPersonByNameAndType(string name, PERSON_TYPES type)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                try
                {
                    // Both name and type must match; when there are duplicates the first row is
                    // taken, and null is returned when none match.
                    return connection.Query<Person>("select * from Person where Name = @Name And Type = @Type", new
                    {
                        Name = name,
                        Type = (int)type
                    }).FirstOrDefault();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Get Person By Id And Type
        /// </summary>
        /// <param name="id"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public Person GetPersonById(int? id, PERSON_TYPES type)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                try
                {
                    // Unlike in GetAllPersons, ALL gets no special case here: its integer value is
                    // compared with Type like any other member. A null id matches no row and gives
                    // null.
                    return connection.Query<Person>("select * from Person where Id = @Id And Type = @Type", new
                    {
                        Id = id,
                        Type = (int)type
                    }).FirstOrDefault();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Remove Person
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        public bool RemovePerson(Person person)
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        var sql = "delete from Person where (Id = @Id)";

                        // Errors roll back and return false; otherwise the method returns true,
                        // whether or not a row was deleted.
                        connection.Execute(sql, new
                        {
                            Id = person.Id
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
