/*
 * Wraps the menu stored procedures for insert, select, update and delete as static methods, so
 * callers never create an instance. Every method follows one pattern: open the default configured
 * database with DatabaseFactory, build a command for a named procedure, add parameters and run it.
 * The command is then released in a finally block. Exceptions are caught and rethrown unchanged,
 * so callers see the original error with its stack trace. Parameter names here carry no "@"
 * prefix.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;



namespace DAL
{
    /// <summary>
    /// Holds no state; the public constructor is empty and every member is static.
    /// </summary>
    public class clsMenuDAL
    {
        public clsMenuDAL()
        {
        }

        /// <summary>
        /// Sends all thirteen values, including the id, to Menu_Insert and reads no result, so the
        /// caller supplies menuId and gets nothing back. Strings are passed as given, without
        /// trimming.
        /// </summary>
        public static void Insert(decimal menuId, decimal parentMenuIdRef, string menuName, string description, int levelNo, int menuDisplayOrder, string pageUrl, string pageTitle, bool isActive, decimal createdBy, DateTime createdDate, decimal modifiedBy, DateTime modifiedDate)
        {

            // Declared outside the try so the finally block can still reach them when creating the
            // database or the command throws.
            Database dB = null;
            DbCommand dbCommand = null;			
            try
            {						
                dB = DatabaseFactory.CreateDatabase();
                dbCommand = dB.GetStoredProcCommand("Menu_Insert");


                // Values are matched to the procedure by name, so these strings must equal the
                // procedure's parameter names.
                dB.AddInParameter(dbCommand, "MenuId", DbType.Decimal, menuId);
                dB.AddInParameter(dbCommand, "ParentMenuIdRef", DbType.Decimal, parentMenuIdRef);
                dB.AddInParameter(dbCommand, "MenuName", DbType.String, menuName);
                dB.AddInParameter(dbCommand, "Description", DbType.String, description);
                dB.AddInParameter(dbCommand, "LevelNo", DbType.Int32, levelNo);
                dB.AddInParameter(dbCommand, "MenuDisplayOrder", DbType.Int32, menuDisplayOrder);
                dB.AddInParameter(dbCommand, "PageUrl", DbType.String, pageUrl);
                dB.AddInParameter(dbCommand, "PageTitle", DbType.String, pageTitle);
                dB.AddInParameter(dbCommand, "IsActive", DbType.Boolean, isActive);
                dB.AddInParameter(dbCommand, "CreatedBy", DbType.Decimal, createdBy);
                dB.AddInParameter(dbCommand, "CreatedDate", DbType.DateTime, createdDate);
                dB.AddInParameter(dbCommand, "ModifiedBy", DbType.Decimal, modifiedBy);
                dB.AddInParameter(dbCommand, "ModifiedDate", DbType.DateTime, modifiedDate);
                // ExecuteNonQuery's affected-row count is discarded, so success shows only as
                // returning without an exception.
                dB.ExecuteNonQuery(dbCommand);

            }
            catch (Exception)
            {
               // Rethrows the caught exception unchanged, keeping its original stack trace.
               throw;
            }
            finally
            {
                // Runs on success and on failure; the null check covers an exception raised before
                // the command was created.
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (dB != null)
                {
                    // Only clears the local reference; no close or dispose call is made on the
                    // database object.
                    dB = null;
                }
            }
        }

        /// <summary>
        /// Returns every result set Menu_Select gives for menuId. The return expression inside the
        /// try is evaluated first, so the DataSet is already filled when finally disposes the
        /// command.
        /// </summary>
        public static DataSet Select(decimal menuId)
        {
            Database dB = null;
            DbCommand dbCommand = null;			

            try
            {				
                dB = DatabaseFactory.CreateDatabase();
                dbCommand = dB.GetStoredProcCommand("Menu_Select");

                dB.AddInParameter(dbCommand, "MenuId", DbType.Decimal, menuId);
                return dB.ExecuteDataSet(dbCommand);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (dB != null)
                {
                    dB = null;
                }
            }
        }
        /// <summary>
        /// Same pattern as Select, but filters on the parent reference through
        /// Menu_SelectByParentMenuIdRef.
        /// </summary>
        public static DataSet SelectByParentMenuIdRef(decimal parentMenuIdRef)
        {
            Database dB = null;
            DbCommand dbCommand = null;			

            try
            {				
                dB = DatabaseFactory.CreateDatabase();
                
                dbCommand = dB.GetStoredProcCommand("Menu_SelectByParentMenuIdRef");

                dB.AddInParameter(dbCommand, "ParentMenuIdRef", DbType.Decimal, parentMenuIdRef);
                return dB.ExecuteDataSet(dbCommand);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (dB != null)
                {
                    dB = null;
                }
            }
        }
        /// <summary>
        /// Takes no parameters and returns everything Menu_SelectAll yields as a DataSet.
        /// </summary>
        public static DataSet SelectAll()
        {
            Database dB = null;
            DbCommand dbCommand = null;			

            try
            {				
                dB = DatabaseFactory.CreateDatabase();
                dbCommand = dB.GetStoredProcCommand("Menu_SelectAll");

                return dB.ExecuteDataSet(dbCommand);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (dB != null)
                {
                    dB = null;
                }
            }
        }
        /// <summary>
        /// Sends the same thirteen values as Insert, create fields included, to Menu_Update and
        /// returns nothing, so the caller learns of failure only through an exception.
        /// </summary>
        public static void Update(decimal menuId, decimal parentMenuIdRef, string menuName, string description, int levelNo, int menuDisplayOrder, string pageUrl, string pageTitle, bool isActive, decimal createdBy, DateTime createdDate, decimal modifiedBy, DateTime modifiedDate)
        {

            Database dB = null;
            DbCommand dbCommand = null;			
            try
            {						
                dB = DatabaseFactory.CreateDatabase();
                dbCommand = dB.GetStoredProcCommand("Menu_Update");

                dB.AddInParameter(dbCommand, "MenuId", DbType.Decimal, menuId);
                dB.AddInParameter(dbCommand, "ParentMenuIdRef", DbType.Decimal, parentMenuIdRef);
                dB.AddInParameter(dbCommand, "MenuName", DbType.String, menuName);
                dB.AddInParameter(dbCommand, "Description", DbType.String, description);
                dB.AddInParameter(dbCommand, "LevelNo", DbType.Int32, levelNo);
                dB.AddInParameter(dbCommand, "MenuDisplayOrder", DbType.Int32, menuDisplayOrder);
                dB.AddInParameter(dbCommand, "PageUrl", DbType.String, pageUrl);
                dB.AddInParameter(dbCommand, "PageTitle", DbType.String, pageTitle);
                dB.AddInParameter(dbCommand, "IsActive", DbType.Boolean, isActive);
                dB.AddInParameter(dbCommand, "CreatedBy", DbType.Decimal, createdBy);
                dB.AddInParameter(dbCommand, "CreatedDate", DbType.DateTime, createdDate);
                dB.AddInParameter(dbCommand, "ModifiedBy", DbType.Decimal, modifiedBy);
                dB.AddInParameter(dbCommand, "ModifiedDate", DbType.DateTime, modifiedDate);
                dB.ExecuteNonQuery(dbCommand);

            }
            catch (Exception)
            {
               throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (dB != null)
                {
                    dB = null;
                }
            }
        }
        /// <summary>
        /// Runs Menu_Delete for one id. Unlike the absence code delete, a constraint error is not
        /// turned into a return value and reaches the caller as an exception.
        /// </summary>
        public static void Delete(decimal menuId)
        {
            Database dB = null;
            DbCommand dbCommand = null;			
            try
            {						
                dB = DatabaseFactory.CreateDatabase();
                dbCommand = dB.GetStoredProcCommand("Menu_Delete");

                dB.AddInParameter(dbCommand, "MenuId", DbType.Decimal, menuId);
                dB.ExecuteNonQuery(dbCommand);

            }
            catch (Exception)
            {
               throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (dB != null)
                {
                    dB = null;
                }
            }
        }

        /// <summary>
        /// Runs Menu_DeleteByParentMenuIdRef for the given parent reference, with the same error
        /// and cleanup handling as Delete.
        /// </summary>
        public static void DeleteByParentMenuIdRef(decimal parentMenuIdRef)
        {
            Database dB = null;
            DbCommand dbCommand = null;			
            try
            {						
                dB = DatabaseFactory.CreateDatabase();
                dbCommand = dB.GetStoredProcCommand("Menu_DeleteByParentMenuIdRef");

                dB.AddInParameter(dbCommand, "ParentMenuIdRef", DbType.Decimal, parentMenuIdRef);
                dB.ExecuteNonQuery(dbCommand);

            }
            catch (Exception)
            {
               throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (dB != null)
                {
                    dB = null;
                }
            }
        }

    }
}
