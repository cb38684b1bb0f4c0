using System;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using EAL;
using TAClientCommon;

namespace DAL
{
    /// <summary>
    /// Provide all functionality of tblTimeCategory table using SQL data provider.
    /// </summary>
    public class clsTimeCategoryDAL : IDisposable
    {
        /// <summary>
        /// Each method replaces this field, so Dispose only frees the command from the last call.
        /// </summary>
        private DbCommand dbCommand;

        #region Methods

        #region SelectAll


        /// <summary>
        /// Select All records from tblTimeCategory table.
        /// </summary>
        /// <returns>Returns DataTable containing the all records from tblTimeCategory table</returns>
        public DataTable SelectAll()
        {
            //Start
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            dbCommand = objectDB.GetStoredProcCommand("TimeCategory_SelectAll");
            //End

            // Execute the command and return the results
            return objectDB.ExecuteDataSet(dbCommand).Tables[0];
        }
        #endregion


        #region SelectByCriteria


        /// <summary>
        /// Select records matching the given criteria from tblTimeCategory table.
        /// </summary>
        /// <returns>Returns DataTable containing the matching records from tblTimeCategory table</returns>
        public DataTable SelectByCriteria(clsTimeCategoryEAL objTimeCategoryEAL)
        {
            //Start
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            dbCommand = objectDB.GetStoredProcCommand("TimeCategory_SelectByCriteria");

            // A zero id means no id filter. The procedure sees only the criteria that were
            // actually given.
            if (objTimeCategoryEAL.TimeCategoryId != 0)
            {
                objectDB.AddInParameter(dbCommand, "@TimeCategoryId", DbType.Decimal, objTimeCategoryEAL.TimeCategoryId);
            }
            // Code and name are trimmed, and an all-blank value counts as no filter. A null
            // CategoryCode or CategoryName throws here, so callers must pass empty strings
            // instead.
            if (objTimeCategoryEAL.CategoryCode.Trim() != string.Empty)
            {
                objectDB.AddInParameter(dbCommand, "@CategoryCode", DbType.String, objTimeCategoryEAL.CategoryCode.Trim());
            }
            if (objTimeCategoryEAL.CategoryName.Trim() != string.Empty)
            {
                objectDB.AddInParameter(dbCommand, "@CategoryName", DbType.String, objTimeCategoryEAL.CategoryName.Trim());
            }
            //End
            // Execute the command and return the results
            return objectDB.ExecuteDataSet(dbCommand).Tables[0];
        }

        #endregion


        #region PagingData


        /// <summary>
        /// Select All records from tblTimeCategory table on paging mode.
        /// </summary>
        /// <returns>Returns DataSet containing the all records from tblTimeCategory table</returns>
        public DataSet PagingData(int PageIndex, int PageRecord, string SortExpression, string SortDirection, clsTimeCategoryEAL objTimeCategoryEAL
                                    )
        {
            //Start
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            // Paging uses only the code and name filters. The id is not passed, unlike in
            // SelectByCriteria.
            dbCommand = objectDB.GetStoredProcCommand("TimeCategory_PagingData");

            objectDB.AddInParameter(dbCommand, "@PageIndex", DbType.Int32, PageIndex);
            // PageRecord is an int but is sent typed as a string, so the procedure receives its
            // text form.
            objectDB.AddInParameter(dbCommand, "@PageRecord", DbType.String, PageRecord);
            objectDB.AddInParameter(dbCommand, "@SortExpression", DbType.String, SortExpression);
            objectDB.AddInParameter(dbCommand, "@SortDirection", DbType.String, SortDirection);

            if (objTimeCategoryEAL.CategoryCode.Trim() != string.Empty)
            {
                objectDB.AddInParameter(dbCommand, "@CategoryCode", DbType.String, objTimeCategoryEAL.CategoryCode.Trim());
            }
            if (objTimeCategoryEAL.CategoryName.Trim() != string.Empty)
            {
                objectDB.AddInParameter(dbCommand, "@CategoryName", DbType.String, objTimeCategoryEAL.CategoryName.Trim());
            }
            //End

            // Execute the command and return the results
            return objectDB.ExecuteDataSet(dbCommand);
        }
        #endregion

        #region Insert

