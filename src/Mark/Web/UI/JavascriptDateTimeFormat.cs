/*
 * Serves a JavaScript file built from a script template filled with one culture's date and time
 * formatting data. ProcessRequest picks the culture from the query string, or else the thread's UI
 * culture, and fills the replacements dictionary with name lists, designators, separators and
 * patterns. It then runs a regex over the Toolkit resource template, and Replacer swaps each
 * {{{Key}}} token for its value. AddArrayToReplacements and EscapeValue prepare values before they
 * enter the dictionary. Replacer only works after ProcessRequest has rebuilt the dictionary for
 * the current request.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Collections.Generic;

namespace Mark.Web.UI
{
    public class JavascriptDateTimeFormat : IHttpHandler
    {
        #region Fields

        /// <summary>
        /// Maps a token name, the text between the triple braces, to its escaped replacement;
        /// ProcessRequest fills it before the regex pass reads it through Replacer.
        /// </summary>
        private Dictionary<String, String> replacements;

        #endregion Fields

        #region Methods

        public bool IsReusable
        {
            get
            {
                // Not reusable: ProcessRequest keeps per-request state in a field.
                return false;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/javascript";

            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

            // The query string as a whole is read as a culture name, so
            // JavascriptDateTimeFormat.axd?fr-FR uses fr-FR; with no query string the thread's UI
            // culture stays.
            if (context.Request.QueryString.Count > 0)
            {
                try
                {
                    culture = new CultureInfo(context.Request.QueryString.ToString());

                    // A neutral culture gets an alert and the method returns, so no template is
                    // written.
                    if (culture.IsNeutralCulture)
                    {
                        context.Response.Write(String.Format("alert(\"Invalid culture '{0}'. Neutral cultures are not supported.\");", HttpUtility.JavaScriptStringEncode(culture.Name)));
                        return;
                    }
                }
                catch
                {
                    // An unknown name writes an alert only; culture keeps the thread's UI culture,
                    // and the filled template is still written after the alert.
                    context.Response.Write(String.Format("alert(\"Invalid culture '{0}'.\");", HttpUtility.JavaScriptStringEncode(context.Request.QueryString.ToString())));
                }
            }

            var invariant_culture = CultureInfo.InvariantCulture;

            // Each key below is added once with Add, which throws on a repeated key, so every key
            // name must stay distinct.
            replacements = new Dictionary<String, String>();

            // The culture's lists come first, then the same lists from the invariant culture under
            // keys ending in Invariant.
            AddArrayToReplacements("DayNames", culture.DateTimeFormat.DayNames);
            AddArrayToReplacements("AbbreviatedDayNames", culture.DateTimeFormat.AbbreviatedDayNames);
            AddArrayToReplacements("MonthNames", culture.DateTimeFormat.MonthNames);
            AddArrayToReplacements("AbbreviatedMonthNames", culture.DateTimeFormat.AbbreviatedMonthNames);

            AddArrayToReplacements("DayNamesInvariant", invariant_culture.DateTimeFormat.DayNames);
            AddArrayToReplacements("AbbreviatedDayNamesInvariant", invariant_culture.DateTimeFormat.AbbreviatedDayNames);
            AddArrayToReplacements("MonthNamesInvariant", invariant_culture.DateTimeFormat.MonthNames);
            AddArrayToReplacements("AbbreviatedMonthNamesInvariant", invariant_culture.DateTimeFormat.AbbreviatedMonthNames);

            replacements.Add("AMDesignator", EscapeValue(culture.DateTimeFormat.AMDesignator));
            replacements.Add("PMDesignator", EscapeValue(culture.DateTimeFormat.PMDesignator));

            replacements.Add("DateSeparator", EscapeValue(culture.DateTimeFormat.DateSeparator));
            replacements.Add("TimeSeparator", EscapeValue(culture.DateTimeFormat.TimeSeparator));

            // Keys follow the .NET standard format specifiers; composite ones join two patterns
            // with a space, so with LongDatePattern P1 and ShortTimePattern P2, Pattern_f is "P1
            // P2". Keys ending in two letters, such as Pattern_mM, serve both cases of that
            // specifier.
            replacements.Add("Pattern_d", EscapeValue(culture.DateTimeFormat.ShortDatePattern));
            replacements.Add("Pattern_D", EscapeValue(culture.DateTimeFormat.LongDatePattern));
            replacements.Add("Pattern_f", EscapeValue(culture.DateTimeFormat.LongDatePattern + " " + culture.DateTimeFormat.ShortTimePattern));
            replacements.Add("Pattern_F", EscapeValue(culture.DateTimeFormat.FullDateTimePattern));
            replacements.Add("Pattern_g", EscapeValue(culture.DateTimeFormat.ShortDatePattern + " " + culture.DateTimeFormat.ShortTimePattern));
            replacements.Add("Pattern_G", EscapeValue(culture.DateTimeFormat.ShortDatePattern + " " + culture.DateTimeFormat.LongTimePattern));
            replacements.Add("Pattern_mM", EscapeValue(culture.DateTimeFormat.MonthDayPattern));
            replacements.Add("Pattern_oO", EscapeValue("yyyy'-'MM'-'dd'T'HH':'mm':'ss.fffffffK")); // Hard-code this format.
            // r, s and u are taken from the invariant culture, so they are the same whatever
            // culture was asked for.
            replacements.Add("Pattern_rR", EscapeValue(invariant_culture.DateTimeFormat.RFC1123Pattern));
            replacements.Add("Pattern_s", EscapeValue(invariant_culture.DateTimeFormat.SortableDateTimePattern));
            replacements.Add("Pattern_t", EscapeValue(culture.DateTimeFormat.ShortTimePattern));
            replacements.Add("Pattern_T", EscapeValue(culture.DateTimeFormat.LongTimePattern));
            replacements.Add("Pattern_u", EscapeValue(invariant_culture.DateTimeFormat.UniversalSortableDateTimePattern));
            // U gets the same full pattern as F.
            replacements.Add("Pattern_U", EscapeValue(culture.DateTimeFormat.FullDateTimePattern));
            replacements.Add("Pattern_yY", EscapeValue(culture.DateTimeFormat.YearMonthPattern));

            // Matches tokens such as {{{MonthNames}}}: three braces, one or more word characters,
            // three braces.
            var regex = new Regex(@"{{{\w+}}}", RegexOptions.Multiline);

            // Every match goes through Replacer; the resource template itself is left unchanged.
            context.Response.Write(regex.Replace(Toolkit.Web.UI.Resources.JavascriptDateTimeFormat, Replacer));
        }

        /// <summary>
        /// Builds a comma-separated list of quoted, escaped items with no surrounding brackets,
        /// skipping null or whitespace-only items such as the empty thirteenth entry of Gregorian
        /// MonthNames. Sunday, Monday gives "Sunday","Monday".
        /// </summary>
        private void AddArrayToReplacements(String key, String[] array)
        {
            var sb = new StringBuilder();

            foreach (var item in array)
            {
                if (item != null && item.Trim() != string.Empty)
                {
                    // A comma goes only before the second and later items, so there is no leading
                    // or trailing comma; an array with no usable items yields an empty string.
                    sb.Append((sb.Length == 0 ? "" : ",") + "\"" + EscapeValue(item) + "\"");
                }
            }

            replacements.Add(key, sb.ToString());
        }

        private string Replacer(Match match)
        {
            // Strips three braces from each end: {{{DayNames}}} is 14 characters, and Substring(3,
            // 8) gives DayNames.
            var key = match.Value.Substring(3, match.Value.Length - 6);

            if (replacements.ContainsKey(key))
                return replacements[key];

            // Unknown tokens stay in the output as written.
            return match.Value;
        }

        /// <summary>
        /// Backslash-escapes double quotes so the value can sit inside a double-quoted JavaScript
        /// string; null is returned as null.
        /// </summary>
        private String EscapeValue(String value)
        {
            if (value == null)
                return null;

            return value.Replace("\"", "\\\"");
        }

        #endregion Methods
    }
}
