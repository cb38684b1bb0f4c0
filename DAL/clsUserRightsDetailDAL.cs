/*
 * Reads and saves per-user menu rights through stored procedures, using an Enterprise Library
 * Database created from the default configuration in each call. Every read builds a stored
 * procedure command, adds its parameters and returns the first table of the result. Save sends the
 * whole rights table as one XML string and returns the procedure's scalar result.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using TAClientCommon;


namespace DAL
{
    public class clsUserRightsDetailDAL
    {


        public DataTable GetUserMenuRightsDetail(decimal UserId)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbDB.GetStoredProcCommand("UserRightsDetail_Select");

            // A UserId of zero or below leaves the parameter off, so the procedure runs with
            // whatever default it declares for it.
            if (UserId > 0)
            {
                dbDB.AddInParameter(dbCommand, "UserId", DbType.Decimal, UserId);
            }

            // Only the first result table is returned; if the procedure yields no result set,
            // Tables[0] throws.
            return dbDB.ExecuteDataSet(dbCommand).Tables[0];
        }

        public DataTable GetMenuRightsByUserIdAndMenuId(decimal UserIdRef, decimal MenuIdRef)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbDB.GetStoredProcCommand("UserRightsDetail_SelectByUserIdAndMenuId");
            
            dbDB.AddInParameter(dbCommand, "UserIdRef", DbType.Decimal, UserIdRef);
            dbDB.AddInParameter(dbCommand, "MenuIdRef", DbType.Decimal, MenuIdRef);
            
            return dbDB.ExecuteDataSet(dbCommand).Tables[0];
        }


        public DataTable GetQuickMenuRightsByUserIdAndMenuIdList(decimal UserIdRef, string MenuIdList)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbDB.GetStoredProcCommand("UserRightsDetail_SelectQuickMenuRightsByUserIdAndMenuIdList");
            
            dbDB.AddInParameter(dbCommand, "UserIdRef", DbType.Decimal, UserIdRef);
            // The list goes over as one string, and splitting it is left to the procedure.
            dbDB.AddInParameter(dbCommand, "MenuIdList", DbType.String, MenuIdList);
            
            return dbDB.ExecuteDataSet(dbCommand).Tables[0];
        }


        public decimal Save(decimal UserId, decimal CreatedBy, DataTable dtRights)
        {
            Database dbDB = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbDB.GetStoredProcCommand("UserRightsDetail_InsertUpdate");

            //<summary>
            // User Insert Properties
            // </summary>
            dbDB.AddInParameter(dbCommand, "UserId", DbType.Decimal, UserId);
            dbDB.AddInParameter(dbCommand, "CreatedBy", DbType.Decimal, CreatedBy);
            // The timestamp comes from this machine's local clock at call time, not from the
            // caller.
            dbDB.AddInParameter(dbCommand, "CreatedDate", DbType.DateTime, DateTime.Now);
            dbDB.AddInParameter(dbCommand, "XMLRightsDetail", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(dtRights));


            return clsCheckDBNull.ToDecimal(dbDB.ExecuteScalar(dbCommand));
        }

    }
}
