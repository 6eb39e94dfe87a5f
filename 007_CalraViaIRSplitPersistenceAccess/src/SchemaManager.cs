/*
 * Reads the schema version stored in DatabaseInfo once, at construction, and on request upgrades
 * the database one step at a time up to version 4, then stores 4. The version is not re-read
 * between steps, so each test compares against the starting version, and a database at version 1
 * runs the 1→2, 2→3 and 3→4 steps in that order. The 1→2 step moves waveform segment durations
 * from WaveForm_Segments into a pipe-separated Segments column on WaveForm, then drops the old
 * table.
 */
using System.Collections.Generic;

using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Data;

using System.Text;
using System.Data.OleDb;

namespace CalraVia.IRSplit.Persistence.AccessDb
{
    internal class SchemaManager
    {
        /// <summary>
        /// AccessPersistenceProvider calls UpgradeSchema when the stored version differs from this
        /// value.
        /// </summary>
        internal const int k_expectedSchemaVersion = 4;

        readonly AccessDbHelper m_accessDbHelper;
        readonly int m_currentSchemaVersion;

        public SchemaManager(AccessDbHelper accessDbHelper)
        {          
            Check.ValidateNotNullPrecondition(accessDbHelper);

            m_accessDbHelper = accessDbHelper;
            m_currentSchemaVersion = _GetCurrentSchemaVersion();
        }

        //------------------------------------------------------------

        private int _GetCurrentSchemaVersion()
        {
            // Keeps the last value read. If there is no row, ret stays -1 and the postcondition
            // fails. The reader is closed before CloseConnection because it runs over the shared
            // connection.
            m_accessDbHelper.OpenConnection();

            int ret = -1;
            using (var dataReader = m_accessDbHelper.GetSqlDataReader("SELECT [SchemaVersion] FROM [DatabaseInfo]; "))
            {
                while (dataReader.Read())
                {
                    ret = dataReader.GetInt32(0);
                }

                dataReader.Close();
                m_accessDbHelper.CloseConnection();

                Check.ValidatePostcondition(ret != -1);

                return ret;
            }
        }

        private void _UpgradeFromVersion03ToVersion04()
        {
            // Version 4 adds a fixed scope row with ID 4.
            m_accessDbHelper.Execute("INSERT INTO [Scope] ( [ID], [Name] ) VALUES (4 , 'CalraViaPersonal' );");
        }

        private void _UpgradeFromVersion02ToVersion03()
        {
            m_accessDbHelper.Execute("ALTER TABLE [ModeCapability] ADD [FanMediumAvailable] BIT NOT NULL;");
            // porto tutte le modalità correnti ad avere questo valore a true
            m_accessDbHelper.Execute("UPDATE ModeCapability SET FanMediumAvailable=1;");
        }

        void _UpgradeFromVersion01ToVersion02()
        {
            // The column is added first so the loop below has somewhere to write, and
            // WaveForm_Segments is dropped only after every waveform has been copied.
            m_accessDbHelper.Execute("ALTER TABLE [WaveForm] ADD [Segments] MEMO NULL;");

            // sposto i valori delle vecchie tabelle nelle nuove
            List<int> ids = _GetWaveIds();
            foreach (int id in ids)
            {
                List<int> segments = _GetDurationOfSegments(id);
                string segmentsSerialized = _SerializeSegments(segments);
                AccessDbHelper.DbParameter parSerialized = new AccessDbHelper.DbParameter("@Segments", OleDbType.VarChar, segmentsSerialized);

                AccessDbHelper.DbParameter parWaveId = new AccessDbHelper.DbParameter("@WaveId", OleDbType.Numeric, id);

                m_accessDbHelper.Execute("UPDATE [WaveForm] SET [Segments]=@Segments WHERE ID=@WaveId", parSerialized, parWaveId);
            }


            //---
            // rimuovo la tabella WaveForm_Segments
            m_accessDbHelper.Execute("DROP TABLE [WaveForm_Segments]");

            // fine schema upgrade
        }

        /// <summary>
        /// Example: durations 120, 45, 300 become "120|45|300", and an empty sequence gives an
        /// empty string.
        /// </summary>
        private string _SerializeSegments(IEnumerable<int> segments)
        {            
            StringBuilder builder = new StringBuilder();
            bool first = true;
            foreach (int segment in segments)
            {
                if (!first)
                {
                    builder.Append('|');
                }
                builder.Append(segment);
                first = false;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Ids are buffered into a list and the reader is closed before the caller issues UPDATEs
        /// on the same connection.
        /// </summary>
        private List<int> _GetWaveIds()
        {
            List<int> ret = new List<int>();

            using (var dataReader = m_accessDbHelper.GetSqlDataReader("SELECT [ID] FROM   [WaveForm];"))
            {
                while (dataReader.Read())
                {
                    ret.Add(dataReader.GetInt32(0));
                }

                dataReader.Close();
                return ret;
            }
        }

        private List<int> _GetDurationOfSegments(int waveFormId)
        {
            // Valid only during the 1→2 step, which drops WaveForm_Segments. ORDER BY SegmentIndex
            // keeps the durations in segment order in the serialized string.
            Check.ValidatePrecondition(m_currentSchemaVersion == 1);

            List<int> ret = new List<int>();

            AccessDbHelper.DbParameter par = new AccessDbHelper.DbParameter("@waveFormId", OleDbType.Integer, waveFormId);
            
            using (var dataReader = m_accessDbHelper.GetSqlDataReader("SELECT Duration FROM WaveForm_Segments WHERE WaveForm_Segments.WaveFormId=@waveFormId ORDER BY SegmentIndex", par))
            {
                while (dataReader.Read())
                {
                    int duration = dataReader.GetInt32(0);
                    ret.Add(duration);
                }

                dataReader.Close();
                return ret;
            }
        }

    //----------------------------------------------------------------------------

        internal int CurrentSchemaVersion
        {
            get
            {
                return m_currentSchemaVersion;
            }
        }

        /// <summary>
        /// Holds one depth level across all steps and the final version write, so they share the
        /// open connection.
        /// </summary>
        internal void UpgradeSchema()
        {
            m_accessDbHelper.OpenConnection();
            if (m_currentSchemaVersion < 2)
            {
                _UpgradeFromVersion01ToVersion02();
            }
            if (m_currentSchemaVersion < 3)
            {
                _UpgradeFromVersion02ToVersion03();
            }
            if (m_currentSchemaVersion < 4)
            {
                _UpgradeFromVersion03ToVersion04();
            }

            // With k_expectedSchemaVersion at 4, the text becomes UPDATE [DatabaseInfo] SET
            // [SchemaVersion]=4, which is applied to every row of DatabaseInfo.
            m_accessDbHelper.Execute(string.Format("UPDATE [DatabaseInfo] SET [SchemaVersion]={0}", k_expectedSchemaVersion));
            m_accessDbHelper.CloseConnection();
        }
    }
}
