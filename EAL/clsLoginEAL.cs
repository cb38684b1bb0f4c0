/*
 * Carries a user's login and account fields as plain settable properties with no constructor
 * logic, so every member starts at its CLR default: null strings, zero numbers and IsActive false.
 */
namespace EAL
{
   public class clsLoginEAL
    {
       public decimal UserId { get; set; }
       public string FirstName { get; set; }
       public string LastName { get; set; }
       public string EmailAddress { get; set; }
       public string UserName { get; set; }
       public string Password { get; set; }
       public bool IsActive { get; set; }
       public int CreatedBy { get; set; }
       public string CreatedDate { get; set; }
       public int ModifiedBy { get; set; }
       public string ModifiedDate { get; set; }
    }
}
