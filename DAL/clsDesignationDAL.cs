/*
 * Wraps the Designation stored procedures. Each method gets the default configured Database,
 * builds a stored-procedure command, fills parameters from its arguments or a clsDesignationEAL
 * object, and executes it. Designations also carry a department reference, which Insert, Update
 * and PagingData always send and SelectByCriteria can filter by through a text value. Lookups
 * return the first result table, paging the whole DataSet, and Insert and Update a decimal scalar.
 * Each call stores its command in dbCommand, which Dispose releases.
 */
using System;
using System.Linq;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using TAClientCommon;
using System.Data.SqlClient;

namespace DAL
{
    public class clsDesignationDAL : IDisposable
    {
        /// <summary>
        /// Reassigned by each method and read only by Dispose.
        /// </summary>
        private DbCommand dbCommand;
        /// <summary>
        /// To get All Designation
        /// </summary>
        public DataTable SelectAll(decimal UserIdRef)
        {
            Database dbSQL;
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Designation_SelectAll");
            // Any non-zero id is sent, negatives included: SelectAll(0) adds no @UserIdRef, while
            // SelectAll(-1) or SelectAll(3) does.
            if (UserIdRef != 0)
            {
                dbSQL.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, UserIdRef);
            }
            return dbSQL.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// Filters are optional and added only when set. DisplayAllIfNoDepartment, true by default,
        /// is the one flag always passed, so the procedure receives it even when no department
        /// filter is given.
        /// </summary>
        public DataTable SelectByCriteria(EAL.clsDesignationEAL objDesignationEAL, bool DisplayAllIfNoDepartment = true)
        {
            Database dbSQL;
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Designation_SelectByCriteria");
            if (objDesignationEAL.DesignationId != 0)
                dbSQL.AddInParameter(dbCommand, "@DesignationId", DbType.Decimal, objDesignationEAL.DesignationId);
            // The department filter comes from the string DepartmentIdList and is sent under
            // @DepartmentIdRef as text; a value of only spaces leaves it off.
            if (clsCheckDBNull.ToStr(objDesignationEAL.DepartmentIdList).Trim() != "")
                dbSQL.AddInParameter(dbCommand, "@DepartmentIdRef", DbType.String, objDesignationEAL.DepartmentIdList.Trim());
            if (clsCheckDBNull.ToStr(objDesignationEAL.DesignationCode).Trim() != string.Empty)
                dbSQL.AddInParameter(dbCommand, "@DesignationCode", DbType.String, objDesignationEAL.DesignationCode.Trim());
            if (clsCheckDBNull.ToStr(objDesignationEAL.DesignationName).Trim() != string.Empty)
                dbSQL.AddInParameter(dbCommand, "@DesignationName", DbType.String, objDesignationEAL.DesignationName.Trim());
            if (objDesignationEAL.UserIdRef != 0)
                dbSQL.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objDesignationEAL.UserIdRef);
            dbSQL.AddInParameter(dbCommand, "@DisplayAllIfNoDepartment", DbType.Boolean, DisplayAllIfNoDepartment);
            return dbSQL.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// To get Designation By Paging 
        /// </summary>
        public DataSet PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, EAL.clsDesignationEAL objDesignationEAL)
        {
            Database dbSQL;
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Designation_PagingData");
            dbSQL.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            dbSQL.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            // Sort values are trimmed, so SortExpression and SortDirection must be non-null here.
            dbSQL.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression.Trim());
            dbSQL.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection.Trim());
            // Unlike the optional filters in SelectByCriteria, name, code and department are
            // always sent, even when blank or zero. Name and code must be non-null because they
            // are trimmed directly.
            dbSQL.AddInParameter(dbCommand, "@DesignationName", DbType.String, objDesignationEAL.DesignationName.Trim());
            dbSQL.AddInParameter(dbCommand, "@DesignationCode", DbType.String, objDesignationEAL.DesignationCode.Trim());
            dbSQL.AddInParameter(dbCommand, "@DepartmentIdRef", DbType.Decimal, objDesignationEAL.DepartmentIdRef);
            if (objDesignationEAL.UserIdRef != 0)
                dbSQL.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objDesignationEAL.UserIdRef);
            // Every result set the procedure produces reaches the caller, not just the first.
            return dbSQL.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// To insert record in Designation
        /// </summary>
        public decimal Insert(EAL.clsDesignationEAL objDesignationEAL)
        {
            Database dbSQL;
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Designation_Insert");
            dbSQL.AddInParameter(dbCommand, "@DesignationCode", DbType.String, objDesignationEAL.DesignationCode.Trim());
            dbSQL.AddInParameter(dbCommand, "@DesignationName", DbType.String, objDesignationEAL.DesignationName.Trim());
            dbSQL.AddInParameter(dbCommand, "@CreatedBy", DbType.Decimal, objDesignationEAL.CreatedBy);
            dbSQL.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, objDesignationEAL.CreatedDate);
            // Each designation is sent with its department reference alongside the trimmed code
            // and name and the creation audit fields.
            dbSQL.AddInParameter(dbCommand, "@DepartmentIdRef", DbType.Decimal, objDesignationEAL.DepartmentIdRef);
            // The first column of the first returned row, converted by clsCheckDBNull.ToDecimal,
            // is the result.
            return clsCheckDBNull.ToDecimal(dbSQL.ExecuteScalar(dbCommand));
        }
        /// <summary>
        /// To update record in Designation
        /// </summary>
        public decimal Update(EAL.clsDesignationEAL objDesignationEAL)
        {
            Database dbSQL;
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Designation_Update");
            // DesignationId picks the row. Code, name, the modification audit fields and
            // DepartmentIdRef are all sent on every update, with code and name trimmed and
            // required to be non-null.
            dbSQL.AddInParameter(dbCommand, "@DesignationId", DbType.Decimal, objDesignationEAL.DesignationId);
            dbSQL.AddInParameter(dbCommand, "@DesignationCode", DbType.String, objDesignationEAL.DesignationCode.Trim());
            dbSQL.AddInParameter(dbCommand, "@DesignationName", DbType.String, objDesignationEAL.DesignationName.Trim());
            dbSQL.AddInParameter(dbCommand, "@ModifiedBy", DbType.Decimal, objDesignationEAL.ModifiedBy);
            dbSQL.AddInParameter(dbCommand, "@ModifiedDate", DbType.DateTime, objDesignationEAL.ModifiedDate);
            dbSQL.AddInParameter(dbCommand, "@DepartmentIdRef", DbType.Decimal, objDesignationEAL.DepartmentIdRef);
            return clsCheckDBNull.ToDecimal(dbSQL.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// Delete records from Designation
        /// </summary>
        public void Delete(EAL.clsDesignationEAL objDesignationEAL)
        {
            Database dbSQL;
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Designation_Delete");
            dbSQL.AddInParameter(dbCommand, "@DesignationId", DbType.Decimal, objDesignationEAL.DesignationId);
            try
            {
                dbSQL.ExecuteNonQuery(dbCommand);
            }
            catch (SqlException sqlEx)
            {
                // Error number 547 from the delete becomes an exception whose message says the
                // designation is in use. The SqlException is kept as its inner exception so
                // callers can show the message and still inspect the cause; other SQL errors are
                // rethrown.
                if (sqlEx.Number == 547)
                {
                    throw new Exception("Designation is already in use so you can not delete this Designation.", sqlEx);
                }
                else
                {
                    throw sqlEx;
                }
            }
        }

        /// <summary>
        /// When no method has run yet, dbCommand is still null and nothing is released; otherwise
        /// only the command from the latest call is disposed.
        /// </summary>
        public void Dispose()
        {
            if (dbCommand != null)
            {
                this.dbCommand.Dispose();
            }
        }
    }
}
