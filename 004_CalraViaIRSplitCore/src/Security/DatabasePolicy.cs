/*
 * Answers per-operation permission questions for database types. Each operation has its own
 * eDatabaseType mask, which an internal Init method fills and the matching public Can method tests
 * with a bitwise subset check. The masks start at the enum's zero value. Until one is initialized,
 * its Can method returns false for any type with bits set and true for a zero value.
 */
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.Security
{
    public class DatabasePolicy : Policy
    {
        /// <summary>
        /// One mask per operation; a set bit allows that operation on the database type that bit
        /// stands for.
        /// </summary>
        private eDatabaseType m_canViewDatabase;
        private eDatabaseType m_canDeleteWaves;
        private eDatabaseType m_canRenameBrand;
        private eDatabaseType m_canRenameModel;
        private eDatabaseType m_canModifyModeCaps;
        private eDatabaseType m_canAddSingleWave;
        private eDatabaseType m_canAddMultiWaves;
        private eDatabaseType m_canModifyWaveDescription;
        private eDatabaseType m_canRemoveBrand;
        private eDatabaseType m_canRemoveModel;
        private eDatabaseType m_canAddModel;
        private eDatabaseType m_canAddBrand;

        /// <summary>
        /// True when every bit of value is also set in target. With distinct flags A, B and C and
        /// target A|B, value A gives true, A|C gives false, and 0 always gives true.
        /// </summary>
        private bool _Exists(eDatabaseType target, eDatabaseType value)
        {
            return (target & value) == value;
        }

        /// <summary>
        /// The Init methods replace a mask outright rather than adding bits, so calling one twice
        /// keeps only the last value.
        /// </summary>
        internal void InitCanAddModel(eDatabaseType value)
        {
            m_canAddModel = value;
        }

        internal void InitCanRemoveModel(eDatabaseType value)
        {
            m_canRemoveModel = value;
        }

        internal void InitCanAddBrand(eDatabaseType value)
        {
            m_canAddBrand = value;
        }

        internal void InitCanRemoveBrand(eDatabaseType value)
        {
            m_canRemoveBrand = value;
        }

        internal void InitCanModifyWaveDescription(eDatabaseType value)
        {
            m_canModifyWaveDescription = value;
        }

        internal void InitCanAddSingleWave(eDatabaseType value)
        {
            m_canAddSingleWave = value;
        }

        internal void InitCanAddMultiWaves(eDatabaseType value)
        {
            m_canAddMultiWaves = value;
        }

        internal void InitCanModifyModeCaps(eDatabaseType value)
        {
            m_canModifyModeCaps = value;
        }

        internal void InitCanViewDatabase(eDatabaseType value)
        {
            m_canViewDatabase = value;
        }

        internal void InitCanRenameBrand(eDatabaseType value)
        {
            m_canRenameBrand = value;
        }

        internal void InitCanRenameModel(eDatabaseType value)
        {
            m_canRenameModel = value;
        }

        internal void InitCanDeleteWaves(eDatabaseType value)
        {
            m_canDeleteWaves = value;
        }

        /// <summary>
        /// Identifies this policy as the Database kind.
        /// </summary>
        public override ePolicyId Id
        {
            get { return ePolicyId.Database; }
        }

        /// <summary>
        /// Each Can method checks the given type against its own mask only. A combination of
        /// several types passes only if the mask allows all of them.
        /// </summary>
        public bool CanModifyWaveDescription(eDatabaseType databaseType)
        {
            return _Exists(m_canModifyWaveDescription, databaseType);
        }

        public bool CanModifyModeCaps(eDatabaseType databaseType)
        {
            return _Exists(m_canModifyModeCaps, databaseType);
        }

        public bool CanRenameBrand(eDatabaseType databaseType)
        {
            return _Exists(m_canRenameBrand, databaseType);
        }

        public bool CanRenameModel(eDatabaseType databaseType)
        {
            return _Exists(m_canRenameModel, databaseType);
        }

        public bool CanDeleteWaves(eDatabaseType databaseType)
        {
            return _Exists(m_canDeleteWaves, databaseType);
        }

        public bool CanViewDatabase(eDatabaseType databaseType)
        {
            return _Exists(m_canViewDatabase, databaseType);
        }

        public bool CanAddSingleWave(eDatabaseType databaseType)
        {
            return _Exists(m_canAddSingleWave, databaseType);
        }

        public bool CanAddMultiWaves(eDatabaseType databaseType)
        {
            return _Exists(m_canAddMultiWaves, databaseType);
        }

        public bool CanRemoveModel(eDatabaseType databaseType)
        {
            return _Exists(m_canRemoveModel, databaseType);
        }

        /// <summary>
        /// Adding and removing read separate masks, so allowing one never implies the other.
        /// </summary>
        public bool CanRemoveBrand(eDatabaseType databaseType)
        {
            return _Exists(m_canRemoveBrand, databaseType);
        }

        public bool CanAddModel(eDatabaseType databaseType)
        {
            return _Exists(m_canAddModel, databaseType);
        }

        public bool CanAddBrand(eDatabaseType databaseType)
        {
            return _Exists(m_canAddBrand, databaseType);
        }
    }
}
