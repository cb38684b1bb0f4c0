/*
 * Reads and saves the system settings row through stored procedures. One full save sends every
 * general and warning field, while two narrower saves send only the general fields or only the
 * warning codes, and a separate call moves the current lock date. Each method opens a Database
 * from the default configuration, builds its command into the shared dbCommand field and runs it
 * at once, so no call depends on an earlier one. Dispose frees only the command that the latest
 * call left in the field.
 */
using System;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using EAL;
using TAClientCommon;

namespace DAL
{
    /// <summary>
    /// Provide all functionality of tblSystemSettings table using SQL data provider.
    /// </summary>
    public class clsSystemSettingsDAL : IDisposable
    {
        /// <summary>
        /// Holds the command built by the most recent call; each method replaces it without
        /// disposing the previous one, so only the last command is disposed by Dispose.
        /// </summary>
        private DbCommand dbCommand;

        #region Methods

        #region Select


        /// <summary>
        /// Select All records from tblSystemSettings table.
        /// </summary>
        /// <returns>Returns DataTable containing the all records from tblSystemSettings table</returns>
        public DataTable Select()
        {
            //Start
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            // Only the first table produced by SystemSettings_Select is returned.
            dbCommand = objectDB.GetStoredProcCommand("SystemSettings_Select");
            //End

            // Execute the command and return the results
            return objectDB.ExecuteDataSet(dbCommand).Tables[0];
        }
        #endregion


        #region InsertUpdate

        /// <summary>
        /// Inserts and updates records into the tblSystemSettings table.
        /// </summary>
        /// <param name="objSystemSettingsEAL"></param>
        /// <returns>Returns SystemsettingID</returns>
        public decimal InsertUpdate(clsSystemSettingsEAL objSystemSettingsEAL)
        {
            //Start
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            // Sends the display, culture and time format fields together with all five warning
            // codes in one call; the scalar result is converted with clsCheckDBNull.ToDecimal and
            // returned.
            dbCommand = objectDB.GetStoredProcCommand("SystemSettings_InsertUpdate");
            // SystemsettingID is always sent, so the procedure receives whatever id the entity
            // holds and decides from it whether to insert or update.
            objectDB.AddInParameter(dbCommand, "@SystemsettingID", DbType.Decimal, objSystemSettingsEAL.SystemsettingID);
            objectDB.AddInParameter(dbCommand, "@DurationDisplayUnit", DbType.String, objSystemSettingsEAL.DurationDisplayUnit);

            objectDB.AddInParameter(dbCommand, "@WarningAbsentCode", DbType.String, objSystemSettingsEAL.WarningAbsentCode);
            objectDB.AddInParameter(dbCommand, "@WarningLateCode", DbType.String, objSystemSettingsEAL.WarningLateCode);
            objectDB.AddInParameter(dbCommand, "@WarningEarlyOutCode", DbType.String, objSystemSettingsEAL.WarningEarlyOutCode);
            objectDB.AddInParameter(dbCommand, "@WarningBreakExceededCode", DbType.String, objSystemSettingsEAL.WarningBreakExceededCode);
            objectDB.AddInParameter(dbCommand, "@WarningForgottenCode", DbType.String, objSystemSettingsEAL.WarningForgottenCode);

            objectDB.AddInParameter(dbCommand, "@H_S_Day_DisplayUnit", DbType.String, objSystemSettingsEAL.H_S_Day_DisplayUnit);
            objectDB.AddInParameter(dbCommand, "@DateCulture", DbType.String, objSystemSettingsEAL.DateCulture);
            objectDB.AddInParameter(dbCommand, "@TimeFormat", DbType.String, objSystemSettingsEAL.TimeFormat);
            objectDB.AddInParameter(dbCommand, "@CreatedBy", DbType.Decimal, objSystemSettingsEAL.CreatedBy);
            objectDB.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, objSystemSettingsEAL.CreatedDate);
            //End
            return clsCheckDBNull.ToDecimal(objectDB.ExecuteScalar(dbCommand));

        }

        /// <summary>
        /// Saves the general settings only: the display and format fields plus page size, the
        /// feature flags and the export path, with no warning codes, so saving this form leaves the
        /// stored warning codes to the procedure.
        /// </summary>
        public decimal InsertUpdateGeneral(clsSystemSettingsEAL objSystemSettingsEAL)
        {
            //Start
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            dbCommand = objectDB.GetStoredProcCommand("SystemSettings_InsertUpdateGeneral");
            objectDB.AddInParameter(dbCommand, "@SystemsettingID", DbType.Decimal, objSystemSettingsEAL.SystemsettingID);
            objectDB.AddInParameter(dbCommand, "@DurationDisplayUnit", DbType.String, objSystemSettingsEAL.DurationDisplayUnit);

            objectDB.AddInParameter(dbCommand, "@H_S_Day_DisplayUnit", DbType.String, objSystemSettingsEAL.H_S_Day_DisplayUnit);
            objectDB.AddInParameter(dbCommand, "@DateCulture", DbType.String, objSystemSettingsEAL.DateCulture);
            objectDB.AddInParameter(dbCommand, "@TimeFormat", DbType.String, objSystemSettingsEAL.TimeFormat);
            objectDB.AddInParameter(dbCommand, "@CreatedBy", DbType.Decimal, objSystemSettingsEAL.CreatedBy);
            objectDB.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, objSystemSettingsEAL.CreatedDate);

