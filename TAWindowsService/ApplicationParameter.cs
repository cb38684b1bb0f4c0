/*
 * Exposes appSettings values as typed static properties, converting each raw string through
 * clsCheckDBNull every time it is read.
 */
using System;
using System.Configuration;
using System.Windows;

using TAClientCommon;

namespace TAWindowsService
{
    class ApplicationParameter
    {
        public static DateTime LastPingDateTime
        {
            get
            {
                return clsCheckDBNull.ToDateTime(ConfigurationManager.AppSettings["LastPingDateTime"]);
            }
        }

        /// <summary>
        /// The device-time timer reads this as its next allowed run time; the installer seeds it
        /// with the install time.
        /// </summary>
        public static DateTime LastDeviceSetDateTime
        {
            get
            {
                return clsCheckDBNull.ToDateTime(clsCommon.GetAppSettingKey("LastDeviceSetDateTime"));
            }
        }

        public static int CalculationExecutionTime
        {
            get
            {
                return clsCheckDBNull.ToInt(ConfigurationManager.AppSettings["CalculationExecutionTime"]);
            }
        }

        public static bool DeleteClockingRecords
        {
            get
            {
                return clsCheckDBNull.ToBool(ConfigurationManager.AppSettings["DeleteClockingRecords"]);
            }
        }
    }
}
