/*
 * Writes an exception and the context of the current web request to the database through the
 * ErrorLog_Insert stored procedure, and reads back or clears the stored list. Log reads
 * HttpContext.Current throughout, so it needs a live request with a session. Each method opens its
 * own Database from the default configuration, and no state is kept between calls.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using TAClientCommon;

namespace DAL
{
    /// <summary>
    /// do not use this format because it gives error while transction is on at the time of saving salary master form data.
    /// </summary>
    public class ErrorLog
    {
        /// <summary>
        /// Every parameter is added before the single ExecuteScalar at the end, so a throw while
        /// reading the request, user or session leaves no row written.
        /// </summary>
        public static void Log(Exception ex)
        {
            string strMessage = string.Empty;
             Database dbErrorLog = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbErrorLog.GetStoredProcCommand("ErrorLog_Insert");

                dbErrorLog.AddInParameter(dbCommand, "ErrorDate", DbType.DateTime, DateTime.Now);
                // The identity name is passed through clsCheckDBNull.ToInt to fill the integer
                // UserId parameter.
                dbErrorLog.AddInParameter(dbCommand, "UserId", DbType.Int32, clsCheckDBNull.ToInt(HttpContext.Current.User.Identity.Name));
                dbErrorLog.AddInParameter(dbCommand, "URL", DbType.String, HttpContext.Current.Request.Url.PathAndQuery);

                //------Creating error message
                strMessage += ex.Message;

                //------If there is an inner exception its message gets merged
                if (ex.InnerException != null)
                {
                    // Only the first inner exception is added: an outer message "A" with inner "B"
                    // is stored as "A", a new line, then "B"; deeper inner exceptions are left
                    // out.
                    strMessage += Environment.NewLine + ex.InnerException.Message;
                }
                dbErrorLog.AddInParameter(dbCommand, "ErrorMessage", DbType.String, strMessage);
                dbErrorLog.AddInParameter(dbCommand, "ErrorStackTrace", DbType.String, ex.StackTrace);
                dbErrorLog.AddInParameter(dbCommand, "ErrorSource", DbType.String, ex.Source);
                dbErrorLog.AddInParameter(dbCommand, "ErrorTargetSite", DbType.String, ex.TargetSite.Name);

                dbErrorLog.AddInParameter(dbCommand, "QueryString", DbType.String, HttpContext.Current.Request.QueryString.ToString());

                // The form post data is stored as submitted, but for password fields, which are masked.
                System.Collections.Specialized.NameValueCollection postData = HttpUtility.ParseQueryString(HttpContext.Current.Request.Form.ToString());
                foreach (string key in postData.AllKeys)
                {
                    // The match is a case-insensitive substring test, so keys such as
                    // "NewPassword" or "CONFIRM_PASSWORD" are masked too; a null key, which
                    // parsing yields for a value sent without a name, is skipped.
                    if (key != null && key.IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0)
                        postData[key] = "*****";
                }
                dbErrorLog.AddInParameter(dbCommand, "PostData", DbType.String, postData.ToString());

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                System.Collections.Specialized.NameObjectCollectionBase.KeysCollection sessionKeys = HttpContext.Current.Session.Keys;

                // Each session entry gives one numbered line with HTML bold tags, e.g. a string
                // entry "Theme" holding "Blue" at index 0 becomes "1:-><b>Name: </b>Theme <-->
                // <b>Value:</b>Blue".
                for (int i = 0; i <= (sessionKeys.Count - 1); i++)
                {
                    sb.Append("\r\n" + (i + 1).ToString() + ":-><b>Name: </b>" + sessionKeys[i]);
                    // Values that are neither String nor DataTable, null included, are logged by
                    // name only.
                    if (HttpContext.Current.Session[i]?.GetType().Name == "String")
                    {
                        sb.Append(" <-->  <b>Value:</b>" + HttpContext.Current.Session[sessionKeys[i]]);
                    }
                    if (HttpContext.Current.Session[i]?.GetType().Name == "DataTable")
                    {
                        // A DataTable is shown by its row count only, e.g. "Number of rows:12" for
                        // 12 rows.
                        sb.Append(" <-->  <b>Value:</b> Number of rows:" + ((System.Data.DataTable)HttpContext.Current.Session[sessionKeys[i]]).Rows.Count.ToString());
                    }
                }
                dbErrorLog.AddInParameter(dbCommand, "SessionInfo", DbType.String, sb.ToString());
                dbErrorLog.ExecuteScalar(dbCommand);
        }

        /// <summary>
        /// Returns only the first table produced by ErrorLog_Select.
        /// </summary>
        public static DataTable GetErrorList()
        {
            Database dbErrorLog = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbErrorLog.GetStoredProcCommand("ErrorLog_Select");
            return dbErrorLog.ExecuteDataSet(dbCommand).Tables[0];
        }

        public static void DeleteErrorList()
        {
            Database dbErrorLog = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbErrorLog.GetStoredProcCommand("ErrorLog_Delete");
            dbErrorLog.ExecuteNonQuery(dbCommand);
        }
    }
}
