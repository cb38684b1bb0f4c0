namespace EAL
{
   /// <summary>
   /// Plain holder for the fields that the data access classes pass for this entity.
   /// </summary>
   public class clsEmployeeLoginEAL
    {
       public string ActualClockingID { get; set; }
       public string ClockingNumber { get; set; }
       public decimal EmployeeId { get; set; }
       public decimal Location_Lat { get; set; }
       public decimal Location_Long { get; set; }
       public string Password { get; set; }
       public string UserName { get; set; }
    }
}
