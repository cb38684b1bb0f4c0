/*
 * Tests that the service installer's AfterInstall step checks the database before it writes the
 * connection string into the deployed program's config. The test subclass fills the install
 * context with the four database parameters and raises AfterInstall. Failing cases must throw and
 * leave the config as it was, and the good case must write the connection string built from those
 * parameters.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Xml;
using TAWindowsService;
using Xunit;

namespace Tests
{
    public class InstallerTests
    {
        // Raises AfterInstall with the database parameters, as an install host does.
        class Host : ProjectInstaller
        {
            /// <summary>
            /// The subclass can reach the protected OnAfterInstall, so it needs no real install
            /// host.
            /// </summary>
            public Host(string password)
            {
                Context = new InstallContext();
                Context.Parameters["DATABASESERVERDATA"] = "localhost";
                Context.Parameters["DATABASENAMEDATA"] = "tadb";
                Context.Parameters["DATABASEUSERNAMEDATA"] = "ta";
                Context.Parameters["DATABASEPASSWORDDATA"] = password;
            }

            public void AfterInstall() { OnAfterInstall(new Hashtable()); }
        }

        static string ConnectionString(string config)
        {
            XmlDocument document = new XmlDocument();
            document.Load(config);
            return document.SelectSingleNode("configuration/connectionStrings/add[@name='Default']/@connectionString").Value;
        }

        [Fact]
        public void InstallChecksTheDatabaseBeforeWritingTheConnectionString()
        {
            // The config is read from the folder that holds the installer's assembly.
            string config = Path.Combine(Path.GetDirectoryName(typeof(ProjectInstaller).Assembly.Location), "TorreFen.exe.config");
            string before = ConnectionString(config);

            // A wrong password is expected to throw before the file is touched.
            Assert.ThrowsAny<Exception>(() => new Host("wrong").AfterInstall());
            Assert.Equal(before, ConnectionString(config));
            Host noServer = new Host("ta");
            // An empty server is expected to throw InstallException specifically, and to leave the
            // config unchanged.
            noServer.Context.Parameters["DATABASESERVERDATA"] = "";
            Assert.Throws<InstallException>(() => noServer.AfterInstall());
            Assert.Equal(before, ConnectionString(config));

            new Host("ta").AfterInstall();
            // The written string joins the server, user, password and database name from the
            // context parameters.
            Assert.Equal("Server=localhost;User ID=ta;Password=ta;Database=tadb", ConnectionString(config));
        }
    }
}
