/*
 * Holds one absence-code record, built either from fixed defaults or from the first row of a
 * DataTable. The parameterless constructor fills defaults through InitializeVariables. The
 * DataTable constructor copies each value whose column is present, through the clsCheckDBNull
 * converters, and leaves everything else untouched. The two paths never meet, so an object built
 * from a table does not receive the defaults of the blank one.
 */
using System;
using System.Data;
using TAClientCommon;

namespace EAL
{
    public class clsAbsenceCodeEAL
    {
        /// <summary>
        /// Description, DisplayColor and IsAllowleaveType are not set by InitializeVariables, so
        /// the two strings stay null and the flag stays false.
        /// </summary>
        public clsAbsenceCodeEAL() 
        {
            InitializeVariables();
        }
        /// <summary>
        /// Does not call InitializeVariables first, so a null or empty table, or a missing column,
        /// leaves the matching property at its CLR default; for example BookingHours stays null
        /// rather than "00:00".
        /// </summary>
        public clsAbsenceCodeEAL(DataTable dtAbsenceCode)
        {
            MakeObject(dtAbsenceCode);
        }
        public decimal AbsenceCodeId { get; set; }
        public string AbsenceCode { get; set; }
        public string Description { get; set; }
        public decimal TimeCategoryIDref { get; set; }
        public Int16 AbsenceBookingOption { get; set; }
        public Int16 Reduce_E_H_S_DayUnit { get; set; }
        public string BookingHours { get; set; }
        public string DisplayColor { get; set; }
        public bool IsFixed { get; set; }
        public bool IsAllowleaveType { get; set; }
        public decimal CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public decimal ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Reads only Rows[0] and ignores any extra rows. Each column is guarded by
        /// Columns.Contains, so a result set holding only some of these columns still maps without
        /// throwing. No block depends on another, so their order does not matter.
        /// </summary>
        private void MakeObject(DataTable dataTable)
        {
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                if (dataTable.Columns.Contains("AbsenceCodeId"))
                {
                    AbsenceCodeId = clsCheckDBNull.ToDecimal(dataTable.Rows[0]["AbsenceCodeId"]);
                }

                if (dataTable.Columns.Contains("AbsenceCode"))
                {
                    AbsenceCode = clsCheckDBNull.ToStr(dataTable.Rows[0]["AbsenceCode"]);
                }

                if (dataTable.Columns.Contains("Description"))
                {
                    Description = clsCheckDBNull.ToStr(dataTable.Rows[0]["Description"]);
                }

                if (dataTable.Columns.Contains("TimeCategoryIDref"))
                {
                    TimeCategoryIDref = clsCheckDBNull.ToDecimal(dataTable.Rows[0]["TimeCategoryIDref"]);
                }

                if (dataTable.Columns.Contains("AbsenceBookingOption"))
                {
                    AbsenceBookingOption = clsCheckDBNull.ToInt16(dataTable.Rows[0]["AbsenceBookingOption"]);
                }

                if (dataTable.Columns.Contains("Reduce_E_H_S_DayUnit"))
                {
                    Reduce_E_H_S_DayUnit = clsCheckDBNull.ToInt16(dataTable.Rows[0]["Reduce_E_H_S_DayUnit"]);
                }

                if (dataTable.Columns.Contains("BookingHours"))
                {
                    // Unlike the other columns this is not a plain copy: ToTime24 receives the raw
                    // cell together with the culture name "en-US", and the string it returns is
                    // stored as is.
                    BookingHours = clsCheckDBNull.ToTime24(dataTable.Rows[0]["BookingHours"], "en-US");
                }

                if (dataTable.Columns.Contains("DisplayColor"))
                {
                    DisplayColor = clsCheckDBNull.ToStr(dataTable.Rows[0]["DisplayColor"]);
                }

                if (dataTable.Columns.Contains("IsAllowleaveType"))
                {
                    IsAllowleaveType = clsCheckDBNull.ToBool(dataTable.Rows[0]["IsAllowleaveType"]);
                }
                if (dataTable.Columns.Contains("CreatedBy"))
                {
                    CreatedBy = clsCheckDBNull.ToDecimal(dataTable.Rows[0]["CreatedBy"]);
                }

                if (dataTable.Columns.Contains("CreatedDate"))
                {
                    CreatedDate = clsCheckDBNull.ToDateTime(dataTable.Rows[0]["CreatedDate"]);
                }

                if (dataTable.Columns.Contains("ModifiedBy"))
                {
                    ModifiedBy = clsCheckDBNull.ToDecimal(dataTable.Rows[0]["ModifiedBy"]);
                }

                if (dataTable.Columns.Contains("ModifiedDate"))
                {
                    ModifiedDate = clsCheckDBNull.ToDateTime(dataTable.Rows[0]["ModifiedDate"]);
                }
                if (dataTable.Columns.Contains("IsFixed"))
                {
                    IsFixed = clsCheckDBNull.ToBool(dataTable.Rows[0]["IsFixed"]);
                }
            }            
        }

        /// <summary>
        /// Produces a blank record: zero id, option and reference values, an empty code, a "00:00"
        /// booking time and DateTime.MinValue audit dates.
        /// </summary>
        private void InitializeVariables()
        {
            AbsenceBookingOption = 0;
            AbsenceCode = string.Empty;
            AbsenceCodeId = 0;
            CreatedBy = 0;
            CreatedDate = DateTime.MinValue;
            ModifiedBy = 0;
            ModifiedDate = DateTime.MinValue;
            Reduce_E_H_S_DayUnit = 0;
            BookingHours="00:00";
            TimeCategoryIDref = 0;
            IsFixed = false;
        }
    }
}
