/*
 * Maps payroll calendar records between the clsPayrollCalendarEAL entity and stored procedures on
 * the default configured database. Each method builds a fresh command, copies the entity's fields
 * into named parameters and executes it, so no state is kept between calls. Insert and Update
 * return the first value the procedure selects as a long, Delete turns two SQL error numbers into
 * a false result, and the two select methods return the procedures' result sets unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DAL
{
    public class clsPayrollCalendarDAL
    {
        #region INSERT: Insert New Values in PayrollCalendar Table
        public Int64 Insert(EAL.clsPayrollCalendarEAL objPayrollCalendarEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("PayrollCalendar_Insert");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "PayrollCalendarCode", DbType.String, objPayrollCalendarEAL.PayrollCalendarCode);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "PayrollCalendarName", DbType.String, objPayrollCalendarEAL.PayrollCalendarName);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "PayrollCalendarType", DbType.Decimal, objPayrollCalendarEAL.PayrollCalendarType);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "StartDate", DbType.DateTime, objPayrollCalendarEAL.StartDate);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "EndDate", DbType.DateTime, objPayrollCalendarEAL.EndDate);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "CreatedBy", DbType.Decimal, objPayrollCalendarEAL.CreatedBy);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "CreatedDate", DbType.DateTime, objPayrollCalendarEAL.CreatedDate);
            // ExecuteScalar yields the first column of the first row returned by the procedure,
            // converted through clsCheckDBNull.ToLong.
            return TAClientCommon.clsCheckDBNull.ToLong(dbHRMSystem.ExecuteScalar(dbCmdHRMSystem));
        }
        #endregion

        #region UPDATE: Update Values
        public Int64 Update(EAL.clsPayrollCalendarEAL objPayrollCalendarEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("PayrollCalendar_Update");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "PayrollCalendarId", DbType.Decimal, objPayrollCalendarEAL.PayrollCalendarId);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "PayrollCalendarCode", DbType.String, objPayrollCalendarEAL.PayrollCalendarCode);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "PayrollCalendarName", DbType.String, objPayrollCalendarEAL.PayrollCalendarName);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "PayrollCalendarType", DbType.Decimal, objPayrollCalendarEAL.PayrollCalendarType);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "StartDate", DbType.DateTime, objPayrollCalendarEAL.StartDate);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "EndDate", DbType.DateTime, objPayrollCalendarEAL.EndDate);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "ModifiedBy", DbType.Decimal, objPayrollCalendarEAL.ModifiedBy);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "ModifiedDate", DbType.DateTime, objPayrollCalendarEAL.ModifiedDate);
            // Same scalar conversion as Insert; PayrollCalendarId picks the row to change, and
            // Modified fields are sent instead of Created fields.
            return TAClientCommon.clsCheckDBNull.ToLong(dbHRMSystem.ExecuteScalar(dbCmdHRMSystem));
        }
        #endregion

        #region DElETE: Detelet the value in table
        public bool Delete(decimal PayrollCalendarId)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("PayrollCalendar_Delete");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "PayrollCalendarId", DbType.Decimal, PayrollCalendarId);
            try
            {
                // Returns true when the procedure completes without a SQL error, whatever number
                // of rows it affected.
                dbHRMSystem.ExecuteNonQuery(dbCmdHRMSystem);
                return true;
            }
            catch (SqlException sqlex)
            {
                // Error 547 is SQL Server's constraint conflict, raised when other rows still
                // reference the calendar, and 50000 is the number of a RAISERROR with an ad hoc
                // message; both become false so the caller can report the record as not deletable.
                if (sqlex.Number == 547 || sqlex.Number == 50000)
                {
                    return false;
                }
                else
                {
                    // Any other SQL error propagates to the caller.
                    throw sqlex;

                }
            }

        }

        #endregion

        #region SELECT: Select value based on parameter passed
        public DataSet Select(EAL.clsPayrollCalendarEAL objPayrollCalendarEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("PayrollCalendar_SelectByCriteria");
            // The id parameter is sent only for a positive id; for 0 or less the command carries
            // no id parameter at all.
            if (objPayrollCalendarEAL.PayrollCalendarId > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "PayrollCalendarId", DbType.Decimal, objPayrollCalendarEAL.PayrollCalendarId);

            return dbHRMSystem.ExecuteDataSet(dbCmdHRMSystem);
        }
        #endregion

        #region SELECT: Paging select value based on parameter
        /// <summary>
        /// Returns one page of calendars filtered by name and code; page number, page size and the
        /// sort column and direction are all passed to the procedure, which does the paging.
        /// </summary>
        public DataSet PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, EAL.clsPayrollCalendarEAL objPayrollCalendarEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("PayrollCalendar_PagingData");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@PageIndex", DbType.Int32, PageIndex);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@PageRecord", DbType.String, PageRecord);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@SortExpression", DbType.String, SortExpression);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@SortDirection", DbType.String, SortDirection);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@PayrollCalendarName", DbType.String, objPayrollCalendarEAL.PayrollCalendarName);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@PayrollCalendarCode", DbType.String, objPayrollCalendarEAL.PayrollCalendarCode);

            return dbHRMSystem.ExecuteDataSet(dbCmdHRMSystem);
        }
        #endregion

    }

}
