/*
 * Runs the service's scheduled work on System.Timers timers. It pulls clock-in records from each
 * active terminal and runs the attendance calculation from the last calculated date. At most about
 * once an hour it sets terminal clocks and generates leave entitlements. It also copies user
 * records from one terminal to others for pending template rows. Each Elapsed handler stops its
 * own timer on entry and starts it again on exit (the collection and calculation handlers only
 * while the service runs), so its interval is counted from the end of each run. Progress is
 * carried between runs in appSettings keys and the database, and errors are logged through
 * clsCommon.UpdateLog instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Timers;
using TAClientCommon;

namespace TAWindowsService
{
    public partial class TAService : ServiceBase
    {
        // Set while the service is stopped, so a pass still running then does not start its timer again.
        volatile bool blnStopped;

        public TAService()
        {
            // InitializeComponent builds the five timers, sets their intervals and attaches the
            // Elapsed handlers below.
            InitializeComponent();
        }

        #region Events

        protected override void OnStart(string[] args)
        {
            // For System.Timers.Timer, setting Enabled to true and calling Start are the same
            // operation, so each pair here starts one timer; only the collection and calculation
            // timers are started in this method.
            blnStopped = false;
            tmrTA.Enabled = true;
            tmrTA.Start();

            tmrClocking.Enabled = true;
            tmrClocking.Start();


        }

        protected override void OnStop()
        {
            
            // Stops the same two timers that OnStart starts; Enabled = false and Stop are again
            // one operation.
            blnStopped = true;
            tmrTA.Enabled = false;
            tmrTA.Stop();

            tmrClocking.Enabled = false;
            tmrClocking.Stop();
            
        }

        #endregion

        /// <summary>
        /// Reads each active terminal configuration and asks clsCommon.ReadClockingDeviceData to
        /// collect its clockings, passing the time that device was last read.
        /// </summary>
        private void tmrTA_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopped first so the one-minute interval from the designer counts from the end of
            // this pass; it is restarted at the bottom of the method, after any error has been
            // logged, unless the service was stopped meanwhile.
            tmrTA.Stop();

            // Captured once before the loop, so every device in the same pass gets the same call
            // time.
            DateTime dtmCalling = DateTime.Now;
            try
            {

                clsCommon.UpdateLog("==================Start================");
                clsCommon.UpdateLog(DateTime.Now.ToString());
                clsCommon.UpdateLog("==================End================");
                clsCommon.UpdateLog(" ");

                DAL.clsClockingDeviceConfigurationDAL objclsClockingDeviceConfigurationDAL = new DAL.clsClockingDeviceConfigurationDAL();

                EAL.clsClockingDeviceConfigurationEAL objclsClockingDeviceConfigurationEAL = new EAL.clsClockingDeviceConfigurationEAL();

                // Only configurations flagged active are returned and read.
                objclsClockingDeviceConfigurationEAL.IsActive = true;

                DataTable dtbl = objclsClockingDeviceConfigurationDAL.SelectAll(objclsClockingDeviceConfigurationEAL);

                if (dtbl != null)
                {
                    if (dtbl.Rows.Count > 0)
                    {
                        string strKey = string.Empty;
                        DateTime datLastClockingDate;

                        int intClockingDeviceID = 0, intDeviceID = 0;
                        string strComputerName = string.Empty, strMachineAddress = string.Empty;
                        decimal dblClockingDeviceConfigurationID = 0;
                        string strFilePath = string.Empty;

                        string strPortNumber = string.Empty;
                        for (int intCount = 0; intCount < dtbl.Rows.Count; intCount++)
                        {
                            intClockingDeviceID = clsCheckDBNull.ToInt(dtbl.Rows[intCount]["ClockingDeviceIDref"]);
                            intDeviceID = clsCheckDBNull.ToInt(dtbl.Rows[intCount]["DeviceID"]);
                            strMachineAddress = clsCheckDBNull.ToStr(dtbl.Rows[intCount]["IPAddress"]);
                            strPortNumber = clsCheckDBNull.ToStr(dtbl.Rows[intCount]["PortNumber"]);

                            dblClockingDeviceConfigurationID = clsCheckDBNull.ToDecimal(dtbl.Rows[intCount]["ClockingDeviceConfigurationID"]);

                            strFilePath = clsCheckDBNull.ToStr(dtbl.Rows[intCount]["FilePath"]);

                            // Each configuration keeps its own last-read time in appSettings under
                            // a key built from its ID; for example, ID 12 gives
                            // LastPingDateTime_for_12. A missing key is created with an empty
                            // value so the read below always has an entry.
                            strKey = "LastPingDateTime_for_" + dblClockingDeviceConfigurationID.ToString();
                            if (!clsCommon.CheckAppSettingKeyExist(strKey))
                            {
                                clsCommon.AddAppSettingKey(strKey, "");
                            }

                            datLastClockingDate = clsCheckDBNull.ToDateTime(clsCommon.GetAppSettingKey(strKey));

                            // Any value at or before the fixed floor date is raised to that floor,
                            // including whatever ToDateTime yields for an empty or unreadable
                            // setting. A newly seen device is therefore read from the floor
                            // onward.
                            datLastClockingDate = datLastClockingDate <= clsCheckDBNull.ToDateTime("2000-01-01 01:00:00") ? clsCheckDBNull.ToDateTime("2000-01-01 01:00:00") : datLastClockingDate;


                            // strComputerName is never assigned in this loop and is passed empty.
                            // One try surrounds the whole loop, so an exception from one device
                            // ends the pass for the devices after it until the next tick.
                            clsCommon.ReadClockingDeviceData(intClockingDeviceID, intDeviceID, strMachineAddress, strComputerName, strPortNumber, datLastClockingDate, dblClockingDeviceConfigurationID, dtmCalling, strFilePath);
                        }
                    }

                }


            }
            catch (Exception ex)
            {
                // The message, stack trace and source are logged with HTML tags, followed by one
                // level of inner exception if present.
                clsCommon.UpdateLog(" <b> Message : </b> " + ex.Message + "<br /><br /><b> Stack Trace : </b>" + ex.StackTrace + "<br /><br /> <b> Source : </b>" + ex.Source);

                if (ex.InnerException != null)
                {
                    clsCommon.UpdateLog(" <b> Message : </b> " + ex.InnerException.Message + "<br /><br /><b> Stack Trace : </b>" + ex.InnerException.StackTrace + "<br /><br /> <b> Source : </b>" + ex.InnerException.Source);
                }
            }

            if (!blnStopped)
                tmrTA.Start();
        }

        /// <summary>
        /// Runs the attendance calculation from the last calculated date, then, when it succeeded,
        /// stores the new calculation date for the next tick.
        /// </summary>
        private void tmrClocking_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmrClocking.Stop();
            try
            {
                clsCommon.UpdateLog("==================Start Calculating================");
                clsCommon.UpdateLog(DateTime.Now.ToString());
                clsCommon.UpdateLog("==================End================");
                clsCommon.UpdateLog(" ");

                DateTime dtmLastCalculationDate = DateTime.MinValue;


                DateTime dtmNewCalculationDate = DateTime.MinValue;

                // Starts as true, so the calculation is skipped unless CalculateLastClockingDate
                // sets it to false.
                bool blnLastCalculationDateisMinValue = true;

                // Read Calculation Date
                clsCommon.CalculateLastClockingDate(ref dtmLastCalculationDate, ref dtmNewCalculationDate, ref blnLastCalculationDateisMinValue);



                // The calculation runs only when a last calculation date was found; otherwise this
                // tick only writes the log header.
                if (blnLastCalculationDateisMinValue == false)
                {
                    DAL.clsEmployeeDAL objclsEmployeeDAL;
                    EAL.clsEmployeeEAL objclsEmployeeEAL;
                    DataTable dtbl = new DataTable();

                    objclsEmployeeDAL = new DAL.clsEmployeeDAL();
                    objclsEmployeeEAL = new EAL.clsEmployeeEAL();

                    // The start date is sent as text: day, abbreviated month name from the current
                    // culture, and four-digit year.
                    objclsEmployeeEAL.CalculationStartDate = dtmLastCalculationDate.ToString("dd MMM yyyy");
                    objclsEmployeeEAL.IsSingleWorkingRule = false;

                    try
                    {
                        dtbl = objclsEmployeeDAL.CalculateClockingData(objclsEmployeeEAL);
                        if (dtbl != null)
                        {
                            if (dtbl.Rows.Count > 0)
                            {
                                try
                                {
                                    // Only the first returned row is checked. A non-empty Result
                                    // value is logged as an error from the calculation, and an
                                    // empty one as success.
                                    if (clsCheckDBNull.ToStr(dtbl.Rows[0]["Result"]) != string.Empty)
                                    {
                                        clsCommon.UpdateLog("View Amend Data : Error Occured" + clsCheckDBNull.ToStr(dtbl.Rows[0]["Result"]));
                                        
                                    }
                                    else
                                    {
                                        clsCommon.UpdateLog("View Amend Data : Calculation done");

                                        // Stored only after a calculation that succeeded; after an
                                        // error or a throw the next tick calculates from the old date.
                                        clsCommon.InsertLastCalculationDate(dtmNewCalculationDate);
                                    }
                                }
                                catch (Exception Ex)
                                {
                                    clsCommon.UpdateLog("View Amend Data : " + Ex.Message);
                                    if (Ex.InnerException != null)
                                    {
                                        clsCommon.UpdateLog("View Amend Data : " + Ex.InnerException.Message);
                                        clsCommon.UpdateLog("View Amend Data : " + Ex.InnerException.StackTrace);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        clsCommon.UpdateLog(" <b> Message : </b> " + ex.Message + "<br /><br /><b> Stack Trace : </b>" + ex.StackTrace + "<br /><br /> <b> Source : </b>" + ex.Source);

                        if (ex.InnerException != null)
                        {
                            clsCommon.UpdateLog(" <b> Message : </b> " + ex.InnerException.Message + "<br /><br /><b> Stack Trace : </b>" + ex.InnerException.StackTrace + "<br /><br /> <b> Source : </b>" + ex.InnerException.Source);
                        }
                    }





                }

            }
            catch (Exception ex)
            {
                clsCommon.UpdateLog(" <b> Message : </b> " + ex.Message + "<br /><br /><b> Stack Trace : </b>" + ex.StackTrace + "<br /><br /> <b> Source : </b>" + ex.Source);

                if (ex.InnerException != null)
                {
                    clsCommon.UpdateLog(" <b> Message : </b> " + ex.InnerException.Message + "<br /><br /><b> Stack Trace : </b>" + ex.InnerException.StackTrace + "<br /><br /> <b> Source : </b>" + ex.InnerException.Source);
                }
            }

            if (!blnStopped)
                tmrClocking.Start();
        }

        /// <summary>
        /// Sets terminal clocks and generates leave entitlements. The LastDeviceSetDateTime setting
        /// gates the work, so it runs at most about once an hour even though the timer ticks every
        /// minute.
        /// </summary>
        private void tmrSetDeviceTime_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmrSetDeviceTime.Stop();

            DateTime dtmCalling = DateTime.Now;
            // The next allowed run is one hour ahead. The ToString and ToDateTime round trip keeps
            // only what the default format prints, dropping fractions of a second; for example, a
            // call at 10:15:30.7 gives 11:15:30.
            DateTime dtmModified = dtmCalling.AddHours(1.0);
            dtmModified = clsCheckDBNull.ToDateTime(dtmModified.ToString());

            DateTime dtmNow = DateTime.Now;
            try
            {
                // Runs only once the stored time has passed. With 11:15:30 stored, ticks from
                // 10:16 to 11:15 do nothing, and the first tick at or after 11:15:30 does the
                // work.
                if (ApplicationParameter.LastDeviceSetDateTime <= dtmNow)
                {
                    clsCommon.UpdateLog("==================Start Set Device Time================");
                    clsCommon.UpdateLog(DateTime.Now.ToString());
                    clsCommon.UpdateLog("==================End================");
                    clsCommon.UpdateLog(" ");

                    DAL.clsClockingDeviceConfigurationDAL objclsClockingDeviceConfigurationDAL = new DAL.clsClockingDeviceConfigurationDAL();

                    EAL.clsClockingDeviceConfigurationEAL objclsClockingDeviceConfigurationEAL = new EAL.clsClockingDeviceConfigurationEAL();

                    objclsClockingDeviceConfigurationEAL.IsActive = true;

                    DataTable dtbl = objclsClockingDeviceConfigurationDAL.SelectAll(objclsClockingDeviceConfigurationEAL);

                    if (dtbl != null)
                    {
                        if (dtbl.Rows.Count > 0)
                        {

                            int intClockingDeviceID = 0, intDeviceID = 0;
                            string strComputerName = string.Empty, strMachineAddress = string.Empty, strPortNumber = string.Empty;

                            decimal dblClockingDeviceConfigurationID = 0;

                            for (int intCount = 0; intCount < dtbl.Rows.Count; intCount++)
                            {
                                // Each device has its own try, so a terminal that fails is logged
                                // and the loop moves on to the next one.
                                try
                                {
                                    clsCommon.UpdateLog(" <b> Message : Set Device Time for  </b> " + clsCheckDBNull.ToStr(dtbl.Rows[intCount]["ClockingDeviceIDref"]));
                                    intClockingDeviceID = clsCheckDBNull.ToInt(dtbl.Rows[intCount]["ClockingDeviceIDref"]);
                                    intDeviceID = clsCheckDBNull.ToInt(dtbl.Rows[intCount]["DeviceID"]);
                                    strMachineAddress = clsCheckDBNull.ToStr(dtbl.Rows[intCount]["IPAddress"]);
                                    strPortNumber = clsCheckDBNull.ToStr(dtbl.Rows[intCount]["PortNumber"]);

                                    dblClockingDeviceConfigurationID = clsCheckDBNull.ToDecimal(dtbl.Rows[intCount]["ClockingDeviceConfigurationID"]);

                                    // ClockingDeviceIDref selects the routine. Two of the types
                                    // share clsClockingDevices.SetClockingDeviceTime, and the
                                    // face-scanner type also passes the empty computer name and
                                    // the port. A type matching none of the four checks gets only
                                    // the log line above.
                                    if (intClockingDeviceID == clsCheckDBNull.ToInt(clsCommon.ClockingDevices.Anviz_Fingerprint_Terminal))
                                    {
                                        clsClockingDevices.SetClockingDeviceTime(intDeviceID, strMachineAddress);
                                    }
                                    if (intClockingDeviceID == clsCheckDBNull.ToInt(clsCommon.ClockingDevices.Hanvon_Face_Scanner))
                                    {
                                        clsCommon.SetFaceClockingDeviceTime(intDeviceID, strMachineAddress, strComputerName, strPortNumber);
                                    }
                                    if (intClockingDeviceID == clsCheckDBNull.ToInt(clsCommon.ClockingDevices.Handreader))
                                    {
                                        clsCommon.SetThumbClockingDeviceTime(intDeviceID, strMachineAddress);
                                    }
                                    if (intClockingDeviceID == clsCheckDBNull.ToInt(clsCommon.ClockingDevices.Anviz_Proximity_Card))
                                    {
                                        clsClockingDevices.SetClockingDeviceTime(intDeviceID, strMachineAddress);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    clsCommon.UpdateLog(" <b> Message : </b> " + ex.Message + "<br /><br /><b> Stack Trace : </b>" + ex.StackTrace + "<br /><br /> <b> Source : </b>" + ex.Source);

                                    if (ex.InnerException != null)
                                    {
                                        clsCommon.UpdateLog(" <b> Message : </b> " + ex.InnerException.Message + "<br /><br /><b> Stack Trace : </b>" + ex.InnerException.StackTrace + "<br /><br /> <b> Source : </b>" + ex.InnerException.Source);
                                    }
                                }

                            }

                        }

                    }
                    // Written after the loop even if some devices failed, so a failed device waits
                    // for the next hourly run. The yyyy-MM-dd HH:mm:ss layout matches what the
                    // installer writes to the same key.
                    clsCommon.SetAppSettingKey("LastDeviceSetDateTime", dtmModified.ToString("yyyy-MM-dd HH:mm:ss"));

                    // Runs inside the hourly gate, after the clocks and after the next run time is
                    // saved. An exception here is logged by the outer catch, but the hour wait
                    // still applies.
                    clsCommon.GenerateEmployeeLeaveEntitlement();
                    
                }
            }
            catch (Exception ex)
            {
                clsCommon.UpdateLog(" <b> Message : </b> " + ex.Message + "<br /><br /><b> Stack Trace : </b>" + ex.StackTrace + "<br /><br /> <b> Source : </b>" + ex.Source);

                if (ex.InnerException != null)
                {
                    clsCommon.UpdateLog(" <b> Message : </b> " + ex.InnerException.Message + "<br /><br /><b> Stack Trace : </b>" + ex.InnerException.StackTrace + "<br /><br /> <b> Source : </b>" + ex.InnerException.Source);
                }
            }

            tmrSetDeviceTime.Start();
        }

        private void tmrSendDatatoFSTerminals_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.tmrSendDatatoFSTerminals.Enabled = false;
        }

        /// <summary>
        /// For each template-management row not yet sent, copies the user records of matching
        /// employees from the source terminal to every listed target terminal, then marks the row
        /// as sent.
        /// </summary>
        private void tmrSendUserTemplate_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.tmrSendUserTemplate.Stop();
            try
            {
                DAL.clsEmployeeDAL objclsEmployeeDAL;
                EAL.clsEmployeeEAL objclsEmployeeEAL;
                objclsEmployeeDAL = new DAL.clsEmployeeDAL();
                objclsEmployeeEAL = new EAL.clsEmployeeEAL();
                DataSet dsDataset = objclsEmployeeDAL.SelectAll();
                // The first table of all employees is used to match terminal user ids to employees
                // by ClockingNumber.
                DataTable emptable = dsDataset.Tables[0];

                EAL.clsClockingDeviceTemplateManagementEAL objclsClockingDeviceTemplateManagementEAL = new EAL.clsClockingDeviceTemplateManagementEAL();
                DAL.clsClockingDeviceTemplateManagementDAL objclsClockingDeviceTemplateManagementDAL = new DAL.clsClockingDeviceTemplateManagementDAL();
                DAL.clsClockingDeviceConfigurationDAL objclsClockingDeviceConfigurationDAL = new DAL.clsClockingDeviceConfigurationDAL();
                EAL.clsClockingDeviceConfigurationEAL objclsClockingDeviceConfigurationEAL = new EAL.clsClockingDeviceConfigurationEAL();
                EAL.clsClockingDeviceConfigurationEAL objTargetConfigurationEAL = new EAL.clsClockingDeviceConfigurationEAL();
                // Selects only the rows still flagged as not sent.
                objclsClockingDeviceTemplateManagementEAL.IsSent = false;
                DataTable dttemplatedata = objclsClockingDeviceTemplateManagementDAL.Select(objclsClockingDeviceTemplateManagementEAL);

                for (int row = 0; row < dttemplatedata.Rows.Count; row++)
                {
                    try
                    {
                        decimal dblclockingdeviceid = Convert.ToDecimal(dttemplatedata.Rows[row]["FromMachineID"]);
                        string strtomachineid = dttemplatedata.Rows[row]["ToMachineID"].ToString();
                        // ToMachineID holds comma-separated configuration IDs; for example, "3,7"
                        // gives targets 3 and 7. A piece that is not a number makes
                        // Convert.ToDecimal throw, and the catch below skips the row, which stays
                        // unsent.
                        string[] strTargetMachineIDs = strtomachineid.Split(',');
                        objclsClockingDeviceConfigurationEAL.ClockingDeviceConfigurationID = dblclockingdeviceid;
                        int intIsActive = 1;
                        DataTable dtconfiguration = objclsClockingDeviceConfigurationDAL.SelectCustomRecords(objclsClockingDeviceConfigurationEAL, intIsActive);

                        DataTable dtDeviceEmployees;

                        for (int intCount = 0; intCount < dtconfiguration.Rows.Count; intCount++)
                        {
                            for (int m = 0; m < emptable.Rows.Count; m++)
                            {
                                // The source terminal's user list is fetched inside the employee
                                // loop, so it is read once for every employee.
                                dtDeviceEmployees = clsCommon.FetchEmployeefromDevice(Convert.ToInt32(dtconfiguration.Rows[intCount]["DeviceID"]), dtconfiguration.Rows[intCount]["IPAddress"].ToString(), "", dtconfiguration.Rows[intCount]["PortNumber"].ToString(), emptable);

                                for (int a = 0; a < dtDeviceEmployees.Rows.Count; a++)
                                {
                                    // An employee matches a terminal user when the ClockingNumber
                                    // text equals the user id text.
                                    if (emptable.Rows[m]["ClockingNumber"].ToString() == dtDeviceEmployees.Rows[a]["id"].ToString())
                                    {

                                        for (int i = 0; i < strTargetMachineIDs.Length; i++)
                                        {
                                            objTargetConfigurationEAL.ClockingDeviceConfigurationID = Convert.ToDecimal(strTargetMachineIDs[i]);
                                            DataTable dtTargetConfiguration = objclsClockingDeviceConfigurationDAL.SelectCustomRecords(objTargetConfigurationEAL, intIsActive);

                                            decimal empid = Convert.ToDecimal(emptable.Rows[m]["EmployeeId"]);

                                            objclsEmployeeEAL.EmployeeIDref = empid;
                                            // Rows[0] expects each target ID to resolve to a
                                            // configuration; an empty result throws, and the row
                                            // stays unsent.
                                            objclsEmployeeEAL.ClockingDeviceConfigIDref = Convert.ToDecimal(dtTargetConfiguration.Rows[0]["ClockingDeviceConfigurationID"]);

                                            // A value of 1 means the employee has access to this
                                            // target configuration; any other value skips the
                                            // target.
                                            int checkdevicestatus = objclsEmployeeDAL.SelectEmployeeByDeviceAccess(objclsEmployeeEAL);
                                            if (checkdevicestatus == 1)
                                            {

                                                if (dtDeviceEmployees.Rows[a]["id"] != null)
                                                {
                                                    // Sends the user record as read from the source
                                                    // terminal, including id, name, password, authority,
                                                    // card number, check type and face data, to the
                                                    // target terminal.
                                                    clsCommon.SendEmployeeDetailsto_otherDevice(clsCheckDBNull.ToInt(dtTargetConfiguration.Rows[0]["DeviceID"]), clsCheckDBNull.ToStr(dtTargetConfiguration.Rows[0]["IPAddress"]), "", clsCheckDBNull.ToStr(dtTargetConfiguration.Rows[0]["PortNumber"]),
                                                    clsCheckDBNull.ToInt(dtDeviceEmployees.Rows[a]["id"]), clsCheckDBNull.ToStr(dtDeviceEmployees.Rows[a]["name"]), clsCheckDBNull.ToStr(dtDeviceEmployees.Rows[a]["password"])
                                        , clsCheckDBNull.ToStr(dtDeviceEmployees.Rows[a]["authority"]), clsCheckDBNull.ToStr(dtDeviceEmployees.Rows[a]["card_num"]), clsCheckDBNull.ToStr(dtDeviceEmployees.Rows[a]["calid"]), clsCheckDBNull.ToStr(dtDeviceEmployees.Rows[a]["check_type"]), clsCheckDBNull.ToStr(dtDeviceEmployees.Rows[a]["face_data"]));
                                                }
                                            }
                                        }


                                    }
                                }

                            }

                        }

                        // Reached only when the whole row ran without an exception. A failing row
                        // stays unsent and is tried again on the next tick, 30 seconds later
                        // according to the designer settings.
                        objclsClockingDeviceTemplateManagementEAL.FromMachineID = dblclockingdeviceid;
                        objclsClockingDeviceTemplateManagementEAL.ToMachineID = strtomachineid;
                        objclsClockingDeviceTemplateManagementDAL.UpdateIsSent(objclsClockingDeviceTemplateManagementEAL);
                    }
                    catch (Exception ex)
                    {
                        clsCommon.UpdateLog(" <b> Message : </b> " + ex.Message + "<br /><br /><b> Stack Trace : </b>" + ex.StackTrace + "<br /><br /> <b> Source : </b>" + ex.Source);

                        if (ex.InnerException != null)
                        {
                            clsCommon.UpdateLog(" <b> Message : </b> " + ex.InnerException.Message + "<br /><br /><b> Stack Trace : </b>" + ex.InnerException.StackTrace + "<br /><br /> <b> Source : </b>" + ex.InnerException.Source);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                clsCommon.UpdateLog(" <b> Message : </b> " + ex.Message + "<br /><br /><b> Stack Trace : </b>" + ex.StackTrace + "<br /><br /> <b> Source : </b>" + ex.Source);

                if (ex.InnerException != null)
                {
                    clsCommon.UpdateLog(" <b> Message : </b> " + ex.InnerException.Message + "<br /><br /><b> Stack Trace : </b>" + ex.InnerException.StackTrace + "<br /><br /> <b> Source : </b>" + ex.InnerException.Source);
                }
            }


            this.tmrSendUserTemplate.Start();
        }


    }
}
