using System.Configuration;
using MySqlConnector;
using Xunit;

// The test classes share one database (and its single newest licence row): they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs set-up SQL against the test database that the DAL uses.</summary>
    static class Sql
    {
        public static object Execute(string sql)
        {
            using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["Default"].ConnectionString))
            {
                connection.Open();
                return new MySqlCommand(sql, connection).ExecuteScalar();
            }
        }
    }
}
