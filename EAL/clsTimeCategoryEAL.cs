using System;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsTimeCategoryEAL
    {
       public string CategoryCode { get; set; }
       public string CategoryName { get; set; }
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public string Description { get; set; }
       public decimal ModifiedBy { get; set; }
       public DateTime ModifiedDate { get; set; }
       public string PayElementNumber { get; set; }
       public decimal TimeCategoryId { get; set; }
    }
}
