/*
 * Tests that call the culture script handler directly, with a hand-built `HttpContext` whose query
 * string is just a culture name. `Get` captures the response in a string and checks that the
 * content type is JavaScript on every call. The tests cover a specific culture, a neutral culture
 * and an unknown name.
 */
using System.IO;
using System.Web;
using Mark.Web.UI;
using Xunit;

namespace Toolkit.Tests
{
    public class JavascriptDateTimeFormatTests
    {
        private static string Get(string query)
        {
            var output = new StringWriter();
            // The third argument is the raw query string, so the culture name is the whole query.
            var context = new HttpContext(new HttpRequest("JavascriptDateTimeFormat.axd", "http://localhost/JavascriptDateTimeFormat.axd?" + query, query), new HttpResponse(output));

            new JavascriptDateTimeFormat().ProcessRequest(context);

            Assert.Equal("text/javascript", context.Response.ContentType);
            return output.ToString();
        }

        [Fact]
        public void ServesTheNamedCulturesNamesAndPatterns()
        {
            var script = Get("fr-FR");

            Assert.StartsWith("// ", script);
            Assert.Contains("monthNames: [\"janvier\",\"février\",", script);
            Assert.Contains("\"décembre\"],", script);
            // English names come under an `invariant` key as well as the culture's own names.
            Assert.Contains("invariant: {\n        dayNames: [\"Sunday\",", script);
            Assert.Contains("d: \"dd/MM/yyyy\", D: \"dddd d MMMM yyyy\",", script);
            // The RFC 1123 pattern is the same in every culture, quoted literals included.
            Assert.Contains("r: \"ddd, dd MMM yyyy HH':'mm':'ss 'GMT'\"", script);
            Assert.DoesNotContain("{{{", script);
        }

        [Fact]
        public void RefusesANeutralCultureWithOnlyAnAlert()
        {
            Assert.Equal("alert(\"Invalid culture 'fr'. Neutral cultures are not supported.\");", Get("fr"));
        }

        [Fact]
        public void AnswersAnUnknownNameWithAnAlertThenTheUICulturesScript()
        {
            var script = Get("no-such-culture");

            // An unknown name gets an alert and then a full script, which starts with its `// `
            // line.
            Assert.StartsWith("alert(\"Invalid culture 'no-such-culture'.\");// ", script);
            // This handler runs in the test's own domain, so the fallback month names are this
            // thread's UI culture's.
            Assert.Contains("monthNames: [\"" + System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.MonthNames[0] + "\",", script);
        }
    }
}
