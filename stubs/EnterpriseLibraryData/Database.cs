/*
 * Stand-in for the data block of Microsoft Enterprise Library (not served by any registry): only
 * the members the DAL calls, handing on to MySqlConnector against the MariaDB database that
 * stands in for SQL Server. Parameters the DAL leaves out are sent as NULL (SQL Server's defaults),
 * and a delete refused for a row still in use comes out as SqlException 547, as on SQL Server.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        /// <summary>The database named by connection string Default in the running program's config.</summary>
        public static Database CreateDatabase()
        {
            return new Database(ConfigurationManager.ConnectionStrings["Default"].ConnectionString);
        }
    }

    public class Database
    {
        private static readonly Dictionary<string, string[]> ProcedureParameters = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        private readonly string connectionString;

        public Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            // MariaDB names are at most 64 characters: a longer name is called cut to that length.
            return new MySqlCommand(storedProcedureName.Length > 64 ? storedProcedureName.Substring(0, 64) : storedProcedureName) { CommandType = CommandType.StoredProcedure };
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            command.Parameters.Add(new MySqlParameter(name.TrimStart('@'), value ?? DBNull.Value) { DbType = dbType });
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            return Execute(command, c =>
            {
                DataSet dataSet = new DataSet();
                new MySqlDataAdapter((MySqlCommand)c).Fill(dataSet);
                return dataSet;
            });
        }

        public object ExecuteScalar(DbCommand command)
        {
            return Execute(command, c => c.ExecuteScalar());
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            return Execute(command, c => c.ExecuteNonQuery());
        }

        private T Execute<T>(DbCommand command, Func<DbCommand, T> run)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                command.Connection = connection;
                AddMissingParameters((MySqlCommand)command);
                try
                {
                    return run(command);
                }
                catch (MySqlException ex) when (ex.Number == 1451)
                {
                    throw CreateSqlException(547, ex.Message);
                }
                finally
                {
                    command.Connection = null;
                }
            }
        }

        private static void AddMissingParameters(MySqlCommand command)
        {
            string[] names;
            lock (ProcedureParameters)
            {
                if (!ProcedureParameters.TryGetValue(command.CommandText, out names))
                {
                    MySqlCommand derive = new MySqlCommand(command.CommandText, command.Connection) { CommandType = CommandType.StoredProcedure };
                    MySqlCommandBuilder.DeriveParameters(derive);
                    names = derive.Parameters.Cast<MySqlParameter>().Where(p => p.Direction == ParameterDirection.Input).Select(p => p.ParameterName.TrimStart('@')).ToArray();
                    ProcedureParameters[command.CommandText] = names;
                }
            }
            foreach (string name in names)
                if (!command.Parameters.Contains(name))
                    command.Parameters.Add(new MySqlParameter(name, DBNull.Value));
        }

        /// <summary>SqlException has no public constructor: its internal factory builds one from an error list.</summary>
        private static SqlException CreateSqlException(int number, string message)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            ConstructorInfo errorConstructor = typeof(SqlError).GetConstructors(flags).OrderBy(c => c.GetParameters().Length).First();
            ParameterInfo[] parameters = errorConstructor.GetParameters();
            int numberIndex = Array.FindIndex(parameters, p => p.ParameterType == typeof(int));
            object[] arguments = parameters.Select((p, i) =>
                i == numberIndex ? (object)number :
                p.ParameterType == typeof(string) ? message :
                p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            SqlError error = (SqlError)errorConstructor.Invoke(arguments);
            SqlErrorCollection errors = (SqlErrorCollection)typeof(SqlErrorCollection).GetConstructors(flags)[0].Invoke(null);
            typeof(SqlErrorCollection).GetMethod("Add", flags).Invoke(errors, new object[] { error });
            MethodInfo create = typeof(SqlException).GetMethods(flags).First(m => m.Name == "CreateException" && m.GetParameters().Length == 2 && m.GetParameters()[1].ParameterType == typeof(string));
            return (SqlException)create.Invoke(null, new object[] { errors, "" });
        }
    }
}
