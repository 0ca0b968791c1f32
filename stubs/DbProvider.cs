// Stand-in for the maker's Commons.DAL.DbProvider (an Oracle data-access class): the same calls,
// handed on to MySqlConnector against the MariaDB stand-in in ORACLE mode.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Commons.DAL
{
    public class DbProvider
    {
        private readonly string _connectionString;
        private readonly Dictionary<string, object> _params = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private MySqlConnection _connection;
        private MySqlTransaction _transaction;

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }

        private DbProvider(string connectionString)
        {
            _connectionString = connectionString;
            CommandType = CommandType.Text;
        }

        /// <summary>A provider on the connection named "DbProvider" in the host's config file.</summary>
        public static DbProvider CreateInstance()
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings["DbProvider"];
            if (setting == null)
                throw new ConfigurationErrorsException("connectionStrings has no entry named DbProvider");
            return new DbProvider(setting.ConnectionString);
        }

        private void Set(string name, object value)
        {
            _params[name.TrimStart(':')] = value;
        }

        public void SetString(string name, string value) { Set(name, value); }
        public void SetString(string name, ParameterDirection direction, int size) { Set(name, null); }
        public void SetInt(string name, int value) { Set(name, value); }
        public void SetInt(string name, ParameterDirection direction) { Set(name, null); }
        public void SetDouble(string name, double value) { Set(name, value); }
        public void SetDateTime(string name, DateTime value) { Set(name, value); }
        /// <summary>Nothing to bind: the routine's SELECT gives the cursor's rows.</summary>
        public void SetCursor(string name, ParameterDirection direction) { }

        public object GetParameterValue(string name)
        {
            object value;
            return _params.TryGetValue(name.TrimStart(':'), out value) ? value : null;
        }

        public void ClearParameters()
        {
            _params.Clear();
        }

        public void BeginTrans()
        {
            _transaction = Open().BeginTransaction();
        }

        public void CommitTrans()
        {
            _transaction.Commit();
            _transaction = null;
            CloseConnection();
        }

        public void RollBackTrans()
        {
            if (_transaction != null)
                _transaction.Rollback();
            _transaction = null;
            CloseConnection();
        }

        public void CloseConnection()
        {
            if (_transaction != null || _connection == null)
                return;
            _connection.Dispose();
            _connection = null;
        }

        private MySqlConnection Open()
        {
            if (_connection == null)
            {
                MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(_connectionString);
                builder.AllowUserVariables = true;
                builder.NoBackslashEscapes = true;
                _connection = new MySqlConnection(builder.ConnectionString);
                _connection.Open();
            }
            return _connection;
        }

        private T Run<T>(Func<MySqlCommand, T> action)
        {
            try
            {
                MySqlCommand command = new MySqlCommand(null, Open(), _transaction);
                if (CommandType == CommandType.StoredProcedure)
                    return CallProcedure(command, action);
                command.CommandText = Translate(CommandText);
                foreach (KeyValuePair<string, object> p in _params)
                    command.Parameters.AddWithValue("@" + p.Key, p.Value ?? DBNull.Value);
                return action(command);
            }
            finally
            {
                CloseConnection();
            }
        }

        private static readonly Regex DeleteWithoutFrom = new Regex(@"^\s*DELETE\s+(?!FROM\b)", RegexOptions.IgnoreCase);
        private static readonly Regex OtherDialect = new Regex(@"(?<![\w@:]):(\w+)|\bREAD\b", RegexOptions.IgnoreCase);

        /// <summary>
        /// Oracle's :name markers become @name; outside string literals, "DELETE t WHERE" gets its
        /// FROM and the column READ is quoted.
        /// </summary>
        public static string Translate(string sql)
        {
            sql = DeleteWithoutFrom.Replace(sql, m => m.Value + "FROM ");
            StringBuilder result = new StringBuilder();
            string[] pieces = sql.Split('\'');
            for (int i = 0; i < pieces.Length; i++)
            {
                if (i > 0)
                    result.Append('\'');
                if (i % 2 == 1)
                {
                    result.Append(pieces[i]);
                    continue;
                }
                result.Append(OtherDialect.Replace(pieces[i], m =>
                    m.Groups[1].Success ? "@" + m.Groups[1].Value : "`" + m.Value + "`"));
            }
            return result.ToString();
        }

        /// <summary>
        /// CALL of the routine with its declared parameters, bound by name: an unset IN parameter is
        /// NULL, OUT ones are read back for GetParameterValue, cursor parameters are left out (the
        /// routine's SELECT gives the rows).
        /// </summary>
        private T CallProcedure<T>(MySqlCommand command, Func<MySqlCommand, T> action)
        {
            string[] name = CommandText.Split('.');
            MySqlCommand lookup = new MySqlCommand("SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS " +
                "WHERE SPECIFIC_SCHEMA = @schema AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' ORDER BY ORDINAL_POSITION",
                command.Connection, _transaction);
            lookup.Parameters.AddWithValue("@schema", name[0]);
            lookup.Parameters.AddWithValue("@name", name[1]);
            List<string> arguments = new List<string>();
            List<string> outputs = new List<string>();
            using (MySqlDataReader reader = lookup.ExecuteReader())
            {
                while (reader.Read())
                {
                    string parameter = reader.GetString(0);
                    if (reader.GetString(1) == "IN")
                    {
                        arguments.Add("@" + parameter);
                        command.Parameters.AddWithValue("@" + parameter, GetParameterValue(parameter) ?? DBNull.Value);
                    }
                    else
                    {
                        arguments.Add("@out_" + parameter);
                        outputs.Add(parameter);
                    }
                }
            }
            command.CommandText = "CALL " + CommandText + "(" + string.Join(",", arguments.ToArray()) + ")";
            T result = action(command);
            foreach (string output in outputs)
            {
                MySqlCommand read = new MySqlCommand("SELECT @out_" + output, command.Connection, _transaction);
                Set(output, read.ExecuteScalar());
            }
            return result;
        }

        public DataSet ExecuteDataset()
        {
            return Run(command =>
            {
                DataSet ds = new DataSet();
                new MySqlDataAdapter(command).Fill(ds);
                return ds;
            });
        }

        public DataTable ExecuteDataTable()
        {
            DataSet ds = ExecuteDataset();
            return ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        /// <summary>A reader over rows already read, so that the provider can run other commands while it is open.</summary>
        public IDataReader ExecuteReader()
        {
            DataTable table = ExecuteDataTable();
            return (table ?? new DataTable()).CreateDataReader();
        }

        public object ExecuteScalar()
        {
            return Run(command => command.ExecuteScalar());
        }

        public int ExecuteNonQuery()
        {
            return Run(command => command.ExecuteNonQuery());
        }
    }
}
