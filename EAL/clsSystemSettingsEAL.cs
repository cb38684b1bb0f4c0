/*
 * Carries the system settings row for the data access classes: display formats, feature switches,
 * page size and warning codes.
 */
using System;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsSystemSettingsEAL
    {
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       /// <summary>
       /// If handed to clsCheckDBNull.ToTime24 as its culture, this must be a name CultureInfo
       /// knows, since an unknown name or null throws there.
       /// </summary>
       public string DateCulture { get; set; }
       public string DurationDisplayUnit { get; set; }
       public string EmployeeExportFilePath { get; set; }
       public string H_S_Day_DisplayUnit { get; set; }
       public bool IsCurrentLockDateEnable { get; set; }
       public bool IsEnableEmployeeExport { get; set; }
       public bool IsEnableLeaveRequests { get; set; }
       public bool IsEnableSplitScheduleShifts { get; set; }
       public bool IsEnableWhoseInScreenForManualClocking { get; set; }
       public bool IsEnableWhoseInScreenForMobileClocking { get; set; }
       /// <summary>
       /// A short: read through clsCheckDBNull.ToInt16, a blank gives 0, and a value such as 40000
       /// throws OverflowException in the decimal cast.
       /// </summary>
       public short PageSize { get; set; }
       public decimal SystemsettingID { get; set; }
       public string TimeFormat { get; set; }
       public string WarningAbsentCode { get; set; }
       public string WarningBreakExceededCode { get; set; }
       public string WarningEarlyOutCode { get; set; }
       public string WarningForgottenCode { get; set; }
       public string WarningLateCode { get; set; }
    }
}
