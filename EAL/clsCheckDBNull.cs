using System;
using System.Globalization;

namespace TAClientCommon
{
    /// <summary>
    /// Converts values read from the database or from settings without throwing: null, DBNull and
    /// text that doesn't convert give the type's empty value (blank text, zero, false,
    /// DateTime.MinValue).
    /// </summary>
    public static class clsCheckDBNull
    {
        public static string ToStr(object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }

        public static int ToInt(object value)
        {
            return (int)ToDecimal(value);
        }

        public static Int16 ToInt16(object value)
        {
            return (Int16)ToDecimal(value);
        }

        public static long ToLong(object value)
        {
            return (long)ToDecimal(value);
        }

        public static decimal ToDecimal(object value)
        {
            if (value is bool) return (bool)value ? 1 : 0;
            decimal result;
            try { return Convert.ToDecimal(value); }
            catch { return decimal.TryParse(ToStr(value), out result) ? result : 0; }
        }

        /// <summary>
        /// True for true, "true" and any non-zero number.
        /// </summary>
        public static bool ToBool(object value)
        {
            bool result;
            if (bool.TryParse(ToStr(value).Trim(), out result)) return result;
            return ToDecimal(value) != 0;
        }

        public static DateTime ToDateTime(object value)
        {
            if (value is DateTime) return (DateTime)value;
            DateTime result;
            return DateTime.TryParse(ToStr(value), out result) ? result : DateTime.MinValue;
        }

        /// <summary>
        /// A time or date-time value as "HH:mm" (24-hour) in the given culture; blank when empty.
        /// </summary>
        public static string ToTime24(object value, string culture)
        {
            CultureInfo objCulture = new CultureInfo(culture);
            if (value is TimeSpan) return new DateTime(((TimeSpan)value).Ticks).ToString("HH:mm", objCulture);
            if (value is DateTime) return ((DateTime)value).ToString("HH:mm", objCulture);
            DateTime result;
            if (DateTime.TryParse(ToStr(value), objCulture, DateTimeStyles.None, out result)) return result.ToString("HH:mm", objCulture);
            return ToStr(value);
        }
    }
}
