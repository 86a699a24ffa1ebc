/*
 * Runs a page in a separate ASP.NET application domain so that DateTimePicker goes through a real
 * page life cycle. `Create` copies the library and test assemblies into a fresh temporary `bin`
 * folder and starts an application host there. Because the class is a `MarshalByRefObject`, it
 * returns a proxy, and each `Run` call executes inside the hosted domain. `Run` builds a GET or
 * form POST request, applies the caller's setup to a fresh `TestPage` before processing, and
 * returns the output together with the picker's value.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Mark.Web.UI.WebControls;

namespace Toolkit.Tests
{
    /// <summary>
    /// Runs a page that holds one DateTimePicker through ASP.NET's page life cycle, inside an
    /// ASP.NET application domain of its own.
    /// </summary>
    public class PageHost : MarshalByRefObject
    {
        public static PageHost Create()
        {
            // A new GUID per host keeps separate runs out of each other's folders.
            var dir = Path.Combine(Path.GetTempPath(), "toolkit-tests", Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(dir, "bin"));

            foreach (var file in new[] { "Toolkit.dll", "Toolkit.Tests.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(dir, "bin", file));

            // The application host loads `PageHost` by type in the new domain, so the test
            // assembly must be in that `bin` folder.
            return (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", dir);
        }

        /// <summary>
        /// Requests the page, as a postback of postedText when that is not null. Returns the
        /// response, or the error's message, and the picker's DateTime as the page read it.
        /// </summary>
        public string[] Run(Action<DateTimePicker> setUp, string postedText = null)
        {
            // Fixing the culture keeps expected strings such as `Sunday, March 15, 2026`
            // independent of the machine.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

            var output = new StringWriter();
            // The presence of `__EVENTTARGET` makes ASP.NET treat the request as a postback, and
            // the `picker` field name matches the picker's ID.
            var context = new HttpContext(postedText == null
                ? new SimpleWorkerRequest("Default.aspx", "", output)
                : new PostWorkerRequest("__EVENTTARGET=&picker=" + HttpUtility.UrlEncode(postedText), output));
            HttpContext.Current = context;

            var page = new TestPage();
            // Setup runs before `ProcessRequest`, so settings land before Init, as markup
            // attributes would.
            setUp(page.Picker);

            try
            {
                ((IHttpHandler)page).ProcessRequest(context);
            }
            catch (HttpUnhandledException e)
            {
                // The page wraps errors in `HttpUnhandledException`, and no value is read in that
                // case.
                return new[] { e.InnerException.Message, null };
            }

            // Flushing writes the buffered response into `output` before it is read.
            context.Response.Flush();
            return new[] { output.ToString().Replace("\r\n", "\n"), page.Picker.DateTime.ToString("s") };
        }

        private class TestPage : Page
        {
            public readonly DateTimePicker Picker = new DateTimePicker { ID = "picker" };

            public TestPage()
            {
                // No `.aspx` file sets this path, and `~` URLs are resolved against it.
                AppRelativeVirtualPath = "~/Default.aspx";
                // The hand-made post has no event validation field.
                EnableEventValidation = false;
            }

            protected override void OnInit(EventArgs e)
            {
                // The page has no markup, so the server form is built here and holds the picker.
                var form = new HtmlForm();
                Controls.Add(form);
                form.Controls.Add(Picker);
                base.OnInit(e);
            }
        }

        private class PostWorkerRequest : SimpleWorkerRequest
        {
            private readonly byte[] body;

            public PostWorkerRequest(string form, TextWriter output) : base("Default.aspx", "", output)
            {
                body = Encoding.UTF8.GetBytes(form);
            }

            public override string GetHttpVerbName() { return "POST"; }

            public override string GetKnownRequestHeader(int index)
            {
                // The form-urlencoded type and length let ASP.NET parse the body as
                // `Request.Form`.
                if (index == HeaderContentType) return "application/x-www-form-urlencoded";
                if (index == HeaderContentLength) return body.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }

            public override byte[] GetPreloadedEntityBody() { return body; }

            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        }
    }
}
