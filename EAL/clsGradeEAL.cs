using System;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsGradeEAL
    {
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public string GradeCode { get; set; }
       public decimal GradeId { get; set; }
       public string GradeName { get; set; }
       public decimal ModifiedBy { get; set; }
       public DateTime ModifiedDate { get; set; }
       public decimal UserIdRef { get; set; }
    }
}
