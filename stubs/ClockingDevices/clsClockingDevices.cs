/*
 * Stand-in for the fingerprint/proximity terminal SDK: the terminal is the text file
 * Devices/<ip>.txt beside the program (loopback IPs only; no file means unreachable), one clocking
 * per line "userid,yyyy-MM-dd HH:mm:ss" and one line "time=yyyy-MM-dd HH:mm:ss" for its clock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

namespace TAWindowsService
{
    public class clsClockingDevices
    {
        const string Fmt = "yyyy-MM-dd HH:mm:ss";

        static string DeviceFile(string IPAddress)
        {
            IPAddress ip;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices", IPAddress + ".txt");
            if (!System.Net.IPAddress.TryParse(IPAddress, out ip) || !System.Net.IPAddress.IsLoopback(ip) || !File.Exists(file))
                throw new IOException("Clocking terminal " + IPAddress + " can not be connected.");
            return file;
        }

        public static DataTable ReadClockingData(int DeviceID, string IPAddress, DateTime startTime, decimal ClockingDeviceConfigurationID)
        {
            DataTable dt = new DataTable();
            foreach (string c in new[] { "RowIndex", "OriginalClockingID", "ErrorMessage", "ClockingNumber", "EmployeeIDref", "ClockingDateTime", "ClockingTermailIDref", "ClockingDeviceConfigurationIDref" })
                dt.Columns.Add(c);
            int row = 0;
            foreach (string line in File.ReadAllLines(DeviceFile(IPAddress)))
            {
                string[] f = line.Split(',');
                DateTime t;
                if (line.StartsWith("time=") || f.Length != 2 || !DateTime.TryParseExact(f[1].Trim(), Fmt, CultureInfo.InvariantCulture, DateTimeStyles.None, out t) || t < startTime)
                    continue;
                dt.Rows.Add(++row, Guid.NewGuid().ToString("B"), string.Empty, f[0].Trim(), 0, t.ToString(Fmt), DeviceID, ClockingDeviceConfigurationID);
            }
            dt.AcceptChanges();
            return dt;
        }

        public static void SetClockingDeviceTime(int DeviceID, string IPAddress)
        {
            string file = DeviceFile(IPAddress);
            List<string> lines = File.ReadAllLines(file).Where(l => !l.StartsWith("time=")).ToList();
            lines.Add("time=" + DateTime.Now.ToString(Fmt));
            File.WriteAllLines(file, lines);
        }
    }
}
