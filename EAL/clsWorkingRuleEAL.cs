/*
 * Carries a working rule for the data access classes: clocking grace and rounding settings, late
 * and early-out marking, round zones, and the rule's breaks and overtime as six DataTables. Unset
 * ints and decimals read as 0, unset flags as false and unset tables as null.
 */
using System;
using System.Data;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsWorkingRuleEAL
    {
       /// <summary>
       /// Twelve int settings follow a Before, During and After by IN and OUT by Grace and Rounding
       /// pattern. They are ordered alphabetically rather than by zone, so the Before and During
       /// ones come further down.
       /// </summary>
       public int AfterShiftINClockingGrace { get; set; }
       public int AfterShiftINClockingRounding { get; set; }
       public int AfterShiftOUTClockingGrace { get; set; }
       public int AfterShiftOUTClockingRounding { get; set; }
       public int BeforeShiftINClockingGrace { get; set; }
       public int BeforeShiftINClockingRounding { get; set; }
       public int BeforeShiftOUTClockingGrace { get; set; }
       public int BeforeShiftOUTClockingRounding { get; set; }
       public string Comment { get; set; }
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public int DuringShiftINClockingGrace { get; set; }
       public int DuringShiftINClockingRounding { get; set; }
       public int DuringShiftOUTClockingGrace { get; set; }
       public int DuringShiftOUTClockingRounding { get; set; }
       public int EarlyOutBeforeMinutes { get; set; }
       public decimal EmployeeId { get; set; }
       public bool IsAfterShiftZoneUse { get; set; }
       public bool IsFirstClockingisLateMarked { get; set; }
       public bool IsLastClockingisEarlyOutMarked { get; set; }
       public int LateAfterMinutes { get; set; }
       public decimal ModifiedBy { get; set; }
       public DateTime ModifiedDate { get; set; }
       public decimal NormalRateTimeCategoryIDref { get; set; }
       public decimal PayrollPeriodTypeID { get; set; }
       public string PhaseHours { get; set; }
       public int RoundBackZone { get; set; }
       public int RoundForwardZone { get; set; }
       public decimal SchedulePatternID { get; set; }
       public DateTime StartDate { get; set; }
       public decimal WorkingRuleID { get; set; }
       public string WorkingRuleName { get; set; }
       /// <summary>
       /// Each table is held by reference, and nothing here ties its rows to WorkingRuleID.
       /// </summary>
       public DataTable dtWorkingRuleBreakDetails { get; set; }
       public DataTable dtWorkingRuleBreaks { get; set; }
       public DataTable dtWorkingRuleOverTimeOptions { get; set; }
       public DataTable dtWorkingRuleOverTimeTargetTimebands { get; set; }
       public DataTable dtWorkingRuleOverTimeTargets { get; set; }
       public DataTable dtWorkingRuleOverTimeTargetsWeekday { get; set; }
    }
}
