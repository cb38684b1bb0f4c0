/*
 * Installs the service and prepares it to run. After the files are copied, AfterInstall creates
 * the execution log folder beside the assembly and reads the database settings passed to the
 * install. It then checks the database, writes the connection string and start timestamps into the
 * service's config file, and grants rights on the folder. Once the install commits, the Committed
 * handler starts the service. The fields carry the database settings from AfterInstall into
 * ValidateDatabase and SaveConfiguration, so those two methods depend on the fields being filled
 * first.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Xml;
using System.Configuration;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;

namespace TAWindowsService
{
    [System.ComponentModel.RunInstaller(true)]
    public partial class ProjectInstaller : System.Configuration.Install.Installer
    {
        string strProjectName = "BelvoVo Window Service";
        string strProjectVersion = "1.0.0.0";

        string strDatabaseServer = string.Empty;
        string strDatabaseName = string.Empty;
        string strDatabaseUserName = string.Empty;
        string strDatabasePassword = string.Empty;
        string strDatabaseAuthentication = string.Empty;
        string strDatabaseScriptPath = string.Empty;

        bool blnImpersonate;
        

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        private void ProjectInstaller_Committed(object sender, InstallEventArgs e)
        {
            // Committed fires only after the whole install transaction succeeds.
            // ServiceController.Start requests the start from the service control manager and does
            // not wait for the service to reach Running.
            ServiceController sc = new ServiceController(serviceInstaller1.ServiceName);

            sc.Start();
        }

        private void ProjectInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            Assembly oAssembly = Assembly.GetExecutingAssembly();
            string strCurrentFileLocation = oAssembly.Location;
            // Cuts the file name off the assembly path: for "C:\Svc\a.exe" the last separator is
            // at index 6, so Remove(6, 6) leaves "C:\Svc".
            strCurrentFileLocation = strCurrentFileLocation.Remove(strCurrentFileLocation.LastIndexOf(Path.DirectorySeparatorChar), strCurrentFileLocation.Length - strCurrentFileLocation.LastIndexOf(Path.DirectorySeparatorChar));

            CreateLogFolder(strCurrentFileLocation + @"\ExecutionLog");

            
            // Each parameter must be present. Convert.ToString returns a null string unchanged,
            // and Trim would then throw and fail the install.
            strDatabaseServer = Convert.ToString(Context.Parameters["DATABASESERVERDATA"]).Trim();
            strDatabaseName = Convert.ToString(Context.Parameters["DATABASENAMEDATA"]).Trim();
            strDatabaseUserName = Convert.ToString(Context.Parameters["DATABASEUSERNAMEDATA"]).Trim();
            strDatabasePassword = Convert.ToString(Context.Parameters["DATABASEPASSWORDDATA"]).Trim();
            
            // The server and name are always needed; a password only with a user name, as an empty
            // user name gives a connection with integrated security.
            if (strDatabaseServer == string.Empty || strDatabaseName == string.Empty || (strDatabaseUserName != string.Empty && strDatabasePassword == string.Empty))
            {
                clsCommon.UpdateLog("Database information missing! Please enter correct database information.");
                // An InstallException thrown here fails the install, so Committed does not fire
                // and the service is not started.
                throw new InstallException("Please enter correct database information.");
            }
            
            // The database check comes first, so any exception from it stops the install before
            // the config file is changed.
            ValidateDatabase();
            SaveConfiguration(strCurrentFileLocation);

            AssignRights(strCurrentFileLocation);

        }

        private void ValidateDatabase()
        {
            DatabaseManager objDatabaseManager = new DatabaseManager();

            objDatabaseManager.DatabaseName = strDatabaseName;
            objDatabaseManager.DatabaseServer = strDatabaseServer;
            objDatabaseManager.DatabaseUserName = strDatabaseUserName;
            objDatabaseManager.DatabasePassword = strDatabasePassword;
            objDatabaseManager.DatabaseScriptPath = strDatabaseScriptPath;

            objDatabaseManager.ValidateDatabase();
        }

        public void SaveConfiguration(string applicationPath)
        {
            // The config file name is fixed and must sit in the assembly folder; Load throws if it
            // is absent, which fails the install.
            string strConfigFileName = "TorreFen.exe.config";
            FileInfo configFile = new FileInfo(applicationPath + "\\" + strConfigFileName);
            XmlDocument configFileXmlDoc = new XmlDocument();
            // With no resolver, loading the file fetches no external DTDs or entities.
            configFileXmlDoc.XmlResolver = null;
            configFileXmlDoc.Load(configFile.FullName);
            
            string strConnectionString = string.Empty;
            if (strDatabaseUserName == string.Empty)
            {
                // Replace collapses a doubled backslash in the server name, so HOST\\INST becomes
                // HOST\INST.
                strConnectionString = "Server=" + strDatabaseServer.Replace("\\\\", "\\") + ";Database=" + strDatabaseName + ";Integrated Security=True";
            }
            else
            {
                strConnectionString = "Server=" + strDatabaseServer.Replace("\\\\", "\\") + ";User ID=" + strDatabaseUserName + ";Password=" + strDatabasePassword + ";Database=" + strDatabaseName;
            }

            // ChildNodes[1] expects the XML declaration first and the configuration element
            // second. Only add elements named Default get the new connection string.
            foreach (XmlNode childConfigNode in configFileXmlDoc.ChildNodes[1]["connectionStrings"])
            {
                if (childConfigNode.Name == "add" && childConfigNode.Attributes.GetNamedItem("name").Value == "Default")
                {
                    childConfigNode.Attributes.GetNamedItem("connectionString").Value = strConnectionString;
                }
            }

            XmlNode settingNode = configFileXmlDoc.SelectSingleNode("configuration//appSettings");
            foreach (XmlNode childConfigNode in settingNode)
            {
                if (childConfigNode.Name == "add")
                {
                    // Both timestamps are set to the install time, so the device-time gate (stored
                    // time at or before now) passes on its first tick. The per-device
                    // LastPingDateTime_for_ keys are not touched here.
                    if (childConfigNode.Attributes.GetNamedItem("key").Value == "LastPingDateTime")
                    {
                        childConfigNode.Attributes.GetNamedItem("value").Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    if (childConfigNode.Attributes.GetNamedItem("key").Value == "LastDeviceSetDateTime")
                    {
                        childConfigNode.Attributes.GetNamedItem("value").Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                }
            }

            configFileXmlDoc.Save(configFile.FullName);
        }

        public static void CreateLogFolder(string logFolderPath)
        {
            if (!System.IO.Directory.Exists(logFolderPath))
            {
                System.IO.Directory.CreateDirectory(logFolderPath);
            }
            // Rights are applied even when the folder already existed.
            AssignRights(logFolderPath);
        }

        public static void AssignRights(string path)
        {
            // cacls and Windows access rules exist only on Windows; elsewhere the folder keeps
            // the rights it was made with.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                return;
            Process myProcess = new Process();
            myProcess.StartInfo.FileName = Environment.SystemDirectory + "\\cacls.exe ";
            // In cacls, /e edits the existing ACL instead of replacing it, /t recurses into
            // subfolders, /c continues past errors, and /p sets the account's rights to F, full
            // control.
            myProcess.StartInfo.Arguments = "\"" + path + "\" /e /t /c /p " + Environment.MachineName + "\\ASPNET:F";
            myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            myProcess.Start();
            // WaitForExit makes each grant finish before the same Process object is reused for the
            // next one.
            myProcess.WaitForExit();
            //Granting NETWORK SERVICE Control

            myProcess.StartInfo.FileName = Environment.SystemDirectory + "\\cacls.exe ";
            myProcess.StartInfo.Arguments = "\"" + path + "\" /e /t /c /p NETWORKSERVICE:F";
            myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            myProcess.Start();
            myProcess.WaitForExit();

            //Granting LOCAL SERVICE (the service account) Control
            DirectoryInfo directory = new DirectoryInfo(path);
            DirectorySecurity directorySecurity = directory.GetAccessControl();
            // LocalService is the account set for the service. Modify rights with container and
            // object inheritance pass down to the log files and subfolders created later.
            directorySecurity.AddAccessRule(new FileSystemAccessRule(
                new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null),
                FileSystemRights.Modify,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow));
            directory.SetAccessControl(directorySecurity);
        }
    }
}