        /// <summary>
        /// Inserts a record into the tblTimeCategory table.
        /// </summary>
        /// <param name="objTimeCategoryEAL">Refrence of TimeCategory Entity Class, which holds all attributes that 
        /// need to be inserted.</param>
        /// <returns>On Success retuns Inserted Time Category Id.</returns>
        public decimal Insert(clsTimeCategoryEAL objTimeCategoryEAL)
        {
            //Start
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            // Code and name are trimmed before they are saved, so a lookup through
            // SelectByCriteria, which also trims, matches them. Description is saved exactly as
            // given.
            dbCommand = objectDB.GetStoredProcCommand("TimeCategory_Insert");

            objectDB.AddInParameter(dbCommand, "@Description", DbType.String, objTimeCategoryEAL.Description);
            objectDB.AddInParameter(dbCommand, "@CategoryCode", DbType.String, objTimeCategoryEAL.CategoryCode.Trim());
            objectDB.AddInParameter(dbCommand, "@CategoryName", DbType.String, objTimeCategoryEAL.CategoryName.Trim());
            objectDB.AddInParameter(dbCommand, "@CreatedBy", DbType.Decimal, objTimeCategoryEAL.CreatedBy);
            objectDB.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, objTimeCategoryEAL.CreatedDate);
            //End

            //Return Time Category ID
            return clsCheckDBNull.ToDecimal(objectDB.ExecuteScalar(dbCommand));
        }

        #endregion


        #region Update

        /// <summary>
        /// Updates a record in the tblTimeCategory table.
        /// </summary>
        /// <param name="objTimeCategoryEAL">Refrence of TimeCategory Entity Class, which holds all attributes that 
        /// need to be updated.</param>
        public decimal Update(clsTimeCategoryEAL objTimeCategoryEAL)
        {

            //Start
            //Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            dbCommand = objectDB.GetStoredProcCommand("TimeCategory_Update");

            objectDB.AddInParameter(dbCommand, "@TimeCategoryId", DbType.Decimal, objTimeCategoryEAL.TimeCategoryId);
            objectDB.AddInParameter(dbCommand, "@Description", DbType.String, objTimeCategoryEAL.Description);
            objectDB.AddInParameter(dbCommand, "@CategoryCode", DbType.String, objTimeCategoryEAL.CategoryCode.Trim());
            objectDB.AddInParameter(dbCommand, "@CategoryName", DbType.String, objTimeCategoryEAL.CategoryName.Trim());
            objectDB.AddInParameter(dbCommand, "@ModifiedBy", DbType.Decimal, objTimeCategoryEAL.ModifiedBy);
            objectDB.AddInParameter(dbCommand, "@ModifiedDate", DbType.DateTime, objTimeCategoryEAL.ModifiedDate);
            //End
            return clsCheckDBNull.ToDecimal(objectDB.ExecuteScalar(dbCommand));
        }

        #endregion


        #region Delete

        /// <summary>
        /// Deletes a record in the tblTimeCategory table.
        /// </summary>
        /// <param name="objTimeCategoryEAL">Refrence of TimeCategory Entity Class, which holds attribute that 
        /// need to be deleted.</param>
        public void Delete(clsTimeCategoryEAL objTimeCategoryEAL)
        {
            //Start
            //Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            dbCommand = objectDB.GetStoredProcCommand("TimeCategory_Delete");
            objectDB.AddInParameter(dbCommand, "@TimeCategoryId", DbType.Decimal, objTimeCategoryEAL.TimeCategoryId);
            //End
            try
            {
                objectDB.ExecuteNonQuery(dbCommand);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // SQL Server error 547 is a constraint violation. Here it means other rows still
                // refer to this category, and it is turned into a readable message with the
                // original exception kept as the inner exception.
                if (ex.Number ==547)
                {
                    throw new Exception("Category is already in use so you can not delete this category.", ex);
                }
                else
                {
                    // "throw ex" resets the stack trace to this line. The original trace can only
                    // be seen from the SqlException object itself.
                    throw ex;
                }                             
            }
        }
        #endregion


        #region Dispose

        /// <summary>
        /// Frees all resources held by dbCommand object of clsTimeCategoryDAL class.
        /// </summary>
        public void Dispose()
        {
            if (dbCommand != null)
            {
                dbCommand.Dispose();
            }

        }
        #endregion

        /// <summary>
        /// Update a record in the tblTimeCategory table.
        /// </summary>
        /// <param name="objTimeCategoryEAL">Refrence of TimeCategory Entity Class, which holds all attributes that 
        /// need to be updated.</param>
        public decimal UpdateWithPayElementNumber(clsTimeCategoryEAL objTimeCategoryEAL)
        {

            //Start
            //Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            // Changes only the pay element number of one category. No audit fields are sent.
            dbCommand = objectDB.GetStoredProcCommand("TimeCategory_Update_PayElementNumber");

            objectDB.AddInParameter(dbCommand, "@TimeCategoryId", DbType.Decimal, objTimeCategoryEAL.TimeCategoryId);
            objectDB.AddInParameter(dbCommand, "@PayElementNumber", DbType.String, objTimeCategoryEAL.PayElementNumber);
            //End
            return clsCheckDBNull.ToDecimal(objectDB.ExecuteScalar(dbCommand));
        }
        #endregion

    }
}
