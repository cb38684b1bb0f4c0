using System;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsCompanyEAL
    {
       public string Comments { get; set; }
       public string CompanyCode { get; set; }
       public decimal CompanyId { get; set; }
       public string CompanyName { get; set; }
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public string DepartmentIdList { get; set; }
       public decimal ModifiedBy { get; set; }
       public DateTime ModifiedDate { get; set; }
       public decimal UserIdRef { get; set; }
    }
}
