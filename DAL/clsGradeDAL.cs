/*
 * Wraps the grade stored procedures for listing, filtering, paging, inserting, updating and
 * deleting. Each method creates a Database from the factory's default configuration and builds a
 * stored-procedure command into the shared dbCommand field. It then adds parameters from its
 * arguments or from a clsGradeEAL object and runs the command. Optional filters are added only
 * when they hold a value, so blank strings and zero ids are not sent. Dispose releases only the
 * command built by the most recent call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using EAL;
using TAClientCommon;


namespace DAL
{
    public class clsGradeDAL : IDisposable
    {
        /// <summary>
        /// Every method call overwrites this field, so Dispose acts on whichever command was
        /// assigned last.
        /// </summary>
        private DbCommand dbCommand;

        #region Function

        public DataTable SelectAll(decimal UserIdRef = 0)
        {
            Database db = DatabaseFactory.CreateDatabase();
            dbCommand = db.GetStoredProcCommand("Grade_SelectAll");

            if (UserIdRef > 0)
            {
                db.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, UserIdRef);
            }

            return db.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// Each criterion becomes a parameter only when it is set: GradeId when nonzero (negative
        /// values are still sent), code and name when they are non-blank after trimming, and
        /// UserIdRef when positive. For example, a GradeCode of "  A1 " sends "A1", while "   "
        /// sends nothing. GradeCode and GradeName must not be null, because Trim is called on them.
        /// </summary>
        public DataTable SelectByCriteria(clsGradeEAL objGradeEAL)
        {
            Database db = DatabaseFactory.CreateDatabase();
            dbCommand = db.GetStoredProcCommand("Grade_SelectByCriteria");

            if (objGradeEAL.GradeId != 0)
            {
                db.AddInParameter(dbCommand, "@GradeId", DbType.Decimal, objGradeEAL.GradeId);
            }

            if (objGradeEAL.GradeCode.Trim() != string.Empty)
            {
                db.AddInParameter(dbCommand, "@GradeCode", DbType.String, objGradeEAL.GradeCode.Trim());
            }

            if (objGradeEAL.GradeName.Trim() != string.Empty)
            {
                db.AddInParameter(dbCommand, "@GradeName", DbType.String, objGradeEAL.GradeName.Trim());
            }

            if (objGradeEAL.UserIdRef > 0)
            {
                db.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objGradeEAL.UserIdRef);
            }

            return db.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// Unlike SelectByCriteria, the name and code are always sent, trimmed, even when empty;
        /// only UserIdRef is conditional. The whole DataSet is returned so callers can read every
        /// table the procedure produces.
        /// </summary>
        public DataSet PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, clsGradeEAL objGradeEAL)
        {
            Database db = DatabaseFactory.CreateDatabase();
            dbCommand = db.GetStoredProcCommand("Grade_PagingData");

            db.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            db.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            db.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression.Trim());
            db.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection.Trim());
            db.AddInParameter(dbCommand, "@GradeName", DbType.String, objGradeEAL.GradeName.Trim());
            db.AddInParameter(dbCommand, "@GradeCode", DbType.String, objGradeEAL.GradeCode.Trim());

            if (objGradeEAL.UserIdRef > 0)
            {
                db.AddInParameter(dbCommand, "@UserIdRef", DbType.Decimal, objGradeEAL.UserIdRef);
            }

            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// Returns the scalar result of Grade_Insert, converted through clsCheckDBNull.ToDecimal.
        /// </summary>
        public decimal Insert(clsGradeEAL objGradeEAL)
        {
            Database db = DatabaseFactory.CreateDatabase();
            dbCommand = db.GetStoredProcCommand("Grade_Insert");

            db.AddInParameter(dbCommand, "@GradeCode", DbType.String, objGradeEAL.GradeCode.Trim());
            db.AddInParameter(dbCommand, "@GradeName", DbType.String, objGradeEAL.GradeName.Trim());
            db.AddInParameter(dbCommand, "@CreatedBy", DbType.Decimal, objGradeEAL.CreatedBy);
            db.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, objGradeEAL.CreatedDate);

            return clsCheckDBNull.ToDecimal(db.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// Sends every editable field, keyed by GradeId, and returns the scalar result converted
        /// through clsCheckDBNull.ToDecimal.
        /// </summary>
        public decimal Update(clsGradeEAL objGradeEAL)
        {
            Database db = DatabaseFactory.CreateDatabase();
            dbCommand = db.GetStoredProcCommand("Grade_Update");

            db.AddInParameter(dbCommand, "@GradeId", DbType.Decimal, objGradeEAL.GradeId);
            db.AddInParameter(dbCommand, "@GradeCode", DbType.String, objGradeEAL.GradeCode.Trim());
            db.AddInParameter(dbCommand, "@GradeName", DbType.String, objGradeEAL.GradeName.Trim());
            db.AddInParameter(dbCommand, "@ModifiedBy", DbType.Decimal, objGradeEAL.ModifiedBy);
            db.AddInParameter(dbCommand, "@ModifiedDate", DbType.DateTime, objGradeEAL.ModifiedDate);

            return clsCheckDBNull.ToDecimal(db.ExecuteScalar(dbCommand));
        }

        public void Delete(clsGradeEAL objGradeEAL)
        {
            Database db = DatabaseFactory.CreateDatabase();
            dbCommand = db.GetStoredProcCommand("Grade_Delete");
            db.AddInParameter(dbCommand, "@GradeId", DbType.Decimal, objGradeEAL.GradeId);

            try
            {
                db.ExecuteNonQuery(dbCommand);
            }
            catch (SqlException ex)
            {
                // SQL Server error 547 is a constraint conflict, reported here as the grade being
                // in use elsewhere. The SqlException is kept as the inner exception.
                if (ex.Number == 547)
                {
                    throw new Exception("Grade is already in use so you can not delete this Grade.", ex);
                }
                else
                {
                    // Any other SQL error is rethrown as the same exception object.
                    throw ex;
                }
            }
        }

        #endregion

        public void Dispose()
        {
            // The field is null when no method has run yet, so calling Dispose before any query
            // does nothing.
            if (dbCommand != null)
            {
                dbCommand.Dispose();
            }
        }
    }
}
