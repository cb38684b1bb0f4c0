/*
 * Carries a shift schedule's times, rule and break data alongside employee search, paging and
 * sorting values; its three DataTable properties stay null until a caller assigns them.
 */
using System;
using System.Data;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsShiftSchedulesEAL
    {
       public decimal CompanyIdRef { get; set; }
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public DataTable DailyOverTimeTargetsTable { get; set; }
       public decimal DepartmentIdRef { get; set; }
       public string DisplayColor { get; set; }
       public decimal EmployeeIDref { get; set; }
       public DataTable EmployeeList { get; set; }
       public string EmployeeSearchString { get; set; }
       public string EmployeeStatus { get; set; }
       public DateTime EndTime { get; set; }
       /// <summary>
       /// Unset, EndTime2 and StartTime2 read as DateTime.MinValue, which the class doesn't tell
       /// apart from a real value.
       /// </summary>
       public DateTime EndTime2 { get; set; }
       public bool IsIgnoreBreakRule { get; set; }
       public bool IsMainShift { get; set; }
       public bool IsSplitShift { get; set; }
       /// <summary>
       /// Nothing here keeps this count in step with the rows of dtShiftScheduleBreaks; the two are
       /// set separately.
       /// </summary>
       public int NoOfBreaks { get; set; }
       public int PageIndex { get; set; }
       public int PageRecord { get; set; }
       public decimal Role { get; set; }
       public decimal Role2 { get; set; }
       public string SortDirection { get; set; }
       public string SortExpression { get; set; }
       public DateTime StartTime { get; set; }
       public DateTime StartTime2 { get; set; }
       public decimal WorkingRuleIDref { get; set; }
       public string WorkingRulesList { get; set; }
       public DataTable dtShiftScheduleBreaks { get; set; }
    }
}
