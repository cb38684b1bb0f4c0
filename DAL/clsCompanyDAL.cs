/*
 * Lists, pages, inserts, updates and deletes company rows, and reads and stores a last calculation
 * date, each through one stored procedure on the default Enterprise Library database. Text filters
 * and optional text fields are sent only when they are not empty, and numeric filters only when
 * they are positive. Callers therefore leave a clsCompanyEAL field empty or zero when it should
 * not filter. Insert, Update and InsertLastCalculationDate return the procedure's scalar as a
 * decimal. Delete reports a constraint conflict as false instead of throwing. The command kept in
 * dbCommand is not disposed by this class; the next call simply replaces it.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using EAL;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using TAClientCommon;

namespace DAL
{
    public class clsCompanyDAL
    {
        /// <summary>
        /// Overwritten by every method in turn and never disposed or cleared here.
        /// </summary>
        DbCommand dbCommand;
        public DataSet SelectCustomRecords(clsCompanyEAL objCompanyEAL)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = objDatabase.GetStoredProcCommand("Company_SelectCustomRecords");
            if (objCompanyEAL.UserIdRef > 0)
            {
                objDatabase.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objCompanyEAL.UserIdRef);
            }
            if (objCompanyEAL.CompanyId > 0)
            {
                objDatabase.AddInParameter(dbCommand, "@CompanyId", DbType.Decimal, objCompanyEAL.CompanyId);
            }
            if (objCompanyEAL.CompanyCode.Trim() != string.Empty)
            {
                objDatabase.AddInParameter(dbCommand, "@CompanyCode", DbType.String, objCompanyEAL.CompanyCode.Trim());
            }
            if (objCompanyEAL.CompanyName.Trim() != string.Empty)
            {
                objDatabase.AddInParameter(dbCommand, "@CompanyName", DbType.String, objCompanyEAL.CompanyName.Trim());
            }
            return objDatabase.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// Returns the whole DataSet. SortExpression and SortDirection are trimmed, so neither may
        /// be null.
        /// </summary>
        public DataSet PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, clsCompanyEAL objCompanyEAL)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = objDatabase.GetStoredProcCommand("Company_PagingData");
            objDatabase.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            objDatabase.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            objDatabase.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression.Trim());
            objDatabase.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection.Trim());
            // Here the code and name are compared with string.Empty before trimming. A value of
            // only spaces therefore passes and is sent trimmed, as an empty string, unlike in
            // SelectCustomRecords.
            if (objCompanyEAL.CompanyCode != string.Empty)
            {
                objDatabase.AddInParameter(dbCommand, "@CompanyCode", DbType.String, objCompanyEAL.CompanyCode.Trim());
            }
            if (objCompanyEAL.CompanyName != string.Empty)
            {
                objDatabase.AddInParameter(dbCommand, "@CompanyName", DbType.String, objCompanyEAL.CompanyName.Trim());
            }
            if (objCompanyEAL.UserIdRef > 0)
            {
                objDatabase.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objCompanyEAL.UserIdRef);
            }
            return objDatabase.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// CompanyCode, CompanyName, Comments and DepartmentIdList are all trimmed, so none may be
        /// null. Comments and DepartmentIdList are left out when blank after trimming. CreatedBy
        /// and CreatedDate are sent exactly as the entity holds them. The scalar result goes
        /// through clsCheckDBNull.ToDecimal.
        /// </summary>
        public decimal Insert(clsCompanyEAL objCompanyEAL)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = objDatabase.GetStoredProcCommand("Company_Insert");
            objDatabase.AddInParameter(dbCommand, "@CompanyCode", DbType.String, objCompanyEAL.CompanyCode.Trim());
            objDatabase.AddInParameter(dbCommand, "@CompanyName", DbType.String, objCompanyEAL.CompanyName.Trim());
            if (objCompanyEAL.Comments.Trim() != string.Empty)
            {
                objDatabase.AddInParameter(dbCommand, "@Comments", DbType.String, objCompanyEAL.Comments.Trim());
            }
            if (objCompanyEAL.DepartmentIdList.Trim() != string.Empty)
            {
                objDatabase.AddInParameter(dbCommand, "@DepartmentIdList", DbType.String, objCompanyEAL.DepartmentIdList.Trim());
            }
            objDatabase.AddInParameter(dbCommand, "@CreatedBy", DbType.Decimal, objCompanyEAL.CreatedBy);
            objDatabase.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, objCompanyEAL.CreatedDate);
            return clsCheckDBNull.ToDecimal(objDatabase.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// Follows the same parameter rules as Insert. CompanyId is always sent, and ModifiedBy and
        /// ModifiedDate take the place of the created fields. A blank Comments or DepartmentIdList
        /// is left out rather than sent as an empty string.
        /// </summary>
        public decimal Update(clsCompanyEAL objCompanyEAL)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = objDatabase.GetStoredProcCommand("Company_Update");
            objDatabase.AddInParameter(dbCommand, "@CompanyId", DbType.Decimal, objCompanyEAL.CompanyId);
            objDatabase.AddInParameter(dbCommand, "@CompanyCode", DbType.String, objCompanyEAL.CompanyCode.Trim());
            objDatabase.AddInParameter(dbCommand, "@CompanyName", DbType.String, objCompanyEAL.CompanyName.Trim());
            if (objCompanyEAL.Comments.Trim() != string.Empty)
            {
                objDatabase.AddInParameter(dbCommand, "@Comments", DbType.String, objCompanyEAL.Comments.Trim());
            }
            if (objCompanyEAL.DepartmentIdList.Trim() != string.Empty)
            {
                objDatabase.AddInParameter(dbCommand, "@DepartmentIdList", DbType.String, objCompanyEAL.DepartmentIdList.Trim());
            }
            objDatabase.AddInParameter(dbCommand, "@ModifiedBy", DbType.Decimal, objCompanyEAL.ModifiedBy);
            objDatabase.AddInParameter(dbCommand, "@ModifiedDate", DbType.DateTime, objCompanyEAL.ModifiedDate);
            return clsCheckDBNull.ToDecimal(objDatabase.ExecuteScalar(dbCommand));
        }
        /// <summary>
        /// The command is built outside the try block, so errors while creating it are not caught
        /// here. Only the execution is guarded, and success returns true.
        /// </summary>
        public bool Delete(decimal CompanyId)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = objDatabase.GetStoredProcCommand("Company_Delete");
            objDatabase.AddInParameter(dbCommand, "@CompanyId", DbType.Decimal, CompanyId);
            try
            {
                objDatabase.ExecuteNonQuery(dbCommand);
                return true;
            }
            catch (SqlException sqlEx)
            {
                // 547 is the SQL Server error raised when a statement conflicts with a constraint,
                // such as a row still referenced by a foreign key. That case returns false instead
                // of an exception. Other SqlException numbers are rethrown, and non-SQL exceptions
                // are not caught at all.
                if (sqlEx.Number == 547)
                {
                    return false;
                }
                else
                {
                    throw sqlEx;
                }
            }
        }
        public DataTable SelectLastCalculationDate(int ExecutionTime)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = objDatabase.GetStoredProcCommand("Company_SelectLastCalculationDate");
            if (ExecutionTime >= 0)
            {
                objDatabase.AddInParameter(dbCommand, "@ExecutionTime", DbType.Int32, ExecutionTime);
            }            
            return objDatabase.ExecuteDataSet(dbCommand).Tables[0];
        }
        /// <summary>
        /// Sends the date as given and returns the procedure's scalar result converted with
        /// clsCheckDBNull.ToDecimal.
        /// </summary>
        public decimal InsertLastCalculationDate(DateTime LastCalculationDate)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            dbCommand = objDatabase.GetStoredProcCommand("Company_InsertLastCalculationDate");
            objDatabase.AddInParameter(dbCommand, "@LastCalculationDate", DbType.DateTime, LastCalculationDate);
            return clsCheckDBNull.ToDecimal(objDatabase.ExecuteScalar(dbCommand));
        }
    }
}
