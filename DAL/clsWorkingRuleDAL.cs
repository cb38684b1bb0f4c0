/*
 * Loads, pages, inserts, updates and deletes working rules, and reads related data by employee,
 * schedule pattern and date; each data method creates a Database from the default configuration
 * and runs one stored procedure. The single-table selects and SelectById keep their command in the
 * shared dbCommand field, which Dispose releases, while SelectCustomPagingData, Delete, Insert and
 * Update work on local commands. Insert and Update copy the rule's settings into parameters and
 * send each non-null child table as an XML string. Delete turns constraint and raised-error
 * failures into a false result instead of an exception.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

using TAClientCommon;
using EAL;


namespace DAL
{
    public class clsWorkingRuleDAL : IDisposable
    {
        /// <summary>
        /// Set by SelectByCriteria, FillEmployeeWorkingRuleDropdown, SelectByCriteriaPattern,
        /// SelectWorkingRuleDetails, SelectById, SelectDatePeriods and GetWorkingRuleEnddate, each
        /// of which overwrites it. It therefore holds only the command of the latest such call, and
        /// that is the one Dispose releases; calls from several threads on one instance would
        /// replace each other's command.
        /// </summary>
        DbCommand dbCommand;

        #region <Select method(all select methods)>
        
        /// <summary>
        /// A WorkingRuleID of zero omits the parameter and leaves the filter to the procedure's own
        /// default, while any other value, negative included, is sent. Only the first result table
        /// is returned.
        /// </summary>
        public DataTable SelectByCriteria(clsWorkingRuleEAL objWorkingRuleEAL)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            dbCommand = dbDB.GetStoredProcCommand("WorkingRules_Select");

            if (objWorkingRuleEAL.WorkingRuleID != 0)
            {
                dbDB.AddInParameter(dbCommand, "@WorkingRuleID", DbType.Decimal, objWorkingRuleEAL.WorkingRuleID);
            }

            return dbDB.ExecuteDataSet(dbCommand).Tables[0];
        }

        public DataTable FillEmployeeWorkingRuleDropdown(clsWorkingRuleEAL objWorkingRuleEAL)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            dbCommand = dbDB.GetStoredProcCommand("EmployeeWorkingRules_SelectByEmployeeId");

            if (objWorkingRuleEAL.EmployeeId != 0)
            {
                dbDB.AddInParameter(dbCommand, "@EmployeeId", DbType.Decimal, objWorkingRuleEAL.EmployeeId);
            }

            return dbDB.ExecuteDataSet(dbCommand).Tables[0];
        }


        /// <summary>
        /// Reads from AppliedPattern_Select; a SchedulePatternID of zero omits the parameter, and
        /// any other value, including a negative one, is sent.
        /// </summary>
        public DataTable SelectByCriteriaPattern(clsWorkingRuleEAL objWorkingRuleEAL)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            dbCommand = dbDB.GetStoredProcCommand("AppliedPattern_Select");

            if (objWorkingRuleEAL.SchedulePatternID != 0)
            {
                dbDB.AddInParameter(dbCommand, "@SchedulePatternID", DbType.Decimal, objWorkingRuleEAL.SchedulePatternID);
            }

            return dbDB.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// Uses the same WorkingRuleID rule as SelectByCriteria, with zero meaning no parameter,
        /// but runs the details procedure instead.
        /// </summary>
        public DataTable SelectWorkingRuleDetails(clsWorkingRuleEAL objWorkingRuleEAL)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            dbCommand = dbDB.GetStoredProcCommand("WorkingRules_SelectWorkingRuleDetails");

            if (objWorkingRuleEAL.WorkingRuleID != 0)
            {
                dbDB.AddInParameter(dbCommand, "@WorkingRuleID", DbType.Decimal, objWorkingRuleEAL.WorkingRuleID);
            }

            return dbDB.ExecuteDataSet(dbCommand).Tables[0];
        }
        #endregion

        /// <summary>
        /// Returns the whole DataSet rather than one table, so callers can read every result set
        /// the paging procedure sends back. Its command is a local that hides the dbCommand field,
        /// so Dispose never reaches it.
        /// </summary>
        public DataSet SelectCustomPagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, clsWorkingRuleEAL objWorkingRuleEAL)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbDB.GetStoredProcCommand("WorkingRules_SelectCustomPagingData");

            // PageIndex and PageRecord are passed as given; how they map to rows is up to the
            // procedure.
            dbDB.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            dbDB.AddInParameter(dbCommand, "@PageRecord", DbType.Int32, PageRecord);
            // SortExpression and SortDirection are trimmed before sending, so both must be
            // non-null or Trim throws a NullReferenceException.
            dbDB.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression.Trim());
            dbDB.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection.Trim());
            // The name filter is added only when the name is not exactly empty. A whitespace-only
            // name passes this test and is sent as an empty string after trimming, and the name
            // must not be null because Trim is called on it.
            if (objWorkingRuleEAL.WorkingRuleName != "")
            {
                dbDB.AddInParameter(dbCommand, "@WorkingRuleName", DbType.String, objWorkingRuleEAL.WorkingRuleName.Trim());
            }
            // Only a positive PayrollPeriodTypeID is sent; zero or a negative value leaves the
            // parameter off.
            if (objWorkingRuleEAL.PayrollPeriodTypeID > 0)
            {
                dbDB.AddInParameter(dbCommand, "@PayrollPeriodTypeID", DbType.Decimal, objWorkingRuleEAL.PayrollPeriodTypeID);
            }
           return dbDB.ExecuteDataSet(dbCommand);
        }


        /// <summary>
        /// Always sends the ID, even zero, and returns the full DataSet so callers can reach every
        /// table the procedure returns.
        /// </summary>
        public DataSet SelectById(decimal WorkingRuleID)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            dbCommand = dbDB.GetStoredProcCommand("WorkingRules_SelectById");

            dbDB.AddInParameter(dbCommand, "@WorkingRuleID", DbType.Decimal, WorkingRuleID);

            return dbDB.ExecuteDataSet(dbCommand);
        }



        #region delete method
        /// <summary>
        /// Delete Method
        /// </summary>
        public bool Delete(decimal WorkingRuleID)
        {
            // These locals hide the dbCommand field, so this method disposes its own command in
            // the finally block and Dispose is not involved.
            Database dbDB = null;
            DbCommand dbCommand = null;

            try
            {
                dbDB = DatabaseFactory.CreateDatabase();
                dbCommand = dbDB.GetStoredProcCommand("WorkingRules_Delete");

                dbDB.AddInParameter(dbCommand, "WorkingRuleID", DbType.Decimal, WorkingRuleID);


                dbDB.ExecuteNonQuery(dbCommand);
                return true;
            }
            catch (SqlException ex)
            {
                // SQL Server error 547 is a constraint conflict, such as a row still referenced by
                // a foreign key, and 50000 is the number given to messages raised with RAISERROR
                // without a message ID. Both are reported as false, and every other SqlException
                // propagates.
                if (ex.Number == 547 || ex.Number == 50000)
                {
                    return false;
                }
                else
                {
                    throw ex;
                }
            }
            finally
            {
                // Runs on success, on the false path and on rethrow, so the command is disposed in
                // every case; clearing dbDB only drops the reference.
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (dbDB != null)
                {
                    dbDB = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds one WorkingRules_Insert call from the whole entity and returns the procedure's
        /// scalar result converted by clsCheckDBNull.ToDecimal. WorkingRuleName is trimmed, so it
        /// must not be null.
        /// </summary>
        public decimal Insert(clsWorkingRuleEAL objWorkingRuleEAL)
        {
            Database dbDB = null;
            DbCommand dbCommand = null;

            dbDB = DatabaseFactory.CreateDatabase();
            dbCommand = dbDB.GetStoredProcCommand("WorkingRules_Insert");

            //<summary>
            // WorkingRules INsert Properties
            // </summary>
            dbDB.AddInParameter(dbCommand, "WorkingRuleName", DbType.String, objWorkingRuleEAL.WorkingRuleName.Trim());
            dbDB.AddInParameter(dbCommand, "PayrollPeriodTypeID", DbType.Decimal, objWorkingRuleEAL.PayrollPeriodTypeID);
            dbDB.AddInParameter(dbCommand, "StartDate", DbType.DateTime, objWorkingRuleEAL.StartDate);

            // A comment that is blank after trimming is left off; otherwise the trimmed text is
            // sent, e.g. "  late shift " goes as "late shift".
            if (clsCheckDBNull.ToStr(objWorkingRuleEAL.Comment).Trim() != "")
            {
                dbDB.AddInParameter(dbCommand, "Comment", DbType.String, objWorkingRuleEAL.Comment.Trim());
            }
            // The rounding and grace values for the before, during and after shift zones, plus the
            // two round zones, go through unchanged as Int32, and no range is checked here.
            dbDB.AddInParameter(dbCommand, "BeforeShiftINClockingRounding", DbType.Int32, objWorkingRuleEAL.BeforeShiftINClockingRounding);
            dbDB.AddInParameter(dbCommand, "BeforeShiftINClockingGrace", DbType.Int32, objWorkingRuleEAL.BeforeShiftINClockingGrace);
            dbDB.AddInParameter(dbCommand, "BeforeShiftOUTClockingRounding", DbType.Int32, objWorkingRuleEAL.BeforeShiftOUTClockingRounding);
            dbDB.AddInParameter(dbCommand, "BeforeShiftOUTClockingGrace", DbType.Int32, objWorkingRuleEAL.BeforeShiftOUTClockingGrace);
            dbDB.AddInParameter(dbCommand, "RoundForwardZone", DbType.Int32, objWorkingRuleEAL.RoundForwardZone);
            dbDB.AddInParameter(dbCommand, "DuringShiftINClockingRounding", DbType.Int32, objWorkingRuleEAL.DuringShiftINClockingRounding);
            dbDB.AddInParameter(dbCommand, "DuringShiftINClockingGrace", DbType.Int32, objWorkingRuleEAL.DuringShiftINClockingGrace);
            dbDB.AddInParameter(dbCommand, "DuringShiftOUTClockingRounding", DbType.Int32, objWorkingRuleEAL.DuringShiftOUTClockingRounding);
            dbDB.AddInParameter(dbCommand, "DuringShiftOUTClockingGrace", DbType.Int32, objWorkingRuleEAL.DuringShiftOUTClockingGrace);
            dbDB.AddInParameter(dbCommand, "RoundBackZone", DbType.Int32, objWorkingRuleEAL.RoundBackZone);
            dbDB.AddInParameter(dbCommand, "AfterShiftINClockingRounding", DbType.Int32, objWorkingRuleEAL.AfterShiftINClockingRounding);
            dbDB.AddInParameter(dbCommand, "AfterShiftINClockingGrace", DbType.Int32, objWorkingRuleEAL.AfterShiftINClockingGrace);
            dbDB.AddInParameter(dbCommand, "AfterShiftOUTClockingRounding", DbType.Int32, objWorkingRuleEAL.AfterShiftOUTClockingRounding);
            dbDB.AddInParameter(dbCommand, "AfterShiftOUTClockingGrace", DbType.Int32, objWorkingRuleEAL.AfterShiftOUTClockingGrace);
            // PhaseHours is sent as a string, not a number, and is not trimmed.
            dbDB.AddInParameter(dbCommand, "PhaseHours", DbType.String, objWorkingRuleEAL.PhaseHours);
            dbDB.AddInParameter(dbCommand, "LateAfterMinutes", DbType.Int32, objWorkingRuleEAL.LateAfterMinutes);
            dbDB.AddInParameter(dbCommand, "IsFirstClockingisLateMarked", DbType.Boolean, objWorkingRuleEAL.IsFirstClockingisLateMarked);
            dbDB.AddInParameter(dbCommand, "EarlyOutBeforeMinutes", DbType.Int32, objWorkingRuleEAL.EarlyOutBeforeMinutes);
            dbDB.AddInParameter(dbCommand, "IsLastClockingisEarlyOutMarked", DbType.Boolean, objWorkingRuleEAL.IsLastClockingisEarlyOutMarked);
            dbDB.AddInParameter(dbCommand, "CreatedBy", DbType.Decimal, objWorkingRuleEAL.CreatedBy);
            // Creation time is taken from the entity rather than the clock, so the caller must set
            // CreatedDate before calling.
            dbDB.AddInParameter(dbCommand, "CreatedDate", DbType.DateTime, objWorkingRuleEAL.CreatedDate);


            // Each child table is optional: a null table omits its XML parameter. Otherwise a Copy
            // of it is serialized by clsCommonDAL.fnGetXMLString_From_DataTable, so the serializer
            // works on a separate table and the caller's table is left as it was.
            if (objWorkingRuleEAL.dtWorkingRuleBreaks != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleBreaks", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleBreaks.Copy()));
            }
            if (objWorkingRuleEAL.dtWorkingRuleBreakDetails != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleBreakDetails", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleBreakDetails.Copy()));
            }
            if (objWorkingRuleEAL.dtWorkingRuleOverTimeOptions != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleOverTimeOptions", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleOverTimeOptions.Copy()));
            }
            if (objWorkingRuleEAL.dtWorkingRuleOverTimeTargets != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleOverTimeTargets", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleOverTimeTargets.Copy()));
            }
            if (objWorkingRuleEAL.dtWorkingRuleOverTimeTargetsWeekday != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleOverTimeTargetsWeekday", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleOverTimeTargetsWeekday.Copy()));
            }
            if (objWorkingRuleEAL.dtWorkingRuleOverTimeTargetTimebands != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleOverTimeTargetTimebands", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleOverTimeTargetTimebands.Copy()));
            }
            // NormalRateTimeCategoryIDref and IsAfterShiftZoneUse are always sent, whatever the
            // child tables contain.
            dbDB.AddInParameter(dbCommand, "NormalRateTimeCategoryIDref", DbType.Decimal, objWorkingRuleEAL.NormalRateTimeCategoryIDref);

            dbDB.AddInParameter(dbCommand, "IsAfterShiftZoneUse", DbType.Boolean, objWorkingRuleEAL.IsAfterShiftZoneUse);


            // The using block disposes the command after ExecuteScalar, whether it returns or
            // throws; the first column of the first row is converted by clsCheckDBNull.ToDecimal.
            using (dbCommand)
                return clsCheckDBNull.ToDecimal(dbDB.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// Mirrors Insert against WorkingRules_Update, adding WorkingRuleID and sending ModifiedBy
        /// and ModifiedDate in place of the creation fields; the child-table parameters are added
        /// in a different order than in Insert.
        /// </summary>
        public decimal Update(clsWorkingRuleEAL objWorkingRuleEAL)
        {
            Database dbDB = null;
            DbCommand dbCommand = null;

            dbDB = DatabaseFactory.CreateDatabase();
            dbCommand = dbDB.GetStoredProcCommand("WorkingRules_Update");

            // The ID is sent even when zero, unlike the select methods that drop a zero ID.
            dbDB.AddInParameter(dbCommand, "WorkingRuleID", DbType.Decimal, objWorkingRuleEAL.WorkingRuleID);
            dbDB.AddInParameter(dbCommand, "WorkingRuleName", DbType.String, objWorkingRuleEAL.WorkingRuleName.Trim());
            dbDB.AddInParameter(dbCommand, "PayrollPeriodTypeID", DbType.Decimal, objWorkingRuleEAL.PayrollPeriodTypeID);
            dbDB.AddInParameter(dbCommand, "StartDate", DbType.DateTime, objWorkingRuleEAL.StartDate);

            // Same rule as in Insert: only a non-blank comment is sent, trimmed.
            if (clsCheckDBNull.ToStr(objWorkingRuleEAL.Comment).Trim() != "")
            {
                dbDB.AddInParameter(dbCommand, "Comment", DbType.String, objWorkingRuleEAL.Comment.Trim());
            }
            dbDB.AddInParameter(dbCommand, "BeforeShiftINClockingRounding", DbType.Int32, objWorkingRuleEAL.BeforeShiftINClockingRounding);
            dbDB.AddInParameter(dbCommand, "BeforeShiftINClockingGrace", DbType.Int32, objWorkingRuleEAL.BeforeShiftINClockingGrace);
            dbDB.AddInParameter(dbCommand, "BeforeShiftOUTClockingRounding", DbType.Int32, objWorkingRuleEAL.BeforeShiftOUTClockingRounding);
            dbDB.AddInParameter(dbCommand, "BeforeShiftOUTClockingGrace", DbType.Int32, objWorkingRuleEAL.BeforeShiftOUTClockingGrace);
            dbDB.AddInParameter(dbCommand, "RoundForwardZone", DbType.Int32, objWorkingRuleEAL.RoundForwardZone);
            dbDB.AddInParameter(dbCommand, "DuringShiftINClockingRounding", DbType.Int32, objWorkingRuleEAL.DuringShiftINClockingRounding);
            dbDB.AddInParameter(dbCommand, "DuringShiftINClockingGrace", DbType.Int32, objWorkingRuleEAL.DuringShiftINClockingGrace);
            dbDB.AddInParameter(dbCommand, "DuringShiftOUTClockingRounding", DbType.Int32, objWorkingRuleEAL.DuringShiftOUTClockingRounding);
            dbDB.AddInParameter(dbCommand, "DuringShiftOUTClockingGrace", DbType.Int32, objWorkingRuleEAL.DuringShiftOUTClockingGrace);
            dbDB.AddInParameter(dbCommand, "RoundBackZone", DbType.Int32, objWorkingRuleEAL.RoundBackZone);
            dbDB.AddInParameter(dbCommand, "AfterShiftINClockingRounding", DbType.Int32, objWorkingRuleEAL.AfterShiftINClockingRounding);
            dbDB.AddInParameter(dbCommand, "AfterShiftINClockingGrace", DbType.Int32, objWorkingRuleEAL.AfterShiftINClockingGrace);
            dbDB.AddInParameter(dbCommand, "AfterShiftOUTClockingRounding", DbType.Int32, objWorkingRuleEAL.AfterShiftOUTClockingRounding);
            dbDB.AddInParameter(dbCommand, "AfterShiftOUTClockingGrace", DbType.Int32, objWorkingRuleEAL.AfterShiftOUTClockingGrace);
            dbDB.AddInParameter(dbCommand, "PhaseHours", DbType.String, objWorkingRuleEAL.PhaseHours);
            dbDB.AddInParameter(dbCommand, "LateAfterMinutes", DbType.Int32, objWorkingRuleEAL.LateAfterMinutes);
            dbDB.AddInParameter(dbCommand, "IsFirstClockingisLateMarked", DbType.Boolean, objWorkingRuleEAL.IsFirstClockingisLateMarked);
            dbDB.AddInParameter(dbCommand, "EarlyOutBeforeMinutes", DbType.Int32, objWorkingRuleEAL.EarlyOutBeforeMinutes);
            dbDB.AddInParameter(dbCommand, "IsLastClockingisEarlyOutMarked", DbType.Boolean, objWorkingRuleEAL.IsLastClockingisEarlyOutMarked);
            dbDB.AddInParameter(dbCommand, "ModifiedBy", DbType.Decimal, objWorkingRuleEAL.ModifiedBy);
            dbDB.AddInParameter(dbCommand, "ModifiedDate", DbType.DateTime, objWorkingRuleEAL.ModifiedDate);

            // Child tables follow the same null-means-omit rule as Insert, each serialized from a
            // Copy.
            if (objWorkingRuleEAL.dtWorkingRuleBreaks != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleBreaks", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleBreaks.Copy()));
            }
            if (objWorkingRuleEAL.dtWorkingRuleBreakDetails != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleBreakDetails", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleBreakDetails.Copy()));
            }
            if (objWorkingRuleEAL.dtWorkingRuleOverTimeTargets != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleOverTimeTargets", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleOverTimeTargets.Copy()));
            }
            if (objWorkingRuleEAL.dtWorkingRuleOverTimeTargetsWeekday != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleOverTimeTargetsWeekday", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleOverTimeTargetsWeekday.Copy()));
            }
            if (objWorkingRuleEAL.dtWorkingRuleOverTimeTargetTimebands != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleOverTimeTargetTimebands", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleOverTimeTargetTimebands.Copy()));
            }
            if (objWorkingRuleEAL.dtWorkingRuleOverTimeOptions != null)
            {
                dbDB.AddInParameter(dbCommand, "XMLWorkingRuleOverTimeOptions", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objWorkingRuleEAL.dtWorkingRuleOverTimeOptions.Copy()));
            }
            dbDB.AddInParameter(dbCommand, "NormalRateTimeCategoryIDref", DbType.Decimal, objWorkingRuleEAL.NormalRateTimeCategoryIDref);

            dbDB.AddInParameter(dbCommand, "IsAfterShiftZoneUse", DbType.Boolean, objWorkingRuleEAL.IsAfterShiftZoneUse);

            // Disposed by the using block as in Insert; the returned scalar is converted by
            // clsCheckDBNull.ToDecimal.
            using (dbCommand)
                return clsCheckDBNull.ToDecimal(dbDB.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// A zero WorkingRuleID omits the parameter as in SelectByCriteria, and the first table of
        /// WorkingRules_SelectDatePeriods is returned.
        /// </summary>
        public DataTable SelectDatePeriods(clsWorkingRuleEAL objWorkingRuleEAL)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            dbCommand = dbDB.GetStoredProcCommand("WorkingRules_SelectDatePeriods");

            if (objWorkingRuleEAL.WorkingRuleID != 0)
            {
                dbDB.AddInParameter(dbCommand, "@WorkingRuleID", DbType.Decimal, objWorkingRuleEAL.WorkingRuleID);
            }

            return dbDB.ExecuteDataSet(dbCommand).Tables[0];
        }


        /// <summary>
        /// Both arguments are always sent. StartDate goes as the DateTime it is, including any time
        /// part, and only the first result table is returned.
        /// </summary>
        public DataTable GetWorkingRuleEnddate(decimal EmployeeIDRef, DateTime StartDate)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            dbCommand = dbDB.GetStoredProcCommand("GetWorkingRulEndDateFromStartDate");
            dbDB.AddInParameter(dbCommand, "EmployeeIDRef", DbType.Decimal, EmployeeIDRef);
            dbDB.AddInParameter(dbCommand, "StartDate", DbType.DateTime, StartDate);

            return dbDB.ExecuteDataSet(dbCommand).Tables[0];
        }


        /// <summary>
        /// Releases only the command currently in the dbCommand field, from the latest select that
        /// set it. The field is not cleared, and commands made in SelectCustomPagingData, Delete,
        /// Insert and Update are locals this method never sees.
        /// </summary>
        public void Dispose()
        {
            if (dbCommand != null)
            {
                dbCommand.Dispose();
            }
        }
    }
}
