/*
 * Records, reads and updates clocking-device template transfers between a source machine and a
 * target given as text, through three stored procedures. Insert writes a transfer with its
 * creator, modifier and IsSent flag, and Select returns the rows for a given IsSent value.
 * UpdateIsSent passes only the From/To pair and leaves the procedure to decide what it changes.
 * Each method opens the default database, disposes its command in finally whether or not the call
 * fails, and rethrows any exception unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using EAL;

namespace DAL
{
    public class clsClockingDeviceTemplateManagementDAL
    {

        /// <summary>
        /// ExecuteScalar is used only to run the procedure; its return value is discarded, so no
        /// new ID comes back to the caller.
        /// </summary>
        public void Insert(clsClockingDeviceTemplateManagementEAL objclsClockingDeviceTemplateManagementEAL)
        {
            Database database = null;
            DbCommand cmd = null;

            try
            {
                database = DatabaseFactory.CreateDatabase();
                cmd = database.GetStoredProcCommand("ClockingDeviceTemplateManagement_Insert");

                database.AddInParameter(cmd, "FromMachineID", DbType.Decimal, objclsClockingDeviceTemplateManagementEAL.FromMachineID);
                database.AddInParameter(cmd, "ToMachineID", DbType.String, objclsClockingDeviceTemplateManagementEAL.ToMachineID);
                database.AddInParameter(cmd, "CreatedBy", DbType.Decimal, objclsClockingDeviceTemplateManagementEAL.CreatedBy);
                database.AddInParameter(cmd, "CreatedDate", DbType.DateTime, objclsClockingDeviceTemplateManagementEAL.CreatedDate);
                database.AddInParameter(cmd, "ModifiedBy", DbType.Decimal, objclsClockingDeviceTemplateManagementEAL.ModifiedBy);
                database.AddInParameter(cmd, "ModifiedDate", DbType.DateTime, objclsClockingDeviceTemplateManagementEAL.ModifiedDate);
                database.AddInParameter(cmd, "IsSent", DbType.Boolean, objclsClockingDeviceTemplateManagementEAL.IsSent);


                database.ExecuteScalar(cmd);
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace, and the finally block still
                // disposes the command before the exception leaves the method.
                throw;
            }            
            finally
            {
                if (cmd != null)
                {
                    // Disposing here covers both the normal and the failing path; setting the
                    // locals to null has no effect beyond this method.
                    cmd.Dispose();
                    cmd = null;
                }
                if (database != null)
                {
                    database = null;
                }
            }

        }

        /// <summary>
        /// Returns only the first table of the result, holding the rows for the requested IsSent
        /// value. The command is disposed after the table is built, since finally runs once the
        /// return value has been computed.
        /// </summary>
        public DataTable Select(clsClockingDeviceTemplateManagementEAL objclsClockingDeviceTemplateManagementEAL)
        {
            Database database = null;
            DbCommand cmd = null;
            try
            {
                database = DatabaseFactory.CreateDatabase();
                cmd = database.GetStoredProcCommand("ClockingDeviceTemplateManagement_Select");

                database.AddInParameter(cmd, "IsSent", DbType.Boolean, objclsClockingDeviceTemplateManagementEAL.IsSent);

                return database.ExecuteDataSet(cmd).Tables[0];
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
                if (database != null)
                {
                    database = null;
                }
            }
        }

        /// <summary>
        /// Identifies the rows by the same From/To pair that Insert wrote; no IsSent value is
        /// passed.
        /// </summary>
        public void UpdateIsSent(clsClockingDeviceTemplateManagementEAL objclsClockingDeviceTemplateManagementEAL)
        {
            Database database = null;
            DbCommand cmd = null;

            try
            {
                database = DatabaseFactory.CreateDatabase();
                cmd = database.GetStoredProcCommand("ClockingDeviceTemplateManagement_Update_IsSent");

                database.AddInParameter(cmd, "FromMachineID", DbType.Decimal, objclsClockingDeviceTemplateManagementEAL.FromMachineID);
                database.AddInParameter(cmd, "ToMachineID", DbType.String, objclsClockingDeviceTemplateManagementEAL.ToMachineID);

                database.ExecuteScalar(cmd);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
                if (database != null)
                {
                    database = null;
                }
            }

        }

    }
}
