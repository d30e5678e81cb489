/*
 * Converts a string that strictly matches day/month/year with slashes into the current culture's
 * short date form, and returns an empty string when it does not match.
 */
using System;
using System.Globalization;

namespace garmeTro.Reporting.Dox42.DataEngine
{
    public class DateParser
    {
        public string Parse(string value)
        {
            DateTime date;
            if (DateTime.TryParseExact(value, "dd/MM/yyyy",  CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return Format(date);
            }

            return string.Empty;
        }

        public string Format(DateTime value)
        {
            // ToShortDateString follows the current thread culture, so the same date prints
            // differently on different machines.
            return value.ToShortDateString();
        }
    }
}
