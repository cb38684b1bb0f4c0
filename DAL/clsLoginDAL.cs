/*
 * Checks user credentials and loads user details through stored procedures, each call opening its
 * own Database from the default configuration with no state kept between calls.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using EAL;
using TAClientCommon;

namespace DAL
{
    public class clsLoginDAL
    {
        /// <summary>
        /// Username and password are both trimmed, so " admin " and "admin" are sent alike; the
        /// procedure's single scalar result is turned into the returned bool by
        /// clsCheckDBNull.ToBool.
        /// </summary>
        public bool VerifyLogin(clsLoginEAL objLoginEAL)
        {
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            DbCommand objDbCommand = objectDB.GetStoredProcCommand("Users_VerifyLogin");

            objectDB.AddInParameter(objDbCommand, "Username", DbType.String, objLoginEAL.UserName.Trim());
            objectDB.AddInParameter(objDbCommand, "Password", DbType.String, objLoginEAL.Password.Trim());

            return clsCheckDBNull.ToBool(objectDB.ExecuteScalar(objDbCommand));
        }

        /// <summary>
        /// Only the first table of the result is returned.
        /// </summary>
        public DataTable GetUserDetailsbyName(clsLoginEAL objLoginEAL)
        {

            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            DbCommand objDbCommand = objectDB.GetStoredProcCommand("Users_SelectByName");

            objectDB.AddInParameter(objDbCommand, "Username", DbType.String, objLoginEAL.UserName.Trim());


            // Execute the command and return the results
            return objectDB.ExecuteDataSet(objDbCommand).Tables[0];

        }

        /// <summary>
        /// Unlike the lookup by name, the whole DataSet is returned, so every table the procedure
        /// produces reaches the caller.
        /// </summary>
        public DataSet GetUserDetailsbyUserId(clsLoginEAL objLoginEAL)
        {
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            DbCommand objDbCommand = objectDB.GetStoredProcCommand("Users_SelectByUserId");

            objectDB.AddInParameter(objDbCommand, "UserId", DbType.Decimal, objLoginEAL.UserId);

            // Execute the command and return the results
            return objectDB.ExecuteDataSet(objDbCommand);

        }
    }
}
