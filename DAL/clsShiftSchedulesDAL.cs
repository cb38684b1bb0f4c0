/*
 * Maps shift-schedule and schedule-pattern data onto stored-procedure calls through the Enterprise
 * Library Data block. Every method creates the default Database, builds a stored-procedure
 * command, and adds input parameters taken from an EAL object or from its arguments. It then
 * executes the command and returns a DataTable, a DataSet, a decimal or a bool. Methods share no
 * state; each call builds and discards its own Database and command. Optional inputs are marked by
 * sentinels (non-positive ids, empty strings, DateTime.MinValue dates, null tables), and these
 * cause the parameter to be left off the command, while row sets are first serialized to XML
 * strings through clsCommonDAL.
 */
using EAL;
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// The class holds no fields, so one instance can serve any number of calls; all per-call data
    /// travels in the EAL arguments or method parameters.
    /// </summary>
    public class clsShiftSchedulesDAL
    {
        /// <summary>
        /// Inserts or updates one shift through ShiftSchedules_InsertUpdate and returns the first
        /// result table; the parameters follow the EAL fields in a fixed order, with a few of them
        /// conditional on sentinel values.
        /// </summary>
        public DataTable SaveShift(clsShiftSchedulesEAL objShiftSchedulesEAL)
        {
            Database dbTAXCAS = null;
            DbCommand dbCmd = null;
            dbTAXCAS = DatabaseFactory.CreateDatabase();
            dbCmd = dbTAXCAS.GetStoredProcCommand("ShiftSchedules_InsertUpdate");
            
            dbTAXCAS.AddInParameter(dbCmd, "WorkingRuleIDref", DbType.Decimal, objShiftSchedulesEAL.WorkingRuleIDref);
            dbTAXCAS.AddInParameter(dbCmd, "StartTime", DbType.DateTime, objShiftSchedulesEAL.StartTime);
            dbTAXCAS.AddInParameter(dbCmd, "EndTime", DbType.DateTime, objShiftSchedulesEAL.EndTime);
            // Role is sent only when positive; a Role of 0 adds no Role parameter at all rather
            // than sending zero.
            if (objShiftSchedulesEAL.Role>0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "Role", DbType.Decimal, objShiftSchedulesEAL.Role);
            }
            dbTAXCAS.AddInParameter(dbCmd, "IsSplitShift", DbType.Boolean, objShiftSchedulesEAL.IsSplitShift);
            dbTAXCAS.AddInParameter(dbCmd, "IsIgnoreBreakRule", DbType.Boolean, objShiftSchedulesEAL.IsIgnoreBreakRule);            
            dbTAXCAS.AddInParameter(dbCmd, "NoOfBreaks", DbType.Int32, objShiftSchedulesEAL.NoOfBreaks);
            // The second segment of a split shift (StartTime2, EndTime2, Role2) is sent only when
            // IsSplitShift is true, so those fields are ignored for a single shift; Role2 is
            // additionally dropped when it is not positive.
            if(objShiftSchedulesEAL.IsSplitShift)
            {
                dbTAXCAS.AddInParameter(dbCmd, "StartTime2", DbType.DateTime, objShiftSchedulesEAL.StartTime2);
                dbTAXCAS.AddInParameter(dbCmd, "EndTime2", DbType.DateTime, objShiftSchedulesEAL.EndTime2);
                if (objShiftSchedulesEAL.Role2 > 0)
                {
                    dbTAXCAS.AddInParameter(dbCmd, "Role2", DbType.Decimal, objShiftSchedulesEAL.Role2);
                }
            }
            dbTAXCAS.AddInParameter(dbCmd, "IsMainShift", DbType.Boolean, objShiftSchedulesEAL.IsMainShift);            
            dbTAXCAS.AddInParameter(dbCmd, "CreatedBy", DbType.Decimal, objShiftSchedulesEAL.CreatedBy);
            dbTAXCAS.AddInParameter(dbCmd, "CreatedDate", DbType.DateTime, objShiftSchedulesEAL.CreatedDate);
            // Copy is called unconditionally on DailyOverTimeTargetsTable, dtShiftScheduleBreaks
            // and EmployeeList, so all three tables must be non-null; each copy, not the caller's
            // table, is handed to the XML serializer.
            dbTAXCAS.AddInParameter(dbCmd, "XMLDailyOverTimeTargets", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objShiftSchedulesEAL.DailyOverTimeTargetsTable.Copy()));
            dbTAXCAS.AddInParameter(dbCmd, "XMLShiftScheduleBreaks", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objShiftSchedulesEAL.dtShiftScheduleBreaks.Copy()));
            dbTAXCAS.AddInParameter(dbCmd, "XMLEmployeeDetail", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objShiftSchedulesEAL.EmployeeList.Copy()));
            dbTAXCAS.AddInParameter(dbCmd, "DisplayColor", DbType.String, objShiftSchedulesEAL.DisplayColor);
            // Indexing Tables[0] throws IndexOutOfRangeException if the procedure returns no
            // result set.
            return dbTAXCAS.ExecuteDataSet(dbCmd).Tables[0];
        }

        /// <summary>
        /// Delete The ShiftSchedule
        /// </summary>
        /// <param name="shiftScheduleID"></param>
        /// <returns>Bool</returns>
        public bool Delete(decimal shiftScheduleID)
        {
            // The locals are declared before the try so the finally block can still see and
            // dispose the command however the call ends.
            Database dbTAXCAS = null;
            DbCommand dbCmd = null;
            try
            {
                dbTAXCAS = DatabaseFactory.CreateDatabase();
                dbCmd = dbTAXCAS.GetStoredProcCommand("ShiftSchedules_Delete");

                dbTAXCAS.AddInParameter(dbCmd, "ShiftScheduleID", DbType.Decimal, shiftScheduleID);
                // A successful execute returns true regardless of how many rows the procedure
                // affected, since the row count from ExecuteNonQuery is discarded.
                dbTAXCAS.ExecuteNonQuery(dbCmd);
                return true;
            }
            catch (SqlException Ex)
            {
                // A SqlException with Number 547 is turned into a false result, so the caller sees
                // this refusal as an ordinary outcome instead of an exception.
                if (Ex.Number == 547)
                {
                    return false;
                }
                // Any other SqlException is rethrown, and exceptions of other types pass through
                // untouched because only SqlException is caught.
                throw Ex;
            }
            finally
            {
                // Only the command is disposed; the Database reference is simply cleared, since
                // the Database object itself is not disposable.
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                    dbCmd = null;
                }
                if (dbTAXCAS != null)
                {
                    dbTAXCAS = null;
                }
            }
        }

        /// <summary>
        /// Returns one page of schedules for the StartTime..EndTime range, paged by PageIndex and
        /// PageRecord and ordered by SortExpression and SortDirection; the whole DataSet is
        /// returned so callers choose the tables they need.
        /// </summary>
        public DataSet SelectShiftScheduleDetails(clsShiftSchedulesEAL objShiftSchedulesEAL, decimal UserIdRef)
        {
            Database dbTAXCAS = DatabaseFactory.CreateDatabase();
            DbCommand dbCmd = dbTAXCAS.GetStoredProcCommand("ShiftSchedules_SelectShiftSchedules");
            dbTAXCAS.AddInParameter(dbCmd, "@FromDate", DbType.DateTime, objShiftSchedulesEAL.StartTime);            
            dbTAXCAS.AddInParameter(dbCmd, "@ToDate", DbType.DateTime, objShiftSchedulesEAL.EndTime);
            dbTAXCAS.AddInParameter(dbCmd, "@PageIndex", DbType.Int32, objShiftSchedulesEAL.PageIndex);
            dbTAXCAS.AddInParameter(dbCmd, "@PageRecord", DbType.Int32, objShiftSchedulesEAL.PageRecord);
            dbTAXCAS.AddInParameter(dbCmd, "@SortExpression", DbType.String, objShiftSchedulesEAL.SortExpression);
            dbTAXCAS.AddInParameter(dbCmd, "@SortDirection", DbType.String, objShiftSchedulesEAL.SortDirection);
            dbTAXCAS.AddInParameter(dbCmd, "@UserIdRef", DbType.Decimal, UserIdRef);

            // The company and department filters apply only for positive ids; for example,
            // CompanyIdRef 0 with DepartmentIdRef 12 adds @DepartmentIdRef alone.
            if (objShiftSchedulesEAL.CompanyIdRef > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@CompanyIdRef", DbType.Decimal, objShiftSchedulesEAL.CompanyIdRef);
            }
            if (objShiftSchedulesEAL.DepartmentIdRef > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@DepartmentIdRef", DbType.Decimal, objShiftSchedulesEAL.DepartmentIdRef);
            }
            // WorkingRulesList and EmployeeStatus are added only when they differ from the empty
            // string; a null value is not equal to the empty string, so it still gets added.
            if (objShiftSchedulesEAL.WorkingRulesList != string.Empty)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@WorkingRulesList", DbType.String, objShiftSchedulesEAL.WorkingRulesList);
            }
            if (objShiftSchedulesEAL.EmployeeStatus != "")
            {
                dbTAXCAS.AddInParameter(dbCmd, "@EmployeeStatus", DbType.String, objShiftSchedulesEAL.EmployeeStatus);
            }            

            // The DataSet is returned whole, so every result set the procedure produces reaches
            // the caller in order.
            return dbTAXCAS.ExecuteDataSet(dbCmd);

        }

        /// <summary>
        /// Takes the same date, paging, sort, user and filter parameters as
        /// SelectShiftScheduleDetails, adding an optional employee search text, for the
        /// schedule-plan procedure.
        /// </summary>
        public DataSet SelectShiftScheduleDetails_SchedulePlan(clsShiftSchedulesEAL objShiftSchedulesEAL, decimal UserIdRef)
        {
            Database dbTAXCAS = DatabaseFactory.CreateDatabase();
            DbCommand dbCmd = dbTAXCAS.GetStoredProcCommand("ShiftSchedules_SelectShiftSchedules_SchedulePlan");
            dbTAXCAS.AddInParameter(dbCmd, "@FromDate", DbType.DateTime, objShiftSchedulesEAL.StartTime);
            dbTAXCAS.AddInParameter(dbCmd, "@ToDate", DbType.DateTime, objShiftSchedulesEAL.EndTime);
            dbTAXCAS.AddInParameter(dbCmd, "@PageIndex", DbType.Int32, objShiftSchedulesEAL.PageIndex);
            dbTAXCAS.AddInParameter(dbCmd, "@PageRecord", DbType.Int32, objShiftSchedulesEAL.PageRecord);
            dbTAXCAS.AddInParameter(dbCmd, "@SortExpression", DbType.String, objShiftSchedulesEAL.SortExpression);
            dbTAXCAS.AddInParameter(dbCmd, "@SortDirection", DbType.String, objShiftSchedulesEAL.SortDirection);
            dbTAXCAS.AddInParameter(dbCmd, "@UserIdRef", DbType.Decimal, UserIdRef);

            // The search text is passed through ToStr and trimmed before it is tested, so
            // whitespace-only text adds no parameter; when it is sent, the trimmed value goes,
            // e.g. "  ab " becomes "ab".
            if (TAClientCommon.clsCheckDBNull.ToStr(objShiftSchedulesEAL.EmployeeSearchString).Trim() != "")
            {
                dbTAXCAS.AddInParameter(dbCmd, "@Employee", DbType.String, objShiftSchedulesEAL.EmployeeSearchString.Trim());
            }
            if (objShiftSchedulesEAL.CompanyIdRef > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@CompanyIdRef", DbType.Decimal, objShiftSchedulesEAL.CompanyIdRef);
            }
            if (objShiftSchedulesEAL.DepartmentIdRef > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@DepartmentIdRef", DbType.Decimal, objShiftSchedulesEAL.DepartmentIdRef);
            }
            if (objShiftSchedulesEAL.WorkingRulesList != string.Empty)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@WorkingRulesList", DbType.String, objShiftSchedulesEAL.WorkingRulesList);
            }
            if (objShiftSchedulesEAL.EmployeeStatus != "")
            {
                dbTAXCAS.AddInParameter(dbCmd, "@EmployeeStatus", DbType.String, objShiftSchedulesEAL.EmployeeStatus);
            }


            return dbTAXCAS.ExecuteDataSet(dbCmd);

        }

        /// <summary>
        /// An employee-portal variant of the schedule-plan query that keeps every filter of
        /// SelectShiftScheduleDetails_SchedulePlan and adds an optional employee id.
        /// </summary>
        public DataSet SelectShiftScheduleDetails_SchedulePlan_ForEmployeePortal(clsShiftSchedulesEAL objShiftSchedulesEAL, decimal UserIdRef)
        {
            Database dbTAXCAS = DatabaseFactory.CreateDatabase();
            DbCommand dbCmd = dbTAXCAS.GetStoredProcCommand("ShiftSchedules_SelectShiftSchedules_SchedulePlan_ForEmployeePortal");
            dbTAXCAS.AddInParameter(dbCmd, "@FromDate", DbType.DateTime, objShiftSchedulesEAL.StartTime);
            dbTAXCAS.AddInParameter(dbCmd, "@ToDate", DbType.DateTime, objShiftSchedulesEAL.EndTime);
            dbTAXCAS.AddInParameter(dbCmd, "@PageIndex", DbType.Int32, objShiftSchedulesEAL.PageIndex);
            dbTAXCAS.AddInParameter(dbCmd, "@PageRecord", DbType.Int32, objShiftSchedulesEAL.PageRecord);
            dbTAXCAS.AddInParameter(dbCmd, "@SortExpression", DbType.String, objShiftSchedulesEAL.SortExpression);
            dbTAXCAS.AddInParameter(dbCmd, "@SortDirection", DbType.String, objShiftSchedulesEAL.SortDirection);
            dbTAXCAS.AddInParameter(dbCmd, "@UserIdRef", DbType.Decimal, UserIdRef);

            if (TAClientCommon.clsCheckDBNull.ToStr(objShiftSchedulesEAL.EmployeeSearchString).Trim() != "")
            {
                dbTAXCAS.AddInParameter(dbCmd, "@Employee", DbType.String, objShiftSchedulesEAL.EmployeeSearchString.Trim());
            }
            if (objShiftSchedulesEAL.CompanyIdRef > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@CompanyIdRef", DbType.Decimal, objShiftSchedulesEAL.CompanyIdRef);
            }
            if (objShiftSchedulesEAL.DepartmentIdRef > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@DepartmentIdRef", DbType.Decimal, objShiftSchedulesEAL.DepartmentIdRef);
            }
            if (objShiftSchedulesEAL.WorkingRulesList != string.Empty)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@WorkingRulesList", DbType.String, objShiftSchedulesEAL.WorkingRulesList);
            }
            if (objShiftSchedulesEAL.EmployeeStatus != "")
            {
                dbTAXCAS.AddInParameter(dbCmd, "@EmployeeStatus", DbType.String, objShiftSchedulesEAL.EmployeeStatus);
            }

            // The employee id is added only when positive, under the name @EmployeeID.
            if (objShiftSchedulesEAL.EmployeeIDref > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@EmployeeID", DbType.String, objShiftSchedulesEAL.EmployeeIDref);
            }

            return dbTAXCAS.ExecuteDataSet(dbCmd);

        }


        /// <summary>
        /// Gathers rows for the planner export using the same date, paging, sort, user, company,
        /// department, working-rule and status parameters as SelectShiftScheduleDetails, without
        /// the employee search text.
        /// </summary>
        public DataSet SchedulePlanner_ExportToExcel(clsShiftSchedulesEAL objShiftSchedulesEAL, decimal UserIdRef)
        {
            Database dbTAXCAS = DatabaseFactory.CreateDatabase();
            DbCommand dbCmd = dbTAXCAS.GetStoredProcCommand("SchedulePlanner_ExportToExcel");
            dbTAXCAS.AddInParameter(dbCmd, "@FromDate", DbType.DateTime, objShiftSchedulesEAL.StartTime);
            dbTAXCAS.AddInParameter(dbCmd, "@ToDate", DbType.DateTime, objShiftSchedulesEAL.EndTime);
            dbTAXCAS.AddInParameter(dbCmd, "@PageIndex", DbType.Int32, objShiftSchedulesEAL.PageIndex);
            dbTAXCAS.AddInParameter(dbCmd, "@PageRecord", DbType.Int32, objShiftSchedulesEAL.PageRecord);
            dbTAXCAS.AddInParameter(dbCmd, "@SortExpression", DbType.String, objShiftSchedulesEAL.SortExpression);
            dbTAXCAS.AddInParameter(dbCmd, "@SortDirection", DbType.String, objShiftSchedulesEAL.SortDirection);
            dbTAXCAS.AddInParameter(dbCmd, "@UserIdRef", DbType.Decimal, UserIdRef);

            if (objShiftSchedulesEAL.CompanyIdRef > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@CompanyIdRef", DbType.Decimal, objShiftSchedulesEAL.CompanyIdRef);
            }
            if (objShiftSchedulesEAL.DepartmentIdRef > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@DepartmentIdRef", DbType.Decimal, objShiftSchedulesEAL.DepartmentIdRef);
            }
            if (objShiftSchedulesEAL.WorkingRulesList != string.Empty)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@WorkingRulesList", DbType.String, objShiftSchedulesEAL.WorkingRulesList);
            }
            if (objShiftSchedulesEAL.EmployeeStatus != "")
            {
                dbTAXCAS.AddInParameter(dbCmd, "@EmployeeStatus", DbType.String, objShiftSchedulesEAL.EmployeeStatus);
            }


            return dbTAXCAS.ExecuteDataSet(dbCmd);

        }

        /// <summary>
        /// A portal variant of SchedulePlanner_ExportToExcel with the same parameters plus an
        /// optional employee id filter.
        /// </summary>
        public DataSet SchedulePlanner_ExportToExcel_ForEmployeePortal(clsShiftSchedulesEAL objShiftSchedulesEAL, decimal UserIdRef)
        {
            Database dbTAXCAS = DatabaseFactory.CreateDatabase();
            DbCommand dbCmd = dbTAXCAS.GetStoredProcCommand("SchedulePlanner_ExportToExcel_ForEmployeePortal");
            dbTAXCAS.AddInParameter(dbCmd, "@FromDate", DbType.DateTime, objShiftSchedulesEAL.StartTime);
            dbTAXCAS.AddInParameter(dbCmd, "@ToDate", DbType.DateTime, objShiftSchedulesEAL.EndTime);
            dbTAXCAS.AddInParameter(dbCmd, "@PageIndex", DbType.Int32, objShiftSchedulesEAL.PageIndex);
            dbTAXCAS.AddInParameter(dbCmd, "@PageRecord", DbType.Int32, objShiftSchedulesEAL.PageRecord);
            dbTAXCAS.AddInParameter(dbCmd, "@SortExpression", DbType.String, objShiftSchedulesEAL.SortExpression);
            dbTAXCAS.AddInParameter(dbCmd, "@SortDirection", DbType.String, objShiftSchedulesEAL.SortDirection);
            dbTAXCAS.AddInParameter(dbCmd, "@UserIdRef", DbType.Decimal, UserIdRef);

            if (objShiftSchedulesEAL.CompanyIdRef > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@CompanyIdRef", DbType.Decimal, objShiftSchedulesEAL.CompanyIdRef);
            }
            if (objShiftSchedulesEAL.DepartmentIdRef > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@DepartmentIdRef", DbType.Decimal, objShiftSchedulesEAL.DepartmentIdRef);
            }
            if (objShiftSchedulesEAL.WorkingRulesList != string.Empty)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@WorkingRulesList", DbType.String, objShiftSchedulesEAL.WorkingRulesList);
            }
            if (objShiftSchedulesEAL.EmployeeStatus != "")
            {
                dbTAXCAS.AddInParameter(dbCmd, "@EmployeeStatus", DbType.String, objShiftSchedulesEAL.EmployeeStatus);
            }

            // Here the employee id goes under the name @EmployeeIDreff, which differs from
            // @EmployeeID in the portal plan query; a SQL Server procedure call fails when it
            // receives a parameter name the procedure does not declare, so the two names must not
            // be swapped.
            if (objShiftSchedulesEAL.EmployeeIDref > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@EmployeeIDreff", DbType.String, objShiftSchedulesEAL.EmployeeIDref);
            }

            return dbTAXCAS.ExecuteDataSet(dbCmd);

        }



        /// <summary>
        /// Purpose: publish the rota from Schedule Planner
        /// Return variable: DataTable
        /// </summary>
        public DataTable EmployeeSchedulePlanner_PublishRota(clsShiftSchedulesEAL objShiftSchedulesEAL, int EmployeeId)
        {
            // Publishes the rota for one employee over the FromDate..ToDate range and returns the
            // first result table; EmployeeId is sent as Int32, although most other methods here
            // send employee ids as Decimal.
            Database dbTAXCAS = DatabaseFactory.CreateDatabase();
            DbCommand dbCmd = dbTAXCAS.GetStoredProcCommand("EmployeeSchedulePlanner_PublishRota");
            dbTAXCAS.AddInParameter(dbCmd, "@FromDate", DbType.DateTime, objShiftSchedulesEAL.StartTime);
            dbTAXCAS.AddInParameter(dbCmd, "@ToDate", DbType.DateTime, objShiftSchedulesEAL.EndTime);
            // The working-rule list narrows publishing only when it is not the empty string;
            // otherwise the parameter is omitted.
            if (objShiftSchedulesEAL.WorkingRulesList != string.Empty)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@WorkingRulesList", DbType.String, objShiftSchedulesEAL.WorkingRulesList);
            }
            dbTAXCAS.AddInParameter(dbCmd, "@EmployeeId", DbType.Int32, EmployeeId);
            // As in SaveShift, a procedure that returns no result set makes Tables[0] throw.
            return dbTAXCAS.ExecuteDataSet(dbCmd).Tables[0];
        }

        /// <summary>
        /// Fetches one schedule by its id and returns the whole DataSet rather than just its first
        /// table.
        /// </summary>
        public DataSet SelectShiftScheduleDetailsById(decimal ShiftScheduleID)
        {
            Database dbTAXCAS = null;
            DbCommand dbCmd = null;
            dbTAXCAS = DatabaseFactory.CreateDatabase();
            dbCmd = dbTAXCAS.GetStoredProcCommand("ShiftSchedules_SelectById");
            //calling the stored procedure
            dbTAXCAS.AddInParameter(dbCmd, "ShiftScheduleID", DbType.Decimal, ShiftScheduleID);
            return dbTAXCAS.ExecuteDataSet(dbCmd);
        }

        #region Code For SchedulePatterns
        /// <summary>
        /// Saves the pattern header fields and returns the procedure's scalar result converted by
        /// ToDecimal; the dates are sent as DbType.Date, so only their date part is meaningful.
        /// </summary>
        public decimal SavePattern(clsSchedulePatternsEAL objSchedulePatternsEAL)
        {
            Database dbTAXCAS = null;
            DbCommand dbCmd = null;
            dbTAXCAS = DatabaseFactory.CreateDatabase();
            dbCmd = dbTAXCAS.GetStoredProcCommand("SchedulePatterns_SavePattern");
            dbTAXCAS.AddInParameter(dbCmd, "SchedulePatternID", DbType.Decimal, objSchedulePatternsEAL.SchedulePatternID);
            dbTAXCAS.AddInParameter(dbCmd, "EmployeeIDref", DbType.Decimal, objSchedulePatternsEAL.EmployeeIDref);
            dbTAXCAS.AddInParameter(dbCmd, "PatternStartDate", DbType.Date, objSchedulePatternsEAL.PatternStartDate);
            dbTAXCAS.AddInParameter(dbCmd, "PatternEndDate", DbType.Date, objSchedulePatternsEAL.PatternEndDate);
            // Trim is called directly on PatternName, so the name must be non-null, and leading or
            // trailing spaces are stripped before saving.
            dbTAXCAS.AddInParameter(dbCmd, "PatternName", DbType.String, objSchedulePatternsEAL.PatternName.Trim());
            dbTAXCAS.AddInParameter(dbCmd, "IsActive", DbType.Boolean, objSchedulePatternsEAL.IsActive );

            return TAClientCommon.clsCheckDBNull.ToDecimal(dbTAXCAS.ExecuteScalar(dbCmd));
            
        }

        /// <summary>
        /// Copies schedules from CopiedFromEmployeeIdRef over CopiedStartDate..CopiedEndDate onto
        /// EmployeeIDref from PatternStartDate onward, and returns the scalar result as a decimal.
        /// </summary>
        public decimal CopyPattern(clsSchedulePatternsEAL objSchedulePatternsEAL)
        {
            Database dbTAXCAS = null;
            DbCommand dbCmd = null;
            dbTAXCAS = DatabaseFactory.CreateDatabase();
            dbCmd = dbTAXCAS.GetStoredProcCommand("ShiftSchedules_CopyPattern");
            dbTAXCAS.AddInParameter(dbCmd, "CopiedFromEmployeeIdRef", DbType.Decimal, objSchedulePatternsEAL.CopiedFromEmployeeIdRef);
            dbTAXCAS.AddInParameter(dbCmd, "CopiedStartDate", DbType.Date, objSchedulePatternsEAL.CopiedStartDate);
            // The working-rule id is sent only when positive, so a zero id adds no parameter.
            if (objSchedulePatternsEAL.WorkingRuleIDref > 0)
            {
                dbTAXCAS.AddInParameter(dbCmd, "WorkingRuleIDref", DbType.Decimal, objSchedulePatternsEAL.WorkingRuleIDref);
            }
            dbTAXCAS.AddInParameter(dbCmd, "CopiedEndDate", DbType.Date, objSchedulePatternsEAL.CopiedEndDate);
            dbTAXCAS.AddInParameter(dbCmd, "EmployeeIDref", DbType.Decimal, objSchedulePatternsEAL.EmployeeIDref);
            dbTAXCAS.AddInParameter(dbCmd, "PatternStartDate", DbType.Date, objSchedulePatternsEAL.PatternStartDate);

            // DateTime.MinValue marks "no end date"; in that case PatternEndDate is left off,
            // while any other date is sent as a DbType.Date.
            if (objSchedulePatternsEAL.PatternEndDate != DateTime.MinValue)
            {
                dbTAXCAS.AddInParameter(dbCmd, "PatternEndDate", DbType.Date, objSchedulePatternsEAL.PatternEndDate);
            }

            // Unlike SaveShift, the overtime-target table is optional here: a null table skips the
            // XML parameter instead of failing on Copy.
            if (objSchedulePatternsEAL.dtShiftDayWiseOvertimeTargets != null)
            {
                dbTAXCAS.AddInParameter(dbCmd, "XMLShiftDayWiseOvertimeTargets", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objSchedulePatternsEAL.dtShiftDayWiseOvertimeTargets.Copy()));
            }

            dbTAXCAS.AddInParameter(dbCmd, "CreatedBy", DbType.Decimal, objSchedulePatternsEAL.CreatedBy);
            dbTAXCAS.AddInParameter(dbCmd, "CreatedDate", DbType.DateTime, objSchedulePatternsEAL.CreatedDate);

            return TAClientCommon.clsCheckDBNull.ToDecimal(dbTAXCAS.ExecuteScalar(dbCmd));
        }

        /// <summary>
        /// Applies a saved pattern to EmployeeIDref starting at PatternStartDate and returns the
        /// scalar result as a decimal; the EAL's SchedulePatternID is sent under the name
        /// SchedulePatternIDref.
        /// </summary>
        public decimal ApplyPattern(clsSchedulePatternsEAL objSchedulePatternsEAL)
        {
            Database dbTAXCAS = null;
            DbCommand dbCmd = null;
            dbTAXCAS = DatabaseFactory.CreateDatabase();
            dbCmd = dbTAXCAS.GetStoredProcCommand("ShiftSchedules_ApplyPattern");
            dbTAXCAS.AddInParameter(dbCmd, "SchedulePatternIDref", DbType.Decimal, objSchedulePatternsEAL.SchedulePatternID);
            dbTAXCAS.AddInParameter(dbCmd, "EmployeeIDref", DbType.Decimal, objSchedulePatternsEAL.EmployeeIDref);
            dbTAXCAS.AddInParameter(dbCmd, "PatternStartDate", DbType.Date, objSchedulePatternsEAL.PatternStartDate);
            // This uses the same MinValue sentinel as CopyPattern: with no end date, the
            // PatternEndDate parameter is omitted.
            if (objSchedulePatternsEAL.PatternEndDate != DateTime.MinValue)
            {            
                dbTAXCAS.AddInParameter(dbCmd, "PatternEndDate", DbType.Date, objSchedulePatternsEAL.PatternEndDate);
            }
            // WorkingRuleIDref is always sent here, even when it is zero, whereas CopyPattern
            // drops a non-positive value.
            dbTAXCAS.AddInParameter(dbCmd, "WorkingRuleIDref", DbType.Decimal, objSchedulePatternsEAL.WorkingRuleIDref);
            dbTAXCAS.AddInParameter(dbCmd, "IsActive", DbType.Boolean , objSchedulePatternsEAL.IsActive);
            // Overtime targets are optional, so a null table leaves out the XML parameter.
            if(objSchedulePatternsEAL.dtShiftDayWiseOvertimeTargets!=null)
            {
                dbTAXCAS.AddInParameter(dbCmd, "XMLShiftDayWiseOvertimeTargets", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objSchedulePatternsEAL.dtShiftDayWiseOvertimeTargets.Copy()));
           }
            dbTAXCAS.AddInParameter(dbCmd, "CreatedBy", DbType.Decimal, objSchedulePatternsEAL.CreatedBy);
            dbTAXCAS.AddInParameter(dbCmd, "CreatedDate", DbType.DateTime, objSchedulePatternsEAL.CreatedDate);
            return TAClientCommon.clsCheckDBNull.ToDecimal(dbTAXCAS.ExecuteScalar(dbCmd));

        }

        /// <summary>
        /// Calls AppliedDeletedPatterns_Insert for one applied schedule (ShiftScheduleIDref), one
        /// employee and one day, and returns the scalar result as a decimal.
        /// </summary>
        public decimal RemoveAppliedPattern(clsSchedulePatternsEAL objSchedulePatternsEAL)
        {
            Database dbTAXCAS = null;
            DbCommand dbCmd = null;
            dbTAXCAS = DatabaseFactory.CreateDatabase();
            dbCmd = dbTAXCAS.GetStoredProcCommand("AppliedDeletedPatterns_Insert");
            dbTAXCAS.AddInParameter(dbCmd, "AppliedShiftScheduleIDref", DbType.Decimal, objSchedulePatternsEAL.ShiftScheduleIDref);
            dbTAXCAS.AddInParameter(dbCmd, "EmployeeIdref", DbType.Decimal, objSchedulePatternsEAL.EmployeeIDref);
            // PatternStartDate carries that single day as ShiftDate; PatternEndDate is not read by
            // this method.
            dbTAXCAS.AddInParameter(dbCmd, "ShiftDate", DbType.Date, objSchedulePatternsEAL.PatternStartDate);
            dbTAXCAS.AddInParameter(dbCmd, "CreatedBy", DbType.Decimal, objSchedulePatternsEAL.CreatedBy);
            dbTAXCAS.AddInParameter(dbCmd, "CreatedDate", DbType.DateTime, objSchedulePatternsEAL.CreatedDate);

            return TAClientCommon.clsCheckDBNull.ToDecimal(dbTAXCAS.ExecuteScalar(dbCmd));

        }


        
        /// <summary>
        /// Returns the first result table of working rules for the employee from StartDate, adding
        /// EndDate only when it is not DateTime.MinValue.
        /// </summary>
        public DataTable SelectWorkingRuleListByDateRangeAndEmployeeId(decimal EmployeeIdref, DateTime StartDate, DateTime EndDate)
        {
            Database dbTAXCAS = DatabaseFactory.CreateDatabase();
            DbCommand dbCmd = dbTAXCAS.GetStoredProcCommand("ShiftSchedules_SelectWorkingRuleListByDateRangeAndEmployeeId");
            dbTAXCAS.AddInParameter(dbCmd, "@EmployeeIdref", DbType.Decimal, EmployeeIdref);
            dbTAXCAS.AddInParameter(dbCmd, "@StartDate", DbType.Date, StartDate);
            if (EndDate != DateTime.MinValue)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@EndDate", DbType.Date, EndDate);
            }
            return dbTAXCAS.ExecuteDataSet(dbCmd).Tables[0];
        }
        /// <summary>
        /// Converts the procedure's scalar result with ToBool for the employee and pattern date
        /// range; PatternEndDate follows the same MinValue sentinel and is omitted when unset.
        /// </summary>
        public bool IsTimesheetApproved(decimal EmployeeIDref, DateTime PatternStartDate, DateTime PatternEndDate)
        {
            Database dbTAXCAS = null;
            DbCommand dbCmd = null;
            dbTAXCAS = DatabaseFactory.CreateDatabase();
            dbCmd = dbTAXCAS.GetStoredProcCommand("ShiftSchedules_CheckTimesheetApproval");
            dbTAXCAS.AddInParameter(dbCmd, "@EmployeeIdref", DbType.Decimal, EmployeeIDref);
            dbTAXCAS.AddInParameter(dbCmd, "@PatternStartDate", DbType.Date, PatternStartDate);
            if (PatternEndDate != DateTime.MinValue)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@PatternEndDate", DbType.Date, PatternEndDate);
            }

            return TAClientCommon.clsCheckDBNull.ToBool(dbTAXCAS.ExecuteScalar(dbCmd));
        }
        /// <summary>
        /// Validates applying SchedulePatternIdref to an employee over
        /// AppliedFromDate..AppliedToDate, where a MinValue AppliedToDate is omitted; the decision
        /// depends only on the row count of the first result table.
        /// </summary>
        public bool ValidateAppliedPattern(decimal AppliedToEmployeeIDref, DateTime AppliedFromDate, DateTime AppliedToDate, decimal SchedulePatternIdref)
        {
            Database dbTAXCAS = null;
            DbCommand dbCmd = null;
            dbTAXCAS = DatabaseFactory.CreateDatabase();
            dbCmd = dbTAXCAS.GetStoredProcCommand("AppliedPatterns_Validate");
            dbTAXCAS.AddInParameter(dbCmd, "@AppliedToEmployeeIDref", DbType.Decimal, AppliedToEmployeeIDref);
            dbTAXCAS.AddInParameter(dbCmd, "@AppliedFromDate", DbType.Date, AppliedFromDate);
            if (AppliedToDate != DateTime.MinValue)
            {
                dbTAXCAS.AddInParameter(dbCmd, "@AppliedToDate", DbType.Date, AppliedToDate);
            }
            dbTAXCAS.AddInParameter(dbCmd, "@SchedulePatternIdref", DbType.Decimal, SchedulePatternIdref);
            // Tables[0] throws if the procedure returns no result set, so an empty outcome must
            // come back as an empty table.
            DataTable dtDetails =  dbTAXCAS.ExecuteDataSet(dbCmd).Tables[0];
            if (dtDetails != null)
            {
                // Any returned row makes the result false; for example, 2 rows give false and 0
                // rows give true.
                if (dtDetails.Rows.Count > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        #endregion
    }
}
