/*
 * Gathers clock-in punches from several reader types and from CSV folders into one eight-column
 * DataTable, hands that table to the import layer, and keeps logs and config settings up to date
 * around each run. ReadClockingDeviceData picks a reader routine by device type number. When rows
 * come back, it imports them, writes any rejected rows as XML under ExecutionLog and moves the
 * device's last-ping app setting forward. Face scanner work goes through HwDev_Execute, which
 * turns a text command such as GetRecord, SetDeviceInfo, GetEmployee or SetEmployee into native
 * memory and reads the text reply back; the getEmployee helpers cut single fields out of those
 * replies. Hand readers use the RdrAccess objects in a fixed order: connect, attach, work,
 * disconnect, detach, dispose. Other members set reader clocks, copy employee face templates
 * between scanners, read and store calculation dates and start leave entitlement generation, all
 * reporting through the daily text log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Configuration.Install;
using System.Configuration;
using System.Runtime.InteropServices;
using RecogSys.RdrAccess;
using System.Globalization;
using System.Text.RegularExpressions;

namespace TAWindowsService
{
    /// <summary>
    /// Holds only static members; the shared state is the two static path fields and the exe's
    /// appSettings, which SetAppSettingKey and AddAppSettingKey rewrite on disk.
    /// </summary>
    class clsCommon
    {
        /// <summary>
        /// Builds a new path on every read, naming the file after the current second (day, month,
        /// year, 24-hour time), so two reads within the same second give the same name.
        /// ReadClockingDeviceData writes rejected import rows there.
        /// </summary>
        public static string InvalidClockingDataPath
        {
            get { return RootPath + "\\ExecutionLog\\" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".txt"; }
        }

        /// <summary>
        /// The numbers are the device type identifiers that ReadClockingDeviceData compares against
        /// ClockingDeviceIDref; changing a value changes which stored device type is routed to
        /// which reader routine.
        /// </summary>
        public enum ClockingDevices
        {
            Anviz_Fingerprint_Terminal = 1,
            Hanvon_Face_Scanner = 2,
            Handreader = 3,
            Anviz_Proximity_Card = 4,
            CSVReader = 5
        }

        /// <summary>
        /// Application folder with a trailing backslash; InvalidClockingDataPath appends
        /// ExecutionLog to it. It is the application's base folder, since a host such as
        /// mono-service is the startup program.
        /// </summary>
        public static string RootPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + "\\";
        /// <summary>
        /// Folder for the daily logs written by UpdateLog; it is the same ExecutionLog folder that
        /// InvalidClockingDataPath uses, so log text and rejected-row XML sit side by side.
        /// </summary>
        private static string strLogFilePath = RootPath + "ExecutionLog";


     
        /// <summary>
        /// Progress callback handed to the face scanner library through CallBack; it ignores the
        /// total and done counts and always answers 0.
        /// </summary>
        public static int BeCalled(uint nTotal, uint nDone)
        {
            return 0;

        }

        /// <summary>
        /// Disposes the object when it implements IDisposable and does nothing for null or
        /// non-disposable objects; GenerateEmployeeLeaveEntitlement uses it to release its DAL.
        /// </summary>
        public static void DisposeOf(Object objCommon)
        {
            if (objCommon != null)
            {
                if (objCommon is IDisposable)
                {
                    ((IDisposable)objCommon).Dispose();
                }
                objCommon = null;
            }
        }

        /// <summary>
        /// Accepts only the exact pattern day/month/year followed by 24-hour time with seconds,
        /// read with the invariant culture so the machine's regional settings don't change the
        /// result. A time without seconds fails. ReadCSVReaderClockingData uses it to gate each CSV
        /// line before the date is reordered.
        /// </summary>
        public static bool IsDate(string inputDate)
        {
            string[] dateFormats = { "dd/MM/yyyy HH:mm:ss" };
            DateTime dateValue;
            if (DateTime.TryParseExact(inputDate, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault, out dateValue))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Swaps day and month and turns the slashes into dashes for every d/m/y group found,
        /// leaving the rest of the text unchanged; for example 12/3/99 becomes 3-12-99. It does no
        /// validation of its own, which is why the CSV reader calls IsDate first.
        /// </summary>
        public static string ConvertDateFormatDMYToMDY(string input)
        {
            return Regex.Replace(input,
               @"\b(?<day>\d{1,2})/(?<month>\d{1,2})/(?<year>\d{2,4})\b",
               "${month}-${day}-${year}");
        }

        private static readonly object objConfigLock = new object();

        /// <summary>
        /// Writes the value into the exe's config file and reloads appSettings so later
        /// ConfigurationManager.AppSettings reads see it at once. The key must already exist: the
        /// settings indexer returns null for a missing key and the assignment then throws, so a new
        /// key has to go through AddAppSettingKey.
        /// </summary>
        public static void SetAppSettingKey(string keyName, string keyValue)
        {
            // The timers run on their own threads; one lock keeps their config rewrites apart, so
            // none reads the file while another writes it.
            lock (objConfigLock)
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings[keyName].Value = keyValue;
                config.Save();
                ConfigurationManager.RefreshSection("appSettings");
            }
        }

        /// <summary>
        /// Reads the value from the config file on disk, or null for a missing key: Mono's
        /// RefreshSection doesn't reload the cached appSettings, so they miss what the writers saved.
        /// </summary>
        public static string GetAppSettingKey(string keyName)
        {
            lock (objConfigLock)
            {
                KeyValueConfigurationElement setting = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[keyName];
                return setting == null ? null : setting.Value;
            }
        }

        /// <summary>
        /// Reads the key from the config file on disk, as both writers here save it.
        /// </summary>
        public static bool CheckAppSettingKeyExist(string keyName)
        {
            if (GetAppSettingKey(keyName) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Adds a new key to the config file and refreshes the cached section; pair it with
        /// CheckAppSettingKeyExist to choose between adding and SetAppSettingKey, since Add on an
        /// existing key and update on a missing one both fail.
        /// </summary>
        public static void AddAppSettingKey(string keyName, string keyValue)
        {
            lock (objConfigLock)
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings.Add(keyName, keyValue);
                config.Save();
                ConfigurationManager.RefreshSection("appSettings");
            }
        }

        /// <summary>
        /// Appends the text plus a newline to one file per day, named month-day-year, under
        /// ExecutionLog, creating the folder when absent. Every exception is swallowed, so a failed
        /// write loses the line but never stops the caller.
        /// </summary>
        public static void UpdateLog(string logText)
        {
            try
            {
                string logFileDate = DateTime.Now.ToString("MMddyyyy");
                Directory.CreateDirectory(strLogFilePath);
                string logFileName = strLogFilePath + "\\" + logFileDate + ".txt";
                string logFileDateTime = System.Environment.NewLine;
                StreamWriter oStreamWriter = new StreamWriter(logFileName, true);
                oStreamWriter.Write(logText);
                oStreamWriter.Write(logFileDateTime);
                oStreamWriter.Close();
                oStreamWriter.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same append as UpdateLog but into the given folder, with one file per second whose name
        /// uses a 12-hour clock, so calls within one second share a file.
        /// </summary>
        public static void UpdateInvalidClockings(string logText, string logFolder)
        {
            try
            {
                string logFileDate = DateTime.Now.ToString("MMddyyyy hhmmss");
                Directory.CreateDirectory(logFolder);
                string logFileName = logFolder + "\\" + logFileDate + ".txt";
                string logFileDateTime = System.Environment.NewLine;
                StreamWriter oStreamWriter = new StreamWriter(logFileName, true);
                oStreamWriter.Write(logText);
                oStreamWriter.Write(logFileDateTime);
                oStreamWriter.Close();
                oStreamWriter.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the three ref values from the first row returned for the configured execution
        /// time; with no table or no rows the refs keep whatever the caller passed in.
        /// </summary>
        public static void CalculateLastClockingDate(ref DateTime dtLastCalculationDate, ref DateTime dtNewLastCalculationDate, ref Boolean isCalculationDone)
        {
            DAL.clsCompanyDAL oCompanyDAL = new DAL.clsCompanyDAL();
            clsEncryptionDecryption objclsEncryptionDecryption = new clsEncryptionDecryption();

            DataTable dt = oCompanyDAL.SelectLastCalculationDate(ApplicationParameter.CalculationExecutionTime);
            if (dt != null && dt.Rows.Count > 0)
            {
                dtLastCalculationDate = TAClientCommon.clsCheckDBNull.ToDateTime(dt.Rows[0]["LastCalculationDate"]);

                // When the stored last calculation date converts to DateTime.MinValue, the
                // encrypted RegistrationDate is decrypted and used instead, but only if it too
                // converts to a date other than MinValue; otherwise MinValue stays.
                if (dtLastCalculationDate == DateTime.MinValue)
                {
                    if (TAClientCommon.clsCheckDBNull.ToDateTime(objclsEncryptionDecryption.GetDecrypt(TAClientCommon.clsCheckDBNull.ToStr(dt.Rows[0]["RegistrationDate"]))) != DateTime.MinValue)
                    {
                        dtLastCalculationDate = TAClientCommon.clsCheckDBNull.ToDateTime(objclsEncryptionDecryption.GetDecrypt(TAClientCommon.clsCheckDBNull.ToStr(dt.Rows[0]["RegistrationDate"])));
                    }
                }

                dtNewLastCalculationDate = TAClientCommon.clsCheckDBNull.ToDateTime(dt.Rows[0]["NewLastCalculationDate"]);
                isCalculationDone = TAClientCommon.clsCheckDBNull.ToBool(dt.Rows[0]["IsCalculationDone"]);
            }
        }

        /// <summary>
        /// Creates a company DAL for each call and stores the given date through it.
        /// </summary>
        public static void InsertLastCalculationDate(DateTime dtCalculationDate)
        {
            DAL.clsCompanyDAL oCompanyDAL = new DAL.clsCompanyDAL();
            oCompanyDAL.InsertLastCalculationDate(dtCalculationDate);
        }

      



        /// <summary>
        /// Entry point for one device poll: it picks a reader routine from ClockingDeviceIDref,
        /// imports what that routine returns, and saves NewLastPingDate only when at least one row
        /// came back. An ID that matches no enum value leaves the table null and does nothing.
        /// Fingerprint terminals and proximity card readers share one reader routine; FilePath is
        /// used only for CSV sources, and Password and PortNumber only for face scanners.
        /// </summary>
        public static void ReadClockingDeviceData(Int32 ClockingDeviceIDref, int DeviceID, string IPAddress, string Password, string PortNumber, DateTime startTime, decimal ClockingDeviceConfigurationID, DateTime NewLastPingDate, string FilePath)
        {
            DataTable dt = null;
            // ToInt turns the enum member into its number for the comparison; the checks are
            // separate ifs, but the five numbers differ, so at most one branch runs.
            if (ClockingDeviceIDref == TAClientCommon.clsCheckDBNull.ToInt(ClockingDevices.Anviz_Fingerprint_Terminal))
            {
                dt = clsClockingDevices.ReadClockingData(DeviceID, IPAddress, startTime, ClockingDeviceConfigurationID);
            }

            if (ClockingDeviceIDref == TAClientCommon.clsCheckDBNull.ToInt(ClockingDevices.Hanvon_Face_Scanner))
            {
                dt = ReadFaceScannerDeviceData(DeviceID, IPAddress, Password, PortNumber, startTime, ClockingDeviceConfigurationID);
            }

            if (ClockingDeviceIDref == TAClientCommon.clsCheckDBNull.ToInt(ClockingDevices.Handreader))
            {
                dt = ReadHandPrintClocking(DeviceID, IPAddress, ClockingDeviceConfigurationID);
            }

            if (ClockingDeviceIDref == TAClientCommon.clsCheckDBNull.ToInt(ClockingDevices.Anviz_Proximity_Card))
            {
                dt = clsClockingDevices.ReadClockingData(DeviceID, IPAddress, startTime, ClockingDeviceConfigurationID);
            }

            if (ClockingDeviceIDref == TAClientCommon.clsCheckDBNull.ToInt(ClockingDevices.CSVReader))
            {
                dt = ReadCSVReaderClockingData(ClockingDeviceConfigurationID, FilePath);
            }

            if (dt != null && dt.Rows.Count > 0)
            {
                DAL.clsClockingDataStatusDAL oClockingDataStatusDAL = new DAL.clsClockingDataStatusDAL();
                string clockingDataStatus = DAL.clsCommonDAL.fnGetXMLString_From_DataTable(dt.Copy());

                // ImportDataFile receives the table and returns the rows it rejected; those are
                // written as XML to a fresh InvalidClockingDataPath file, and nothing is written
                // when none are rejected.
                DataTable oInvalidClockings_DataTable = oClockingDataStatusDAL.ImportDataFile(dt, "true");
                if (oInvalidClockings_DataTable != null && oInvalidClockings_DataTable.Rows.Count > 0)
                {
                    oInvalidClockings_DataTable.WriteXml(InvalidClockingDataPath);
                }

                // The setting key is per configuration; for example, configuration 7 gives
                // LastPingDateTime_for_7. It must exist already because SetAppSettingKey only
                // updates. The value is stored as year-month-day with a 24-hour time.
                string LastPingDateTimeForClockSettings = "LastPingDateTime_for_" + ClockingDeviceConfigurationID;
                SetAppSettingKey(LastPingDateTimeForClockSettings, NewLastPingDate.ToString("yyyy-MM-dd HH:mm:ss"));
            }

        }

        /// <summary>
        /// Reads every file in FilePath as comma-separated lines and moves each one into a CSVFiles
        /// subfolder once read. Counting from 0, field 2 is the clocking number, field 4 the date
        /// and field 5 the time; lines whose date and time fail IsDate are logged and skipped. Rows
        /// from all files land in one table, and when the folder is missing the empty table is
        /// returned after logging.
        /// </summary>
        public static DataTable ReadCSVReaderClockingData(decimal ClockingDeviceConfigurationID, string FilePath)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("RowIndex");
            dtResult.Columns.Add("OriginalClockingID");
            dtResult.Columns.Add("ErrorMessage");
            dtResult.Columns.Add("ClockingNumber");
            dtResult.Columns.Add("EmployeeIDref");
            dtResult.Columns.Add("ClockingDateTime");
            dtResult.Columns.Add("ClockingTermailIDref");
            dtResult.Columns.Add("ClockingDeviceConfigurationIDref");

            // Processed files are moved here; GetFiles reads only the top folder, so moved files
            // are not picked up again on later polls.
            string strBackupFolder = FilePath + "\\CSVFiles";

            if (System.IO.Directory.Exists(FilePath))
            {
                //Create Backup sub directory in the source directory

                if (!System.IO.Directory.Exists(strBackupFolder))
                {
                    System.IO.Directory.CreateDirectory(strBackupFolder);
                }

                // Every file in the folder is taken, whatever its extension.
                string[] readfileText = System.IO.Directory.GetFiles(FilePath);
                // Counts every line read, blank ones included, and is not reset between files, so
                // RowIndex keeps rising across the whole folder.
                int iRow = 0;

                foreach (string item in readfileText)
                {

                    StreamReader objCSVFile = new StreamReader(item);

                    string sourcePath = Path.Combine(FilePath, item);
                    string filename = Path.GetFileNameWithoutExtension(sourcePath);

                    // Suffix of the form _ddMMyyyy_hhmmss using a 12-hour clock; the backup always
                    // gets a .csv extension, whatever the source had.
                    string strDateString = string.Format("{0:_ddMMyyyy_hhmmss}", DateTime.Now);

                    string destPath = strBackupFolder + "\\" + filename + strDateString + ".csv";


                    string[] items = null;

                    while (!objCSVFile.EndOfStream)
                    {
                        iRow = iRow + 1;

                        // Each line is trimmed; blank lines are skipped after being counted in
                        // iRow.
                        string csvLine = objCSVFile.ReadLine().Trim();
                        if (csvLine.Length > 0)
                        {
                            items = csvLine.Split(',');

                            string ClockingNumber = string.Empty;
                            string strDate = string.Empty;
                            string strTime = string.Empty;

                            // The loop starts at 1 and uses only indices 2, 4 and 5; a line with
                            // fewer than six fields leaves the later values empty, so a five-field
                            // line has no time and fails IsDate.
                            for (int i = 1; i < items.Length; i++)
                            {
                                if (i == 2)
                                {
                                    ClockingNumber = items[i] == null ? string.Empty : items[i];
                                }

                                if (i == 4)
                                {
                                    strDate = items[i] == null ? string.Empty : items[i];
                                }

                                if (i == 5)
                                {
                                    strTime = items[i] == null ? string.Empty : items[i];
                                }
                            }
                            var DateTimeString = strDate + " " + strTime;
                            //validate date string value from csv
                            if (IsDate(DateTimeString))
                            {
                                // Once valid, only the date part is reordered to month-day-year
                                // with dashes and the time is kept as read; for example, day 05
                                // and month 03 become 03-05 before the year. This string is what
                                // goes into ClockingDateTime.
                                DateTimeString = ConvertDateFormatDMYToMDY(strDate) + " " + strTime;

                                DataRow dr = dtResult.NewRow();
                                dr["RowIndex"] = iRow;
                                // A new braced GUID is generated for each row; EmployeeIDref and
                                // the terminal reference are left as 0.
                                dr["OriginalClockingID"] = Guid.NewGuid().ToString("B");
                                dr["ErrorMessage"] = string.Empty;
                                dr["ClockingNumber"] = ClockingNumber;
                                dr["EmployeeIDref"] = 0;
                                dr["ClockingDateTime"] = DateTimeString.Trim();
                                dr["ClockingTermailIDref"] = 0;
                                dr["ClockingDeviceConfigurationIDref"] = ClockingDeviceConfigurationID;
                                dtResult.Rows.Add(dr);
                            }
                            else
                            {
                                // Rejected lines go to the daily log rather than to the
                                // invalid-clockings XML, and produce no row.
                                UpdateLog(" <b> Message : </b> <b>Invalid date format in CSV.</b>");
                                UpdateLog(" File Name: " + item + ", ClockingNumber : " + ClockingNumber + ", DateTime : " + DateTimeString);
                            }
                        }
                    }

                    // AcceptChanges marks the rows as unchanged; it runs after each file, so it
                    // also covers the rows of earlier files again.
                    dtResult.AcceptChanges();

                    // The reader must be closed before File.Move, since the open stream holds the
                    // file and the move would fail.
                    objCSVFile.Close();
                    objCSVFile.Dispose();

                    // The destination name carries a per-second timestamp, so a file with the same
                    // name read in a later second doesn't collide with an earlier backup.
                    File.Move(sourcePath, destPath);

                }

            }
            else
            {
                UpdateLog(" <b> Message : </b> <b>Location does not exists. </b>");
            }
            return dtResult;
        }

        /// <summary>
        /// Asks the face scanner for records from startTime onward, parses the text reply into the
        /// shared eight-column table and, when configured, clears the device's stored records after
        /// a read that produced rows. A connection failure is logged and returns an empty table.
        /// </summary>
        public static DataTable ReadFaceScannerDeviceData(int DeviceID, string IPAddress, string Password, string PortNumber, DateTime startTime, decimal ClockingDeviceConfigurationID)
        {


            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("RowIndex");
            dtResult.Columns.Add("OriginalClockingID");
            dtResult.Columns.Add("ErrorMessage");
            dtResult.Columns.Add("ClockingNumber");
            dtResult.Columns.Add("EmployeeIDref");
            dtResult.Columns.Add("ClockingDateTime");
            dtResult.Columns.Add("ClockingTermailIDref");
            dtResult.Columns.Add("ClockingDeviceConfigurationIDref");

            string deviceInfo;
            string startCmd;
            string buf = "";
            UInt32 recv_len = 0;
            deviceInfo = GetDeviceInfo(DeviceID, IPAddress, Password, PortNumber);
            // The start time is sent as year-month-day with a 24-hour time; the end bound is fixed
            // in the command text.
            startCmd = "GetRecord(start_time=\"" + startTime.ToString("yyyy-MM-dd HH:mm:ss") + "\"end_time=\"2050-02-27 12:00:00\")";
            // The first reply line is a header carrying dev_id; every later line is treated as a
            // record.
            int nStartRow = 1; //Start reading From 1

            int RetResult = HwDev_Execute(deviceInfo,
                                          deviceInfo.Length,
                                          startCmd,
                                          startCmd.Length,
                                          ref buf,
                                          ref recv_len,
                                          null
                                          );

            string strTerminalId = string.Empty;
            string strClockingNumber = string.Empty;
            string strDateTime = string.Empty;
            string sReg_ExpressionDevID = @"(dev_id=)([""])(.*?)([""])";
            string sReg_ExpressionID = @"(id=)([""])(.*?)([""])";
            string sReg_ExpressionTime = @"(time=)([""])(.*?)([""])";
            if (RetResult == 0)
            {
                string strLine = "";
                Int64 i = 0;
                // The reply is re-read line by line through ASCII, so any non-ASCII character
                // becomes a question mark before parsing.
                byte[] array = Encoding.ASCII.GetBytes(buf);
                MemoryStream stream = new MemoryStream(array);
                StreamReader rdr = new StreamReader(stream);
                while ((strLine = rdr.ReadLine()) != null)
                {
                    i++;
                    if (nStartRow == i)
                    {
                        Regex rgx = new Regex(sReg_ExpressionDevID, RegexOptions.IgnoreCase);
                        MatchCollection matches = rgx.Matches(strLine);
                        if (matches.Count > 0)
                        {
                            // The terminal id taken from the header is kept in strTerminalId and
                            // stamped on every record row.
                            strTerminalId = ExtractFieldValue(TAClientCommon.clsCheckDBNull.ToStr(matches[0]));
                        }
                    }
                    else
                    {
                        // A record line is used only while more text follows it, so the last line
                        // of the reply never becomes a row.
                        if (!rdr.EndOfStream)
                        {

                            DataRow dr = dtResult.NewRow();

                            Regex rgx = new Regex(sReg_ExpressionID, RegexOptions.IgnoreCase);
                            MatchCollection matches = rgx.Matches(strLine);
                            if (matches.Count > 0)
                            {
                                strClockingNumber = ExtractFieldValue(TAClientCommon.clsCheckDBNull.ToStr(matches[0]));
                            }
                            Regex rgxx = new Regex(sReg_ExpressionTime, RegexOptions.IgnoreCase);
                            MatchCollection matches1 = rgxx.Matches(strLine);
                            if (matches1.Count > 0)
                            {
                                strDateTime = ExtractFieldValue(TAClientCommon.clsCheckDBNull.ToStr(matches1[0]));
                            }

                            // RowIndex is the reply line number, so the first record gets 2.
                            dr["RowIndex"] = i;
                            dr["OriginalClockingID"] = Guid.NewGuid().ToString("B");
                            dr["ErrorMessage"] = string.Empty;
                            // ExtractFieldValue on id="00123" gives 00123, and trimming leading
                            // zeros stores 123; an id made only of zeros becomes empty.
                            dr["ClockingNumber"] = strClockingNumber.TrimStart('0');
                            dr["EmployeeIDref"] = 0;
                            dr["ClockingDateTime"] = strDateTime;
                            dr["ClockingTermailIDref"] = strTerminalId;
                            dr["ClockingDeviceConfigurationIDref"] = ClockingDeviceConfigurationID;
                            dtResult.Rows.Add(dr);
                        }
                    }
                }
                dtResult.AcceptChanges();
            }
            else
            {
                UpdateLog("Face Scanner Device can not be connected<DeviceID>" + DeviceID.ToString() + "</DeviceID><IPAddress>" + IPAddress + "</IPAddress><PortNumber>" + PortNumber + "</PortNumber>");
                return dtResult;
            }
            // Records are deleted from the device only when this read produced rows and
            // DeleteClockingRecords is on; the result of the delete is not checked.
            if (dtResult.Rows.Count > 0 && ApplicationParameter.DeleteClockingRecords == true)
            {
                //to delete saved clocking data in the Hanvon FaceScanner
                buf = "";
                recv_len = 0;
                startCmd = "DeleteAllRecord()";

                RetResult = HwDev_Execute(deviceInfo,
                                                      deviceInfo.Length,
                                                      startCmd,
                                                      startCmd.Length,
                                                      ref buf,
                                                      ref recv_len,
                                                      null
                                                      );
            }
            return dtResult;
        }

        /// <summary>
        /// Takes a key="value" match and returns the text after the first =", trimmed of quotes.
        /// For dev_id="5", =" sits at index 6, so the substring starts at 8 and yields 5.
        /// </summary>
        static string ExtractFieldValue(string strExtractedFieldExpression)
        {
            string strResult = "";
            int nDoubleQuots = strExtractedFieldExpression.IndexOf("=\"") + 2;
            strResult = (strExtractedFieldExpression.Substring(nDoubleQuots)).Trim('"');
            return strResult;
        }
        static string ExtractFieldHeader(string strExtractedFieldExpression)
        {
            string strResult = "";
            int nDoubleQuots = (strExtractedFieldExpression.IndexOf("=\""));
            strResult = (strExtractedFieldExpression.Substring(0, nDoubleQuots)).Trim('"');
            return strResult;
        }

        /// <summary>
        /// Builds the device descriptor the face scanner library expects: dev_id, a fixed device
        /// type, IP transport, address and password, each quoted. The port, when added, is inserted
        /// just before the closing parenthesis, so the string still ends with ).
        /// </summary>
        static string GetDeviceInfo(int DeviceID, string IPAddress, string Password, string DevicePort)
        {
            string deviceInfo;
            string ip = IPAddress;
            string password = Password;
            deviceInfo = "DeviceInfo( " + "dev_id = " + "\"" + DeviceID + "\"" + " dev_type = " + "\"" + "HW_HDCP" + "\"" + " comm_type = " + "\"" + "ip" + "\"" + " ip_address = " + "\"" + ip + "\"" + " password = " + "\"" + password + "\"" + ")";
            int nPort = -1;
            if (!int.TryParse(DevicePort, out nPort))
                nPort = -1;
            if (nPort != -1)
            {
                deviceInfo = deviceInfo.Insert((deviceInfo.Length - 1), " port_number = " + "\"" + nPort + "\"");
            }
            return deviceInfo;
        }

        /// <summary>
        /// Wraps the native call. The command text is encoded with the system default ANSI code
        /// page and copied into a fixed block from GlobalAlloc (flag 0); the reply pointer is
        /// turned back into an ANSI string. The length sent is the encoded byte count. Returns -1
        /// if the block can't be allocated or locked, otherwise the library's code, where callers
        /// treat 0 as success; any exception is rethrown as OperationCanceledException carrying the
        /// same message.
        /// </summary>
        public static int HwDev_Execute(string pDevInfoBuf, int nDevInfoLen, string pSendBuf, int nSendLen, ref string pRecvBuf, ref UInt32 pRecvLen, CallBack pFuncTotalDone)
        {
            int lRetResult = 0;
            IntPtr ptrSend = IntPtr.Zero;
            IntPtr mem = IntPtr.Zero;
            byte[] sendData;
            try
            {

                sendData = System.Text.Encoding.Default.GetBytes(pSendBuf);

                int len = sendData.Length;
                ptrSend = clsFaceScannerDevice.GlobalAlloc(0, len);
                if (ptrSend == IntPtr.Zero)
                {
                    return -1;
                }
                ptrSend = clsFaceScannerDevice.GlobalLock(ptrSend);
                if (ptrSend == IntPtr.Zero)
                {
                    return -1;
                }
                Marshal.Copy(sendData, 0, ptrSend, len);
                lRetResult = clsFaceScannerDevice.HwDev_Execute(pDevInfoBuf, pDevInfoBuf.Length, ptrSend, len, ref mem, ref pRecvLen, pFuncTotalDone);
                pRecvBuf = Marshal.PtrToStringAnsi(mem);
                // The reply buffer is handed back to the library with HwDev_Finish once its text
                // has been copied into a managed string.
                clsFaceScannerDevice.HwDev_Finish(ref mem);
            }
            catch (Exception ex)
            {
                lRetResult = -1;
                throw new OperationCanceledException(ex.Message);
            }
            finally
            {
                //release memory alloced to byte array
                clsFaceScannerDevice.GlobalUnlock(ptrSend);
                // The send block is unlocked and freed on every exit path, including the early
                // returns and the exception path.
                clsFaceScannerDevice.GlobalFree(ptrSend);
                sendData = null;
            }
            return lRetResult;
        }

        /// <summary>
        /// Sets a hand reader's clock to this machine's local time over Winsock at reader address
        /// 0, logging the start and the outcome. A failed connect cleans up and returns without
        /// sending anything; a command result of 1 means success.
        /// </summary>
        public static void SetThumbClockingDeviceTime(int DeviceID, string IPAddress)
        {
            UpdateLog("Hand Reader Scanner connecting to set Time Start: <DeviceID>" + DeviceID.ToString() + "</DeviceID><IPAddress>" + IPAddress + "</IPAddress>");


            CRsiComWinsock wlocal_com = new CRsiComWinsock();
            CRsiNetwork wnet = new CRsiNetwork();
            CRsiHandReader reader = new CRsiHandReader();
            RSI_STATUS wstat = new RSI_STATUS();

            int wrslt = 0;


            // Connect returns 1 on success; only then is the reader attached to the network object
            // and given the socket.
            wrslt = wlocal_com.Connect(IPAddress);
            if (wrslt == 1)
            {
                reader.SetAddress(0);
                wnet.Attach(reader);
                wnet.SetCom(wlocal_com);     //set object for communication
            }
            else
            {
                //[Disconnect]                      
                wlocal_com.Disconnect();

                //[Detach 1st *** ESSENTIAL]
                wnet.Detach(reader);

                //[Delete object]                       
                wlocal_com.Dispose();
                wlocal_com = new CRsiComWinsock();

                reader.Dispose();
                wnet.Dispose();

                UpdateLog("Hand Reader Scanner connection Failed.");
                return;
            }


            RSI_DATALOG rd = new RSI_DATALOG();



            // Status is fetched before the time is written; its result is not checked.
            reader.CmdGetStatus(wstat);


            // The reader takes a two-digit year: the four-digit year string keeps its last two
            // characters, so a year ending in 24 is sent as byte 24.
            rd.pTimestamp.year = Convert.ToByte(DateTime.Now.Year.ToString().Substring(2));
            rd.pTimestamp.month = Convert.ToByte(DateTime.Now.Month);
            rd.pTimestamp.day = Convert.ToByte(DateTime.Now.Day);
            rd.pTimestamp.hour = Convert.ToByte(DateTime.Now.Hour);
            rd.pTimestamp.minute = Convert.ToByte(DateTime.Now.Minute);
            rd.pTimestamp.second = Convert.ToByte(DateTime.Now.Second);


            wrslt = 0;
            wrslt = reader.CmdPutTime(rd.pTimestamp,wstat);


            if (wrslt == 1)
            {
                UpdateLog("Hand Reader Scanner set DateTime Successfully.");
            }
            else
            {
                UpdateLog("Hand Reader Scanner set DateTime Failed.");
            }

            //[Disconnect]                      
            wlocal_com.Disconnect();

            //[Detach 1st *** ESSENTIAL]
            wnet.Detach(reader);

            //[Delete object]                       
            wlocal_com.Dispose();
            wlocal_com = new CRsiComWinsock();

            reader.Dispose();
            wnet.Dispose();

            


        }


        /// <summary>
        /// Sends SetDeviceInfo with the local time to a face scanner; a 0 from HwDev_Execute
        /// returns quietly and any other code is logged. An exception from HwDev_Execute is not
        /// caught here and reaches the caller.
        /// </summary>
        public static void SetFaceClockingDeviceTime(int DeviceID, string IPAddress, string Password, string PortNumber)
        {
            string deviceInfo;
            string setCmd;
            string buf = "";
            UInt32 recv_len = 0;

            UpdateLog("Hanvon_Face_Scanner connecting to set Time Start: <DeviceID>" + DeviceID.ToString() + "</DeviceID><IPAddress>" + IPAddress + "</IPAddress>");

            buf = "";
            recv_len = 0;
            deviceInfo = GetDeviceInfo(DeviceID, IPAddress, Password, PortNumber);
            DateTime now = DateTime.Now;
            setCmd = "SetDeviceInfo(time=\"" + now.ToString("yyyy-MM-dd HH:mm:ss") + "\" )";
            int RetResult = HwDev_Execute(deviceInfo,
                                                 deviceInfo.Length,
                                                 setCmd,
                                                 setCmd.Length,
                                                 ref buf,
                                                 ref recv_len,
                                                 new CallBack(BeCalled));

            if (RetResult == 0)
            {
                return;
            }
            else
            {
                UpdateLog("clsClockingDevices SetClockingDeviceTime :Time cannot set.");
            }
        }

        /// <summary>
        /// Drains a hand reader's datalog. After connecting, it repeats while the status reports
        /// records ready, fetching one record per CmdGetDatalog call and refreshing the status
        /// after each one, and stops at a failed fetch or refresh. A connection failure returns an
        /// empty table; an exception mid-read
        /// is logged, and the rows gathered so far are returned after the usual disconnect and
        /// dispose.
        /// </summary>
        public static DataTable ReadHandPrintClocking(int DeviceID, string IPAddress, decimal ClockingDeviceConfigurationID)
        {
            int i = 1;

            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("RowIndex");
            dtResult.Columns.Add("OriginalClockingID");
            dtResult.Columns.Add("ErrorMessage");
            dtResult.Columns.Add("ClockingNumber");
            dtResult.Columns.Add("EmployeeIDref");
            dtResult.Columns.Add("ClockingDateTime");
            dtResult.Columns.Add("ClockingTermailIDref");
            dtResult.Columns.Add("ClockingDeviceConfigurationIDref");





            CRsiComWinsock wlocal_com = new CRsiComWinsock();
            CRsiNetwork wnet = new CRsiNetwork();
            CRsiHandReader reader = new CRsiHandReader();
            RSI_STATUS wstat = new RSI_STATUS();

            int wrslt = 0;


            wrslt = wlocal_com.Connect(IPAddress);
            if (wrslt == 1)
            {
                reader.SetAddress(0);
                wnet.Attach(reader);
                wnet.SetCom(wlocal_com);     //set object for communication
                UpdateLog("Hand Print Scanner Device connected<IPAddress>" + IPAddress + "</IPAddress>");
            }
            else
            {
                //[Disconnect]                      
                wlocal_com.Disconnect();

                //[Detach 1st *** ESSENTIAL]
                wnet.Detach(reader);

                //[Delete object]                       
                wlocal_com.Dispose();
                wlocal_com = new CRsiComWinsock();

                reader.Dispose();
                wnet.Dispose();

                UpdateLog("Hand Print Scanner Device can not be connected<IPAddress>" + IPAddress + "</IPAddress>");
                return dtResult;
            }
            try
            {

                {
                    RSI_DATALOG rd = new RSI_DATALOG();
                   
                    
                        reader.CmdGetStatus(wstat);


                    // The loop ends when a status refresh reports a dlog_rdy of 0 or fails, or
                    // when a fetch fails (logged); what the reader still holds is read next poll.
                    while (wrslt == 1 && 0 < wstat.dlog_rdy)
                    {
                        wrslt = 0;
                        wrslt = reader.CmdGetDatalog(rd);
                        if (wrslt == 1)
                        {


                            DataRow dr = dtResult.NewRow();
                            // i rises only on a successful fetch, so RowIndex runs 1, 2, 3 with no
                            // gaps even after failures.
                            dr["RowIndex"] = i;
                            dr["OriginalClockingID"] = Guid.NewGuid().ToString("B");
                            dr["ErrorMessage"] = string.Empty;
                            dr["ClockingNumber"] = rd.pOperand.GetID().ToString().TrimStart('0');
                            dr["EmployeeIDref"] = 0;
                            // The reader gives a two-digit year, so the century is taken from the
                            // first two digits of the current year. The parts are not zero-padded;
                            // for example, month 3 and minute 5 appear as -3 and :5.
                            dr["ClockingDateTime"] = Convert.ToString((DateTime.Now.Year)).Substring(0, 2) + Convert.ToString(rd.pTimestamp.year) + "-" + Convert.ToString(rd.pTimestamp.month) + "-" + Convert.ToString(rd.pTimestamp.day) + " " + Convert.ToString(rd.pTimestamp.hour) + ":" + Convert.ToString(rd.pTimestamp.minute) + ":" + Convert.ToString(rd.pTimestamp.second);
                            // The reader's address becomes the terminal reference.
                            dr["ClockingTermailIDref"] = rd.address.ToString();
                            dr["ClockingDeviceConfigurationIDref"] = ClockingDeviceConfigurationID;
                            dtResult.Rows.Add(dr);
                            i++;

                        }
                        else
                        {

                            UpdateLog("Hand Print Scanner Device  : GetDatalog Test Failed!\n");
                            break;
                        }

                        wrslt = reader.CmdGetStatus(wstat);

                    }

                    dtResult.AcceptChanges();
                }

            }
            catch (Exception ex)
            {
                UpdateLog(" <b> Hand Print Scanner Device  Error Occured : </b> " + ex.Message + "<br /><br /><b> Stack Trace : </b>" + ex.StackTrace + "<br /><br /> <b> Source : </b>" + ex.Source);
                if (ex.InnerException != null)
                {
                    UpdateLog(" <b> Hand Print Scanner Device  Error Occured : </b> " + ex.InnerException.Message + "<br /><br /><b> Stack Trace : </b>" + ex.InnerException.StackTrace + "<br /><br /> <b> Source : </b>" + ex.InnerException.Source);
                }
            }
            //[Disconnect]                      
            wlocal_com.Disconnect();

            //[Detach 1st *** ESSENTIAL]
            wnet.Detach(reader);

            //[Delete object]                       
            wlocal_com.Dispose();
            wlocal_com = new CRsiComWinsock();

            reader.Dispose();
            wnet.Dispose();


            return dtResult;
        }

        /// <summary>
        /// Runs the DAL's entitlement generation between start and end log lines. Any exception is
        /// logged along with its inner exception and swallowed, and the DAL is disposed afterwards
        /// on both paths.
        /// </summary>
        public static void GenerateEmployeeLeaveEntitlement()
        {
            DAL.clsEmployeeDAL oEmployeeDAL = new DAL.clsEmployeeDAL();

            try
            {
                UpdateLog(" <b> Generating Employee Leave Entitlement : Start </b> ");

                oEmployeeDAL.GenerateEmployeeLeaveEntitlement();

                UpdateLog(" <b> Generating Employee Leave Entitlement : End </b> ");
            }
            catch (Exception ex)
            {
                UpdateLog(" <b> Generating Employee Leave Entitlement : Exception Occurred </b> ");
                UpdateLog(ex.Message);
                if (ex.InnerException != null)
                {
                    UpdateLog(ex.InnerException.Message);
                    UpdateLog(ex.InnerException.StackTrace);
                }
                UpdateLog(" <b> Generating Employee Leave Entitlement : Exception handled </b> ");
            }

            DisposeOf(oEmployeeDAL);
        }

        /// <summary>
        /// For each row of dtEmployees, asks the face scanner for that ClockingNumber with
        /// GetEmployee and parses the reply into one row of id, name, password, authority, card
        /// number, calid, check type and face data. dtEmployees must have a ClockingNumber column.
        /// The return code is not checked, and a row is added only when the reply text is not
        /// empty.
        /// </summary>
        public static DataTable FetchEmployeefromDevice(int DeviceID, string IPAddress, string Password, string PortNumber,DataTable dtEmployees)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("id");
            dtResult.Columns.Add("name");
            dtResult.Columns.Add("password");
            dtResult.Columns.Add("authority");
            dtResult.Columns.Add("card_num");
            dtResult.Columns.Add("calid");
            dtResult.Columns.Add("check_type");
            dtResult.Columns.Add("face_data");

            string deviceInfo;
            string startCmd;
            
            
            string buf = "";
            UInt32 recv_len = 0;
            

            for (int i = 0; i < dtEmployees.Rows.Count; i++)
            {
                
                DataRow dr = dtResult.NewRow();
                startCmd = "GetEmployee(id=\"";
                // ClockingNumber is inserted as it stands between the quotes.
                startCmd += dtEmployees.Rows[i]["ClockingNumber"];
                startCmd += "\")";
                recv_len = 0;
                deviceInfo = GetDeviceInfo(DeviceID, IPAddress, Password, PortNumber);               
                int RetResult = HwDev_Execute(deviceInfo,
                                        deviceInfo.Length,
                                        startCmd,
                                        startCmd.Length,
                                        ref buf,
                                        ref recv_len,
                                        null
                                        );

                if (!string.IsNullOrEmpty(buf))
                {
                    string strID = getEmployeeID(buf);
                    string strname = getEmployeeName(buf);
                    string strpassword = getEmployeePassword(buf);
                    string strauthority = getEmployeeAuthority(buf);
                    string strcard_num = getEmployeeCardNumber(buf);
                    string strcalid = getEmployeeCalid(buf);
                    string strcheck_type = getEmployeeCheckType(buf);
                    // face_data can match more than once; the pieces are joined with nothing
                    // between them.
                    List<string> faceDataResult = getEmployeeFaceData(buf);

                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    foreach (string s in faceDataResult)
                    {
                        sb.Append(s);
                    }
                    string strfaceData = sb.ToString();

                    dr["id"] = strID;
                    dr["name"] = strname;
                    dr["password"] = strpassword;
                    dr["authority"] = strauthority;
                    dr["card_num"] = strcard_num;
                    dr["calid"] = strcalid;
                    dr["check_type"] = strcheck_type;
                    dr["face_data"] = strfaceData;
                    dtResult.Rows.Add(dr);
                    dtResult.AcceptChanges();
                }

            }
            return dtResult;
        }

        /// <summary>
        /// Returns the digits of the first id="..." in the reply, or null when there is none. For
        /// id="123" the match is 8 characters, and Substring(4, 3) drops the four-character id="
        /// prefix and the closing quote.
        /// </summary>
        public static string getEmployeeID(string resultStr)
        {
            string strPattern = @"id=""([0-9]+)""";
            Match m = Regex.Match(resultStr, strPattern);
            if (m.Success)
            {
                int stringLength = m.Value.Length;
                string newStr = m.Value.Substring(4, stringLength - 5);
                return newStr;
            }
            return null;
        }

        /// <summary>
        /// Same cut as getEmployeeID with a six-character prefix; only letters and digits match, so
        /// a name with a space or other character returns null. An empty m.Value means no match, so
        /// this check is equivalent to m.Success.
        /// </summary>
        public static string getEmployeeName(string resultStr)
        {
            string strPattern = @"name=""([a-zA-Z0-9]+)""";
            Match m = Regex.Match(resultStr, strPattern);
            if (!string.IsNullOrEmpty(m.Value))
            {
                int stringLength = m.Value.Length;
                string newStr = m.Value.Substring(6, stringLength - 7);
                return newStr;
            }
            return null;
        }

        /// <summary>
        /// The prefix password=" is 10 characters, hence Substring(10, length - 11); a value with
        /// anything other than letters and digits returns null.
        /// </summary>
        public static string getEmployeePassword(string resultStr)
        {
            string strPattern = @"password=""([a-zA-Z0-9]+)""";
            Match m = Regex.Match(resultStr, strPattern);
            if (m.Success)
            {
                int stringLength = m.Value.Length;
                string newStr = m.Value.Substring(10, stringLength - 11);
                return newStr;
            }
            return null;
        }

        /// <summary>
        /// The prefix authority=" is 11 characters, hence Substring(11, length - 12); only letters
        /// and digits match.
        /// </summary>
        public static string getEmployeeAuthority(string resultStr)
        {
            string strPattern = @"authority=""([a-zA-Z0-9]+)""";
            Match m = Regex.Match(resultStr, strPattern);
            if (m.Success)
            {
                int stringLength = m.Value.Length;
                string newStr = m.Value.Substring(11, stringLength - 12);
                return newStr;
            }
            return null;
        }
        /// <summary>
        /// The prefix card_num=" is 10 characters, hence Substring(10, length - 11); only letters
        /// and digits match.
        /// </summary>
        public static string getEmployeeCardNumber(string resultStr)
        {
            string strPattern = @"card_num=""([a-zA-Z0-9]+)""";
            Match m = Regex.Match(resultStr, strPattern);
            if (m.Success)
            {
                int stringLength = m.Value.Length;
                string newStr = m.Value.Substring(10, stringLength - 11);
                return newStr;
            }
            return null;
        }

        /// <summary>
        /// The prefix calid=" is 7 characters, hence Substring(7, length - 8); only digits match.
        /// </summary>
        public static string getEmployeeCalid(string resultStr)
        {
            string strPattern = @"calid=""([0-9]+)""";
            Match m = Regex.Match(resultStr, strPattern);
            if (m.Success)
            {
                int stringLength = m.Value.Length;
                string newStr = m.Value.Substring(7, stringLength - 8);
                return newStr;
            }
            return null;
        }

        /// <summary>
        /// The prefix check_type=" is 12 characters, hence Substring(12, length - 13); only letters
        /// match.
        /// </summary>
        public static string getEmployeeCheckType(string resultStr)
        {
            string strPattern = @"check_type=""([a-zA-Z]+)""";
            Match m = Regex.Match(resultStr, strPattern);
            if (m.Success)
            {
                int stringLength = m.Value.Length;
                string newStr = m.Value.Substring(12, stringLength - 13);
                return newStr;
            }
            return null;
        }

        /// <summary>
        /// The greedy .* runs to the last quote on the same line, since . doesn't cross newlines,
        /// so each line holding face_data=" gives one piece, from just after the 11-character
        /// prefix to just before that final quote. Returns an empty list when nothing matches.
        /// </summary>
        public static List<string> getEmployeeFaceData(string resultStr)
        {
            string strPattern = @"face_data=""([^ ]*)(.*)""";
            MatchCollection matches = Regex.Matches(resultStr, strPattern);
            List<string> lstfaceData = new List<string>();
            if (matches != null)
            {
                foreach (Match m in matches)
                {
                    int stringLength = m.Value.Length;
                    string newStr = m.Value.Substring(11, stringLength - 12);
                    lstfaceData.Add(newStr);
                }
            }
            return lstfaceData;
        }

        /// <summary>
        /// Collects every id="digits" in the reply in order; [0-9]* also matches id="", which adds
        /// an empty string.
        /// </summary>
        public static List<string> getEmployeeIDs(string resultStr)
        {
            string strPattern = @"id=""([0-9]*)""";
            MatchCollection matches = Regex.Matches(resultStr, strPattern);
            List<string> lstIDs = new List<string>();
            if (matches != null)
            {
                foreach (Match m in matches)
                {
                    int stringLength = m.Value.Length;
                    string newStr = m.Value.Substring(4, stringLength - 5);
                    lstIDs.Add(newStr);
                }
            }
            return lstIDs;
        }

        /// <summary>
        /// Sends GetEmployeeID() to a face scanner and returns the ids parsed from the reply; the
        /// return code is not checked before parsing.
        /// </summary>
        public static List<string> FetchEmployeeIDsFromDevice(int DeviceID, string IPAddress, string Password, string PortNumber)
        {
            string deviceInfo;
            string startCmd;
            string buf = "";
            UInt32 recv_len = 0;
            buf = "";
            recv_len = 0;
            deviceInfo = GetDeviceInfo(DeviceID, IPAddress, Password, PortNumber);
            startCmd = "GetEmployeeID()";
            HwDev_Execute(deviceInfo,
                                deviceInfo.Length,
                                startCmd,
                                startCmd.Length,
                                ref buf,
                                ref recv_len,
                                null
                                );

            List<string> empIds = getEmployeeIDs(buf);
            return empIds;
        }
       
        /// <summary>
        /// Writes one employee's details and face template to a face scanner with SetEmployee,
        /// logging the id, name and card number first and the outcome after; 0 counts as success.
        /// Exceptions from the send, including the OperationCanceledException raised by
        /// HwDev_Execute, are logged with inner details and not rethrown. The
        /// FetchEmployeeIDsFromDevice call runs outside the try, so an exception there reaches the
        /// caller.
        /// </summary>
        public static void SendEmployeeDetailsto_otherDevice(int DeviceID, string IPAddress, string Password, string PortNumber, int EmployeeId, string EmployeeName, string Emp_Password, string Authority, string CardNumber, string calid, string CheckType, string FaceData)
        {
            string deviceInfo;
            string setCmd;
            string buf = "";
            UInt32 recv_len = 0;
            
            UpdateLog("Employee Template details - EmployeeId: " + TAClientCommon.clsCheckDBNull.ToStr(EmployeeId) + " , EmployeeName: " + TAClientCommon.clsCheckDBNull.ToStr(EmployeeName) + " , CardNumber: " + TAClientCommon.clsCheckDBNull.ToStr(CardNumber));
            
            FetchEmployeeIDsFromDevice(DeviceID, IPAddress, Password,PortNumber);

            try
            {
                buf = "";
                recv_len = 0;
                deviceInfo = GetDeviceInfo(DeviceID, IPAddress, Password, PortNumber);

                // Each field is written as key="value" followed by a space, using the same key
                // names the getEmployee helpers read, so a row from FetchEmployeefromDevice can be
                // sent on as fetched.
                setCmd = "SetEmployee(" +
                  "id=\"" + EmployeeId + "\" " +
                  "name=\"" + EmployeeName + "\" " +
                  "password=\"" + Emp_Password + "\" " +
                  "authority=\"" + Authority + "\" " +
                  "card_num=\"" + CardNumber + "\" " +
                  "calid=\"" + calid + "\" " +
                  "check_type=\"" + CheckType + "\" " +
                  "face_data=\"" + FaceData + "\" " + ")";
                       
                int RetResult = HwDev_Execute(deviceInfo,
                             deviceInfo.Length,
                             setCmd,
                             setCmd.Length,
                             ref buf,
                             ref recv_len,
                             null
                             );

                if (RetResult == 0)
                {
                    UpdateLog("Manage User Template : Template sent successfully!");
                }
                else
                {
                    UpdateLog("Manage User Template : Template could not sent successfully, please check employee detail!");
                }
            }
            catch (Exception ex)
            {
                UpdateLog(" <b> Message : </b> " + ex.Message + "<br /><br /><b> Stack Trace : </b>" + ex.StackTrace + "<br /><br /> <b> Source : </b>" + ex.Source);
                if (ex.InnerException != null)
                {
                    UpdateLog(" <b> Message : </b> " + ex.InnerException.Message + "<br /><br /><b> Stack Trace : </b>" + ex.InnerException.StackTrace + "<br /><br /> <b> Source : </b>" + ex.InnerException.Source);
                }
            }
        }

    }
}
