/*
 * Wraps absence-booking stored procedures, one method each, with plain and leave-request variants
 * side by side. Every method opens the configured default database through DatabaseFactory, builds
 * a stored-procedure command, and adds parameters from a clsAbsenceBookingsEAL object or from
 * plain arguments. It then either executes the command without reading results or returns the
 * result as a DataTable or DataSet. Optional inputs are sent only when they hold a real value, so
 * an unset field reaches the procedure as a missing parameter rather than as zero or an empty
 * string. The class keeps no fields, so calls share no state and may come in any order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using EAL;
using TAClientCommon;


namespace DAL
{
    /// <summary>
    /// Each call builds its own Database and DbCommand, so one instance can serve any number of
    /// calls.
    /// </summary>
    public class clsAbsenceBookingsDAL
    {
        /// <summary>
        /// Sends one booking for all rows of SelectedEmployee at once, as XML, along with the
        /// absence code, date range, booking option and creator. Nothing is returned, and any
        /// database error passes straight to the caller.
        /// </summary>
        public void Booking(clsAbsenceBookingsEAL objAbsenceBookingsEAL, DataTable SelectedEmployee)
        {
            Database dbHrPayroll = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHrPayroll.GetStoredProcCommand("AbsenceBookings_Booking");

            // Zero or a negative ID means no header is given; for example, a booking with
            // AbsenceBookingHeaderID 0 sends no header parameter at all.
            if (objAbsenceBookingsEAL.AbsenceBookingHeaderID > 0)
            {
                dbHrPayroll.AddInParameter(dbCommand, "AbsenceBookingHeaderID", DbType.Decimal, objAbsenceBookingsEAL.AbsenceBookingHeaderID);
            }

            // The request ID follows the same rule and is sent only when above zero; of the two
            // booking methods, only this one sends it.
            if (objAbsenceBookingsEAL.AbsenceBookingHeaderRequestID > 0)
            {
                dbHrPayroll.AddInParameter(dbCommand, "AbsenceBookingHeaderRequestID", DbType.Decimal, objAbsenceBookingsEAL.AbsenceBookingHeaderRequestID);
            }

            dbHrPayroll.AddInParameter(dbCommand, "AbsenceCodeIDref", DbType.Decimal, objAbsenceBookingsEAL.AbsenceCodeIDref);
            dbHrPayroll.AddInParameter(dbCommand, "FromDate", DbType.DateTime, objAbsenceBookingsEAL.FromDate);
            dbHrPayroll.AddInParameter(dbCommand, "ToDate", DbType.DateTime, objAbsenceBookingsEAL.ToDate);
            dbHrPayroll.AddInParameter(dbCommand, "BookingOption", DbType.Int64, objAbsenceBookingsEAL.BookingOption);

            // Each day flag is sent only when set, so an unset flag is omitted rather than sent.
            if (objAbsenceBookingsEAL.IsFullDay != null)
            {
                dbHrPayroll.AddInParameter(dbCommand, "IsFullDay", DbType.Boolean, objAbsenceBookingsEAL.IsFullDay);
            }
            if (objAbsenceBookingsEAL.IsHalfDay != null)
            {
                dbHrPayroll.AddInParameter(dbCommand, "IsHalfDay", DbType.Boolean, objAbsenceBookingsEAL.IsHalfDay);
            }

            // The string "00:00" stands for no in time and is then not sent; any other value is
            // passed on as its "HH:mm" text (blank = none), which the procedure reads as that time.
            if (objAbsenceBookingsEAL.BookingInTime != "00:00")
            {
                dbHrPayroll.AddInParameter(dbCommand, "BookingInTime", DbType.DateTime, objAbsenceBookingsEAL.BookingInTime);
            }

            // Note must not be null because Trim is called on it. A blank or all-space note is
            // dropped, and any other note is sent trimmed, so "  sick  " arrives as "sick".
            if (objAbsenceBookingsEAL.Note.Trim() != string.Empty)
            {
                dbHrPayroll.AddInParameter(dbCommand, "Note", DbType.String, objAbsenceBookingsEAL.Note.Trim());
            }
            // CreatedBy and CreatedDate are always sent, taken from the entity rather than filled
            // in here.
            dbHrPayroll.AddInParameter(dbCommand, "CreatedBy", DbType.Decimal, objAbsenceBookingsEAL.CreatedBy);
            dbHrPayroll.AddInParameter(dbCommand, "CreatedDate", DbType.DateTime, objAbsenceBookingsEAL.CreatedDate);

            // clsCommonDAL.fnGetXMLString_From_DataTable turns the whole selected-employee table
            // into one XML string, so a single call covers every selected employee. The procedure
            // call is made whatever the row count.
            dbHrPayroll.AddInParameter(dbCommand, "XMLEmployeeDetail", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(SelectedEmployee));

            // The affected-row count from ExecuteNonQuery is discarded, so a booking that changes
            // no rows is not reported.
            dbHrPayroll.ExecuteNonQuery(dbCommand);

        }

        /// <summary>
        /// Leave-request counterpart of Booking: it calls a different procedure with the same
        /// parameters, except that no request ID is sent.
        /// </summary>
        public void BookingForLeaveRequest(clsAbsenceBookingsEAL objAbsenceBookingsEAL, DataTable SelectedEmployeeForLeaveRequest)
        {
            Database dbHrPayroll = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHrPayroll.GetStoredProcCommand("AbsenceBookings_Booking_ForLeaveRequests");

            if (objAbsenceBookingsEAL.AbsenceBookingHeaderID > 0)
            {
                dbHrPayroll.AddInParameter(dbCommand, "AbsenceBookingHeaderID", DbType.Decimal, objAbsenceBookingsEAL.AbsenceBookingHeaderID);
            }

            dbHrPayroll.AddInParameter(dbCommand, "AbsenceCodeIDref", DbType.Decimal, objAbsenceBookingsEAL.AbsenceCodeIDref);
            dbHrPayroll.AddInParameter(dbCommand, "FromDate", DbType.DateTime, objAbsenceBookingsEAL.FromDate);
            dbHrPayroll.AddInParameter(dbCommand, "ToDate", DbType.DateTime, objAbsenceBookingsEAL.ToDate);
            dbHrPayroll.AddInParameter(dbCommand, "BookingOption", DbType.Int64, objAbsenceBookingsEAL.BookingOption);

            if (objAbsenceBookingsEAL.IsFullDay != null)
            {
                dbHrPayroll.AddInParameter(dbCommand, "IsFullDay", DbType.Boolean, objAbsenceBookingsEAL.IsFullDay);
            }
            if (objAbsenceBookingsEAL.IsHalfDay != null)
            {
                dbHrPayroll.AddInParameter(dbCommand, "IsHalfDay", DbType.Boolean, objAbsenceBookingsEAL.IsHalfDay);
            }

            if (objAbsenceBookingsEAL.BookingInTime != "00:00")
            {
                dbHrPayroll.AddInParameter(dbCommand, "BookingInTime", DbType.DateTime, objAbsenceBookingsEAL.BookingInTime);
            }

            if (objAbsenceBookingsEAL.Note.Trim() != string.Empty)
            {
                dbHrPayroll.AddInParameter(dbCommand, "Note", DbType.String, objAbsenceBookingsEAL.Note.Trim());
            }
            dbHrPayroll.AddInParameter(dbCommand, "CreatedBy", DbType.Decimal, objAbsenceBookingsEAL.CreatedBy);
            dbHrPayroll.AddInParameter(dbCommand, "CreatedDate", DbType.DateTime, objAbsenceBookingsEAL.CreatedDate);

            // DataTable.Copy makes a separate table with the same schema and rows, so the
            // serialiser is given that copy instead of the caller's table.
            dbHrPayroll.AddInParameter(dbCommand, "XMLEmployeeDetail", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(SelectedEmployeeForLeaveRequest.Copy()));

            dbHrPayroll.ExecuteNonQuery(dbCommand);


        }

        /// <summary>
        /// Removes the booking identified by its header ID; when the ID is zero or less, the
        /// procedure is called with no parameters.
        /// </summary>
        public void UnBooking(clsAbsenceBookingsEAL objAbsenceBookingsEAL, DataTable SelectedEmployee)
        {
            Database dbHrPayroll = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHrPayroll.GetStoredProcCommand("AbsenceBookings_UnBooking");

            if (objAbsenceBookingsEAL.AbsenceBookingHeaderID > 0)
            {
                dbHrPayroll.AddInParameter(dbCommand, "AbsenceBookingHeaderID", DbType.Decimal, objAbsenceBookingsEAL.AbsenceBookingHeaderID);
            }

            dbHrPayroll.ExecuteNonQuery(dbCommand);

        }

        /// <summary>
        /// Leave-request counterpart of UnBooking, with the same header-ID rule.
        /// </summary>
        public void UnBooking_ForLeaveRequests(clsAbsenceBookingsEAL objAbsenceBookingsEAL, DataTable SelectedEmployee)
        {
            Database dbHrPayroll = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHrPayroll.GetStoredProcCommand("AbsenceBookings_UnBooking_ForLeaveRequests");

            if (objAbsenceBookingsEAL.AbsenceBookingHeaderID > 0)
            {
                dbHrPayroll.AddInParameter(dbCommand, "AbsenceBookingHeaderID", DbType.Decimal, objAbsenceBookingsEAL.AbsenceBookingHeaderID);
            }

            dbHrPayroll.ExecuteNonQuery(dbCommand);

        }

        /// <summary>
        /// Reads one booking by its ID and returns only the first table of the result, so a
        /// procedure producing no result set would make Tables[0] throw.
        /// </summary>
        public DataTable SelectById11(decimal AbsenceBookingID)
        {
            Database dbHrPayroll = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHrPayroll.GetStoredProcCommand("AbsenceBookings_SelectById");

            dbHrPayroll.AddInParameter(dbCommand, "AbsenceBookingID", DbType.Decimal, AbsenceBookingID);

            return dbHrPayroll.ExecuteDataSet(dbCommand).Tables[0];

        }

        /// <summary>
        /// Reads the bookings under one header; unlike the write methods, this sends the ID even
        /// when it is zero.
        /// </summary>
        public DataTable SelectByHeaderId(decimal AbsenceBookingHeaderID)
        {
            Database dbHrPayroll = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHrPayroll.GetStoredProcCommand("AbsenceBookings_SelectByHeaderId");

            dbHrPayroll.AddInParameter(dbCommand, "AbsenceBookingHeaderID", DbType.Decimal, AbsenceBookingHeaderID);

            return dbHrPayroll.ExecuteDataSet(dbCommand).Tables[0];

        }

        public DataTable SelectByHeaderId_ForLeaveRequests(decimal AbsenceBookingHeaderID)
        {
            Database dbHrPayroll = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHrPayroll.GetStoredProcCommand("AbsenceBookings_SelectByHeaderId_ForLeaveRequests");

            dbHrPayroll.AddInParameter(dbCommand, "AbsenceBookingHeaderID", DbType.Decimal, AbsenceBookingHeaderID);

            return dbHrPayroll.ExecuteDataSet(dbCommand).Tables[0];

        }

        /// <summary>
        /// Calls the same procedure with the same parameter as SelectByHeaderId_ForLeaveRequests,
        /// so both return the same table for a given ID.
        /// </summary>
        public DataTable SelectByHeaderIdForLeaveRequests(decimal AbsenceBookingHeaderID)
        {
            Database dbHrPayroll = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHrPayroll.GetStoredProcCommand("AbsenceBookings_SelectByHeaderId_ForLeaveRequests");

            dbHrPayroll.AddInParameter(dbCommand, "AbsenceBookingHeaderID", DbType.Decimal, AbsenceBookingHeaderID);

            return dbHrPayroll.ExecuteDataSet(dbCommand).Tables[0];

        }

        /// <summary>
        /// Runs the paged, sorted search over booked absences for the user in UserIdRef and sends
        /// only the filters the caller filled in. It returns the whole DataSet, so callers can read
        /// every result set the procedure gives.
        /// </summary>
        public DataSet SelectBookedAbsenceDetails(clsAbsenceBookingsEAL objAbsenceBookingsEAL, decimal UserIdRef)
        {
            Database dbHrPayroll = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHrPayroll.GetStoredProcCommand("AbsenceBookings_SelectBookedAbsenceDetails");
            dbHrPayroll.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, UserIdRef);

            //Search Parameter

            if (objAbsenceBookingsEAL.FromDate != DateTime.MinValue)
                dbHrPayroll.AddInParameter(dbCommand, "@FromDate", DbType.DateTime, objAbsenceBookingsEAL.FromDate);
            // DateTime.MinValue, the default of an unset DateTime, means no bound, so either end
            // of the range can be left open; for example, a set FromDate with ToDate at MinValue
            // sends only @FromDate.
            if (objAbsenceBookingsEAL.ToDate != DateTime.MinValue)
                dbHrPayroll.AddInParameter(dbCommand, "@ToDate", DbType.DateTime, objAbsenceBookingsEAL.ToDate);



            //For Sorting and Paging
            dbHrPayroll.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, objAbsenceBookingsEAL.PageIndex);
            // Paging and sort values are always sent; SortExpression and SortDirection must not be
            // null, since they are trimmed.
            dbHrPayroll.AddInParameter(dbCommand, "@PageRecord", DbType.Int32, objAbsenceBookingsEAL.PageRecord);
            dbHrPayroll.AddInParameter(dbCommand, "@SortExpression", DbType.String, objAbsenceBookingsEAL.SortExpression.Trim());
            dbHrPayroll.AddInParameter(dbCommand, "@SortDirection", DbType.String, objAbsenceBookingsEAL.SortDirection.Trim());

            // The employee text goes through clsCheckDBNull.ToStr before the blank test, and the
            // trimmed text is sent only when something is left after trimming.
            if (clsCheckDBNull.ToStr(objAbsenceBookingsEAL.EmployeeSearchString).Trim() != "")
            {
                dbHrPayroll.AddInParameter(dbCommand, "@Employee", DbType.String, objAbsenceBookingsEAL.EmployeeSearchString.Trim());
            }

            // Company and department filters are sent only when above zero, so 0 leaves the filter
            // out.
            if (objAbsenceBookingsEAL.CompanyIdRef > 0)
            {
                dbHrPayroll.AddInParameter(dbCommand, "@CompanyIdRef", DbType.Decimal, objAbsenceBookingsEAL.CompanyIdRef);
            }

            if (objAbsenceBookingsEAL.DepartmentIdRef > 0)
            {
                dbHrPayroll.AddInParameter(dbCommand, "@DepartmentIdRef", DbType.Decimal, objAbsenceBookingsEAL.DepartmentIdRef);
            }

            // AbsenceCodeList must not be null; it is sent as one trimmed string, and only when
            // not blank.
            if (objAbsenceBookingsEAL.AbsenceCodeList.Trim() != string.Empty)
            {
                dbHrPayroll.AddInParameter(dbCommand, "@AbsenceCodeList", DbType.String, objAbsenceBookingsEAL.AbsenceCodeList.Trim());
            }



            return dbHrPayroll.ExecuteDataSet(dbCommand);

        }

        /// <summary>
        /// The same search for leave requests, with status and employee-ID filters in place of the
        /// text, company and department filters.
        /// </summary>
        public DataSet SelectBookedAbsenceDetails_ForLeaveRequests(clsAbsenceBookingsEAL objAbsenceBookingsEAL, decimal UserIdRef)
        {
            Database dbHrPayroll = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHrPayroll.GetStoredProcCommand("AbsenceBookings_SelectBookedAbsenceDetails_ForLeaveRequests");
            dbHrPayroll.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, UserIdRef);

            //Search Parameter

            if (objAbsenceBookingsEAL.FromDate != DateTime.MinValue)
                dbHrPayroll.AddInParameter(dbCommand, "@FromDate", DbType.DateTime, objAbsenceBookingsEAL.FromDate);
            if (objAbsenceBookingsEAL.ToDate != DateTime.MinValue)
                dbHrPayroll.AddInParameter(dbCommand, "@ToDate", DbType.DateTime, objAbsenceBookingsEAL.ToDate);



            //For Sorting and Paging
            dbHrPayroll.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, objAbsenceBookingsEAL.PageIndex);
            dbHrPayroll.AddInParameter(dbCommand, "@PageRecord", DbType.Int32, objAbsenceBookingsEAL.PageRecord);
            dbHrPayroll.AddInParameter(dbCommand, "@SortExpression", DbType.String, objAbsenceBookingsEAL.SortExpression.Trim());
            dbHrPayroll.AddInParameter(dbCommand, "@SortDirection", DbType.String, objAbsenceBookingsEAL.SortDirection.Trim());

            // Status is sent only when above zero, so zero leaves the status filter out.
            if (objAbsenceBookingsEAL.Status > 0)
            {
                dbHrPayroll.AddInParameter(dbCommand, "@Status", DbType.Int32, objAbsenceBookingsEAL.Status);
            }

            if (objAbsenceBookingsEAL.AbsenceCodeList.Trim() != string.Empty)
            {
                dbHrPayroll.AddInParameter(dbCommand, "@AbsenceCodeList", DbType.String, objAbsenceBookingsEAL.AbsenceCodeList.Trim());
            }

            // The employee filter goes out under the name @EmployeeId, and only when EmployeeIdref
            // is above zero.
            if (objAbsenceBookingsEAL.EmployeeIdref > 0)
            {
                dbHrPayroll.AddInParameter(dbCommand, "@EmployeeId", DbType.String, objAbsenceBookingsEAL.EmployeeIdref);
            }

            return dbHrPayroll.ExecuteDataSet(dbCommand);

        }

        /// <summary>
        /// Dashboard variant: it sends only the user, paging, sorting and an optional employee ID,
        /// with no date or code filters.
        /// </summary>
        public DataSet SelectBookedAbsenceDetails_ForDashboard(clsAbsenceBookingsEAL objAbsenceBookingsEAL, decimal UserIdRef)
        {
            Database dbHrPayroll = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHrPayroll.GetStoredProcCommand("AbsenceBookings_SelectBookedAbsenceDetails_ForDashboard");
            dbHrPayroll.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, UserIdRef);

            //For Sorting and Paging
            dbHrPayroll.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, objAbsenceBookingsEAL.PageIndex);
            dbHrPayroll.AddInParameter(dbCommand, "@PageRecord", DbType.Int32, objAbsenceBookingsEAL.PageRecord);
            dbHrPayroll.AddInParameter(dbCommand, "@SortExpression", DbType.String, objAbsenceBookingsEAL.SortExpression.Trim());
            dbHrPayroll.AddInParameter(dbCommand, "@SortDirection", DbType.String, objAbsenceBookingsEAL.SortDirection.Trim());

            if (objAbsenceBookingsEAL.EmployeeIdref > 0)
            {
                dbHrPayroll.AddInParameter(dbCommand, "@EmployeeId", DbType.String, objAbsenceBookingsEAL.EmployeeIdref);
            }

            return dbHrPayroll.ExecuteDataSet(dbCommand);

        }
    }
}
