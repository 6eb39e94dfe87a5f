/*
 * Wraps one OleDb connection shared by all persisters, with a depth counter so that nested
 * OpenConnection/CloseConnection pairs open the physical connection on the first open and close it
 * on the last close. Commands are built from SQL text plus typed parameters on that connection.
 * They either run at once, as a reader or a non-query, or are queued by PushCommand and later run
 * together in one transaction by ExecuteBatch. Building a command requires the connection to be
 * open already, so callers bracket their work with an open/close pair.
 */
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using System.Collections.Generic;

using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Entities.Persistence;

namespace CalraVia.IRSplit.Persistence.AccessDb
{
    internal class AccessDbHelper
    {
        public const string k_modelTable = "Model";
        public const string k_brandTable = "Brand";
        public const string k_waveformTable = "WaveForm";

        /// <summary>
        /// Describes one command parameter. OleDb binds parameters by position, not by name, so the
        /// order of the array passed to a command must follow the order of the placeholders in its
        /// SQL text.
        /// </summary>
        internal struct DbParameter
        {
            public DbParameter(string name, OleDbType type, object value)
            {
                this.Name = name;
                this.Value = value;
                Type = type;
            }

            public string Name;
            public object Value;
            public OleDbType Type;
        }


        //          COSTRUTTORI
        readonly OleDbConnection m_connection;
        /// <summary>
        /// Nesting depth of open requests. It is incremented only after Open succeeds, so a failed
        /// Open leaves it at zero.
        /// </summary>
        int m_connectionCount;
        readonly List<OleDbCommand> m_commands = new List<OleDbCommand>();

        internal AccessDbHelper(string connString)
        {
            Check.ValidateNotNullPrecondition(connString);

            m_connection = new OleDbConnection(connString);
        }

        internal void OpenConnection()
        {
            // Example: Open, Open, Close, Close opens the connection on the first call, keeps it
            // open through depths 2 and 1, and closes it when the depth returns to 0.
            if (m_connectionCount == 0)
            {
                Check.ValidatePrecondition(m_connection.State == ConnectionState.Closed);
                m_connection.Open();
            }
            ++m_connectionCount;
        }

        internal void CloseConnection()
        {
            // An unmatched CloseConnection fails here instead of driving the depth below zero.
            Check.ValidatePrecondition(m_connectionCount>0);
            Check.ValidatePrecondition(m_connection.State == ConnectionState.Open);

            --m_connectionCount;
            if (m_connectionCount <= 0)
            {
                m_connection.Close();
            }
        }

        /// <summary>
        /// The reader runs over the shared connection, so the caller must finish with it before the
        /// matching CloseConnection. OleDb failures go to ThrowManager as PersistenceError.
        /// </summary>
        internal DbDataReader GetSqlDataReader(string commandText, params DbParameter[] parameters)
        {
            DbDataReader ret = null;
            try
            {
                OleDbCommand cmd = _createCommand(commandText, parameters);
                ret = cmd.ExecuteReader();
            }
            catch (OleDbException ex)
            {
                ThrowManager.Throw(ePersistenceExceptionType.PersistenceError, ex);
            }
            return ret;
        }

        /// <summary>
        /// Returns the row count from ExecuteNonQuery, which BrandPersister.Update checks.
        /// </summary>
        internal int Execute(string commandText, params DbParameter[] parameters)
        {
            try 
            {
                OleDbCommand cmd = _createCommand(commandText, parameters);
                int ret = cmd.ExecuteNonQuery();
                return ret;
            }
            catch (OleDbException ex)
            {
                ThrowManager.Throw(ePersistenceExceptionType.PersistenceError, ex);
            }
            return 0;
        }

        /// <summary>
        /// Runs all queued commands in one transaction, so they either all commit or all roll back
        /// on an OleDb failure. The queue is emptied in both cases, so a failed batch does not run
        /// again on the next call.
        /// </summary>
        internal void ExecuteBatch()
        {
            OleDbTransaction transaction = null;
            try
            {
                transaction = m_connection.BeginTransaction();
                foreach (OleDbCommand cmd in m_commands)
                {
                    cmd.Transaction = transaction;
                    cmd.ExecuteNonQuery();
                }
                transaction.Commit();
                m_commands.Clear();
            }
            catch (OleDbException ex)
            {
                transaction.Rollback();
                m_commands.Clear();
                ThrowManager.Throw(ePersistenceExceptionType.PersistenceError, ex);
            } 
        }

        /// <summary>
        /// The connection must be open both when queueing and when ExecuteBatch runs.
        /// </summary>
        internal void PushCommand(string commandText, params DbParameter[] parameters)
        {
            OleDbCommand cmd = _createCommand(commandText, parameters);
            m_commands.Add(cmd);
        }

        //          METODI PRIVATI
        bool _isValidConnection()
        {
            return m_connection != null && m_connection.State == ConnectionState.Open;
        }

        OleDbCommand _createCommand(string commandText, params DbParameter[] parameters)
        {    
            Check.ValidatePrecondition(_isValidConnection(), "DB connection is not valid");

            OleDbCommand cmd = new OleDbCommand(commandText, m_connection);
            
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Length; ++i)
                {
                    DbParameter par = parameters[i];
                    OleDbParameter parameter = new OleDbParameter(par.Name, par.Type);
                    parameter.Value = par.Value;
                    cmd.Parameters.Add(parameter);
                }
            }
            return cmd;
        }
    }
}
