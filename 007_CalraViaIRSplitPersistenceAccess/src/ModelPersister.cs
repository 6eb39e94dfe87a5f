/*
 * Stores models and their per-mode capability rows in an Access database over OLE DB, with every
 * SQL call going through the injected AccessDbHelper. Insert, Delete, Select and the two update
 * methods each open the helper's connection, build parameters, run SQL, and close the connection
 * in a finally block. Insert queues the MODEL row and then one ModeCapability row per capability,
 * and runs them as one batch. Select reads a brand's models and loads each model's capabilities
 * with a second query while the first reader is still open. The update methods require exactly one
 * affected row, and most failures are rethrown through ThrowManager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.OleDb;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Entities.Persistence;

namespace CalraVia.IRSplit.Persistence.AccessDb
{
    internal class ModelPersister : IModelPersister
    {
        /// <summary>
        /// Every method sends its SQL through this one helper instance, so the instance's open and
        /// close calls are shared by all operations on this persister.
        /// </summary>
        private readonly AccessDbHelper m_accessDbHelper;

        internal ModelPersister(AccessDbHelper accessDBHelper)
        {
            // Construction fails here on a null helper, so no later method has to check the field.
            Check.ValidateNotNullPrecondition(accessDBHelper);
            m_accessDbHelper = accessDBHelper;
        }

        /// <summary>
        /// Returns one capability per ModeCapability row whose ModelId equals id, or an empty list
        /// when there are none. It opens the connection but never closes it, so closing is left to
        /// the caller's finally, as in Select.
        /// </summary>
        private IEnumerable<ModeCapability> _SelectModeCapabilities(int id)
        {
            m_accessDbHelper.OpenConnection();
            var idParam = new AccessDbHelper.DbParameter("@modelId", OleDbType.Numeric, id);
            using (var result = m_accessDbHelper.GetSqlDataReader(
                                    "SELECT id,IsEnabled,TemperatureSetpoint,HalfDegree,FanAutoAvailable,FanSlowAvailable,FanHighSpeedAvailable,FanSilentAvailable,SwingAvailable,LowestTemperature,HighestTemperature,FanMediumAvailable " +
                                    "FROM ModeCapability " +
                                    "WHERE ModelId=@modelId;",
                                    idParam))
            {
                var availableModes = new List<ModeCapability>();
                // Ordinals below follow the SELECT list, not the INSERT column order:
                // SwingAvailable is ordinal 8, but it comes last in Insert.
                while (result.Read())
                {
                    // capability data
                    var modeId = (eModeId)result.GetInt32(0);
                    // The stored Id is the mode itself, so a row with id 2 becomes
                    // ModeCapability((eModeId)2).
                    var modeCap = new ModeCapability(modeId);
                    // Ordinals 1–8 and 11 are read as booleans and 9–10 as decimals for the lowest
                    // and highest temperature, so reordering the SELECT list requires changing
                    // these indices.
                    modeCap.Initialize(result.GetBoolean(1), result.GetBoolean(2), result.GetBoolean(3), result.GetBoolean(4), result.GetBoolean(5), result.GetBoolean(6), result.GetBoolean(7),
                        result.GetBoolean(8), result.GetDecimal(9), result.GetDecimal(10), result.GetBoolean(11));
                    availableModes.Add(modeCap);
                }
                return availableModes;
            }
        }

        #region Implementation of IModelPersister

        /// <summary>
        /// The caller supplies model.Id, for example from GetNextId, and no id is generated here. A
        /// null model or owner raises inside the try block and so comes out wrapped as a Generic
        /// persistence error.
        /// </summary>
        public void Insert(Model model, Brand owner)
        {
            try
            {
                m_accessDbHelper.OpenConnection();
                var idParam = new AccessDbHelper.DbParameter("@id", OleDbType.Numeric, model.Id);
                var brandParam = new AccessDbHelper.DbParameter("@brandId", OleDbType.Numeric, owner.Id);
                var nameParam = new AccessDbHelper.DbParameter("@name", OleDbType.VarChar, model.Name);
                // The GUID is stored in its string form, and Select parses it back with new Guid.
                var guidParam = new AccessDbHelper.DbParameter("@guid", OleDbType.VarChar, model.GUID.ToString());
                // The parent MODEL insert is pushed before any capability insert, so the batch
                // lists the parent row first.
                m_accessDbHelper.PushCommand("INSERT INTO MODEL(ID,BrandID,Name,[Guid]) VALUES(@id,@brandId,@name,@guid);", idParam, brandParam, nameParam, guidParam);
                foreach (var modsCap in model.ModeCapabilities)
                {
                    // The capability key is the mode enum cast to int together with ModelId.
                    // UpdateModeCapability matches rows on the same pair.
                    var idcapParam = new AccessDbHelper.DbParameter("@Id", OleDbType.Numeric, (int)modsCap.Id);
                    var modelidParam = new AccessDbHelper.DbParameter("@ModelId", OleDbType.Numeric, model.Id);
                    var isenabledParam = new AccessDbHelper.DbParameter("@IsEnabled", OleDbType.Boolean, modsCap.IsEnabled);
                    // The TemperatureSetpoint column holds the TemperatureSetpointAvailable flag,
                    // and FanSlowAvailable below holds FanSlowSpeedAvailable.
                    var temperatureParam = new AccessDbHelper.DbParameter("@TemperatureSetpoint", OleDbType.Boolean, modsCap.TemperatureSetpointAvailable);
                    var halfDegreeParam = new AccessDbHelper.DbParameter("@HalfDegree", OleDbType.Boolean, modsCap.HalfDegree);
                    var fanAutoParam = new AccessDbHelper.DbParameter("@FanAutoAvailable", OleDbType.Boolean, modsCap.FanAutoAvailable);
                    var fanStandardParam = new AccessDbHelper.DbParameter("@FanSlowAvailable", OleDbType.Boolean, modsCap.FanSlowSpeedAvailable);
                    var fanSpeedParam = new AccessDbHelper.DbParameter("@FanHighSpeedAvailable", OleDbType.Boolean, modsCap.FanHighSpeedAvailable);
                    var fanSilentParam = new AccessDbHelper.DbParameter("@FanSilentAvailable", OleDbType.Boolean, modsCap.FanSilentAvailable);
                    var modeLowestTemperatureParam = new AccessDbHelper.DbParameter("@LowestTemperature", OleDbType.Decimal, modsCap.LowestTemperature);
                    var modeHighestTemperatureParam = new AccessDbHelper.DbParameter("@HighestTemperature", OleDbType.Decimal, modsCap.HighestTemperature);
                    var fanMediumAvailableParam = new AccessDbHelper.DbParameter("@FanMediumAvailable", OleDbType.Boolean, modsCap.FanMediumAvailable);
                    var swingAvailableParam = new AccessDbHelper.DbParameter("@SwingAvailable", OleDbType.Boolean, modsCap.SwingAvailable);
                    // OLE DB binds parameters by position, not by name, so the argument order here
                    // must match the VALUES placeholder order exactly.
                    m_accessDbHelper.PushCommand("INSERT INTO ModeCapability(Id,ModelId,IsEnabled,TemperatureSetpoint,HalfDegree,FanAutoAvailable,FanSlowAvailable,FanHighSpeedAvailable,FanSilentAvailable,LowestTemperature,HighestTemperature,FanMediumAvailable,SwingAvailable) " +
                        "VALUES(@Id,@ModelId,@IsEnabled,@TemperatureSetpoint,@HalfDegree,@FanAutoAvailable,@FanSlowAvailable,@FanHighSpeedAvailable,@FanSilentAvailable,@LowestTemperature,@HighestTemperature,@FanMediumAvailable,@SwingAvailable);",
                        idcapParam, modelidParam, isenabledParam, temperatureParam, halfDegreeParam, fanAutoParam, fanStandardParam, fanSpeedParam, fanSilentParam, modeLowestTemperatureParam, modeHighestTemperatureParam, fanMediumAvailableParam, swingAvailableParam);
                }
                m_accessDbHelper.ExecuteBatch();
            }
            catch (Exception exception)
            {
                // Every exception, whether from building parameters, pushing commands or running
                // the batch, becomes a Generic persistence error.
                ThrowManager.Throw(ePersistenceExceptionType.Generic, exception);
            }
            finally
            {
                // The connection is closed whether the batch succeeded or not.
                m_accessDbHelper.CloseConnection();
            }
        }

        public void Delete(Model model)
        {
            // The connection is opened before the try block, so if OpenConnection itself fails,
            // the finally block with CloseConnection is never reached.
            m_accessDbHelper.OpenConnection();
            try
            {
                var modelIdParam = new AccessDbHelper.DbParameter("@Id", OleDbType.Numeric, model.Id);
                // Only the MODEL row whose ID equals model.Id is targeted. Database exceptions
                // reach the caller unwrapped.
                m_accessDbHelper.Execute("DELETE * FROM MODEL WHERE ID=@Id;", modelIdParam);
            }
            finally
            {
                m_accessDbHelper.CloseConnection();
            }
        }

        /// <summary>
        /// Each Model gets the same owner reference and a fully loaded capability list. The result
        /// is a materialized list, empty when the brand has no models, and exceptions are not
        /// wrapped.
        /// </summary>
        public IEnumerable<Model> Select(Brand owner)
        {
            // A null owner is rejected before any connection is opened.
            Check.ValidatePrecondition(owner != null);
            m_accessDbHelper.OpenConnection();
            try
            {
                var brandIdParam = new AccessDbHelper.DbParameter("@brandId", OleDbType.Numeric, owner.Id);

                using (var result = m_accessDbHelper.GetSqlDataReader("SELECT ID,Name,Guid FROM MODEL WHERE BrandId=@brandId;",
                                                                      brandIdParam))
                {
                    var models = new List<Model>();

                    while (result.Read())
                    {
                        var id = result.GetInt32(0);
                        var name = result.GetString(1);
                        // The Guid column is read as text. Text that does not parse makes new Guid
                        // throw, and that exception reaches the caller unwrapped.
                        var guid = result.GetString(2);
                        // This runs a nested capability query for each model while the outer
                        // reader is still open, and it calls OpenConnection again on the shared
                        // helper.
                        var model = new Model(id, new Guid(guid), name, owner, _SelectModeCapabilities(id));

                        models.Add(model);
                    }
                    return models;
                }
            }
            finally
            {
                // This closes the connection for both the outer query and every nested capability
                // query.
                m_accessDbHelper.CloseConnection();
            }
        }

        /// <summary>
        /// Overwrites every stored flag and temperature bound of the capability row that matches
        /// both the mode Id and the model's Id.
        /// </summary>
        public void UpdateModeCapability(IModel model, ModeCapability modeCapability)
        {
            Check.ValidatePrecondition(model != null);
            Check.ValidatePrecondition(modeCapability != null);
            try
            {
                m_accessDbHelper.OpenConnection();
                var isEnabledParam = new AccessDbHelper.DbParameter("@IsEnabled", OleDbType.Boolean, modeCapability.IsEnabled);
                var idParam = new AccessDbHelper.DbParameter("@Id", OleDbType.Numeric, (int)modeCapability.Id);
                var modelIdParam = new AccessDbHelper.DbParameter("@ModelId", OleDbType.Numeric, model.Id);
                var temperatureParam = new AccessDbHelper.DbParameter("@TemperatureSetpoint", OleDbType.Boolean, modeCapability.TemperatureSetpointAvailable);
                var halfDegreeParam = new AccessDbHelper.DbParameter("@HalfDegree", OleDbType.Boolean, modeCapability.HalfDegree);
                var fanAutoParam = new AccessDbHelper.DbParameter("@FanAutoAvailable", OleDbType.Boolean, modeCapability.FanAutoAvailable);
                var fanStandardParam = new AccessDbHelper.DbParameter("@FanSlowAvailable", OleDbType.Boolean, modeCapability.FanSlowSpeedAvailable);
                var fanSpeedParam = new AccessDbHelper.DbParameter("@FanHighSpeedAvailable", OleDbType.Boolean, modeCapability.FanHighSpeedAvailable);
                var fanSilentParam = new AccessDbHelper.DbParameter("@FanSilentAvailable", OleDbType.Boolean, modeCapability.FanSilentAvailable);
                var swingAvailableParam = new AccessDbHelper.DbParameter("@SwingAvailable", OleDbType.Boolean, modeCapability.SwingAvailable);
                var modeLowestTemperatureParam = new AccessDbHelper.DbParameter("@LowestTemperature", OleDbType.Decimal, modeCapability.LowestTemperature);
                var modeHighestTemperatureParam = new AccessDbHelper.DbParameter("@HighestTemperature", OleDbType.Decimal, modeCapability.HighestTemperature);
                var fanMediumAvailableParam = new AccessDbHelper.DbParameter("@FanMediumAvailable", OleDbType.Boolean, modeCapability.FanMediumAvailable);

                // The argument order follows the SET clause and then the WHERE clause (Id, then
                // ModelId), because binding is positional.
                var result =
                    m_accessDbHelper.Execute("UPDATE ModeCapability " +
                                               "SET IsEnabled=@IsEnabled, " +
                                               "TemperatureSetpoint=@TemperatureSetpoint,HalfDegree=@HalfDegree,FanAutoAvailable=@FanAutoAvailable,FanSlowAvailable=@FanSlowAvailable,FanHighSpeedAvailable=@FanHighSpeedAvailable,FanSilentAvailable=@FanSilentAvailable,SwingAvailable=@SwingAvailable,LowestTemperature=@LowestTemperature,HighestTemperature=@HighestTemperature,FanMediumAvailable=@FanMediumAvailable " +
                                               "WHERE Id=@Id AND ModelId=@ModelId;",
                                               isEnabledParam, temperatureParam, halfDegreeParam, fanAutoParam, fanStandardParam, fanSpeedParam, fanSilentParam, swingAvailableParam, modeLowestTemperatureParam, modeHighestTemperatureParam, fanMediumAvailableParam, idParam, modelIdParam);
                // The result is 0 when no row exists for this mode and model. A failed check
                // raised here falls into the general catch below and is reported as Generic.
                Check.ValidatePostcondition(result == 1);
            }
            catch (OleDbException dbException)
            {
                // Both catch branches produce the same Generic error, so an OLE DB failure and any
                // other failure look the same to the caller.
                ThrowManager.Throw(ePersistenceExceptionType.Generic, dbException);
            }
            catch (Exception exception)
            {
                ThrowManager.Throw(ePersistenceExceptionType.Generic, exception);
            }
            finally
            {
                m_accessDbHelper.CloseConnection();
            }
        }

        /// <summary>
        /// Does not open or close the connection itself; the next id is computed by
        /// AccessPersistenceProvider for the model table.
        /// </summary>
        public int GetNextId()
        {
            return AccessPersistenceProvider.GetNextEntityId(m_accessDbHelper, AccessDbHelper.k_modelTable);
        }

        /// <summary>
        /// Only the model's name is changed. Capabilities and the GUID are left as they are.
        /// </summary>
        public void Update(IModel model)
        {
            try
            {
                m_accessDbHelper.OpenConnection();
                // Name comes before id in the argument list, matching the order in which their
                // placeholders appear in the SQL text.
                var idParam = new AccessDbHelper.DbParameter("@id", OleDbType.Integer, model.Id);
                var nameParam = new AccessDbHelper.DbParameter("@name", OleDbType.VarChar, model.Name);

                int result = m_accessDbHelper.Execute("UPDATE Model SET Model.Name = @name " +
                                                      "WHERE (((Model.ID)=@id));", nameParam, idParam);
                Check.ValidatePostcondition(result == 1);
            }
            catch (OleDbException exception)
            {
                // This one ErrorCode is reported as ModelAlreadyExist, and every other OLE DB
                // error as Generic. unchecked is needed because the literal is larger than
                // int.MaxValue.
                if (exception.ErrorCode == unchecked((int)0x80004005))
                {
                    ThrowManager.Throw(ePersistenceExceptionType.ModelAlreadyExist, exception);
                }
                else
                {
                    ThrowManager.Throw(ePersistenceExceptionType.Generic, exception);
                }
            }
            catch (Exception exception)
            {
                ThrowManager.Throw(ePersistenceExceptionType.Generic, exception);
            }
            finally
            {
                m_accessDbHelper.CloseConnection();
            }
        }

        #endregion
    }
}
