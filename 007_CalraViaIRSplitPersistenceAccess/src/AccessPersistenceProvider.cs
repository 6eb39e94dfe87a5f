/*
 * Builds the Access persistence layer on one shared AccessDbHelper. The constructor probes the
 * connection string with an open/close pair. On an OleDb failure it appends a database password
 * and probes again, and if that also fails it copies a backup file over the database named in the
 * Data Source part. It then creates the brand, model, waveform and tag type persisters over the
 * same helper, and upgrades the schema when the stored version differs from the expected one.
 * GetNextEntityId hands out increasing ids per table from a counter row in IdentityTable.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using CalraVia.IRSplit.Entities.Persistence;

using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Data;
using CalraVia.IRSplit.Common.Extensions;

using System.IO;

namespace CalraVia.IRSplit.Persistence.AccessDb
{
    // contratto:
    // la connection stringa deve avere questa forma:
    // OLEDB:Global Partial Bulk Ops=2;OLEDB:Registry Path="";OLEDB:Database Password="";OLEDB:Engine Type=5;OLEDB:Database Locking Mode=1;OLEDB:Create System Database=False;OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;OLEDB:Compact Without Replica Repair=False;Data Source=E:\prova.mdb
    // 
    // in particolar modo si richiede la presenza dell'ultima parte Data Source
    public class AccessPersistenceProvider : IPersistenceProvider
    {
        readonly IModelPersister m_modelPersister;
        readonly IBrandPersister m_brandPersister;
        readonly IWaveFormPersister m_wfPersister;
        readonly ITagTypePersister m_tagTypePersister;

        /// <summary>
        /// Shared by all persisters and the schema manager, so their open/close pairs nest on one
        /// depth count.
        /// </summary>
        readonly AccessDbHelper m_accessDbHelper;

        public AccessPersistenceProvider(string connString, string password)
        {
            Check.ValidateNotNullPrecondition(connString);

            m_accessDbHelper = new AccessDbHelper(connString);
            try
            {
                m_accessDbHelper.OpenConnection();
                m_accessDbHelper.CloseConnection();
            }
            catch (OleDbException)
            {
                // Example: "...;Data Source=x.mdb" gets a separating semicolon and becomes
                // "...;Data Source=x.mdb;Jet OLEDB:Database Password=" followed by the password.
                if (!connString.EndsWith(";"))
                {
                    connString += ";";
                }
                connString += "Jet OLEDB:Database Password=" + password;
                // The helper is replaced because its connection string is fixed at construction.
                m_accessDbHelper = new AccessDbHelper(connString);
            }

            try
            {
                m_accessDbHelper.OpenConnection();
                m_accessDbHelper.CloseConnection();
            }
            catch (OleDbException)
            {
                // This path only restores the backup file and does not probe again, so the next
                // open, made by SchemaManager below, is the first one to use the restored file.
                string path = ConnectionStringHelper.TryExtractDataSourcePart(connString);
                FileInfo dbFile = new FileInfo(path);
                FileInfo backupFile = dbFile.RemoveExtension().AddExtension("bck");
                if (backupFile.Exists)
                {
                    backupFile.CopyTo(dbFile.FullName, true);
                }
            }
            

            m_modelPersister = new ModelPersister(m_accessDbHelper);
            m_brandPersister = new BrandPersister(m_accessDbHelper);
            m_wfPersister = new WaveFormPersister(m_accessDbHelper);
            m_tagTypePersister = new TagTypePersister(m_accessDbHelper);

            // Reading the version opens the connection, and an OleDb failure from that open
            // propagates out of the constructor.
            SchemaManager upgrader = new SchemaManager(m_accessDbHelper);
            if (upgrader.CurrentSchemaVersion != SchemaManager.k_expectedSchemaVersion)
            {
                upgrader.UpgradeSchema();
            }
        }

        #region IPersistenceProvider Members

        public IModelPersister ModelPersister
        {
            get
            {
                return m_modelPersister;
            }
        }

        public IBrandPersister BrandPersister
        {
            get
            {
                return m_brandPersister;
            }
        }

        public IWaveFormPersister WaveFormPersister
        {
            get
            {
                return m_wfPersister;
            }
        }

        public ITagTypePersister TagTypePersister
        {
            get
            {
                return m_tagTypePersister;
            }
        }

        /// <summary>
        /// Lets a caller keep the connection open across several persister calls; their own
        /// open/close pairs then only move the depth count.
        /// </summary>
        public void OpenConnection()
        {
            m_accessDbHelper.OpenConnection();
        }

        public void CloseConnection()
        {
            m_accessDbHelper.CloseConnection();
        }

        #endregion

        internal static int GetNextEntityId(AccessDbHelper accessDbHelper, string tableName)
        {
            // Takes its own depth level, so it works whether or not the caller already holds the
            // connection open.
            accessDbHelper.OpenConnection();
            AccessDbHelper.DbParameter parTable = new AccessDbHelper.DbParameter("@tableName", OleDbType.VarChar, tableName);
            string query = "SELECT ID FROM IdentityTable WHERE TableName=@tableName;";
            using (DbDataReader dataReader = accessDbHelper.GetSqlDataReader(query, parTable))
            {
                int id;
                if (dataReader.Read())
                {
                    id = dataReader.GetInt32(0);
                }
                else
                {
                    // A table without a counter row gets one starting at 0, which the increment
                    // below turns into the first id, 1. The next call reads 1 and returns 2.
                    id = 0;
                    query = "INSERT INTO IdentityTable(TableName,Id) Values(@tableName,@id);";
                    AccessDbHelper.DbParameter parId = new AccessDbHelper.DbParameter("@id", OleDbType.Integer, id);
                    accessDbHelper.Execute(query, parTable, parId);
                }

                ++id;
                query = "UPDATE IdentityTable Set Id=@id WHERE TableName=@tableName";
                AccessDbHelper.DbParameter parIdAgain = new AccessDbHelper.DbParameter("@id", OleDbType.Integer, id);
                // The id is passed before the table name to match the placeholder order of the
                // UPDATE text, because OleDb binds by position.
                accessDbHelper.Execute(query, parIdAgain, parTable);
                accessDbHelper.CloseConnection();
                return id;
            }
        }
    }
}