            // Page size goes as a 16-bit integer, so the database parameter accepts values up to
            // 32767.
            objectDB.AddInParameter(dbCommand, "@PageSize", DbType.Int16, objSystemSettingsEAL.PageSize);

            // The six flags are each sent as booleans exactly as held by the entity.
            objectDB.AddInParameter(dbCommand, "@IsCurrentLockDateEnable", DbType.Boolean, objSystemSettingsEAL.IsCurrentLockDateEnable);
            objectDB.AddInParameter(dbCommand, "@IsEnableLeaveRequests", DbType.Boolean, objSystemSettingsEAL.IsEnableLeaveRequests);
            objectDB.AddInParameter(dbCommand, "@IsEnableWhoseInScreenForManualClocking", DbType.Boolean, objSystemSettingsEAL.IsEnableWhoseInScreenForManualClocking);
            objectDB.AddInParameter(dbCommand, "@IsEnableWhoseInScreenForMobileClocking", DbType.Boolean, objSystemSettingsEAL.IsEnableWhoseInScreenForMobileClocking);
            objectDB.AddInParameter(dbCommand, "@IsEnableSplitScheduleShifts", DbType.Boolean, objSystemSettingsEAL.IsEnableSplitScheduleShifts);
            objectDB.AddInParameter(dbCommand, "@IsEnableEmployeeExport", DbType.Boolean, objSystemSettingsEAL.IsEnableEmployeeExport);
            objectDB.AddInParameter(dbCommand, "@EmployeeExportFilePath", DbType.String, objSystemSettingsEAL.EmployeeExportFilePath);

            
            //End
            return clsCheckDBNull.ToDecimal(objectDB.ExecuteScalar(dbCommand));

        }

        /// <summary>
        /// Saves the five warning codes with the id and creator details only; display, culture,
        /// page size and flag fields are not sent by this call.
        /// </summary>
        public decimal InsertUpdateWarnings(clsSystemSettingsEAL objSystemSettingsEAL)
        {
            //Start
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            dbCommand = objectDB.GetStoredProcCommand("SystemSettings_InsertUpdateWarnings");
            objectDB.AddInParameter(dbCommand, "@SystemsettingID", DbType.Decimal, objSystemSettingsEAL.SystemsettingID);
            
            objectDB.AddInParameter(dbCommand, "@WarningAbsentCode", DbType.String, objSystemSettingsEAL.WarningAbsentCode);
            objectDB.AddInParameter(dbCommand, "@WarningLateCode", DbType.String, objSystemSettingsEAL.WarningLateCode);
            objectDB.AddInParameter(dbCommand, "@WarningEarlyOutCode", DbType.String, objSystemSettingsEAL.WarningEarlyOutCode);
            objectDB.AddInParameter(dbCommand, "@WarningBreakExceededCode", DbType.String, objSystemSettingsEAL.WarningBreakExceededCode);
            objectDB.AddInParameter(dbCommand, "@WarningForgottenCode", DbType.String, objSystemSettingsEAL.WarningForgottenCode);
            
            // Created by and created date are sent on every save, whether the procedure inserts or
            // updates.
            objectDB.AddInParameter(dbCommand, "@CreatedBy", DbType.Decimal, objSystemSettingsEAL.CreatedBy);
            objectDB.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, objSystemSettingsEAL.CreatedDate);
            //End
            return clsCheckDBNull.ToDecimal(objectDB.ExecuteScalar(dbCommand));

        }

        #endregion

        #region Dispose

        /// <summary>
        /// Frees all resources held by dbCommand object of clsSystemSettingsDAL class.
        /// </summary>
        public void Dispose()
        {
            // The null check covers an instance on which no method has run yet.
            if (dbCommand != null)
            {
                dbCommand.Dispose();
            }

        }
        #endregion


        /// <summary>
        /// Update record into tblSystemSettings table.
        /// </summary>
        /// <returns>Returns the value returned by the stored procedure</returns>
        public decimal UpdateCurrentLockDate(DateTime CurrentLockDate, decimal ModifiedBy, DateTime ModifiedDate)
        {
            //Start
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            // No SystemsettingID is passed, so the procedure alone decides which row gets the new
            // lock date; the scalar it returns is converted to decimal.
            dbCommand = objectDB.GetStoredProcCommand("SystemSettings_UpdateCurrentLockDate");

            objectDB.AddInParameter(dbCommand, "@CurrentLockDate", DbType.DateTime, CurrentLockDate);
            objectDB.AddInParameter(dbCommand, "@ModifiedBy", DbType.Decimal, ModifiedBy);
            // ModifiedDate comes from the caller rather than the clock, so the caller controls the
            // stamp that is stored.
            objectDB.AddInParameter(dbCommand, "@ModifiedDate", DbType.DateTime, ModifiedDate);
            //End

            return clsCheckDBNull.ToDecimal(objectDB.ExecuteScalar(dbCommand));
        }

        #endregion

    }
}
