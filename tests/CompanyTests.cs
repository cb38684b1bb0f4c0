/*
 * Tests the company data layer: insert and search by code, storing and reading the last
 * calculation date, and refusing to delete a company a user is linked to.
 */
using System;
using System.Data;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    public class CompanyTests
    {
        static clsCompanyEAL NewCompany(string code)
        {
            // Codes get a random suffix so repeated runs don't clash. The empty DepartmentIdList
            // links the company to no department.
            return new clsCompanyEAL { CompanyCode = code, CompanyName = code + " Ltd", Comments = "", DepartmentIdList = "", CreatedDate = DateTime.Now };
        }

        [Fact]
        public void InsertedCompanyIsFoundByItsCode()
        {
            clsCompanyDAL dal = new clsCompanyDAL();
            string code = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
            decimal id = dal.Insert(NewCompany(code));

            DataTable found = dal.SelectCustomRecords(new clsCompanyEAL { CompanyCode = code, CompanyName = "" }).Tables[0];

            Assert.True(id > 0);
            Assert.Equal(id, Convert.ToDecimal(found.Rows[0]["CompanyId"]));
        }

        [Fact]
        public void StoredCalculationDateIsTheLastOneAndMarksTheRunDone()
        {
            clsCompanyDAL dal = new clsCompanyDAL();
            // Reading back after the store is expected to return the stored date as
            // LastCalculationDate, today as NewLastCalculationDate, and the run marked done.
            dal.InsertLastCalculationDate(new DateTime(2026, 3, 1));

            DataRow row = dal.SelectLastCalculationDate(0).Rows[0];

            Assert.Equal(new DateTime(2026, 3, 1), Convert.ToDateTime(row["LastCalculationDate"]));
            Assert.Equal(DateTime.Today, Convert.ToDateTime(row["NewLastCalculationDate"]));
            Assert.True(Convert.ToBoolean(row["IsCalculationDone"]));
        }

        [Fact]
        public void CompanyInUseIsNotDeleted()
        {
            clsCompanyDAL dal = new clsCompanyDAL();
            decimal id = dal.Insert(NewCompany("C" + Guid.NewGuid().ToString("N").Substring(0, 8)));
            // UUID() gives each user a unique name. LAST_INSERT_ID() links the UserCompany row to
            // that user, which is what makes the company count as in use.
            Sql.Execute("INSERT INTO Users (UserName) VALUES (UUID()); INSERT INTO UserCompany (UserIdRef, CompanyIdRef) VALUES (LAST_INSERT_ID(), " + id + ")");

            Assert.False(dal.Delete(id));
        }
    }
}
