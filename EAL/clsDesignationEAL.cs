using System;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsDesignationEAL
    {
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public string DepartmentIdList { get; set; }
       public decimal DepartmentIdRef { get; set; }
       public string DesignationCode { get; set; }
       public decimal DesignationId { get; set; }
       public string DesignationName { get; set; }
       public decimal ModifiedBy { get; set; }
       public DateTime ModifiedDate { get; set; }
       public decimal UserIdRef { get; set; }
    }
}
