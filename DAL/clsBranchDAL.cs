/*
 * Wraps the Branch stored procedures. Each public method gets the default configured Database from
 * Enterprise Library, builds a stored-procedure command, adds parameters from its arguments or a
 * clsBranchEAL object, and runs it. Lookups return the first result table, paging returns the
 * whole DataSet, and Insert and Update return the procedure's scalar result as a decimal. Each
 * call stores its command in the shared dbCommand field, so Dispose releases only the most
 * recently built command.
 */
using System;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using TAClientCommon;
using System.Data.SqlClient;

namespace DAL
{
    public class clsBranchDAL : IDisposable
    {
        private DbCommand dbCommand;

        /// <summary>
        /// To get All Branch
        /// </summary>
        public DataTable SelectAll(decimal UserId = 0)
        {
            Database dbSQL;
            // With no name given, the factory resolves the default database from the application's
            // configuration.
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Branch_SelectAll");
            // Only positive ids are sent: SelectAll(0), the default, adds no @UserIdRef parameter,
            // while SelectAll(7) sends @UserIdRef = 7.
            if (UserId > 0)
                dbSQL.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, UserId);
            return dbSQL.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// Builds a filter from whichever criteria are set. A zero id or a blank code or name
        /// leaves that parameter off the command entirely, so the procedure receives only the
        /// filters the caller filled in.
        /// </summary>
        public DataTable SelectByCriteria(EAL.clsBranchEAL objBranchEAL)
        {
            Database dbSQL;
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Branch_SelectByCriteria");
            if (objBranchEAL.UserIdRef > 0)
                dbSQL.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objBranchEAL.UserIdRef);
            if (objBranchEAL.BranchId != 0)
                dbSQL.AddInParameter(dbCommand, "@BranchId", DbType.Decimal, objBranchEAL.BranchId);
            // BranchCode and BranchName are trimmed before the blank test, so a value of only
            // spaces counts as unset. Both must be non-null here because Trim is called on them
            // directly.
            if (objBranchEAL.BranchCode.Trim() != string.Empty)
                dbSQL.AddInParameter(dbCommand, "@BranchCode", DbType.String, objBranchEAL.BranchCode.Trim());
            if (objBranchEAL.BranchName.Trim() != string.Empty)
                dbSQL.AddInParameter(dbCommand, "@BranchName", DbType.String, objBranchEAL.BranchName.Trim());
            return dbSQL.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// To get Branch By Paging 
        /// </summary>
        public DataSet PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, EAL.clsBranchEAL objBranchEAL)
        {
            Database dbSQL;
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Branch_PagingData");
            dbSQL.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            dbSQL.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            dbSQL.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression);
            dbSQL.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection);
            // Here the text fields pass through clsCheckDBNull.ToStr before the blank test, unlike
            // SelectByCriteria. The value sent is the trimmed BranchName or BranchCode itself.
            if (clsCheckDBNull.ToStr(objBranchEAL.BranchName).Trim() != "")
                dbSQL.AddInParameter(dbCommand, "@BranchName", DbType.String, objBranchEAL.BranchName.Trim());
            if (clsCheckDBNull.ToStr(objBranchEAL.BranchCode).Trim() != "")
                dbSQL.AddInParameter(dbCommand, "@BranchCode", DbType.String, objBranchEAL.BranchCode.Trim());
            if (objBranchEAL.UserIdRef > 0)
                dbSQL.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objBranchEAL.UserIdRef);

            // The whole DataSet is returned rather than Tables[0], so every result set the
            // procedure produces reaches the caller.
            return dbSQL.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// To insert record in Branch
        /// </summary>
        public decimal Insert(EAL.clsBranchEAL objBranchEAL)
        {
            Database dbSQL;
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Branch_Insert");
            // Code and name are stored trimmed, so " B01 " is sent as "B01"; neither may be null.
            dbSQL.AddInParameter(dbCommand, "@BranchCode", DbType.String, objBranchEAL.BranchCode.Trim());
            dbSQL.AddInParameter(dbCommand, "@BranchName", DbType.String, objBranchEAL.BranchName.Trim());
            dbSQL.AddInParameter(dbCommand, "@CreatedBy", DbType.Decimal, objBranchEAL.CreatedBy);
            dbSQL.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, objBranchEAL.CreatedDate);
            // ExecuteScalar reads the first column of the first row the procedure returns, and
            // clsCheckDBNull.ToDecimal converts that value for the caller.
            return clsCheckDBNull.ToDecimal(dbSQL.ExecuteScalar(dbCommand));
        }
        /// <summary>
        /// To update record in Branch
        /// </summary>
        public decimal Update(EAL.clsBranchEAL objBranchEAL)
        {
            Database dbSQL;
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Branch_Update");
            dbSQL.AddInParameter(dbCommand, "@BranchId", DbType.Decimal, objBranchEAL.BranchId);
            dbSQL.AddInParameter(dbCommand, "@BranchCode", DbType.String, objBranchEAL.BranchCode.Trim());
            dbSQL.AddInParameter(dbCommand, "@BranchName", DbType.String, objBranchEAL.BranchName.Trim());
            dbSQL.AddInParameter(dbCommand, "@ModifiedBy", DbType.Decimal, objBranchEAL.ModifiedBy);
            dbSQL.AddInParameter(dbCommand, "@ModifiedDate", DbType.DateTime, objBranchEAL.ModifiedDate);
            return clsCheckDBNull.ToDecimal(dbSQL.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// Delete records from Branch
        /// </summary>
        public void Delete(EAL.clsBranchEAL objBranchEAL)
        {
            Database dbSQL;
            dbSQL = DatabaseFactory.CreateDatabase();
            dbCommand = dbSQL.GetStoredProcCommand("Branch_Delete");
            dbSQL.AddInParameter(dbCommand, "@BranchId", DbType.Decimal, objBranchEAL.BranchId);
            try
            {
                dbSQL.ExecuteNonQuery(dbCommand);
            }
            catch (SqlException sqlEx)
            {
                // A SqlException with number 547 is turned into a readable "already in use"
                // message, with the original kept as the inner exception; any other SQL error is
                // rethrown.
                if (sqlEx.Number == 547)
                {
                    throw new Exception("Branch is already in use so you can not delete this Branch.", sqlEx);
                }
                else
                {
                    throw sqlEx;
                }
            }
        }

        public void Dispose()
        {
            if (dbCommand != null)
            {
                this.dbCommand.Dispose();
            }
        }
    }
}
