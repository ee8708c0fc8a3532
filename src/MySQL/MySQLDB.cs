/*
 * Wraps MySQL access through MySql.Data in two modes. Most methods open a new connection from the
 * stored connection string, run one statement and close it. The batch methods instead run on a
 * shared connection and transaction that startTransaction creates and that commitTransaction or
 * cancelTransaction ends, so the order is start, batch calls, then commit or cancel. Insert and
 * Update build their SQL with numbered @p placeholders for values, while table names, column names
 * and WHERE text go into the SQL as given. Every non-query call stores the generated id in
 * lastInsertedId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using System.Data;
using System.Text.RegularExpressions;
using pridator.Models;

namespace pridator.DAL
{
    class MySQLDB
    {
        /// <summary>
        /// Used both for every per-call connection and for the shared one.
        /// </summary>
        private string dbConnectionString;
        private bool dbg;
        /// <summary>
        /// Shared connection and transaction used by the batch methods. Both are set back to null
        /// when a transaction is committed or cancelled, or when the connection is closed.
        /// </summary>
        private MySqlConnection glbConnection;
        private MySqlTransaction glbTransaction;
        /// <summary>
        /// Each ExecuteNonQuery or batch call overwrites this, so read it right after the insert
        /// whose id is needed. It is shared by all callers of the same instance.
        /// </summary>
        public long lastInsertedId;

        public MySQLDB(string connectionString)
        {
            dbConnectionString = connectionString;
        }

        public MySQLDB()
        {
            dbConnectionString = Constants.ConnectionString;
        }

        /// <summary>
        /// Opens the shared connection without starting a transaction. Any failure to create or
        /// open it is reported as false instead of being thrown.
        /// </summary>
        public bool openConnection()
        {
            try
            {
                glbConnection = new MySqlConnection(dbConnectionString);
                glbConnection.Open();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Requires a prior open, because it calls Close on the shared connection directly. It also
        /// drops the transaction reference without calling Commit or Rollback.
        /// </summary>
        public void closeConnection()
        {
            glbConnection.Close();
            glbConnection = null;
            glbTransaction = null;
        }

        public bool startTransaction()
        {
            try
            {
                // Reuses a connection already opened by openConnection and otherwise opens one, so
                // the transaction is begun on an open connection.
                if (glbConnection == null)
                {
                    glbConnection = new MySqlConnection(dbConnectionString);
                    glbConnection.Open();
                }
                glbTransaction = glbConnection.BeginTransaction();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool commitTransaction()
        {
            try
            {
                // Commit, close and reset happen in that order. If any step throws, the method
                // returns false and the fields keep their values; calling it with no started
                // transaction also returns false.
                glbTransaction.Commit();
                glbConnection.Close();
                glbConnection = null;
                glbTransaction = null;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool cancelTransaction()
        {
            try
            {
                // Mirrors commitTransaction but rolls back instead, discarding the batch work
                // rather than committing it.
                glbTransaction.Rollback();
                glbConnection.Close();
                glbConnection = null;
                glbTransaction = null;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public MySQLDB(Dictionary<string, string> connectionOpts)
        {
            string cns = "";
            // Each option becomes "key=value; ". For Server=a and Database=b the text is
            // "Server=a; Database=b; ". The trim drops the trailing space, and because the
            // substring length comes from the untrimmed text, the whole trimmed string "Server=a;
            // Database=b;" is kept. An empty dictionary makes Substring throw
            // ArgumentOutOfRangeException.
            foreach (KeyValuePair<string, string> ob in connectionOpts)
            {
                cns += string.Format("{0}={1}; ", ob.Key, ob.Value);
            }

            //Remove the tail characters
            cns = cns.Trim().Substring(0, cns.Length - 1);
            dbConnectionString = cns;
        }


        /// <summary>
        /// Execute an SQL query and return the result as a table.
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataTable GetDataTable(string sql)
        {
            DataTable dt = new DataTable();
            try
            {
                // Uses a connection of its own, independent of any batch transaction.
                MySqlConnection conn = new MySqlConnection(dbConnectionString);
                conn.Open();
                MySqlCommand comm = new MySqlCommand(sql, conn);
                // A timeout of 0 lets long queries run with no time limit.
                comm.CommandTimeout = 0;
                MySqlDataReader rdr = comm.ExecuteReader();
                // Load consumes the whole reader and builds the table's columns from the result
                // schema.
                dt.Load(rdr);
                rdr.Close();
                conn.Close();
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception holding only the original message, not a
                // MySqlException.
                throw new Exception(ex.Message);
            }
            return dt;
        }

        public int ExecuteNonQuery(string sql)
        {
            // Runs on a fresh connection, so it is not part of any batch transaction.
            MySqlConnection conn = new MySqlConnection(dbConnectionString);
            conn.Open();
            MySqlCommand comm = new MySqlCommand(sql, conn);
            comm.ExecuteNonQuery();
            // The id is captured before closing so that Insert callers can read the new row's id
            // from lastInsertedId. The return value is -1 whatever the number of affected rows.
            lastInsertedId = comm.LastInsertedId;
            conn.Close();
            return -1;
        }

        private int ExecuteNonQuery(string sql, Dictionary<string, string> parameters)
        {
            MySqlConnection conn = new MySqlConnection(dbConnectionString);
            conn.Open();
            MySqlCommand comm = new MySqlCommand(sql, conn);
            // Values are bound by name, matching the @p placeholders that Insert and Update build.
            AddParameters(comm, parameters);
            comm.ExecuteNonQuery();
            lastInsertedId = comm.LastInsertedId;
            conn.Close();
            return -1;
        }

        public int ExecuteNonQueryBatchMode(string sql)
        {
            // Both shared fields must first be set by startTransaction. openConnection alone
            // leaves the transaction null, so this check fails and InvalidOperationException is
            // thrown.
            if (glbTransaction == null || glbConnection == null)
            {
                throw new InvalidOperationException("No transaction has been started.");
            }
            // The shared connection stays open after the call so the next batch statement reuses
            // it.
            MySqlCommand comm = new MySqlCommand(sql, glbConnection);
            comm.ExecuteNonQuery();
            lastInsertedId = comm.LastInsertedId;
            return -1;
        }

        private int ExecuteNonQueryBatchMode(string sql, Dictionary<string, string> parameters)
        {
            if (glbTransaction == null || glbConnection == null)
            {
                throw new InvalidOperationException("No transaction has been started.");
            }
            MySqlCommand comm = new MySqlCommand(sql, glbConnection);
            AddParameters(comm, parameters);
            comm.ExecuteNonQuery();
            lastInsertedId = comm.LastInsertedId;
            return -1;
        }

        private static void AddParameters(MySqlCommand comm, Dictionary<string, string> parameters)
        {
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                // AddWithValue with string values sends every parameter as a string, and MySQL
                // converts it to the column type.
                comm.Parameters.AddWithValue(parameter.Key, parameter.Value);
            }
        }

        /// <summary>
        /// Execute a command and return a value.
        /// </summary>
        /// <param name="sql">The command object</param>
        /// <returns></returns>
        public string ExecuteScalar(string sql)
        {
            MySqlConnection conn = new MySqlConnection(dbConnectionString);
            conn.Open();
            MySqlCommand comm = new MySqlCommand(sql, conn);
            // ExecuteScalar yields the first column of the first row. No row gives null and SQL
            // NULL gives DBNull, whose ToString is empty, so both come back as an empty string.
            object value = comm.ExecuteScalar();
            conn.Close();
            if (value != null)
            {
                return value.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Updates multiple columns in a table.
        /// </summary>
        /// <param name="tableName">The name of the table in which to perform the update.</param>
        /// <param name="data">Hash object containing the columns Key and Data to be updated.</param>
        /// <param name="where">WHERE SQL query</param>
        /// <returns>TRUE is successful. Otherwise FALSE.</returns>
        public bool Update(string tableName, Dictionary<string, string> data, string where)
        {
            string vals = "";
            Boolean returnCode = true;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            // With an empty map the SET list stays empty, so the statement fails when executed and
            // the method returns false.
            if (data.Count >= 1)
            {
                foreach (KeyValuePair<string, string> val in data)
                {
                    // Placeholder names come from the running parameter count. For table t, data {
                    // name: "A", city: "B" } and where "id=1", the SQL is "update t set  name =
                    // @p0, city = @p1 where id=1;" with @p0 = A and @p1 = B.
                    string name = "@p" + parameters.Count;
                    vals += string.Format(" {0} = {1},", val.Key, name);
                    // A null value throws here, before the try block, so the exception reaches the
                    // caller instead of producing false.
                    parameters.Add(name, val.Value.ToString());
                }
                vals = vals.Substring(0, vals.Length - 1);
            }
            try
            {
                // Any execution error, including a failed connection, becomes a false result.
                ExecuteNonQuery(String.Format("update {0} set {1} where {2};", tableName, vals, where), parameters);
            }
            catch
            {
                returnCode = false;
            }
            return returnCode;
        }

        /// <summary>
        /// Updates multiple columns in a table.
        /// </summary>
        /// <param name="tableName">The name of the table in which to perform the update.</param>
        /// <param name="data">Hash object containing the columns Key and Data to be updated.</param>
        /// <param name="where">WHERE SQL query</param>
        /// <returns>TRUE is successful. Otherwise FALSE.</returns>
        public bool UpdateBatch(string tableName, Dictionary<string, string> data, string where)
        {
            string vals = "";
            Boolean returnCode = true;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            if (data.Count >= 1)
            {
                foreach (KeyValuePair<string, string> val in data)
                {
                    string name = "@p" + parameters.Count;
                    vals += string.Format(" {0} = {1},", val.Key, name);
                    parameters.Add(name, val.Value.ToString());
                }
                vals = vals.Substring(0, vals.Length - 1);
            }
            try
            {
                // Runs on the shared connection. Without a started transaction, the
                // InvalidOperationException is caught and the result is false.
                ExecuteNonQueryBatchMode(String.Format("update {0} set {1} where {2};", tableName, vals, where), parameters);
            }
            catch
            {
                returnCode = false;
            }
            return returnCode;
        }

        /// <summary>
        /// Deletes a row from the database table.
        /// </summary>
        /// <param name="tableName">The name of the table to where the delete will be performed.</param>
        /// <param name="where">A WHERE clause to match the rows to be deleted.</param>
        /// <returns></returns>
        public Boolean Delete(string tableName, string where)
        {
            Boolean returnCode = true;
            try
            {
                // Errors propagate, so this method either returns true or throws.
                ExecuteNonQuery(String.Format("delete from {0} where {1};", tableName, where));
            }
            catch (Exception)
            {
                throw;
            }
            return returnCode;
        }

        /// <summary>
        /// Inserts a new row in a table.
        /// </summary>
        /// <param name="tableName">Name of the table where the data should be inserted.</param>
        /// <param name="data">Collection of fields and their values to be inserted as a new row.</param>
        /// <returns></returns>
        public Boolean InsertBatch(string tableName, Dictionary<string, string> data)
        {
            string columns = "";
            string values = "";
            string sql = string.Empty;
            Boolean returnCode = false;
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> val in data)
            {
                // Columns and placeholders are appended in the same order, so the first column
                // pairs with @p0. For table t and { a: "1", b: null } the SQL is "insert into t(
                // a, b) values( @p0, @p1);" with @p0 = 1 and @p1 empty.
                string name = "@p" + parameters.Count;
                columns += string.Format(" {0},", val.Key);
                values += string.Format(" {0},", name);
                // A null value is stored as an empty string rather than as SQL NULL.
                parameters.Add(name, val.Value ?? string.Empty);
            }
            // An empty map leaves both strings empty, and Substring then throws
            // ArgumentOutOfRangeException before any SQL is built.
            columns = columns.Substring(0, columns.Length - 1);
            values = values.Substring(0, values.Length - 1);
            try
            {
                sql = String.Format("insert into {0}({1}) values({2});", tableName, columns, values);
                // Needs a started transaction; otherwise the InvalidOperationException propagates
                // to the caller.
                ExecuteNonQueryBatchMode(sql, parameters);
                returnCode = true;
            }
            catch (Exception)
            {
                throw;
            }
            return returnCode;
        }

        /// <summary>
        /// Inserts a new row in a table.
        /// </summary>
        /// <param name="tableName">Name of the table where the data should be inserted.</param>
        /// <param name="data">Collection of fields and their values to be inserted as a new row.</param>
        /// <returns></returns>
        public Boolean Insert(string tableName, Dictionary<string, string> data)
        {
            string columns = "";
            string values = "";
            string sql = string.Empty;
            Boolean returnCode = false;
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> val in data)
            {
                string name = "@p" + parameters.Count;
                columns += string.Format(" {0},", val.Key);
                values += string.Format(" {0},", name);
                parameters.Add(name, val.Value ?? string.Empty);
            }
            columns = columns.Substring(0, columns.Length - 1);
            values = values.Substring(0, values.Length - 1);
            try
            {
                sql = String.Format("insert into {0}({1}) values({2});", tableName, columns, values);
                // Errors propagate, so this method returns true or throws and never returns false.
                ExecuteNonQuery(sql, parameters);
                returnCode = true;
            }
            catch (Exception)
            {
                throw;
            }
            return returnCode;
        }

        /// <summary>
        /// Deletes all rows of all tables in the database.
        /// </summary>
        /// <returns></returns>
        public Boolean ClearDB()
        {
            Boolean returnCode = false;

            try
            {
                DataTable tables;
                // Lists only the base tables of the connection's current schema, skipping views,
                // in name order.
                tables = GetDataTable("select table_name as NAME from information_schema.tables where table_schema=database() and table_type='BASE TABLE' order by NAME;");
                foreach (DataRow table in tables.Rows)
                {
                    // ClearTable's false result is ignored, so true here means the table list was
                    // read, not that every table was emptied.
                    ClearTable(table["NAME"].ToString());
                }
                returnCode = true;
            }
            catch
            {
                returnCode = false;
            }
            return returnCode;
        }

        /// <summary>
        /// Removes all the data in a particular table from the database (table remains functionally as is).
        /// </summary>
        /// <param name="table">Table to clear.</param>
        /// <returns></returns>
        public Boolean ClearTable(string table)
        {
            try
            {
                // Any error, such as a missing table, returns false instead of throwing.
                ExecuteNonQuery(string.Format("delete from {0};", table));
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Fetch fields by name from a table.
        /// </summary>
        /// <param name="tableName">The table where the fields are located.</param>
        /// <param name="fields">The fields to retrieve.</param>
        /// <param name="where">The where criteria to filter rows to apply.</param>
        /// <returns>KeyValuePair collection of fields requested and their values.</returns>
        public Dictionary<String, String> FieldsByName(string tableName, String[] fields, string where)
        {
            Dictionary<String, String> hash = new Dictionary<string, string>();
            string fieldsTxt = string.Empty;
            foreach (string s in fields)
            {
                // For fields { "a", "b" } this yields "a,b,". The trailing comma is then removed,
                // giving "SELECT a,b FROM t WHERE ...".
                fieldsTxt = fieldsTxt + s + ',';
            }
            // An empty fields array leaves the text empty, and Remove(-1) then throws
            // ArgumentOutOfRangeException outside the try block.
            fieldsTxt = fieldsTxt.Remove(fieldsTxt.Length - 1);
            string sql = String.Format("SELECT {0} FROM {1} WHERE {2}", fieldsTxt, tableName, where);
            try
            {
                MySqlConnection conn = new MySqlConnection(dbConnectionString);
                conn.Open();
                MySqlCommand comm = new MySqlCommand(sql, conn);
                MySqlDataReader Reader = comm.ExecuteReader();
                // Only the first matching row is read; any later rows are ignored.
                if (Reader.Read())
                {
                    foreach (string s in fields)
                    {
                        hash.Add(s, GetDBString(s, Reader));
                    }
                    // The extra status key is "ok" when a row was found. It is "false" when no row
                    // matched or any error occurred, and each field is then mapped to an empty
                    // string.
                    hash.Add("status", "ok");
                }
                else
                {
                    foreach (string s in fields)
                    {
                        hash.Add(s, string.Empty);
                    }
                    hash.Add("status", "false");
                }
                Reader.Close();
                conn.Close();
                return hash;
            }
            catch (Exception)
            {
                foreach (string s in fields)
                {
                    hash.Add(s, string.Empty);
                }
                hash.Add("status", "false");
                return hash;
            }
        }

        /// <summary>
        /// SQL NULL becomes an empty string, so a NULL column cannot be told apart from an empty
        /// one.
        /// </summary>
        private static string GetDBString(string SqlFieldName, MySqlDataReader Reader)
        {
            if (!Reader[SqlFieldName].Equals(DBNull.Value))
            {
                return Reader.GetString(SqlFieldName);
            }
            return string.Empty;
        }

        private static string MySQLEscape(string str)
        {
            return Regex.Replace(str, @"[\x00'""\b\n\r\t\cZ\\%_]",
                delegate(Match match)
                {
                    string v = match.Value;
                    switch (v)
                    {
                        case "\x00":            /* Must be escaped for 'mysql' */
                            return "\\0";
                        case "\b":              /* Must be escaped for logs */
                            return "\\b";
                        case "\n":              /* Must be escaped for logs */
                            return "\\n";
                        case "\r":
                            return "\\r";
                        case "\t":
                            return "\\t";
                        case "\x1A":            /* Must be escaped for 'mysql' */
                            return "\\Z";
                        case "'":
                            return "''";
                        default:
                            return "\\" + v;
                    }
                });
        }

    }

    /// <summary>
    /// Pairs a table name with column/value data in the shape that Insert and InsertBatch take.
    /// </summary>
    public class dbObject
    {
        public string tableName { get; set; }
        public Dictionary<string, string> data { get; set; }
    }

    public class dbScript
    {
        public string user { get; set; }
        public string error { get; set; }
        public string script { get; set; }
    }

    public class MySQLLib
    {
        private MySqlCommand _command;
        private MySqlConnection _connection;
        private string dbConnectionString = string.Empty;

        /// <summary>
        /// Creates the connection object without opening it; Connection returns this same instance
        /// on each call.
        /// </summary>
        public MySQLLib()
        {
            dbConnectionString = "Server=203.0.113.10;Database=vending_dbv3;Uid=<user>;Pwd=<password>;";
            _connection = new MySqlConnection(dbConnectionString);
        }

        public MySqlConnection Connection()
        {
            return _connection;
        }

        public MySqlCommand Command()
        {
            return _command;
        }

    }

    public static class ConStr
    {
        public static string dbVending = "Server=203.0.113.10;Database=vending_dbv3;Uid=<user>;Pwd=<password>;";
        public static string dbRebate = "Server=203.0.113.10;Database=rebate_generator_dv1;Uid=<user>;Pwd=<password>;";

    }
}
