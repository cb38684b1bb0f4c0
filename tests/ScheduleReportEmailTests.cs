/*
 * Tests of the scheduled report mail calls: saving a schedule with its parameters, finding it by
 * name, asking whether it is due, marking it sent, and deleting it. The second test checks that a
 * schedule whose end date has passed is never returned as due.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    public class ScheduleReportEmailTests
    {
        readonly clsEmployeeDAL dal = new clsEmployeeDAL();

        [Fact]
        public void ScheduleIsKeptFoundAndDueUntilItsMailIsSent()
        {
            // A random suffix keeps the schedule name unique, so the name search finds only this
            // schedule.
            string name = "Weekly " + Guid.NewGuid().ToString("N").Substring(0, 8);
            DataTable parameters = new DataTable();
            parameters.Columns.Add("ParameterName");
            parameters.Columns.Add("ParameterValue");
            // 9 one-digit, 90 two-digit and 601 three-digit numbers plus 699 commas make 2691
            // characters, and the read-back compares the whole value.
            string employees = string.Join(",", Enumerable.Range(1, 700));   // longer than 1000 characters
            parameters.Rows.Add("EmployeeIdList", employees);
            // Starting yesterday with a 7-day interval and a 00:00 send time makes the schedule
            // due at once.
            dal.ScheduleReportEmailInsert(new clsEmployeeEAL { ScheduleName = name, Report = 2, ScheduleStartDate = DateTime.Today.AddDays(-1), EmailSendDuration = 7,
                EmailSendTime = "00:00", EmailRecipient = "pay@example.org", dtReportParameters = parameters });

            clsEmployeeEAL filter = new clsEmployeeEAL { PageIndex = 1, PageRecord = 10, SortExpression = "", SortDirection = "", ScheduleName = name };
            DataSet found = dal.SelectScheduleReports(filter);
            // Tables[1] carries the TotalRecords count and Tables[0] holds the page with the
            // schedule's id.
            Assert.Equal(1, Convert.ToInt32(found.Tables[1].Rows[0]["TotalRecords"]));
            decimal id = Convert.ToDecimal(found.Tables[0].Rows[0]["ScheduleReportID"]);
            // Asked for this id while it is due, the call returns the schedule as one row.
            Assert.Equal(1, dal.SendEmailScheduleReports(id).Tables[0].Rows.Count);

            // Sent now: the next mail is a week on, so the schedule is no longer due; the edit keeps the parameters.
            Assert.Equal(id, dal.ScheduleReportEmailUpdate(new clsEmployeeEAL { ScheduleReportID = id, ScheduleName = "", EmailSendTime = "", EmailRecipient = "",
                IsScheduleReportSend = true }, DateTime.Now));
            DataSet read = dal.SelectScheduleReportsById(id);
            // After being sent at DateTime.Now with a 7-day interval, the next send date is today
            // + 7.
            Assert.Equal(DateTime.Today.AddDays(7), Convert.ToDateTime(read.Tables[0].Rows[0]["NextEmailSendDate"]));
            Assert.Equal(employees, read.Tables[1].Rows[0]["ParameterValue"]);
            // Once the next date has moved, the same id is no longer returned as due.
            Assert.Equal(0, dal.SendEmailScheduleReports(id).Tables[0].Rows.Count);

            // An empty string is the result of a successful delete, and reading the id afterwards
            // returns no schedule.
            Assert.Equal("", dal.DeleteScheduleReport(new clsEmployeeEAL { ScheduleReportID = id }));
            Assert.Equal(0, dal.SelectScheduleReportsById(id).Tables[0].Rows.Count);
        }

        [Fact]
        public void SchedulePastItsEndDateIsNotDue()
        {
            string name = "Ended " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The schedule started ten days ago and ended yesterday.
            dal.ScheduleReportEmailInsert(new clsEmployeeEAL { ScheduleName = name, Report = 2, ScheduleStartDate = DateTime.Today.AddDays(-10),
                ScheduleEndDate = DateTime.Today.AddDays(-1), EmailSendDuration = 7, EmailSendTime = "00:00", EmailRecipient = "pay@example.org" });

            // Without an id the call lists every schedule that is due; DataTable.Select on the
            // name shows this one is absent.
            Assert.Empty(dal.SendEmailScheduleReports().Tables[0].Select("ScheduleName = '" + name + "'"));
        }
    }
}
