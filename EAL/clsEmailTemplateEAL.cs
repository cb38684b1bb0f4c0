/*
 * Holds one e-mail template (name, subject, body, sender address and display name, audit fields),
 * filled either with empty defaults or from the first row of a DataTable. MakeObject copies each
 * present column through the clsCheckDBNull converters. When the table is null or has no rows, it
 * falls back to InitVariables, so that path yields the same blank object as the parameterless
 * constructor.
 */
using System;
using System.Data;
using TAClientCommon;

namespace EAL
{
	public class clsEmailTemplateEAL
    {
        public clsEmailTemplateEAL()
        {
            InitVariables();
        }

        public clsEmailTemplateEAL(DataTable dataTable)
        {
            MakeObject(dataTable);
        }

        /// <summary>
        /// InitVariables does not touch this id, so a blank template keeps the int default of 0.
        /// </summary>
        public int EmailTemplateId { get; set; }
        public string TemplateName { get; set; }
        public string TemplateSubject { get; set; }
        public string TemplateBody { get; set; }
        public string FromEmail { get; set; }
        public string FromDisplayName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The audit users are strings here, unlike the decimal CreatedBy and ModifiedBy in the
        /// absence-code and employee classes.
        /// </summary>
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }

        /// <summary>
        /// Because this is public, callers can also reset a loaded template to blank; it overwrites
        /// only the string and date fields listed below.
        /// </summary>
        public void InitVariables()
        {
            TemplateName = string.Empty;
            TemplateSubject = string.Empty;
            TemplateBody = string.Empty;
            FromEmail = string.Empty;
            FromDisplayName = string.Empty;
            Description = string.Empty;
            CreatedBy = string.Empty;
            CreatedDate = DateTime.MinValue;
            UpdatedBy = string.Empty;
            UpdatedDate = DateTime.MinValue;
        }

        private void MakeObject(DataTable dataTable)
        {


            // Only Rows[0] is read. If rows exist but a column is missing, the matching property
            // is not defaulted and keeps its CLR value; for example TemplateBody stays null rather
            // than empty.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                if (dataTable.Columns.Contains("EmailTemplateId"))
                {
                    EmailTemplateId = clsCheckDBNull.ToInt(dataTable.Rows[0]["EmailTemplateId"]);
                }

                if (dataTable.Columns.Contains("TemplateName"))
                {
                    TemplateName = clsCheckDBNull.ToStr(dataTable.Rows[0]["TemplateName"]);
                }

                if (dataTable.Columns.Contains("TemplateSubject"))
                {
                    TemplateSubject = clsCheckDBNull.ToStr(dataTable.Rows[0]["TemplateSubject"]);
                }

                if (dataTable.Columns.Contains("TemplateBody"))
                {
                    TemplateBody = clsCheckDBNull.ToStr(dataTable.Rows[0]["TemplateBody"]);
                }

                if (dataTable.Columns.Contains("FromEmail"))
                {
                    FromEmail = clsCheckDBNull.ToStr(dataTable.Rows[0]["FromEmail"]);
                }

                if (dataTable.Columns.Contains("FromDisplayName"))
                {
                    FromDisplayName = clsCheckDBNull.ToStr(dataTable.Rows[0]["FromDisplayName"]);
                }

                if (dataTable.Columns.Contains("Description"))
                {
                    Description = clsCheckDBNull.ToStr(dataTable.Rows[0]["Description"]);
                }

                if (dataTable.Columns.Contains("CreatedBy"))
                {
                    CreatedBy = clsCheckDBNull.ToStr(dataTable.Rows[0]["CreatedBy"]);
                }

                if (dataTable.Columns.Contains("CreatedDate"))
                {
                    CreatedDate = clsCheckDBNull.ToDateTime(dataTable.Rows[0]["CreatedDate"]);
                }
                if (dataTable.Columns.Contains("UpdatedBy"))
                {
                    UpdatedBy = clsCheckDBNull.ToStr(dataTable.Rows[0]["UpdatedBy"]);
                }

                if (dataTable.Columns.Contains("UpdatedDate"))
                {
                    UpdatedDate = clsCheckDBNull.ToDateTime(dataTable.Rows[0]["UpdatedDate"]);
                }
            }
            else
            {
                // For a null or empty table, such as a lookup that found no template, the result
                // has empty strings, DateTime.MinValue dates and an EmailTemplateId of 0.
                this.InitVariables();
            }
        }
    }
}
