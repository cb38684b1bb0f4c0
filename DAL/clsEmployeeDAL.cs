/*
 * Runs the employee, clocking, timesheet, leave, report and scheduled-report-email stored
 * procedures through one stateless class, with each public method running exactly one procedure.
 * Every method asks the Enterprise Library DatabaseFactory for a fresh Database, builds a
 * stored-procedure command, adds input parameters from its arguments or from a clsEmployeeEAL
 * object, and then returns one of four things: a DataSet, its first DataTable, a scalar converted
 * through clsCheckDBNull, or nothing. Optional filters are added only when they hold a value
 * (above zero, not blank, not DateTime.MinValue), so unset filters are never sent, not even as
 * NULL. Multi-row child data for saves and schedules is turned into XML strings by clsCommonDAL
 * before it is sent. The class has no fields, so its methods share no state and can be called in
 * any order.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using TAClientCommon;
using EAL;

namespace DAL
{
    #region clsEmployeeDAL

    /// <summary>
    ///					
    ///	Class Name			    : clsEmployeeDAL  
    ///	Purpose				    : All the Database Operations are defined which is useful in inserting updating deleting  
    ///						    : for the Employee Table .
    /// </summary>

    public class clsEmployeeDAL
    {
        /// <summary>
        /// Basic Constructor
        /// </summary>
        public clsEmployeeDAL()
        { }

        /// <summary>
        /// Function definition for inserting the Employee
        /// </summary>
        /// <returns>
        /// return EmployeeId
        /// </returns>	
        public decimal Insert(clsEmployeeEAL objEmployeeEAL)
        {
            // Create Database Class Object
            Database dbClockingManager = null;
            // The Database and the command are declared before the try so the finally block can
            // reach them. Either one can still be null there if CreateDatabase or
            // GetStoredProcCommand threw, which is why each is checked for null before cleanup.
            DbCommand cmdClockingManager = null;
            try
            {
                // With no name argument the factory builds the Database for the application's
                // configured default connection, so every method in this class works against that
                // one database.
                dbClockingManager = DatabaseFactory.CreateDatabase();

                // One procedure call carries both the flat employee columns and four XML strings
                // of child rows: leave entitlements, working rules, applied patterns and device
                // settings.
                cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_Insert");
                //Add SP Parameter

                dbClockingManager.AddInParameter(cmdClockingManager, "NoOfEmployeeLimit", DbType.Int64, objEmployeeEAL.NoOfEmployeeLimit);
                
                // Optional text columns all follow one pattern. The emptiness test goes through
                // clsCheckDBNull.ToStr and Trim, and only a value with visible characters is
                // added, in trimmed form. For example, a ClockingNumber of "   " is not sent at
                // all, while " 0042 " is sent as "0042".
                if (clsCheckDBNull.ToStr(objEmployeeEAL.ClockingNumber).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "ClockingNumber", DbType.String, objEmployeeEAL.ClockingNumber.Trim());
                // Reference ids use 0 or a negative number to mean "not chosen". For example,
                // CompanyIdRef = 0 leaves the CompanyIdRef parameter off the command entirely, so
                // the procedure gets no value from this call instead of a zero. The same rule
                // applies to branch, department, designation and grade.
                if (objEmployeeEAL.CompanyIdRef > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
                if (objEmployeeEAL.BranchIdRef > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "BranchIdRef", DbType.Decimal, objEmployeeEAL.BranchIdRef);
                if (objEmployeeEAL.DepartmentIdRef > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);
                if (objEmployeeEAL.DesignationIdRef > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "DesignationIdRef", DbType.Decimal, objEmployeeEAL.DesignationIdRef);
                if (objEmployeeEAL.GradeIdRef > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "GradeIdRef", DbType.Decimal, objEmployeeEAL.GradeIdRef);

                // EmployeeCode is required. It is always added and Trim is called on it directly,
                // so it must be non-null before Insert is called, or a NullReferenceException is
                // raised before the procedure runs.
                dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeCode", DbType.String, objEmployeeEAL.EmployeeCode.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.Title).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Title", DbType.String, objEmployeeEAL.Title.Trim());

                // FirstName, like LastName below, is always sent and trimmed directly, so both
                // names must be set on the entity.
                dbClockingManager.AddInParameter(cmdClockingManager, "FirstName", DbType.String, objEmployeeEAL.FirstName.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.MiddleNameInitial).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "MiddleNameInitial", DbType.String, objEmployeeEAL.MiddleNameInitial.Trim());

                dbClockingManager.AddInParameter(cmdClockingManager, "LastName", DbType.String, objEmployeeEAL.LastName.Trim());
                // StartDate is always sent as given, even when it is DateTime.MinValue. BirthDate
                // and ResignedDate, by contrast, are dropped when they hold DateTime.MinValue, the
                // value an unset DateTime property carries.
                dbClockingManager.AddInParameter(cmdClockingManager, "StartDate", DbType.DateTime, objEmployeeEAL.StartDate);

                if (clsCheckDBNull.ToStr(objEmployeeEAL.Gender).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Gender", DbType.String, objEmployeeEAL.Gender.Trim());

                if (objEmployeeEAL.BirthDate != DateTime.MinValue)
                    dbClockingManager.AddInParameter(cmdClockingManager, "BirthDate", DbType.DateTime, objEmployeeEAL.BirthDate);

                // MaritalStatus and Children are sent only when above zero, so 0 cannot be told
                // apart from "not set". For example, an employee with Children = 0 gets no
                // Children parameter at all.
                if (objEmployeeEAL.MaritalStatus > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "MaritalStatus", DbType.Int32, objEmployeeEAL.MaritalStatus);

                if (objEmployeeEAL.Children > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "Children", DbType.Int32, objEmployeeEAL.Children);

                // From Religion through Password, the blank test calls Trim on the property itself
                // rather than going through clsCheckDBNull.ToStr. Each of these properties must
                // therefore hold a string, possibly empty, before Insert is called.
                if (objEmployeeEAL.Religion.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "Religion", DbType.String, objEmployeeEAL.Religion.Trim());

                if (objEmployeeEAL.Nationality.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "Nationality", DbType.String, objEmployeeEAL.Nationality.Trim());

                if (objEmployeeEAL.PayrollNumber.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "PayrollNumber", DbType.String, objEmployeeEAL.PayrollNumber.Trim());

                if (objEmployeeEAL.Mobile.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "Mobile", DbType.String, objEmployeeEAL.Mobile.Trim());

                if (objEmployeeEAL.Email.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "Email", DbType.String, objEmployeeEAL.Email.Trim());

                if (objEmployeeEAL.FaxNo.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "FaxNo", DbType.String, objEmployeeEAL.FaxNo.Trim());

                if (objEmployeeEAL.Address.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "Address", DbType.String, objEmployeeEAL.Address.Trim());

                if (objEmployeeEAL.PostalCode.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "PostalCode", DbType.String, objEmployeeEAL.PostalCode.Trim());

                if (objEmployeeEAL.Telephone1.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "Telephone1", DbType.String, objEmployeeEAL.Telephone1.Trim());

                if (objEmployeeEAL.UserName.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "UserName", DbType.String, objEmployeeEAL.UserName.Trim());

                if (objEmployeeEAL.Password.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "Password", DbType.String, objEmployeeEAL.Password.Trim());

                // Both permission flags are always sent, so false goes to the procedure as false
                // rather than being left out like the optional text and number fields.
                dbClockingManager.AddInParameter(cmdClockingManager, "IsAllowEmployeeClocking", DbType.Boolean, objEmployeeEAL.IsAllowEmployeeClocking);

                dbClockingManager.AddInParameter(cmdClockingManager, "IsAllowEmployeeInformation", DbType.Boolean, objEmployeeEAL.IsAllowEmployeeInformation);

                if (objEmployeeEAL.Telephone2.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "Telephone2", DbType.String, objEmployeeEAL.Telephone2.Trim());

                if (objEmployeeEAL.EmploymentType.Trim() != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "EmploymentType", DbType.String, objEmployeeEAL.EmploymentType);

                // Two sets of next-of-kin contact fields follow; the second set has names ending
                // in 2. Each field is optional and is sent, trimmed, only when it has visible
                // text, so a partly filled contact sends just the fields that were filled.
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_FirstName).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_FirstName", DbType.String, objEmployeeEAL.NextOfKin_FirstName.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_LastName).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_LastName", DbType.String, objEmployeeEAL.NextOfKin_LastName.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Address).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Address", DbType.String, objEmployeeEAL.NextOfKin_Address.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_PostCode).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_PostCode", DbType.String, objEmployeeEAL.NextOfKin_PostCode.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Telephone).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Telephone", DbType.String, objEmployeeEAL.NextOfKin_Telephone.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Mobile).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Mobile", DbType.String, objEmployeeEAL.NextOfKin_Mobile.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_FirstName2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_FirstName2", DbType.String, objEmployeeEAL.NextOfKin_FirstName2.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_LastName2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_LastName2", DbType.String, objEmployeeEAL.NextOfKin_LastName2.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Address2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Address2", DbType.String, objEmployeeEAL.NextOfKin_Address2.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_PostCode2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_PostCode2", DbType.String, objEmployeeEAL.NextOfKin_PostCode2.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Telephone2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Telephone2", DbType.String, objEmployeeEAL.NextOfKin_Telephone2.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Mobile2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Mobile2", DbType.String, objEmployeeEAL.NextOfKin_Mobile2.Trim());

                // SignedContract is added with no blank check, and WorkingTimeDirectiveWaiver is
                // always sent as a Boolean, including false.
                dbClockingManager.AddInParameter(cmdClockingManager, "SignedContract", DbType.String, objEmployeeEAL.SignedContract);
                dbClockingManager.AddInParameter(cmdClockingManager, "WorkingTimeDirectiveWaiver", DbType.Boolean, objEmployeeEAL.WorkingTimeDirectiveWaiver);

                if (clsCheckDBNull.ToStr(objEmployeeEAL.ReasonForResignation).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "ReasonForResignation", DbType.String, objEmployeeEAL.ReasonForResignation.Trim());
                // ResignedDate and ReasonForResignation are checked separately, so either one can
                // be sent without the other. A date of DateTime.MinValue means no resignation date
                // is passed.
                if (objEmployeeEAL.ResignedDate != DateTime.MinValue)
                    dbClockingManager.AddInParameter(cmdClockingManager, "ResignedDate", DbType.DateTime, objEmployeeEAL.ResignedDate);

                // EmployeeStatus is required here: it is always added after a direct Trim, so a
                // null status fails before the procedure is reached.
                dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus.Trim());

                // CreatedBy and CreatedDate are taken from the entity, not from a database clock.
                // The caller must fill them in, because this method does not set them.
                dbClockingManager.AddInParameter(cmdClockingManager, "CreatedBy", DbType.Decimal, objEmployeeEAL.CreatedBy);
                dbClockingManager.AddInParameter(cmdClockingManager, "CreatedDate", DbType.DateTime, objEmployeeEAL.CreatedDate);

                // Each child table is duplicated with DataTable.Copy, which copies both schema and
                // rows, and the copy is turned into an XML string by
                // clsCommonDAL.fnGetXMLString_From_DataTable. This keeps the caller's table
                // unchanged whatever the helper does to its argument. All four tables must be
                // non-null, since Copy is called on them directly, but zero rows is allowed.
                dbClockingManager.AddInParameter(cmdClockingManager, "XMLLeaveEntitlementDetails", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtLeaveEntitlementDetails.Copy()));
                dbClockingManager.AddInParameter(cmdClockingManager, "XMLWorkingRuleDetails", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtWorkingRuleDetails.Copy()));
                dbClockingManager.AddInParameter(cmdClockingManager, "XMLAppliedPatternDetails", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtAppliedPatternDetails.Copy()));

                dbClockingManager.AddInParameter(cmdClockingManager, "XMLEmployeeDeviceConfig", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtEmployeeDeviceConfig.Copy()));

                // ExecuteScalar returns the first column of the first row the procedure sends
                // back, and clsCheckDBNull.ToDecimal turns that into the decimal result, which the
                // summary above describes as the EmployeeId.
                return clsCheckDBNull.ToDecimal(dbClockingManager.ExecuteScalar(cmdClockingManager));
            }
            catch (Exception)
            {
                // The bare throw passes the original exception and its stack trace to the caller
                // unchanged.
                throw;
            }

            finally
            {
                // Cleanup disposes only the command; the Database reference is just cleared. Both
                // steps run whether the try block returned or threw.
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

        /// <summary>
        /// Function for return the records as per Employee ID selection
        /// </summary>
        /// <param name="employeeId">Employee Id</param>
        /// <returns>Dataset contaning desired table</returns>
        public DataSet Select(decimal employeeId)
        {
            // Create Database Class Object
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();
                // Looks up one employee by id and returns the whole DataSet, so every result set
                // the procedure produces is handed back and callers choose tables by index.
                cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectById");
                dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeId", DbType.Decimal, employeeId);
                // ExecuteDataSet opens a connection, fills a new DataSet and closes the connection
                // itself, so the returned DataSet stays usable after this method has finished.
                return dbClockingManager.ExecuteDataSet(cmdClockingManager);
            }
            catch (Exception)
            {
                throw;
            }

            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

        /// <summary>
        /// Reads the default working rule through a procedure that takes no parameters, and returns
        /// only the first table of its result. If the procedure produced no result set, Tables[0]
        /// would raise an IndexOutOfRangeException.
        /// </summary>
        public DataTable SelectDefaultWorkingRule()
        {
            // Create Database Class Object
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();
                cmdClockingManager = dbClockingManager.GetStoredProcCommand("EmployeeWorkingRules_SelectDefaultWorkingRule");
                return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
            }
            catch (Exception)
            {
                throw;
            }

            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

        /// <summary>
        /// Function to return all Employee as per Contract Active
        /// </summary>
        /// <returns></returns>
        public DataSet SelectAllActive(decimal UserIdRef)
        {
            // This method, like most of the query methods after it, builds and runs its command
            // without a try/finally block, so any exception from the factory or the procedure goes
            // straight to the caller.
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectAllActive");
            // UserIdRef is sent on every call with no zero check; it is the only parameter this
            // query takes.
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to return Employee data for export to excel
        /// </summary>
        public DataSet SelectEmployeeExportData(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectEmployeeExportData");

            // EmployeeStatus is compared with the empty string exactly, without ToStr or Trim, so
            // a status made only of spaces is still sent. Every other text filter in this method
            // is trimmed first.
            if (objEmployeeEAL.EmployeeStatus != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus);
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeCode).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeCode", DbType.String, objEmployeeEAL.EmployeeCode.Trim());

            if (clsCheckDBNull.ToStr(objEmployeeEAL.FirstName).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@FirstName", DbType.String, objEmployeeEAL.FirstName.Trim());

            if (clsCheckDBNull.ToStr(objEmployeeEAL.LastName).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@LastName", DbType.String, objEmployeeEAL.LastName.Trim());

            // The company, branch and department filters are independent, and any combination of
            // values above zero is sent. For example, CompanyIdRef = 3 with BranchIdRef = 0 and
            // DepartmentIdRef = 0 sends only @CompanyIdRef.
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);

            if (objEmployeeEAL.BranchIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@BranchIdRef", DbType.Decimal, objEmployeeEAL.BranchIdRef);

            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);

            // The test trims the clocking number, but the value is sent exactly as held on the
            // entity.
            if (clsCheckDBNull.ToStr(objEmployeeEAL.ClockingNumber).Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@ClockingNumber", DbType.String, objEmployeeEAL.ClockingNumber);

            // NoOfTerminals is a filter that only this export query sends; zero or less leaves it
            // out.
            if (objEmployeeEAL.NoOfTerminals > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@NoOfTerminals", DbType.Decimal, objEmployeeEAL.NoOfTerminals);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to return all Employees on the basis of starting and last index 
        /// in the database
        /// </summary>
        /// <param name="PageIndex">Starting index</param>
        /// <param name="PageRecord">No of records</param>
        /// <param name="SortExpression">SortExpression</param>
        /// <param name="SortDirection">SortDirection</param>
        /// <returns>DataSet</returns>
        public DataSet SelectCustomPagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // Paging and sorting values come in as separate arguments and are always sent, even
            // when the sort strings are empty. The filter values come from the entity and are sent
            // only when set. No range check is made on PageIndex or PageRecord here.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectCustomPagingData");
            // EmployeeStatus is added before the paging values. For a stored-procedure command the
            // parameters are matched by name, so the order of the AddInParameter calls does not
            // change the result.
            if (objEmployeeEAL.EmployeeStatus != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageIndex", DbType.Int32, PageIndex);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageRecord", DbType.Int32, PageRecord);
            dbClockingManager.AddInParameter(cmdClockingManager, "@SortExpression", DbType.String, SortExpression);
            dbClockingManager.AddInParameter(cmdClockingManager, "@SortDirection", DbType.String, SortDirection);
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            // The same filter rules as the export query apply, without NoOfTerminals: blank text
            // and ids of zero or less are left out.
            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeCode).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeCode", DbType.String, objEmployeeEAL.EmployeeCode.Trim());
            if (clsCheckDBNull.ToStr(objEmployeeEAL.FirstName).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@FirstName", DbType.String, objEmployeeEAL.FirstName.Trim());
            if (clsCheckDBNull.ToStr(objEmployeeEAL.LastName).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@LastName", DbType.String, objEmployeeEAL.LastName.Trim());
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.BranchIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@BranchIdRef", DbType.Decimal, objEmployeeEAL.BranchIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);
            if (clsCheckDBNull.ToStr(objEmployeeEAL.ClockingNumber).Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@ClockingNumber", DbType.String, objEmployeeEAL.ClockingNumber);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to return all Employee Records
        /// </summary>
        /// <returns></returns>
        public DataTable SelectCustomRecords(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // A general employee search that returns only the first table. SelectById below reuses
            // the same procedure with just the id and the user.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectCustomRecords");
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            // Here EmployeeStatus goes through ToStr and Trim, so a status of only spaces counts
            // as not set, unlike in the export and paging queries.
            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeStatus).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus.Trim());

            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeCode).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeCode", DbType.String, objEmployeeEAL.EmployeeCode.Trim());

            if (clsCheckDBNull.ToStr(objEmployeeEAL.FirstName).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@FirstName", DbType.String, objEmployeeEAL.FirstName.Trim());

            if (clsCheckDBNull.ToStr(objEmployeeEAL.LastName).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@LastName", DbType.String, objEmployeeEAL.LastName.Trim());

            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);

            if (objEmployeeEAL.BranchIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@BranchIdRef", DbType.Decimal, objEmployeeEAL.BranchIdRef);

            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);

            if (clsCheckDBNull.ToStr(objEmployeeEAL.ClockingNumber).Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@ClockingNumber", DbType.String, objEmployeeEAL.ClockingNumber.Trim());

            // EmployeeId is tested with != 0 rather than > 0, so 0 means "do not narrow to one
            // employee" and any other value, including a negative one, is sent.
            if (objEmployeeEAL.EmployeeId != 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeId", DbType.Decimal, objEmployeeEAL.EmployeeId);

            // Only this search takes a payroll calendar filter; zero or less leaves it out.
            if (objEmployeeEAL.PayrollCalendarIdref > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@PayrollCalendarIdref", DbType.Decimal, objEmployeeEAL.PayrollCalendarIdref);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        public DataTable SelectCustomRecordsByWorkingRuleAndDate(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // Searches employees for a working rule on a given shift date. After the date and rule
            // filters, the parameters follow SelectCustomRecords, except that there are no
            // first-name or last-name filters.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectCustomRecordsByWorkingRuleAndDate");
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            // DbType.Date sends only the date part, so a ShiftDate that carries a time of day is
            // passed as that day alone.
            if (objEmployeeEAL.ShiftDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@ShiftDate", DbType.Date, objEmployeeEAL.ShiftDate);
            if (objEmployeeEAL.WorkingRuleIDref > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRuleIdRef", DbType.Decimal, objEmployeeEAL.WorkingRuleIDref);

            if (objEmployeeEAL.EmployeeId != 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeId", DbType.Decimal, objEmployeeEAL.EmployeeId);
            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeStatus).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus.Trim());

            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeCode).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeCode", DbType.String, objEmployeeEAL.EmployeeCode.Trim());

            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);

            if (objEmployeeEAL.BranchIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@BranchIdRef", DbType.Decimal, objEmployeeEAL.BranchIdRef);

            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);

            // Only the untrimmed string is tested here, and the value is sent without Trim, so a
            // clocking number made of spaces is passed as is.
            if (clsCheckDBNull.ToStr(objEmployeeEAL.ClockingNumber) != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@ClockingNumber", DbType.String, objEmployeeEAL.ClockingNumber);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to update the Employee
        /// </summary>
        /// <returns>
        /// return id
        /// </returns>
        public decimal Update(clsEmployeeEAL objEmployeeEAL)
        {
            // Create Database Class Object
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();

                // Update mirrors Insert with three differences: it sends EmployeeId first to
                // select the row, it sends ModifiedBy and ModifiedDate instead of the created
                // fields, and it sends no EmployeeCode parameter at all. Optional values follow
                // the same rule of being left out when unset.
                cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_Update");

                dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeId", DbType.Decimal, objEmployeeEAL.EmployeeId);

                // The employee limit is sent on update as well as on insert, with no zero check.
                dbClockingManager.AddInParameter(cmdClockingManager, "NoOfEmployeeLimit", DbType.Int64, objEmployeeEAL.NoOfEmployeeLimit);

                if (clsCheckDBNull.ToStr(objEmployeeEAL.ClockingNumber).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "ClockingNumber", DbType.String, objEmployeeEAL.ClockingNumber.Trim());
                if (objEmployeeEAL.CompanyIdRef > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
                if (objEmployeeEAL.BranchIdRef > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "BranchIdRef", DbType.Decimal, objEmployeeEAL.BranchIdRef);
                if (objEmployeeEAL.DepartmentIdRef > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);
                if (objEmployeeEAL.DesignationIdRef > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "DesignationIdRef", DbType.Decimal, objEmployeeEAL.DesignationIdRef);
                if (objEmployeeEAL.GradeIdRef > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "GradeIdRef", DbType.Decimal, objEmployeeEAL.GradeIdRef);
                if (clsCheckDBNull.ToStr(objEmployeeEAL.Title).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Title", DbType.String, objEmployeeEAL.Title.Trim());

                // FirstName and LastName are still trimmed directly, so both must be non-null on
                // the entity for an update.
                dbClockingManager.AddInParameter(cmdClockingManager, "FirstName", DbType.String, objEmployeeEAL.FirstName.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.MiddleNameInitial).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "MiddleNameInitial", DbType.String, objEmployeeEAL.MiddleNameInitial.Trim());

                dbClockingManager.AddInParameter(cmdClockingManager, "LastName", DbType.String, objEmployeeEAL.LastName.Trim());
                dbClockingManager.AddInParameter(cmdClockingManager, "StartDate", DbType.DateTime, objEmployeeEAL.StartDate);

                if (clsCheckDBNull.ToStr(objEmployeeEAL.Gender).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Gender", DbType.String, objEmployeeEAL.Gender.Trim());

                if (objEmployeeEAL.BirthDate != DateTime.MinValue)
                    dbClockingManager.AddInParameter(cmdClockingManager, "BirthDate", DbType.DateTime, objEmployeeEAL.BirthDate);

                if (objEmployeeEAL.MaritalStatus > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "MaritalStatus", DbType.Int32, objEmployeeEAL.MaritalStatus);

                if (objEmployeeEAL.Children > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "Children", DbType.Int32, objEmployeeEAL.Children);

                // From Religion onward, every optional text check here goes through
                // clsCheckDBNull.ToStr before Trim, the same guard that Insert uses for only some
                // of its fields.
                if (clsCheckDBNull.ToStr(objEmployeeEAL.Religion).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Religion", DbType.String, objEmployeeEAL.Religion.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.Nationality).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Nationality", DbType.String, objEmployeeEAL.Nationality.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.PayrollNumber).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "PayrollNumber", DbType.String, objEmployeeEAL.PayrollNumber.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.Mobile).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Mobile", DbType.String, objEmployeeEAL.Mobile.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.Email).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Email", DbType.String, objEmployeeEAL.Email.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.FaxNo).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "FaxNo", DbType.String, objEmployeeEAL.FaxNo.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.Address).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Address", DbType.String, objEmployeeEAL.Address.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.UserName).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "UserName", DbType.String, objEmployeeEAL.UserName.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.Password).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Password", DbType.String, objEmployeeEAL.Password.Trim());

                // The two permission flags are sent on every update, so an update always writes
                // their current values from the entity.
                dbClockingManager.AddInParameter(cmdClockingManager, "IsAllowEmployeeClocking", DbType.Boolean, objEmployeeEAL.IsAllowEmployeeClocking);

                dbClockingManager.AddInParameter(cmdClockingManager, "IsAllowEmployeeInformation", DbType.Boolean, objEmployeeEAL.IsAllowEmployeeInformation);

                if (clsCheckDBNull.ToStr(objEmployeeEAL.PostalCode).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "PostalCode", DbType.String, objEmployeeEAL.PostalCode.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.Telephone1).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Telephone1", DbType.String, objEmployeeEAL.Telephone1.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.Telephone2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "Telephone2", DbType.String, objEmployeeEAL.Telephone2.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.EmploymentType).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "EmploymentType", DbType.String, objEmployeeEAL.EmploymentType.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_FirstName).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_FirstName", DbType.String, objEmployeeEAL.NextOfKin_FirstName.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_LastName).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_LastName", DbType.String, objEmployeeEAL.NextOfKin_LastName.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Address).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Address", DbType.String, objEmployeeEAL.NextOfKin_Address.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_PostCode).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_PostCode", DbType.String, objEmployeeEAL.NextOfKin_PostCode.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Telephone).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Telephone", DbType.String, objEmployeeEAL.NextOfKin_Telephone.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Mobile).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Mobile", DbType.String, objEmployeeEAL.NextOfKin_Mobile.Trim());

                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_FirstName2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_FirstName2", DbType.String, objEmployeeEAL.NextOfKin_FirstName2.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_LastName2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_LastName2", DbType.String, objEmployeeEAL.NextOfKin_LastName2.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Address2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Address2", DbType.String, objEmployeeEAL.NextOfKin_Address2.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_PostCode2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_PostCode2", DbType.String, objEmployeeEAL.NextOfKin_PostCode2.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Telephone2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Telephone2", DbType.String, objEmployeeEAL.NextOfKin_Telephone2.Trim());
                if (clsCheckDBNull.ToStr(objEmployeeEAL.NextOfKin_Mobile2).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "NextOfKin_Mobile2", DbType.String, objEmployeeEAL.NextOfKin_Mobile2.Trim());

                // SignedContract is trimmed directly, so it must be non-null. EmployeeStatus, a
                // few lines below, is always sent but without Trim.
                dbClockingManager.AddInParameter(cmdClockingManager, "SignedContract", DbType.String, objEmployeeEAL.SignedContract.Trim());
                dbClockingManager.AddInParameter(cmdClockingManager, "WorkingTimeDirectiveWaiver", DbType.Boolean, objEmployeeEAL.WorkingTimeDirectiveWaiver);

                // A ResignedDate of DateTime.MinValue is not sent, so leaving the date blank on
                // update means no ResignedDate parameter reaches the procedure.
                if (objEmployeeEAL.ResignedDate != DateTime.MinValue)
                    dbClockingManager.AddInParameter(cmdClockingManager, "ResignedDate", DbType.DateTime, objEmployeeEAL.ResignedDate);
                if (clsCheckDBNull.ToStr(objEmployeeEAL.ReasonForResignation).Trim() != "")
                    dbClockingManager.AddInParameter(cmdClockingManager, "ReasonForResignation", DbType.String, objEmployeeEAL.ReasonForResignation.Trim());

                dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus);
                dbClockingManager.AddInParameter(cmdClockingManager, "ModifiedBy", DbType.Decimal, objEmployeeEAL.ModifiedBy);
                dbClockingManager.AddInParameter(cmdClockingManager, "ModifiedDate", DbType.DateTime, objEmployeeEAL.ModifiedDate);

                // The child tables are serialised exactly as in Insert, from copies. Each table
                // must be non-null because Copy is called on it directly.
                dbClockingManager.AddInParameter(cmdClockingManager, "XMLLeaveEntitlementDetails", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtLeaveEntitlementDetails.Copy()));
                dbClockingManager.AddInParameter(cmdClockingManager, "XMLWorkingRuleDetails", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtWorkingRuleDetails.Copy()));
                dbClockingManager.AddInParameter(cmdClockingManager, "XMLAppliedPatternDetails", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtAppliedPatternDetails.Copy()));

                dbClockingManager.AddInParameter(cmdClockingManager, "XMLEmployeeDeviceConfig", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtEmployeeDeviceConfig.Copy()));

                // The scalar is converted with clsCheckDBNull.ToDecimal; the summary above
                // describes the result as an id.
                return clsCheckDBNull.ToDecimal(dbClockingManager.ExecuteScalar(cmdClockingManager));
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

        /// <summary>
        /// Function to terminate an Employee
        /// </summary>
        /// <returns>
        /// return status
        /// </returns>
        public decimal TerminateEmployee(clsEmployeeEAL objEmployeeEAL)
        {
            // Create Database Class Object
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // Create command object from database class
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_Terminate");

            // add parameters
            dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeId", DbType.Decimal, objEmployeeEAL.EmployeeId);
            // Termination sends only the employee id and who made the change and when; everything
            // else about the employee is left to the procedure.
            dbClockingManager.AddInParameter(cmdClockingManager, "ModifiedBy", DbType.Decimal, objEmployeeEAL.ModifiedBy);
            dbClockingManager.AddInParameter(cmdClockingManager, "ModifiedDate", DbType.DateTime, objEmployeeEAL.ModifiedDate);
            // The result is the first column of the first row the procedure returns, converted by
            // ToDecimal; the summary above calls it a status.
            return clsCheckDBNull.ToDecimal(dbClockingManager.ExecuteScalar(cmdClockingManager));
        }

        /// <summary>
        /// Function to delete a record from Employee
        /// </summary>
        /// <returns>
        /// return empty string on deletion, otherwise the error message
        /// </returns>
        public string DeleteEmployee(clsEmployeeEAL objEmployeeEAL)
        {
            // An empty string is the success value, so callers must compare the result with
            // String.Empty rather than test a Boolean.
            string strReturn = String.Empty;

            // Create Database Class Object
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // Create command object from database class
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_Delete");

            // add parameters            
            dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeId", DbType.Decimal, objEmployeeEAL.EmployeeId);
            // Finally delete Employee
            try
            {
                // Only SqlException is caught. An exception of any other type, including one from
                // CreateDatabase or GetStoredProcCommand above the try, goes to the caller.
                dbClockingManager.ExecuteNonQuery(cmdClockingManager);
            }
            catch (SqlException ex)
            {

                // SQL Server raises error 547 when a statement conflicts with a constraint such as
                // a foreign key. Here that means other rows still refer to this employee, and the
                // case is turned into a fixed message for the user.
                if (ex.Number == 547) //Foreign record generates  
                {
                    strReturn = "Employee is already in use so you can not delete this Employee.";
                }
                else
                {
                    // Any other SQL error is returned as its message text instead of being thrown,
                    // so the caller only sees it by checking the returned string.
                    strReturn = ex.Message;

                }

            }

            return strReturn;
        }

        /// <summary>
        /// The holiday planning grid query. The date range, paging, sort values and user are always
        /// sent; company, department, absence codes and status are optional filters.
        /// </summary>
        public DataSet SelectHolidayPlanningDetails(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // Create command object from database class
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectHolidayPlanningDetails");

            // FromDate and ToDate are sent even when they are DateTime.MinValue, and no order
            // check is made, so a ToDate earlier than FromDate reaches the procedure unchanged.
            dbClockingManager.AddInParameter(cmdClockingManager, "@FromDate", DbType.DateTime, objEmployeeEAL.FromDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@ToDate", DbType.DateTime, objEmployeeEAL.ToDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageIndex", DbType.Int32, objEmployeeEAL.PageIndex);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageRecord", DbType.Int32, objEmployeeEAL.PageRecord);
            dbClockingManager.AddInParameter(cmdClockingManager, "@SortExpression", DbType.String, objEmployeeEAL.SortExpression);
            dbClockingManager.AddInParameter(cmdClockingManager, "@SortDirection", DbType.String, objEmployeeEAL.SortDirection);
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);
            // AbsenceCodeList is a single string holding the chosen codes. It is sent whole when
            // not blank; this method neither splits it nor checks it.
            if (clsCheckDBNull.ToStr(objEmployeeEAL.AbsenceCodeList).Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@AbsenceCodeList", DbType.String, objEmployeeEAL.AbsenceCodeList);

            // Status is sent whenever it is not exactly the empty string, with no trimming.
            if (objEmployeeEAL.EmployeeStatus != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Takes the same parameters as SelectHolidayPlanningDetails plus an optional employee id,
        /// and runs the portal procedure instead.
        /// </summary>
        public DataSet SelectHolidayPlanningDetails_ForEmployeePortal(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectHolidayPlanningDetails_ForEmployeePortal");

            dbClockingManager.AddInParameter(cmdClockingManager, "@FromDate", DbType.DateTime, objEmployeeEAL.FromDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@ToDate", DbType.DateTime, objEmployeeEAL.ToDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageIndex", DbType.Int32, objEmployeeEAL.PageIndex);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageRecord", DbType.Int32, objEmployeeEAL.PageRecord);
            dbClockingManager.AddInParameter(cmdClockingManager, "@SortExpression", DbType.String, objEmployeeEAL.SortExpression);
            dbClockingManager.AddInParameter(cmdClockingManager, "@SortDirection", DbType.String, objEmployeeEAL.SortDirection);
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);
            if (clsCheckDBNull.ToStr(objEmployeeEAL.AbsenceCodeList).Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@AbsenceCodeList", DbType.String, objEmployeeEAL.AbsenceCodeList);

            if (objEmployeeEAL.EmployeeStatus != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus);
            // EmployeeId is sent only when above zero; 0 leaves the result unrestricted to a
            // single employee as far as this call is concerned.
            if (objEmployeeEAL.EmployeeId > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeId", DbType.String, objEmployeeEAL.EmployeeId);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to return Employee based on EmployeeID
        /// </summary>
        /// <returns></returns>
        public DataTable SelectById(decimal EmployeeId, decimal UserIdRef)
        {
            // Create Database Class Object
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // Create command object from database class
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectCustomRecords");

            // Reuses Employee_SelectCustomRecords with only the employee id and the user, so none
            // of that procedure's other filters are sent. Only the first table of the result is
            // returned.
            dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeId", DbType.Decimal, EmployeeId);

            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return all Employee clocking data on the basis of starting and last index 
        /// in the database
        /// </summary>
        /// <returns>DataSet</returns>
        public DataSet SelectClockingDataWithEmployee(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // The paged clocking grid joined with employee data. PageIndex, PageRecord and
            // UserIdRef are always sent; the sort values and every filter are sent only when set.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectClockingData");

            dbClockingManager.AddInParameter(cmdClockingManager, "@PageIndex", DbType.Int32, objEmployeeEAL.PageIndex);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageRecord", DbType.Int32, objEmployeeEAL.PageRecord);

            // The sort values are compared with String.Empty without trimming, so a sort
            // expression made of spaces is still sent.
            if (objEmployeeEAL.SortExpression != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@SortExpression", DbType.String, objEmployeeEAL.SortExpression);
            if (objEmployeeEAL.SortDirection != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@SortDirection", DbType.String, objEmployeeEAL.SortDirection);

            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);
            // EmployeeSearchString is sent trimmed under the parameter name @Employee, as a single
            // free-text value.
            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeSearchString).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@Employee", DbType.String, objEmployeeEAL.EmployeeSearchString.Trim());
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);
            // Working rule, clocking version and period date are each optional: zero or less, or
            // DateTime.MinValue, leaves them out.
            if (objEmployeeEAL.WorkingRuleIDref > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRuleIDref", DbType.Decimal, objEmployeeEAL.WorkingRuleIDref);
            if (objEmployeeEAL.ClockingVersion > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@ClockingVersion", DbType.Int32, objEmployeeEAL.ClockingVersion);
            if (objEmployeeEAL.WorkingRulePeriodDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRulePeriodDate", DbType.DateTime, objEmployeeEAL.WorkingRulePeriodDate);

            if (objEmployeeEAL.EmployeeStatus != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus);

            // EmployeeId is sent under @EmployeeID only when above zero.
            if (objEmployeeEAL.EmployeeId > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeID", DbType.Int32, objEmployeeEAL.EmployeeId);



            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to return Employee clocking data with clocking type
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable SelectClockingData(clsEmployeeEAL objEmployeeEAL)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // A single-table clocking lookup in which all four filters are optional. An entity
            // with no id, date, version or clocking number therefore sends no parameters at all.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectClockingDataWithType");

            if (objEmployeeEAL.EmployeeId > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeId", DbType.Decimal, objEmployeeEAL.EmployeeId);
            if (objEmployeeEAL.ClockingDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@ClockingDate", DbType.DateTime, objEmployeeEAL.ClockingDate);
            if (objEmployeeEAL.ClockingVersion > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@ClockingVersion", DbType.Int32, objEmployeeEAL.ClockingVersion);
            // This parameter name has no @ prefix while the others in the method do; both forms
            // appear throughout the class.
            if (clsCheckDBNull.ToStr(objEmployeeEAL.ClockingNumber).Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "ClockingNumber", DbType.String, objEmployeeEAL.ClockingNumber.Trim());

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to delete an actual clocking record
        /// </summary>
        /// <param name="ActualClockingID">ActualClockingID</param>
        /// <returns>false if the record is in use, otherwise true</returns>
        public bool DeleteClockingData(string ActualClockingID)
        {
            // Create Database Class Object
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();

                // Deletes one actual clocking row, identified by a string id, and reports the
                // outcome as a Boolean.
                cmdClockingManager = dbClockingManager.GetStoredProcCommand("ActualClockings_Delete");
                dbClockingManager.AddInParameter(cmdClockingManager, "ActualClockingID", DbType.String, ActualClockingID);
                dbClockingManager.ExecuteNonQuery(cmdClockingManager);
                // true is returned whenever ExecuteNonQuery finishes without an exception. The
                // number of affected rows is not checked, so an id that matches nothing still
                // returns true.
                return true;
            }
            catch (SqlException ex)
            {

                // Error 547, a constraint conflict, becomes false, which tells the caller the
                // clocking is still referenced elsewhere.
                if (ex.Number == 547) //Foreign record generates  
                {
                    return false;
                }
                else
                {
                    // Any other SQL error is raised again to the caller, and the finally block
                    // disposes the command as the exception leaves the method.
                    throw ex;

                }
            }
            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

        /// <summary>
        /// Function to Insert Clocking details from Excel
        /// </summary>
        /// <returns>
        /// return ActualClockingID
        /// </returns>	
        public int InsertClockingDataBulk(clsEmployeeEAL objEmployeeEAL)
        {
            // Create Database Class Object
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();

                // Saves a batch of clockings for one employee. The employee id, clocking date and
                // clocking number go as scalar parameters, and the rows go as one XML string.
                cmdClockingManager = dbClockingManager.GetStoredProcCommand("ActualClockings_SaveBulk");

                //Add SP Parameter


                dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeIDref", DbType.Decimal, objEmployeeEAL.EmployeeId);
                dbClockingManager.AddInParameter(cmdClockingManager, "ClockingDateTime", DbType.DateTime, objEmployeeEAL.ClockingDate);
                // ClockingNumber is trimmed directly and sent with no blank check, so it must be
                // non-null.
                dbClockingManager.AddInParameter(cmdClockingManager, "ClockingNumber", DbType.String, objEmployeeEAL.ClockingNumber.Trim());

                // The clocking table is passed to the XML helper directly, without the Copy used
                // for the employee child tables in Insert and Update, and it must be non-null.
                dbClockingManager.AddInParameter(cmdClockingManager, "XMLClockingData", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtClockingData));

                // The scalar is converted with clsCheckDBNull.ToInt, giving an int, whereas the
                // employee saves return a decimal.
                return clsCheckDBNull.ToInt(dbClockingManager.ExecuteScalar(cmdClockingManager));
            }
            catch (Exception)
            {
                throw;
            }

            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

        /// <summary>
        /// Function to Insert Clocking details from Excel
        /// </summary>
        /// <returns>
        /// return LocalQuickAddClockingId
        /// </returns>	
        public int InsertClockingDataBulkQuickAdd(clsEmployeeEAL objEmployeeEAL)
        {
            // Create Database Class Object
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();

                // Takes the same parameters as InsertClockingDataBulk but runs the quick-add
                // procedure; the summary above describes its scalar as the
                // LocalQuickAddClockingId.
                cmdClockingManager = dbClockingManager.GetStoredProcCommand("ActualClockingsQuickAdd_SaveBulk");

                //Add SP Parameter


                dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeIDref", DbType.Decimal, objEmployeeEAL.EmployeeId);
                dbClockingManager.AddInParameter(cmdClockingManager, "ClockingDateTime", DbType.DateTime, objEmployeeEAL.ClockingDate);
                dbClockingManager.AddInParameter(cmdClockingManager, "ClockingNumber", DbType.String, objEmployeeEAL.ClockingNumber.Trim());

                dbClockingManager.AddInParameter(cmdClockingManager, "XMLClockingData", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtClockingData));

                return clsCheckDBNull.ToInt(dbClockingManager.ExecuteScalar(cmdClockingManager));
            }
            catch (Exception)
            {
                throw;
            }

            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

        /// <summary>
        /// Sends a whole imported employee table as XML, together with the employee limit and the
        /// creator, and returns every result set the import procedure produces.
        /// </summary>
        public DataSet ImportEmployeeListFile(DataTable dtClockingData, string isFromService, string strCreatedby, long NoOfEmployeeLimit)
        {
            // Create Database Class Object
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();

                cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_ImportDataFile");
                dbClockingManager.AddInParameter(cmdClockingManager, "NoOfEmployeeLimit", DbType.Int64, NoOfEmployeeLimit);
                // CreatedBy is sent as a string here, whereas Insert sends CreatedBy as a decimal.
                dbClockingManager.AddInParameter(cmdClockingManager, "CreatedBy", DbType.String, strCreatedby);
                dbClockingManager.AddInParameter(cmdClockingManager, "XMLClockingDataTable", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(dtClockingData.Copy()));
                // isFromService works as a presence flag. Any string that is not String.Empty,
                // even "false", sends IsFromService = true, and a null argument also passes this
                // test. Only an empty string leaves the parameter out.
                if (isFromService != string.Empty)
                {
                    dbClockingManager.AddInParameter(cmdClockingManager, "IsFromService", DbType.Boolean, true);
                }

                return dbClockingManager.ExecuteDataSet(cmdClockingManager);
            }
            catch (Exception)
            {
                throw;
            }

            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }


        /// <summary>
        /// Function to return Employee Categorywise Hours
        /// </summary>
        /// <returns></returns>
        public DataSet SelectCategorywiseHours(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // Returns hours per time category. The user is always sent, the employee and category
            // ids when non-zero, and each end of the date range separately when not
            // DateTime.MinValue, so a FromDate without a ToDate is allowed.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("EmployeeClockingCategories_Select");
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            if (objEmployeeEAL.EmployeeId != 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeIDref", DbType.Decimal, objEmployeeEAL.EmployeeId);

            if (objEmployeeEAL.TimeCategoryId != 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@TimeCategoryIDref", DbType.Decimal, objEmployeeEAL.TimeCategoryId);

            if (objEmployeeEAL.FromDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@FromDate", DbType.DateTime, objEmployeeEAL.FromDate);

            if (objEmployeeEAL.ToDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@ToDate", DbType.DateTime, objEmployeeEAL.ToDate);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        public DataTable SelectSummary(clsEmployeeEAL objEmployeeEAL, bool IsEnableRosterToRoll)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // The employee summary for a working-rule period. IsEnableRosterToRoll is always sent
            // as passed, so false goes through rather than being left out.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("EmployeeSummary_Select");

            if (objEmployeeEAL.EmployeeId != 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeIDref", DbType.Decimal, objEmployeeEAL.EmployeeId);

            if (objEmployeeEAL.WorkingRuleIDref > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRuleIDref", DbType.Decimal, objEmployeeEAL.WorkingRuleIDref);

            if (objEmployeeEAL.WorkingRulePeriodDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRulePeriodDate", DbType.DateTime, objEmployeeEAL.WorkingRulePeriodDate);

            dbClockingManager.AddInParameter(cmdClockingManager, "@IsEnableRosterToRoll", DbType.Boolean, IsEnableRosterToRoll);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }
        
        public DataTable RoleHours_SelectSummary(clsEmployeeEAL objEmployeeEAL, bool IsEnableRosterToRoll)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // Takes the same parameters and rules as SelectSummary, sent to the role-hours summary
            // procedure instead.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("EmployeeSummary_RoleHours_Select");

            if (objEmployeeEAL.EmployeeId != 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeIDref", DbType.Decimal, objEmployeeEAL.EmployeeId);

            if (objEmployeeEAL.WorkingRuleIDref > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRuleIDref", DbType.Decimal, objEmployeeEAL.WorkingRuleIDref);

            if (objEmployeeEAL.WorkingRulePeriodDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRulePeriodDate", DbType.DateTime, objEmployeeEAL.WorkingRulePeriodDate);

            dbClockingManager.AddInParameter(cmdClockingManager, "@IsEnableRosterToRoll", DbType.Boolean, IsEnableRosterToRoll);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }
        
        public DataTable SelectScheduleInfo(clsEmployeeEAL objEmployeeEAL)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // All three parameters are always sent; the entity's FromDate and ToDate are passed as
            // @StartDate and @EndDate.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_ScheduleInfo");

            dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeIDref", DbType.Decimal, objEmployeeEAL.EmployeeId);
            dbClockingManager.AddInParameter(cmdClockingManager, "@StartDate", DbType.DateTime, objEmployeeEAL.FromDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@EndDate", DbType.DateTime, objEmployeeEAL.ToDate);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return Employee Timesheet Summary
        /// </summary>
        /// <returns></returns>
        public DataSet SelectTimesheetSummary(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef, bool DisplayOnlyUnauthorisedTimesheet, int ClassificationID, decimal ClassificationValueIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectTimesheetSummary");
            // A CommandTimeout of 0 removes the ADO.NET time limit, so a long summary query waits
            // until the server finishes.
            cmdClockingManager.CommandTimeout = 0;

            dbClockingManager.AddInParameter(cmdClockingManager, "@PageIndex", DbType.Int32, objEmployeeEAL.PageIndex);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageRecord", DbType.Int32, objEmployeeEAL.PageRecord);

            // SortExpression and SortDirection are trimmed directly, so both must be non-null on
            // the entity; blank ones are left out.
            if (objEmployeeEAL.SortExpression.Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@SortExpression", DbType.String, objEmployeeEAL.SortExpression.Trim());
            if (objEmployeeEAL.SortDirection.Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@SortDirection", DbType.String, objEmployeeEAL.SortDirection.Trim());

            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);


            // WorkingRuleIDref is always sent, including when it is 0.
            dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRuleIDref", DbType.Decimal, objEmployeeEAL.WorkingRuleIDref);

            if (objEmployeeEAL.WorkingRulePeriodDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRulePeriodDate", DbType.DateTime, objEmployeeEAL.WorkingRulePeriodDate);

            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeSearchString).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@Employee", DbType.String, objEmployeeEAL.EmployeeSearchString.Trim());
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);


            // ClassificationID selects which hierarchy level the single ClassificationValueIdRef
            // filters on: 1 = company, 2 = branch, 3 = department, 4 = designation, 5 = grade. Any
            // other value (for example 0) adds no classification filter. A company or department
            // filter already set above is kept, as the procedure takes each parameter once.
            if (ClassificationID == 1 && objEmployeeEAL.CompanyIdRef <= 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 2)
                dbClockingManager.AddInParameter(cmdClockingManager, "@BranchIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 3 && objEmployeeEAL.DepartmentIdRef <= 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 4)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DesignationIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 5)
                dbClockingManager.AddInParameter(cmdClockingManager, "@GradeIdRef", DbType.Decimal, ClassificationValueIdRef);

            // A worked case for the classification block above: with DepartmentIdRef = 12 on the
            // entity, ClassificationID = 3 and a value of 40 sends only @DepartmentIdRef = 12.
            // ClassificationID = 2 with the same value sends both @DepartmentIdRef = 12 and
            // @BranchIdRef = 40. DisplayOnlyUnauthorisedTimesheet is always sent after that.
            dbClockingManager.AddInParameter(cmdClockingManager, "@DisplayOnlyUnauthorisedTimesheet", DbType.Boolean, DisplayOnlyUnauthorisedTimesheet);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to Approve Timsheet for Notification on Dshboard
        /// </summary>
        public DataTable ApproveUnApproveEmployeeTimesheet(decimal EmployeeTimeSheetID, bool IsApproved, DateTime WorkingRulePeriodDate, decimal WorkingRuleIDref)
        {
            // Approves or unapproves one timesheet and returns the first table the procedure
            // produces. The period date and the rule id are optional and are left out when they
            // are DateTime.MinValue or 0.
            Database dbCommonManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbCommonManager.GetStoredProcCommand("Employee_ApproveUnApproveEmployeeTimesheet");
            dbCommonManager.AddInParameter(cmdClockingManager, "@EmployeeTimeSheetID", DbType.Decimal, EmployeeTimeSheetID);
            dbCommonManager.AddInParameter(cmdClockingManager, "IsApproved", DbType.Boolean, IsApproved);
            if (WorkingRulePeriodDate != System.DateTime.MinValue)
            {
                dbCommonManager.AddInParameter(cmdClockingManager, "WorkingRulePeriodDate", DbType.DateTime, WorkingRulePeriodDate);
            }
            if (WorkingRuleIDref != 0)
            {
                dbCommonManager.AddInParameter(cmdClockingManager, "WorkingRuleIDref", DbType.Decimal, WorkingRuleIDref);
            }
            return dbCommonManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to calculate Employee Clocking
        /// </summary>
        /// <returns></returns>
        public DataTable CalculateClockingData(clsEmployeeEAL objEmployeeEAL)
        {
            Database dbCommonManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbCommonManager.GetStoredProcCommand("Clocking_Calculation");
            // CommandTimeout is counted in seconds, so 600000 lets the calculation run for nearly
            // seven days before ADO.NET stops waiting. The bulk variant below uses 0 instead.
            cmdClockingManager.CommandTimeout = 600000;

            if (objEmployeeEAL.WorkingRuleIDref > 0)
                dbCommonManager.AddInParameter(cmdClockingManager, "@WorkingRuleIDref", DbType.Decimal, objEmployeeEAL.WorkingRuleIDref);

            if (objEmployeeEAL.EmployeeId > 0)
                dbCommonManager.AddInParameter(cmdClockingManager, "@EmployeeIDref", DbType.Decimal, objEmployeeEAL.EmployeeId);

            // CalculationStartDate is held as a string. It is sent only when it is non-empty and
            // clsCheckDBNull.ToDateTime of it is not DateTime.MinValue, and even then the original
            // string is passed, not the converted date.
            if (objEmployeeEAL.CalculationStartDate != string.Empty && (TAClientCommon.clsCheckDBNull.ToDateTime(objEmployeeEAL.CalculationStartDate) != DateTime.MinValue))
                dbCommonManager.AddInParameter(cmdClockingManager, "@CalculationStartDate", DbType.String, objEmployeeEAL.CalculationStartDate);

            // IsSingleWorkingRule is sent only when it is not null, and then its value, true or
            // false, goes through.
            if (objEmployeeEAL.IsSingleWorkingRule != null)
                dbCommonManager.AddInParameter(cmdClockingManager, "@IsSingleWorkingRule", DbType.Boolean, objEmployeeEAL.IsSingleWorkingRule);

            return dbCommonManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to calculate Bulk Employee Clockings
        /// </summary>
        /// <returns></returns>
        public DataTable CalculateBulkClockingData(clsEmployeeEAL objEmployeeEAL)
        {
            Database dbCommonManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbCommonManager.GetStoredProcCommand("Clocking_BulkCalculation");
            // A CommandTimeout of 0 removes the client-side time limit for the bulk calculation.
            cmdClockingManager.CommandTimeout = 0;

            if (objEmployeeEAL.WorkingRuleIDref > 0)
                dbCommonManager.AddInParameter(cmdClockingManager, "@WorkingRuleIDref", DbType.Decimal, objEmployeeEAL.WorkingRuleIDref);

            if (objEmployeeEAL.EmployeeId > 0)
                dbCommonManager.AddInParameter(cmdClockingManager, "@EmployeeIDref", DbType.Decimal, objEmployeeEAL.EmployeeId);


            // Each end of the bulk window is sent only when clsCheckDBNull.ToDateTime of the
            // stored value is not DateTime.MinValue; the stored value itself is then passed as
            // DbType.DateTime.
            if ((TAClientCommon.clsCheckDBNull.ToDateTime(objEmployeeEAL.BulkCalculationStartDate) != DateTime.MinValue))
                dbCommonManager.AddInParameter(cmdClockingManager, "@BulkCalculationStartDate", DbType.DateTime, objEmployeeEAL.BulkCalculationStartDate);

            if ((TAClientCommon.clsCheckDBNull.ToDateTime(objEmployeeEAL.BulkCalculationEndDate) != DateTime.MinValue))
                dbCommonManager.AddInParameter(cmdClockingManager, "@BulkCalculationEndDate", DbType.DateTime, objEmployeeEAL.BulkCalculationEndDate);

            if (objEmployeeEAL.IsSingleWorkingRule != null)
                dbCommonManager.AddInParameter(cmdClockingManager, "@IsSingleWorkingRule", DbType.Boolean, objEmployeeEAL.IsSingleWorkingRule);

            return dbCommonManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return Dashboard Summary Data
        /// </summary>
        /// <returns></returns>
        public DataTable SelectDashboardSummaryData(decimal EmployeeIdref, decimal WorkingRuleIDref, DateTime PeriodStartDate, decimal UserIdRef)
        {
            // Dashboard figures for one working-rule period. The user, the rule and the period
            // start are always sent, and EmployeeIdref only when above zero.
            Database dbCommonManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbCommonManager.GetStoredProcCommand("Employee_SelectDashboardSummaryData");

            dbCommonManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            if (EmployeeIdref > 0)
                dbCommonManager.AddInParameter(cmdClockingManager, "@EmployeeIDref", DbType.Decimal, EmployeeIdref);

            dbCommonManager.AddInParameter(cmdClockingManager, "@WorkingRuleIDref", DbType.Decimal, WorkingRuleIDref);

            dbCommonManager.AddInParameter(cmdClockingManager, "@PeriodStartDate", DbType.DateTime, PeriodStartDate);
            return dbCommonManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return Dashboard Summary Data filtered by classification
        /// </summary>
        /// <returns></returns>
        public DataTable SelectDashboardSummaryData(decimal EmployeeIdref, decimal WorkingRuleIDref, DateTime PeriodStartDate, int ClassificationID, decimal ClassificationValueIdRef, decimal UserIdRef)
        {
            Database dbCommonManager = DatabaseFactory.CreateDatabase();
            // This overload runs a separate procedure and first adds one hierarchy filter:
            // ClassificationID 1 to 5 applies ClassificationValueIdRef to company, branch,
            // department, designation or grade, and any other value adds none. It takes no entity,
            // so no earlier company or department value can collide with the one chosen here.
            DbCommand cmdClockingManager = dbCommonManager.GetStoredProcCommand("Employee_SelectDashboardSummaryData1");

            if (ClassificationID == 1)
                dbCommonManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 2)
                dbCommonManager.AddInParameter(cmdClockingManager, "@BranchIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 3)
                dbCommonManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 4)
                dbCommonManager.AddInParameter(cmdClockingManager, "@DesignationIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 5)
                dbCommonManager.AddInParameter(cmdClockingManager, "@GradeIdRef", DbType.Decimal, ClassificationValueIdRef);


            dbCommonManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            if (EmployeeIdref > 0)
                dbCommonManager.AddInParameter(cmdClockingManager, "@EmployeeIDref", DbType.Decimal, EmployeeIdref);

            dbCommonManager.AddInParameter(cmdClockingManager, "@WorkingRuleIDref", DbType.Decimal, WorkingRuleIDref);

            dbCommonManager.AddInParameter(cmdClockingManager, "@PeriodStartDate", DbType.DateTime, PeriodStartDate);
            return dbCommonManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return Employee SelectWhoIsClockedIn
        /// </summary>
        /// <returns></returns>
        public DataSet SelectWhoIsClockedIn(int PageIndex, int PageRecord, string SortExpression, string SortDirection, clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbCommonManager = DatabaseFactory.CreateDatabase();
            // The grid of who is clocked in. The current date comes from DateTime.Now on the
            // application server and is sent as DbType.Date, so only the day is passed, not the
            // time.
            DbCommand cmdClockingManager = dbCommonManager.GetStoredProcCommand("Employee_SelectWhoIsClockedIn");
            dbCommonManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);
            dbCommonManager.AddInParameter(cmdClockingManager, "@PageIndex", DbType.Int32, PageIndex);
            dbCommonManager.AddInParameter(cmdClockingManager, "@PageRecord", DbType.String, PageRecord);
            // The sort arguments are trimmed directly, so they must be non-null; blank ones are
            // left out.
            if (SortExpression.Trim() != "")
                dbCommonManager.AddInParameter(cmdClockingManager, "@SortExpression", DbType.String, SortExpression.Trim());
            if (SortDirection.Trim() != "")
                dbCommonManager.AddInParameter(cmdClockingManager, "@SortDirection", DbType.String, SortDirection.Trim());

            dbCommonManager.AddInParameter(cmdClockingManager, "@CurrentDate", DbType.Date, DateTime.Now);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbCommonManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);

            return dbCommonManager.ExecuteDataSet(cmdClockingManager);
        }


        /// <summary>
        /// Function to return all EmployeeWarnings Custom Records
        /// </summary>
        /// <returns></returns>
        public DataSet SelectEmployeeWarningsCustomRecords(clsEmployeeEAL objEmployeeEAL, bool DisplayOnlyClockingErrors, decimal UserIdRef, int ClassificationID, decimal ClassificationValueIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // A paged list of warnings. DisplayOnlyClockingErrors, WorkingRuleIdRef and the period
            // start are always sent; the period start goes as DbType.Date, so its time of day is
            // dropped.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("EmployeeWarnings_SelectCustomRecords");

            dbClockingManager.AddInParameter(cmdClockingManager, "@PageIndex", DbType.Int32, objEmployeeEAL.PageIndex);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageRecord", DbType.Int32, objEmployeeEAL.PageRecord);

            if (objEmployeeEAL.SortExpression.Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@SortExpression", DbType.String, objEmployeeEAL.SortExpression.Trim());
            if (objEmployeeEAL.SortDirection.Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@SortDirection", DbType.String, objEmployeeEAL.SortDirection.Trim());

            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            dbClockingManager.AddInParameter(cmdClockingManager, "@DisplayOnlyClockingErrors", DbType.Boolean, DisplayOnlyClockingErrors);

            if (objEmployeeEAL.EmployeeId > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeIDref", DbType.Decimal, objEmployeeEAL.EmployeeId);

            dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRuleIdRef", DbType.Decimal, objEmployeeEAL.WorkingRuleIDref);

            dbClockingManager.AddInParameter(cmdClockingManager, "@PeriodStartDate", DbType.Date, objEmployeeEAL.WorkingRulePeriodDate);

            // Uses the same five-way classification switch as the dashboard overload. This method
            // adds no company or department from the entity, so the switch needs no guard.
            if (ClassificationID == 1)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 2)
                dbClockingManager.AddInParameter(cmdClockingManager, "@BranchIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 3)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 4)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DesignationIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 5)
                dbClockingManager.AddInParameter(cmdClockingManager, "@GradeIdRef", DbType.Decimal, ClassificationValueIdRef);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to return all EmployeeLeaveRequests Custom Records
        /// </summary>
        /// <returns></returns>
        public DataSet SelectEmployeeLeaveRequestsCustomRecords(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef, int ClassificationID, decimal ClassificationValueIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // A paged list of leave requests. Status, employee and each end of the date range are
            // optional, and the classification switch can narrow the list to one hierarchy value.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("EmployeeLeaveRequests_SelectCustomRecords");

            dbClockingManager.AddInParameter(cmdClockingManager, "@PageIndex", DbType.Int32, objEmployeeEAL.PageIndex);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageRecord", DbType.Int32, objEmployeeEAL.PageRecord);

            if (objEmployeeEAL.SortExpression.Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@SortExpression", DbType.String, objEmployeeEAL.SortExpression.Trim());
            if (objEmployeeEAL.SortDirection.Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@SortDirection", DbType.String, objEmployeeEAL.SortDirection.Trim());

            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            // A Status of 0 or less sends no status filter.
            if (objEmployeeEAL.Status > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@Status", DbType.Int32, objEmployeeEAL.Status);

            if (objEmployeeEAL.EmployeeId > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeIDref", DbType.Decimal, objEmployeeEAL.EmployeeId);

            if (objEmployeeEAL.FromDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@FromDate", DbType.DateTime, objEmployeeEAL.FromDate);

            if (objEmployeeEAL.ToDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@ToDate", DbType.DateTime, objEmployeeEAL.ToDate);

            if (ClassificationID == 1)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 2)
                dbClockingManager.AddInParameter(cmdClockingManager, "@BranchIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 3)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 4)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DesignationIdRef", DbType.Decimal, ClassificationValueIdRef);
            else if (ClassificationID == 5)
                dbClockingManager.AddInParameter(cmdClockingManager, "@GradeIdRef", DbType.Decimal, ClassificationValueIdRef);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to return for EmployeeLeave By EmployeeID and StartDate and EndDate
        /// </summary>
        /// <returns></returns>
        public DataSet EmployeeLeaveSelectByEmployeeIDAndDateRange(decimal EmployeeIDRef, DateTime StartDate, DateTime EndDate)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // All three values are always sent, and no check is made that StartDate is earlier
            // than EndDate.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("EmployeeLeaveSelectByEmployeeIDAndDateRange");

            dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeIDRef", DbType.Decimal, EmployeeIDRef);
            dbClockingManager.AddInParameter(cmdClockingManager, "@StartDate", DbType.DateTime, StartDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@EndDate", DbType.DateTime, EndDate);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }


        /// <summary>
        /// Function to return LeaveTotal By Employee ID list.
        /// </summary>
        /// <returns></returns>
        public DataTable SelectLeaveTotalByEmployeeIdList(string EmployeeIDList, DateTime StartDate, DateTime EndDate, string CurrentBookingHours)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("EmployeeLeaves_SelectByEmployeeIdList");

            // The employee id list is passed unchanged as a single string.
            dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeIDList", DbType.String, EmployeeIDList);
            dbClockingManager.AddInParameter(cmdClockingManager, "@StartDate", DbType.DateTime, StartDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@EndDate", DbType.DateTime, EndDate);
            // CurrentBookingHours is a string that is sent, typed as DbType.DateTime, only when
            // not blank. Trim is called on it directly, so it must be non-null.
            if (CurrentBookingHours.Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@CurrentBookingHours", DbType.DateTime, CurrentBookingHours);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return Leave Entitlement Periods By Employee Id
        /// </summary>
        /// <returns></returns>
        public DataTable SelectLeaveEntitlementPeriodsByEmployeeId(clsEmployeeEAL objEmployeeEAL)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // Returns the leave entitlement periods for one employee; EmployeeLeaveID narrows the
            // result to one leave record when it is above zero.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectLeaveEntitlementPeriodsByEmployeeId");

            dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeId", DbType.Decimal, objEmployeeEAL.EmployeeId);

            if (objEmployeeEAL.EmployeeLeaveID > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeLeaveID", DbType.Decimal, objEmployeeEAL.EmployeeLeaveID);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to validate Employee Limit
        /// </summary>
        /// <returns></returns>
        public string ValidateEmployeeLimit()
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // Takes no parameters. The scalar result is converted to a string with
            // clsCheckDBNull.ToStr and returned for the caller to interpret.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_ValidateEmployeeLimit");

            return clsCheckDBNull.ToStr(dbClockingManager.ExecuteScalar(cmdClockingManager));
        }


        #region SelectForReport
        public DataSet SelectForReport(decimal UserIdRef, string EmployeeCode, int CompanyIDRef, int DepartmentIDRef, string EmployeeStatus, string ClockingNumber)
        {
            // Create Database Class Object
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // Create command object from database class
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("spReport_SelectEmployees");
            cmdClockingManager.CommandTimeout = 0; // 0 = infinite

            // UserIdRef is always sent, and each filter argument only when set. The text arguments
            // are trimmed directly, so EmployeeCode, EmployeeStatus and ClockingNumber must be
            // non-null.
            dbClockingManager.AddInParameter(cmdClockingManager, "UserIdRef", DbType.Decimal, UserIdRef);
            if (EmployeeCode.Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeCode", DbType.String, EmployeeCode.Trim());
            if (CompanyIDRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "CompanyIDRef", DbType.Int32, CompanyIDRef);
            if (DepartmentIDRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "DepartmentIDRef", DbType.String, DepartmentIDRef);
            if (EmployeeStatus.Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeStatus", DbType.String, EmployeeStatus.Trim());
            if (ClockingNumber.Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "ClockingNumber", DbType.String, ClockingNumber.Trim());

            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to return all Clocking Error Records
        /// </summary>
        /// <returns>Dataset contaning desired table</returns>
        public DataSet SelectErrorReport(decimal UserIdRef, DateTime FromDate, DateTime ToDate, int CompanyIDRef, int DepartmentIDRef)
        {
            // Create Database Class Object
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // Create command object from database class
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("spReport_SelectClockingErrors");
            cmdClockingManager.CommandTimeout = 0; // 0 = infinite

            // The clocking error report. Each end of the date range and the company and department
            // ids are separate optional filters.
            dbClockingManager.AddInParameter(cmdClockingManager, "UserIdRef", DbType.Decimal, UserIdRef);

            if (FromDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "FromDate", DbType.DateTime, FromDate);
            if (ToDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "ToDate", DbType.DateTime, ToDate);
            if (CompanyIDRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "CompanyIDRef", DbType.Int32, CompanyIDRef);
            if (DepartmentIDRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "DepartmentIDRef", DbType.Int32, DepartmentIDRef);


            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to return all EmployeeWarning Records as per Employee selection
        /// </summary>
        /// <returns>Dataset contaning desired table</returns>
        public DataSet SelectEmployeeWarning(decimal UserIdRef, string EmployeeSearchString, DateTime FromDate, DateTime ToDate, string strWarningIDs, int CompanyIDRef, int DepartmentIDRef)
        {
            // Create Database Class Object
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // Create command object from database class
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("spReport_SelectEmployeeWarnings");
            cmdClockingManager.CommandTimeout = 0; // 0 = infinite

            dbClockingManager.AddInParameter(cmdClockingManager, "UserIdRef", DbType.Decimal, UserIdRef);

            // The search string and the warning id list are compared with String.Empty without
            // trimming and sent untrimmed, so spaces count as a value. strWarningIDs carries all
            // the chosen warnings in one string.
            if (EmployeeSearchString != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "Employee", DbType.String, EmployeeSearchString);
            if (FromDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "FromDate", DbType.DateTime, FromDate);
            if (ToDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "ToDate", DbType.DateTime, ToDate);

            if (strWarningIDs != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "WarningIDs", DbType.String, strWarningIDs);
            if (CompanyIDRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "CompanyIDRef", DbType.Int32, CompanyIDRef);
            if (DepartmentIDRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "DepartmentIDRef", DbType.Int32, DepartmentIDRef);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to return Sage Payroll employee
        /// </summary>
        /// <returns>Dataset contaning desired table</returns>
        public DataSet SelectSagePayrollDetails(int PageIndex, int PageRecord, string SortExpression, string SortDirection, decimal UserIdRef, clsEmployeeEAL objEmployeeEAL)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SagePayrollDetails");
            // Sends user, paging, sorting, both dates, the search string and CategoriesList on
            // every call, even when they are empty; only company and department are conditional.
            // The dates go as DbType.Date, so their time of day is dropped.
            cmdClockingManager.CommandTimeout = 0;

            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            dbClockingManager.AddInParameter(cmdClockingManager, "@PageIndex", DbType.Int32, PageIndex);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageRecord", DbType.String, PageRecord);
            dbClockingManager.AddInParameter(cmdClockingManager, "@SortExpression", DbType.String, SortExpression);
            dbClockingManager.AddInParameter(cmdClockingManager, "@SortDirection", DbType.String, SortDirection);

            dbClockingManager.AddInParameter(cmdClockingManager, "@fromDate", DbType.Date, objEmployeeEAL.FromDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@toDate", DbType.Date, objEmployeeEAL.ToDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@Employee", DbType.String, objEmployeeEAL.EmployeeSearchString);

            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);


            dbClockingManager.AddInParameter(cmdClockingManager, "@CategoriesList", DbType.String, objEmployeeEAL.CategoriesList);
            
            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }


        /// <summary>
        /// Function to return all Employee Timesheet Summary Report
        /// </summary>
        public DataTable SelectTimesheetSummaryReport(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef, bool DisplayOnlyUnauthorisedTimesheet)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // The report form of the timesheet summary, with no paging or classification. The rule
            // id, the user and the unauthorised-only flag are always sent; the other values only
            // when set.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("spReport_SelectTimesheetSummary");
            cmdClockingManager.CommandTimeout = 0;

            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRuleIDref", DbType.Decimal, objEmployeeEAL.WorkingRuleIDref);

            if (objEmployeeEAL.WorkingRulePeriodDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRulePeriodDate", DbType.DateTime, objEmployeeEAL.WorkingRulePeriodDate);
            if (objEmployeeEAL.EmployeeStatus != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus);
            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeSearchString).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@Employee", DbType.String, objEmployeeEAL.EmployeeSearchString.Trim());
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);
            dbClockingManager.AddInParameter(cmdClockingManager, "@DisplayOnlyUnauthorisedTimesheet", DbType.Boolean, DisplayOnlyUnauthorisedTimesheet);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return all Employee Timesheet Summary Report
        /// </summary>
        public DataTable SelectTimesheetReport(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // A timesheet report over a date range. fromDate and toDate are always sent as
            // DbType.Date, and status is sent unless it is exactly empty.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("spReport_TimesheetSummary");
            cmdClockingManager.CommandTimeout = 0;
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeSearchString).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@Employee", DbType.String, objEmployeeEAL.EmployeeSearchString.Trim());
            if (objEmployeeEAL.EmployeeStatus != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus);
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);
            dbClockingManager.AddInParameter(cmdClockingManager, "@fromDate", DbType.Date, objEmployeeEAL.FromDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@toDate", DbType.Date, objEmployeeEAL.ToDate);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }


        /// <summary>
        /// Function to return Employee Timesheet Report with Classification
        /// </summary>
        public DataTable SelectEmployeeTimesheetWithClassification(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("spReport_EmployeeTimesheetWithClassification");
            cmdClockingManager.CommandTimeout = 0;
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeSearchString).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@Employee", DbType.String, objEmployeeEAL.EmployeeSearchString.Trim());

            // ClassificationTypeName is sent only when it is none of the four listed "All ..."
            // names, so choosing one of those means no name filter. The name is trimmed through
            // ToStr both for the test and for the value that is sent.
            if (clsCheckDBNull.ToStr(objEmployeeEAL.ClassificationTypeName).Trim() != "All Branch" && clsCheckDBNull.ToStr(objEmployeeEAL.ClassificationTypeName).Trim() != "All Department" && clsCheckDBNull.ToStr(objEmployeeEAL.ClassificationTypeName).Trim() != "All Designation" && clsCheckDBNull.ToStr(objEmployeeEAL.ClassificationTypeName).Trim() != "All Grade")
                dbClockingManager.AddInParameter(cmdClockingManager, "@ClassificationTypeName", DbType.String, clsCheckDBNull.ToStr(objEmployeeEAL.ClassificationTypeName).Trim());

            if (objEmployeeEAL.EmployeeStatus != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus);
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);
           
            // GroupBy is sent as a decimal when above zero; zero or less sends nothing.
            if (objEmployeeEAL.GroupBy > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@GroupBy", DbType.Decimal, objEmployeeEAL.GroupBy);


            dbClockingManager.AddInParameter(cmdClockingManager, "@fromDate", DbType.Date, objEmployeeEAL.FromDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@toDate", DbType.Date, objEmployeeEAL.ToDate);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        public DataTable FillDropDownBasedOnClassificationType(int ClassificationType, int Company)
        {

            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // Lists the choices for one classification type within a company. Both values are
            // always sent, and ClassificationType goes as a 16-bit integer, so it must fit that
            // range.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("sp_FillDropDownBasedOnClassificationType");

            dbClockingManager.AddInParameter(cmdClockingManager, "@ClassificationType", DbType.Int16, ClassificationType);
            dbClockingManager.AddInParameter(cmdClockingManager, "@Company", DbType.Int32, Company);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return Timesheet Summary Report of manually adjusted clockings
        /// </summary>
        public DataTable SelectTimesheetReport_ManuallyAdjustedClockings(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // Uses the same filters as SelectTimesheetReport minus the status filter, run against
            // the manually adjusted clockings report procedure.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("spReport_TimesheetSummaryManuallyAdjustedClockings");
            cmdClockingManager.CommandTimeout = 0;
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeSearchString).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@Employee", DbType.String, objEmployeeEAL.EmployeeSearchString.Trim());
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);
            dbClockingManager.AddInParameter(cmdClockingManager, "@fromDate", DbType.Date, objEmployeeEAL.FromDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@toDate", DbType.Date, objEmployeeEAL.ToDate);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return all Employee Timesheet Summary Report Record
        /// </summary>
        public DataTable SelectEmployeeTimesheetSummaryReport(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("spReport_EmployeeTimesheetSummary");
            cmdClockingManager.CommandTimeout = 0;
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);

            dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRuleIDref", DbType.Decimal, objEmployeeEAL.WorkingRuleIDref);

            if (objEmployeeEAL.WorkingRulePeriodDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@WorkingRulePeriodDate", DbType.DateTime, objEmployeeEAL.WorkingRulePeriodDate);
            if (objEmployeeEAL.EmployeeStatus != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeStatus", DbType.String, objEmployeeEAL.EmployeeStatus);
            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeSearchString).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@Employee", DbType.String, objEmployeeEAL.EmployeeSearchString.Trim());
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);
            // SortBy is always sent as a 16-bit integer chosen by the caller, including when it is
            // 0.
            dbClockingManager.AddInParameter(cmdClockingManager, "@SortBy", DbType.Int16, objEmployeeEAL.SortBy);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return all Leave Report Records
        /// </summary>
        public DataTable SelectLeaveReport(clsEmployeeEAL objEmployeeEAL, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("spReport_SelectLeaveReport");
            cmdClockingManager.CommandTimeout = 0;

            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);
            // FromDate and ToDate are always sent, even when they are DateTime.MinValue.
            dbClockingManager.AddInParameter(cmdClockingManager, "@FromDate", DbType.DateTime, objEmployeeEAL.FromDate);
            dbClockingManager.AddInParameter(cmdClockingManager, "@ToDate", DbType.DateTime, objEmployeeEAL.ToDate);
            if (clsCheckDBNull.ToStr(objEmployeeEAL.EmployeeSearchString).Trim() != "")
                dbClockingManager.AddInParameter(cmdClockingManager, "@Employee", DbType.String, objEmployeeEAL.EmployeeSearchString.Trim());
            if (objEmployeeEAL.CompanyIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@CompanyIdRef", DbType.Decimal, objEmployeeEAL.CompanyIdRef);
            if (objEmployeeEAL.DepartmentIdRef > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@DepartmentIdRef", DbType.Decimal, objEmployeeEAL.DepartmentIdRef);

            if (TAClientCommon.clsCheckDBNull.ToStr(objEmployeeEAL.AbsenceCodeList).Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@AbsenceCodeList", DbType.String, objEmployeeEAL.AbsenceCodeList);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return all Leave Summary Report Records
        /// </summary>
        public DataTable SelectLeaveSummaryReport(clsEmployeeEAL objEmployeeEAL, bool ShowCurrentQuarterData, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("spReport_SelectLeaveSummary");
            cmdClockingManager.CommandTimeout = 0;
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);
            // ShowCurrentQuarterData and the current date are always sent. The date comes from
            // DateTime.Now on the application server and is cut down to the day by DbType.Date.
            dbClockingManager.AddInParameter(cmdClockingManager, "@ShowCurrentQuarterData", DbType.Boolean, ShowCurrentQuarterData);
            if (objEmployeeEAL.EmployeeId > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeId", DbType.Decimal, objEmployeeEAL.EmployeeId);
            if (objEmployeeEAL.EmployeeLeaveID > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeLeaveID", DbType.Decimal, objEmployeeEAL.EmployeeLeaveID);
            dbClockingManager.AddInParameter(cmdClockingManager, "@CurrentDate", DbType.Date, DateTime.Now);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// Function to return all Leave Summary Report Records sub table(first table)
        /// </summary>

        public DataTable SelectLeaveSummarySubReport(clsEmployeeEAL objEmployeeEAL, bool ShowCurrentQuarterData, decimal UserIdRef)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            // Takes the same parameters as SelectLeaveSummaryReport, sent to the sub-report
            // procedure.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("spReport_SelectLeaveSummary_Sub");
            cmdClockingManager.CommandTimeout = 0;
            dbClockingManager.AddInParameter(cmdClockingManager, "@UserIdRef", DbType.Decimal, UserIdRef);
            dbClockingManager.AddInParameter(cmdClockingManager, "@ShowCurrentQuarterData", DbType.Boolean, ShowCurrentQuarterData);
            if (objEmployeeEAL.EmployeeId > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeId", DbType.Decimal, objEmployeeEAL.EmployeeId);
            if (objEmployeeEAL.EmployeeLeaveID > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeLeaveID", DbType.Decimal, objEmployeeEAL.EmployeeLeaveID);
            dbClockingManager.AddInParameter(cmdClockingManager, "@CurrentDate", DbType.Date, DateTime.Now);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }
        #endregion

        #region Temporary 06-Oct-2014


        /// <summary>
        /// This function is used to use a Date function
        /// Parameter : dtDate - Date
        /// </summary>
        /// <returns></returns>
        public DataTable SelectDateInDate(DateTime dtDate)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // The three Temp_Date methods each send one @dtDate value but type it differently: a
            // DateTime as DbType.DateTime, a string as DbType.DateTime, and a string as
            // DbType.String. In the last two, the string is converted by the provider or the
            // server rather than by this code.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Temp_Date");
            dbClockingManager.AddInParameter(cmdClockingManager, "@dtDate", DbType.DateTime, dtDate);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// This function is used to use a Date function
        /// Parameter : dtDate - Date
        /// </summary>
        /// <returns></returns>
        public DataTable SelectDateInString(string dtDate)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Temp_Date");
            dbClockingManager.AddInParameter(cmdClockingManager, "@dtDate", DbType.DateTime, dtDate);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }

        /// <summary>
        /// This function is used to use a Date function
        /// Parameter : dtDate - Date
        /// </summary>
        /// <returns></returns>
        public DataTable SelectDateInString2(string dtDate)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Temp_Date");
            dbClockingManager.AddInParameter(cmdClockingManager, "@dtDate", DbType.String, dtDate);

            return dbClockingManager.ExecuteDataSet(cmdClockingManager).Tables[0];
        }
        #endregion

        #region stored procedure UpdteActualClockings for Default Calculation
        public void UpdteActualClockings(decimal employeeIDRef, DateTime clockingDateTime)
        {
            // Create Database Class Object
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;

            dbClockingManager = DatabaseFactory.CreateDatabase();
            // Runs the actual-clockings update for one employee and clocking time. There is no
            // result, no try block and no cleanup, so errors go straight to the caller.
            cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_UpdteActualClockings");
            dbClockingManager.AddInParameter(cmdClockingManager, "EmployeeIDRef", DbType.Decimal, employeeIDRef);
            dbClockingManager.AddInParameter(cmdClockingManager, "ClockingDateTime", DbType.DateTime, clockingDateTime);
            dbClockingManager.ExecuteNonQuery(cmdClockingManager);
        }
        #endregion        
        
        #region GenerateEmployeeLeaveEntitlement
        public void GenerateEmployeeLeaveEntitlement()
        {
            // Create Database Class Object
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // Create command object from database class
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("EmployeeLeaveEntitlement_Generate");

            // Generates leave entitlements with no parameters and no result, so which employees
            // and periods are covered is decided entirely by the procedure.
            dbClockingManager.ExecuteNonQuery(cmdClockingManager);
        }
        #endregion

        #region New Methods

        public DataSet SelectAll()
        {

            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // Returns every result set of Employee_SelectAll; no filter and no user id is sent.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_SelectAll");
            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }
        #endregion


        public int SelectEmployeeByDeviceAccess(clsEmployeeEAL objEmployeeEAL)
        {
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();

                cmdClockingManager = dbClockingManager.GetStoredProcCommand("EmployeeDeviceConfiguration_Select");


                // This lookup reads EmployeeIDref and ClockingDeviceConfigIDref from the entity,
                // not EmployeeId.
                dbClockingManager.AddInParameter(cmdClockingManager, "@EmployeeIDref", DbType.Decimal, objEmployeeEAL.EmployeeIDref);
                dbClockingManager.AddInParameter(cmdClockingManager, "@ClockingDeviceConfigIDref", DbType.Decimal, objEmployeeEAL.ClockingDeviceConfigIDref);

                // Convert.ToInt32 turns a null scalar, which is what ExecuteScalar returns when
                // there are no rows, into 0, but a DBNull value would raise InvalidCastException.
                return Convert.ToInt32(dbClockingManager.ExecuteScalar(cmdClockingManager));
            }
            catch (Exception)
            {
                throw;
            }

            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

        public void ScheduleReportEmailInsert(clsEmployeeEAL objEmployeeEAL)
        {
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();
                // Creates an email schedule for a report. Name, report, start, interval, send time
                // and recipients are always sent; the end date only when set; and the report
                // parameters, as XML, only when the table has rows.
                cmdClockingManager = dbClockingManager.GetStoredProcCommand("ScheduleReportEmail_Insert");

                dbClockingManager.AddInParameter(cmdClockingManager, "ScheduleName", DbType.String, objEmployeeEAL.ScheduleName);
                dbClockingManager.AddInParameter(cmdClockingManager, "Report", DbType.Int16, objEmployeeEAL.Report);
                dbClockingManager.AddInParameter(cmdClockingManager, "ScheduleStartDate", DbType.DateTime, objEmployeeEAL.ScheduleStartDate);
                // A ScheduleEndDate of DateTime.MinValue sends no end date parameter.
                if (objEmployeeEAL.ScheduleEndDate != DateTime.MinValue)
                    dbClockingManager.AddInParameter(cmdClockingManager, "ScheduleEndDate", DbType.DateTime, objEmployeeEAL.ScheduleEndDate);

                dbClockingManager.AddInParameter(cmdClockingManager, "EmailSendDuration", DbType.Int16, objEmployeeEAL.EmailSendDuration);
                dbClockingManager.AddInParameter(cmdClockingManager, "EmailSendTime", DbType.String, objEmployeeEAL.EmailSendTime);
                dbClockingManager.AddInParameter(cmdClockingManager, "EmailRecipient", DbType.String, objEmployeeEAL.EmailRecipient);

                // A null or empty parameters table sends no XMLReportParameters at all. Otherwise
                // a copy of the table is serialised, so the caller's table is left untouched.
                if (objEmployeeEAL.dtReportParameters != null && objEmployeeEAL.dtReportParameters.Rows.Count > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "XMLReportParameters", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtReportParameters.Copy()));

                dbClockingManager.ExecuteNonQuery(cmdClockingManager);
            }
            catch (Exception)
            {
                throw;
            }

            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

        public decimal ScheduleReportEmailUpdate(clsEmployeeEAL objEmployeeEAL, DateTime LastMailSendTime)
        {
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();

                // A partial update keyed by ScheduleReportID. Every other field is sent only when
                // set, so a field left empty, zero or DateTime.MinValue is not passed to the
                // procedure at all.
                cmdClockingManager = dbClockingManager.GetStoredProcCommand("ScheduleReportEmail_Update");

                dbClockingManager.AddInParameter(cmdClockingManager, "ScheduleReportID", DbType.Decimal, objEmployeeEAL.ScheduleReportID);
                if (objEmployeeEAL.ScheduleName != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "ScheduleName", DbType.String, objEmployeeEAL.ScheduleName);
                if (objEmployeeEAL.Report > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "Report", DbType.Int16, objEmployeeEAL.Report);
                if (objEmployeeEAL.ScheduleStartDate != DateTime.MinValue)
                    dbClockingManager.AddInParameter(cmdClockingManager, "ScheduleStartDate", DbType.DateTime, objEmployeeEAL.ScheduleStartDate);
                if (objEmployeeEAL.ScheduleEndDate != DateTime.MinValue)
                    dbClockingManager.AddInParameter(cmdClockingManager, "ScheduleEndDate", DbType.DateTime, objEmployeeEAL.ScheduleEndDate);
                if (objEmployeeEAL.EmailSendDuration > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "EmailSendDuration", DbType.Int16, objEmployeeEAL.EmailSendDuration);
                if (objEmployeeEAL.EmailSendTime != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "EmailSendTime", DbType.String, objEmployeeEAL.EmailSendTime);
                if (objEmployeeEAL.EmailRecipient != string.Empty)
                    dbClockingManager.AddInParameter(cmdClockingManager, "EmailRecipient", DbType.String, objEmployeeEAL.EmailRecipient);

                // IsScheduleReportSend is sent only when true. False is never sent, so this method
                // cannot pass an explicit false for it.
                if (objEmployeeEAL.IsScheduleReportSend == true)
                    dbClockingManager.AddInParameter(cmdClockingManager, "IsScheduleReportSend", DbType.Boolean, objEmployeeEAL.IsScheduleReportSend);
                // LastMailSendTime arrives as a separate argument rather than on the entity;
                // DateTime.MinValue leaves it out.
                if (LastMailSendTime != DateTime.MinValue)
                    dbClockingManager.AddInParameter(cmdClockingManager, "LastMailSendTime", DbType.DateTime, LastMailSendTime);
                if (objEmployeeEAL.dtReportParameters != null && objEmployeeEAL.dtReportParameters.Rows.Count > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "XMLReportParameters", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(objEmployeeEAL.dtReportParameters.Copy()));


                // The scalar result is converted with clsCheckDBNull.ToDecimal.
                return clsCheckDBNull.ToDecimal(dbClockingManager.ExecuteScalar(cmdClockingManager));
            }
            catch (Exception)
            {
                throw;
            }

            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

        public DataSet SelectScheduleReports(clsEmployeeEAL objEmployeeEAL)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("ScheduleReports_Select");

            dbClockingManager.AddInParameter(cmdClockingManager, "@PageIndex", DbType.Int32, objEmployeeEAL.PageIndex);
            dbClockingManager.AddInParameter(cmdClockingManager, "@PageRecord", DbType.Int32, objEmployeeEAL.PageRecord);

            // The sort values and ScheduleName are trimmed directly, so all three must be
            // non-null. ScheduleName is tested after trimming but sent untrimmed.
            if (objEmployeeEAL.SortExpression.Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@SortExpression", DbType.String, objEmployeeEAL.SortExpression.Trim());
            if (objEmployeeEAL.SortDirection.Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "@SortDirection", DbType.String, objEmployeeEAL.SortDirection.Trim());
            if (objEmployeeEAL.ScheduleName.Trim() != string.Empty)
                dbClockingManager.AddInParameter(cmdClockingManager, "ScheduleName", DbType.String, objEmployeeEAL.ScheduleName);
            if (objEmployeeEAL.Report > 0)
                dbClockingManager.AddInParameter(cmdClockingManager, "Report", DbType.Int16, objEmployeeEAL.Report);

            if (objEmployeeEAL.FromDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@FromDate", DbType.DateTime, objEmployeeEAL.FromDate);

            if (objEmployeeEAL.ToDate != DateTime.MinValue)
                dbClockingManager.AddInParameter(cmdClockingManager, "@ToDate", DbType.DateTime, objEmployeeEAL.ToDate);


            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to return record SelectScheduleReportsById
        /// </summary>
        /// <returns></returns>
        public DataSet SelectScheduleReportsById(decimal ScheduleReportID)
        {
            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("ScheduleReports_SelectById");

            // Returns all result sets of the single-schedule lookup for the given id.
            dbClockingManager.AddInParameter(cmdClockingManager, "ScheduleReportID", DbType.Decimal, ScheduleReportID);
            return dbClockingManager.ExecuteDataSet(cmdClockingManager);
        }

        /// <summary>
        /// Function to delete records from ScheduleReports by ScheduleReportID
        /// </summary>
        /// <returns></returns>
        public string DeleteScheduleReport(clsEmployeeEAL objEmployeeEAL)
        {
            string strReturn = String.Empty;

            Database dbClockingManager = DatabaseFactory.CreateDatabase();

            // Unlike DeleteEmployee, there is no special case for error 547: the message of any
            // SqlException is returned, and String.Empty means the delete ran without a SQL error.
            DbCommand cmdClockingManager = dbClockingManager.GetStoredProcCommand("ScheduleReport_Delete");
            dbClockingManager.AddInParameter(cmdClockingManager, "ScheduleReportID", DbType.Decimal, objEmployeeEAL.ScheduleReportID);
            try
            {
                dbClockingManager.ExecuteNonQuery(cmdClockingManager);
            }
            catch (SqlException ex)
            {

                strReturn = ex.Message;

            }

            return strReturn;
        }

        public DataSet SendEmailScheduleReports(decimal ScheduleReportID = 0)
        {
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();

                cmdClockingManager = dbClockingManager.GetStoredProcCommand("SendEmailScheduleReports");

                // The optional argument defaults to 0. Any id of 0 or less sends no
                // ScheduleReportID, so the procedure runs without one schedule being chosen.
                if (ScheduleReportID > 0)
                    dbClockingManager.AddInParameter(cmdClockingManager, "ScheduleReportID", DbType.Decimal, ScheduleReportID);

                return dbClockingManager.ExecuteDataSet(cmdClockingManager);
            }
            catch (Exception)
            {
                throw;
            }

            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

        public decimal RejectLeaveRequest(int id)
        {
            Database dbClockingManager = null;
            DbCommand cmdClockingManager = null;
            try
            {
                dbClockingManager = DatabaseFactory.CreateDatabase();
                cmdClockingManager = dbClockingManager.GetStoredProcCommand("Employee_LeaveRequestRejected");

                // The int id is sent as the decimal @AbsenceBookingId, and the scalar result comes
                // back through clsCheckDBNull.ToDecimal.
                dbClockingManager.AddInParameter(cmdClockingManager, "@AbsenceBookingId", DbType.Decimal, id);

                return clsCheckDBNull.ToDecimal(dbClockingManager.ExecuteScalar(cmdClockingManager));
            }
            catch (Exception)
            {
                throw;
            }

            finally
            {
                if (cmdClockingManager != null)
                {
                    cmdClockingManager.Dispose();
                    cmdClockingManager = null;
                }
                if (dbClockingManager != null)
                {
                    dbClockingManager = null;
                }
            }
        }

    }


    #endregion clsEmployeeDAL
}
