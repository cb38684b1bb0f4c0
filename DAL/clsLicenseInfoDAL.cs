/*
 * Manages license information rows through stored procedures on the default Enterprise Library
 * database. It can clear them, read them, register, update status fields, check a stored login
 * time and read the notification setting. Every parameter is declared as DbType.String, whatever
 * the entity property holds. Each method creates its own local command, so calls share no state
 * with each other or with the other DAL classes. Registration and GetIsNotificationEnable return
 * the scalar as text, and CheckExistCompanyLoginTime returns it as a bool.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using EAL;
using System.Data.SqlClient;
using TAClientCommon;
using System.Data.SqlTypes;

namespace DAL
{
    public class clsLicenseInfoDAL
    {
        /// <summary>
        /// Sends no parameters, so which rows are removed is decided entirely by the procedure. No
        /// result or row count is returned to the caller.
        /// </summary>
        public void Delete()
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = objDatabase.GetStoredProcCommand("LicenseInfo_Delete");

            objDatabase.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Takes no filter and returns the first result table of the procedure.
        /// </summary>
        public DataTable SelectAll()
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = objDatabase.GetStoredProcCommand("LicenseInfo_SelectAll");
            return objDatabase.ExecuteDataSet(dbCommand).Tables[0];
        }

        /// <summary>
        /// Sends every registration field exactly as the entity holds it, with no trimming and no
        /// omission, so an empty or null property is still added as a parameter. The scalar result
        /// is turned into a string with clsCheckDBNull.ToStr.
        /// </summary>
        public string Registration(clsLicenseInfoEAL objLicenseInfoEAL)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = objDatabase.GetStoredProcCommand("LicenseInfo_Registration");
            objDatabase.AddInParameter(dbCommand, "CustomerId", DbType.String, objLicenseInfoEAL.CustomerId);
            objDatabase.AddInParameter(dbCommand, "CustomerCode", DbType.String, objLicenseInfoEAL.CustomerCode);
            objDatabase.AddInParameter(dbCommand, "CompanyName", DbType.String, objLicenseInfoEAL.CompanyName);
            objDatabase.AddInParameter(dbCommand, "Email", DbType.String, objLicenseInfoEAL.Email);
            objDatabase.AddInParameter(dbCommand, "Key1", DbType.String, objLicenseInfoEAL.Key1);
            objDatabase.AddInParameter(dbCommand, "Key2", DbType.String, objLicenseInfoEAL.Key2);
            objDatabase.AddInParameter(dbCommand, "MacAddress", DbType.String, objLicenseInfoEAL.MacAddress);
            objDatabase.AddInParameter(dbCommand, "ExpiredInDays", DbType.String, objLicenseInfoEAL.ExpiredInDays);
            objDatabase.AddInParameter(dbCommand, "LicenseMessage", DbType.String, objLicenseInfoEAL.LicenseMessage);
            objDatabase.AddInParameter(dbCommand, "ExpiryDate", DbType.String, objLicenseInfoEAL.ExpiryDate);
            objDatabase.AddInParameter(dbCommand, "NoOfEmployee", DbType.String, objLicenseInfoEAL.NoOfEmployee);
            objDatabase.AddInParameter(dbCommand, "NoOfDays", DbType.String, objLicenseInfoEAL.NoOfDays);
            objDatabase.AddInParameter(dbCommand, "UserName", DbType.String, objLicenseInfoEAL.UserName);
            objDatabase.AddInParameter(dbCommand, "Password", DbType.String, objLicenseInfoEAL.Password);
            objDatabase.AddInParameter(dbCommand, "EmailDecrpted", DbType.String, objLicenseInfoEAL.EmailDecrpted);
            objDatabase.AddInParameter(dbCommand, "CustomerName", DbType.String, objLicenseInfoEAL.CustomerName);
            objDatabase.AddInParameter(dbCommand, "Website", DbType.String, objLicenseInfoEAL.Website);
            objDatabase.AddInParameter(dbCommand, "Type", DbType.String, objLicenseInfoEAL.Type);
            objDatabase.AddInParameter(dbCommand, "RegistrationDate", DbType.String, objLicenseInfoEAL.RegistrationDate);
            objDatabase.AddInParameter(dbCommand, "IsViewWhosIn", DbType.String, objLicenseInfoEAL.IsViewWhosIn);
            objDatabase.AddInParameter(dbCommand, "IsAllowEmployeeClocking", DbType.String, objLicenseInfoEAL.IsAllowEmployeeClocking);
            objDatabase.AddInParameter(dbCommand, "IsAllowEmployeeInformation", DbType.String, objLicenseInfoEAL.IsAllowEmployeeInformation);
            objDatabase.AddInParameter(dbCommand, "IsEnableRosterToRoll", DbType.String, objLicenseInfoEAL.IsEnableRosterToRoll);

            return clsCheckDBNull.ToStr(objDatabase.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// Sends a smaller set than Registration, starting with CustomerId. It adds
        /// LicenseLastCheckDate, IncCount, LoginStatus, CompanyLoginDateTime and
        /// IsNotificationEnable, which Registration does not send. It does not send the contact,
        /// key or credential fields. Nothing is returned, so the caller cannot tell from here
        /// whether any row changed.
        /// </summary>
        public void Update(clsLicenseInfoEAL objLicenseInfoEAL)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = objDatabase.GetStoredProcCommand("LicenseInfo_Update");
            objDatabase.AddInParameter(dbCommand, "CustomerId", DbType.String, objLicenseInfoEAL.CustomerId);
            objDatabase.AddInParameter(dbCommand, "ExpiredInDays", DbType.String, objLicenseInfoEAL.ExpiredInDays);
            objDatabase.AddInParameter(dbCommand, "LicenseMessage", DbType.String, objLicenseInfoEAL.LicenseMessage);
            objDatabase.AddInParameter(dbCommand, "LicenseLastCheckDate", DbType.String, objLicenseInfoEAL.LicenseLastCheckDate);
            objDatabase.AddInParameter(dbCommand, "ExpiryDate", DbType.String, objLicenseInfoEAL.ExpiryDate);
            objDatabase.AddInParameter(dbCommand, "IncCount", DbType.String, objLicenseInfoEAL.IncCount);
            objDatabase.AddInParameter(dbCommand, "LoginStatus", DbType.String, objLicenseInfoEAL.LoginStatus);
            objDatabase.AddInParameter(dbCommand, "CompanyLoginDateTime", DbType.String, objLicenseInfoEAL.CompanyLoginDateTime);
            objDatabase.AddInParameter(dbCommand, "NoOfEmployee", DbType.String, objLicenseInfoEAL.NoOfEmployee);
            objDatabase.AddInParameter(dbCommand, "NoOfDays", DbType.String, objLicenseInfoEAL.NoOfDays);
            objDatabase.AddInParameter(dbCommand, "Type", DbType.String, objLicenseInfoEAL.Type);
            objDatabase.AddInParameter(dbCommand, "IsNotificationEnable", DbType.String, objLicenseInfoEAL.IsNotificationEnable);
            objDatabase.AddInParameter(dbCommand, "IsViewWhosIn", DbType.String, objLicenseInfoEAL.IsViewWhosIn);
            objDatabase.AddInParameter(dbCommand, "IsAllowEmployeeClocking", DbType.String, objLicenseInfoEAL.IsAllowEmployeeClocking);
            objDatabase.AddInParameter(dbCommand, "IsEnableRosterToRoll", DbType.String, objLicenseInfoEAL.IsEnableRosterToRoll);            
            objDatabase.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Sends the login time and status, then reads the first column of the first row through
        /// clsCheckDBNull.ToBool. The answer therefore depends on how that helper maps the value
        /// the procedure returns.
        /// </summary>
        public bool CheckExistCompanyLoginTime(clsLicenseInfoEAL objLicenseInfoEAL)
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = objDatabase.GetStoredProcCommand("LicenseInfo_ExistLoginTime");
            objDatabase.AddInParameter(dbCommand, "CompanyLoginDateTime", DbType.String, objLicenseInfoEAL.CompanyLoginDateTime);
            objDatabase.AddInParameter(dbCommand, "LoginStatus", DbType.String, objLicenseInfoEAL.LoginStatus);
            return clsCheckDBNull.ToBool(objDatabase.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// Sends no parameters and returns the first column of the first row as text through
        /// clsCheckDBNull.ToStr.
        /// </summary>
        public string GetIsNotificationEnable()
        {
            Database objDatabase = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = objDatabase.GetStoredProcCommand("LicenseInfo_GetIsNotificationEnable");
            return clsCheckDBNull.ToStr(objDatabase.ExecuteScalar(dbCommand));
        }
    }
}
