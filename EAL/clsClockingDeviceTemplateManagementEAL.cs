using System;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsClockingDeviceTemplateManagementEAL
    {
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public decimal FromMachineID { get; set; }
       public bool IsSent { get; set; }
       public decimal ModifiedBy { get; set; }
       public DateTime ModifiedDate { get; set; }
       public string ToMachineID { get; set; }
    }
}
