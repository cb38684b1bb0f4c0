/*
 * Reads and writes device configuration rows through stored procedures, using Enterprise Library
 * Data against the default configured database. Each method builds one command and adds its
 * parameters, some of them only when the caller's entity holds a meaningful value. It then runs
 * the command and returns the first result table, the whole DataSet, a scalar converted to a
 * number, or nothing. The command is kept in the single field dbCommand. Most methods dispose it
 * and set it back to null in a finally block, and Dispose releases whatever command is still held
 * there. Exceptions reach the caller with their original stack trace.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using EAL;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using TAClientCommon;

namespace DAL
{
    /// <summary>
    /// IDisposable exists only to release the command held in dbCommand; the class holds no other
    /// resource, because every call obtains its own Database object from DatabaseFactory.
    /// </summary>
    public class clsClockingDeviceConfigurationDAL : IDisposable
    {
        /// <summary>
        /// Shared by all methods: each call overwrites it with its own command, so it refers to at
        /// most one command at a time, the one from the latest call.
        /// </summary>
        DbCommand dbCommand;
        public DataTable SelectAll(clsClockingDeviceConfigurationEAL objClockingDeviceConfigurationEAL)
        {
            Database objDatabase = null;
            try
            {
                objDatabase = DatabaseFactory.CreateDatabase();
                dbCommand = objDatabase.GetStoredProcCommand("ClockingDeviceConfiguration_SelectCustomRecords");
                if (objClockingDeviceConfigurationEAL.IsActive.HasValue)
                {
                    objDatabase.AddInParameter(dbCommand, "@isActive", DbType.Boolean, objClockingDeviceConfigurationEAL.IsActive);
                }                
                // Tables[0] is the first result set of the procedure; if it returns no result set
                // at all, indexing here throws before anything is returned.
                return objDatabase.ExecuteDataSet(dbCommand).Tables[0];
            }
            catch (Exception)
            {
                // The bare throw keeps the original stack trace, and the finally block below still
                // disposes the command on both the success and the failure path.
                throw;
            }
            finally
            {
                // Disposing and clearing the field here means a later call to Dispose finds null
                // and does not touch a command that is already released.
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (objDatabase != null)
                    objDatabase = null;
            }
        }
        public DataTable SelectCustomRecords(clsClockingDeviceConfigurationEAL objClockingDeviceConfigurationEAL,int IsActive)
        {
            Database objDatabase = null;            
            try
            {
                objDatabase = DatabaseFactory.CreateDatabase();
                dbCommand = objDatabase.GetStoredProcCommand("ClockingDeviceConfiguration_SelectCustomRecords");
                if (objClockingDeviceConfigurationEAL.ClockingDeviceIDref > 0)
                {
                    objDatabase.AddInParameter(dbCommand, "@ClockingDeviceIDref", DbType.Decimal, objClockingDeviceConfigurationEAL.ClockingDeviceIDref);
                }
                objDatabase.AddInParameter(dbCommand, "@ClockingDeviceConfigurationID", DbType.Decimal, objClockingDeviceConfigurationEAL.ClockingDeviceConfigurationID);
                if (IsActive != -1)
                {
                    objDatabase.AddInParameter(dbCommand, "@isActive", DbType.Boolean, clsCheckDBNull.ToBool(IsActive));
                }
                return objDatabase.ExecuteDataSet(dbCommand).Tables[0];
                
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (objDatabase != null)
                    objDatabase = null;
            }        
        }

        /// <summary>
        /// Returns the whole DataSet rather than one table, so every result set of the paging
        /// procedure reaches the caller. There is no try/finally here, so dbCommand stays set after
        /// the call until Dispose runs or another method replaces it. IsActive is added even when
        /// it has no value, unlike in SelectAll.
        /// </summary>
        public DataSet PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, clsClockingDeviceConfigurationEAL objClockingDeviceConfigurationEAL)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = objDatabase.GetStoredProcCommand("ClockingDeviceConfiguration_PagingData");
            objDatabase.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            objDatabase.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            objDatabase.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression);
            objDatabase.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection);
            if (objClockingDeviceConfigurationEAL.ClockingDeviceIDref > 0)
            {
                objDatabase.AddInParameter(dbCommand, "@ClockingDeviceIDref", DbType.Decimal, objClockingDeviceConfigurationEAL.ClockingDeviceIDref);
            }
            objDatabase.AddInParameter(dbCommand, "@IsActive", DbType.Boolean, objClockingDeviceConfigurationEAL.IsActive);
            return objDatabase.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// Deletes one configuration by id. The affected row count from ExecuteNonQuery is
        /// discarded, so an id that matches nothing looks the same as a success. Any database error
        /// is rethrown unchanged, unlike clsCompanyDAL.Delete, which turns error 547 into false.
        /// </summary>
        public void Delete(clsClockingDeviceConfigurationEAL objDeviceconfig)
        {
            Database objDatabase = null;
            try
            {
                objDatabase = DatabaseFactory.CreateDatabase();
                dbCommand = objDatabase.GetStoredProcCommand("ClockingDeviceConfiguration_Delete");
                objDatabase.AddInParameter(dbCommand, "ClockingDeviceConfigurationID", DbType.Decimal, objDeviceconfig.ClockingDeviceConfigurationID);
                objDatabase.ExecuteNonQuery(dbCommand);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (objDatabase != null)
                    objDatabase = null;
            }               
        }
        /// <summary>
        /// Releases only a command still held in the field, normally the one left by PagingData,
        /// since the other methods clear it themselves. The field is not reset to null here.
        /// </summary>
        public void Dispose()
        {
            if (dbCommand != null)
            {
                dbCommand.Dispose();
            }
        }

        public decimal InsertUpdate(clsClockingDeviceConfigurationEAL objClockingDeviceConfigurationEAL)
        {
            Database objDatabase = null;
            try
            {
                objDatabase = DatabaseFactory.CreateDatabase();
                dbCommand = objDatabase.GetStoredProcCommand("ClockingDeviceConfiguration_InsertUpdate");
                if (objClockingDeviceConfigurationEAL.ClockingDeviceConfigurationID > 0)
                {
                    objDatabase.AddInParameter(dbCommand, "@ClockingDeviceConfigurationID", DbType.Decimal, objClockingDeviceConfigurationEAL.ClockingDeviceConfigurationID);
                }
                objDatabase.AddInParameter(dbCommand, "@ClockingDeviceIDref", DbType.Decimal, objClockingDeviceConfigurationEAL.ClockingDeviceIDref);
                // DeviceID, like the configuration id, is optional: 0 or a negative value leaves
                // @DeviceID out.
                if (objClockingDeviceConfigurationEAL.DeviceID > 0)
                {
                    objDatabase.AddInParameter(dbCommand, "@DeviceID", DbType.Decimal, objClockingDeviceConfigurationEAL.DeviceID);
                }
                // The test is an exact comparison with the empty string, so a null or
                // whitespace-only address is not equal to it and is still added.
                if (objClockingDeviceConfigurationEAL.IPAddress != "")
                {
                    objDatabase.AddInParameter(dbCommand, "@IPAddress", DbType.String, objClockingDeviceConfigurationEAL.IPAddress);
                }
                // PortNumber and FilePath go through clsCheckDBNull.ToStr and Trim before the
                // test, so a value of only spaces is left out. When the test passes, the untrimmed
                // original value is what gets sent.
                if (clsCheckDBNull.ToStr(objClockingDeviceConfigurationEAL.PortNumber).Trim() != "")
                {
                    objDatabase.AddInParameter(dbCommand, "@PortNumber", DbType.String, objClockingDeviceConfigurationEAL.PortNumber);
                }
                if (clsCheckDBNull.ToStr(objClockingDeviceConfigurationEAL.FilePath).Trim() != "")
                {
                    objDatabase.AddInParameter(dbCommand, "@FilePath", DbType.String, objClockingDeviceConfigurationEAL.FilePath);
                }
                // TerminalName and IsActive have no guard and are always sent, whatever their
                // value.
                objDatabase.AddInParameter(dbCommand, "@TerminalName", DbType.String, objClockingDeviceConfigurationEAL.TerminalName);
               
                objDatabase.AddInParameter(dbCommand, "@IsActive", DbType.Boolean, objClockingDeviceConfigurationEAL.IsActive);
                return clsCheckDBNull.ToDecimal(objDatabase.ExecuteScalar(dbCommand));
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (objDatabase != null)
                    objDatabase = null;
            }        
        }



        /// <summary>
        /// Sets the active flag of one configuration. Both parameters are always sent, and the
        /// procedure's scalar result is returned as a decimal through clsCheckDBNull.ToDecimal.
        /// </summary>
        public decimal ActivateInActivate(decimal ClockingDeviceConfigurationID, bool IsActive)
        {
            Database objDatabase = null;
            try
            {
                objDatabase = DatabaseFactory.CreateDatabase();
                dbCommand = objDatabase.GetStoredProcCommand("ClockingDeviceConfiguration_ActivateDeActivate");
                objDatabase.AddInParameter(dbCommand, "@ClockingDeviceConfigurationID", DbType.Decimal, ClockingDeviceConfigurationID);
                objDatabase.AddInParameter(dbCommand, "@IsActive", DbType.Boolean, IsActive);

                return clsCheckDBNull.ToDecimal(objDatabase.ExecuteScalar(dbCommand));
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (objDatabase != null)
                    objDatabase = null;
            }
        }

        public DataTable SelectAllFaceScanners(clsClockingDeviceConfigurationEAL objClockingDeviceConfigurationEAL)
        {
            Database objDatabase = null;
            try
            {
                objDatabase = DatabaseFactory.CreateDatabase();
                dbCommand = objDatabase.GetStoredProcCommand("ClockingDeviceConfiguration_SelectFaceScanners");
                if (objClockingDeviceConfigurationEAL.IsActive.HasValue)
                {
                    objDatabase.AddInParameter(dbCommand, "@isActive", DbType.Boolean, objClockingDeviceConfigurationEAL.IsActive);
                }
                objDatabase.AddInParameter(dbCommand, "@ClockingDeviceConfigurationID", DbType.Decimal, objClockingDeviceConfigurationEAL.ClockingDeviceConfigurationID);
                objDatabase.AddInParameter(dbCommand, "@ClockingDeviceIDref", DbType.Decimal, objClockingDeviceConfigurationEAL.ClockingDeviceIDref);
                return objDatabase.ExecuteDataSet(dbCommand).Tables[0];
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (objDatabase != null)
                    objDatabase = null;
            }
        }


        /// <summary>
        /// Returns the procedure's scalar as an int through Convert.ToInt32. If the procedure
        /// returns no rows, ExecuteScalar gives null and the result is 0. A DBNull value in the
        /// first column instead makes Convert throw.
        /// </summary>
        public int ValidateDeviceConfiguration(clsClockingDeviceConfigurationEAL objClockingDeviceConfigurationEAL)
        {
            Database objDatabase = null;
            try
            {
                objDatabase = DatabaseFactory.CreateDatabase();
                dbCommand = objDatabase.GetStoredProcCommand("ValidateDeviceConfiguration");
                objDatabase.AddInParameter(dbCommand, "@ClockingDeviceConfigurationID", DbType.Decimal, objClockingDeviceConfigurationEAL.ClockingDeviceConfigurationID);
                    return Convert.ToInt32(objDatabase.ExecuteScalar(dbCommand));
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (objDatabase != null)
                    objDatabase = null;
            }
         }
    }
}
