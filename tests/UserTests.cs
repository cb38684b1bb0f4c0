/*
 * Covers the user, login, role, menu-rights, employee-login, licence, settings, error-log and
 * common helpers of the DAL against the shared database. Most tests create their own rows under
 * unique codes and leave them. The licence and settings tests restore those tables in finally
 * blocks. Users are saved through SaveUser, their id is then found by user name, and login checks
 * go through clsLoginDAL.VerifyLogin. The error-log test builds an HttpContext by hand, with a
 * session and a form post, so ErrorLog.Log receives a request shaped as a page would send it.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    public class UserTests
    {
        readonly clsUserDAL users = new clsUserDAL();

        static string NewCode()
        {
            // "U" plus 8 hex digits of a new GUID make a 9-character code, used for user names,
            // role codes and employee codes.
            return "U" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        static decimal Id(string insertSql)
        {
            // The id query is appended so both statements share Execute's single connection, which
            // LAST_INSERT_ID needs.
            return Convert.ToDecimal(Sql.Execute(insertSql + "; SELECT LAST_INSERT_ID()"));
        }

        /// <summary>Saves an active user with password "Pw1" and returns the user as stored.</summary>
        clsUserEAL AddUser(string scopeCompanies = "")
        {
            // The user is active with empty branch, department, designation and grade lists. Only
            // the company list comes from the caller.
            clsUserEAL user = new clsUserEAL
            {
                UserName = NewCode(), FirstName = "Ann", LastName = "Lee", EmailAddress = "ann@example.org", Password = "Pw1", IsActive = 1,
                CreatedDate = DateTime.Now, ModifiedDate = DateTime.Now, UserCompanyList = scopeCompanies, UserBranchList = "",
                UserDepartmentList = "", UserDesignationList = "", UserGradeList = ""
            };
            users.SaveUser(user);
            // SaveUser's result is not used. The id is read back through getPassWord by user name,
            // which also shows the name was stored.
            user.UserId = Convert.ToDecimal(users.getPassWord(user.UserName).Rows[0]["UserId"]);
            return user;
        }

        static bool Login(string name, string password)
        {
            return new clsLoginDAL().VerifyLogin(new clsLoginEAL { UserName = name, Password = password });
        }

        [Fact]
        public void SavedUserIsFoundPagedAndEditedWithItsScope()
        {
            // The company id, as a string, becomes the user's one-item company list.
            decimal company = Id("INSERT INTO Company (CompanyCode, CompanyName) VALUES (UUID(), 'Scope')");
            clsUserEAL user = AddUser(company.ToString());

            DataRow found = users.getUserDetails(user).Tables[0].Rows[0];
            // The filter pairs IsActive -1 with the exact user name, and the count in table 1 is
            // expected to be 1.
            DataSet page = users.PagingData(1, 10, "UserName", "ASC", new clsUserEAL { UserName = user.UserName, IsActive = -1 });
            user.FirstName = "Bea";
            // The password is left empty for the update, and the old one still logs in at the end
            // of the test.
            user.Password = "";
            user.UserCompanyList = "";
            users.UpdateUser(user);
            DataRow edited = users.getUserDetails(user).Tables[0].Rows[0];

            Assert.True(users.UserExists(user));
            Assert.Equal(company.ToString(), found["UserCompanyList"].ToString());
            Assert.Equal(1, Convert.ToInt32(page.Tables[1].Rows[0][0]));
            Assert.Contains(users.SelectUsersForDropdown().Rows.Cast<DataRow>(), r => r["UserName"].ToString() == user.UserName);
            Assert.Equal("Bea", edited["FirstName"]);
            // The emptied company list comes back as DBNull, not as an empty string.
            Assert.Equal(DBNull.Value, edited["UserCompanyList"]);
            Assert.True(Login(user.UserName, "Pw1"));
        }

        [Fact]
        public void LoginNeedsAnActiveUserAndTheExactPassword()
        {
            clsUserEAL user = AddUser();
            DataTable byName = new clsLoginDAL().GetUserDetailsbyName(new clsLoginEAL { UserName = user.UserName });

            Assert.Equal(user.UserId, Convert.ToDecimal(byName.Rows[0]["UserId"]));
            // A password with surrounding spaces passes, but a change of case or an empty password
            // fails.
            Assert.True(Login(user.UserName, " Pw1 "));
            // With a UserId given and an empty name, validateLoginDetail still finds the user by
            // id and password.
            Assert.Single(users.validateLoginDetail(new clsUserEAL { UserId = user.UserId, UserName = "", Password = "Pw1" }).Tables[0].Rows);
            Assert.False(Login(user.UserName, "pw1"));
            Assert.False(Login(user.UserName, ""));
            Assert.Empty(users.validateLoginDetail(new clsUserEAL { UserName = user.UserName, Password = "Pw2" }).Tables[0].Rows);

            // Deactivation alone makes both VerifyLogin and validateLoginDetail refuse the right
            // password.
            users.ActivateDeactivateUser(new clsUserEAL { UserId = user.UserId, IsActive = 0, ModifiedDate = DateTime.Now });

            Assert.False(Login(user.UserName, "Pw1"));
            Assert.Empty(users.validateLoginDetail(new clsUserEAL { UserName = user.UserName, Password = "Pw1" }).Tables[0].Rows);
        }

        [Fact]
        public void ChangedPasswordReplacesTheOldOneAndDeletedUserIsGone()
        {
            clsUserEAL user = AddUser();

            // UpdatePassword returns the user's id, and getPassWord then reads back exactly the
            // value that was sent.
            Assert.Equal(user.UserId, users.UpdatePassword(new clsUserEAL { UserId = user.UserId, Password = "New2" }));
            Assert.Equal("New2", users.getPassWord(user.UserName).Rows[0]["Password"]);
            Assert.False(Login(user.UserName, "Pw1"));
            Assert.True(Login(user.UserName, "New2"));

            // After DeleteUser, UserExists finds no match for the same user.
            users.DeleteUser(user);

            Assert.False(users.UserExists(user));
        }

        [Fact]
        public void RoleIsSavedFoundAndNotDeletedWhileAShiftUsesIt()
        {
            // clsRoleDAL is disposable, and one instance serves every call inside the using block.
            using (clsRoleDAL roles = new clsRoleDAL())
            {
                string code = NewCode();
                decimal id = roles.Insert(new clsRoleEAL { RoleCode = code, RoleName = "Cook", CreatedDate = DateTime.Now });
                roles.Update(new clsRoleEAL { RoleId = id, RoleCode = code, RoleName = "Chef", ModifiedDate = DateTime.Now });
                decimal unused = roles.Insert(new clsRoleEAL { RoleCode = NewCode(), RoleName = "Spare", CreatedDate = DateTime.Now });
                // A schedule row holding nothing but this role's id is enough to block the role's
                // delete.
                Sql.Execute("INSERT INTO ShiftSchedules (Role) VALUES (" + id + ")");

                Assert.Equal("Chef", roles.SelectByCriteria(new clsRoleEAL { RoleCode = code, RoleName = "" }).Rows[0]["RoleName"]);
                Assert.Equal(1, Convert.ToInt32(roles.PagingData(1, 10, "RoleName", "DESC", new clsRoleEAL { RoleCode = code, RoleName = "" }).Tables[1].Rows[0][0]));
                Assert.Contains(roles.SelectAll().Rows.Cast<DataRow>(), r => r["RoleCode"].ToString() == code);
                // The referenced role throws an Exception mentioning "in use", while the
                // unreferenced one below is deleted and no longer found.
                Exception inUse = Assert.Throws<Exception>(() => roles.Delete(new clsRoleEAL { RoleId = id }));
                Assert.Contains("in use", inUse.Message);
                roles.Delete(new clsRoleEAL { RoleId = unused });
                Assert.Equal(0, roles.SelectByCriteria(new clsRoleEAL { RoleId = unused, RoleCode = "", RoleName = "" }).Rows.Count);
            }
        }

        [Fact]
        public void RoleTrackingAddsTheHoursWorkedInEachRole()
        {
            string code = NewCode();
            decimal role = Id("INSERT INTO Role (RoleCode, RoleName) VALUES ('" + code + "', 'Till')");
            decimal employee = Id("INSERT INTO Employee (EmployeeCode, FirstName, LastName) VALUES ('" + code + "', 'Ann', 'Lee')");
            // Two rows of 300 and 150 minutes fall inside the report's range. The third lies after
            // the range ends and is expected to be left out.
            Sql.Execute("INSERT INTO EmployeeTimeSheetDetails (EmployeeIDref, ShiftDate, RoleIDref, WorkedMinutes) VALUES (" + employee + ", '2026-02-02', " + role + ", 300), ("
                + employee + ", '2026-02-03', " + role + ", 150), (" + employee + ", '2026-03-01', " + role + ", 60)");

            // The report is filtered by this employee's code and the one role id. Its 450 minutes
            // give a single row of 7.5 hours.
            DataTable report = new clsRoleDAL().SelectNoOfHoursForRole(0, code, new DateTime(2026, 2, 1), new DateTime(2026, 2, 28), role.ToString(), 0, 0).Tables[0];

            Assert.Equal(7.5m, Convert.ToDecimal(report.Rows.Cast<DataRow>().Single()["NoOfHours"]));
        }

        [Fact]
        public void MenusAndRightsAreSavedReadAndRemovedWithTheirParent()
        {
            // Random ids between one million and two billion keep these menus apart from other
            // runs' menus. child = parent + 1 stays below int.MaxValue.
            int parent = new Random().Next(1000000, 2000000000), child = parent + 1;
            // Parent 0 makes the first menu top-level. The second menu is saved under it and then
            // renamed to "Page" by Update.
            clsMenuDAL.Insert(parent, 0, "Top", "", 1, 1, "", "", true, 0, DateTime.Now, 0, DateTime.Now);
            clsMenuDAL.Insert(child, parent, "Leaf", "", 2, 1, "Leaf.aspx", "Leaf", true, 0, DateTime.Now, 0, DateTime.Now);
            clsMenuDAL.Update(child, parent, "Page", "", 2, 1, "Page.aspx", "Page", true, 0, DateTime.Now, 0, DateTime.Now);
            clsUserEAL user = AddUser();
            clsUserRightsDetailDAL rights = new clsUserRightsDetailDAL();
            DataTable grid = new DataTable();
            grid.Columns.Add("MenuIdRef", typeof(int));
            grid.Columns.Add("IsView", typeof(bool));
            grid.Columns.Add("IsQuickMenu", typeof(bool));
            // The rights grid lets the user view only the child and marks only the child as a
            // quick menu.
            grid.Rows.Add(parent, false, false);
            grid.Rows.Add(child, true, true);

            // Both new menus already appear in the user's rights list before any rights are saved
            // for them.
            Assert.Equal(2, rights.GetUserMenuRightsDetail(user.UserId).Select("MenuId IN (" + parent + ", " + child + ")").Length);
            // Save returns the id of the user whose rights it stored.
            Assert.Equal(user.UserId, rights.Save(user.UserId, 0, grid));
            Assert.Equal("Page", clsMenuDAL.Select(child).Tables[0].Rows[0]["MenuName"]);
            Assert.Single(clsMenuDAL.SelectByParentMenuIdRef(parent).Tables[0].Rows);
            Assert.True(Convert.ToBoolean(rights.GetMenuRightsByUserIdAndMenuId(user.UserId, child).Rows[0]["IsView"]));
            Assert.False(Convert.ToBoolean(rights.GetMenuRightsByUserIdAndMenuId(user.UserId, parent).Rows[0]["IsView"]));
            // Of the two ids in the comma list, only the child is a quick menu, so one row comes
            // back.
            Assert.Single(rights.GetQuickMenuRightsByUserIdAndMenuIdList(user.UserId, parent + "," + child).Rows);
            // Table 1 of the user's login details holds the child's page URL as renamed by Update.
            Assert.Equal("Page.aspx", new clsLoginDAL().GetUserDetailsbyUserId(new clsLoginEAL { UserId = user.UserId }).Tables[1].Rows[0]["PageUrl"]);

            // Deleting by parent removes the child, and the parent still needs its own Delete.
            clsMenuDAL.DeleteByParentMenuIdRef(parent);
            Assert.Empty(clsMenuDAL.Select(child).Tables[0].Rows);
            clsMenuDAL.Delete(parent);
            Assert.Empty(clsMenuDAL.Select(parent).Tables[0].Rows);
        }

        [Fact]
        public void EmployeeLogsInAndClocksByPhoneOnlyWhileActiveAndAllowed()
        {
            string code = NewCode();
            // The employee's user name equals its code, it has a password and
            // IsAllowEmployeeClocking is set, and no status is given at insert.
            decimal id = Id("INSERT INTO Employee (EmployeeCode, ClockingNumber, FirstName, LastName, UserName, Password, IsAllowEmployeeClocking) VALUES ('"
                + code + "', '" + code + "', 'Ann', 'Lee', '" + code + "', 'Pw1', 1)");
            clsEmployeeLoginDAL dal = new clsEmployeeLoginDAL();
            clsEmployeeLoginEAL login = new clsEmployeeLoginEAL { UserName = code, Password = "Pw1" };
            // A fresh GUID is the clocking's own id, and the coordinates are what SelectLocation
            // is expected to return.
            clsEmployeeLoginEAL clocking = new clsEmployeeLoginEAL { ActualClockingID = Guid.NewGuid().ToString(), EmployeeId = id, ClockingNumber = code, Location_Lat = 51.5m, Location_Long = -0.12m };

            Assert.True(dal.VerifyLogin(login));
            Assert.False(dal.VerifyLogin(new clsEmployeeLoginEAL { UserName = code, Password = "pw1" }));
            // VerifyLoginForEmployeeInformation refuses the same employee that VerifyLogin
            // accepts.
            Assert.False(dal.VerifyLoginForEmployeeInformation(login));
            Assert.Equal(id, Convert.ToDecimal(dal.GetEmployeeDetailsbyName(login).Rows[0]["EmployeeId"]));
            Assert.Equal(code, dal.GetEmployeeDetailsbyEmployeeId(clocking).Tables[0].Rows[0]["EmployeeCode"]);
            // InsertClockingNow returns the number of clockings written, here 1.
            Assert.Equal(1, dal.InsertClockingNow(clocking));
            Assert.Equal(51.5m, Convert.ToDecimal(dal.SelectLocation(clocking).Rows[0]["Location_Lat"]));

            // Once the employee is terminated, login fails and a new clocking writes nothing.
            Sql.Execute("UPDATE Employee SET EmployeeStatus = 'Terminated' WHERE EmployeeId = " + id);
            // A new id makes SelectLocation below look for the refused clocking rather than the
            // one saved earlier.
            clocking.ActualClockingID = Guid.NewGuid().ToString();

            Assert.False(dal.VerifyLogin(login));
            Assert.Equal(0, dal.InsertClockingNow(clocking));
            Assert.Empty(dal.SelectLocation(clocking).Rows);
        }

        [Fact]
        public void LicenceIsStoredAsGivenAndItsLoginTimeChecked()
        {
            clsLicenseInfoDAL dal = new clsLicenseInfoDAL();
            string customer = NewCode();
            // Registration returns the new row's id as a string, which the finally block uses for
            // clean-up.
            string id = dal.Registration(new clsLicenseInfoEAL { CustomerId = customer, Key1 = "sealed-1", NoOfEmployee = "sealed-2" });
            try
            {
                // Update finds the row by CustomerId. Key1 is not sent and keeps its registered
                // value.
                dal.Update(new clsLicenseInfoEAL { CustomerId = customer, NoOfEmployee = "sealed-3", LoginStatus = "sealed-4", CompanyLoginDateTime = "sealed-5" });
                DataRow stored = dal.SelectAll().Rows.Cast<DataRow>().Single(r => r["CustomerId"].ToString() == customer);

                Assert.Equal(id, stored["LicenseInfoID"].ToString());
                Assert.Equal("sealed-1", stored["Key1"]);
                Assert.Equal("sealed-3", stored["NoOfEmployee"]);
                // The check matches on both login time and status, so a different time gives
                // false.
                Assert.True(dal.CheckExistCompanyLoginTime(new clsLicenseInfoEAL { CompanyLoginDateTime = "sealed-5", LoginStatus = "sealed-4" }));
                Assert.False(dal.CheckExistCompanyLoginTime(new clsLicenseInfoEAL { CompanyLoginDateTime = "sealed-6", LoginStatus = "sealed-4" }));
            }
            finally
            {
                // This runs even if an assertion fails, so the test's licence row never stays
                // behind as the newest one.
                Sql.Execute("DELETE FROM LicenseInfo WHERE LicenseInfoID = " + id);
            }
        }

        [Fact]
        public void SettingsAreSavedInOneRowByEachGroup()
        {
            // The settings table is copied under a unique name and restored in full in the finally
            // block.
            string backup = "tmpSettings" + NewCode();
            Sql.Execute("CREATE TABLE " + backup + " AS SELECT * FROM SystemSettings");
            try
            {
                using (clsSystemSettingsDAL dal = new clsSystemSettingsDAL())
                {
                    // InsertUpdateGeneral returns the settings row's id. Passing it to the later
                    // calls puts every settings group into that one row.
                    decimal id = dal.InsertUpdateGeneral(new clsSystemSettingsEAL { DurationDisplayUnit = "H", DateCulture = "en-GB", TimeFormat = "HH:mm", PageSize = 25, IsEnableLeaveRequests = true, CreatedDate = DateTime.Now });
                    dal.InsertUpdateWarnings(new clsSystemSettingsEAL { SystemsettingID = id, WarningLateCode = "LT", CreatedDate = DateTime.Now });
                    // This overwrites the display unit and late code set by the two calls above,
                    // while PageSize and the leave flag from the general group survive.
                    dal.InsertUpdate(new clsSystemSettingsEAL { SystemsettingID = id, DurationDisplayUnit = "M", WarningLateCode = "LA", CreatedDate = DateTime.Now });
                    // UpdateCurrentLockDate returns the id of the settings row it changed.
                    Assert.Equal(id, dal.UpdateCurrentLockDate(new DateTime(2026, 1, 31), 0, DateTime.Now));
                    DataRow row = dal.Select().Rows[0];

                    Assert.Equal(id, Convert.ToDecimal(row["SystemsettingID"]));
                    Assert.Equal("M", row["DurationDisplayUnit"]);
                    Assert.Equal("LA", row["WarningLateCode"]);
                    Assert.Equal(25, Convert.ToInt32(row["PageSize"]));
                    Assert.True(Convert.ToBoolean(row["IsEnableLeaveRequests"]));
                    Assert.Equal(new DateTime(2026, 1, 31), Convert.ToDateTime(row["CurrentLockDate"]));
                }
            }
            finally
            {
                // Emptying the table before copying back leaves exactly the saved rows, and the
                // copy is then dropped.
                Sql.Execute("DELETE FROM SystemSettings; INSERT INTO SystemSettings SELECT * FROM " + backup + "; DROP TABLE " + backup);
            }
        }

        // Logs an error from a page as ASP.NET hands it over: a signed-in user, a login form post and a
        // session holding a null value.
        static void LogFromLoginPage(string message)
        {
            // The private static configSystem field is read before any System.Web object is built,
            // so it still holds the program's configuration.
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object programConfig = configSystem.GetValue(null);
            HttpContext page = new HttpContext(new HttpRequest("", "http://localhost/Login.aspx", ""), new HttpResponse(new StringWriter()));
            // The identity named "1" with no roles gives the request an authenticated user.
            page.User = new GenericPrincipal(new GenericIdentity("1"), null);
            SessionStateItemCollection session = new SessionStateItemCollection();
            session["UserName"] = "ann";
            // The null value must still leave its key in the logged SessionInfo, as the assertion
            // below expects.
            session["PendingRequest"] = null;
            // Attaches an in-process session holding the two items to the context, so the page's
            // session returns them.
            SessionStateUtility.AddHttpSessionStateToContext(page, new HttpSessionStateContainer("s", session, new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // Request.Form is read-only once built. Clearing the collection's non-public
            // IsReadOnly flag lets the test add form fields.
            typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page.Request.Form, false);
            page.Request.Form["txtUserName"] = "ann";
            page.Request.Form["txtPassword"] = "S3cret";
            // Outside a web server Mono's web configuration reads no connection string: the program's is put back.
            configSystem.SetValue(null, programConfig);
            // HttpContext.Current is cleared in finally, so no later test sees this context.
            HttpContext.Current = page;
            // Throwing and catching gives the exception a stack trace before ErrorLog.Log receives
            // it.
            try { throw new InvalidOperationException(message); }
            catch (Exception ex) { ErrorLog.Log(ex); }
            finally { HttpContext.Current = null; }
        }

        [Fact]
        public void TemplateErrorLogAndCommonHelpersWork()
        {
            decimal template = Id("INSERT INTO EmailTemplate (TemplateName, TemplateSubject) VALUES ('Leave', 'Your leave')");
            decimal role = Id("INSERT INTO Role (RoleCode, RoleName) VALUES ('" + NewCode() + "', 'Temp')");
            LogFromLoginPage("Boom");

            Assert.Equal("Your leave", new clsEmailTemplateDAL().Select((int)template).Tables[0].Rows[0]["TemplateSubject"]);
            // Exactly one logged error carries the message "Boom".
            DataRow logged = ErrorLog.GetErrorList().Rows.Cast<DataRow>().Single(r => r["ErrorMessage"].ToString() == "Boom");
            // The logged post data keeps the user name but shows the password field's value as
            // five asterisks.
            Assert.Equal("txtUserName=ann&txtPassword=*****", logged["PostData"]);
            Assert.Contains("PendingRequest", logged["SessionInfo"].ToString());
            // DeleteErrorList clears the whole list, not only this entry.
            ErrorLog.DeleteErrorList();
            Assert.Empty(ErrorLog.GetErrorList().Rows);

            // Sets IsActive to 0 and ModifiedBy to "7" on the role, read back together as "0,7".
            clsCommonDAL.SetRecordActiveInactive("Role", "RoleId", role, false, "7", DateTime.Now);
            Assert.Equal("0,7", Sql.Execute("SELECT CONCAT(IsActive, ',', ModifiedBy) FROM Role WHERE RoleId = " + role));
            // A table name that carries a second statement must make the call throw.
            Assert.ThrowsAny<Exception>(() => clsCommonDAL.SetRecordActiveInactive("Role; DROP TABLE Role", "RoleId", role, true, "7", DateTime.Now));
            // The server date must lie within five minutes of the local clock.
            Assert.True(Math.Abs((clsCommonDAL.GetServerDate() - DateTime.Now).TotalMinutes) < 5);
        }
    }
}
