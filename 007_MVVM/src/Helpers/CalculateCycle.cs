/*
 * Updates a tree node's next-test date after a test, using a caller-supplied SQLiteCommand: it
 * finds the test's TreeId, reads that node's TestInterval detail as whole months, and writes the
 * test date plus those months into two TreeDetails keys. The one command is reused for every
 * statement, with its parameters cleared between statements and at the end; the caller owns its
 * connection and any transaction.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace Helpers
{
    /// <summary>
    /// After a test is written: the device's next test date is its test date plus its "TestInterval" (months),
    /// stored in the TreeDetails "DateOfNextTest" and "Date" that the schedule, search and labels read.
    /// </summary>
    public class CalculateCycle
    {
        public void BeginCalculateCycle(SQLiteCommand command, int testId, DateTime testDate)
        {
            command.CommandType = CommandType.Text;
            command.Parameters.Clear();
            command.CommandText = "SELECT TreeId FROM Test WHERE Id = @testId";
            command.Parameters.AddWithValue("@testId", testId);
            // ExecuteScalar gives null when no test has this id and DBNull when its TreeId column
            // is NULL; both skip the update.
            object treeId = command.ExecuteScalar();

            if (treeId != null && treeId != DBNull.Value)
            {
                command.Parameters.Clear();
                command.CommandText = "SELECT Value FROM TreeDetails WHERE TreeId = @treeId AND Key = 'TestInterval'";
                command.Parameters.AddWithValue("@treeId", treeId);
                // A missing row or NULL value becomes empty text and fails TryParse, as do
                // non-numbers and intervals of zero or less, leaving the details untouched;
                // TestInterval "6" moves the date six months on.
                if (int.TryParse(Convert.ToString(command.ExecuteScalar()), out int months) && months > 0)
                {
                    // Stored as yyyy-MM-dd text because TreeDetails values are text columns.
                    string nextTestDate = testDate.AddMonths(months).ToString("yyyy-MM-dd");
                    SaveTreeDetail(command, treeId, "DateOfNextTest", nextTestDate);
                    SaveTreeDetail(command, treeId, "Date", nextTestDate);
                }
            }
            command.Parameters.Clear();
        }

        private static void SaveTreeDetail(SQLiteCommand command, object treeId, string key, string value)
        {
            command.Parameters.Clear();
            command.Parameters.AddWithValue("@treeId", treeId);
            command.Parameters.AddWithValue("@key", key);
            command.Parameters.AddWithValue("@value", value);
            command.CommandText = "UPDATE TreeDetails SET Value = @value WHERE TreeId = @treeId AND Key = @key";
            // Update-or-insert: the INSERT runs only when the UPDATE touched no row, so a key that
            // is absent gets one new row.
            if (command.ExecuteNonQuery() == 0)
            {
                command.CommandText = "INSERT INTO TreeDetails (TreeId, Key, Value) VALUES (@treeId, @key, @value)";
                command.ExecuteNonQuery();
            }
        }
    }
}
