/*
 * Maps application user records between clsUserEAL and stored procedures on the default configured
 * database: listing, paging, dropdown data, insert, update, activation, delete, name check,
 * password read and update, and login validation. Each method creates its own command and runs it,
 * so no state is shared between calls. Optional values are either sent as null or left out of the
 * command depending on sentinel values in the entity: 0 for UserId, -1 for IsActive, and blank
 * strings for the branch, company, department, designation and grade lists. Several methods call
 * Trim on entity strings, so those strings must not be null.
 */
using System;
using EAL;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using TAClientCommon;
using System.Data.SqlClient;

namespace DAL
{
    public class clsUserDAL
    {

        #region SELECT: Select users based on criteria
        public DataSet getUserDetails(EAL.clsUserEAL objUserEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("Users_Select");
            // A UserId of 0 is sent as null rather than 0, so the procedure receives no specific
            // user id.
            if (objUserEAL.UserId == 0)
            {
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserId", DbType.Decimal, null);
            }
            else
            {
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserId", DbType.Decimal, objUserEAL.UserId);
            }
            return dbHRMSystem.ExecuteDataSet(dbCmdHRMSystem);
        }
        #endregion

        #region SELECT: Paging select users based on crteria
        /// <summary>
        /// Returns one page of users; the procedure does the paging and sorting from the values
        /// passed, and the user name filter is trimmed first.
        /// </summary>
        public DataSet PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, EAL.clsUserEAL objUserEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("Users_PagingData");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@PageIndex", DbType.Int32, PageIndex);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@PageRecord", DbType.String, PageRecord);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@SortExpression", DbType.String, SortExpression);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@SortDirection", DbType.String, SortDirection);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@UserName", DbType.String, objUserEAL.UserName.Trim());
            // IsActive of -1 is sent as null, meaning no active-state filter; any other value is
            // passed through.
            if (objUserEAL.IsActive == -1)
            {
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "IsActive", DbType.String, null);
            }
            else
            {
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "IsActive", DbType.String, objUserEAL.IsActive);
            }
            return dbHRMSystem.ExecuteDataSet(dbCmdHRMSystem);
        }
        #endregion

        #region DROPDOWNLIST: Select users for dropdown
        public DataTable SelectUsersForDropdown()
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("Users_SelectForDropdown");
            DataSet dsUsers = dbHRMSystem.ExecuteDataSet(dbCmdHRMSystem);
            DataTable dtUsers = new DataTable();
            // When the procedure returns no table or no rows, an empty DataTable with no columns
            // is returned instead of null.
            if (dsUsers.Tables.Count > 0 && dsUsers.Tables[0].Rows.Count > 0)
            {
                dtUsers = dsUsers.Tables[0];
            }
            return dtUsers;
        }
        #endregion

        #region INSERT: Insert the user
        public void  SaveUser(clsUserEAL objUserEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("Users_Insert");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "FirstName", DbType.String, objUserEAL.FirstName.Trim());
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "LastName", DbType.String, objUserEAL.LastName.Trim());
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "EmailAddress", DbType.String, objUserEAL.EmailAddress.Trim());
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserName", DbType.String, objUserEAL.UserName.Trim());
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "Password", DbType.String, objUserEAL.Password.Trim());
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "IsActive", DbType.Int32, objUserEAL.IsActive);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "CreatedBy", DbType.Decimal, objUserEAL.CreatedBy);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "CreatedDate", DbType.DateTime, objUserEAL.CreatedDate);

            // Each list is sent only when it has non-blank text, so an all-space list leaves the
            // parameter out of the command; a null list throws on Trim.
            if (objUserEAL.UserBranchList.Trim().Length > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserBranchList", DbType.String, objUserEAL.UserBranchList.Trim());

            if (objUserEAL.UserCompanyList.Trim().Length > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserCompanyList", DbType.String, objUserEAL.UserCompanyList.Trim());

            if (objUserEAL.UserDepartmentList.Trim().Length > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserDepartmentList", DbType.String, objUserEAL.UserDepartmentList.Trim());

            if (objUserEAL.UserDesignationList.Trim().Length > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserDesignationList", DbType.String, objUserEAL.UserDesignationList.Trim());

            if (objUserEAL.UserGradeList.Trim().Length > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserGradeList", DbType.String, objUserEAL.UserGradeList.Trim());

            // No value is returned, so the caller learns of failure only through an exception.
            dbHRMSystem.ExecuteNonQuery(dbCmdHRMSystem);
        }
        #endregion

        #region UPDATE: Update the user details
        /// <summary>
        /// Unlike SaveUser, names, email and password are sent without trimming; the lists are
        /// still trimmed and left out when blank.
        /// </summary>
        public void UpdateUser(clsUserEAL objUserEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("Users_Update");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserId", DbType.Decimal, objUserEAL.UserId);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "FirstName", DbType.String, objUserEAL.FirstName);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "LastName", DbType.String, objUserEAL.LastName);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "EmailAddress", DbType.String, objUserEAL.EmailAddress);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "IsActive", DbType.Int32, objUserEAL.IsActive);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "Password", DbType.String, objUserEAL.Password);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "ModifiedBy", DbType.Decimal, objUserEAL.ModifiedBy);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "ModifiedDate", DbType.DateTime, objUserEAL.ModifiedDate);


            if (objUserEAL.UserBranchList.Trim().Length > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserBranchList", DbType.String, objUserEAL.UserBranchList.Trim());

            if (objUserEAL.UserCompanyList.Trim().Length > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserCompanyList", DbType.String, objUserEAL.UserCompanyList.Trim());

            if (objUserEAL.UserDepartmentList.Trim().Length > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserDepartmentList", DbType.String, objUserEAL.UserDepartmentList.Trim());

            if (objUserEAL.UserDesignationList.Trim().Length > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserDesignationList", DbType.String, objUserEAL.UserDesignationList.Trim());

            if (objUserEAL.UserGradeList.Trim().Length > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserGradeList", DbType.String, objUserEAL.UserGradeList.Trim());

            dbHRMSystem.ExecuteNonQuery(dbCmdHRMSystem);
        }
       #endregion

        #region UPDATE: Update the activation and deactivation of user
        /// <summary>
        /// Sets only the IsActive flag and the modification stamp of the user identified by UserId.
        /// </summary>
        public void ActivateDeactivateUser(clsUserEAL objUserEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("Users_UpdateActiveInActive");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "IsActive", DbType.Int32, objUserEAL.IsActive);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "ModifiedBy", DbType.Decimal, objUserEAL.ModifiedBy);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "ModifiedDate", DbType.DateTime, objUserEAL.ModifiedDate);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserId", DbType.Decimal, objUserEAL.UserId);
            dbHRMSystem.ExecuteNonQuery(dbCmdHRMSystem);
        }
       #endregion

        #region DELETE: Delete the selecte user
        public void DeleteUser(clsUserEAL objUserEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("Users_Delete");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserId", DbType.Decimal, objUserEAL.UserId);
            try
            {
                dbHRMSystem.ExecuteNonQuery(dbCmdHRMSystem);
            }
            catch (SqlException sqlex)
            {
                // Error 547 is SQL Server's constraint conflict, meaning other rows still
                // reference the user; it is rethrown as a general Exception with a message fit for
                // display and the SQL error kept as the inner exception.
                if (sqlex.Number == 547)
                {
                    throw new Exception("User is already in use so you can not delete this user.", sqlex);
                }
                else
                {
                    throw sqlex;
                }

            }
        }
       #endregion

        #region SELECT: Check exists of user name
        public bool UserExists(clsUserEAL objUserEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("Users_CheckIfExists");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserName", DbType.String, objUserEAL.UserName.Trim());
            // The first column of the first row is converted by clsCheckDBNull.ToBool.
            return clsCheckDBNull.ToBool(dbHRMSystem.ExecuteScalar(dbCmdHRMSystem));
        }
       #endregion

        #region SELECT: Get password for user
        public DataTable getPassWord(string UserName)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("Users_GetPassword");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserName", DbType.String, UserName.Trim());
            // Indexing Tables[0] throws if the procedure returns no result set.
            return dbHRMSystem.ExecuteDataSet(dbCmdHRMSystem).Tables[0];
        }
        #endregion

        #region UPDATE: Update the password
        public decimal UpdatePassword(clsUserEAL objUserEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("User_UpdatePassword");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@UserId", DbType.Decimal, objUserEAL.UserId);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "@Password", DbType.String, objUserEAL.Password.Trim());
            // The scalar result of the procedure is converted by clsCheckDBNull.ToDecimal and
            // returned as is.
            return clsCheckDBNull.ToDecimal(dbHRMSystem.ExecuteScalar(dbCmdHRMSystem));                    
        }
        #endregion

        #region SELECT: User login detail validation
        public DataSet validateLoginDetail(clsUserEAL objUserEAL)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("User_ValidateLogin");

            // Each criterion is added only when it carries a value: a positive UserId, and a user
            // name or password that is not blank after trimming; any of them may be left out.
            if (objUserEAL.UserId > 0)
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserId", DbType.Decimal, objUserEAL.UserId);

            if (objUserEAL.UserName.Trim() != "")
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UserName", DbType.String, objUserEAL.UserName.Trim());

            if (objUserEAL.Password.Trim() != "")
                dbHRMSystem.AddInParameter(dbCmdHRMSystem, "Password", DbType.String, objUserEAL.Password.Trim());

            return dbHRMSystem.ExecuteDataSet(dbCmdHRMSystem);
        }
        #endregion

    }
}
