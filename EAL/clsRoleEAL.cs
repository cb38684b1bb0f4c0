using System;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsRoleEAL
    {
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public decimal ModifiedBy { get; set; }
       public DateTime ModifiedDate { get; set; }
       public string RoleCode { get; set; }
       public decimal RoleId { get; set; }
       public string RoleName { get; set; }
       public decimal UserIdRef { get; set; }
    }
}
