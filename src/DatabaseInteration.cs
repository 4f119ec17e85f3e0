/*
 * Keeps user accounts in a SQLite table of user name, password and e-mail, which is created if
 * absent whenever an instance is constructed. Each query passes through Run, which opens a new
 * connection, binds its string values as parameters and hands the command to a callback that reads
 * the result before the connection closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;

namespace PokerGameNEAProj
{
    public class DatabaseInteration
    {
        // The user database is one SQLite file beside the program.
        string connectionString = "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Users.db");

        public DatabaseInteration()
        {
            Run("CREATE TABLE IF NOT EXISTS USERTABLE (Username TEXT, Password TEXT, Email TEXT)", c => c.ExecuteNonQuery());
        }

        public DataTable GetUserData(string[] columns, string username)
        {
            return Run("SELECT " + string.Join(", ", columns) + " FROM USERTABLE WHERE Username = $0", c =>
            {
                DataTable dt = new DataTable();
                // Load reads every row while the connection is still open, and a user name with no
                // match gives a table with the selected columns and no rows.
                dt.Load(c.ExecuteReader());
                return dt;
            }, username);
        }

        public List<string> ReturnCol(string column, string table)
        {
            return Run("SELECT " + column + " FROM " + table, c =>
            {
                List<string> values = new List<string>();
                using (SqliteDataReader reader = c.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        values.Add(reader.GetString(0));
                    }
                }
                return values;
            });
        }

        // args are REGISTER's: user name, password, e-mail. The password is stored hashed, as LOGIN compares it.
        public void RegisterUser(string[] args)
        {
            Run("INSERT INTO USERTABLE (Username, Password, Email) VALUES ($0, $1, $2)", c => c.ExecuteNonQuery(),
                args[0], Hashing.HashStr(args[1]), args[2]);
        }

        // Each call has a connection of its own, since every client is served on its own thread.
        private T Run<T>(string sql, Func<SqliteCommand, T> query, params string[] values)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    // Parameters are named by position, so in RegisterUser the name, the hash and
                    // the e-mail bind to $0, $1 and $2 in that order.
                    command.Parameters.AddWithValue("$" + i, values[i]);
                }
                // The callback runs inside the using block, so whatever it reads is taken before
                // the connection is disposed.
                return query(command);
            }
        }
    }
}
