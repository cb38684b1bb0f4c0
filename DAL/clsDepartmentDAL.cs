/*
 * Wraps the Department stored procedures, one method per operation. Each method builds a Database
 * from DatabaseFactory, prepares a stored procedure command and binds parameters from its
 * arguments or a clsDepartmentEAL object. It then runs the command as a DataSet, scalar or
 * non-query. A zero ID or a blank string means "not given", so the matching parameter is left off
 * the call. Every method stores its command in the shared dbCommand field, and Dispose releases
 * only the command from the most recent call.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using TAClientCommon;
using EAL;

namespace DAL
{
    #region "clsDepartmentDAL"

    public class clsDepartmentDAL
    {
        private DbCommand dbCommand;

        #region SelectMethods

        public DataTable SelectAll(decimal UserIdRef)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("Department_SelectAll");

            // A UserIdRef of 0 means no user was given, so the parameter is omitted rather than
            // sent as 0.
            if (UserIdRef != 0)
            {
                dbDatabase.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, UserIdRef);
            }

            return dbDatabase.ExecuteDataSet(dbCommand).Tables[0];
        }

        public DataTable SelectByCriteria(clsDepartmentEAL objDepartmentEAL)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("Department_SelectByCriteria");

            if (objDepartmentEAL.UserIdRef != 0)
            {
                dbDatabase.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objDepartmentEAL.UserIdRef);
            }

            if (objDepartmentEAL.DepartmentId != 0)
            {
                dbDatabase.AddInParameter(dbCommand, "@DepartmentId", DbType.Decimal, objDepartmentEAL.DepartmentId);
            }

            if (objDepartmentEAL.DepartmentCode.Trim() != string.Empty)
            {
                dbDatabase.AddInParameter(dbCommand, "@DepartmentCode", DbType.String, objDepartmentEAL.DepartmentCode.Trim());    
            }

            if (objDepartmentEAL.DepartmentName.Trim() != string.Empty)
            {
                dbDatabase.AddInParameter(dbCommand, "@DepartmentName", DbType.String, objDepartmentEAL.DepartmentName.Trim());
            }

            return dbDatabase.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// CompanyIdList is always sent as one string parameter, even when empty; only UserIdRef is
        /// optional.
        /// </summary>
        public DataTable SelectByCompanyId(string CompanyIdList, decimal UserIdRef)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("Department_SelectByCompanyId");
            dbDatabase.AddInParameter(dbCommand, "@CompanyId", DbType.String, CompanyIdList);

            if (UserIdRef != 0)
            {
                dbDatabase.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, UserIdRef);
            }

            return dbDatabase.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// Returns a paged, sorted result. The page position, sort column, sort direction, code and
        /// name are always sent, and the strings are trimmed first, so all four strings must be
        /// non-null. The whole DataSet is returned, so callers can read every result set the
        /// procedure yields.
        /// </summary>
        public DataSet PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, clsDepartmentEAL objDepartmentEAL)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("Department_PagingData");
            dbDatabase.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            dbDatabase.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            dbDatabase.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression.Trim());
            dbDatabase.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection.Trim());
            dbDatabase.AddInParameter(dbCommand, "@DepartmentName", DbType.String, objDepartmentEAL.DepartmentName.Trim());
            dbDatabase.AddInParameter(dbCommand, "@DepartmentCode", DbType.String, objDepartmentEAL.DepartmentCode.Trim());
          
            if (objDepartmentEAL.UserIdRef != 0)
            {
                dbDatabase.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objDepartmentEAL.UserIdRef);
            }

            return dbDatabase.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// Returns the first column of the first row the procedure selects, passed through
        /// clsCheckDBNull.ToDecimal. Code and name are trimmed before they are sent.
        /// </summary>
        public decimal Insert(clsDepartmentEAL objDepartmentEAL)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("Department_Insert");
            dbDatabase.AddInParameter(dbCommand, "@DepartmentCode", DbType.String, objDepartmentEAL.DepartmentCode.Trim());    
            dbDatabase.AddInParameter(dbCommand, "@DepartmentName", DbType.String, objDepartmentEAL.DepartmentName.Trim());
            dbDatabase.AddInParameter(dbCommand, "@CreatedBy", DbType.Decimal, objDepartmentEAL.CreatedBy);
            dbDatabase.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, objDepartmentEAL.CreatedDate);
            
            return clsCheckDBNull.ToDecimal(dbDatabase.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// Same shape as Insert, but the row is identified by DepartmentId and the modification
        /// fields are sent in place of the creation fields.
        /// </summary>
        public decimal Update(clsDepartmentEAL objDepartmentEAL)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("Department_Update");
            dbDatabase.AddInParameter(dbCommand, "@DepartmentId", DbType.Decimal, objDepartmentEAL.DepartmentId);
            dbDatabase.AddInParameter(dbCommand, "@DepartmentCode", DbType.String, objDepartmentEAL.DepartmentCode.Trim());    
            dbDatabase.AddInParameter(dbCommand, "@DepartmentName", DbType.String, objDepartmentEAL.DepartmentName.Trim());
            dbDatabase.AddInParameter(dbCommand, "@ModifiedBy", DbType.Decimal, objDepartmentEAL.ModifiedBy);
            dbDatabase.AddInParameter(dbCommand, "@ModifiedDate", DbType.DateTime, objDepartmentEAL.ModifiedDate);
            
            return clsCheckDBNull.ToDecimal(dbDatabase.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// Only DepartmentId is read from the object.
        /// </summary>
        public void Delete(clsDepartmentEAL objDepartmentEAL)
        {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = dbDatabase.GetStoredProcCommand("Department_Delete");
            dbDatabase.AddInParameter(dbCommand, "@DepartmentId", DbType.Decimal, objDepartmentEAL.DepartmentId);


            try
            {
                dbDatabase.ExecuteNonQuery(dbCommand);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // SqlException number 547 is rethrown as a plain Exception carrying the "in use"
                // message, with the original exception kept as InnerException. Any other
                // SqlException is thrown again.
                if (ex.Number == 547)
                {
                    throw new System.Exception("Department is already in use so you can not delete this Department.", ex);
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Disposes only the command from the last method call. Calling it before any query does
        /// nothing, because dbCommand is still null.
        /// </summary>
        public void Dispose()
        {
            if (dbCommand != null)
            {
                dbCommand.Dispose();
            }
        }
        #endregion
    }
    #endregion
}
