/*
 * Reads one e-mail template by its integer ID through the EmailTemplate_Select stored procedure
 * and returns the whole DataSet. The class holds no state, so each call creates its own Database
 * and command.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace DAL
{
    public sealed class clsEmailTemplateDAL
    {
        public clsEmailTemplateDAL()
        {


        }

        public DataSet Select(int emailTemplateId) {
            Database dbDatabase = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbDatabase.GetStoredProcCommand("EmailTemplate_Select");
            dbDatabase.AddInParameter(dbCommand, "EmailTemplateId", DbType.Int32, emailTemplateId);
            return dbDatabase.ExecuteDataSet(dbCommand);

        }
    }
}
