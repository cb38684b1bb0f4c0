/*
 * Exercises the time-category and working-rule DALs against the shared test database. Categories
 * are inserted, edited, paged and deleted, and working rules are saved with a table of breaks,
 * read back, edited and deleted. The tests also check that a category or rule still referenced
 * elsewhere is refused on delete. Every test makes its own rows under unique codes, so rows left
 * by earlier runs never clash with the ones a test looks up.
 */
using System;
using System.Data;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    public class TimeRuleTests
    {
        /// <summary>
        /// "T" plus the first 8 hex digits of a new GUID gives a 9-character code, unique enough to
        /// find a test's own rows by code or name.
        /// </summary>
        static string Code() { return "T" + Guid.NewGuid().ToString("N").Substring(0, 8); }

        static decimal NewCategory(string code)
        {
            // Insert returns the new category's id, which the tests pass on as the rule's
            // normal-rate category or use to find the row.
            return new clsTimeCategoryDAL().Insert(new clsTimeCategoryEAL { CategoryCode = code, CategoryName = code + " rate", Description = "d", CreatedDate = DateTime.Now });
        }

        /// <summary>
        /// Builds an unsaved rule on payroll period type 1 with a 5-minute late allowance and two
        /// breaks: the first is 30 minutes and paid, the second 15 minutes and unpaid. The tests
        /// below read these values back in this order.
        /// </summary>
        static clsWorkingRuleEAL NewRule(string name, decimal category)
        {
            DataTable breaks = new DataTable();
            breaks.Columns.Add("BreakNo", typeof(int));
            breaks.Columns.Add("BreakMinutes", typeof(int));
            breaks.Columns.Add("IsPaid", typeof(bool));
            breaks.Rows.Add(1, 30, true);
            breaks.Rows.Add(2, 15, false);
            return new clsWorkingRuleEAL { WorkingRuleName = name, PayrollPeriodTypeID = 1, StartDate = new DateTime(2026, 1, 5), LateAfterMinutes = 5,
                NormalRateTimeCategoryIDref = category, CreatedDate = DateTime.Now, dtWorkingRuleBreaks = breaks };
        }

        [Fact]
        public void TimeCategoryIsAddedEditedFoundPagedAndDeleted()
        {
            clsTimeCategoryDAL dal = new clsTimeCategoryDAL();
            string code = Code();
            decimal id = NewCategory(code);

            // Update returns the id it changed, which is compared with the inserted one.
            Assert.Equal(id, dal.Update(new clsTimeCategoryEAL { TimeCategoryId = id, CategoryCode = code, CategoryName = "Edited " + code, Description = "e", ModifiedDate = DateTime.Now }));
            dal.UpdateWithPayElementNumber(new clsTimeCategoryEAL { TimeCategoryId = id, PayElementNumber = "P9" });
            // The code alone, with an empty name, picks out just this category, so row 0 is the
            // edited one.
            DataRow row = dal.SelectByCriteria(new clsTimeCategoryEAL { CategoryCode = code, CategoryName = "" }).Rows[0];
            // The page is filtered by code plus the partial name "Edited". Table 0 holds the rows
            // and table 1 the total count, expected to be 1.
            DataSet page = dal.PagingData(1, 10, "CategoryName", "ASC", new clsTimeCategoryEAL { CategoryCode = code, CategoryName = "Edited" });

            Assert.Equal("Edited " + code, row["CategoryName"]);
            Assert.Equal("P9", row["PayElementNumber"]);
            Assert.Equal(id, Convert.ToDecimal(page.Tables[0].Rows[0]["TimeCategoryId"]));
            Assert.Equal(1L, Convert.ToInt64(page.Tables[1].Rows[0]["TotalRecords"]));

            dal.Delete(new clsTimeCategoryEAL { TimeCategoryId = id });
            // After the delete, the same lookup by id finds no row.
            Assert.Equal(0, dal.SelectByCriteria(new clsTimeCategoryEAL { TimeCategoryId = id, CategoryCode = "", CategoryName = "" }).Rows.Count);
        }

        [Fact]
        public void TimeCategoryInUseIsNotDeleted()
        {
            decimal category = NewCategory(Code());
            // The rule points its normal rate at the category, which makes the delete below throw.
            new clsWorkingRuleDAL().Insert(NewRule(Code(), category));

            Exception ex = Assert.Throws<Exception>(() => new clsTimeCategoryDAL().Delete(new clsTimeCategoryEAL { TimeCategoryId = category }));
            Assert.Contains("already in use", ex.Message);
        }

        [Fact]
        public void WorkingRuleIsAddedWithDetailsEditedFoundAndDeleted()
        {
            clsWorkingRuleDAL dal = new clsWorkingRuleDAL();
            string name = Code();
            decimal id = dal.Insert(NewRule(name, NewCategory(Code())));

            DataSet saved = dal.SelectById(id);
            // Table 1 of SelectById holds the break rows, and the first is the 30-minute paid one.
            Assert.Equal(2, saved.Tables[1].Rows.Count);
            Assert.True(Convert.ToBoolean(saved.Tables[1].Rows[0]["IsPaid"]));
            Assert.Equal(30, Convert.ToInt32(saved.Tables[1].Rows[0]["BreakMinutes"]));

            // The edit passes category 0, and the assertion further down expects the stored
            // reference to come back as DBNull rather than 0.
            clsWorkingRuleEAL edit = NewRule(name + "x", 0);
            edit.WorkingRuleID = id;
            // Dropping the unpaid break before the update shows that the rule's breaks follow the
            // table sent: one row remains afterwards.
            edit.dtWorkingRuleBreaks.Rows.RemoveAt(1);
            Assert.Equal(id, dal.Update(edit));
            DataSet page = dal.SelectCustomPagingData(1, 10, "WorkingRuleName", "ASC", new clsWorkingRuleEAL { WorkingRuleName = name + "x", PayrollPeriodTypeID = 1 });
            Assert.Equal(id, Convert.ToDecimal(page.Tables[0].Rows[0]["WorkingRuleID"]));
            Assert.Single(dal.SelectById(id).Tables[1].Rows);
            Assert.Equal(DBNull.Value, dal.SelectWorkingRuleDetails(new clsWorkingRuleEAL { WorkingRuleID = id }).Rows[0]["NormalRateTimeCategoryIDref"]);

            Assert.True(dal.Delete(id));
            // After a successful delete, table 0 of SelectById is empty.
            Assert.Empty(dal.SelectById(id).Tables[0].Rows);
        }

        [Fact]
        public void WorkingRuleOfAnEmployeeGivesItsPeriodAndIsNotDeleted()
        {
            clsWorkingRuleDAL dal = new clsWorkingRuleDAL();
            decimal id = dal.Insert(NewRule(Code(), 0));
            // Both statements run in one Execute call because LAST_INSERT_ID is per connection and
            // Execute opens a new connection each time. UUID() keeps the employee code unique.
            object emp = Sql.Execute("INSERT INTO Employee (EmployeeCode, FirstName, LastName) VALUES (UUID(), 'A', 'B'); SELECT LAST_INSERT_ID()");
            Sql.Execute("INSERT INTO EmployeeWorkingRules (EmployeeIDref, WorkingRuleIDref, StartDate) VALUES (" + emp + ", " + id + ", '2026-01-05')");

            // The rule starts on a Monday and the queried day is the Wednesday of its second week.
            // The expected period therefore starts seven days after the rule start and ends six
            // days after that.
            DataRow period = dal.GetWorkingRuleEnddate(Convert.ToDecimal(emp), new DateTime(2026, 1, 14)).Rows[0];
            Assert.Equal(new DateTime(2026, 1, 12), Convert.ToDateTime(period["PeriodStartDate"]));
            Assert.Equal(new DateTime(2026, 1, 18), Convert.ToDateTime(period["EndDate"]));
            Assert.Equal(id, Convert.ToDecimal(dal.FillEmployeeWorkingRuleDropdown(new clsWorkingRuleEAL { EmployeeId = Convert.ToDecimal(emp) }).Rows[0]["WorkingRuleID"]));
            // With an employee assigned, Delete returns false instead of throwing, unlike the
            // category delete above.
            Assert.False(dal.Delete(id));
        }

        [Fact]
        public void DefaultWorkingRuleIsTheFirstActiveOneCreated()
        {
            new clsWorkingRuleDAL().Insert(NewRule(Code(), 0));
            // The insert makes sure the table has rows. Sorting the active ones by WorkingRuleID
            // puts the lowest id first, and that rule is what the employee DAL must return as the
            // default.
            DataRow[] active = new clsWorkingRuleDAL().SelectByCriteria(new clsWorkingRuleEAL()).Select("IsActive = true", "WorkingRuleID");

            Assert.Equal(active[0]["WorkingRuleID"].ToString(), new clsEmployeeDAL().SelectDefaultWorkingRule().Rows[0]["WorkingRuleID"].ToString());
        }
    }
}
