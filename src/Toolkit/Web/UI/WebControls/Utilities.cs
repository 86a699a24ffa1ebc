using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;

namespace Toolkit.Web.UI.WebControls
{
    /// <summary>
    /// Helpers for writing the options of a client-side control as a JavaScript object literal.
    /// </summary>
    internal static class Utilities
    {
        /// <summary>
        /// Appends one name:value line of an object literal. Strings are quoted and escaped,
        /// booleans are true or false, and numbers are written in the invariant culture.
        /// </summary>
        /// <param name="comma">Whether another property follows, so a comma ends the line.</param>
        public static void AppendJavascriptObjectLine(StringBuilder json, string name, object value, bool comma = true)
        {
            string text;

            if (value is string)
                text = HttpUtility.JavaScriptStringEncode((string)value, true);
            else if (value is bool)
                text = (bool)value ? "true" : "false";
            else
                text = Convert.ToString(value, CultureInfo.InvariantCulture);

            json.AppendLine(name + ":" + text + (comma ? "," : ""));
        }

        /// <summary>
        /// Returns the milliseconds from 1970-01-01 to the DateTime's own clock reading, with no
        /// time-zone shift, so the client reads the same calendar date with UTC getters.
        /// </summary>
        public static long ToJavascriptMilliseconds(DateTime value)
        {
            return (long)(value - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>
        /// Joins the values with commas, leaving out blank entries when removeBlanks is true.
        /// </summary>
        public static string ToCsv(string[] values, bool removeBlanks)
        {
            return String.Join(",", values.Where(v => !removeBlanks || !String.IsNullOrWhiteSpace(v)));
        }
    }
}
