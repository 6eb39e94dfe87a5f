// Stand-in for the Jet OLE DB provider (System.Data.OleDb), which does not run outside Windows.
// It is compiled into the persistence assembly, where its types win over System.Data's, and holds
// only the members that assembly calls. The work is handed to SQLite through Mono.Data.Sqlite:
// the file named by the connection string's Data Source is opened as a SQLite database, parameters
// are bound by position as OLE DB does, and the two Access forms SQLite lacks are translated
// (DELETE * FROM ..., UPDATE T SET T.Column = ...). Engine errors surface as OleDbException with
// the E_FAIL code Jet reports.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal enum OleDbType
    {
        Boolean,
        Decimal,
        Integer,
        Numeric,
        VarChar
    }

    internal class OleDbException : DbException
    {
        // E_FAIL, the code Jet gives to engine errors such as a violated unique index.
        const int k_eFail = unchecked((int)0x80004005);

        internal OleDbException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = k_eFail;
        }
    }

    internal class OleDbConnection
    {
        readonly string m_connectionString;
        SqliteConnection m_connection;

        public OleDbConnection(string connectionString)
        {
            m_connectionString = connectionString;
        }

        public ConnectionState State
        {
            get { return m_connection == null ? ConnectionState.Closed : m_connection.State; }
        }

        internal SqliteConnection Inner
        {
            get { return m_connection; }
        }

        public void Open()
        {
            var builder = new DbConnectionStringBuilder();
            builder.ConnectionString = m_connectionString;
            object dataSource;
            if (!builder.TryGetValue("Data Source", out dataSource) || !File.Exists((string)dataSource))
            {
                throw new OleDbException(string.Format("Could not find file '{0}'.", dataSource), null);
            }
            // The Jet database password has no counterpart: the SQLite file is not encrypted.
            var connection = new SqliteConnection("Data Source=" + dataSource + ";FailIfMissing=True");
            try
            {
                connection.Open();
                using (var pragma = new SqliteCommand("PRAGMA foreign_keys = ON;", connection))
                {
                    pragma.ExecuteNonQuery();
                }
            }
            catch (SqliteException ex)
            {
                connection.Dispose();
                throw new OleDbException(ex.Message, ex);
            }
            m_connection = connection;
        }

        public void Close()
        {
            if (m_connection != null)
            {
                m_connection.Dispose();
                m_connection = null;
            }
        }

        public OleDbTransaction BeginTransaction()
        {
            try
            {
                return new OleDbTransaction(m_connection.BeginTransaction());
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex.Message, ex);
            }
        }
    }

    internal class OleDbTransaction
    {
        readonly SqliteTransaction m_transaction;

        internal OleDbTransaction(SqliteTransaction transaction)
        {
            m_transaction = transaction;
        }

        internal SqliteTransaction Inner
        {
            get { return m_transaction; }
        }

        public void Commit()
        {
            try
            {
                m_transaction.Commit();
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex.Message, ex);
            }
        }

        public void Rollback()
        {
            m_transaction.Rollback();
        }
    }

    internal class OleDbParameter
    {
        public OleDbParameter(string name, OleDbType type)
        {
            ParameterName = name;
            OleDbType = type;
        }

        public string ParameterName { get; set; }

        public OleDbType OleDbType { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// The value coerced to the parameter's type, as the provider hands it to the engine.
        /// </summary>
        internal object GetTypedValue(out DbType dbType)
        {
            switch (OleDbType)
            {
                case OleDbType.Boolean:
                    dbType = DbType.Boolean;
                    return _IsNull ? (object)DBNull.Value : Convert.ToBoolean(Value);
                case OleDbType.Integer:
                    dbType = DbType.Int32;
                    return _IsNull ? (object)DBNull.Value : Convert.ToInt32(Value);
                case OleDbType.VarChar:
                    dbType = DbType.String;
                    return _IsNull ? (object)DBNull.Value : Convert.ToString(Value);
                default:
                    dbType = DbType.Decimal;
                    return _IsNull ? (object)DBNull.Value : Convert.ToDecimal(Value);
            }
        }

        bool _IsNull
        {
            get { return Value == null || Value is DBNull; }
        }
    }

    internal class OleDbParameterCollection : List<OleDbParameter>
    {
    }

    internal class OleDbCommand
    {
        // A quoted literal is skipped; an @name placeholder is one positional parameter.
        static readonly Regex ms_placeholders = new Regex(@"'[^']*'|@\w+");
        static readonly Regex ms_deleteAll = new Regex(@"^\s*DELETE\s+\*\s+FROM\b", RegexOptions.IgnoreCase);
        static readonly Regex ms_qualifiedSet = new Regex(@"\bSET\s+\[?\w+\]?\.", RegexOptions.IgnoreCase);

        readonly string m_commandText;
        readonly OleDbConnection m_connection;
        readonly OleDbParameterCollection m_parameters = new OleDbParameterCollection();

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            m_commandText = commandText;
            m_connection = connection;
        }

        public OleDbParameterCollection Parameters
        {
            get { return m_parameters; }
        }

        public OleDbTransaction Transaction { get; set; }

        public int ExecuteNonQuery()
        {
            try
            {
                using (SqliteCommand command = _CreateSqliteCommand())
                {
                    return command.ExecuteNonQuery();
                }
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex.Message, ex);
            }
        }

        public DbDataReader ExecuteReader()
        {
            try
            {
                return _CreateSqliteCommand().ExecuteReader();
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex.Message, ex);
            }
        }

        /// <summary>
        /// OLE DB binds by position: each placeholder, whatever its name, takes the next
        /// parameter, so each one becomes a '?' bound in order.
        /// </summary>
        SqliteCommand _CreateSqliteCommand()
        {
            string sql = ms_deleteAll.Replace(m_commandText, "DELETE FROM");
            sql = ms_qualifiedSet.Replace(sql, "SET ");
            sql = ms_placeholders.Replace(sql, m => m.Value.StartsWith("@") ? "?" : m.Value);

            var command = new SqliteCommand(sql, m_connection.Inner);
            if (Transaction != null)
            {
                command.Transaction = Transaction.Inner;
            }
            foreach (OleDbParameter parameter in m_parameters)
            {
                DbType dbType;
                object value = parameter.GetTypedValue(out dbType);
                var sqliteParameter = new SqliteParameter(dbType);
                sqliteParameter.Value = value;
                command.Parameters.Add(sqliteParameter);
            }
            return command;
        }
    }
}
