/*
 * Checks, for the installer, that the database given to the install can be reached with the given
 * server, name, user and password. ValidateDatabase throws when it can't.
 */
using MySqlConnector;

namespace TAWindowsService
{
    public class DatabaseManager
    {
        public string DatabaseName { get; set; }
        public string DatabaseServer { get; set; }
        public string DatabaseUserName { get; set; }
        public string DatabasePassword { get; set; }
        public string DatabaseScriptPath { get; set; }

        /// <summary>
        /// Builds the connection from the four properties, so all of them must be set first. Open
        /// throws a MySqlException when the server can't be reached, the login is refused or the
        /// database doesn't exist. The count query then catches a database that exists but shows no
        /// tables.
        /// </summary>
        public void ValidateDatabase()
        {
            MySqlConnectionStringBuilder objBuilder = new MySqlConnectionStringBuilder();
            objBuilder.Server = DatabaseServer;
            objBuilder.Database = DatabaseName;
            objBuilder.UserID = DatabaseUserName;
            objBuilder.Password = DatabasePassword;

            using (MySqlConnection objConnection = new MySqlConnection(objBuilder.ConnectionString))
            {
                objConnection.Open();
                using (MySqlCommand objCommand = new MySqlCommand("SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = @DatabaseName", objConnection))
                {
                    objCommand.Parameters.AddWithValue("@DatabaseName", DatabaseName);
                    // COUNT(*) comes back as a 64-bit number, hence Convert. information_schema
                    // lists only the tables the user may see, so a user without rights on them
                    // also gets zero and the InstallException.
                    if (System.Convert.ToInt32(objCommand.ExecuteScalar()) == 0)
                    {
                        throw new System.Configuration.Install.InstallException("Database " + DatabaseName + " holds no tables.");
                    }
                }
            }
        }
    }
}
