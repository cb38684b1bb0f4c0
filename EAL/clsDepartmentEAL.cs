using System;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsDepartmentEAL
    {
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public string DepartmentCode { get; set; }
       public decimal DepartmentId { get; set; }
       public string DepartmentName { get; set; }
       public decimal ModifiedBy { get; set; }
       public DateTime ModifiedDate { get; set; }
       public decimal UserIdRef { get; set; }
    }
}
