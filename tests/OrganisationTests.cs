/*
 * Tests adding, editing, searching, paging and deleting branches, departments, designations,
 * grades and payroll calendars. It also checks that rows an employee refers to can't be deleted.
 * Each test builds codes and names from one random prefix with "A" and "B" appended, so searches
 * by that prefix find exactly the test's two rows. Refused deletes surface in two ways: branches,
 * departments, designations and grades throw an Exception with a message, while payroll calendars
 * return false.
 */
using System;
using System.Data;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    public class OrganisationTests
    {
        static string NewCode()
        {
            // Eight hex digits of a new GUID with no letter in front, so the codes stay short and
            // tests append "A" or "B".
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        static decimal Id(DataRow row, string column)
        {
            return Convert.ToDecimal(row[column]);
        }

        [Fact]
        public void BranchesAreAddedEditedFoundPagedAndDeleted()
        {
            clsBranchDAL dal = new clsBranchDAL();
            string code = NewCode();
            decimal north = dal.Insert(new clsBranchEAL { BranchCode = code + "A", BranchName = code + " North", CreatedDate = DateTime.Now });
            decimal south = dal.Insert(new clsBranchEAL { BranchCode = code + "B", BranchName = code + " South", CreatedDate = DateTime.Now });

            // Update is expected to return the edited row's id, and the same holds for the other
            // types below.
            Assert.Equal(south, dal.Update(new clsBranchEAL { BranchId = south, BranchCode = code + "B", BranchName = code + " East", ModifiedDate = DateTime.Now }));
            DataTable found = dal.SelectByCriteria(new clsBranchEAL { BranchCode = "", BranchName = code + " East" });
            // Names sort descending as "North" then "East". Page 2 of size 1 therefore holds the
            // renamed south branch, and the total of 2 is read before north is deleted.
            DataSet page = dal.PagingData(2, 1, "BranchName", "DESC", new clsBranchEAL { BranchCode = code, BranchName = "" });
            dal.Delete(new clsBranchEAL { BranchId = north });

            Assert.Equal(south, Id(found.Rows[0], "BranchId"));
            Assert.Equal(south, Id(page.Tables[0].Rows[0], "BranchId"));
            Assert.Equal(2, Convert.ToInt32(page.Tables[1].Rows[0]["TotalRecords"]));
            // Looking up the deleted branch by id is expected to find nothing.
            Assert.Empty(dal.SelectByCriteria(new clsBranchEAL { BranchId = north, BranchCode = "", BranchName = "" }).Rows);
        }

        [Fact]
        public void DepartmentsAreAddedEditedFoundByCompanyPagedAndDeleted()
        {
            clsDepartmentDAL dal = new clsDepartmentDAL();
            string code = NewCode();
            decimal sales = dal.Insert(new clsDepartmentEAL { DepartmentCode = code + "A", DepartmentName = code + " Sales", CreatedDate = DateTime.Now });
            decimal stores = dal.Insert(new clsDepartmentEAL { DepartmentCode = code + "B", DepartmentName = code + " Stores", CreatedDate = DateTime.Now });
            // The company lists only the stores department. The result of SelectByCompanyId below
            // is expected to hold just that row, so the leading 0 in the id list adds none.
            decimal company = new clsCompanyDAL().Insert(new clsCompanyEAL { CompanyCode = code, CompanyName = code, Comments = "", DepartmentIdList = stores.ToString(), CreatedDate = DateTime.Now });

            Assert.Equal(stores, dal.Update(new clsDepartmentEAL { DepartmentId = stores, DepartmentCode = code + "B", DepartmentName = code + " Goods In", ModifiedDate = DateTime.Now }));
            DataTable byCompany = dal.SelectByCompanyId("0," + company, 0);
            // After the rename, names sort ascending as "Goods In" before "Sales", so stores comes
            // first and sales second.
            DataSet page = dal.PagingData(1, 5, "DepartmentName", "ASC", new clsDepartmentEAL { DepartmentCode = code, DepartmentName = "" });
            dal.Delete(new clsDepartmentEAL { DepartmentId = sales });

            Assert.Equal(stores, Id(Assert.Single(byCompany.Select()), "DepartmentId"));
            Assert.Equal(new[] { stores, sales }, new[] { Id(page.Tables[0].Rows[0], "DepartmentId"), Id(page.Tables[0].Rows[1], "DepartmentId") });
            Assert.Empty(dal.SelectByCriteria(new clsDepartmentEAL { DepartmentId = sales, DepartmentCode = "", DepartmentName = "" }).Rows);
        }

        [Fact]
        public void DesignationsAreAddedEditedFoundByDepartmentPagedAndDeleted()
        {
            clsDesignationDAL dal = new clsDesignationDAL();
            string code = NewCode();
            decimal department = new clsDepartmentDAL().Insert(new clsDepartmentEAL { DepartmentCode = code, DepartmentName = code, CreatedDate = DateTime.Now });
            decimal clerk = dal.Insert(new clsDesignationEAL { DesignationCode = code + "A", DesignationName = code + " Clerk", CreatedDate = DateTime.Now });
            decimal driver = dal.Insert(new clsDesignationEAL { DesignationCode = code + "B", DesignationName = code + " Driver", CreatedDate = DateTime.Now });

            // Only the driver is given a department, so searches by department find it and not the
            // clerk.
            Assert.Equal(driver, dal.Update(new clsDesignationEAL { DesignationId = driver, DesignationCode = code + "B", DesignationName = code + " Driver", DepartmentIdRef = department, ModifiedDate = DateTime.Now }));
            DataTable found = dal.SelectByCriteria(new clsDesignationEAL { DepartmentIdList = department + ",0" });
            // With false, the clerk, which has no department, is expected not to be returned.
            DataTable noDepartment = dal.SelectByCriteria(new clsDesignationEAL { DesignationCode = code + "A" }, false);
            // Filtering by code prefix and department together leaves only the driver.
            DataSet page = dal.PagingData(1, 5, "DesignationCode", "ASC", new clsDesignationEAL { DesignationCode = code, DesignationName = "", DepartmentIdRef = department });
            dal.Delete(new clsDesignationEAL { DesignationId = clerk });

            Assert.Equal(driver, Id(Assert.Single(found.Select()), "DesignationId"));
            Assert.Empty(noDepartment.Rows);
            Assert.Equal(driver, Id(Assert.Single(page.Tables[0].Select()), "DesignationId"));
            Assert.Empty(dal.SelectByCriteria(new clsDesignationEAL { DesignationId = clerk }).Rows);
        }

        [Fact]
        public void GradesAreAddedEditedFoundPagedAndDeletedAndAUserSeesOnlyHisOwn()
        {
            clsGradeDAL dal = new clsGradeDAL();
            string code = NewCode();
            decimal junior = dal.Insert(new clsGradeEAL { GradeCode = code + "A", GradeName = code + " Junior", CreatedDate = DateTime.Now });
            decimal senior = dal.Insert(new clsGradeEAL { GradeCode = code + "B", GradeName = code + " Senior", CreatedDate = DateTime.Now });
            // A new user is linked only to the senior grade. The next line reads the user's id
            // back through that link.
            Sql.Execute("INSERT INTO Users (UserName) VALUES (UUID()); INSERT INTO UserGrade (UserIdRef, GradeIdRef) VALUES (LAST_INSERT_ID(), " + senior + ")");
            decimal user = Convert.ToDecimal(Sql.Execute("SELECT UserIdRef FROM UserGrade WHERE GradeIdRef = " + senior));

            Assert.Equal(senior, dal.Update(new clsGradeEAL { GradeId = senior, GradeCode = code + "B", GradeName = code + " Lead", ModifiedDate = DateTime.Now }));
            DataTable found = dal.SelectByCriteria(new clsGradeEAL { GradeCode = code + "B", GradeName = "" });
            // Codes sort descending as "B" then "A", so page 1 of size 1 holds the senior grade.
            DataSet page = dal.PagingData(1, 1, "GradeCode", "DESC", new clsGradeEAL { GradeCode = code, GradeName = "" });
            // The user is expected to see only the grade linked to them.
            DataTable usersGrades = dal.SelectAll(user);
            dal.Delete(new clsGradeEAL { GradeId = junior });

            Assert.Equal(code + " Lead", Assert.Single(found.Select())["GradeName"]);
            Assert.Equal(senior, Id(Assert.Single(page.Tables[0].Select()), "GradeId"));
            Assert.Equal(senior, Id(Assert.Single(usersGrades.Select()), "GradeId"));
            Assert.Empty(dal.SelectByCriteria(new clsGradeEAL { GradeId = junior, GradeCode = "", GradeName = "" }).Rows);
        }

        [Fact]
        public void PayrollCalendarsAreAddedEditedFoundPagedAndDeleted()
        {
            clsPayrollCalendarDAL dal = new clsPayrollCalendarDAL();
            string code = NewCode();
            // Type 1 is the weekly calendar and type 4 the monthly one. The search below expects
            // type 4 to come back named "Monthly".
            clsPayrollCalendarEAL weekly = new clsPayrollCalendarEAL { PayrollCalendarCode = code + "A", PayrollCalendarName = code + " Weekly", PayrollCalendarType = 1, StartDate = new DateTime(2026, 1, 5), EndDate = new DateTime(2026, 12, 27), CreatedDate = DateTime.Now };
            clsPayrollCalendarEAL monthly = new clsPayrollCalendarEAL { PayrollCalendarCode = code + "B", PayrollCalendarName = code + " Monthly", PayrollCalendarType = 4, StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 12, 31), CreatedDate = DateTime.Now };
            weekly.PayrollCalendarId = dal.Insert(weekly);
            monthly.PayrollCalendarId = dal.Insert(monthly);
            // The update moves only the monthly calendar's end date, which the search below
            // expects to read back.
            monthly.EndDate = new DateTime(2027, 3, 31);

            // Update returns the id as a long, so the expected value is cast to match.
            Assert.Equal((long)monthly.PayrollCalendarId, dal.Update(monthly));
            DataRow found = dal.Select(monthly).Tables[0].Rows[0];
            // Names sort ascending with "Monthly" before "Weekly", so row 0 is the monthly
            // calendar.
            DataSet page = dal.PagingData(1, 5, "PayrollCalendarName", "ASC", new clsPayrollCalendarEAL { PayrollCalendarCode = code });

            Assert.Equal(new DateTime(2027, 3, 31), Convert.ToDateTime(found["EndDate"]));
            Assert.Equal("Monthly", found["PayrollPeriodTypeName"]);
            Assert.Equal(monthly.PayrollCalendarId, Id(page.Tables[0].Rows[0], "PayrollCalendarId"));
            Assert.Equal(2, Convert.ToInt32(page.Tables[1].Rows[0]["TotalRecords"]));
            Assert.True(dal.Delete(weekly.PayrollCalendarId));
            Assert.Empty(dal.Select(weekly).Tables[0].Rows);
        }

        [Fact]
        public void RowsAnEmployeeUsesAreNotDeleted()
        {
            string code = NewCode();
            decimal branch = new clsBranchDAL().Insert(new clsBranchEAL { BranchCode = code, BranchName = code, CreatedDate = DateTime.Now });
            decimal department = new clsDepartmentDAL().Insert(new clsDepartmentEAL { DepartmentCode = code, DepartmentName = code, CreatedDate = DateTime.Now });
            decimal designation = new clsDesignationDAL().Insert(new clsDesignationEAL { DesignationCode = code, DesignationName = code, CreatedDate = DateTime.Now });
            decimal grade = new clsGradeDAL().Insert(new clsGradeEAL { GradeCode = code, GradeName = code, CreatedDate = DateTime.Now });
            // Payroll calendar Insert returns a long, unlike the decimal ids of the other types.
            long calendar = new clsPayrollCalendarDAL().Insert(new clsPayrollCalendarEAL { PayrollCalendarCode = code, PayrollCalendarName = code, PayrollCalendarType = 4, CreatedDate = DateTime.Now });
            // One employee refers to all five rows, so each delete below is refused.
            Sql.Execute(string.Format("INSERT INTO Employee (EmployeeCode, FirstName, LastName, BranchIdRef, DepartmentIdRef, DesignationIdRef, GradeIdRef, PayrollCalendarIdref) VALUES ('{0}', 'A', 'B', {1}, {2}, {3}, {4}, {5})",
                code, branch, department, designation, grade, calendar));

            Assert.Equal("Branch is already in use so you can not delete this Branch.",
                Assert.Throws<Exception>(() => new clsBranchDAL().Delete(new clsBranchEAL { BranchId = branch })).Message);
            Assert.Equal("Department is already in use so you can not delete this Department.",
                Assert.Throws<Exception>(() => new clsDepartmentDAL().Delete(new clsDepartmentEAL { DepartmentId = department })).Message);
            Assert.Equal("Designation is already in use so you can not delete this Designation.",
                Assert.Throws<Exception>(() => new clsDesignationDAL().Delete(new clsDesignationEAL { DesignationId = designation })).Message);
            Assert.Equal("Grade is already in use so you can not delete this Grade.",
                Assert.Throws<Exception>(() => new clsGradeDAL().Delete(new clsGradeEAL { GradeId = grade })).Message);
            // Unlike the other four types, a refused calendar delete is expected to return false
            // rather than throw.
            Assert.False(new clsPayrollCalendarDAL().Delete(calendar));
        }
    }
}
