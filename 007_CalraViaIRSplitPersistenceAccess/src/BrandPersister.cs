/*
 * Maps Brand entities to rows of the BRAND table through the shared AccessDbHelper: insert, delete
 * by id, read all, rename by id, and get the next id from
 * AccessPersistenceProvider.GetNextEntityId under the Brand counter key. Each method wraps its SQL
 * in its own open/close pair, so it works alone or inside a connection the caller has already
 * opened. Insert and Update report failures as persistence exceptions through ThrowManager. Delete
 * and Select release their depth level and let exceptions pass up.
 */
using System;
using System.Collections.Generic;

using System.Data.Common;
using System.Data.OleDb;

using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Entities.Persistence;

using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Persistence.AccessDb
{
    internal class BrandPersister : IBrandPersister
    {
        readonly AccessDbHelper m_accessDBHelper;


        internal BrandPersister(AccessDbHelper accessDBHelper)
        {
            m_accessDBHelper = accessDBHelper;
        }


        #region IPersister Members

        public void Insert(Brand brand)
        {
            try
            {
                m_accessDBHelper.OpenConnection();
                
                // Parameters follow the VALUES order because OleDb binds by position. The GUID is
                // stored in its string form, and DatabaseType is stored as its integer value in
                // ScopeId.
                AccessDbHelper.DbParameter parId = new AccessDbHelper.DbParameter("@Id", OleDbType.Numeric, brand.Id);
                AccessDbHelper.DbParameter parName = new AccessDbHelper.DbParameter("@Name", OleDbType.VarChar, brand.Name);
                AccessDbHelper.DbParameter parGuid = new AccessDbHelper.DbParameter("@Guid", OleDbType.VarChar, brand.GUID.ToString());
                AccessDbHelper.DbParameter parScopeId = new AccessDbHelper.DbParameter("@ScopeId", OleDbType.Integer, (int)brand.DatabaseType);
                m_accessDBHelper.Execute("INSERT INTO BRAND(ID,Name,[Guid],ScopeId) VALUES(@Id,@Name,@Guid,@ScopeId)", parId, parName, parGuid, parScopeId);
            }
            catch (OleDbException ex)
            {
                ThrowManager.Throw(ePersistenceExceptionType.PersistenceError, ex);
            }
            catch (Exception ex)
            {
                ThrowManager.Throw(ePersistenceExceptionType.PersistenceError, ex);
            }
            finally
            {
                m_accessDBHelper.CloseConnection();
            }
        }

        /// <summary>
        /// CloseConnection runs even if Execute throws, so the nesting depth is always released.
        /// </summary>
        public void Delete(Brand brand)
        {
            m_accessDBHelper.OpenConnection();
            try
            {
                AccessDbHelper.DbParameter parId = new AccessDbHelper.DbParameter("@Id", OleDbType.Numeric, brand.Id);
                // Deleting an id that has no row affects zero rows, and this is not reported,
                // unlike in Update.
                m_accessDBHelper.Execute("DELETE * FROM BRAND WHERE ID=@Id;", parId);
            }
            finally
            {
                m_accessDBHelper.CloseConnection();
            }
        }

        public IEnumerable<Brand> Select()
        {
            m_accessDBHelper.OpenConnection();
            try
            {
                // Rows are copied into a list before returning, so the finally block can release
                // the depth level without cutting off the caller's enumeration.
                using (DbDataReader dataReader = m_accessDBHelper.GetSqlDataReader("SELECT ID,Name,[Guid],ScopeId FROM BRAND"))
                {
                    List<Brand> brands = new List<Brand>();
                    while (dataReader.Read())
                    {
                        int Id = dataReader.GetInt32(0);
                        string name = dataReader.GetString(1);
                        string strGuid = dataReader.GetString(2);
                        Guid guid = new Guid(strGuid);
                        // ScopeId is read as a 16-bit integer and cast. A GUID string that does
                        // not parse makes the Guid constructor throw, and this method does not
                        // catch it.
                        eDatabaseType scope = (eDatabaseType)dataReader.GetInt16(3);

                        Brand brand = new Brand(Id, guid, name, scope);
                        brands.Add(brand);
                    }

                    return brands;
                }
            }
            finally
            {
                m_accessDBHelper.CloseConnection();
            }
        }

        public int GetNextId()
        {
            return AccessPersistenceProvider.GetNextEntityId(m_accessDBHelper, AccessDbHelper.k_brandTable);
        } 

        #endregion

        #region IBrandPersister Members

        public void Update(Brand brand)
        {
            try
            {
                m_accessDBHelper.OpenConnection();

                // Only Name changes; the id selects the row.
                AccessDbHelper.DbParameter parId = new AccessDbHelper.DbParameter("@id", OleDbType.Integer, brand.Id);
                AccessDbHelper.DbParameter parName = new AccessDbHelper.DbParameter("@name", OleDbType.VarChar, brand.Name);

                // parName comes before parId to match the placeholder order, because OleDb binds
                // by position.
                int ret = m_accessDBHelper.Execute("UPDATE Brand SET Brand.Name = @name WHERE (((Brand.ID)=@id));", parName, parId);

                // Exactly one row must change, so an id with no row fails here.
                Check.ValidatePostcondition(ret == 1);
            }
            catch (OleDbException ex)
            {
                // This one OleDb error code is reported as a unique key violation; any other code
                // is reported as a general persistence error.
                if (ex.ErrorCode == -2147467259)
                {
                    ThrowManager.Throw(ePersistenceExceptionType.UniqueKeyViolation, ex);
                }
                else
                {
                    ThrowManager.Throw(ePersistenceExceptionType.PersistenceError, ex);
                }
            }
            catch (Exception ex)
            {
                ThrowManager.Throw(ePersistenceExceptionType.PersistenceError, ex);
            }
            finally
            {
                m_accessDBHelper.CloseConnection();
            }
        } 
        #endregion
    }
}
