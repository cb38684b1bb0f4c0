/*
 * Holds one absence booking as a flat set of properties, filled either with fixed defaults by the
 * parameterless constructor or from the first row of a DataTable by the other. MakeObject copies
 * only the columns the table actually has, converting each value through clsCheckDBNull, so a
 * query may return any subset of the booking fields. The header, company, paging, sorting, search
 * and status properties are never read or written by either path and hold only what callers
 * assign.
 */
using System;
using System.Data;
using TAClientCommon;
namespace EAL
{
    public class clsAbsenceBookingsEAL
    {
        /// <summary>
        /// Runs InitializeVariables so Note starts as string.Empty and BookingInTime as "00:00"
        /// rather than null.
        /// </summary>
        public clsAbsenceBookingsEAL()
        {
            InitializeVariables();
        }

        /// <summary>
        /// Skips InitializeVariables, so a property whose column is absent keeps its C# default:
        /// Note and BookingInTime stay null here. Dates end up at DateTime.MinValue either way,
        /// because that equals default(DateTime).
        /// </summary>
        public clsAbsenceBookingsEAL(DataTable dtAbsenceBooking)
        {
           
            MakeObject(dtAbsenceBooking);
        }

        public decimal AbsenceBookingHeaderID { get; set; }
        public decimal AbsenceBookingHeaderRequestID { get; set; }
        public decimal AbsenceBookingID { get; set; }
        public decimal AbsenceCodeIDref { get; set; }
        public decimal EmployeeIdref { get; set; }
        /// <summary>
        /// FromDate and ToDate are filled by MakeObject but not reset by InitializeVariables, so
        /// until loaded they sit at the language default of DateTime.MinValue.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public DateTime AbsenceDate { get; set; }
        public DateTime AbsenceStartDate { get; set; }
        public DateTime AbsenceEndDate { get; set; }
        public int BookingOption { get; set; }
        /// <summary>
        /// Nullable, and InitializeVariables sets both to null rather than false, so a fresh object
        /// holds neither a full-day nor a half-day choice.
        /// </summary>
        public bool? IsFullDay { get; set; }
        public bool? IsHalfDay { get; set; }
        public string BookingInTime { get; set; }
        public string Note { get; set; }
        public decimal CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public decimal ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
        public decimal CompanyIdRef { get; set; }
        public decimal DepartmentIdRef { get; set; }
        public decimal PayrollCalendarIdref { get; set; }
        public string AbsenceCodeList { get; set; }
        public int PageIndex { get; set; }
        public int PageRecord { get; set; }
        public string SortExpression { get; set; }
        public string SortDirection { get; set; }
        public string EmployeeSearchString { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Constructs object form given datatable
        /// </summary>
        /// <param name="dataTable">Datatable</param>
        private void MakeObject(DataTable dataTable)
        {
            // A null or empty table leaves every property untouched. Only Rows[0] is read, so any
            // further rows are ignored.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                // Each field is guarded by Columns.Contains, so a result set missing a column
                // leaves that property as it was instead of making the row indexer throw.
                if (dataTable.Columns.Contains("AbsenceBookingID"))
                {
                    AbsenceBookingID = clsCheckDBNull.ToDecimal(dataTable.Rows[0]["AbsenceBookingID"]);
                }
                if (dataTable.Columns.Contains("AbsenceCodeIDref"))
                {
                    AbsenceCodeIDref = clsCheckDBNull.ToDecimal(dataTable.Rows[0]["AbsenceCodeIDref"]);
                }
                if (dataTable.Columns.Contains("Note"))
                {
                    Note = clsCheckDBNull.ToStr(dataTable.Rows[0]["Note"]);
                }
                if (dataTable.Columns.Contains("EmployeeIdref"))
                {
                    EmployeeIdref = clsCheckDBNull.ToDecimal(dataTable.Rows[0]["EmployeeIdref"]);
                }
                if (dataTable.Columns.Contains("BookingOption"))
                {
                    BookingOption = clsCheckDBNull.ToInt16(dataTable.Rows[0]["BookingOption"]);
                }
                if (dataTable.Columns.Contains("FromDate"))
                {
                    FromDate = clsCheckDBNull.ToDateTime(dataTable.Rows[0]["FromDate"]);
                }
                if (dataTable.Columns.Contains("ToDate"))
                {
                    ToDate = clsCheckDBNull.ToDateTime(dataTable.Rows[0]["ToDate"]);
                }
                if (dataTable.Columns.Contains("BookingInTime"))
                {
                    // The raw cell is converted together with the "en-US" culture name, and the
                    // result is kept as a string, matching the "00:00" text default rather than a
                    // DateTime.
                    BookingInTime = clsCheckDBNull.ToTime24(dataTable.Rows[0]["BookingInTime"], "en-US");
                }
                if (dataTable.Columns.Contains("AbsenceDate"))
                {
                    AbsenceDate = clsCheckDBNull.ToDateTime(dataTable.Rows[0]["AbsenceDate"]);
                }
                if (dataTable.Columns.Contains("AbsenceStartDate"))
                {
                    AbsenceStartDate =clsCheckDBNull.ToDateTime(dataTable.Rows[0]["AbsenceStartDate"]);
                }
                if (dataTable.Columns.Contains("AbsenceEndDate"))
                {
                    AbsenceEndDate = clsCheckDBNull.ToDateTime(dataTable.Rows[0]["AbsenceEndDate"]);
                }
                if (dataTable.Columns.Contains("IsFullDay"))
                {
                    IsFullDay = clsCheckDBNull.ToBool(dataTable.Rows[0]["IsFullDay"]);
                }
                if (dataTable.Columns.Contains("IsHalfDay"))
                {
                    IsHalfDay =clsCheckDBNull.ToBool(dataTable.Rows[0]["IsHalfDay"]);
                }
                if (dataTable.Columns.Contains("CreatedBy"))
                {
                    CreatedBy = clsCheckDBNull.ToDecimal(dataTable.Rows[0]["CreatedBy"]);
                }
                if (dataTable.Columns.Contains("CreatedDate"))
                {
                    CreatedDate = clsCheckDBNull.ToDateTime(dataTable.Rows[0]["CreatedDate"]);
                }
                if (dataTable.Columns.Contains("ModifiedBy"))
                {
                    ModifiedBy = clsCheckDBNull.ToDecimal(dataTable.Rows[0]["ModifiedBy"]);
                }
                if (dataTable.Columns.Contains("ModifiedDate"))
                {
                    ModifiedDate = clsCheckDBNull.ToDateTime(dataTable.Rows[0]["ModifiedDate"]);
                }
            }
        }
        /// <summary>
        /// It will set the intial values of properties to blank or zero.
        /// </summary>
        private void InitializeVariables()
        {
            // Resets every field MakeObject can fill except FromDate and ToDate. The header IDs,
            // company, department, calendar, paging and sort fields are left as they are.
            AbsenceBookingID = 0;
            AbsenceCodeIDref = 0;
            EmployeeIdref = 0;
            AbsenceDate = DateTime.MinValue;
            AbsenceStartDate = DateTime.MinValue;
            AbsenceEndDate = DateTime.MinValue;
            BookingOption = 0;
            IsFullDay = null;
            IsHalfDay = null;
            // Kept as hours:minutes text, so an unset booking time reads as midnight rather than
            // null.
            BookingInTime = "00:00";
            Note = string.Empty;
            CreatedBy = 0;
            CreatedDate = DateTime.MinValue;
            ModifiedBy = 0;
            ModifiedDate = DateTime.MinValue;
        }

    }
}
