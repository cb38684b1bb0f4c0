using System;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using TAClientCommon;

namespace DAL
{
    /// <summary>
    /// Provide all functionality of tblClockingDataStatus table using SQL data provider.
    /// </summary>
    public class clsClockingDataStatusDAL : IDisposable
    {
        /// <summary>
        /// Only the command from the most recent call is kept, so Dispose frees only that one and
        /// earlier commands are left to the garbage collector.
        /// </summary>
        private DbCommand dbCommand;

        #region Methods

        #region SelectAll


        /// <summary>
        /// Select All records from tblClockingDataStatus table.
        /// </summary>
        /// <returns>Returns DataTable containing the all records from tblClockingDataStatus table</returns>
        public DataTable SelectAll()
        {
            //Start
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            dbCommand = objectDB.GetStoredProcCommand("ClockingDataStatus_SelectAll");
            //End

            // Execute the command and return the results
            return objectDB.ExecuteDataSet(dbCommand).Tables[0];
        }
        #endregion


        #region ImportDataFile
        public DataTable ImportDataFile(DataTable dtClockingData, string isFromService)
        {
            //Start
            // Create stored procedure command and parameters
            Database objectDB = DatabaseFactory.CreateDatabase();
            dbCommand = objectDB.GetStoredProcCommand("OrignalClockings_ImportDataFile");
            // A timeout of zero lets the import run without limit, because a large clocking file
            // can outlast the default command timeout.
            dbCommand.CommandTimeout = 0;
            //End
            // The table is copied before it is turned into XML, so the caller's DataTable is
            // never changed by the conversion.
            objectDB.AddInParameter(dbCommand, "XMLClockingDataTable", DbType.String, clsCommonDAL.fnGetXMLString_From_DataTable(dtClockingData.Copy()));
            // Any non-empty text, even "false", sends IsFromService as true. An empty string
            // leaves the parameter out so the procedure uses its own default. Passing null also
            // sends true, because null differs from string.Empty.
            if (isFromService != string.Empty)
            {
                objectDB.AddInParameter(dbCommand, "IsFromService", DbType.Boolean, true);
            }
            return objectDB.ExecuteDataSet(dbCommand).Tables[0];
        }
        #endregion

        public DataTable SelectClockingDevices()
        {
            Database objectDB = DatabaseFactory.CreateDatabase();
            dbCommand = objectDB.GetStoredProcCommand("ClockingDevices_SelectCustomRecord");
            return objectDB.ExecuteDataSet(dbCommand).Tables[0];
        }

        public DataTable SelectClockingDeviceSupportedFileTypes(decimal ClockingDeviceID, decimal FileIDref = 0)
        {
            Database objectDB = DatabaseFactory.CreateDatabase();
            dbCommand = objectDB.GetStoredProcCommand("ClockingDevices_SelectSupportedFileTypes");
            objectDB.AddInParameter(dbCommand, "ClockingDeviceID", DbType.Decimal, ClockingDeviceID);
            // Zero or a negative value means no file filter, so FileIDref is only sent when it is
            // positive.
            if (FileIDref > 0)
            {
                objectDB.AddInParameter(dbCommand, "FileIDref", DbType.Decimal, FileIDref);
            }
            return objectDB.ExecuteDataSet(dbCommand).Tables[0];
        }
        #region Dispose

        /// <summary>
        /// Frees all resources held by dbCommand object of clsClockingDataStatusDAL class.
        /// </summary>
        public void Dispose()
        {
            if (dbCommand != null)
            {
                dbCommand.Dispose();
            }

        }
        #endregion

        #endregion

    }
}
