/*
 * Carries the license and login details as text only: every property, including the dates, day
 * counts and Is flags, is a string, so callers must convert them, for example through
 * clsCheckDBNull.
 */
namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsLicenseInfoEAL
    {
       public string CompanyLoginDateTime { get; set; }
       public string CompanyName { get; set; }
       public string CustomerCode { get; set; }
       public string CustomerId { get; set; }
       public string CustomerName { get; set; }
       public string Email { get; set; }
       public string EmailDecrpted { get; set; }
       /// <summary>
       /// Read through clsCheckDBNull.ToInt, "30" gives 30, and null or non-numeric text gives 0.
       /// </summary>
       public string ExpiredInDays { get; set; }
       public string ExpiryDate { get; set; }
       public string IncCount { get; set; }
       /// <summary>
       /// Read with clsCheckDBNull.ToBool, "true" and "1" give true, while a blank value gives
       /// false, because bool.TryParse fails and the decimal fallback comes to 0.
       /// </summary>
       public string IsAllowEmployeeClocking { get; set; }
       public string IsAllowEmployeeInformation { get; set; }
       public string IsEnableRosterToRoll { get; set; }
       public string IsNotificationEnable { get; set; }
       public string IsViewWhosIn { get; set; }
       public string Key1 { get; set; }
       public string Key2 { get; set; }
       public string LicenseLastCheckDate { get; set; }
       public string LicenseMessage { get; set; }
       public string LoginStatus { get; set; }
       public string MacAddress { get; set; }
       public string NoOfDays { get; set; }
       public string NoOfEmployee { get; set; }
       public string Password { get; set; }
       public string RegistrationDate { get; set; }
       public string Type { get; set; }
       public string UserName { get; set; }
       public string Website { get; set; }
    }
}
