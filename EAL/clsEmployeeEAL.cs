/*
 * Carries one employee's profile, next-of-kin, audit and report-schedule values. It also holds a
 * wide set of request-style properties (paging, sorting, date ranges and DataTables) that nothing
 * in this class fills. The DataTable constructor copies the first row column by column through the
 * clsCheckDBNull converters and skips any column the table lacks; when the table has no rows it
 * runs InitVariables instead. The parameterless constructor runs InitVariables directly.
 * Properties outside both paths keep their CLR defaults until a caller assigns them.
 */
using System;
using System.Data;
using System.Linq;
using TAClientCommon;

namespace EAL
{
    public class clsEmployeeEAL
    {
        /// <summary>
        /// EmployeeId and the IdRef values are not touched by InitVariables, so they start at 0 on
        /// a blank employee.
        /// </summary>
        public clsEmployeeEAL()
        {
            InitVariables();
        }

        /// <summary>
        /// Only the table's first row is read.
        /// </summary>
        public clsEmployeeEAL(DataTable dtEmployee)
        {
            // Expects a non-null table, because MakeObject reads dt.Rows.Count at once. An empty
            // table gives the InitVariables defaults, while a non-empty one sets only the columns
            // it has.
            MakeObject(dtEmployee);
        }
        /// <summary>
        /// EmployeeId is mapped from the row but never reset by InitVariables.
        /// </summary>
        public decimal EmployeeId { get; set; }
        public string ClockingNumber { get; set; }
        /// <summary>
        /// The IdRef values are decimals read with ToDecimal; like EmployeeId, they stay 0 when the
        /// table is empty.
        /// </summary>
        public decimal CompanyIdRef { get; set; }
        public decimal BranchIdRef { get; set; }
        public decimal DepartmentIdRef { get; set; }
        public decimal GroupBy { get; set; }
        /// <summary>
        /// ClassificationTypeName, NoOfTerminals and PayrollCalendarIdref are neither read by
        /// MakeObject nor set by InitVariables, so nothing in this class gives them a value.
        /// </summary>
        public string ClassificationTypeName { get; set; }
        public decimal DesignationIdRef { get; set; }
        public decimal GradeIdRef { get; set; }
        public decimal NoOfTerminals { get; set; }
        public decimal PayrollCalendarIdref { get; set; }
        public string BranchName { get; set; }
        public string DepartmentName { get; set; }
        public string EmployeeCode { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string MiddleNameInitial { get; set; }
        public string LastName { get; set; }
        public DateTime StartDate { get; set; }   
        public string Gender { get; set; }
        public DateTime BirthDate { get; set; }
        /// <summary>
        /// MaritalStatus is read with ToInt as a numeric code, not as text.
        /// </summary>
        public int MaritalStatus { get; set; }
        public int Children { get; set; }
        public string Religion { get; set; }
        public string Nationality { get; set; }
        public string PayrollNumber { get; set; }
        public string Address { get; set; }
        public string PostalCode { get; set; }
        public string Telephone1 { get; set; }
        public string Telephone2 { get; set; }
        public string EmploymentType { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string FaxNo { get; set; }
        /// <summary>
        /// UserName and Password are left null by InitVariables; they get values only from a row or
        /// from whatever assigns them.
        /// </summary>
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Nothing in this class assigns ConformPassword, so it stays null unless it is set from
        /// outside.
        /// </summary>
        public string ConformPassword {get; set;}
        public bool IsAllowEmployeeClocking { get; set; }
        public bool IsAllowEmployeeInformation { get; set; }
        /// <summary>
        /// EmployeeStatus is free text taken from the row and is empty by default.
        /// </summary>
        public string EmployeeStatus { get; set; }
        public string SignedContract { get; set; }
        public bool WorkingTimeDirectiveWaiver { get; set; }
        public DateTime ResignedDate { get; set; }
        public string ReasonForResignation { get; set; }
        public string NextOfKin_FirstName { get; set; }
        public string NextOfKin_LastName { get; set; }
        public string NextOfKin_Address { get; set; }
        public string NextOfKin_PostCode { get; set; }
        public string NextOfKin_Telephone { get; set; }
        public string NextOfKin_Mobile { get; set; }
        public string NextOfKin_FirstName2 { get; set; }
        public string NextOfKin_LastName2 { get; set; }
        public string NextOfKin_Address2 { get; set; }
        public string NextOfKin_PostCode2 { get; set; }
        public string NextOfKin_Telephone2 { get; set; }
        public string NextOfKin_Mobile2 { get; set; }

        /// <summary>
        /// Location_Lat and Location_Long are neither mapped nor defaulted here, so they start at
        /// 0.
        /// </summary>
        public decimal Location_Lat { get; set; }
        public decimal Location_Long { get; set; }
        public decimal CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public decimal ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
        /// <summary>
        /// The schedule-report fields from here to IsScheduleReportSend are mapped by MakeObject
        /// and defaulted by InitVariables, apart from dtReportParameters. If the first row has
        /// these columns, they land on this same employee object.
        /// </summary>
        public decimal ScheduleReportID { get; set; }
        public string ScheduleName { get; set; }
        public int Report { get; set; }
        public DateTime ScheduleStartDate { get; set; }
        public DateTime ScheduleEndDate { get; set; }
        public int EmailSendDuration { get; set; }
        /// <summary>
        /// EmailSendTime is kept as raw text from the row, not parsed into a TimeSpan or DateTime.
        /// </summary>
        public string EmailSendTime { get; set; }
        public string EmailRecipient { get; set; }
        public DateTime LastEmailSendDate { get; set; }
        public DateTime NextEmailSendDate { get; set; }
        /// <summary>
        /// InitVariables sets this to null, and no row ever fills it.
        /// </summary>
        public DataTable dtReportParameters { get; set; }
        public bool IsScheduleReportSend { get; set; }
        /// <summary>
        /// From here to the end, no property is read by MakeObject or set by InitVariables. Each
        /// keeps its CLR default (0, null, false or DateTime.MinValue) until a caller assigns it.
        /// </summary>
        public int PageIndex { get; set; }
        public int PageRecord { get; set; }
        public string SortExpression { get; set; }
        public string SortDirection { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string AbsenceCodeList { get; set; }
        public string EmployeeSearchString { get; set; }
        public DateTime ClockingDate { get; set; }
        public int ClockingVersion { get; set; }
        public DateTime WorkingRulePeriodDate { get; set; }
        public int SortBy { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// These DataTable properties start as null and stay null unless they are assigned from
        /// outside.
        /// </summary>
        public DataTable dtLeaveEntitlementDetails { get; set; }
        public DataTable dtAppliedPatternDetails { get; set; }
        public DataTable dtOvertimeTarget { get; set; }
        public DataTable dtClockingData { get; set; }
        public DataTable dtWorkingRuleDetails { get; set; }
        public DataTable dtEmployeeDeviceConfig { get; set; }
        public decimal WorkingRuleIDref { get; set; }
        public DateTime ShiftDate { get; set; }
        /// <summary>
        /// CalculationStartDate is a string, whereas the bulk calculation bounds below are DateTime
        /// values.
        /// </summary>
        public string CalculationStartDate { get; set; }
        public DateTime BulkCalculationStartDate { get; set; }
        public DateTime BulkCalculationEndDate { get; set; }
        /// <summary>
        /// Being nullable, null acts as a third state besides true and false; nothing here sets it,
        /// so it starts as null.
        /// </summary>
        public bool? IsSingleWorkingRule { get; set; }
        public long NoOfEmployeeLimit { get; set; }
        public decimal TimeCategoryId { get; set; }

        public decimal EmployeeLeaveID { get; set; }
        public string CategoriesList { get; set; }
        public decimal EmployeeDeviceConfigurationID { get; set; }
        public decimal EmployeeIDref { get; set; }
        public decimal ClockingDeviceConfigIDref { get; set; }
        /// <summary>
        /// Resets the display and schedule fields: strings become empty, counts become 0, and dates
        /// become DateTime.MinValue except ResignedDate. It does not touch EmployeeId, the IdRef
        /// fields, UserName, Password or the two IsAllow permission flags, so calling it on a
        /// loaded object leaves those values in place.
        /// </summary>
        public void InitVariables()
        {
            ClockingNumber = string.Empty;
            BranchName = string.Empty;
            DepartmentName = string.Empty;
            EmployeeCode = string.Empty;
            FirstName = string.Empty;
            LastName = string.Empty;
            StartDate = DateTime.MinValue;
            Gender = string.Empty;
            BirthDate = DateTime.MinValue;
            MaritalStatus = 0;
            Children = 0;
            Religion = string.Empty;
            Nationality = string.Empty;
            PayrollNumber = string.Empty;
            Address = string.Empty;
            PostalCode = string.Empty;
            Telephone1 = string.Empty;
            Telephone2 = string.Empty;
            EmploymentType = string.Empty;
            Mobile = string.Empty;
            Email = string.Empty;
            EmployeeStatus = string.Empty;
            FaxNo = string.Empty;
            Title = string.Empty;
            MiddleNameInitial = string.Empty;
            // Unlike the other dates, this defaults to the clock time of the call rather than
            // DateTime.MinValue. Two blank objects made a moment apart therefore carry different
            // ResignedDate values.
            ResignedDate = DateTime.Now;
            ReasonForResignation = string.Empty;
            SignedContract = string.Empty;
            WorkingTimeDirectiveWaiver = false;
            NextOfKin_FirstName = string.Empty;
            NextOfKin_LastName = string.Empty;
            NextOfKin_Address = string.Empty;
            NextOfKin_PostCode = string.Empty;
            NextOfKin_Telephone = string.Empty;
            NextOfKin_Mobile = string.Empty;
            NextOfKin_FirstName2 = string.Empty;
            NextOfKin_LastName2 = string.Empty;
            NextOfKin_Address2 = string.Empty;
            NextOfKin_PostCode2 = string.Empty;
            NextOfKin_Telephone2 = string.Empty;
            NextOfKin_Mobile2 = string.Empty;
            CreatedBy = 0;
            CreatedDate = DateTime.MinValue;
            ModifiedBy = 0;
            ModifiedDate = DateTime.MinValue;
            ScheduleReportID = 0;
            ScheduleName = string.Empty;
            Report = 0;
            ScheduleStartDate = DateTime.MinValue;
            ScheduleEndDate = DateTime.MinValue;
            EmailSendDuration = 0;
            EmailSendTime = string.Empty;
            EmailRecipient = string.Empty;
            LastEmailSendDate = DateTime.MinValue;
            NextEmailSendDate =  DateTime.MinValue;
            dtReportParameters = null;
            IsScheduleReportSend = false;
        }

        /// <summary>
        /// Reads dt.Rows.Count at once, so dt must not be null. With at least one row, only Rows[0]
        /// is mapped and each assignment is guarded by Columns.Contains. Absent columns keep their
        /// CLR default because InitVariables does not run on this path; for example, a row without
        /// FirstName leaves FirstName null rather than empty.
        /// </summary>
        private void MakeObject(DataTable dt)
        {
            DataRow dr = null;
            // An empty table is not an error; it falls through to the else branch, which resets
            // the object to defaults.
            if (dt.Rows.Count > 0)
            {
                // The first row is cached once, and every column below reads from this same row.
                dr = dt.Rows[0];

                // These blocks carry no dependency on one another, since each reads a different
                // column into a different property.
                if (dt.Columns.Contains("EmployeeId"))
                {
                    EmployeeId = clsCheckDBNull.ToDecimal(dr["EmployeeId"]);
                }

                if (dt.Columns.Contains("ClockingNumber"))
                {
                    ClockingNumber = clsCheckDBNull.ToStr(dr["ClockingNumber"]);
                }
                if (dt.Columns.Contains("CompanyIdRef"))
                {
                    CompanyIdRef = clsCheckDBNull.ToDecimal(dr["CompanyIdRef"]);
                }
                if (dt.Columns.Contains("BranchIdRef"))
                {
                    BranchIdRef = clsCheckDBNull.ToDecimal(dr["BranchIdRef"]);
                }
                if (dt.Columns.Contains("DepartmentIdRef"))
                {
                    DepartmentIdRef =clsCheckDBNull.ToDecimal(dr["DepartmentIdRef"]);
                }                
                // GroupBy is read with ToDecimal, the same way as the id columns.
                if (dt.Columns.Contains("GroupBy"))
                {
                    GroupBy = clsCheckDBNull.ToDecimal(dr["GroupBy"]);
                }                
                if (dt.Columns.Contains("DesignationIdRef"))
                {
                    DesignationIdRef = clsCheckDBNull.ToDecimal(dr["DesignationIdRef"]);
                }
                if (dt.Columns.Contains("GradeIdRef"))
                {
                    GradeIdRef = clsCheckDBNull.ToDecimal(dr["GradeIdRef"]);
                }
                if (dt.Columns.Contains("BranchName"))
                {
                    BranchName = clsCheckDBNull.ToStr(dr["BranchName"]);
                }

                if (dt.Columns.Contains("DepartmentName"))
                {
                    DepartmentName = clsCheckDBNull.ToStr(dr["DepartmentName"]);
                }

                if (dt.Columns.Contains("EmployeeCode"))
                {
                    EmployeeCode = clsCheckDBNull.ToStr(dr["EmployeeCode"]);
                }
                if (dt.Columns.Contains("Title"))
                {
                    Title = clsCheckDBNull.ToStr(dr["Title"]);
                }
                if (dt.Columns.Contains("FirstName"))
                {
                    FirstName = clsCheckDBNull.ToStr(dr["FirstName"]);
                }
                if (dt.Columns.Contains("MiddleNameInitial"))
                {
                    MiddleNameInitial = clsCheckDBNull.ToStr(dr["MiddleNameInitial"]);
                }
                if (dt.Columns.Contains("LastName"))
                {
                    LastName = clsCheckDBNull.ToStr(dr["LastName"]);
                }
                // Dates go through ToDateTime, so what a DBNull cell becomes depends on that
                // converter.
                if (dt.Columns.Contains("StartDate"))
                {
                    StartDate = clsCheckDBNull.ToDateTime(dr["StartDate"]);
                }
                if (dt.Columns.Contains("Gender"))
                {
                    Gender = clsCheckDBNull.ToStr(dr["Gender"]);
                }
                if (dt.Columns.Contains("BirthDate"))
                {
                    BirthDate = clsCheckDBNull.ToDateTime(dr["BirthDate"]);
                }
                // MaritalStatus and Children are read with ToInt, matching their int property
                // types.
                if (dt.Columns.Contains("MaritalStatus"))
                {
                    MaritalStatus = clsCheckDBNull.ToInt(dr["MaritalStatus"]);
                }
                if (dt.Columns.Contains("Children"))
                {
                    Children = clsCheckDBNull.ToInt(dr["Children"]);
                }
                if (dt.Columns.Contains("Religion"))
                {
                    Religion = clsCheckDBNull.ToStr(dr["Religion"]);
                }
                if (dt.Columns.Contains("Nationality"))
                {
                    Nationality = clsCheckDBNull.ToStr(dr["Nationality"]);
                }
                if (dt.Columns.Contains("PayrollNumber"))
                {
                    PayrollNumber=clsCheckDBNull.ToStr(dr["PayrollNumber"]);
                }
                if (dt.Columns.Contains("Address"))
                {
                    Address = clsCheckDBNull.ToStr(dr["Address"]);
                }
                if (dt.Columns.Contains("PostalCode"))
                {
                    PostalCode = clsCheckDBNull.ToStr(dr["PostalCode"]);
                }
                if (dt.Columns.Contains("Telephone1"))
                {
                    Telephone1 = clsCheckDBNull.ToStr(dr["Telephone1"]);
                }
                if (dt.Columns.Contains("Telephone2"))
                {
                    Telephone2 = clsCheckDBNull.ToStr(dr["Telephone2"]);
                }                
                if (dt.Columns.Contains("EmploymentType"))
                {
                    EmploymentType = clsCheckDBNull.ToStr(dr["EmploymentType"]);
                }
                if (dt.Columns.Contains("Mobile"))
                {
                    Mobile = clsCheckDBNull.ToStr(dr["Mobile"]);
                }
                if (dt.Columns.Contains("Email"))
                {
                    Email = clsCheckDBNull.ToStr(dr["Email"]);
                }
                if (dt.Columns.Contains("FaxNo"))
                {
                    FaxNo = clsCheckDBNull.ToStr(dr["FaxNo"]);
                }
                // The column name is "Username" while the property is UserName.
                // DataColumnCollection name lookups ignore case when there is no exact-case match,
                // so this still finds a column spelled either way.
                if (dt.Columns.Contains("Username"))
                {
                    UserName = clsCheckDBNull.ToStr(dr["Username"]);
                }
                if (dt.Columns.Contains("Password"))
                {
                    // The password is copied exactly as the table holds it; no hashing or
                    // comparison happens here.
                    Password = clsCheckDBNull.ToStr(dr["Password"]);
                }
                // Both permission flags are mapped here, but InitVariables never resets either of
                // them.
                if (dt.Columns.Contains("IsAllowEmployeeClocking"))
                {
                    IsAllowEmployeeClocking = clsCheckDBNull.ToBool(dr["IsAllowEmployeeClocking"]);
                }
                if (dt.Columns.Contains("IsAllowEmployeeInformation"))
                {
                    IsAllowEmployeeInformation = clsCheckDBNull.ToBool(dr["IsAllowEmployeeInformation"]);
                }
                if (dt.Columns.Contains("EmployeeStatus"))
                {
                    EmployeeStatus = clsCheckDBNull.ToStr(dr["EmployeeStatus"]);
                }
                // Two next-of-kin contacts are held side by side; the second set uses the same
                // fields with a 2 suffix and is mapped the same way.
                if (dt.Columns.Contains("NextOfKin_FirstName"))
                {
                    NextOfKin_FirstName = clsCheckDBNull.ToStr(dr["NextOfKin_FirstName"]);
                }
                if (dt.Columns.Contains("NextOfKin_LastName"))
                {
                    NextOfKin_LastName = clsCheckDBNull.ToStr(dr["NextOfKin_LastName"]);
                }
                if (dt.Columns.Contains("NextOfKin_Address"))
                {
                    NextOfKin_Address = clsCheckDBNull.ToStr(dr["NextOfKin_Address"]);
                }
                if (dt.Columns.Contains("NextOfKin_PostCode"))
                {
                    NextOfKin_PostCode = clsCheckDBNull.ToStr(dr["NextOfKin_PostCode"]);
                }
                if (dt.Columns.Contains("NextOfKin_Telephone"))
                {
                    NextOfKin_Telephone = clsCheckDBNull.ToStr(dr["NextOfKin_Telephone"]);
                }
                if (dt.Columns.Contains("NextOfKin_Mobile"))
                {
                    NextOfKin_Mobile = clsCheckDBNull.ToStr(dr["NextOfKin_Mobile"]);
                }
                if (dt.Columns.Contains("NextOfKin_FirstName2"))
                {
                    NextOfKin_FirstName2 = clsCheckDBNull.ToStr(dr["NextOfKin_FirstName2"]);
                }

                if (dt.Columns.Contains("NextOfKin_LastName2"))
                {
                    NextOfKin_LastName2 = clsCheckDBNull.ToStr(dr["NextOfKin_LastName2"]);
                }

                if (dt.Columns.Contains("NextOfKin_Address2"))
                {
                    NextOfKin_Address2 = clsCheckDBNull.ToStr(dr["NextOfKin_Address2"]);
                }

                if (dt.Columns.Contains("NextOfKin_PostCode2"))
                {
                    NextOfKin_PostCode2 = clsCheckDBNull.ToStr(dr["NextOfKin_PostCode2"]);
                }

                if (dt.Columns.Contains("NextOfKin_Telephone2"))
                {
                    NextOfKin_Telephone2 = clsCheckDBNull.ToStr(dr["NextOfKin_Telephone2"]);
                }

                if (dt.Columns.Contains("NextOfKin_Mobile2"))
                {
                    NextOfKin_Mobile2 = clsCheckDBNull.ToStr(dr["NextOfKin_Mobile2"]);
                }

                if (dt.Columns.Contains("SignedContract"))
                {
                    SignedContract = clsCheckDBNull.ToStr(dr["SignedContract"]);
                }

                if (dt.Columns.Contains("WorkingTimeDirectiveWaiver"))
                {
                    WorkingTimeDirectiveWaiver = clsCheckDBNull.ToBool(dr["WorkingTimeDirectiveWaiver"]);
                }

                // On this path ResignedDate is never DateTime.Now: it is either the row's value
                // or, if the column is absent, DateTime.MinValue.
                if (dt.Columns.Contains("ResignedDate"))
                {
                    ResignedDate = clsCheckDBNull.ToDateTime(dr["ResignedDate"]);
                }
                if (dt.Columns.Contains("ReasonForResignation"))
                {
                    ReasonForResignation = clsCheckDBNull.ToStr(dr["ReasonForResignation"]);
                }
                if (dt.Columns.Contains("CreatedBy"))
                {
                    CreatedBy = clsCheckDBNull.ToDecimal(dr["CreatedBy"]);
                }
                if (dt.Columns.Contains("CreatedDate"))
                {
                    // A missing CreatedDate keeps DateTime.MinValue, the same value InitVariables
                    // would set.
                    CreatedDate = clsCheckDBNull.ToDateTime(dr["CreatedDate"]);
                }
                if (dt.Columns.Contains("ModifiedBy"))
                {
                    ModifiedBy = clsCheckDBNull.ToDecimal(dr["ModifiedBy"]);
                }
                if (dt.Columns.Contains("ModifiedDate"))
                {
                    ModifiedDate = clsCheckDBNull.ToDateTime(dr["ModifiedDate"]);
                }
                if (dt.Columns.Contains("ScheduleReportID"))
                {
                    ScheduleReportID = clsCheckDBNull.ToDecimal(dr["ScheduleReportID"]);
                }
                if (dt.Columns.Contains("ScheduleName"))
                {
                    ScheduleName = clsCheckDBNull.ToStr(dr["ScheduleName"]);
                }
                if (dt.Columns.Contains("Report"))
                {
                    Report = clsCheckDBNull.ToInt(dr["Report"]);
                }
                if (dt.Columns.Contains("ScheduleStartDate"))
                {
                    ScheduleStartDate = clsCheckDBNull.ToDateTime(dr["ScheduleStartDate"]);
                }
                if (dt.Columns.Contains("ScheduleEndDate"))
                {
                    ScheduleEndDate = clsCheckDBNull.ToDateTime(dr["ScheduleEndDate"]);
                }
                if (dt.Columns.Contains("EmailSendDuration"))
                {
                    EmailSendDuration = clsCheckDBNull.ToInt(dr["EmailSendDuration"]);
                }
                if (dt.Columns.Contains("EmailSendTime"))
                {
                    EmailSendTime = clsCheckDBNull.ToStr(dr["EmailSendTime"]);
                }
                if (dt.Columns.Contains("EmailRecipient"))
                {
                    EmailRecipient = clsCheckDBNull.ToStr(dr["EmailRecipient"]);
                }
                if (dt.Columns.Contains("LastEmailSendDate"))
                {
                    LastEmailSendDate = clsCheckDBNull.ToDateTime(dr["LastEmailSendDate"]);
                }
                if (dt.Columns.Contains("NextEmailSendDate"))
                {
                    NextEmailSendDate =  clsCheckDBNull.ToDateTime(dr["NextEmailSendDate"]);
                }
                if (dt.Columns.Contains("IsScheduleReportSend"))
                {
                    IsScheduleReportSend = clsCheckDBNull.ToBool(dr["IsScheduleReportSend"]);
                }
            }
            else
            {
                // For an empty table, such as a lookup that returns zero rows, the result has
                // EmployeeId 0, empty FirstName and LastName, StartDate at DateTime.MinValue and
                // ResignedDate at the current time.
                this.InitVariables();
            }
        }
    }    
}
