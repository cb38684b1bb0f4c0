using System;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsBranchEAL
    {
       public string BranchCode { get; set; }
       public decimal BranchId { get; set; }
       public string BranchName { get; set; }
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public decimal ModifiedBy { get; set; }
       public DateTime ModifiedDate { get; set; }
       public decimal UserIdRef { get; set; }
    }
}
