/*
 * Carries one user with login details and the branch, company, department, designation and grade
 * lists as strings, for the data access classes.
 */
using System;

namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsUserEAL
    {
       public decimal CreatedBy { get; set; }
       public DateTime CreatedDate { get; set; }
       public string EmailAddress { get; set; }
       public string FirstName { get; set; }
       /// <summary>
       /// An int, not a bool; clsCheckDBNull.ToBool would read any non-zero value as true.
       /// </summary>
       public int IsActive { get; set; }
       public string LastName { get; set; }
       public decimal ModifiedBy { get; set; }
       public DateTime ModifiedDate { get; set; }
       public string Password { get; set; }
       public string UserBranchList { get; set; }
       public string UserCompanyList { get; set; }
       public string UserDepartmentList { get; set; }
       public string UserDesignationList { get; set; }
       public string UserGradeList { get; set; }
       public decimal UserId { get; set; }
       public string UserName { get; set; }
    }
}
