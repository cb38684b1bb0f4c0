/*
 * Provides static helpers shared by the data-access classes: serialising a DataSet or DataTable to
 * an XML string, reading the first worksheet of an Excel file through OLE DB, toggling a record's
 * active flag through a generic stored procedure, and reading a date from the database. The XML
 * helpers all funnel into the two fnGetXMLString_From_DataSet overloads, which rename and reshape
 * the caller's first table before writing it and then dispose it. The DataTable wrappers wrap the
 * table in a new DataSet and call those overloads. The two Excel readers share the same
 * connection-string and sheet-name logic and differ only in how many rows they select. Database
 * calls go through the Enterprise Library default database from configuration.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public class clsCommonDAL
    {
        //Remove timezone info from datetime column while fetchong the data from db otherwise the date will be changed with respect to server timezone info
        public static void RemoveTimezoneForDataSet(ref DataSet ds)
        {
            foreach (DataTable dt in ds.Tables)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    // The default DateTimeMode of a column is UnspecifiedLocal; switching to
                    // Unspecified means no offset is written when the data is serialised, so a
                    // value such as 10:00 stays 10:00 on a machine in another zone.
                    if (dc.DataType == typeof(System.DateTime))
                        dc.DateTimeMode = DataSetDateTime.Unspecified;
                }
            }
        }

        public static string fnGetXMLString_From_DataSet(DataSet objDS, bool blnSingleToDoubleQt)
        {
            // Renames the caller's first table in place; the table name becomes the element name
            // of each row in the XML, so every row is written as a Package element.
            objDS.Tables[0].TableName = "Package";

            // The initial capacity of 1000 characters only sizes the buffer; the builder grows as
            // the XML is written.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(1000);
            System.IO.StringWriter sw = new System.IO.StringWriter(sb);

            // Only the first table's columns are reshaped; any other tables in the set are written
            // with their existing column mappings.
            foreach (DataColumn dataColumn in objDS.Tables[0].Columns)
            {
                // With attribute mapping, a row with Id 5 and Name "A" is written as <Package
                // Id="5" Name="A" /> instead of child elements.
                dataColumn.ColumnMapping = MappingType.Attribute;

                if (dataColumn.DataType == typeof(System.DateTime))
                    dataColumn.DateTimeMode = DataSetDateTime.Unspecified;

            }

            // WriteSchema puts an inline XSD before the data, so a reader can rebuild the column
            // types from the string alone.
            objDS.WriteXml(sw, XmlWriteMode.WriteSchema);
            // The caller's DataSet and its first table are disposed here, so callers must not rely
            // on them after this call.
            objDS.Tables[0].Dispose();
            objDS.Dispose();

            string xml = sb.ToString();
            // Doubling single quotes lets the XML be placed inside a SQL string literal: O'Neil
            // becomes O''Neil.
            if (blnSingleToDoubleQt) return xml.Replace("'", "''");
            else return xml;
        }

        public static string fnGetXMLString_From_DataSet(DataSet objDS, bool blnSingleToDoubleQt, bool isCaseSensitive)
        {
            objDS.Tables[0].TableName = "Package";

            System.Text.StringBuilder sb = new System.Text.StringBuilder(1000);
            System.IO.StringWriter sw = new System.IO.StringWriter(sb);

            foreach (DataColumn dataColumn in objDS.Tables[0].Columns)
            {
                dataColumn.ColumnMapping = MappingType.Attribute;
                // When the flag is true each column name is lower-cased, so EmployeeId is written
                // as the attribute employeeid; the rename is also applied to the caller's table.
                if (isCaseSensitive)
                    dataColumn.ColumnName = dataColumn.ColumnName.ToLower();

                if (dataColumn.DataType == typeof(System.DateTime))
                    dataColumn.DateTimeMode = DataSetDateTime.Unspecified;
            }

            objDS.WriteXml(sw, XmlWriteMode.WriteSchema);
            objDS.Tables[0].Dispose();
            objDS.Dispose();

            string xml = sb.ToString();
            if (blnSingleToDoubleQt) return xml.Replace("'", "''");
            else return xml;
        }

        /// <summary>
        /// Convenience form that leaves single quotes as they are.
        /// </summary>
        public static string fnGetXMLString_From_DataSet(DataSet objDS)
        {
            return fnGetXMLString_From_DataSet(objDS, false);
        }

        public static string fnGetXMLString_From_DataTable(System.Data.DataTable objDT, bool blnSingleToDoubleQt)
        {
            System.Data.DataSet objDS = new System.Data.DataSet();
            // Tables.Add throws if the table already belongs to another DataSet, so the table
            // passed in must be detached.
            objDS.Tables.Add(objDT);
            return fnGetXMLString_From_DataSet(objDS, blnSingleToDoubleQt);
        }

        public static string fnGetXMLString_From_DataTable(System.Data.DataTable objDT)
        {
            System.Data.DataSet objDS = new System.Data.DataSet();
            objDS.Tables.Add(objDT);
            // Trims surrounding whitespace and strips every &#x0; character reference, the form in
            // which a null character appears in the written XML.
            return fnGetXMLString_From_DataSet(objDS, false).Trim().Replace("&#x0;", "");
        }

        public static string fnGetXMLString_From_DataTable_Lower(System.Data.DataTable objDT)
        {
            System.Data.DataSet objDS = new System.Data.DataSet();
            objDS.Tables.Add(objDT);
            // Lower-cases the column names and leaves single quotes undoubled.
            return fnGetXMLString_From_DataSet(objDS, false, true);
        }

        /// <summary>
        /// Reads the column layout of the first worksheet by selecting at most one row; returns
        /// null for an unsupported extension, a file with no sheets or a sheet with no data rows.
        /// </summary>
        public static System.Data.DataTable SelectExcelSheetSchema(string strFilePath, bool isFirstLineHeader)
        {
            System.Data.OleDb.OleDbConnection objMyConnection = null;
            System.Data.OleDb.OleDbDataAdapter objMyAdapter = null;
            DataTable dtAllWorkSheet = new DataTable();
            string strWorkSheetName = string.Empty;
            System.Data.DataTable dtTables = null;
            string strConnectionString = string.Empty;
            string strHeader = string.Empty;

            // HDR=Yes makes the provider take the first row as column names; with HDR=No columns
            // are named F1, F2 and so on and the first row is data.
            if (isFirstLineHeader)
                strHeader = "HDR=Yes;";
            else
                strHeader = "HDR=No;";

            string myExtension = System.IO.Path.GetExtension(strFilePath);

            // The extension comparison is exact, so a path ending in .XLS returns null. IMEX=1
            // makes columns of mixed types be read as text.
            if (myExtension == ".xls")
            {
                strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strFilePath + ";Extended Properties=\"Excel 8.0;" + strHeader + "IMEX=1;\"";
            }
            else if (myExtension == ".xlsx")
            {
                strConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + strFilePath + ";Extended Properties=\"Excel 12.0;" + strHeader + "IMEX=1;\"";
            }
            else
            {
                return null;
            }

            try
            {
                objMyConnection = new System.Data.OleDb.OleDbConnection();

                objMyConnection.ConnectionString = strConnectionString;
                objMyConnection.Open();
                // The schema table has one row per sheet or named range; only the first row the
                // provider returns is used.
                dtTables = objMyConnection.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, null);
                if (dtTables != null && dtTables.Rows.Count > 0)
                {
                    strWorkSheetName = TAClientCommon.clsCheckDBNull.ToStr(dtTables.Rows[0]["TABLE_NAME"]);
                    // Removes every quote and dollar sign before adding one dollar back in the
                    // command, so 'Staff List$' becomes the query target [Staff List$]. A dollar
                    // sign inside the name itself is also removed.
                    strWorkSheetName = strWorkSheetName.Replace("'", "");
                    strWorkSheetName = strWorkSheetName.Replace("$", "");
                    // TOP 1 limits the result to one data row, enough for the caller to see the
                    // columns.
                    string strCommand = string.Format("select TOP 1 * from [{0}$]", strWorkSheetName);
                    objMyAdapter = new System.Data.OleDb.OleDbDataAdapter(strCommand, objMyConnection);
                    objMyAdapter.Fill(dtAllWorkSheet);
                    // A sheet with headers but no data rows yields null, not an empty table.
                    if (dtAllWorkSheet != null && dtAllWorkSheet.Rows.Count > 0)
                        return dtAllWorkSheet;
                    else
                        return null;
                }
                else
                {
                    return null;
                }

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success, on the null returns and on exceptions, so the adapter and the
                // open file connection are always released.
                if (objMyAdapter != null)
                {
                    objMyAdapter.Dispose();
                    objMyAdapter = null;
                }
                if (objMyConnection != null)
                {
                    if (objMyConnection.State != System.Data.ConnectionState.Closed) objMyConnection.Close();
                    objMyConnection.Dispose();
                    objMyConnection = null;
                }
            }
        }

        /// <summary>
        /// Same flow as SelectExcelSheetSchema but selects every row of the first worksheet; the
        /// same null cases apply.
        /// </summary>
        public static System.Data.DataTable SelectExcelSheetData(string strFilePath, bool isFirstLineHeader)
        {
            System.Data.OleDb.OleDbConnection objMyConnection = null;
            System.Data.OleDb.OleDbDataAdapter objMyAdapter = null;
            System.Data.DataTable dtAllWorkSheet = new System.Data.DataTable();
            string strWorkSheetName = string.Empty;
            System.Data.DataTable dtTables = null;
            string strConnectionString = string.Empty;
            string strHeader = string.Empty;

            if (isFirstLineHeader)
                strHeader = "HDR=Yes;";
            else
                strHeader = "HDR=No;";

            string myExtension = System.IO.Path.GetExtension(strFilePath);

            if (myExtension == ".xls")
            {
                strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strFilePath + ";Extended Properties=\"Excel 8.0;" + strHeader + "IMEX=1;\"";
            }
            else if (myExtension == ".xlsx")
            {
                strConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + strFilePath + ";Extended Properties=\"Excel 12.0;" + strHeader + "IMEX=1;\"";
            }
            else
            {
                return null;
            }

            try
            {
                objMyConnection = new System.Data.OleDb.OleDbConnection();

                objMyConnection.ConnectionString = strConnectionString;
                objMyConnection.Open();
                dtTables = objMyConnection.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, null);
                if (dtTables != null && dtTables.Rows.Count > 0)
                {
                    strWorkSheetName = TAClientCommon.clsCheckDBNull.ToStr(dtTables.Rows[0]["TABLE_NAME"]);
                    strWorkSheetName = strWorkSheetName.Replace("'", "");
                    strWorkSheetName = strWorkSheetName.Replace("$", "");
                    // Selects all rows; with HDR=Yes the header row supplies the column names and
                    // is not returned as data.
                    string strCommand = String.Format("select * from [{0}$]", strWorkSheetName);
                    objMyAdapter = new System.Data.OleDb.OleDbDataAdapter(strCommand, objMyConnection);
                    objMyAdapter.Fill(dtAllWorkSheet);
                    // An empty sheet returns null, so callers must test for null rather than for
                    // zero rows.
                    if (dtAllWorkSheet != null && dtAllWorkSheet.Rows.Count > 0)
                        return dtAllWorkSheet;
                    else
                        return null;
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (objMyAdapter != null)
                {
                    objMyAdapter.Dispose();
                    objMyAdapter = null;
                }
                if (objMyConnection != null)
                {
                    if (objMyConnection.State != System.Data.ConnectionState.Closed)
                        objMyConnection.Close();
                    objMyConnection.Dispose();
                    objMyConnection = null;
                }
            }
        }

        /// <summary>
        /// Sends the table and key column names as values to one shared procedure, so a single call
        /// sets the active flag of any table's record identified by recordId.
        /// </summary>
        public static void SetRecordActiveInactive(string tableName, string primaryKeyFieldName, decimal recordId, bool isActive, System.String updatedBy, DateTime updatedDate)
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("Common_UpdateActiveInactive");
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "TableName", DbType.String, tableName);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "PrimaryKeyFieldName", DbType.String, primaryKeyFieldName);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "RecordId", DbType.Decimal, recordId);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "IsActive", DbType.Boolean, isActive);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UpdatedBy", DbType.String, updatedBy);
            dbHRMSystem.AddInParameter(dbCmdHRMSystem, "UpdatedDate", DbType.DateTime, updatedDate);
            dbHRMSystem.ExecuteNonQuery(dbCmdHRMSystem);
        }

        /// <summary>
        /// Disposes the object when it implements IDisposable; other objects and null are ignored.
        /// </summary>
        public static void DisposeOf(object obj)
        {
            if (obj != null)
            {
                if (obj is IDisposable)
                    ((IDisposable)obj).Dispose();

                obj = null;
            }

        }

        /// <summary>
        /// Takes the first column of the first row the procedure returns and converts it with
        /// clsCheckDBNull.ToDateTime; each call is one database round trip.
        /// </summary>
        public static DateTime GetServerDate()
        {
            Database dbHRMSystem = DatabaseFactory.CreateDatabase();
            DbCommand dbCmdHRMSystem = dbHRMSystem.GetStoredProcCommand("spGetServerDate");
            return TAClientCommon.clsCheckDBNull.ToDateTime(dbHRMSystem.ExecuteScalar(dbCmdHRMSystem));
        }

    }
}
