/*
 * Tests the absence code and booking data layer against a live database, with nothing mocked. Each
 * test makes an absence code with a random name. Where a booking is needed, it also makes an
 * employee entitled to that code. It then books through clsAbsenceBookingsDAL and checks the
 * result through the booked-absence list, holiday planning and leave totals. Fixed dates and the
 * code's 08:00 daily hours give the expected numbers: 3 days, 1440 minutes, 7 days left.
 */
using System;
using System.Data;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    public class AbsenceTests
    {
        /// <summary>
        /// From and To are both counted, so the booking spans three days. That is the source of the
        /// expected Days of 3, the 3 × 480 booking minutes and the three planning rows.
        /// </summary>
        static readonly DateTime From = new DateTime(2026, 6, 1), To = new DateTime(2026, 6, 3);

        /// <summary>
        /// "A" plus the first eight hex digits of a new GUID gives a nine-character code. It is
        /// unlikely to match a row left by an earlier run, so inserts don't hit the duplicate check
        /// tested below.
        /// </summary>
        static string NewCode() { return "A" + Guid.NewGuid().ToString("N").Substring(0, 8); }

        /// <summary>
        /// BookingHours "08:00" is 480 minutes, and the booking tests multiply that by the booked
        /// days. The first test expects Insert to return 0 when the code already exists and the new
        /// id otherwise.
        /// </summary>
        static decimal AddCode(string code)
        {
            using (clsAbsenceCodeDAL dal = new clsAbsenceCodeDAL())
                return dal.Insert(new clsAbsenceCodeEAL { AbsenceCode = code, Description = "Holiday", BookingHours = "08:00", DisplayColor = "#00FF00",
                    IsAllowleaveType = true, AbsenceBookingOption = 1, CreatedDate = DateTime.Now });
        }

        // An employee with a 10-day yearly entitlement to the code.
        static decimal AddEmployee(decimal code)
        {
            // The employee is inserted with SQL. SELECT LAST_INSERT_ID() in the same batch returns
            // its new key, which the entitlement row below then refers to.
            decimal emp = Convert.ToDecimal(Sql.Execute("INSERT INTO Employee (EmployeeCode, FirstName, LastName, EmployeeStatus) VALUES ('" + NewCode()
                + "', 'Hol', 'Iday', 'Active'); SELECT LAST_INSERT_ID()"));
            Sql.Execute("INSERT INTO EmployeeLeaves (EmployeeIDref, AbsenceCodeIDref, StartDate, Entitlement, EntitlementUnit) VALUES ("
                + emp + ", " + code + ", '2026-01-01', 10, 'D')");
            return emp;
        }

        /// <summary>
        /// The booking calls take their employees as a table with one EmployeeIDref column, and one
        /// row books for one employee.
        /// </summary>
        static DataTable Employees(decimal emp)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("EmployeeIDref", typeof(decimal));
            dt.Rows.Add(emp);
            return dt;
        }

        /// <summary>
        /// Each call builds a new entity, so HourBookingKeepsItsMinutes can change its copy without
        /// affecting other bookings.
        /// </summary>
        static clsAbsenceBookingsEAL Booking(decimal code)
        {
            return new clsAbsenceBookingsEAL { AbsenceCodeIDref = code, FromDate = From, ToDate = To, BookingOption = 1, IsFullDay = true, CreatedDate = DateTime.Now };
        }

        /// <summary>
        /// Totals cover the whole calendar year, so Taken counts every booking the test made.
        /// Balance is then expected to be the 10-day entitlement minus Taken.
        /// </summary>
        static DataRow Total(decimal emp)
        {
            return new clsEmployeeDAL().SelectLeaveTotalByEmployeeIdList(emp.ToString(), new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), "").Rows[0];
        }

        [Fact]
        public void CodeIsAddedEditedFoundAndDeleted()
        {
            clsAbsenceCodeDAL dal = new clsAbsenceCodeDAL();
            string code = NewCode();
            decimal id = AddCode(code);
            // A second insert with the same code is expected to give 0 rather than throw.
            Assert.Equal(0, AddCode(code));

            // The edit starts from the stored row, so the update carries the booking hours set at
            // insert. The search below then expects 08:00 to survive.
            clsAbsenceCodeEAL edited = new clsAbsenceCodeEAL(dal.SelectById(id));
            edited.Description = "Annual leave";
            Assert.Equal(id, dal.Update(edited));

            clsAbsenceCodeEAL found = new clsAbsenceCodeEAL(dal.SelectCustomRecords(new clsAbsenceCodeEAL { AbsenceCode = code }));
            Assert.Equal("Annual leave", found.Description);
            Assert.Equal("08:00", found.BookingHours);
            // Delete is expected to succeed here because no booking uses this code, unlike the
            // refusal at the end of the next test.
            Assert.True(dal.Delete(id));
            Assert.Equal(0, dal.SelectById(id).Rows.Count);
        }

        [Fact]
        public void BookingOverSeveralDaysShowsInPlanningAndTotalsAndKeepsItsCode()
        {
            decimal code = AddCode(NewCode()), emp = AddEmployee(code);
            new clsAbsenceBookingsDAL().Booking(Booking(code), Employees(emp));

            // The list is filtered to this test's code alone, so row 0 is this booking.
            DataSet booked = new clsAbsenceBookingsDAL().SelectBookedAbsenceDetails(new clsAbsenceBookingsEAL { PageIndex = 1, PageRecord = 10,
                SortExpression = "", SortDirection = "", AbsenceCodeList = code.ToString() }, 0);
            DataRow row = booked.Tables[0].Rows[0];
            // Three full days at 480 minutes each give 1440 booking minutes.
            Assert.Equal(3m, Convert.ToDecimal(row["Days"]));
            Assert.Equal(3 * 480m, Convert.ToDecimal(row["BookingMinutes"]));
            Assert.Equal(emp, new clsAbsenceBookingsEAL(new clsAbsenceBookingsDAL().SelectByHeaderId(Convert.ToDecimal(row["AbsenceBookingHeaderID"]))).EmployeeIdref);

            // The window runs five days past To, yet only the three booked days are expected back.
            // The second table's first cell is expected to be 1. The third table holds one row per
            // absence day, the first being From.
            DataSet plan = new clsEmployeeDAL().SelectHolidayPlanningDetails_ForEmployeePortal(new clsEmployeeEAL { FromDate = From, ToDate = To.AddDays(5),
                PageIndex = 1, PageRecord = 10, EmployeeId = emp }, 0);
            Assert.Equal(1, Convert.ToInt32(plan.Tables[1].Rows[0][0]));
            Assert.Equal(3, plan.Tables[2].Rows.Count);
            Assert.Equal(From, Convert.ToDateTime(plan.Tables[2].Rows[0]["AbsenceDate"]));

            // 10 days entitled − 3 taken leaves a Balance of 7.
            Assert.Equal(3m, Convert.ToDecimal(Total(emp)["Taken"]));
            Assert.Equal(7m, Convert.ToDecimal(Total(emp)["Balance"]));

            // The code is in use: its delete is refused.
            Assert.False(new clsAbsenceCodeDAL().Delete(code));
        }

        [Fact]
        public void HourBookingKeepsItsMinutes()
        {
            decimal code = AddCode(NewCode()), emp = AddEmployee(code);
            clsAbsenceBookingsEAL hours = Booking(code);
            // Option 3 with IsFullDay false books From alone for BookingInTime. "02:30" is 2 × 60
            // + 30 = 150 minutes, which the list reports. The totals query, given the same
            // "02:30", reports it as 2.5 hours.
            hours.ToDate = From; hours.BookingOption = 3; hours.IsFullDay = false; hours.BookingInTime = "02:30";
            new clsAbsenceBookingsDAL().Booking(hours, Employees(emp));

            DataRow row = new clsAbsenceBookingsDAL().SelectBookedAbsenceDetails(new clsAbsenceBookingsEAL { PageIndex = 1, PageRecord = 10,
                SortExpression = "", SortDirection = "", AbsenceCodeList = code.ToString() }, 0).Tables[0].Rows[0];
            Assert.Equal(150m, Convert.ToDecimal(row["BookingMinutes"]));
            Assert.Equal("02:30", new clsAbsenceBookingsEAL(new clsAbsenceBookingsDAL().SelectByHeaderId(Convert.ToDecimal(row["AbsenceBookingHeaderID"]))).BookingInTime);
            Assert.Equal(2.5m, Convert.ToDecimal(new clsEmployeeDAL().SelectLeaveTotalByEmployeeIdList(emp.ToString(), From, To, "02:30").Rows[0]["CurrentBookingHours"]));
        }

        [Fact]
        public void ApprovedLeaveRequestIsOpenedAndRejectedFromItsList()
        {
            decimal code = AddCode(NewCode()), emp = AddEmployee(code);
            // A request is made first. Under Status 1 it is the employee's only request, so row 0
            // gives its header id.
            new clsAbsenceBookingsDAL().BookingForLeaveRequest(Booking(code), Employees(emp));
            clsEmployeeEAL filter = new clsEmployeeEAL { PageIndex = 1, PageRecord = 10, SortExpression = "", SortDirection = "", EmployeeId = emp, Status = 1 };
            decimal request = Convert.ToDecimal(new clsEmployeeDAL().SelectEmployeeLeaveRequestsCustomRecords(filter, 0, 0, 0).Tables[0].Rows[0]["AbsenceBookingHeaderID"]);
            // An approval is an ordinary booking that carries the request's header id. Afterwards,
            // the same header id is expected to show under Status 2.
            clsAbsenceBookingsEAL approval = Booking(code);
            approval.AbsenceBookingHeaderRequestID = request;
            new clsAbsenceBookingsDAL().Booking(approval, Employees(emp));

            filter.Status = 2;
            DataRow row = new clsEmployeeDAL().SelectEmployeeLeaveRequestsCustomRecords(filter, 0, 0, 0).Tables[0].Rows[0];
            Assert.Equal(request, Convert.ToDecimal(row["AbsenceBookingHeaderID"]));
            Assert.Equal(emp, new clsAbsenceBookingsEAL(new clsAbsenceBookingsDAL().SelectByHeaderId_ForLeaveRequests(request)).EmployeeIdref);
            // Rejection is by booking id, not header id, and is expected to return 1. Afterwards
            // the approved days no longer count as Taken, and the request shows under Status 3.
            Assert.Equal(1m, new clsEmployeeDAL().RejectLeaveRequest(Convert.ToInt32(row["AbsenceBookingID"])));

            Assert.Equal(0m, Convert.ToDecimal(Total(emp)["Taken"]));
            filter.Status = 3;
            Assert.Equal(request, Convert.ToDecimal(new clsEmployeeDAL().SelectEmployeeLeaveRequestsCustomRecords(filter, 0, 0, 0).Tables[0].Rows[0]["AbsenceBookingHeaderID"]));
        }
    }
}
