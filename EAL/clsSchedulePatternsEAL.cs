/*
 * Carries one schedule pattern with its copy range and its overtime targets table for the data
 * access classes; unset DateTime properties read as DateTime.MinValue and decimal ones as 0, the
 * same empty values clsCheckDBNull gives.
 */
using System;
using System.Data;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsSchedulePatternsEAL
    {
       public DateTime CopiedEndDate { get; set; }
       public decimal CopiedFromEmployeeIdRef { get; set; }
       public DateTime CopiedStartDate { get; set; }
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public decimal EmployeeIDref { get; set; }
       public bool IsActive { get; set; }
       public DateTime PatternEndDate { get; set; }
       public string PatternName { get; set; }
       public DateTime PatternStartDate { get; set; }
       public decimal SchedulePatternID { get; set; }
       public decimal ShiftScheduleIDref { get; set; }
       public decimal WorkingRuleIDref { get; set; }
       /// <summary>
       /// Holds the reference the caller assigns, and is null until one is set.
       /// </summary>
       public DataTable dtShiftDayWiseOvertimeTargets { get; set; }
    }
}
