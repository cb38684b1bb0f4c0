/*
 * Wraps the absence code stored procedures for search, paging, insert, update and delete in one
 * class that implements IDisposable. Each instance method opens the default configured database
 * through DatabaseFactory and builds a stored procedure command into the shared dbCommand field.
 * It then adds parameters from a clsAbsenceCodeEAL or plain arguments and runs the command. Each
 * call replaces that field, so Dispose releases only the command from the latest call. Two static
 * methods build their own local commands and need no instance.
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
    public class clsAbsenceCodeDAL : IDisposable
    {
        /// <summary>
        /// Holds the command from the most recent instance method call, kept so Dispose can release
        /// it; the static methods never set it.
        /// </summary>
        DbCommand dbCommand = null;

        public DataTable SelectCustomRecords(clsAbsenceCodeEAL objAbsenceCodeEAL, bool DisplayAll = true)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("AbsenceCode_SelectCustomRecords");

            if (objAbsenceCodeEAL.AbsenceCodeId > 0)
                objDB.AddInParameter(dbCommand, "@AbsenceCodeId", DbType.Decimal, objAbsenceCodeEAL.AbsenceCodeId);

            if (objAbsenceCodeEAL.AbsenceCode.Trim() != string.Empty)
                objDB.AddInParameter(dbCommand, "@AbsenceCode", DbType.String, objAbsenceCodeEAL.AbsenceCode.Trim());

            if (objAbsenceCodeEAL.TimeCategoryIDref > 0)
                objDB.AddInParameter(dbCommand, "@TimeCategoryIDref", DbType.Decimal, objAbsenceCodeEAL.TimeCategoryIDref);

            objDB.AddInParameter(dbCommand, "@DisplayAll", DbType.Boolean, DisplayAll);

            return objDB.ExecuteDataSet(dbCommand).Tables[0];
        }


        /// <summary>
        /// Builds the same optional filters as SelectCustomRecords but runs
        /// AbsenceCode_SelectCustomRecords_ForLeaverequests; keep the two in step when changing
        /// filter rules.
        /// </summary>
        public DataTable SelectCustomRecordsForLeaveRequests(clsAbsenceCodeEAL objAbsenceCodeEAL, bool DisplayAll = true)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("AbsenceCode_SelectCustomRecords_ForLeaverequests");

            if (objAbsenceCodeEAL.AbsenceCodeId > 0)
                objDB.AddInParameter(dbCommand, "@AbsenceCodeId", DbType.Decimal, objAbsenceCodeEAL.AbsenceCodeId);

            if (objAbsenceCodeEAL.AbsenceCode.Trim() != string.Empty)
                objDB.AddInParameter(dbCommand, "@AbsenceCode", DbType.String, objAbsenceCodeEAL.AbsenceCode.Trim());

            if (objAbsenceCodeEAL.TimeCategoryIDref > 0)
                objDB.AddInParameter(dbCommand, "@TimeCategoryIDref", DbType.Decimal, objAbsenceCodeEAL.TimeCategoryIDref);

            objDB.AddInParameter(dbCommand, "@DisplayAll", DbType.Boolean, DisplayAll);

            return objDB.ExecuteDataSet(dbCommand).Tables[0];
        }

        public DataTable SelectById(decimal AbsenceCodeId, bool DisplayAll = true)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("AbsenceCode_SelectCustomRecords");
            if (AbsenceCodeId > 0)
                objDB.AddInParameter(dbCommand, "@AbsenceCodeId", DbType.Decimal, AbsenceCodeId);

            objDB.AddInParameter(dbCommand, "@DisplayAll", DbType.Boolean, DisplayAll);
            return objDB.ExecuteDataSet(dbCommand).Tables[0];
        }
        /// <summary>
        /// Returns the whole DataSet rather than one table, so the caller can read every result set
        /// the paging procedure produces. Page and sort values are always sent, and SortExpression
        /// and SortDirection must not be null because they are trimmed. AbsenceCode and
        /// TimeCategoryIDref follow the SelectCustomRecords rules, and there is no id filter.
        /// </summary>
        public DataSet PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, clsAbsenceCodeEAL objAbsenceCodeEAL)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("AbsenceCode_PagingData");

            objDB.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            objDB.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            objDB.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression.Trim());
            objDB.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection.Trim());

            if (objAbsenceCodeEAL.AbsenceCode.Trim() != string.Empty)
                objDB.AddInParameter(dbCommand, "@AbsenceCode", DbType.String, objAbsenceCodeEAL.AbsenceCode.Trim());

            if (objAbsenceCodeEAL.TimeCategoryIDref > 0)
                objDB.AddInParameter(dbCommand, "@TimeCategoryIDref", DbType.Decimal, objAbsenceCodeEAL.TimeCategoryIDref);

            return objDB.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// Sends every EAL field except the id and the modify fields, then converts the first value
        /// the procedure returns with clsCheckDBNull.ToDecimal. AbsenceCode, Description,
        /// BookingHours and DisplayColor must not be null, as each is trimmed.
        /// </summary>
        public decimal Insert(clsAbsenceCodeEAL objAbsenceCodeEAL)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("AbsenceCode_Insert");

            objDB.AddInParameter(dbCommand, "@AbsenceCode", DbType.String, objAbsenceCodeEAL.AbsenceCode.Trim());
            objDB.AddInParameter(dbCommand, "@Description", DbType.String, objAbsenceCodeEAL.Description.Trim());
            objDB.AddInParameter(dbCommand, "@TimeCategoryIDref", DbType.Decimal, objAbsenceCodeEAL.TimeCategoryIDref);
            objDB.AddInParameter(dbCommand, "@AbsenceBookingOption", DbType.Int16, objAbsenceCodeEAL.AbsenceBookingOption);
            objDB.AddInParameter(dbCommand, "@Reduce_E_H_S_DayUnit", DbType.Int16, objAbsenceCodeEAL.Reduce_E_H_S_DayUnit);
            // A booking time of exactly "00:00" after trimming is left out, so " 00:00 " sends no
            // @BookingHours while "07:30" sends "07:30".
            if (objAbsenceCodeEAL.BookingHours.Trim() != "00:00")
                objDB.AddInParameter(dbCommand, "@BookingHours", DbType.String, objAbsenceCodeEAL.BookingHours.Trim());

            objDB.AddInParameter(dbCommand, "@DisplayColor", DbType.String, objAbsenceCodeEAL.DisplayColor.Trim());
            objDB.AddInParameter(dbCommand, "@IsAllowleaveType", DbType.Boolean, objAbsenceCodeEAL.IsAllowleaveType);
            objDB.AddInParameter(dbCommand, "@CreatedBy", DbType.Decimal, objAbsenceCodeEAL.CreatedBy);
            objDB.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, objAbsenceCodeEAL.CreatedDate);

            return clsCheckDBNull.ToDecimal(objDB.ExecuteScalar(dbCommand));
        }
        public decimal Update(clsAbsenceCodeEAL objAbsenceCodeEAL)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("AbsenceCode_Update");
            objDB.AddInParameter(dbCommand, "@AbsenceCodeId", DbType.Decimal, objAbsenceCodeEAL.AbsenceCodeId);
            objDB.AddInParameter(dbCommand, "@AbsenceCode", DbType.String, objAbsenceCodeEAL.AbsenceCode.Trim());
            objDB.AddInParameter(dbCommand, "@Description", DbType.String, objAbsenceCodeEAL.Description.Trim());
            objDB.AddInParameter(dbCommand, "@TimeCategoryIDref", DbType.Decimal, objAbsenceCodeEAL.TimeCategoryIDref);
            objDB.AddInParameter(dbCommand, "@AbsenceBookingOption", DbType.Int16, objAbsenceCodeEAL.AbsenceBookingOption);
            objDB.AddInParameter(dbCommand, "@Reduce_E_H_S_DayUnit", DbType.Int16, objAbsenceCodeEAL.Reduce_E_H_S_DayUnit);
            if (objAbsenceCodeEAL.BookingHours.Trim() != "00:00")
                objDB.AddInParameter(dbCommand, "@BookingHours", DbType.String, objAbsenceCodeEAL.BookingHours.Trim());

            objDB.AddInParameter(dbCommand, "@DisplayColor", DbType.String, objAbsenceCodeEAL.DisplayColor.Trim());
            objDB.AddInParameter(dbCommand, "@IsAllowleaveType", DbType.Boolean, objAbsenceCodeEAL.IsAllowleaveType);
            objDB.AddInParameter(dbCommand, "@ModifiedBy", DbType.Decimal, objAbsenceCodeEAL.ModifiedBy);
            objDB.AddInParameter(dbCommand, "@ModifiedDate", DbType.DateTime, objAbsenceCodeEAL.ModifiedDate);

            return clsCheckDBNull.ToDecimal(objDB.ExecuteScalar(dbCommand));
        }
        /// <summary>
        /// Reports a blocked delete as false instead of an exception. It returns true when the
        /// procedure runs, and false when SQL Server raises error 547, a constraint conflict such
        /// as the row still being referenced.
        /// </summary>
        public bool Delete(decimal AbsenceCodeId)
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            dbCommand = objDB.GetStoredProcCommand("AbsenceCode_Delete");
            objDB.AddInParameter(dbCommand, "@AbsenceCodeId", DbType.Decimal, AbsenceCodeId);

            try
            {
                objDB.ExecuteNonQuery(dbCommand);
                return true;
            }
            catch (SqlException ex)
            {
                // Any other SqlException is rethrown; exceptions of other types are not caught
                // here at all.
                if (ex.Number == 547) 
                    return false;
                else
                    throw ex;
            }
        }

        /// <summary>
        /// Static and using a local command, so it needs no instance and is not touched by Dispose;
        /// it runs WarningCode_GetAll and returns every result set.
        /// </summary>
        public static DataSet GetAllAbsenceCode()
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = objDB.GetStoredProcCommand("WarningCode_GetAll");
            return objDB.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// Same pattern as GetAllAbsenceCode, running WarningCode_ForSchedulReportEmail.
        /// </summary>
        public static DataSet GetAllAbsenceCodeForSchedulReportEmail()
        {
            Database objDB = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = objDB.GetStoredProcCommand("WarningCode_ForSchedulReportEmail");            
            return objDB.ExecuteDataSet(dbCommand);
        }

        #region Dispose Methods
        /// <summary>
        /// Does nothing when no instance method has run yet, since the field is then still null.
        /// </summary>
        public void Dispose()
        {
            if (dbCommand != null)
                dbCommand.Dispose();
        }
        #endregion
    }
}
