using System;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsPayrollCalendarEAL
    {
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public DateTime EndDate { get; set; }
       public decimal ModifiedBy { get; set; }
       public DateTime ModifiedDate { get; set; }
       public string PayrollCalendarCode { get; set; }
       public decimal PayrollCalendarId { get; set; }
       public string PayrollCalendarName { get; set; }
       public decimal PayrollCalendarType { get; set; }
       public DateTime StartDate { get; set; }
    }
}
