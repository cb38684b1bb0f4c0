/*
 * Runs the schedule-pattern stored procedures: searches, paged listings by date range, deletes of
 * scheduled and applied patterns, effective-day and expected-time lookups, and apply-pattern
 * validation. Each method creates a Database from DatabaseFactory, binds parameters from its
 * arguments or a clsSchedulePatternsEAL object, and executes the command. Non-positive IDs, blank
 * names and DateTime.MinValue end dates mean "not given", and those parameters are left off the
 * call. Most methods keep their command in the shared dbCommand field for Dispose.
 * DeleteAppliedPatternData and ApplyPatternValidation instead use a local command and release it
 * themselves.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using TAClientCommon;
using EAL;

namespace DAL
{
    #region "clsSchedulePatternsDAL"

    public class clsSchedulePatternsDAL : IDisposable
    {
        /// <summary>
        /// Holds the command from the most recent method that assigns it. Each later call replaces
        /// it, and Dispose releases only that one.
        /// </summary>
        private DbCommand dbCommand;

        #region SelectMethods

        public DataTable SelectCustomRecords(clsSchedulePatternsEAL objSchedulePatternsEAL)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("SchedulePatterns_SelectCustomRecords");

            if (objSchedulePatternsEAL.SchedulePatternID > 0)
            {
                dbDatabase.AddInParameter(dbCommand, "@SchedulePatternID", DbType.Decimal, objSchedulePatternsEAL.SchedulePatternID);
            }

            // A name made only of spaces counts as blank and is not sent.
            if (clsCheckDBNull.ToStr(objSchedulePatternsEAL.PatternName).Trim() != "")
            {
                dbDatabase.AddInParameter(dbCommand, "@PatternName", DbType.String, objSchedulePatternsEAL.PatternName.Trim());
            }            

            if (objSchedulePatternsEAL.EmployeeIDref > 0)
            {
                dbDatabase.AddInParameter(dbCommand, "@EmployeeIDref", DbType.Decimal, objSchedulePatternsEAL.EmployeeIDref);
            }

            return dbDatabase.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// Lists patterns between PatternStartDate and PatternEndDate, paged and sorted. Every
        /// parameter is always sent. SortExpression and SortDirection must be non-null because they
        /// are trimmed. The full DataSet is returned.
        /// </summary>
        public DataSet SchedulePatternSelectByDateRange_PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, DateTime PatternStartDate, DateTime PatternEndDate)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("SchedulePatternSelectByDateRange_PagingData");
            dbDatabase.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            dbDatabase.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            dbDatabase.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression.Trim());
            dbDatabase.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection.Trim());
            dbDatabase.AddInParameter(dbCommand, "@StartDate", DbType.DateTime, PatternStartDate);
            dbDatabase.AddInParameter(dbCommand, "@EndDate", DbType.DateTime, PatternEndDate);
            return dbDatabase.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// Takes the same paging and date parameters as the date-range listing, plus EmployeeId,
        /// but runs a different stored procedure.
        /// </summary>
        public DataSet ScheduledPatternSelectByEmployeeIDAndDateRange_PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, decimal EmployeeId, DateTime PatternStartDate, DateTime PatternEndDate)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("ScheduledPatternSelectByEmployeeIDAndDateRange_PagingData");
            dbDatabase.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            dbDatabase.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            dbDatabase.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression.Trim());
            dbDatabase.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection.Trim());
            dbDatabase.AddInParameter(dbCommand, "@EmployeeId", DbType.Decimal, EmployeeId);
            dbDatabase.AddInParameter(dbCommand, "@StartDate", DbType.DateTime, PatternStartDate);
            dbDatabase.AddInParameter(dbCommand, "@EndDate", DbType.DateTime, PatternEndDate);
            return dbDatabase.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// Binds exactly the same parameters as
        /// ScheduledPatternSelectByEmployeeIDAndDateRange_PagingData; only the stored procedure
        /// name differs.
        /// </summary>
        public DataSet AppliedPatternsSelectByEmployeeIDAndDateRange_PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, decimal EmployeeId, DateTime PatternStartDate, DateTime PatternEndDate)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("AppliedPatternsSelectByEmployeeIDAndDateRange_PagingData");
            dbDatabase.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            dbDatabase.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            dbDatabase.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression.Trim());
            dbDatabase.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection.Trim());
            dbDatabase.AddInParameter(dbCommand, "@EmployeeId", DbType.Decimal, EmployeeId);
            dbDatabase.AddInParameter(dbCommand, "@StartDate", DbType.DateTime, PatternStartDate);
            dbDatabase.AddInParameter(dbCommand, "@EndDate", DbType.DateTime, PatternEndDate);
            return dbDatabase.ExecuteDataSet(dbCommand);
        }


        /// <summary>
        /// Returns true when AppliedPattern_Delete runs without error and false when the
        /// SqlException number is 547. Any other SqlException is thrown again.
        /// </summary>
        public bool DeleteAppliedPatternData(string AppliedpatternID)
        {
            Database dbDatabase = null;
            DbCommand dbCmd = null;
            try
            {
                dbDatabase = DatabaseFactory.CreateDatabase();
                dbCmd = dbDatabase.GetStoredProcCommand("AppliedPattern_Delete");
                dbDatabase.AddInParameter(dbCmd, "AppliedpatternID", DbType.String, AppliedpatternID);
                dbDatabase.ExecuteNonQuery(dbCmd);
                return true;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                if (ex.Number == 547)
                {
                    return false;
                }

                throw ex;
            }
            finally
            {
                // The finally block runs on both return paths and on a thrown exception, so the
                // local command is disposed each time. The null checks cover a failure in
                // CreateDatabase or GetStoredProcCommand before dbCmd was assigned.
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                    dbCmd = null;
                }

                if (dbDatabase != null)
                {
                    dbDatabase = null;
                }
            }
        }

        /// <summary>
        /// Both IDs are always sent. The first column of the first row comes back as a string
        /// through clsCheckDBNull.ToStr.
        /// </summary>
        public string SchedulePatterns_Delete(decimal EmployeeId, decimal ScheduledPatternID)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("SchedulePatterns_Delete");
            dbDatabase.AddInParameter(dbCommand, "@EmployeeId", DbType.Decimal, EmployeeId);
            dbDatabase.AddInParameter(dbCommand, "@ScheduledPatternID", DbType.Decimal, ScheduledPatternID);
            return clsCheckDBNull.ToStr(dbDatabase.ExecuteScalar(dbCommand));           
        }

        public string AppliedPatterns_Delete(decimal EmployeeId, decimal applyPatternID)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("AppliedPatterns_Delete");
            dbDatabase.AddInParameter(dbCommand, "@EmployeeId", DbType.Decimal, EmployeeId);
            dbDatabase.AddInParameter(dbCommand, "@applyPatternID", DbType.Decimal, applyPatternID);
            return clsCheckDBNull.ToStr(dbDatabase.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// Fetches effective days for one pattern and employee, starting at PatternStartDate.
        /// Parameter names here are bound without an "@" prefix.
        /// </summary>
        public DataSet GetAllEffectiveDaysBySchedule(clsSchedulePatternsEAL objSchedulePatternsEAL)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("GetEffectiveDaysForSchedule");            
            dbDatabase.AddInParameter(dbCommand, "SchedulePatternID", DbType.Int32, objSchedulePatternsEAL.SchedulePatternID);

            dbDatabase.AddInParameter(dbCommand, "dtStartDate", DbType.DateTime, objSchedulePatternsEAL.PatternStartDate);

            // An end date left at DateTime.MinValue sends no dtEndDate, so only the start bound
            // reaches the procedure.
            if (objSchedulePatternsEAL.PatternEndDate != DateTime.MinValue)
            {
                dbDatabase.AddInParameter(dbCommand, "dtEndDate", DbType.DateTime, objSchedulePatternsEAL.PatternEndDate);
            }
            dbDatabase.AddInParameter(dbCommand, "EmployeeIDRef", DbType.Int32, objSchedulePatternsEAL.EmployeeIDref);
            return dbDatabase.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// Works like GetAllEffectiveDaysBySchedule, but is keyed by ShiftScheduleIDref, with
        /// SchedulePatternID and EmployeeIDref also sent.
        /// </summary>
        public DataSet GetEffectiveDaysByShiftScheduleID(clsSchedulePatternsEAL objSchedulePatternsEAL)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("GetEffectiveDaysByShiftScheduleID");            
            dbDatabase.AddInParameter(dbCommand, "ShiftScheduleId", DbType.Int32, objSchedulePatternsEAL.ShiftScheduleIDref);

            dbDatabase.AddInParameter(dbCommand, "dtStartDate", DbType.DateTime, objSchedulePatternsEAL.PatternStartDate);

            if (objSchedulePatternsEAL.PatternEndDate != DateTime.MinValue)
            {
                dbDatabase.AddInParameter(dbCommand, "dtEndDate", DbType.DateTime, objSchedulePatternsEAL.PatternEndDate);
            }

            dbDatabase.AddInParameter(dbCommand, "SchedulePatternID", DbType.Int32, objSchedulePatternsEAL.SchedulePatternID);
            dbDatabase.AddInParameter(dbCommand, "EmployeeIDRef", DbType.Int32, objSchedulePatternsEAL.EmployeeIDref);
            return dbDatabase.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// Always binds the source employee, its range from CopiedStartDate to CopiedEndDate, and
        /// the paste start taken from PatternStartDate. ShiftScheduleIDref is added only when
        /// greater than 0.
        /// </summary>
        public DataSet GetEffectiveDaysAndShiftForCopyPattern(clsSchedulePatternsEAL objclsSchedulePatternsEAL)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("GetEffectiveDaysAndShiftForCopyPattern");            
            dbDatabase.AddInParameter(dbCommand, "CopiedFromEmpIDref", DbType.Int32, objclsSchedulePatternsEAL.CopiedFromEmployeeIdRef);
            dbDatabase.AddInParameter(dbCommand, "CopyPatternStartDate", DbType.DateTime, objclsSchedulePatternsEAL.CopiedStartDate);
            dbDatabase.AddInParameter(dbCommand, "CopyPatternEndDate ", DbType.DateTime, objclsSchedulePatternsEAL.CopiedEndDate);
            dbDatabase.AddInParameter(dbCommand, "PastePatternStartDate ", DbType.DateTime, objclsSchedulePatternsEAL.PatternStartDate);
            if (objclsSchedulePatternsEAL.ShiftScheduleIDref > 0)
            {
                dbDatabase.AddInParameter(dbCommand, "ShiftScheduleID ", DbType.Decimal, objclsSchedulePatternsEAL.ShiftScheduleIDref);
            }
            return dbDatabase.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// Returns the first table from GetShiftExpectedTime for one employee, shift schedule and
        /// pattern, starting at WorkingRuleStartDate. ShiftScheduleIdRef is bound under the name
        /// ScheduleShiftID, and WorkingRuleEndDate is sent only when it is not DateTime.MinValue.
        /// </summary>
        public DataTable GetShiftExpectedTime(decimal EmployeeIdRef, DateTime WorkingRuleStartDate, DateTime WorkingRuleEndDate, int ShiftScheduleIdRef, int SchedulePatternID)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("GetShiftExpectedTime");
            dbDatabase.AddInParameter(dbCommand, "EmployeeIDRef", DbType.Decimal, EmployeeIdRef);
            dbDatabase.AddInParameter(dbCommand, "ScheduleShiftID", DbType.Int32, ShiftScheduleIdRef);
            dbDatabase.AddInParameter(dbCommand, "WorkingRuleStartDate", DbType.DateTime, WorkingRuleStartDate);
            if (WorkingRuleEndDate != DateTime.MinValue)
            {
                dbDatabase.AddInParameter(dbCommand, "WorkingRuleEndDate", DbType.DateTime, WorkingRuleEndDate);
            }
            dbDatabase.AddInParameter(dbCommand, "SchedulePatternID", DbType.Int32, SchedulePatternID);
            return dbDatabase.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// Disposes only the command held in dbCommand. DeleteAppliedPatternData and
        /// ApplyPatternValidation never assign it, so their commands are unaffected. Calling it
        /// before any query does nothing because of the null check.
        /// </summary>
        public void Dispose()
        {
            if (dbCommand != null)
            {
                dbCommand.Dispose();
            }
        }

        /// <summary>
        /// Returns the validation procedure's scalar result through clsCheckDBNull.ToDecimal. The
        /// pattern dates are bound as DbType.Date, so only their date part is passed, while
        /// CreatedDate keeps its time.
        /// </summary>
        public decimal ApplyPatternValidation(clsSchedulePatternsEAL objSchedulePatternsEAL)
        {
            Database dbDatabase = null;
            DbCommand dbCmd = null;

            dbDatabase = DatabaseFactory.CreateDatabase();
            dbCmd = dbDatabase.GetStoredProcCommand("ShiftSchedules_ApplyPatternValidation");

            dbDatabase.AddInParameter(dbCmd, "SchedulePatternIDref", DbType.Decimal, objSchedulePatternsEAL.SchedulePatternID);
            dbDatabase.AddInParameter(dbCmd, "EmployeeIDref", DbType.Decimal, objSchedulePatternsEAL.EmployeeIDref);
            dbDatabase.AddInParameter(dbCmd, "PatternStartDate", DbType.Date, objSchedulePatternsEAL.PatternStartDate);
            if (objSchedulePatternsEAL.PatternEndDate != DateTime.MinValue)
            {
                dbDatabase.AddInParameter(dbCmd, "PatternEndDate", DbType.Date, objSchedulePatternsEAL.PatternEndDate);
            }
            dbDatabase.AddInParameter(dbCmd, "IsActive", DbType.Boolean, objSchedulePatternsEAL.IsActive);
            dbDatabase.AddInParameter(dbCmd, "CreatedBy", DbType.Decimal, objSchedulePatternsEAL.CreatedBy);
            dbDatabase.AddInParameter(dbCmd, "CreatedDate", DbType.DateTime, objSchedulePatternsEAL.CreatedDate);
            // The using block disposes the local command once ExecuteScalar returns or throws, and
            // it never touches dbCommand.
            using (dbCmd)
                return clsCheckDBNull.ToDecimal(dbDatabase.ExecuteScalar(dbCmd));
        }
        #endregion
    }
    #endregion
}
