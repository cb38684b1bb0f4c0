/*
 * Carries the settings of one clocking device: its IDs, IP address, port, file path, active flag
 * and terminal name. An instance is built blank, from a bare configuration ID, or from the first
 * row of the first table in a DataSet. The DataSet path falls back to InitVariables when there is
 * no row. Otherwise MakeObject(DataRow) copies each column that exists, and absent columns keep
 * their language defaults.
 */
using System;
using System.Data;
using TAClientCommon;
namespace EAL
{
    public class clsClockingDeviceConfigurationEAL
    {
        #region Declarations

        public decimal ClockingDeviceConfigurationID
        {
            get;
            set;
        }
        public decimal ClockingDeviceIDref
        {
            get;
            set;
        }
        public decimal DeviceID
        {
            get;
            set;
        }
        public string IPAddress
        {
            get;
            set;
        }
        public string PortNumber
        {
            get;
            set;
        }
        public string FilePath
        {
            get;
            set;
        }
        public bool? IsActive
        {
            get;
            set;
        }
        public string TerminalName
        {
            get;
            set;
        }
        #endregion


        #region Constructor

        public clsClockingDeviceConfigurationEAL()
        {
            InitVariables();
        }

        public clsClockingDeviceConfigurationEAL(DataSet ds)
        {
            MakeObject(ds);
        }

        /// <summary>
        /// Sets only the ID. Every other property keeps its language default, so the strings are
        /// null and IsActive is null, not false.
        /// </summary>
        public clsClockingDeviceConfigurationEAL(decimal _ClockingDeviceConfigurationID)
        {
            ClockingDeviceConfigurationID = _ClockingDeviceConfigurationID;
        }
        #endregion

        /// <summary>
        /// Public, so callers can blank an existing object. It does not reset
        /// ClockingDeviceConfigurationID, PortNumber or FilePath, and it sets IsActive to false
        /// rather than null.
        /// </summary>
        public void InitVariables()
        {
            ClockingDeviceIDref = 0;
            DeviceID = 0;
            IPAddress = string.Empty;
            IsActive = false;
            TerminalName = string.Empty;
        }
        #region Methods


        private void MakeObject(DataSet ds)
        {
            // ds must not be null, because Tables and Rows are read directly. A DataSet with no
            // tables, or with an empty first table, ends up the same as one built by the
            // parameterless constructor.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                MakeObject(ds.Tables[0].Rows[0]);
            }
            else
            {
                InitVariables();
            }
        }

        private void MakeObject(DataRow dr)
        {
            // The owning table supplies the column list, so a missing column is skipped instead of
            // making the row indexer throw.
            DataTable dt = dr.Table;
            if (dt.Columns.Contains("ClockingDeviceConfigurationID"))
            {
                // Values are first turned into strings with Convert.ToString, which gives an empty
                // string for DBNull. That string is then handed to clsCheckDBNull.
                ClockingDeviceConfigurationID = clsCheckDBNull.ToDecimal(Convert.ToString(dr["ClockingDeviceConfigurationID"]));
            }

            if (dt.Columns.Contains("ClockingDeviceIDref"))
            {
                // This value goes through the integer conversion before it is stored in a decimal
                // property.
                ClockingDeviceIDref = clsCheckDBNull.ToInt(Convert.ToString(dr["ClockingDeviceIDref"]));
            }

            if (dt.Columns.Contains("DeviceID"))
            {
                DeviceID = clsCheckDBNull.ToDecimal(Convert.ToString(dr["DeviceID"]));
            }

            if (dt.Columns.Contains("IPAddress"))
            {
                // IPAddress bypasses clsCheckDBNull, so a DBNull cell becomes an empty string
                // through Convert.ToString alone.
                IPAddress = Convert.ToString(dr["IPAddress"]);
            }

            if (dt.Columns.Contains("IsActive"))
            {
                IsActive = clsCheckDBNull.ToBool(Convert.ToString(dr["IsActive"]));
            }

            if (dt.Columns.Contains("PortNumber"))
            {
                PortNumber = clsCheckDBNull.ToStr(dr["PortNumber"]);
            }

            if (dt.Columns.Contains("FilePath"))
            {
                FilePath = clsCheckDBNull.ToStr(dr["FilePath"]);
            }

            if (dt.Columns.Contains("TerminalName"))
            {
                TerminalName = clsCheckDBNull.ToStr(dr["TerminalName"]);
            }

        }
        
        #endregion
    }
}
