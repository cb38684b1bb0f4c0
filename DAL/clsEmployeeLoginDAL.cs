/*
 * Employee login data access: each method creates the configured default database through
 * Enterprise Library's DatabaseFactory, builds a stored procedure command with values taken from a
 * clsEmployeeLoginEAL object, and runs it. Results come back as a DataTable, a DataSet, or a
 * scalar converted by clsCheckDBNull. Methods share no state, because every call creates its own
 * Database and command, so they can be called in any order.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DAL;
using EAL;
using TAClientCommon;

namespace DAL
{
   public class clsEmployeeLoginDAL
    {
       public DataTable GetEmployeeDetailsbyName(clsEmployeeLoginEAL objclsEmployeeLoginEAL)
       {

           // UserName must not be null, because Trim would throw before any query runs.
           Database objDatabase = DatabaseFactory.CreateDatabase();
           System.Data.Common.DbCommand objDbCommand = objDatabase.GetStoredProcCommand("Employee_SelectByName");
           // Trimming means " jsmith " and "jsmith" look up the same name.
           objDatabase.AddInParameter(objDbCommand, "Username", DbType.String, objclsEmployeeLoginEAL.UserName.Trim());
           
           // Only the first result set is returned; if the procedure returns no result set,
           // Tables[0] throws.
           return objDatabase.ExecuteDataSet(objDbCommand).Tables[0];

 
       }
 public int InsertClockingNow(clsEmployeeLoginEAL objclsEmployeeLoginEAL)
       {          
            Database objDatabase = null;
            System.Data.Common.DbCommand objDbCommand = null;
            // The command is disposed in the finally block whether the insert succeeds or fails,
            // and the bare throw rethrows the original exception with its stack trace.
            try
            {
                objDatabase = DatabaseFactory.CreateDatabase();               
                objDbCommand = objDatabase.GetStoredProcCommand("ActualClockings_SaveMobileClocking");
                objDatabase.AddInParameter(objDbCommand,"@ActualClockingID", DbType.String, objclsEmployeeLoginEAL.ActualClockingID);
                objDatabase.AddInParameter(objDbCommand, "@EmployeeIDref", DbType.Decimal,objclsEmployeeLoginEAL.EmployeeId);
                // ClockingNumber is trimmed and must not be null.
                objDatabase.AddInParameter(objDbCommand, "ClockingNumber", DbType.String,objclsEmployeeLoginEAL.ClockingNumber.Trim());
                objDatabase.AddInParameter(objDbCommand,"@Location_Lat",DbType.Decimal,objclsEmployeeLoginEAL.Location_Lat);
                objDatabase.AddInParameter(objDbCommand,"@Location_Long",DbType.Decimal,objclsEmployeeLoginEAL.Location_Long);
                // The procedure's first column of the first row is converted to an int by
                // clsCheckDBNull.ToInt.
                return clsCheckDBNull.ToInt(objDatabase.ExecuteScalar(objDbCommand));
             
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (objDbCommand != null)
                {
                    objDbCommand.Dispose();
                    objDbCommand = null;
                }
                if (objDatabase != null)
                {
                    objDatabase = null;
                }
            }
             
        }
       public DataSet GetEmployeeDetailsbyEmployeeId(clsEmployeeLoginEAL objclsEmployeeLoginEAL)
       {

           Database objDatabase = DatabaseFactory.CreateDatabase();
           System.Data.Common.DbCommand objDbCommand = objDatabase.GetStoredProcCommand("Employee_SelectByEmployeeId");
           objDatabase.AddInParameter(objDbCommand, "EmployeeId", DbType.Decimal,objclsEmployeeLoginEAL.EmployeeId);

           // Unlike the other readers, this returns the whole DataSet, so every result set the
           // procedure produces reaches the caller.
           return objDatabase.ExecuteDataSet(objDbCommand);


       }

        public bool VerifyLogin(clsEmployeeLoginEAL objclsEmployeeLoginEAL)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand objDbCommand = objDatabase.GetStoredProcCommand("Employee_VerifyLogin");
            objDatabase.AddInParameter(objDbCommand, "Username", DbType.String,objclsEmployeeLoginEAL.UserName.Trim());
            // Both values are trimmed, so a password typed as "abc " is checked as "abc".
            objDatabase.AddInParameter(objDbCommand, "Password", DbType.String, objclsEmployeeLoginEAL.Password.Trim());
            // The scalar the procedure returns is turned into the login result by
            // clsCheckDBNull.ToBool.
            return clsCheckDBNull.ToBool(objDatabase.ExecuteScalar(objDbCommand));
        }

        public bool VerifyLoginForEmployeeInformation(clsEmployeeLoginEAL objclsEmployeeLoginEAL)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand objDbCommand = objDatabase.GetStoredProcCommand("VerifyLoginForEmployeeInformation");
            objDatabase.AddInParameter(objDbCommand, "Username", DbType.String, objclsEmployeeLoginEAL.UserName.Trim());
            objDatabase.AddInParameter(objDbCommand, "Password", DbType.String, objclsEmployeeLoginEAL.Password.Trim());
            // This runs a separate procedure with the same trimmed username and password inputs as
            // VerifyLogin.
            return clsCheckDBNull.ToBool(objDatabase.ExecuteScalar(objDbCommand));
        }

        public DataTable SelectLocation(clsEmployeeLoginEAL objEmployeeLoginEAL)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand objDbCommand = objDatabase.GetStoredProcCommand("Employee_SelectLocation");
            objDatabase.AddInParameter(objDbCommand, "@ActualClockingID", DbType.String,objEmployeeLoginEAL.ActualClockingID);
            // The row or rows for the given ActualClockingID are read from the first result set
            // only.
            return objDatabase.ExecuteDataSet(objDbCommand).Tables[0];
        }
        
    }
}
