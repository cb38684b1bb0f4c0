/*
 * Wraps the role stored procedures for listing, search, paging, insert, update and delete, plus a
 * role tracking report query. Instance methods share one dbCommand field that Dispose releases,
 * while the report method keeps its command in a local variable. Role deletes blocked by a
 * constraint are turned into an exception with a readable message.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using EAL;
using TAClientCommon;


namespace DAL
{
    public class clsRoleDAL : IDisposable
    {
        /// <summary>
        /// Holds the command from the latest instance call; SelectNoOfHoursForRole never sets it.
        /// </summary>
        DbCommand dbCommand = null;

        /// <summary>
        /// Returns only the first table from Role_SelectAll.
        /// </summary>
        public DataTable SelectAll()
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("Role_SelectAll");

            return objDB.ExecuteDataSet(dbCommand).Tables[0];
        }


        /// <summary>
        /// RoleId is sent for any non-zero value, negatives included, while UserIdRef is sent only
        /// when positive. RoleCode and RoleName are sent only when non-blank after trimming, and
        /// they must not be null.
        /// </summary>
        public DataTable SelectByCriteria(clsRoleEAL objRoleEAL)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("Role_SelectByCriteria");

            if (objRoleEAL.RoleId != 0)
                objDB.AddInParameter(dbCommand, "@RoleId", DbType.Decimal, objRoleEAL.RoleId);

            if (objRoleEAL.RoleCode.Trim() != string.Empty)
                objDB.AddInParameter(dbCommand, "@RoleCode", DbType.String, objRoleEAL.RoleCode.Trim());

            if (objRoleEAL.RoleName.Trim() != string.Empty)
                objDB.AddInParameter(dbCommand, "@RoleName", DbType.String, objRoleEAL.RoleName.Trim());

            if (objRoleEAL.UserIdRef > 0)
                objDB.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objRoleEAL.UserIdRef);


            return objDB.ExecuteDataSet(dbCommand).Tables[0];
        }


        /// <summary>
        /// RoleName and RoleCode are always sent, trimmed, even when empty, so an empty string
        /// reaches the procedure rather than a missing parameter; only UserIdRef is optional.
        /// </summary>
        public DataSet PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, clsRoleEAL objRoleEAL)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("Role_PagingData");

            objDB.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            objDB.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            objDB.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression.Trim());
            objDB.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection.Trim());
            objDB.AddInParameter(dbCommand, "@RoleName", DbType.String, objRoleEAL.RoleName.Trim());
            objDB.AddInParameter(dbCommand, "@RoleCode", DbType.String, objRoleEAL.RoleCode.Trim());

            if (objRoleEAL.UserIdRef > 0)
                objDB.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objRoleEAL.UserIdRef);

            return objDB.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// Trims RoleCode and RoleName, then returns the value the procedure yields, converted with
        /// clsCheckDBNull.ToDecimal.
        /// </summary>
        public decimal Insert(clsRoleEAL objRoleEAL)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("Role_Insert");

            objDB.AddInParameter(dbCommand, "@RoleCode", DbType.String, objRoleEAL.RoleCode.Trim());
            objDB.AddInParameter(dbCommand, "@RoleName", DbType.String, objRoleEAL.RoleName.Trim());
            objDB.AddInParameter(dbCommand, "@CreatedBy", DbType.Decimal, objRoleEAL.CreatedBy);
            objDB.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, objRoleEAL.CreatedDate);

            return clsCheckDBNull.ToDecimal(objDB.ExecuteScalar(dbCommand));
        }
        /// <summary>
        /// Identifies the role by RoleId and sends the modify fields; its result is converted the
        /// same way as in Insert.
        /// </summary>
        public decimal Update(clsRoleEAL objRoleEAL)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("Role_Update");

            objDB.AddInParameter(dbCommand, "@RoleId", DbType.Decimal, objRoleEAL.RoleId);
            objDB.AddInParameter(dbCommand, "@RoleCode", DbType.String, objRoleEAL.RoleCode.Trim());
            objDB.AddInParameter(dbCommand, "@RoleName", DbType.String, objRoleEAL.RoleName.Trim());
            objDB.AddInParameter(dbCommand, "@ModifiedBy", DbType.Decimal, objRoleEAL.ModifiedBy);
            objDB.AddInParameter(dbCommand, "@ModifiedDate", DbType.DateTime, objRoleEAL.ModifiedDate);

            return clsCheckDBNull.ToDecimal(objDB.ExecuteScalar(dbCommand));
        }
        /// <summary>
        /// A constraint conflict, SQL Server error 547, becomes a general Exception with a
        /// user-facing message and the SqlException as inner exception; other SqlExceptions are
        /// rethrown.
        /// </summary>
        public void Delete(clsRoleEAL objRoleEAL)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("Role_Delete");
            objDB.AddInParameter(dbCommand, "@RoleId", DbType.Decimal, objRoleEAL.RoleId);

            try
            {
                objDB.ExecuteNonQuery(dbCommand);
            }
            catch (SqlException ex)
            {
                if (ex.Number == 547)
                    throw new Exception("Role is already in use so you can not delete this Role.", ex);
                else
                    throw ex;
            }
        }

        /// <summary>
        /// Builds the role tracking report query with a local command, so this call neither sets
        /// dbCommand nor is released by Dispose. UserIdRef is always sent. Every other filter is
        /// left out when unset, meaning an empty string, DateTime.MinValue, or a number of 0 or
        /// less.
        /// </summary>
        public DataSet SelectNoOfHoursForRole(decimal UserIdRef, string EmployeeSearchString, DateTime FromDate, DateTime ToDate
                                                    , string strRoles , int CompanyIDRef, int DepartmentIDRef)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            DbCommand objDbCommand = objDB.GetStoredProcCommand("spReport_RoleTrackingAnalysis");
            // A CommandTimeout of 0 removes the time limit, so a long report run is not cut off by
            // the default timeout.
            objDbCommand.CommandTimeout = 0;

            objDB.AddInParameter(objDbCommand, "UserIdRef", DbType.Decimal, UserIdRef);
              

            if (EmployeeSearchString != string.Empty)
                objDB.AddInParameter(objDbCommand, "Employee", DbType.String, EmployeeSearchString);
            // DateTime.MinValue marks an unset date, so passing default(DateTime) leaves out that
            // bound.
            if (FromDate != DateTime.MinValue)
                objDB.AddInParameter(objDbCommand, "FromDate", DbType.DateTime, FromDate);
            if (ToDate != DateTime.MinValue)
                objDB.AddInParameter(objDbCommand, "ToDate", DbType.DateTime, ToDate);
            if (strRoles != string.Empty)
                objDB.AddInParameter(objDbCommand, "Roles", DbType.String, strRoles);
            if (CompanyIDRef > 0)
                objDB.AddInParameter(objDbCommand, "CompanyIDRef", DbType.Int32, CompanyIDRef);
            if (DepartmentIDRef > 0)
                objDB.AddInParameter(objDbCommand, "DepartmentIDRef", DbType.Int32, DepartmentIDRef);

            return objDB.ExecuteDataSet(objDbCommand);
        }

        #region Dispose Methods
        public void Dispose()
        {
            if (dbCommand != null)
                dbCommand.Dispose();
        }
        #endregion
    }
}
